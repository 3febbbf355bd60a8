using System.Collections.Generic;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.Carlson
{
    // File > Import > Carlson boretrak (DRL): reads the drilled holes of a Carlson drill log as delimited text (hole ID, collar X, Y, Z, toe X, Y, Z) and adds or moves the holes.
    public class frmImportCarlsonFiles : SPImportPreviewDlg
    {
        public frmImportCarlsonFiles()
            : base("Import Carlson drill log")
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            string fileName = PickFile(owner, "Carlson drill logs (*.drl;*.csv;*.txt)|*.drl;*.csv;*.txt|All files (*.*)|*.*");
            if (fileName == null)
                return false;
            int rejected;
            List<HoleTextFile.HoleRecord> holes = HoleTextFile.Read(fileName, HoleTextFile.ParseColumns("ID,X,Y,Z,ToeX,ToeY,ToeZ"), ',', 1, out rejected);
            using (frmImportCarlsonFiles dlg = new frmImportCarlsonFiles())
            {
                if (!dlg.PreviewHoles(owner, fileName, holes))
                    return false;
            }
            int count = HoleTextFile.AddToProject(project, holes, null);
            MessageBox.Show(owner, string.Format("{0} holes imported, {1} lines rejected.", count, rejected), "Import Carlson drill log", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return count > 0;
        }
    }
}
