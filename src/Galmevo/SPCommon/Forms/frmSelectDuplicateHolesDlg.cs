/*
 * Reads the collar distance (0 to 1000, three decimals) and the length option, and saves both as
 * preferences only when the user confirms.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Asks how close two holes must be to count as duplicates, and whether their lengths must match too.
    public class frmSelectDuplicateHolesDlg : SPDialogBase
    {
        private readonly NumericUpDown _Distance;
        private readonly CheckBox _CheckLength;

        public frmSelectDuplicateHolesDlg()
            : base("Check for duplicate holes")
        {
            _Distance = AddNumber("Collars closer than", PrefDouble("DuplicateHoles/Distance", 0.5), 0, 1000, 3);
            _CheckLength = AddCheck("Lengths must match as well", PrefBool("DuplicateHoles/CheckLength", false));
        }

        public static bool Execute(IWin32Window owner, out double distance, out bool checkLength)
        {
            using (frmSelectDuplicateHolesDlg dlg = new frmSelectDuplicateHolesDlg())
            {
                // The out values are set even on Cancel, from whatever the controls show, so only
                // the return value tells whether they were confirmed.
                bool ok = dlg.RunDialog(owner);
                distance = (double)dlg._Distance.Value;
                checkLength = dlg._CheckLength.Checked;
                if (ok)
                {
                    SavePref("DuplicateHoles/Distance", distance);
                    SavePref("DuplicateHoles/CheckLength", checkLength);
                }
                return ok;
            }
        }
    }
}
