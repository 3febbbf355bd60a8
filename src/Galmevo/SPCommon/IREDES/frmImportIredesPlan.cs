using System.Collections.Generic;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.IREDES
{
    // File > Import > IREDES plan: adds the planned holes (holes with an ID already used are moved to the plan).
    public class frmImportIredesPlan : SPImportPreviewDlg
    {
        public frmImportIredesPlan()
            : base("Import IREDES plan")
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            string fileName = project == null ? null : IredesImport.PickFile(owner);
            if (fileName == null)
                return false;
            List<HoleTextFile.HoleRecord> holes = IredesFile.ReadHoles(fileName);
            using (frmImportIredesPlan dlg = new frmImportIredesPlan())
            {
                if (!dlg.PreviewHoles(owner, fileName, holes))
                    return false;
            }
            return HoleTextFile.AddToProject(project, holes, null) > 0;
        }
    }
}
