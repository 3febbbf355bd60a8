// Stand-in for the DevExpress library built on WinForms: forms, message box, buttons, labels, panels and editors (DevExpress.XtraEditors).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            IconOptions = new FormIconOptions(this);
        }

        public AppearanceObject Appearance { get; }

        public FormIconOptions IconOptions { get; }

        /// <summary>
        /// Shortcut handlers of the bar managers on this form; one that takes the keys returns true.
        /// </summary>
        internal List<Func<Keys, bool>> ShortcutHandlers { get; } = new List<Func<Keys, bool>>();

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            foreach (var handler in ShortcutHandlers.ToArray())
            {
                if (handler(keyData))
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    public class FormIconOptions
    {
        private readonly Form _form;

        internal FormIconOptions(Form form)
        {
            _form = form;
        }

        public bool ShowIcon
        {
            get => _form.ShowIcon;
            set => _form.ShowIcon = value;
        }

        public Icon Icon
        {
            get => _form.Icon;
            set => _form.Icon = value;
        }
    }

    /// <summary>
    /// Shows a WinForms MessageBox. Icons keeps the images that the application registers for
    /// each kind of message; the system box shows its own icon.
    /// </summary>
    public static class XtraMessageBox
    {
        public static Dictionary<MessageBoxIcon, Image> Icons { get; } = new Dictionary<MessageBoxIcon, Image>();

        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        /// <summary>
        /// Shows the box the arguments describe: their buttons become the nearest MessageBoxButtons
        /// and their icon, when it is a system icon, the matching MessageBoxIcon.
        /// </summary>
        public static DialogResult Show(XtraMessageBoxArgs args)
        {
            var buttons = new HashSet<DialogResult>(args.Buttons ?? new[] { DialogResult.OK });
            // Only which buttons are present is read, not their order or count. Yes with Cancel
            // alone becomes YesNoCancel and so also shows a No button. OK with Retry becomes
            // RetryCancel. DevExpress XtraMessageBox, by contrast, shows exactly the buttons
            // listed in the arguments.
            MessageBoxButtons kind = buttons.Contains(DialogResult.Abort) ? MessageBoxButtons.AbortRetryIgnore
                : buttons.Contains(DialogResult.Retry) ? MessageBoxButtons.RetryCancel
                : buttons.Contains(DialogResult.Yes) ? (buttons.Contains(DialogResult.Cancel) ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo)
                : buttons.Contains(DialogResult.Cancel) ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            // Any icon that is not one of these system icons is shown here as the Information
            // icon. DevExpress instead draws the given icon itself.
            MessageBoxIcon icon = args.Icon == null ? MessageBoxIcon.None
                : args.Icon == SystemIcons.Error || args.Icon == SystemIcons.Hand ? MessageBoxIcon.Error
                : args.Icon == SystemIcons.Warning || args.Icon == SystemIcons.Exclamation ? MessageBoxIcon.Warning
                : args.Icon == SystemIcons.Question ? MessageBoxIcon.Question : MessageBoxIcon.Information;
            // Any index other than 1 or 2 selects the first button, including negative values and
            // 3 or more, because MessageBoxDefaultButton here goes no further than Button3.
            MessageBoxDefaultButton defaultButton = args.DefaultButtonIndex == 1 ? MessageBoxDefaultButton.Button2
                : args.DefaultButtonIndex == 2 ? MessageBoxDefaultButton.Button3 : MessageBoxDefaultButton.Button1;
            return MessageBox.Show(args.Owner, args.Text, args.Caption, kind, icon, defaultButton);
        }
    }

    /// <summary>
    /// What a message box shows: owner, text, caption, buttons, icon and default button.
    /// </summary>
    public class XtraMessageBoxArgs
    {
        public XtraMessageBoxArgs()
        {
        }

        public XtraMessageBoxArgs(IWin32Window owner, string text, string caption, DialogResult[] buttons, Icon icon, int defaultButtonIndex)
        {
            Owner = owner;
            Text = text;
            Caption = caption;
            Buttons = buttons;
            Icon = icon;
            DefaultButtonIndex = defaultButtonIndex;
        }

        public IWin32Window Owner { get; set; }

        public string Text { get; set; } = "";

        public string Caption { get; set; } = "";

        public DialogResult[] Buttons { get; set; } = { DialogResult.OK };

        public Icon Icon { get; set; }

        public int DefaultButtonIndex { get; set; }
    }

    public enum ImageLocation
    {
        Default,
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    public class SimpleButtonImageOptions
    {
        private readonly Button _button;
        private ImageLocation _location;

        internal SimpleButtonImageOptions(Button button)
        {
            _button = button;
        }

        public Image Image
        {
            get => _button.Image;
            set => _button.Image = value;
        }

        public ImageLocation Location
        {
            get => _location;
            set
            {
                _location = value;
                _button.ImageAlign = value == ImageLocation.Default ? ContentAlignment.MiddleLeft : (ContentAlignment)Enum.Parse(typeof(ContentAlignment), value.ToString());
            }
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
        }

        public SimpleButtonImageOptions ImageOptions { get; }
    }

    /// <summary>
    /// A drop-down list of the installed font families.
    /// </summary>
    public class FontEdit : ComboBox
    {
        public FontEdit()
        {
            Properties = new RepositoryItemFontEdit();
            Properties.SetOwner(this);
        }

        public RepositoryItemFontEdit Properties { get; }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A numeric editor. Its Properties give the range, step and display format; a value set
    /// outside the range is brought into it.
    /// </summary>
    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Properties = new RepositoryItemSpinEdit();
            Properties.SetOwner(this);
            ValueChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemSpinEdit Properties { get; }

        public XtraBars.BarManager MenuManager { get; set; }

        public new decimal Value
        {
            get => base.Value;
            // This property hides NumericUpDown.Value, which throws ArgumentOutOfRangeException
            // for a value outside Minimum to Maximum. With the default range of 0 to 100, setting
            // 150 stores 100 and setting -5 stores 0. Code that holds the control as a
            // NumericUpDown still reaches the base setter, which throws.
            set => base.Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }
    }

    /// <summary>
    /// A group of radio buttons, one per item of Properties.Items, laid out in Properties.Columns
    /// columns (0: all in one row). SelectedIndex is the checked one.
    /// </summary>
    public class RadioGroup : TableLayoutPanel
    {
        private int _selectedIndex = -1;
        private bool _rebuilding;

        public RadioGroup()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Properties = new RepositoryItemRadioGroup(Rebuild);
            Properties.SetOwner(this);
        }

        public event EventHandler SelectedIndexChanged;

        public RepositoryItemRadioGroup Properties { get; }

        public XtraBars.BarManager MenuManager { get; set; }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (value < -1 || value >= Properties.Items.Count || value == _selectedIndex)
                {
                    return;
                }
                _selectedIndex = value;
                var buttons = Controls.OfType<RadioButton>().ToList();
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].Checked = i == value;
                }
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Rebuild()
        {
            _rebuilding = true;
            SuspendLayout();
            foreach (Control old in Controls.Cast<Control>().ToArray())
            {
                Controls.Remove(old);
                old.Dispose();
            }
            int count = Properties.Items.Count;
            ColumnCount = Math.Max(1, Properties.Columns > 0 ? Properties.Columns : count);
            RowCount = Math.Max(1, (count + ColumnCount - 1) / ColumnCount);
            for (int i = 0; i < count; i++)
            {
                int index = i;
                var button = new RadioButton { Text = Properties.Items[i].Description, AutoSize = true, Checked = i == _selectedIndex };
                button.CheckedChanged += (s, e) =>
                {
                    if (!_rebuilding && button.Checked)
                    {
                        SelectedIndex = index;
                    }
                };
                Controls.Add(button, i % ColumnCount, i / ColumnCount);
            }
            if (_selectedIndex >= count)
            {
                _selectedIndex = -1;
            }
            ResumeLayout();
            _rebuilding = false;
        }
    }

    /// <summary>
    /// A label. With AllowHtmlString it shows its text without markup and draws the links of
    /// &lt;href=address&gt;text&lt;/href&gt; (or &lt;a href="address"&gt;) on one line; a click
    /// on a link raises HyperlinkClick.
    /// </summary>
    public class LabelControl : Label
    {
        private static readonly Regex TagPattern = new Regex("<[^>]*>");
        private static readonly Regex LinkPattern = new Regex("^<\\s*(?:a\\s+)?href\\s*=\\s*\"?([^\">]*)\"?\\s*>$", RegexOptions.IgnoreCase);
        private static readonly Regex LinkEndPattern = new Regex("^<\\s*/\\s*(?:a|href)\\s*>$", RegexOptions.IgnoreCase);

        private readonly List<KeyValuePair<RectangleF, HyperlinkClickEventArgs>> _links = new List<KeyValuePair<RectangleF, HyperlinkClickEventArgs>>();
        private bool _allowHtmlString;

        public LabelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        public event HyperlinkClickEventHandler HyperlinkClick;

        public AppearanceObject Appearance { get; }

        public bool AllowHtmlString
        {
            get => _allowHtmlString;
            set
            {
                _allowHtmlString = value;
                Invalidate();
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (!_allowHtmlString)
            {
                return base.GetPreferredSize(proposedSize);
            }
            string plain = string.Concat(ParseHtml(Text).ConvertAll(s => s.Key));
            Size size = TextRenderer.MeasureText(plain, Font);
            return new Size(size.Width + Padding.Horizontal, size.Height + Padding.Vertical);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!_allowHtmlString)
            {
                base.OnPaint(e);
                return;
            }
            _links.Clear();
            var segments = ParseHtml(Text);
            using (var format = new StringFormat(StringFormat.GenericTypographic))
            using (var linkFont = new Font(Font, Font.Style | FontStyle.Underline))
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                var widths = new float[segments.Count];
                float total = 0;
                for (int i = 0; i < segments.Count; i++)
                {
                    Font font = segments[i].Value == null ? Font : linkFont;
                    widths[i] = e.Graphics.MeasureString(segments[i].Key, font, PointF.Empty, format).Width;
                    total += widths[i];
                }

                Rectangle area = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
                float height = Font.GetHeight(e.Graphics);
                int value = (int)TextAlign;
                int row = value < 16 ? 0 : value < 256 ? 1 : 2;
                int inRow = value >> (row * 4);
                float x = area.Left + (inRow == 1 ? 0 : inRow == 2 ? (area.Width - total) / 2 : area.Width - total);
                float y = area.Top + (row == 0 ? 0 : row == 1 ? (area.Height - height) / 2 : area.Height - height);

                Color textColor = Enabled ? ForeColor : SystemColors.GrayText;
                Color linkColor = Enabled ? SystemColors.HotTrack : SystemColors.GrayText;
                using (var textBrush = new SolidBrush(textColor))
                using (var linkBrush = new SolidBrush(linkColor))
                {
                    for (int i = 0; i < segments.Count; i++)
                    {
                        bool isLink = segments[i].Value != null;
                        e.Graphics.DrawString(segments[i].Key, isLink ? linkFont : Font, isLink ? linkBrush : textBrush, x, y, format);
                        if (isLink)
                        {
                            var args = new HyperlinkClickEventArgs { Link = segments[i].Value, Text = segments[i].Key };
                            _links.Add(new KeyValuePair<RectangleF, HyperlinkClickEventArgs>(new RectangleF(x, y, widths[i], height), args));
                        }
                        x += widths[i];
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_allowHtmlString)
            {
                Cursor = LinkAt(e.Location) != null ? Cursors.Hand : Cursors.Default;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_allowHtmlString && e.Button == MouseButtons.Left)
            {
                var link = LinkAt(e.Location);
                if (link != null)
                {
                    HyperlinkClick?.Invoke(this, link);
                }
            }
        }

        private HyperlinkClickEventArgs LinkAt(Point point)
        {
            foreach (var link in _links)
            {
                if (link.Key.Contains(point))
                {
                    return link.Value;
                }
            }
            return null;
        }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            if (Appearance.Options.UseTextOptions)
            {
                TextAlign = Appearance.TextOptions.ToContentAlignment(TextAlign);
            }
            Invalidate();
        }

        /// <summary>
        /// Splits marked-up text into runs of plain text, each with its link address or null.
        /// Tags other than links are dropped.
        /// </summary>
        private static List<KeyValuePair<string, string>> ParseHtml(string text)
        {
            var segments = new List<KeyValuePair<string, string>>();
            string link = null;
            int position = 0;
            foreach (Match tag in TagPattern.Matches(text ?? ""))
            {
                if (tag.Index > position)
                {
                    segments.Add(new KeyValuePair<string, string>(WebUtility.HtmlDecode(text.Substring(position, tag.Index - position)), link));
                }
                Match start = LinkPattern.Match(tag.Value);
                if (start.Success)
                {
                    link = start.Groups[1].Value.Trim();
                }
                else if (LinkEndPattern.IsMatch(tag.Value))
                {
                    link = null;
                }
                position = tag.Index + tag.Length;
            }
            if (text != null && position < text.Length)
            {
                segments.Add(new KeyValuePair<string, string>(WebUtility.HtmlDecode(text.Substring(position)), link));
            }
            return segments;
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles _borderStyle;

        public PanelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            BorderStyle = BorderStyles.Default;
        }

        public AppearanceObject Appearance { get; }

        public new BorderStyles BorderStyle
        {
            get => _borderStyle;
            set
            {
                _borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit();
            Properties.SetOwner(this);
        }

        public RepositoryItemCheckEdit Properties { get; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit();
            Properties.SetOwner(this);
        }

        public RepositoryItemTextEdit Properties { get; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple
    }

    public enum ButtonPredefines
    {
        Glyph,
        Combo
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public enum EditValueChangedFiringMode
    {
        Default,
        Buffered
    }

    public enum ProgressViewStyle
    {
        Broken,
        Solid
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }
    }

    public class RadioGroupItemCollection : OwnedCollection<RadioGroupItem>
    {
        internal RadioGroupItemCollection(Action changed)
            : base(null, changed)
        {
        }
    }

    /// <summary>
    /// A button of a button editor, also used as the template when painting a button.
    /// </summary>
    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : OwnedCollection<EditorButton>
    {
    }
}
