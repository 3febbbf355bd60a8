// Stand-in for the DevExpress library built on WinForms: dock manager and dock panels (DevExpress.XtraBars.Docking) as docked, floating and auto-hidden panels.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking.Helpers;

namespace DevExpress.XtraBars.Docking.Helpers
{
    public enum HidePanelsImmediatelyMode
    {
        Default,
        Always,
        Never
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    public enum DockVisibility
    {
        Visible,
        Hidden,
        AutoHide
    }

    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

    public class DockPanelEventArgs : EventArgs
    {
        public DockPanelEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; }
    }

    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);

    public class VisibilityChangedEventArgs : DockPanelEventArgs
    {
        public VisibilityChangedEventArgs(DockPanel panel, DockVisibility visibility, DockVisibility oldVisibility) : base(panel)
        {
            Visibility = visibility;
            OldVisibility = oldVisibility;
        }

        public DockVisibility Visibility { get; }

        public DockVisibility OldVisibility { get; }
    }

    public delegate void SizingEventHandler(object sender, SizingEventArgs e);

    public class SizingEventArgs : DockPanelEventArgs
    {
        public SizingEventArgs(DockPanel panel, Size newSize) : base(panel)
        {
            NewSize = newSize;
        }

        public Size NewSize { get; }
    }

    public class DockPanelOptions
    {
        public bool AllowDockBottom { get; set; } = true;

        public bool AllowDockFill { get; set; } = true;

        public bool AllowDockLeft { get; set; } = true;

        public bool AllowDockRight { get; set; } = true;

        public bool AllowDockTop { get; set; } = true;

        public bool ShowMaximizeButton { get; set; } = true;
    }

    public class DockingOptions
    {
        public HidePanelsImmediatelyMode HidePanelsImmediately { get; set; }
    }

    public class DockPanelCollection : OwnedCollection<DockPanel>
    {
    }

    public class AutoHideContainerCollection : OwnedCollection<AutoHideContainer>
    {
    }

    /// <summary>
    /// The area of a dock panel below its caption that holds the panel's controls.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlContainer : Panel
    {
        public ControlContainer()
        {
            Dock = DockStyle.Fill;
        }
    }

    /// <summary>
    /// The strip along a side of the form with one tab per auto-hidden panel; a tab slides its
    /// panel out (docked beside the strip) and back in.
    /// </summary>
    [ToolboxItem(false)]
    public class AutoHideContainer : FlowLayoutPanel
    {
        private DockingStyle _side = DockingStyle.Left;

        public AutoHideContainer()
        {
            Padding = Padding.Empty;
            WrapContents = false;
        }

        internal DockingStyle Side
        {
            get => _side;
            set
            {
                _side = value;
                bool vertical = value == DockingStyle.Left || value == DockingStyle.Right;
                FlowDirection = vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight;
                Dock = value == DockingStyle.Left ? DockStyle.Left : value == DockingStyle.Right ? DockStyle.Right
                    : value == DockingStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                if (vertical)
                {
                    Width = AutoHideTab.Thickness;
                }
                else
                {
                    Height = AutoHideTab.Thickness;
                }
            }
        }

        internal void AddTab(DockPanel panel)
        {
            if (!Controls.OfType<AutoHideTab>().Any(t => t.Panel == panel))
            {
                Controls.Add(new AutoHideTab(panel, _side == DockingStyle.Left || _side == DockingStyle.Right));
            }
            Visible = true;
        }

        internal void RemoveTab(DockPanel panel)
        {
            foreach (var tab in Controls.OfType<AutoHideTab>().Where(t => t.Panel == panel).ToArray())
            {
                Controls.Remove(tab);
                tab.Dispose();
            }
            Visible = Controls.Count > 0;
        }

        internal void UpdateTab(DockPanel panel)
        {
            foreach (var tab in Controls.OfType<AutoHideTab>().Where(t => t.Panel == panel))
            {
                tab.Text = panel.Text;
                tab.Pressed = panel.SlidOut;
            }
        }
    }

    /// <summary>
    /// The tab of an auto-hidden panel: a button that slides the panel out and in, drawn
    /// pressed while it is out, its caption written along the side.
    /// </summary>
    internal class AutoHideTab : Button
    {
        public const int Thickness = 22;
        private readonly bool _vertical;
        private bool _pressed;

        public AutoHideTab(DockPanel panel, bool vertical)
        {
            Panel = panel;
            _vertical = vertical;
            TabStop = false;
            Text = panel.Text;
            Margin = new Padding(0, 0, 0, 2);
            Size = vertical ? new Size(Thickness, 100) : new Size(100, Thickness);
        }

        public DockPanel Panel { get; }

        public bool Pressed
        {
            get => _pressed;
            set
            {
                _pressed = value;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Panel.SlidOut = !Panel.SlidOut;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ButtonRenderer.DrawButton(e.Graphics, ClientRectangle, _pressed ? PushButtonState.Pressed : PushButtonState.Normal);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
            using (var brush = new SolidBrush(ForeColor))
            {
                if (_vertical)
                {
                    format.FormatFlags = StringFormatFlags.DirectionVertical;
                }
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }
        }
    }

    /// <summary>
    /// A panel with a caption bar (its Text and a close button) over its ControlContainer.
    /// Its dock manager puts it on the form by Visibility: docked on the side Dock names (with a
    /// splitter to size it), in a floating tool window for Float, as a tab of an auto-hide
    /// container for AutoHide, or nowhere when Hidden.
    /// </summary>
    [ToolboxItem(false)]
    public class DockPanel : Panel
    {
        private readonly Panel _header;
        private readonly Label _caption;
        private DockingStyle _dock = DockingStyle.Left;
        private DockVisibility _visibility = DockVisibility.Visible;
        private Size _floatSize;
        private Form _floatForm;
        private Splitter _splitter;
        private bool _sized;
        private bool _slidOut;

        public DockPanel()
        {
            _header = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption };
            _caption = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft, ForeColor = SystemColors.ActiveCaptionText };
            var close = new Button { Dock = DockStyle.Right, Width = 20, Text = "×", FlatStyle = FlatStyle.Flat, TabStop = false };
            close.FlatAppearance.BorderSize = 0;
            close.Click += (s, e) => Close();
            _header.Controls.Add(_caption);
            _header.Controls.Add(close);
            Controls.Add(_header);
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public new event EventHandler DockChanged;

        public event VisibilityChangedEventHandler VisibilityChanged;

        public event DockPanelEventHandler ClosedPanel;

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                _caption.Text = value;
                if (_floatForm != null)
                {
                    _floatForm.Text = value;
                }
                DockManager?.UpdateTab(this);
            }
        }

        /// <summary>
        /// The side the panel docks to, or Float.
        /// </summary>
        public new DockingStyle Dock
        {
            get => _dock;
            set
            {
                if (_dock == value)
                {
                    return;
                }
                _dock = value;
                DockManager?.Place(this);
                DockChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public DockVisibility Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility == value)
                {
                    return;
                }
                DockVisibility old = _visibility;
                _visibility = value;
                _slidOut = false;
                DockManager?.Place(this);
                VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(this, value, old));
            }
        }

        public Size FloatSize
        {
            get => _floatSize;
            set
            {
                _floatSize = value;
                if (_floatForm != null && !value.IsEmpty)
                {
                    _floatForm.ClientSize = value;
                }
            }
        }

        /// <summary>
        /// The size the panel takes when it is first docked.
        /// </summary>
        public Size OriginalSize { get; set; }

        public Guid ID { get; set; }

        public DockingStyle SavedDock { get; set; }

        public int SavedIndex { get; set; }

        public DockPanelOptions Options { get; } = new DockPanelOptions();

        public AppearanceObject Appearance { get; }

        public DockManager DockManager { get; internal set; }

        public ControlContainer ControlContainer => Controls.OfType<ControlContainer>().FirstOrDefault();

        /// <summary>
        /// For an auto-hidden panel: true while it is slid out of its tab.
        /// </summary>
        internal bool SlidOut
        {
            get => _slidOut;
            set
            {
                _slidOut = value;
                DockManager?.Place(this);
            }
        }

        public new void Show()
        {
            Visibility = DockVisibility.Visible;
        }

        public new void Hide()
        {
            Visibility = DockVisibility.Hidden;
        }

        /// <summary>
        /// Hides the panel as its close button does, and raises ClosedPanel.
        /// </summary>
        public void Close()
        {
            Visibility = DockVisibility.Hidden;
            ClosedPanel?.Invoke(this, new DockPanelEventArgs(this));
        }

        /// <summary>
        /// Moves a floating panel's window wholly onto the screen it is on.
        /// </summary>
        public void MakeFullyVisible()
        {
            if (_floatForm == null)
            {
                return;
            }
            Rectangle area = Screen.FromControl(_floatForm).WorkingArea;
            Rectangle bounds = _floatForm.Bounds;
            int x = Math.Max(area.Left, Math.Min(bounds.Left, area.Right - bounds.Width));
            int y = Math.Max(area.Top, Math.Min(bounds.Top, area.Bottom - bounds.Height));
            _floatForm.Location = new Point(x, y);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The caption bar is laid out first so that the container fills what is left.
            _header.SendToBack();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Parent != null && Parent == DockManager?.Form)
            {
                DockManager.OnSizing(this);
            }
        }

        /// <summary>
        /// Takes the panel off the form and out of its floating window.
        /// </summary>
        internal void Detach()
        {
            RemoveSplitter();
            if (_floatForm != null)
            {
                _floatForm.Hide();
            }
            if (Parent != null && Parent != _floatForm)
            {
                Parent.Controls.Remove(this);
            }
        }

        internal void ShowFloating(Form owner)
        {
            Detach();
            if (_floatForm == null)
            {
                _floatForm = new Form
                {
                    FormBorderStyle = FormBorderStyle.SizableToolWindow,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.CenterParent,
                    Text = Text
                };
                _floatForm.FormClosing += (s, e) =>
                {
                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        Close();
                    }
                };
            }
            _floatForm.ClientSize = !_floatSize.IsEmpty ? _floatSize : Size;
            base.Dock = DockStyle.Fill;
            Parent = _floatForm;
            if (!_floatForm.Visible)
            {
                _floatForm.Show(owner);
            }
        }

        /// <summary>
        /// Docks the panel on the form at its side, just inside the controls that stay outermost,
        /// with a splitter on its inner edge.
        /// </summary>
        internal void DockOn(Control form, Func<int> innerIndex)
        {
            Detach();
            int index = innerIndex();
            DockStyle side = _dock == DockingStyle.Top ? DockStyle.Top : _dock == DockingStyle.Bottom ? DockStyle.Bottom
                : _dock == DockingStyle.Right ? DockStyle.Right : _dock == DockingStyle.Fill ? DockStyle.Fill : DockStyle.Left;
            if (!_sized && !OriginalSize.IsEmpty)
            {
                Size = OriginalSize;
            }
            _sized = true;
            base.Dock = side;
            form.Controls.Add(this);
            form.Controls.SetChildIndex(this, index);
            if (side != DockStyle.Fill)
            {
                _splitter = new Splitter { Dock = side };
                form.Controls.Add(_splitter);
                form.Controls.SetChildIndex(_splitter, index);
            }
        }

        private void RemoveSplitter()
        {
            if (_splitter != null)
            {
                _splitter.Parent?.Controls.Remove(_splitter);
                _splitter.Dispose();
                _splitter = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveSplitter();
                _floatForm?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Keeps the dock panels of a form and puts them on it. At EndInit it takes the panels that
    /// the designer put in HiddenPanels, in the auto-hide containers and on the form, and shows
    /// each by its Visibility; later changes of a panel's Visibility or Dock move it at once.
    /// </summary>
    public class DockManager : Component, ISupportInitialize
    {
        private bool _initializing;
        private bool _initialized;

        public DockManager()
        {
        }

        public DockManager(IContainer container)
        {
            container.Add(this);
        }

        public event SizingEventHandler Sizing;

        public Control Form { get; set; }

        public AutoHideContainerCollection AutoHideContainers { get; } = new AutoHideContainerCollection();

        public int AutoHideSpeed { get; set; } = 1;

        public BarAndDockingController Controller { get; set; }

        public DockingOptions DockingOptions { get; } = new DockingOptions();

        public DockPanelCollection HiddenPanels { get; } = new DockPanelCollection();

        public string LayoutVersion { get; set; } = "";

        public BarManager MenuManager { get; set; }

        /// <summary>
        /// Names of the types of the form's controls that stay outside the docked panels.
        /// </summary>
        public StringCollection TopZIndexControls { get; } = new StringCollection();

        /// <summary>
        /// All panels of this manager.
        /// </summary>
        public DockPanelCollection Panels { get; } = new DockPanelCollection();

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            ForceInitialize();
        }

        /// <summary>
        /// Takes in the designer's panels and places them, once.
        /// </summary>
        public void ForceInitialize()
        {
            if (_initialized || _initializing || Form == null)
            {
                return;
            }
            _initialized = true;
            foreach (var container in AutoHideContainers)
            {
                var panels = container.Controls.OfType<DockPanel>().ToArray();
                if (panels.Length > 0)
                {
                    container.Side = panels[0].Dock;
                }
                foreach (var panel in panels)
                {
                    container.Controls.Remove(panel);
                    Register(panel);
                }
                container.Visible = false;
            }
            foreach (var panel in HiddenPanels.Concat(Form.Controls.OfType<DockPanel>()).ToArray())
            {
                Register(panel);
            }
            foreach (var panel in Panels.ToArray())
            {
                Place(panel);
            }
        }

        /// <summary>
        /// Takes a panel in (if it is not yet) and docks it visible at a side.
        /// </summary>
        public DockPanel AddPanel(DockingStyle dock, DockPanel panel)
        {
            Register(panel);
            panel.Dock = dock;
            if (panel.Visibility == DockVisibility.Visible)
            {
                Place(panel);
            }
            else
            {
                panel.Visibility = DockVisibility.Visible;
            }
            return panel;
        }

        internal void OnSizing(DockPanel panel)
        {
            if (!_initializing)
            {
                Sizing?.Invoke(this, new SizingEventArgs(panel, panel.Size));
            }
        }

        internal void UpdateTab(DockPanel panel)
        {
            foreach (var container in AutoHideContainers)
            {
                container.UpdateTab(panel);
            }
        }

        /// <summary>
        /// Shows a panel as its Visibility and Dock say.
        /// </summary>
        internal void Place(DockPanel panel)
        {
            if (!_initialized || Form == null)
            {
                return;
            }
            AutoHideContainer home = panel.Visibility == DockVisibility.AutoHide ? GetContainer(panel.Dock) : null;
            foreach (var container in AutoHideContainers.Where(c => c != home))
            {
                container.RemoveTab(panel);
            }
            if (panel.Visibility == DockVisibility.Hidden || (home != null && !panel.SlidOut))
            {
                panel.Detach();
            }
            else if (panel.Dock == DockingStyle.Float && home == null)
            {
                panel.ShowFloating(Form.FindForm());
            }
            else
            {
                panel.DockOn(Form, () => InnerIndex(panel));
            }
            home?.AddTab(panel);
            UpdateTab(panel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Hidden and auto-hidden panels are on no form, so no form disposes them.
                foreach (var panel in Panels.Where(p => p.Parent == null).ToArray())
                {
                    panel.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void Register(DockPanel panel)
        {
            if (!Panels.Contains(panel))
            {
                Panels.Add(panel);
                panel.DockManager = this;
            }
        }

        /// <summary>
        /// The auto-hide container on a side, made when there is none.
        /// </summary>
        private AutoHideContainer GetContainer(DockingStyle dock)
        {
            DockingStyle side = dock == DockingStyle.Float || dock == DockingStyle.Fill ? DockingStyle.Left : dock;
            var container = AutoHideContainers.FirstOrDefault(c => c.Side == side);
            if (container == null)
            {
                container = new AutoHideContainer { Side = side, Visible = false };
                AutoHideContainers.Add(container);
                Form.Controls.Add(container);
                Form.Controls.SetChildIndex(container, OuterIndex());
            }
            container.Side = side;
            return container;
        }

        /// <summary>
        /// The child index just inside the outermost controls (bars, status bars, auto-hide
        /// containers): a control there docks after them and before the rest.
        /// </summary>
        private int InnerIndex(DockPanel panel)
        {
            var outer = Form.Controls.Cast<Control>().Where(c => c != panel && (IsOutermost(c) || c is AutoHideContainer)).ToList();
            return outer.Count == 0 ? Form.Controls.Count : outer.Min(c => Form.Controls.GetChildIndex(c));
        }

        private int OuterIndex()
        {
            var outer = Form.Controls.Cast<Control>().Where(IsOutermost).ToList();
            return outer.Count == 0 ? Form.Controls.Count - 1 : outer.Min(c => Form.Controls.GetChildIndex(c));
        }

        private bool IsOutermost(Control control)
        {
            return control is BarDockControl || control is ToolStrip || control is StatusBar
                || TopZIndexControls.Contains(control.GetType().FullName);
        }
    }
}
