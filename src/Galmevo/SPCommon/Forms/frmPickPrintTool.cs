/*
 * Lets the user choose between printing the plan to scale (tool 1) and the print manager (tool 2),
 * starting from the choice last accepted.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Picks how to print: 1 prints the plan to scale, 2 opens the print manager.
    public class frmPickPrintTool : SPDialogBase
    {
        private readonly RadioButton _ScalePrint;

        public frmPickPrintTool()
            : base("Print")
        {
            bool scale = PrefInteger("PrintTool", 1) == 1;
            _ScalePrint = AddRadio("Print the plan to scale", scale);
            AddRadio("Print manager (layouts and reports)", !scale);
        }

        public static bool Execute(IWin32Window owner, out int whichTool)
        {
            using (frmPickPrintTool dlg = new frmPickPrintTool())
            {
                bool ok = dlg.RunDialog(owner);
                // whichTool is set even on cancel; the choice is saved only on OK.
                whichTool = dlg._ScalePrint.Checked ? 1 : 2;
                if (ok)
                    SavePref("PrintTool", whichTool);
                return ok;
            }
        }
    }
}
