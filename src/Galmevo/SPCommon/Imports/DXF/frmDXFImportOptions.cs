/*
 * Shows the DXF import options, seeded from saved preferences, and returns them through out
 * parameters. The preferences are written back only when the dialog is accepted, so the next
 * import starts from the last accepted choice and a cancelled dialog leaves them unchanged.
 */
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.DXF
{
    // Options of a DXF import: layers only, the smallest distance between points kept, 3D or flat, and whether to show the import log.
    public class frmDXFImportOptions : SPDialogBase
    {
        private readonly CheckBox _LayersOnly;
        private readonly NumericUpDown _MinDist;
        private readonly CheckBox _Use3D;
        private readonly CheckBox _ShowLog;

        public frmDXFImportOptions()
            : base("DXF import")
        {
            _LayersOnly = AddCheck("Import the layers only", PrefBool("DXFImport/LayersOnly", false));
            _MinDist = AddNumber("Drop points closer than", PrefDouble("DXFImport/MinDist", 0.0), 0, 1000, 3);
            _Use3D = AddCheck("Keep elevations (3D)", PrefBool("DXFImport/Use3D", true));
            _ShowLog = AddCheck("Show the import log", PrefBool("DXFImport/ShowLog", false));
        }

        public static bool Execute(IWin32Window owner, out bool layersOnly, out double minDist, out bool use3d, out bool showLog)
        {
            using (frmDXFImportOptions dlg = new frmDXFImportOptions())
            {
                // The controls are read even when the dialog is cancelled, because C# requires
                // every out parameter to be assigned before returning; callers must check the
                // returned flag before they rely on the values.
                bool ok = dlg.RunDialog(owner);
                layersOnly = dlg._LayersOnly.Checked;
                // NumericUpDown.Value is a decimal, hence the cast to double.
                minDist = (double)dlg._MinDist.Value;
                use3d = dlg._Use3D.Checked;
                showLog = dlg._ShowLog.Checked;
                if (ok)
                {
                    SavePref("DXFImport/LayersOnly", layersOnly);
                    SavePref("DXFImport/MinDist", minDist);
                    SavePref("DXFImport/Use3D", use3d);
                    SavePref("DXFImport/ShowLog", showLog);
                }
                return ok;
            }
        }
    }
}
