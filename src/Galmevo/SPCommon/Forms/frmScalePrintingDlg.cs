/*
 * Fills the print settings from saved preferences, falling back to the manager's values. On OK it
 * writes them to the manager and the preferences, then opens the manager's preview. Cancel leaves
 * the manager unchanged and shows no preview.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // File > Print: the scale of the printed plan (1:n), black and white, text size, logo height and title; then shows the print preview.
    public class frmScalePrintingDlg : SPDialogBase
    {
        private readonly NumericUpDown _Scale;
        private readonly CheckBox _BlackAndWhite;
        private readonly NumericUpDown _TextSize;
        private readonly NumericUpDown _LogoHeight;
        private readonly TextBox _Title;

        public frmScalePrintingDlg(BaseScalePrintManager manager)
            : base("Print plan to scale")
        {
            _Scale = AddNumber("Scale 1 :", PrefInteger("ScalePrint/Scale", manager.Scale), 1, 1000000, 0);
            // The title always comes from the manager and is never saved as a preference.
            _Title = AddTextBox("Title", manager.Title);
            // Text size takes one decimal place, from 4 to 48 pt.
            _TextSize = AddNumber("Text size (pt)", PrefDouble("ScalePrint/TextSize", manager.TextSize), 4, 48, 1);
            _LogoHeight = AddNumber("Logo height (px)", PrefInteger("ScalePrint/LogoHeight", manager.LogoHeight), 0, 400, 0);
            _BlackAndWhite = AddCheck("Black and white", PrefBool("ScalePrint/BlackAndWhite", manager.BlackAndWhite));
            BtnOK.Text = "Preview";
        }

        public static bool Execute(IWin32Window owner, BaseScalePrintManager manager)
        {
            if (manager == null)
                return false;
            using (frmScalePrintingDlg dlg = new frmScalePrintingDlg(manager))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                // The scale and logo height controls have no decimals, so the int casts lose
                // nothing.
                manager.Scale = (int)dlg._Scale.Value;
                manager.Title = dlg._Title.Text;
                manager.TextSize = (double)dlg._TextSize.Value;
                manager.LogoHeight = (int)dlg._LogoHeight.Value;
                manager.BlackAndWhite = dlg._BlackAndWhite.Checked;
                SavePref("ScalePrint/Scale", manager.Scale);
                SavePref("ScalePrint/TextSize", manager.TextSize);
                SavePref("ScalePrint/LogoHeight", manager.LogoHeight);
                SavePref("ScalePrint/BlackAndWhite", manager.BlackAndWhite);
            }
            // The preview runs after the dialog is disposed, using only the values now held by the
            // manager.
            manager.Preview(owner);
            return true;
        }
    }
}
