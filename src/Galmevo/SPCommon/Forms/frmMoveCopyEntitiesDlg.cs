/*
 * Asks for an east, north and elevation offset and whether to move copies, restoring the last
 * accepted values from preferences. Execute returns the entries through out parameters even when
 * the dialog is cancelled, but saves them as the new defaults only on OK.
 */
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Asks for the offset (east, north, up) to move the selected entities by, and whether to move copies instead.
    public class frmMoveCopyEntitiesDlg : SPDialogBase
    {
        private readonly NumericUpDown _X;
        private readonly NumericUpDown _Y;
        private readonly NumericUpDown _Z;
        private readonly CheckBox _Copies;

        public frmMoveCopyEntitiesDlg()
            : base("Move or copy entities")
        {
            _X = AddNumber("East offset", PrefDouble("MoveCopy/X", 0), -1.0e7, 1.0e7, 3);
            _Y = AddNumber("North offset", PrefDouble("MoveCopy/Y", 0), -1.0e7, 1.0e7, 3);
            // East and north allow up to ±1e7 and elevation up to ±1e5, each to three decimals.
            _Z = AddNumber("Elevation offset", PrefDouble("MoveCopy/Z", 0), -1.0e5, 1.0e5, 3);
            _Copies = AddCheck("Move copies, keep the originals", PrefBool("MoveCopy/Copies", false));
        }

        public static bool Execute(IWin32Window owner, out T3DVector direction, out bool doCopies)
        {
            using (frmMoveCopyEntitiesDlg dlg = new frmMoveCopyEntitiesDlg())
            {
                bool ok = dlg.RunDialog(owner);
                // The outputs are filled in on cancel as well, because out parameters must be
                // assigned; callers decide from the return value.
                direction = new T3DVector((double)dlg._X.Value, (double)dlg._Y.Value, (double)dlg._Z.Value);
                doCopies = dlg._Copies.Checked;
                // Only accepted values become the defaults for the next opening.
                if (ok)
                {
                    SavePref("MoveCopy/X", direction.X);
                    SavePref("MoveCopy/Y", direction.Y);
                    SavePref("MoveCopy/Z", direction.Z);
                    SavePref("MoveCopy/Copies", doCopies);
                }
                return ok;
            }
        }
    }
}
