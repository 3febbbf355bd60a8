// Stand-in for the DevExpress library built on WinForms: appearance, formatting, drawing, tooltip, layout-upgrade and menu helpers (DevExpress.Utils.*).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// Base of the option sets: a setter that changes a value tells the owner.
    /// </summary>
    public abstract class BaseOptions
    {
        private readonly Action _changed;

        protected BaseOptions(Action changed)
        {
            _changed = changed;
        }

        protected void Set<T>(ref T field, T value)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                _changed?.Invoke();
            }
        }
    }

    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum VertAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }

    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap
    }

    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    /// <summary>
    /// How a value is formatted for display (a .NET format string).
    /// </summary>
    public class FormatInfo : BaseOptions
    {
        private string _formatString = "";
        private FormatType _formatType;

        public FormatInfo(Action changed = null) : base(changed)
        {
        }

        public string FormatString { get => _formatString; set => Set(ref _formatString, value ?? ""); }

        public FormatType FormatType { get => _formatType; set => Set(ref _formatType, value); }
    }

    public class AppearanceOptions : BaseOptions
    {
        private bool _useFont;
        private bool _useBackColor;
        private bool _useForeColor;
        private bool _useTextOptions;

        public AppearanceOptions(Action changed) : base(changed)
        {
        }

        public bool UseFont { get => _useFont; set => Set(ref _useFont, value); }

        public bool UseBackColor { get => _useBackColor; set => Set(ref _useBackColor, value); }

        public bool UseForeColor { get => _useForeColor; set => Set(ref _useForeColor, value); }

        public bool UseTextOptions { get => _useTextOptions; set => Set(ref _useTextOptions, value); }
    }

    public class TextOptions : BaseOptions
    {
        private HorzAlignment _hAlignment;
        private VertAlignment _vAlignment;
        private WordWrap _wordWrap;

        public TextOptions(Action changed) : base(changed)
        {
        }

        public HorzAlignment HAlignment { get => _hAlignment; set => Set(ref _hAlignment, value); }

        public VertAlignment VAlignment { get => _vAlignment; set => Set(ref _vAlignment, value); }

        public WordWrap WordWrap { get => _wordWrap; set => Set(ref _wordWrap, value); }

        /// <summary>
        /// The WinForms alignment for these options; a Default part keeps that part of current.
        /// </summary>
        internal ContentAlignment ToContentAlignment(ContentAlignment current)
        {
            int value = (int)current;
            int row = value < 16 ? 0 : value < 256 ? 1 : 2;
            int inRow = value >> (row * 4);
            int column = inRow == 1 ? 0 : inRow == 2 ? 1 : 2;
            switch (HAlignment)
            {
                case HorzAlignment.Near: column = 0; break;
                case HorzAlignment.Center: column = 1; break;
                case HorzAlignment.Far: column = 2; break;
            }
            switch (VAlignment)
            {
                case VertAlignment.Top: row = 0; break;
                case VertAlignment.Center: row = 1; break;
                case VertAlignment.Bottom: row = 2; break;
            }
            return (ContentAlignment)(1 << (row * 4 + column));
        }
    }

    /// <summary>
    /// Colours, font and text layout of an element. A control that owns one applies it whenever
    /// it changes (see ApplyTo).
    /// </summary>
    public class AppearanceObject
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Font _font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions(OnChanged);
            TextOptions = new TextOptions(OnChanged);
        }

        public event EventHandler Changed;

        public AppearanceOptions Options { get; }

        public TextOptions TextOptions { get; }

        public Color BackColor
        {
            get => _backColor;
            set
            {
                _backColor = value;
                Options.UseBackColor = true;
                OnChanged();
            }
        }

        public Color ForeColor
        {
            get => _foreColor;
            set
            {
                _foreColor = value;
                Options.UseForeColor = true;
                OnChanged();
            }
        }

        /// <summary>
        /// The font set, or the default control font when none is.
        /// </summary>
        public Font Font
        {
            // Falls back to the WinForms default control font, whereas the DevExpress
            // AppearanceObject falls back to its own AppearanceObject.DefaultFont.
            get => _font ?? Control.DefaultFont;
            set
            {
                _font = value;
                Options.UseFont = true;
                OnChanged();
            }
        }

        public TextOptions GetTextOptions()
        {
            return TextOptions;
        }

        public StringFormat GetStringFormat(TextOptions options)
        {
            var format = new StringFormat();
            format.Alignment = options.HAlignment == HorzAlignment.Center ? StringAlignment.Center
                : options.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            format.LineAlignment = options.VAlignment == VertAlignment.Top ? StringAlignment.Near
                : options.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (options.WordWrap == WordWrap.NoWrap)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
                format.Trimming = StringTrimming.EllipsisCharacter;
            }
            return format;
        }

        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            // Fills with one solid colour, using the window colour when BackColor is empty; the
            // DevExpress AppearanceObject can also blend toward BackColor2 by GradientMode, which
            // this stub does not have.
            Color color = BackColor.IsEmpty ? SystemColors.Window : BackColor;
            cache.Graphics.FillRectangle(cache.GetSolidBrush(color), bounds);
        }

        /// <summary>
        /// Sets the font and colours that the options say to use on a control.
        /// </summary>
        internal void ApplyTo(Control control)
        {
            if (Options.UseFont && _font != null)
            {
                control.Font = _font;
            }
            if (Options.UseBackColor && !_backColor.IsEmpty)
            {
                control.BackColor = _backColor;
            }
            if (Options.UseForeColor && !_foreColor.IsEmpty)
            {
                control.ForeColor = _foreColor;
            }
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public delegate void LayoutUpgradeEventHandler(object sender, LayoutUpgradeEventArgs e);

    public class LayoutUpgradeEventArgs : EventArgs
    {
        public LayoutUpgradeEventArgs(string previousVersion)
        {
            PreviousVersion = previousVersion;
        }

        /// <summary>
        /// The layout version the restored layout was saved under.
        /// </summary>
        public string PreviousVersion { get; }
    }

    /// <summary>
    /// Tooltip settings: how long a tip stays and whether it stays while hovered.
    /// </summary>
    public class ToolTipController : Component
    {
        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Only stored: nothing in this stub shows a tip, whereas the DevExpress ToolTipController
        /// shows tooltips for the controls that use it.
        /// </summary>
        public int AutoPopDelay { get; set; } = 5000;

        public bool KeepWhileHovered { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    public class HyperlinkClickEventArgs : EventArgs
    {
        /// <summary>
        /// The address of the link clicked.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// The text shown for the link.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// Base of the stand-in collections: AddRange as the designer code calls it; each item added is handed
    /// to the owner, and every change is told.
    /// </summary>
    public class OwnedCollection<T> : Collection<T>
    {
        private readonly Action<T> _added;
        private readonly Action _changed;

        public OwnedCollection()
        {
        }

        public OwnedCollection(Action<T> added, Action changed = null)
        {
            _added = added;
            _changed = changed;
        }

        public void AddRange(T[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected virtual void OnChanged()
        {
            _changed?.Invoke();
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _added?.Invoke(item);
            OnChanged();
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    [Flags]
    public enum ObjectState
    {
        Normal = 0,
        Hot = 1,
        Pressed = 2
    }

    /// <summary>
    /// Wraps a Graphics and keeps the brushes made for it; disposing frees the brushes but not
    /// the Graphics, which stays its owner's.
    /// </summary>
    public class GraphicsCache : IDisposable
    {
        /// <summary>
        /// Only solid brushes are cached, one per colour, and they stay the cache's until Dispose;
        /// the same brush is handed out again for a repeated colour, so a caller that disposed it
        /// would leave a disposed brush here. The DevExpress GraphicsCache also caches pens and
        /// fonts and has drawing methods of its own.
        /// </summary>
        private readonly Dictionary<Color, SolidBrush> _brushes = new Dictionary<Color, SolidBrush>();

        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public SolidBrush GetSolidBrush(Color color)
        {
            if (!_brushes.TryGetValue(color, out SolidBrush brush))
            {
                brush = new SolidBrush(color);
                _brushes.Add(color, brush);
            }
            return brush;
        }

        public void Dispose()
        {
            foreach (var brush in _brushes.Values)
            {
                brush.Dispose();
            }
            _brushes.Clear();
        }
    }

    /// <summary>
    /// What a painter draws: where, in which state, on which cache.
    /// </summary>
    public class ObjectInfoArgs
    {
        public ObjectInfoArgs(GraphicsCache cache)
        {
            Cache = cache;
        }

        public GraphicsCache Cache { get; set; }

        public Graphics Graphics => Cache?.Graphics;

        public Rectangle Bounds { get; set; }

        public ObjectState State { get; set; }
    }

    public abstract class ObjectPainter
    {
        public abstract void DrawObject(ObjectInfoArgs e);

        public virtual void DrawCaption(ObjectInfoArgs e, string caption, Font font, Brush brush, Rectangle bounds, StringFormat format)
        {
            if (string.IsNullOrEmpty(caption))
            {
                return;
            }
            // A pressed object shows its caption one pixel down and right, as a pushed button does.
            if ((e.State & ObjectState.Pressed) != 0)
            {
                bounds.Offset(1, 1);
            }
            e.Graphics.DrawString(caption, font, brush, bounds, format);
        }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption = "", EventHandler click = null)
        {
            Caption = caption;
            if (click != null)
            {
                Click += click;
            }
        }

        public event EventHandler Click;

        public string Caption { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// The WinForms menu entry that shows this item.
        /// </summary>
        internal virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption) { Enabled = Enabled };
            item.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty);
            return item;
        }
    }

    public class DXMenuItemCollection : Collection<DXMenuItem>
    {
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption = "") : base(caption)
        {
        }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = (ToolStripMenuItem)base.CreateToolStripItem();
            foreach (var child in Items)
            {
                item.DropDownItems.Add(child.CreateToolStripItem());
            }
            return item;
        }
    }

    /// <summary>
    /// A context menu; Show turns its items into a ContextMenuStrip.
    /// </summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        internal void Show(Control control, Point location)
        {
            if (Items.Count == 0)
            {
                return;
            }
            var strip = new ContextMenuStrip();
            foreach (var item in Items)
            {
                strip.Items.Add(item.CreateToolStripItem());
            }
            strip.Closed += (s, e) => control.BeginInvoke((Action)strip.Dispose);
            strip.Show(control, location);
        }
    }
}
