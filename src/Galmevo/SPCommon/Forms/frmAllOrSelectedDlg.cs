/*
 * A two-choice dialog. Execute reports whether OK was pressed, and the choice falls back to
 * defaultToAll on cancel.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Asks whether a command works on all items or on the selected ones only.
    public class frmAllOrSelectedDlg : SPDialogBase
    {
        private readonly RadioButton _All;

        /// <summary>
        /// A null or empty itemsName reads as "items". The second radio is not kept, because
        /// AllItems being false already means "selected".
        /// </summary>
        public frmAllOrSelectedDlg(string caption, string itemsName, bool defaultToAll)
            : base(caption)
        {
            string items = string.IsNullOrEmpty(itemsName) ? "items" : itemsName;
            _All = AddRadio("All " + items, defaultToAll);
            AddRadio("Selected " + items + " only", !defaultToAll);
        }

        public bool AllItems
        {
            get { return _All.Checked; }
        }

        public static bool Execute(IWin32Window owner, out bool all, string caption, string itemsName, bool defaultToAll = false)
        {
            using (frmAllOrSelectedDlg dlg = new frmAllOrSelectedDlg(caption, itemsName, defaultToAll))
            {
                bool ok = dlg.RunDialog(owner);
                // On cancel, all takes the caller's default, so callers can read it either way.
                all = ok ? dlg.AllItems : defaultToAll;
                return ok;
            }
        }
    }
}
