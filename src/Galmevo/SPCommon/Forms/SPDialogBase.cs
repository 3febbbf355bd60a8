/*
 * Stacks labelled fields in a two-column table docked at the top, above a right-to-left row
 * holding OK and Cancel, which are also the form's Accept and Cancel buttons. Subclasses add
 * fields in their constructors through AddField or one of its helpers, then call RunDialog, which
 * returns true only when the dialog closes with OK. AddField records the designed size of any
 * fixed-size control, and OnLoad uses those records to widen the form and to restore widths the
 * layout has shrunk. The Pref helpers read and write settings through AppUtils.UserData and fall
 * back to the given default when no user data is loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Adapa.WinForms;

namespace Galmevo.SPCommon.Forms
{
    // The common frame of the small dialogs: a column of labelled fields above OK and Cancel.
    public class SPDialogBase : Form
    {
        /// <summary>
        /// Column 0 holds the captions and column 1 the controls; a control without a caption spans
        /// both columns. AddField appends one row per call.
        /// </summary>
        private readonly TableLayoutPanel _Fields;
        private readonly FlowLayoutPanel _Buttons;
        /// <summary>
        /// The size each non-auto-sized field had when it was added, kept so OnLoad can restore at
        /// least that width.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Control, Size> _Sizes = new System.Collections.Generic.Dictionary<Control, Size>();

        public SPDialogBase()
            : this("")
        {
        }

        public SPDialogBase(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(8);

            _Fields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(0, 0, 0, 8) };
            _Fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _Fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            _Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            BtnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            BtnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            // With right-to-left flow the first control added, Cancel, sits at the right edge and
            // OK sits to its left.
            _Buttons.Controls.Add(BtnCancel);
            _Buttons.Controls.Add(BtnOK);
            AcceptButton = BtnOK;
            CancelButton = BtnCancel;

            Controls.Add(_Fields);
            Controls.Add(_Buttons);
            // A height of 0 leaves the height unconstrained; only the width has a floor of 280 px.
            MinimumSize = new Size(280, 0);
        }

        // Mono sizes an auto-sized form by its docked panels' heights only: widen it to its fields and keep it centred.
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Slots 0 and 1 collect the widest caption and the widest control, and slot 2 the
            // widest control that spans both columns.
            int[] columns = new int[3];
            foreach (Control c in _Fields.Controls)
            {
                Size size;
                int i = _Fields.GetColumnSpan(c) > 1 ? 2 : _Fields.GetColumn(c);
                // A recorded control counts at the larger of its recorded and current width, any
                // other control at its preferred width, and both include their horizontal margins.
                columns[i] = Math.Max(columns[i], (_Sizes.TryGetValue(c, out size) ? Math.Max(size.Width, c.Width) : c.PreferredSize.Width) + c.Margin.Horizontal);
            }
            // For example, a widest caption of 80 px, a widest control of 246 px and a spanning
            // label of 420 px give max(326, 420) = 420, plus the panel's horizontal padding, which
            // is 0 here.
            int fields = Math.Max(columns[0] + columns[1], columns[2]) + _Fields.Padding.Horizontal;
            // Adds the form's padding and its frame (Width minus ClientSize.Width) and keeps the
            // result at or above MinimumSize.Width.
            int width = Math.Max(MinimumSize.Width, Math.Max(fields, _Buttons.PreferredSize.Width) + Padding.Horizontal + Width - ClientSize.Width);
            if (Width < width)
            {
                // Moves Left back by half the growth so the dialog stays centred where it was
                // placed. AutoSize is switched off before the new bounds are set, so auto-sizing
                // does not resize the form again.
                Rectangle bounds = new Rectangle(Left - (width - Width) / 2, Top, width, Height);
                AutoSize = false;
                Bounds = bounds;
            }
            // After the form is widened, each recorded control gets back at least its designed
            // width.
            foreach (var pair in _Sizes)
                pair.Key.Width = Math.Max(pair.Key.Width, pair.Value.Width);
        }

        protected Button BtnOK { get; }

        protected Button BtnCancel { get; }

        /// <summary>
        /// Adds one row in call order. With a caption, a label goes in column 0 and the control in
        /// column 1; with a null caption, the control starts in column 0 and spans both columns.
        /// The size of a non-auto-sized control is recorded before layout can change it.
        /// </summary>
        protected T AddField<T>(string caption, T control) where T : Control
        {
            if (!control.AutoSize)
                _Sizes[control] = control.Size;
            // The post-increment returns the old count, which is the index of the new row.
            int row = _Fields.RowCount++;
            _Fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (caption != null)
                _Fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) }, 0, row);
            _Fields.Controls.Add(control, caption == null ? 0 : 1, row);
            if (caption == null)
                _Fields.SetColumnSpan(control, 2);
            return control;
        }

        protected T AddRow<T>(T control) where T : Control
        {
            return AddField(null, control);
        }

        protected Label AddText(string text)
        {
            // A maximum width of 420 px with a height of 0 makes long text wrap at 420 px and grow
            // taller.
            return AddRow(new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(3, 6, 3, 3) });
        }

        /// <summary>
        /// Clamps the start value into [min, max] before assigning it, because NumericUpDown
        /// rejects an out-of-range Value; for example, 12.7 with a range of 0 to 10 becomes 10. The
        /// step is 0.1 when there are decimals and 1 otherwise.
        /// </summary>
        protected NumericUpDown AddNumber(string caption, double value, double min, double max, int decimals)
        {
            NumericUpDown number = new NumericUpDown
            {
                Minimum = (decimal)min,
                Maximum = (decimal)max,
                DecimalPlaces = decimals,
                Increment = decimals > 0 ? 0.1m : 1m,
                Width = 100
            };
            number.Value = (decimal)Math.Max(min, Math.Min(max, value));
            return AddField(caption, number);
        }

        protected TextBox AddTextBox(string caption, string value)
        {
            return AddField(caption, new TextBox { Text = value ?? "", Width = 240 });
        }

        protected CheckBox AddCheck(string caption, bool value)
        {
            return AddRow(new CheckBox { Text = caption, Checked = value, AutoSize = true });
        }

        protected RadioButton AddRadio(string caption, bool value)
        {
            return AddRow(new RadioButton { Text = caption, Checked = value, AutoSize = true });
        }

        /// <summary>
        /// Clamps the selected index into the list, so 5 with three items selects 2 and -1 selects
        /// 0; an empty list leaves nothing selected.
        /// </summary>
        protected ComboBox AddChoice(string caption, object[] items, int selected)
        {
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
            combo.Items.AddRange(items);
            if (items.Length > 0)
                combo.SelectedIndex = Math.Max(0, Math.Min(items.Length - 1, selected));
            return AddField(caption, combo);
        }

        /// <summary>
        /// The grid has a fixed size, so AddField records it; it spans both columns and stays
        /// editable unless the caller sets ReadOnly.
        /// </summary>
        protected DataGridView AddGrid(int width, int height)
        {
            DataGridView grid = new DataGridView
            {
                Size = new Size(width, height),
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            return AddRow(grid);
        }

        /// <summary>
        /// Escape now presses the single Close button, which still carries DialogResult.OK, so
        /// RunDialog returns true for Escape as well.
        /// </summary>
        protected void MakeCloseOnly()
        {
            BtnCancel.Visible = false;
            BtnOK.Text = "Close";
            CancelButton = BtnOK;
        }

        /// <summary>
        /// Like the three helpers below it, returns the default when AppUtils.UserData is null and
        /// otherwise reads the value at the given path.
        /// </summary>
        protected static double PrefDouble(string path, double defaultValue)
        {
            return AppUtils.UserData == null ? defaultValue : AppUtils.UserData.asDouble(path, defaultValue);
        }

        protected static int PrefInteger(string path, int defaultValue)
        {
            return AppUtils.UserData == null ? defaultValue : AppUtils.UserData.asInteger(path, defaultValue);
        }

        protected static bool PrefBool(string path, bool defaultValue)
        {
            return AppUtils.UserData == null ? defaultValue : AppUtils.UserData.asBool(path, defaultValue);
        }

        protected static string PrefString(string path, string defaultValue)
        {
            return AppUtils.UserData == null ? defaultValue : AppUtils.UserData.asString(path, defaultValue);
        }

        /// <summary>
        /// Does nothing when no user data is loaded.
        /// </summary>
        protected static void SavePref(string path, object value)
        {
            AppUtils.UserData?.SetValue(path, value);
        }

        /// <summary>
        /// Returns true only when the dialog closed with OK, whether by the button or the Enter
        /// key.
        /// </summary>
        public bool RunDialog(IWin32Window owner)
        {
            return ShowDialog(owner) == DialogResult.OK;
        }
    }
}
