// Builds the arguments of an information or warning message box.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.WinForms.Classes
{
    /// <summary>
    /// Turns a WinForms button set into the DialogResult array that XtraMessageBoxArgs takes, and
    /// fixes the icon for each kind of message.
    /// </summary>
    public static class XtraMessageBoxHelpers
    {
        /// <summary>
        /// Gives the buttons in display order; any value not listed here, including OK itself,
        /// gives a single OK button.
        /// </summary>
        private static DialogResult[] Buttons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default:
                    return new[] { DialogResult.OK };
            }
        }

        public static XtraMessageBoxArgs GetXtraMessageBoxArgsInformation(IWin32Window owner, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // The final 0 is the default button index, so the first button is the default: OK, Yes
            // or Abort, depending on the set.
            return new XtraMessageBoxArgs(owner, text, caption, Buttons(buttons), SystemIcons.Information, 0);
        }

        public static XtraMessageBoxArgs GetXtraMessageBoxArgsWarning(IWin32Window owner, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // Identical to the information variant except for the system warning icon.
            return new XtraMessageBoxArgs(owner, text, caption, Buttons(buttons), SystemIcons.Warning, 0);
        }
    }
}
