// Stand-in for the DevExpress library built on WinForms: editor settings (repository items), their view infos and painters.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor. An editor control owns one as its Properties and gets its
    /// appearance from it; a grid keeps free ones as column editors.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) =>
            {
                if (OwnerEdit != null)
                {
                    Appearance.ApplyTo(OwnerEdit);
                }
            };
        }

        public string Name { get; set; }

        public AppearanceObject Appearance { get; }

        /// <summary>
        /// The editor control these settings belong to, or null.
        /// </summary>
        protected Control OwnerEdit { get; private set; }

        private readonly List<Control> _editors = new List<Control>();

        /// <summary>
        /// How long a buffered editor waits before raising EditValueChanged, in milliseconds.
        /// </summary>
        public static int EditValueChangedFiringDelay { get; set; } = 500;

        /// <summary>
        /// Raised after a change of these settings has been shown in the editors.
        /// </summary>
        internal event EventHandler PropertiesChanged;

        /// <summary>
        /// True while the editors are being brought up to date; their value changes then are not the user's.
        /// </summary>
        internal bool Refreshing { get; private set; }

        internal void SetOwner(Control owner)
        {
            OwnerEdit = owner;
            ApplyTo(owner);
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, so each setting made between them reaches
        /// the editors at once; DevExpress holds back change notifications until EndInit.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        /// <summary>
        /// Makes a free editor for these settings (as a bar edit item hosts one).
        /// </summary>
        internal Control CreateEditor()
        {
            Control editor = CreateEditorCore();
            _editors.Add(editor);
            editor.Disposed += (s, e) => _editors.Remove(editor);
            ApplyTo(editor);
            return editor;
        }

        /// <summary>
        /// Items that do not override this, among them text, button, date and time edits, get a
        /// plain TextBox in this stub, with no buttons, calendar or time spin; DevExpress shows its
        /// own editor for each.
        /// </summary>
        internal virtual Control CreateEditorCore()
        {
            return new TextBox();
        }

        internal virtual object GetEditorValue(Control editor)
        {
            return editor.Text;
        }

        internal virtual void SetEditorValue(Control editor, object value)
        {
            editor.Text = value?.ToString() ?? "";
        }

        /// <summary>
        /// Calls the handler when the user changes the editor's value.
        /// </summary>
        internal virtual void HookEditorValueChanged(Control editor, EventHandler handler)
        {
            editor.TextChanged += (s, e) =>
            {
                if (!Refreshing)
                {
                    handler(s, e);
                }
            };
        }

        /// <summary>
        /// Shows these settings in an editor.
        /// </summary>
        internal virtual void ApplyTo(Control editor)
        {
        }

        protected void OnPropertiesChanged()
        {
            Refreshing = true;
            try
            {
                foreach (var editor in _editors.ToArray())
                {
                    ApplyTo(editor);
                }
                if (OwnerEdit != null)
                {
                    ApplyTo(OwnerEdit);
                }
            }
            finally
            {
                Refreshing = false;
            }
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The editor events that depend on settings shared by all editors: the delay before a
    /// buffered editor raises EditValueChanged (the same setting as RepositoryItem's).
    /// </summary>
    public static class RepositoryItemEditorDependantEvents
    {
        public static int EditValueChangedFiringDelay
        {
            get => RepositoryItem.EditValueChangedFiringDelay;
            set => RepositoryItem.EditValueChangedFiringDelay = value;
        }
    }

    public class RepositoryItemCollection : OwnedCollection<RepositoryItem>
    {
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class ComboBoxItemCollection : OwnedCollection<object>
    {
        private int _updateCount;

        internal ComboBoxItemCollection(Action changed)
            : base(null, changed)
        {
        }

        public new void AddRange(object[] items)
        {
            BeginUpdate();
            base.AddRange(items);
            EndUpdate();
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            _updateCount--;
            OnChanged();
        }

        protected override void OnChanged()
        {
            if (_updateCount == 0)
            {
                base.OnChanged();
            }
        }
    }

    /// <summary>
    /// Combo box settings: the list of items and whether text can be typed.
    /// </summary>
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private bool _sorted;
        private TextEditStyles _textEditStyle;

        public RepositoryItemComboBox()
        {
            Items = new ComboBoxItemCollection(OnPropertiesChanged);
        }

        public ComboBoxItemCollection Items { get; }

        public bool Sorted { get => _sorted; set { _sorted = value; OnPropertiesChanged(); } }

        public TextEditStyles TextEditStyle { get => _textEditStyle; set { _textEditStyle = value; OnPropertiesChanged(); } }

        public void BeginUpdate()
        {
            Items.BeginUpdate();
        }

        public void EndUpdate()
        {
            Items.EndUpdate();
        }

        internal override Control CreateEditorCore()
        {
            return new ComboBox();
        }

        internal override void ApplyTo(Control editor)
        {
            if (editor is ComboBox combo)
            {
                combo.DropDownStyle = _textEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                combo.Sorted = _sorted;
                combo.BeginUpdate();
                combo.Items.Clear();
                combo.Items.AddRange(new List<object>(Items).ToArray());
                combo.EndUpdate();
            }
        }

        internal override object GetEditorValue(Control editor)
        {
            var combo = (ComboBox)editor;
            return combo.SelectedIndex >= 0 ? combo.SelectedItem : combo.DropDownStyle == ComboBoxStyle.DropDown ? combo.Text : null;
        }

        internal override void SetEditorValue(Control editor, object value)
        {
            var combo = (ComboBox)editor;
            int index = value == null ? -1 : combo.Items.IndexOf(value);
            combo.SelectedIndex = index;
            if (index < 0 && combo.DropDownStyle == ComboBoxStyle.DropDown)
            {
                combo.Text = value?.ToString() ?? "";
            }
        }

        internal override void HookEditorValueChanged(Control editor, EventHandler handler)
        {
            var combo = (ComboBox)editor;
            EventHandler guarded = (s, e) =>
            {
                if (!Refreshing)
                {
                    handler(s, e);
                }
            };
            combo.SelectedIndexChanged += guarded;
            combo.TextUpdate += guarded;
        }
    }

    public class RepositoryItemFontEdit : RepositoryItemComboBox
    {
        /// <summary>
        /// The names of the installed font families, read once.
        /// </summary>
        private static readonly Lazy<object[]> Names = new Lazy<object[]>(() =>
        {
            using (var fonts = new System.Drawing.Text.InstalledFontCollection())
            {
                return Array.ConvertAll(fonts.Families, f => (object)f.Name);
            }
        });

        public RepositoryItemFontEdit()
        {
            TextEditStyle = TextEditStyles.DisableTextEditor;
            Items.AddRange(Names.Value);
        }
    }

    /// <summary>
    /// Progress bar settings; the value shown is the editor's value, from 0 to 100.
    /// </summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private ProgressViewStyle _progressViewStyle;

        /// <summary>
        /// ShowTitle is stored but never drawn in this stub, since a WinForms ProgressBar shows no
        /// text; DevExpress shows the progress as text on the bar.
        /// </summary>
        public bool ShowTitle { get; set; }

        public ProgressViewStyle ProgressViewStyle { get => _progressViewStyle; set { _progressViewStyle = value; OnPropertiesChanged(); } }

        internal override Control CreateEditorCore()
        {
            return new ProgressBar();
        }

        internal override void ApplyTo(Control editor)
        {
            if (editor is ProgressBar bar)
            {
                bar.Style = _progressViewStyle == ProgressViewStyle.Solid ? ProgressBarStyle.Continuous : ProgressBarStyle.Blocks;
            }
        }

        internal override object GetEditorValue(Control editor)
        {
            return ((ProgressBar)editor).Value;
        }

        internal override void SetEditorValue(Control editor, object value)
        {
            var bar = (ProgressBar)editor;
            int number = value == null ? bar.Minimum : (int)Math.Round(Convert.ToDouble(value));
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, number));
        }

        internal override void HookEditorValueChanged(Control editor, EventHandler handler)
        {
        }
    }

    /// <summary>
    /// Spin box settings: range (none when both ends are 0), step and the format of the value.
    /// </summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private const decimal Unlimited = 1000000000m;
        private static readonly Regex DecimalsPattern = new Regex("^[FfNnPp](\\d*)$");
        private decimal _increment = 1m;
        private decimal _minValue;
        private decimal _maxValue;

        public RepositoryItemSpinEdit()
        {
            DisplayFormat = new FormatInfo(OnPropertiesChanged);
            EditFormat = new FormatInfo(OnPropertiesChanged);
        }

        public FormatInfo DisplayFormat { get; }

        public FormatInfo EditFormat { get; }

        /// <summary>
        /// Mask is stored but never applied to the NumericUpDown in this stub, so EditMask does not
        /// limit what can be typed as it does in DevExpress.
        /// </summary>
        public MaskProperties Mask { get; } = new MaskProperties();

        /// <summary>
        /// EditValueChangedFiringMode is ignored in this stub: every change the editor reports is
        /// passed on at once, where DevExpress's Buffered mode waits for a delay first.
        /// </summary>
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        public decimal Increment { get => _increment; set { _increment = value; OnPropertiesChanged(); } }

        public decimal MinValue { get => _minValue; set { _minValue = value; OnPropertiesChanged(); } }

        public decimal MaxValue { get => _maxValue; set { _maxValue = value; OnPropertiesChanged(); } }

        internal override Control CreateEditorCore()
        {
            return new NumericUpDown();
        }

        internal override void ApplyTo(Control editor)
        {
            if (editor is NumericUpDown spin)
            {
                // Both bounds at 0 means no limit, as in DevExpress, but this stub still caps the
                // value at plus or minus Unlimited because NumericUpDown needs bounds; DevExpress
                // does not cap it.
                bool limited = _minValue != 0 || _maxValue != 0;
                spin.Maximum = limited ? Math.Max(_minValue, _maxValue) : Unlimited;
                spin.Minimum = limited ? _minValue : -Unlimited;
                spin.Increment = _increment;
                Match match = DecimalsPattern.Match(DisplayFormat.FormatString);
                spin.DecimalPlaces = !match.Success ? (decimal.GetBits(_increment)[3] >> 16) & 0xFF
                    : match.Groups[1].Value.Length > 0 ? int.Parse(match.Groups[1].Value) : 2;
            }
        }

        internal override object GetEditorValue(Control editor)
        {
            return ((NumericUpDown)editor).Value;
        }

        internal override void SetEditorValue(Control editor, object value)
        {
            var spin = (NumericUpDown)editor;
            decimal number = value == null ? 0m : Convert.ToDecimal(value);
            spin.Value = Math.Max(spin.Minimum, Math.Min(spin.Maximum, number));
        }

        internal override void HookEditorValueChanged(Control editor, EventHandler handler)
        {
            ((NumericUpDown)editor).ValueChanged += (s, e) =>
            {
                if (!Refreshing)
                {
                    handler(s, e);
                }
            };
        }
    }

    /// <summary>
    /// Radio group settings: the items and the number of columns.
    /// </summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private readonly Action _changed;
        private int _columns;

        internal RepositoryItemRadioGroup(Action changed)
        {
            _changed = changed;
            Items = new RadioGroupItemCollection(changed);
        }

        public RadioGroupItemCollection Items { get; }

        public int Columns { get => _columns; set { _columns = value; _changed?.Invoke(); } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = "";

        /// <summary>
        /// The text beside the check box; it is the owning check box's Text.
        /// </summary>
        public string Caption
        {
            get => OwnerEdit != null ? OwnerEdit.Text : _caption;
            set
            {
                _caption = value ?? "";
                if (OwnerEdit != null)
                {
                    OwnerEdit.Text = _caption;
                }
            }
        }

        public CheckEditPainter CreatePainter()
        {
            return new CheckEditPainter();
        }

        public CheckEditViewInfo CreateViewInfo()
        {
            return new CheckEditViewInfo(this);
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// The input mask of an editor.
    /// </summary>
    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    using DevExpress.XtraEditors.Repository;

    /// <summary>
    /// Where and what an editor draws: CalcViewInfo lays it out in Bounds for EditValue.
    /// </summary>
    public abstract class BaseEditViewInfo : IDisposable
    {
        protected BaseEditViewInfo(RepositoryItem item)
        {
            Item = item;
        }

        public RepositoryItem Item { get; }

        public Rectangle Bounds { get; set; }

        public object EditValue { get; set; }

        public abstract void CalcViewInfo(Graphics g);

        public void Dispose()
        {
            EditValue = null;
        }
    }

    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(RepositoryItemCheckEdit item) : base(item)
        {
        }

        /// <summary>
        /// The check box glyph, centred in Bounds.
        /// </summary>
        internal Rectangle CheckBounds { get; private set; }

        internal CheckState CheckState => EditValue is bool value ? (value ? CheckState.Checked : CheckState.Unchecked)
            : EditValue is CheckState state ? state : CheckState.Unchecked;

        public override void CalcViewInfo(Graphics g)
        {
            Size glyph = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal);
            CheckBounds = new Rectangle(Bounds.X + (Bounds.Width - glyph.Width) / 2, Bounds.Y + (Bounds.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
        }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>
    /// What an editor painter draws on: the laid-out view info and the cache.
    /// </summary>
    public class ControlGraphicsInfoArgs : ObjectInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds) : base(cache)
        {
            ViewInfo = viewInfo;
            Bounds = bounds;
        }

        public BaseEditViewInfo ViewInfo { get; }
    }

    public abstract class BaseEditPainter
    {
        public abstract void Draw(ControlGraphicsInfoArgs info);
    }

    public class CheckEditPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            var viewInfo = (CheckEditViewInfo)info.ViewInfo;
            CheckBoxState state = viewInfo.CheckState == CheckState.Checked ? CheckBoxState.CheckedNormal
                : viewInfo.CheckState == CheckState.Indeterminate ? CheckBoxState.MixedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxRenderer.DrawCheckBox(info.Graphics, viewInfo.CheckBounds.Location, state);
        }
    }

    public class EditorButtonObjectInfoArgs : ObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(GraphicsCache cache, EditorButton button, AppearanceObject backAppearance) : base(cache)
        {
            Button = button;
            BackAppearance = backAppearance;
        }

        public EditorButton Button { get; }

        public AppearanceObject BackAppearance { get; }
    }

    /// <summary>
    /// Draws a push button in Bounds for its State: a system button, or a flat one.
    /// </summary>
    public class EditorButtonPainter : ObjectPainter
    {
        private readonly bool _flat;

        public EditorButtonPainter(bool flat)
        {
            _flat = flat;
        }

        /// <summary>
        /// The button's Kind is never looked at in this stub, so no arrow, ellipsis or other glyph
        /// is drawn on it, and no skin is used; DevExpress draws the glyph of the button's kind.
        /// </summary>
        public override void DrawObject(ObjectInfoArgs e)
        {
            Rectangle bounds = e.Bounds;
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            bool pressed = (e.State & ObjectState.Pressed) != 0;
            bool hot = (e.State & ObjectState.Hot) != 0;
            if (_flat)
            {
                Color back = pressed ? SystemColors.ControlDark : hot ? SystemColors.ControlLight : SystemColors.Control;
                e.Graphics.FillRectangle(e.Cache.GetSolidBrush(back), bounds);
                ControlPaint.DrawBorder(e.Graphics, bounds, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
            }
            else
            {
                ButtonRenderer.DrawButton(e.Graphics, bounds, pressed ? PushButtonState.Pressed : hot ? PushButtonState.Hot : PushButtonState.Normal);
            }
        }
    }
}
