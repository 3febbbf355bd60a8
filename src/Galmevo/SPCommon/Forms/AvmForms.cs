/*
 * Dialogs for the cloud vibration-model (AVM) workflow: choosing the project's domain, submitting
 * a job and listing the jobs. The job list reads each job's job.xml from its own folder under the
 * cloud folder, and cancelling a job rewrites the Status attribute in that same file. Each
 * ExecuteAsync first signs in through CloudPlans.SignInAsync and returns false at once when there
 * is no project or the sign-in fails. Domain selection and job submission each go through a newly
 * built SPAvmServerMgr.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Galmevo.SPCommon.Blis;

namespace Galmevo.SPCommon.Forms
{
    // The vibration-model (AVM) jobs sent to the cloud: each job's folder holds job.xml with its ID, file, domain, when it was sent and its status.
    public class frmAvmJobStatus : SPDialogBase
    {
        /// <summary>
        /// Each row carries the path of its job.xml in Tag, which CancelSelected reads back.
        /// </summary>
        private readonly DataGridView _Grid;

        public frmAvmJobStatus(string caption)
            : base(caption)
        {
            MakeCloseOnly();
            _Grid = AddGrid(560, 240);
            _Grid.ReadOnly = true;
            foreach (string c in new[] { "Job", "File", "Domain", "Submitted", "Status" })
                _Grid.Columns.Add(c, c);
            Button cancel = AddRow(new Button { Text = "Cancel job", AutoSize = true });
            cancel.Click += (s, e) => CancelSelected();
            Fill();
        }

        public static string JobsFolder
        {
            get { return SPBlisInterfaceMgr.CloudFolder(Path.Combine("Avm", "Jobs")); }
        }

        private void Fill()
        {
            _Grid.Rows.Clear();
            // Folders with no job.xml, or whose file is not well-formed XML, are skipped rather
            // than stopping the whole list.
            foreach (string folder in Directory.GetDirectories(JobsFolder))
            {
                string file = Path.Combine(folder, "job.xml");
                if (!File.Exists(file))
                    continue;
                XElement job;
                try
                {
                    job = XElement.Load(file);
                }
                catch (System.Xml.XmlException)
                {
                    continue;
                }
                // A missing attribute shows as an empty cell, because the string and DateTime?
                // conversions of XAttribute give null for an absent attribute. File is reduced to
                // its file name, and Submitted uses the culture's short date and time pattern
                // ("g").
                int row = _Grid.Rows.Add((string)job.Attribute("ID"), Path.GetFileName((string)job.Attribute("File") ?? ""), (string)job.Attribute("Domain"),
                    ((DateTime?)job.Attribute("Submitted"))?.ToString("g", CultureInfo.CurrentCulture), (string)job.Attribute("Status"));
                _Grid.Rows[row].Tag = file;
            }
        }

        private void CancelSelected()
        {
            string file = _Grid.CurrentRow?.Tag as string;
            if (file == null)
                return;
            // The file is loaded again rather than trusting the grid. Only a job still in
            // Submitted state becomes Cancelled; any other status leaves the file unchanged.
            XElement job = XElement.Load(file);
            if ((string)job.Attribute("Status") != "Submitted")
                return;
            job.SetAttributeValue("Status", "Cancelled");
            job.Save(file);
            // Refilling re-reads every folder, so the row shows the new status.
            Fill();
        }

        public static void Execute(IWin32Window owner, SPAvmServerMgr manager, string siteGlobalId)
        {
            using (frmAvmJobStatus dlg = new frmAvmJobStatus("Vibration model jobs"))
                dlg.ShowDialog(owner);
        }
    }

    // BlastIQ > AVM > Job queue: the vibration-model jobs and their status.
    public class frmCosmosAvmJobStatus : frmAvmJobStatus
    {
        public frmCosmosAvmJobStatus()
            : base("Vibration model job queue")
        {
        }

        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project)
        {
            if (project == null || !await CloudPlans.SignInAsync(owner))
                return false;
            using (frmCosmosAvmJobStatus dlg = new frmCosmosAvmJobStatus())
                dlg.ShowDialog(owner);
            return false;
        }
    }

    // BlastIQ > AVM > Select domain: picks the vibration domain of the project; its site law and boundary come into the project.
    public static class frmCosmosAvmSelectDomain
    {
        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project)
        {
            if (project == null || !await CloudPlans.SignInAsync(owner))
                return false;
            SPAvmServerMgr manager = new SPAvmServerMgr(new SPBlisInterfaceMgr(null));
            // A null item from SelectDomain ends the command with the project unchanged.
            AVMDomainsListItem item = manager.SelectDomain();
            if (item == null)
                return false;
            manager.GetDomainDetail(item, false, true);
            // After the domain's details are loaded, a null Domain is reported as withdrawn and
            // nothing is added to the project.
            if (manager.Domain == null)
            {
                MessageBox.Show(owner, "The domain " + item.Name + " is withdrawn.", "BlastIQ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            project.AddVibrationDomain(manager.Domain);
            Guid id;
            // The domain ID is stored only when GlobalID parses as a Guid; otherwise the domain is
            // still added but AvmDomainID keeps its previous value. Settings are created here if
            // the project has none yet.
            if (Guid.TryParse(item.GlobalID, out id))
            {
                project.BlastHeader.CosmosSettings = project.BlastHeader.CosmosSettings ?? new CosmosSettings();
                project.BlastHeader.CosmosSettings.AvmDomainID = id;
            }
            project.SetModified();
            project.RefreshViews();
            return true;
        }
    }

    // BlastIQ > AVM > Submit job: sends the project and a picture of the plan to the vibration model of its domain.
    public class frmCosmosAvmSubmitJob : SPDialogBase
    {
        public frmCosmosAvmSubmitJob(SPBlast project)
            : base("Submit vibration model job")
        {
            CosmosSettings settings = project.BlastHeader.CosmosSettings;
            AddText("Plan: " + (settings?.PlanName ?? project.FileHeader.Title));
            // With no settings the null-conditional gives null, which concatenates as an empty
            // string, so the line reads "Site: ".
            AddText("Site: " + settings?.SiteName);
            AddText("Domain: " + settings?.AvmDomainID);
            AddText(project.MonitorPoints.Count + " monitor points, " + project.Holes().Count() + " holes.");
            BtnOK.Text = "Submit";
        }

        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project, byte[] snapshot, byte[] projectFile)
        {
            if (project == null || !await CloudPlans.SignInAsync(owner))
                return false;
            using (frmCosmosAvmSubmitJob dlg = new frmCosmosAvmSubmitJob(project))
            {
                // Cancelling the summary dialog ends the command before anything is sent.
                if (!dlg.RunDialog(owner))
                    return false;
            }
            SPAvmServerMgr manager = new SPAvmServerMgr(new SPBlisInterfaceMgr(null));
            // The job ID the manager returns is only shown in the message.
            string job = manager.SubmitJob(project, project.FileName, projectFile, snapshot);
            MessageBox.Show(owner, "Job " + job + " submitted.", "BlastIQ", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
    }
}
