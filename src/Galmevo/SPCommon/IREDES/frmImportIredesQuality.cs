/*
 * Picks an IREDES file, keeps only the hole records whose ID names a hole already in the project,
 * previews them and hands them to HoleTextFile.AddToProject; it returns true only when that call
 * reports at least one hole.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.IREDES
{
    // File > Import > IREDES quality log: moves the holes of the log to their drilled (actual) positions.
    public class frmImportIredesQuality : SPImportPreviewDlg
    {
        public frmImportIredesQuality()
            : base("Import IREDES quality log")
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            string fileName = project == null ? null : IredesImport.PickFile(owner);
            if (fileName == null)
                return false;
            // Records without an ID, or whose ID matches no hole, are dropped here, so the preview
            // and AddToProject see only records that match an existing hole.
            List<HoleTextFile.HoleRecord> holes = IredesFile.ReadHoles(fileName).Where(r => r.ID != null && project.FindHoleByID(r.ID) != null).ToList();
            using (frmImportIredesQuality dlg = new frmImportIredesQuality())
            {
                if (!dlg.PreviewHoles(owner, fileName, holes))
                    return false;
            }
            return HoleTextFile.AddToProject(project, holes, null) > 0;
        }
    }
}
