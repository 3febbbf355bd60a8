/*
 * A three-way scope choice plus an optional checkbox. Execute builds the dialog, runs it and
 * returns the choice, or the caller's initial value with the option false when cancelled; the
 * short overload hides the option altogether.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Asks whether a command works on all items, the visible ones or the selected ones, and optionally a yes/no option of the command.
    public class frmAllOrVisibleOrSelectedDlg : SPDialogBase
    {
        private readonly RadioButton _All;
        private readonly RadioButton _Visible;
        private readonly CheckBox _Option;
        private readonly bool _ShowOption;

        /// <summary>
        /// The Selected radio is not kept in a field, because Selection derives it as "neither of
        /// the other two". A null or empty caption becomes "Items".
        /// </summary>
        public frmAllOrVisibleOrSelectedDlg(string caption, string itemsName, string optionCaption, ItemSelection initial, bool showOption)
            : base(string.IsNullOrEmpty(caption) ? "Items" : caption)
        {
            string items = string.IsNullOrEmpty(itemsName) ? "items" : itemsName;
            _All = AddRadio("All " + items, initial == ItemSelection.All);
            _Visible = AddRadio("Visible " + items, initial == ItemSelection.Visible);
            AddRadio("Selected " + items, initial == ItemSelection.Selected);
            _Option = AddCheck(optionCaption ?? "", false);
            // The option is shown only when asked for and given a caption. _ShowOption is
            // remembered so that a hidden checkbox never reports true.
            _Option.Visible = _ShowOption = showOption && !string.IsNullOrEmpty(optionCaption);
        }

        public ItemSelection Selection
        {
            // Selected is the fallback whenever neither All nor Visible is checked.
            get { return _All.Checked ? ItemSelection.All : _Visible.Checked ? ItemSelection.Visible : ItemSelection.Selected; }
        }

        public bool OptionChecked
        {
            get { return _ShowOption && _Option.Checked; }
        }

        /// <summary>
        /// Runs the full overload with no option caption and the option hidden, and discards the
        /// option result.
        /// </summary>
        public static bool Execute(IWin32Window owner, out ItemSelection selection, string caption, string itemsName, ItemSelection initial)
        {
            bool option;
            return Execute(owner, out selection, out option, caption, itemsName, null, initial, false);
        }

        public static bool Execute(IWin32Window owner, out ItemSelection selection, out bool option, string caption, string itemsName, string optionCaption, ItemSelection initial, bool showOption)
        {
            using (frmAllOrVisibleOrSelectedDlg dlg = new frmAllOrVisibleOrSelectedDlg(caption, itemsName, optionCaption, initial, showOption))
            {
                bool ok = dlg.RunDialog(owner);
                // On cancel, selection stays initial and option is false.
                selection = ok ? dlg.Selection : initial;
                option = ok && dlg.OptionChecked;
                return ok;
            }
        }
    }
}
