using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // A text entry dialog with context: the information it is about and the history of earlier entries above a box for the new text (a memo when DisplayMemo is on). Used for the notes of a cloud plan.
    public class OptionsDlg : SPDialogBase
    {
        private readonly TextBox _Information;
        private readonly TextBox _History;
        private readonly TextBox _Value;

        public OptionsDlg()
            : base("Notes")
        {
            _Information = AddRow(new TextBox { Multiline = true, ReadOnly = true, Width = 460, Height = 60, ScrollBars = ScrollBars.Vertical });
            _History = AddRow(new TextBox { Multiline = true, ReadOnly = true, Width = 460, Height = 150, ScrollBars = ScrollBars.Vertical });
            _Value = AddRow(new TextBox { Width = 460 });
        }

        public bool DisplayMemo
        {
            get { return _Value.Multiline; }
            set
            {
                _Value.Multiline = value;
                _Value.Height = value ? 90 : _Value.PreferredHeight;
                _Value.ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None;
                AcceptButton = value ? null : BtnOK;
            }
        }

        public string AdditionalInformation
        {
            get { return _Information.Text; }
            set
            {
                _Information.Text = value ?? "";
                _Information.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public string History
        {
            get { return _History.Text; }
            set
            {
                _History.Text = value ?? "";
                _History.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public string Value
        {
            get { return _Value.Text; }
            set { _Value.Text = value ?? ""; }
        }
    }
}
