using System.Collections.Generic;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // File > Import > CBlast: reads a CBlast design export (hole ID, X, Y, Z, length, angle, bearing, diameter, delay) and adds or moves the holes with their delays.
    public class frmImportCBlast : SPImportPreviewDlg
    {
        public const string Columns = "ID,X,Y,Z,Length,Angle,Bearing,Diameter,Delay";

        public frmImportCBlast()
            : base("Import CBlast file")
        {
        }

        public static bool Execute(IWin32Window owner, string fileName, SPBlast project)
        {
            if (project == null || string.IsNullOrEmpty(fileName))
                return false;
            int rejected;
            List<HoleTextFile.HoleRecord> holes = HoleTextFile.Read(fileName, HoleTextFile.ParseColumns(Columns), ',', 1, out rejected);
            using (frmImportCBlast dlg = new frmImportCBlast())
            {
                if (!dlg.PreviewHoles(owner, fileName, holes))
                    return false;
            }
            int count = HoleTextFile.AddToProject(project, holes, null);
            MessageBox.Show(owner, string.Format("{0} holes imported, {1} lines rejected.", count, rejected), "Import CBlast file", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return count > 0;
        }
    }
}
