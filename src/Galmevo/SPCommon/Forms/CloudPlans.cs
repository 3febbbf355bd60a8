/*
 * Keeps plans in a local folder as pairs of files sharing one GUID name: the project bytes and an
 * XML description. Save writes both files, List reads every description and keeps only those whose
 * project file is also present, Read loads a project into a new SPBlast, and Delete removes both
 * files. SignInAsync wraps the sign-in call so that a refused sign-in becomes a warning box and
 * false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Galmevo.SPCommon.Blis;

namespace Galmevo.SPCommon.Forms
{
    // The plans kept in the BlastIQ cloud folder: each plan a project file named by its ID with a small description beside it (name, site, when sent).
    public static class CloudPlans
    {
        public class PlanInfo
        {
            public Guid ID;
            public string Name;
            public Guid SiteID;
            public string SiteName;
            public DateTime Uploaded;

            /// <summary>
            /// Used for display in lists: the name, then the site name or "no site", then the
            /// upload time in the short general format of the current culture.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} ({1}, {2:g})", Name, string.IsNullOrEmpty(SiteName) ? "no site" : SiteName, Uploaded);
            }
        }

        public static string Folder
        {
            get { return SPBlisInterfaceMgr.CloudFolder("Plans"); }
        }

        public static string ProjectFile(Guid id)
        {
            // The "D" format gives the hyphenated 36-character GUID, so the project and its
            // description (InfoFile) share one base name and differ only in extension.
            return Path.Combine(Folder, id.ToString("D") + SPBaseBlast.FILE_EXTENSION);
        }

        private static string InfoFile(Guid id)
        {
            return Path.Combine(Folder, id.ToString("D") + ".xml");
        }

        public static List<PlanInfo> List()
        {
            List<PlanInfo> plans = new List<PlanInfo>();
            // Only the descriptions are enumerated, so a project file with no description is never
            // listed.
            foreach (string file in Directory.GetFiles(Folder, "*.xml"))
            {
                try
                {
                    XElement e = XElement.Load(file);
                    // A missing or malformed ID attribute throws ArgumentNullException or
                    // FormatException, which is caught below. Missing optional attributes fall
                    // back to empty text, Guid.Empty, or the description file's last write time.
                    PlanInfo plan = new PlanInfo
                    {
                        ID = (Guid)e.Attribute("ID"),
                        Name = (string)e.Attribute("Name") ?? "",
                        SiteID = (Guid?)e.Attribute("SiteID") ?? Guid.Empty,
                        SiteName = (string)e.Attribute("SiteName") ?? "",
                        Uploaded = (DateTime?)e.Attribute("Uploaded") ?? File.GetLastWriteTime(file)
                    };
                    // A description whose project file is gone is skipped without a log entry.
                    if (File.Exists(ProjectFile(plan.ID)))
                        plans.Add(plan);
                }
                catch (Exception ex) when (ex is System.Xml.XmlException || ex is FormatException || ex is ArgumentNullException)
                {
                    // Unreadable descriptions are logged and skipped so that one bad file doesn't
                    // hide the rest. Other exceptions, such as IO errors, still propagate.
                    Adapa.WinForms.AppUtils.LogError("Plan description not read: " + file + ": " + ex.Message);
                }
            }
            // Sorted by name with the default string comparer.
            return plans.OrderBy(p => p.Name).ToList();
        }

        public static void Save(PlanInfo plan, byte[] project)
        {
            // The project is written before its description, so if the second write fails, List
            // still won't show the plan.
            File.WriteAllBytes(ProjectFile(plan.ID), project);
            new XElement("Plan", new XAttribute("ID", plan.ID), new XAttribute("Name", plan.Name ?? ""), new XAttribute("SiteID", plan.SiteID),
                new XAttribute("SiteName", plan.SiteName ?? ""), new XAttribute("Uploaded", plan.Uploaded)).Save(InfoFile(plan.ID));
        }

        public static void Delete(Guid id)
        {
            // File.Delete doesn't throw for a file that doesn't exist, so deleting a half-saved
            // plan still removes whatever is there.
            File.Delete(ProjectFile(id));
            File.Delete(InfoFile(id));
        }

        public static SPBlast Read(Guid id)
        {
            SPBlast plan = new SPBlast(false);
            plan.DataFileMgr.Filename = ProjectFile(id);
            plan.ReadFile(false, true);
            return plan;
        }

        public static async Task<bool> SignInAsync(IWin32Window owner)
        {
            try
            {
                // Only UnauthorizedAccessException is turned into a warning and false; any other
                // exception reaches the caller.
                return await SPBlisInterfaceMgr.LoginAsync(owner);
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(owner, ex.Message, "BlastIQ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
