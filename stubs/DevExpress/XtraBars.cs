// Stand-in for the DevExpress library built on WinForms: bar manager, bars, bar items and popups (DevExpress.XtraBars) as MenuStrip, ToolStrips and StatusStrip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }

    [Flags]
    public enum BarCanDockStyle
    {
        Floating = 1,
        Left = 2,
        Top = 4,
        Right = 8,
        Bottom = 16,
        All = 31
    }

    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime
    }

    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown,
        CheckDropDown
    }

    public enum BarItemPaintStyle
    {
        Standard,
        Caption,
        CaptionInMenu,
        CaptionGlyph
    }

    public enum BarStaticItemSize
    {
        None,
        Content,
        Spring
    }

    /// <summary>
    /// Which properties of a link override those of its item.
    /// </summary>
    [Flags]
    public enum BarLinkUserDefines
    {
        None = 0,
        Width = 1,
        KeyTip = 2
    }

    /// <summary>
    /// Where a link is shown: the kind of WinForms entry made for it depends on it.
    /// </summary>
    internal enum LinkPlace
    {
        Menu,
        MainMenu,
        ToolBar,
        StatusBar
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        /// <summary>
        /// The link clicked; for a shortcut or PerformClick, the item's first link (null when it has none).
        /// </summary>
        public BarItemLink Link { get; }
    }

    public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

    public class ListItemClickEventArgs : EventArgs
    {
        public ListItemClickEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }

    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }

        public override string ToString()
        {
            return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(Key);
        }
    }

    /// <summary>
    /// A named group of items. Resources hold a category as its name (see the type converter).
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BarManagerCategoryConverter))]
    public class BarManagerCategory
    {
        public BarManagerCategory(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class BarManagerCategoryConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string name ? new BarManagerCategory(name) : base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) && value is BarManagerCategory category ? category.Name : base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class BarManagerCategoryCollection : OwnedCollection<BarManagerCategory>
    {
    }

    public class BarManagerOptionsLayout
    {
        /// <summary>
        /// Saved with a layout; restoring a layout of another version raises LayoutUpgrade.
        /// </summary>
        public string LayoutVersion { get; set; } = "";
    }

    public class BarManagerProperties
    {
        public bool AllowLinkLighting { get; set; } = true;
    }

    /// <summary>
    /// Settings shared by a bar manager and a dock manager.
    /// </summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController()
        {
        }

        public BarAndDockingController(IContainer container)
        {
            container.Add(this);
        }

        public BarManagerProperties PropertiesBar { get; } = new BarManagerProperties();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class BarItemImageOptions
    {
        private readonly Action _changed;
        private Image _image;
        private Image _disabledImage;
        private Image _largeImage;

        internal BarItemImageOptions(Action changed)
        {
            _changed = changed;
        }

        public Image Image { get => _image; set { _image = value; _changed(); } }

        public Image DisabledImage { get => _disabledImage; set { _disabledImage = value; _changed(); } }

        public Image LargeImage { get => _largeImage; set { _largeImage = value; _changed(); } }
    }

    public class BarItemAppearances
    {
        internal BarItemAppearances(Action changed)
        {
            Normal.Changed += (s, e) => changed();
        }

        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    /// <summary>
    /// One place where an item is shown: in a bar, a sub-menu or a popup menu.
    /// </summary>
    public class BarItemLink
    {
        private bool _beginGroup;
        private bool _visible = true;

        internal BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get => _beginGroup; set { _beginGroup = value; Collection?.OnChanged(); } }

        public bool Visible { get => _visible; set { _visible = value; Item.Refresh(); } }

        /// <summary>
        /// The width of an edit or static item's entry; 0 takes the item's own.
        /// </summary>
        public int Width { get; set; }

        internal BarItemLinkCollection Collection { get; set; }
    }

    public class BarButtonItemLink : BarItemLink
    {
        internal BarButtonItemLink(BarItem item) : base(item)
        {
        }
    }

    /// <summary>
    /// The links of a bar, sub-menu or popup menu; any change tells the owner to show it again.
    /// </summary>
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        private readonly Action _changed;

        internal BarItemLinkCollection(Action changed)
        {
            _changed = changed;
        }

        public BarItemLink Add(BarItem item)
        {
            return Insert(Count, item);
        }

        public BarItemLink Insert(int index, BarItem item)
        {
            var link = item.CreateLink();
            Insert(index, link);
            return link;
        }

        internal void OnChanged()
        {
            _changed?.Invoke();
        }

        /// <summary>
        /// Puts links in place of the present ones and tells the owner once.
        /// </summary>
        internal void Replace(IEnumerable<BarItemLink> links)
        {
            foreach (var link in Items)
            {
                link.Item.Links.Remove(link);
            }
            Items.Clear();
            foreach (var link in links)
            {
                Attach(link);
                Items.Add(link);
            }
            OnChanged();
        }

        protected override void InsertItem(int index, BarItemLink item)
        {
            Attach(item);
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void SetItem(int index, BarItemLink item)
        {
            this[index].Item.Links.Remove(this[index]);
            Attach(item);
            base.SetItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Item.Links.Remove(this[index]);
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (var link in Items)
            {
                link.Item.Links.Remove(link);
            }
            base.ClearItems();
            OnChanged();
        }

        private void Attach(BarItemLink link)
        {
            link.Collection = this;
            link.Item.Links.Add(link);
        }
    }

    /// <summary>
    /// A link as the designer writes it; each becomes a link of its owner when added.
    /// </summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public LinkPersistInfo(BarLinkUserDefines userDefine, bool beginGroup, BarItem item, bool mostRecentlyUsed) : this(item, beginGroup)
        {
            UserDefine = userDefine;
            MostRecentlyUsed = mostRecentlyUsed;
        }

        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string keyTip, bool beginGroup, bool mostRecentlyUsed, bool visible, int width) : this(item, beginGroup)
        {
            UserDefine = userDefine;
            KeyTip = keyTip;
            MostRecentlyUsed = mostRecentlyUsed;
            Visible = visible;
            Width = width;
        }

        /// <summary>
        /// The glyph, paint style, caption and hint are dropped in this stub, and KeyTip and
        /// MostRecentlyUsed are kept but never used; DevExpress applies caption, glyph, paint style
        /// and hint to the link when UserDefine names them.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string keyTip, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, Image glyph, BarItemPaintStyle paintStyle, string caption, string hint)
            : this(userDefine, item, keyTip, beginGroup, mostRecentlyUsed, visible, width)
        {
        }

        internal BarItem Item { get; }

        internal BarLinkUserDefines UserDefine { get; }

        internal bool BeginGroup { get; }

        internal bool MostRecentlyUsed { get; } = true;

        internal bool Visible { get; } = true;

        internal string KeyTip { get; } = "";

        internal int Width { get; }

        internal BarItemLink CreateLink()
        {
            var link = Item.CreateLink();
            link.BeginGroup = BeginGroup;
            link.Visible = Visible;
            if ((UserDefine & BarLinkUserDefines.Width) != 0)
            {
                link.Width = Width;
            }
            return link;
        }
    }

    public class LinksInfo : OwnedCollection<LinkPersistInfo>
    {
        internal LinksInfo(BarItemLinkCollection links)
            : base(item => links.Add(item.CreateLink()))
        {
        }
    }

    /// <summary>
    /// A command. Every link of it shows as a WinForms entry (its view) that follows its caption,
    /// image, state and visibility; clicking a view raises ItemClick on the item and its manager.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class BarItem : Component
    {
        private string _caption = "";
        private string _hint = "";
        private bool _enabled = true;
        private BarItemVisibility _visibility;
        private BarItemPaintStyle _paintStyle;
        private BarShortcut _itemShortcut;

        public BarItem()
        {
            ImageOptions = new BarItemImageOptions(Refresh);
        }

        public event ItemClickEventHandler ItemClick;

        public string Caption { get => _caption; set { _caption = value ?? ""; Refresh(); } }

        public string Hint { get => _hint; set { _hint = value ?? ""; Refresh(); } }

        public string Name { get; set; } = "";

        public int Id { get; set; }

        public Guid CategoryGuid { get; set; }

        public object Tag { get; set; }

        public bool Enabled { get => _enabled; set { _enabled = value; Refresh(); } }

        public BarItemVisibility Visibility { get => _visibility; set { _visibility = value; Refresh(); } }

        public BarItemImageOptions ImageOptions { get; }

        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }

        /// <summary>
        /// ImageIndex and ImageIndexDisabled are stored but never shown in this stub, which keeps
        /// no image list on the manager; DevExpress takes the item's image from the manager's
        /// images by these indexes.
        /// </summary>
        public int ImageIndex { get; set; } = -1;

        public int ImageIndexDisabled { get; set; } = -1;

        public BarShortcut ItemShortcut { get => _itemShortcut; set { _itemShortcut = value; Refresh(); } }

        /// <summary>
        /// PaintStyle is stored but changes nothing in this stub; DevExpress uses it to choose
        /// whether an entry shows its image, its caption or both.
        /// </summary>
        public BarItemPaintStyle PaintStyle { get => _paintStyle; set { _paintStyle = value; Refresh(); } }

        public BorderStyles Border { get; set; }

        public BarManager Manager { get; internal set; }

        /// <summary>
        /// The links that show this item.
        /// </summary>
        internal List<BarItemLink> Links { get; } = new List<BarItemLink>();

        internal List<ToolStripItem> Views { get; } = new List<ToolStripItem>();

        /// <summary>
        /// True when the item is shown at run time.
        /// </summary>
        internal bool IsShown => _visibility == BarItemVisibility.Always || _visibility == BarItemVisibility.OnlyInRuntime;

        /// <summary>
        /// Clicks the item as its first link would be clicked.
        /// </summary>
        public void PerformClick()
        {
            OnClick(Links.FirstOrDefault());
        }

        internal virtual BarItemLink CreateLink()
        {
            return new BarItemLink(this);
        }

        internal virtual void OnClick(BarItemLink link)
        {
            RaiseItemClick(link);
        }

        protected void RaiseItemClick(BarItemLink link)
        {
            var args = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, args);
            Manager?.RaiseItemClick(args);
        }

        /// <summary>
        /// Makes the entry that shows a link in a place and keeps it up to date until it is disposed.
        /// </summary>
        internal ToolStripItem CreateView(BarItemLink link, LinkPlace place)
        {
            ToolStripItem view = CreateViewCore(link, place);
            view.Tag = link;
            view.Name = Name;
            Views.Add(view);
            view.Disposed += (s, e) => Views.Remove(view);
            UpdateView(view);
            return view;
        }

        internal virtual ToolStripItem CreateViewCore(BarItemLink link, LinkPlace place)
        {
            ToolStripItem view = place == LinkPlace.Menu || place == LinkPlace.MainMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            view.Click += (s, e) => OnClick(link);
            return view;
        }

        /// <summary>
        /// Shows the item's present state in one of its entries.
        /// </summary>
        internal virtual void UpdateView(ToolStripItem view)
        {
            var link = (BarItemLink)view.Tag;
            if (!(view is ToolStripControlHost))
            {
                view.Text = _caption;
            }
            view.ToolTipText = _hint.Length > 0 ? _hint : _caption;
            view.Enabled = _enabled;
            view.Available = IsShown && link.Visible;
            // DisabledImage is never used here: a disabled entry shows its normal image, greyed by
            // WinForms, where DevExpress shows DisabledImage when one is set.
            Image image = ImageOptions.Image ?? ImageOptions.LargeImage;
            view.Image = image;
            if (view.Owner != null && !(view.Owner is ToolStripDropDownMenu))
            {
                bool onMenuBar = view.Owner is MenuStrip;
                // The program's art is blank placeholders here, so toolbar buttons show their captions beside the image.
                view.DisplayStyle = image == null || onMenuBar ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            }
            if (view is ToolStripMenuItem menuItem)
            {
                menuItem.ShortcutKeyDisplayString = _itemShortcut?.ToString();
            }
            // A separator put before the link goes with it.
            if (view.Owner != null)
            {
                int index = view.Owner.Items.IndexOf(view);
                if (index > 0 && view.Owner.Items[index - 1] is ToolStripSeparator separator && separator.Tag == link)
                {
                    separator.Available = view.Available;
                }
            }
        }

        internal virtual void Refresh()
        {
            foreach (var view in Views.ToArray())
            {
                UpdateView(view);
            }
        }

        /// <summary>
        /// Tells the owners of this item's links to show them again.
        /// </summary>
        internal void RefreshOwners()
        {
            foreach (var collection in Links.Select(l => l.Collection).Distinct().ToArray())
            {
                collection?.OnChanged();
            }
        }

        /// <summary>
        /// Replaces the entries of a strip or menu by views of links.
        /// </summary>
        internal static void Fill(ToolStripItemCollection target, IEnumerable<BarItemLink> links, LinkPlace place)
        {
            foreach (ToolStripItem old in target.Cast<ToolStripItem>().ToArray())
            {
                target.Remove(old);
                old.Dispose();
            }
            foreach (var link in links.ToArray())
            {
                if (link.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator { Tag = link });
                }
                if (place == LinkPlace.Menu && link.Item is BarListItem list)
                {
                    list.AddEntries(target, link);
                    continue;
                }
                ToolStripItem view = link.Item.CreateView(link, place);
                target.Add(view);
                link.Item.UpdateView(view);
            }
        }
    }

    /// <summary>
    /// A button that can stay pressed (Down): check styles toggle it on each click and a
    /// GroupIndex makes the buttons of one group exclusive.
    /// </summary>
    public class BarBaseButtonItem : BarItem
    {
        private bool _down;

        public int GroupIndex { get; set; }

        public bool AllowAllUp { get; set; }

        public bool Down { get => _down; set => SetDown(value); }

        internal virtual bool Toggles => false;

        internal override void OnClick(BarItemLink link)
        {
            if (Toggles && !(_down && GroupIndex != 0 && !AllowAllUp))
            {
                SetDown(!_down);
            }
            RaiseItemClick(link);
        }

        internal virtual void OnDownChanged()
        {
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton button)
            {
                button.Checked = _down;
            }
            else if (view is ToolStripMenuItem menuItem)
            {
                menuItem.Checked = _down;
            }
        }

        private void SetDown(bool value)
        {
            if (_down == value)
            {
                return;
            }
            _down = value;
            if (value && GroupIndex != 0 && Manager != null)
            {
                foreach (var other in Manager.Items.OfType<BarBaseButtonItem>().Where(i => i != this && i.GroupIndex == GroupIndex && i._down).ToArray())
                {
                    other.SetDown(false);
                }
            }
            Refresh();
            OnDownChanged();
        }
    }

    public class BarButtonItem : BarBaseButtonItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
        {
            Caption = caption;
            manager.Items.Add(this);
        }

        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>
        /// A PopupMenu or PopupControlContainer shown from the button's arrow.
        /// </summary>
        public Component DropDownControl { get; set; }

        /// <summary>
        /// ActAsDropDown is ignored in this stub: the button part still raises ItemClick and only
        /// the arrow opens the drop-down, where in DevExpress a click anywhere on the button opens
        /// it.
        /// </summary>
        public bool ActAsDropDown { get; set; }

        internal override bool Toggles => ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown;

        internal override BarItemLink CreateLink()
        {
            return new BarButtonItemLink(this);
        }

        internal override ToolStripItem CreateViewCore(BarItemLink link, LinkPlace place)
        {
            // Here the drop-down is shown whenever DropDownControl holds a PopupMenu or
            // PopupControlContainer, whatever ButtonStyle is; DevExpress shows it only for the
            // DropDown and CheckDropDown styles.
            ToolStripDropDown dropDown = place == LinkPlace.Menu || place == LinkPlace.MainMenu ? null
                : DropDownControl is PopupMenu menu ? menu.GetDropDown()
                : DropDownControl is PopupControlContainer container ? container.GetDropDown() : null;
            if (dropDown == null)
            {
                return base.CreateViewCore(link, place);
            }
            var button = new ToolStripSplitButton { DropDown = dropDown };
            button.ButtonClick += (s, e) => OnClick(link);
            button.DropDownOpening += (s, e) => (DropDownControl as PopupMenu)?.PrepareForOwner();
            return button;
        }
    }

    public class BarLargeButtonItem : BarButtonItem
    {
    }

    public class BarCheckItem : BarBaseButtonItem
    {
        /// <summary>
        /// Raised whenever Checked changes, by a click or from code.
        /// </summary>
        public event ItemClickEventHandler CheckedChanged;

        public bool Checked { get => Down; set => Down = value; }

        public bool BindableChecked { get => Down; set => Down = value; }

        internal override bool Toggles => true;

        internal override void OnDownChanged()
        {
            CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
        }
    }

    /// <summary>
    /// A caption in a bar: a label, or a status label in the status bar.
    /// </summary>
    public class BarStaticItem : BarItem
    {
        private BarStaticItemSize _autoSize = BarStaticItemSize.Content;
        private int _width;

        public BarStaticItem()
        {
            ItemAppearance = new BarItemAppearances(Refresh);
        }

        public BarStaticItemSize AutoSize { get => _autoSize; set { _autoSize = value; Refresh(); } }

        public int Width { get => _width; set { _width = value; Refresh(); } }

        public StringAlignment TextAlignment { get; set; } = StringAlignment.Near;

        public BarItemAppearances ItemAppearance { get; }

        internal override ToolStripItem CreateViewCore(BarItemLink link, LinkPlace place)
        {
            if (place == LinkPlace.Menu || place == LinkPlace.MainMenu)
            {
                return base.CreateViewCore(link, place);
            }
            var label = place == LinkPlace.StatusBar ? new ToolStripStatusLabel() : new ToolStripLabel();
            label.Click += (s, e) => OnClick(link);
            return label;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (!(view is ToolStripLabel))
            {
                return;
            }
            var link = (BarItemLink)view.Tag;
            int width = link.Width > 0 ? link.Width : _width;
            view.TextAlign = TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter
                : TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            view.AutoSize = _autoSize != BarStaticItemSize.None || width <= 0;
            if (!view.AutoSize)
            {
                view.Width = width;
            }
            if (view is ToolStripStatusLabel status)
            {
                status.Spring = _autoSize == BarStaticItemSize.Spring;
                status.BorderSides = Border == BorderStyles.NoBorder ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All;
            }
            // Only the font of ItemAppearance.Normal reaches the label in this stub; its colors
            // are ignored, where DevExpress applies them as well.
            if (ItemAppearance.Normal.Options.UseFont)
            {
                view.Font = ItemAppearance.Normal.Font;
            }
        }
    }

    /// <summary>
    /// An item that hosts the editor of its repository item (combo box, spin box, progress bar ...).
    /// </summary>
    public class BarEditItem : BarItem
    {
        private const int DefaultWidth = 100;
        private object _editValue;
        private RepositoryItem _edit;
        private bool _updating;

        public event EventHandler EditValueChanged;

        /// <summary>
        /// The editor settings; when they change, the editors show the value again.
        /// </summary>
        public RepositoryItem Edit
        {
            get => _edit;
            set
            {
                if (_edit != null)
                {
                    _edit.PropertiesChanged -= OnEditChanged;
                }
                _edit = value;
                if (_edit != null)
                {
                    _edit.PropertiesChanged += OnEditChanged;
                }
                RefreshOwners();
            }
        }

        /// <summary>
        /// The value shown by the editors; EditValueChanged is raised whenever it changes.
        /// </summary>
        public object EditValue
        {
            get => _editValue;
            set
            {
                if (Equals(_editValue, value))
                {
                    return;
                }
                _editValue = value;
                Refresh();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnEditChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        internal override ToolStripItem CreateViewCore(BarItemLink link, LinkPlace place)
        {
            Control editor = _edit != null ? _edit.CreateEditor() : new TextBox();
            var host = new ToolStripControlHost(editor) { AutoSize = false };
            EventHandler changed = (s, e) =>
            {
                if (!_updating)
                {
                    EditValue = _edit != null ? _edit.GetEditorValue(editor) : editor.Text;
                }
            };
            if (_edit != null)
            {
                _edit.HookEditorValueChanged(editor, changed);
            }
            else
            {
                editor.TextChanged += changed;
            }
            return host;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (!(view is ToolStripControlHost host))
            {
                return;
            }
            var link = (BarItemLink)view.Tag;
            host.Width = link.Width > 0 ? link.Width : DefaultWidth;
            _updating = true;
            try
            {
                if (_edit != null)
                {
                    _edit.SetEditorValue(host.Control, _editValue);
                }
                else
                {
                    host.Control.Text = _editValue?.ToString() ?? "";
                }
            }
            finally
            {
                _updating = false;
            }
        }
    }

    /// <summary>
    /// A bar item that holds links: shown as a menu item (or drop-down button in a toolbar) whose
    /// drop-down lists its links. Popup is raised as the drop-down opens.
    /// </summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            ItemLinks = new BarItemLinkCollection(RefillViews);
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public event EventHandler Popup;

        public BarItemLinkCollection ItemLinks { get; }

        public LinksInfo LinksPersistInfo { get; }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }

        public bool ContainsItem(BarItem item)
        {
            return ItemLinks.Any(l => l.Item == item);
        }

        internal override ToolStripItem CreateViewCore(BarItemLink link, LinkPlace place)
        {
            ToolStripDropDownItem view = place == LinkPlace.Menu || place == LinkPlace.MainMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            view.DropDownOpening += (s, e) => OnPopup();
            Fill(view.DropDownItems, ItemLinks, LinkPlace.Menu);
            return view;
        }

        internal void OnPopup()
        {
            Popup?.Invoke(this, EventArgs.Empty);
            foreach (var list in ItemLinks.Select(l => l.Item).OfType<BarListItem>().ToArray())
            {
                list.OnGetItemData();
            }
        }

        private void RefillViews()
        {
            foreach (var view in Views.OfType<ToolStripDropDownItem>().ToArray())
            {
                Fill(view.DropDownItems, ItemLinks, LinkPlace.Menu);
            }
        }
    }

    /// <summary>
    /// A list of strings shown in place in a menu, one entry each; a click raises ListItemClick
    /// with the entry's index. ItemLinks holds one link per string: removing a link removes its string.
    /// </summary>
    public class BarListItem : BarItem
    {
        public BarListItem()
        {
            Strings = new ListStrings(Refresh);
        }

        public event ListItemClickEventHandler ListItemClick;

        /// <summary>
        /// Raised before the list is shown so that its strings can be brought up to date.
        /// </summary>
        public event EventHandler GetItemData;

        public ListStrings Strings { get; }

        internal void OnGetItemData()
        {
            GetItemData?.Invoke(this, EventArgs.Empty);
        }

        internal void OnListItemClick(int index)
        {
            ListItemClick?.Invoke(this, new ListItemClickEventArgs(index));
        }

        internal void AddEntries(ToolStripItemCollection target, BarItemLink link)
        {
            if (!IsShown || !link.Visible)
            {
                return;
            }
            for (int i = 0; i < Strings.Count; i++)
            {
                int index = i;
                var entry = new ToolStripMenuItem(Strings[i]) { Enabled = Enabled, Tag = link };
                entry.Click += (s, e) => OnListItemClick(index);
                target.Add(entry);
            }
        }

        internal override ToolStripItem CreateViewCore(BarItemLink link, LinkPlace place)
        {
            var view = new ToolStripDropDownButton();
            view.DropDownOpening += (s, e) => OnGetItemData();
            return view;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripDropDownButton button)
            {
                button.DropDownItems.Clear();
                AddEntries(button.DropDownItems, (BarItemLink)view.Tag);
            }
        }

        /// <summary>
        /// The entries shown in place in menus are made again.
        /// </summary>
        internal override void Refresh()
        {
            base.Refresh();
            RefreshOwners();
        }
    }

    public class ListStrings : OwnedCollection<string>
    {
        internal ListStrings(Action changed)
            : base(null, changed)
        {
        }
    }

    public class BarOptions
    {
        private readonly Action _changed;
        private bool _useWholeRow;
        private bool _drawDragBorder = true;

        internal BarOptions(Action changed)
        {
            _changed = changed;
        }

        /// <summary>
        /// AllowCollapse, AllowDelete, AllowQuickCustomization, DisableClose and
        /// DisableCustomization are stored but change nothing, as this stub offers no closing,
        /// collapsing or customizing of bars; in DevExpress they govern what the user may do to the
        /// bar.
        /// </summary>
        public bool AllowCollapse { get; set; }

        public bool AllowDelete { get; set; } = true;

        public bool AllowQuickCustomization { get; set; } = true;

        public bool DisableClose { get; set; }

        public bool DisableCustomization { get; set; }

        public bool DrawDragBorder { get => _drawDragBorder; set { _drawDragBorder = value; _changed(); } }

        /// <summary>
        /// Keeps the bar out of the customization lists; it is still shown.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// MultiLine is ignored in this stub: links that do not fit go to the strip's overflow
        /// button, where DevExpress wraps them onto further rows.
        /// </summary>
        public bool MultiLine { get; set; }

        public bool UseWholeRow { get => _useWholeRow; set { _useWholeRow = value; _changed(); } }
    }

    /// <summary>
    /// A toolbar, the main menu or the status bar of a bar manager, shown as a ToolStrip,
    /// MenuStrip or StatusStrip in the manager's dock control for its DockStyle.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class Bar : Component
    {
        private bool _visible = true;
        private string _text = "";
        private BarDockStyle _dockStyle = BarDockStyle.Top;
        private int _dockRow;
        private int _dockCol;
        private BarState _defaults;

        public Bar()
        {
            ItemLinks = new BarItemLinkCollection(Changed);
            LinksPersistInfo = new LinksInfo(ItemLinks);
            OptionsBar = new BarOptions(Changed);
        }

        public event EventHandler VisibleChanged;

        public string BarName { get; set; } = "";

        public string Text { get => _text; set { _text = value ?? ""; Changed(); } }

        /// <summary>
        /// A bar with DockStyle None is docked at the top in this stub (GetDockControl turns None
        /// into Top); DevExpress floats such a bar in its own window.
        /// </summary>
        public BarDockStyle DockStyle { get => _dockStyle; set { _dockStyle = value; Changed(); } }

        /// <summary>
        /// CanDockStyle, Offset, FloatLocation and FloatSize are stored but never used in this
        /// stub: bars cannot be dragged to another side and bars of one row sit side by side
        /// without offsets, unlike DevExpress.
        /// </summary>
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;

        public int DockRow { get => _dockRow; set { _dockRow = value; Changed(); } }

        public int DockCol { get => _dockCol; set { _dockCol = value; Changed(); } }

        public int Offset { get; set; }

        public Point FloatLocation { get; set; }

        public Size FloatSize { get; set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value)
                {
                    return;
                }
                _visible = value;
                Changed();
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public BarOptions OptionsBar { get; }

        public BarItemLinkCollection ItemLinks { get; }

        public LinksInfo LinksPersistInfo { get; }

        /// <summary>
        /// The links shown: visible links of items shown at run time.
        /// </summary>
        public ReadOnlyCollection<BarItemLink> VisibleLinks => ItemLinks.Where(l => l.Visible && l.Item.IsShown).ToList().AsReadOnly();

        internal BarManager Manager { get; set; }

        /// <summary>
        /// Puts the bar back as the designer made it: its links, visibility and place.
        /// </summary>
        public void Reset()
        {
            var state = _defaults ?? new BarState(this, LinksPersistInfo.Select(i => i.CreateLink()));
            state.ApplyTo(this);
        }

        internal void SaveDefaults()
        {
            _defaults = new BarState(this, ItemLinks);
        }

        private void Changed()
        {
            Manager?.OnBarChanged(this);
        }

        /// <summary>
        /// What Reset restores.
        /// </summary>
        private class BarState
        {
            private readonly List<Tuple<BarItem, bool, bool, int>> _links;
            private readonly bool _visible;
            private readonly BarDockStyle _dockStyle;
            private readonly int _dockRow;
            private readonly int _dockCol;

            public BarState(Bar bar, IEnumerable<BarItemLink> links)
            {
                _links = links.Select(l => Tuple.Create(l.Item, l.BeginGroup, l.Visible, l.Width)).ToList();
                _visible = bar._visible;
                _dockStyle = bar._dockStyle;
                _dockRow = bar._dockRow;
                _dockCol = bar._dockCol;
            }

            public void ApplyTo(Bar bar)
            {
                bar._dockStyle = _dockStyle;
                bar._dockRow = _dockRow;
                bar._dockCol = _dockCol;
                bar.ItemLinks.Replace(_links.Select(t =>
                {
                    var link = t.Item1.CreateLink();
                    link.BeginGroup = t.Item2;
                    link.Visible = t.Item3;
                    link.Width = t.Item4;
                    return link;
                }).ToArray());
                bar.Visible = _visible;
            }
        }
    }

    public class Bars : OwnedCollection<Bar>
    {
        private readonly BarManager _manager;

        internal Bars(BarManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// The bar with a name, or null.
        /// </summary>
        public Bar this[string barName] => Items.FirstOrDefault(b => b.BarName == barName);

        protected override void InsertItem(int index, Bar item)
        {
            item.Manager = _manager;
            base.InsertItem(index, item);
            _manager.OnBarsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Manager = null;
            base.RemoveItem(index);
            _manager.OnBarsChanged();
        }

        protected override void SetItem(int index, Bar item)
        {
            this[index].Manager = null;
            item.Manager = _manager;
            base.SetItem(index, item);
            _manager.OnBarsChanged();
        }

        protected override void ClearItems()
        {
            foreach (var bar in Items)
            {
                bar.Manager = null;
            }
            base.ClearItems();
            _manager.OnBarsChanged();
        }
    }

    public class BarItems : OwnedCollection<BarItem>
    {
        internal BarItems(BarManager manager)
            : base(item => item.Manager = manager)
        {
        }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        private static readonly BarDockStyle[] Sides = { BarDockStyle.Top, BarDockStyle.Bottom, BarDockStyle.Left, BarDockStyle.Right };

        /// <summary>
        /// Dock controls added without a side take Top, Bottom, Left and Right in turn.
        /// </summary>
        protected override void InsertItem(int index, BarDockControl item)
        {
            if (item.DockStyle == BarDockStyle.None)
            {
                item.DockStyle = Sides[Count % Sides.Length];
            }
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// The strip of the form along one side that holds the bars docked there, row by row
    /// (DockRow) and left to right (DockCol). It sizes itself to its bars.
    /// </summary>
    [ToolboxItem(false)]
    public class BarDockControl : Panel
    {
        private BarDockStyle _dockStyle;
        private bool _arranging;

        public BarManager Manager { get; set; }

        internal BarDockStyle DockStyle
        {
            get => _dockStyle;
            set
            {
                _dockStyle = value;
                Dock = value == BarDockStyle.Top ? System.Windows.Forms.DockStyle.Top
                    : value == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom
                    : value == BarDockStyle.Left ? System.Windows.Forms.DockStyle.Left
                    : value == BarDockStyle.Right ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.None;
                Arrange();
            }
        }

        private bool Vertical => _dockStyle == BarDockStyle.Left || _dockStyle == BarDockStyle.Right;

        internal void Arrange()
        {
            if (_arranging)
            {
                return;
            }
            _arranging = true;
            try
            {
                var strips = Controls.OfType<ToolStrip>().Where(s => s.Tag is Bar bar && bar.Visible)
                    .OrderBy(s => ((Bar)s.Tag).DockRow).ThenBy(s => ((Bar)s.Tag).DockCol).ToList();
                int position = 0;
                foreach (var row in strips.GroupBy(s => ((Bar)s.Tag).DockRow))
                {
                    int along = 0;
                    int thickness = 0;
                    foreach (var strip in row)
                    {
                        var bar = (Bar)strip.Tag;
                        bool whole = bar.OptionsBar.UseWholeRow || strip is MenuStrip || strip is StatusStrip;
                        Size size = Measure(strip, Vertical);
                        if (Vertical)
                        {
                            int length = whole ? Math.Max(size.Height, ClientSize.Height - along) : size.Height;
                            SetBounds(strip, new Rectangle(position, along, size.Width, length));
                            along += length;
                            thickness = Math.Max(thickness, size.Width);
                        }
                        else
                        {
                            int length = whole ? Math.Max(size.Width, ClientSize.Width - along) : size.Width;
                            SetBounds(strip, new Rectangle(along, position, length, size.Height));
                            along += length;
                            thickness = Math.Max(thickness, size.Height);
                        }
                    }
                    position += thickness;
                }
                if (Vertical)
                {
                    Width = position;
                }
                else
                {
                    Height = position;
                }
            }
            finally
            {
                _arranging = false;
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Arrange();
        }

        /// <summary>
        /// The size a strip needs for its shown entries, laid out along the side or across it.
        /// </summary>
        private static Size Measure(ToolStrip strip, bool vertical)
        {
            int along = vertical ? strip.Padding.Vertical : strip.Padding.Horizontal;
            int across = 0;
            if (strip.GripStyle == ToolStripGripStyle.Visible)
            {
                along += 8;
            }
            foreach (ToolStripItem item in strip.Items)
            {
                if (!item.Available)
                {
                    continue;
                }
                Size size = item.AutoSize ? item.GetPreferredSize(Size.Empty) : item.Size;
                along += vertical ? size.Height + item.Margin.Vertical : size.Width + item.Margin.Horizontal;
                across = Math.Max(across, vertical ? size.Width + item.Margin.Horizontal : size.Height + item.Margin.Vertical);
            }
            across = Math.Max(across, 20) + (vertical ? strip.Padding.Horizontal : strip.Padding.Vertical);
            // The strip's own measure may leave room for parts this one does not count.
            Size preferred = strip.GetPreferredSize(Size.Empty);
            along = Math.Max(along, vertical ? preferred.Height : preferred.Width) + 2;
            return vertical ? new Size(across, along) : new Size(along, across);
        }

        private static void SetBounds(Control control, Rectangle bounds)
        {
            if (control.Bounds != bounds)
            {
                control.Bounds = bounds;
                // A strip resized while it lays itself out lays out its entries again afterwards.
                if (control.IsHandleCreated)
                {
                    control.BeginInvoke((Action)control.PerformLayout);
                }
                else
                {
                    control.PerformLayout();
                }
            }
        }
    }

    /// <summary>
    /// Keeps the bars and items of a form and shows them on it: the main menu bar as a MenuStrip,
    /// the status bar as a StatusStrip and other bars as ToolStrips, each in the dock control for
    /// its side. The strips are made at EndInit (or ForceInitialize, or when the form's handle is
    /// made) and follow every later change. Layouts are saved and restored as XML.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        private readonly Dictionary<Bar, ToolStrip> _strips = new Dictionary<Bar, ToolStrip>();
        private readonly Dictionary<Control, PopupMenu> _contextMenus = new Dictionary<Control, PopupMenu>();
        private Control _form;
        private bool _initializing;
        private bool _built;
        private int _lockCount;

        public BarManager()
        {
            Bars = new Bars(this);
            Items = new BarItems(this);
        }

        public BarManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>
        /// Raised by a layout restore when the layout was saved under another LayoutVersion.
        /// </summary>
        public event LayoutUpgradeEventHandler LayoutUpgrade;

        public Bars Bars { get; }

        public BarItems Items { get; }

        public BarManagerCategoryCollection Categories { get; } = new BarManagerCategoryCollection();

        public BarAndDockingController Controller { get; set; }

        public BarDockControls DockControls { get; } = new BarDockControls();

        public DockManager DockManager { get; set; }

        public Bar MainMenu { get; set; }

        public Bar StatusBar { get; set; }

        public int MaxItemId { get; set; }

        public BarManagerOptionsLayout OptionsLayout { get; } = new BarManagerOptionsLayout();

        public string LayoutVersion { get => OptionsLayout.LayoutVersion; set => OptionsLayout.LayoutVersion = value; }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        /// <summary>
        /// ShowFullMenus and ShowFullMenusAfterDelay are ignored and menus always show all their
        /// links; DevExpress, with ShowFullMenus false, shows only recently used links until the
        /// menu is expanded.
        /// </summary>
        public bool ShowFullMenus { get; set; }

        public bool ShowFullMenusAfterDelay { get; set; } = true;

        public ToolTipController ToolTipController { get; set; }

        /// <summary>
        /// The form that shows the bars. Its shortcut keys run the items' shortcuts.
        /// </summary>
        public Control Form
        {
            get => _form;
            set
            {
                // Item shortcuts run only when the form is an XtraForm, through its
                // ShortcutHandlers; DevExpress's bar manager handles item shortcuts on any form it
                // is attached to.
                if (_form is XtraForm oldForm)
                {
                    oldForm.ShortcutHandlers.Remove(ProcessShortcut);
                }
                _form = value;
                if (_form is XtraForm form)
                {
                    form.ShortcutHandlers.Add(ProcessShortcut);
                }
                if (_form != null)
                {
                    _form.HandleCreated += (s, e) => ForceInitialize();
                }
            }
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            foreach (var bar in Bars)
            {
                bar.SaveDefaults();
            }
            Build();
        }

        /// <summary>
        /// Makes the strips now if they are not made yet.
        /// </summary>
        public void ForceInitialize()
        {
            if (!_built && !_initializing)
            {
                Build();
            }
        }

        /// <summary>
        /// A right click on the control shows the popup menu there.
        /// </summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            if (!_contextMenus.ContainsKey(control))
            {
                control.MouseUp += (s, e) =>
                {
                    if (e.Button == MouseButtons.Right && _contextMenus.TryGetValue(control, out PopupMenu popup) && popup != null)
                    {
                        popup.ShowPopup(control.PointToScreen(e.Location));
                    }
                };
            }
            _contextMenus[control] = menu;
        }

        /// <summary>
        /// The XML written here holds only each bar's side, row, column, visibility and links and
        /// each sub-menu's links, under a BarLayout root; floating places and offsets are not kept,
        /// and a layout saved by DevExpress itself makes the restore throw FormatException.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            CreateLayout().Save(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            RestoreLayout(XDocument.Load(stream));
        }

        public void SaveLayoutToXml(string xmlFile)
        {
            CreateLayout().Save(xmlFile);
        }

        public void RestoreLayoutFromXml(string xmlFile)
        {
            RestoreLayout(XDocument.Load(xmlFile));
        }

        internal void RaiseItemClick(ItemClickEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }

        internal void OnBarsChanged()
        {
            if (_built && _lockCount == 0)
            {
                Build();
            }
        }

        internal void OnBarChanged(Bar bar)
        {
            if (_built && _lockCount == 0 && _strips.TryGetValue(bar, out ToolStrip strip))
            {
                ShowBar(bar, strip);
            }
        }

        /// <summary>
        /// Runs the item whose shortcut the keys are, if one is shown and enabled.
        /// </summary>
        private bool ProcessShortcut(Keys keys)
        {
            var item = Items.FirstOrDefault(i => i.ItemShortcut != null && i.ItemShortcut.Key == keys && i.Enabled && i.IsShown);
            if (item == null)
            {
                return false;
            }
            item.OnClick(item.Links.FirstOrDefault());
            return true;
        }

        private void Build()
        {
            if (_form == null)
            {
                return;
            }
            foreach (var strip in _strips.Values)
            {
                var parent = strip.Parent as BarDockControl;
                strip.Parent = null;
                strip.Dispose();
                parent?.Arrange();
            }
            _strips.Clear();
            foreach (var bar in Bars)
            {
                ToolStrip strip = bar == MainMenu ? new MenuStrip() : bar == StatusBar ? new StatusStrip() : new ToolStrip();
                strip.Tag = bar;
                strip.Name = bar.BarName;
                strip.Dock = System.Windows.Forms.DockStyle.None;
                strip.AutoSize = false;
                strip.ShowItemToolTips = true;
                if (strip is MenuStrip menuStrip && _form is Form form)
                {
                    form.MainMenuStrip = menuStrip;
                }
                strip.LayoutCompleted += (s, e) => (strip.Parent as BarDockControl)?.Arrange();
                _strips.Add(bar, strip);
                ShowBar(bar, strip);
            }
            _built = true;
        }

        /// <summary>
        /// Puts a bar's links, text and visibility in its strip and the strip in its dock control.
        /// </summary>
        private void ShowBar(Bar bar, ToolStrip strip)
        {
            LinkPlace place = strip is MenuStrip ? LinkPlace.MainMenu : strip is StatusStrip ? LinkPlace.StatusBar : LinkPlace.ToolBar;
            strip.SuspendLayout();
            strip.Text = bar.Text;
            strip.GripStyle = bar.OptionsBar.DrawDragBorder && place == LinkPlace.ToolBar ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
            strip.LayoutStyle = bar.DockStyle == BarDockStyle.Left || bar.DockStyle == BarDockStyle.Right ? ToolStripLayoutStyle.VerticalStackWithOverflow
                : place == LinkPlace.StatusBar ? ToolStripLayoutStyle.Table : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            BarItem.Fill(strip.Items, bar.ItemLinks, place);
            strip.Visible = bar.Visible;
            BarDockControl dock = GetDockControl(bar.DockStyle);
            var oldParent = strip.Parent as BarDockControl;
            if (strip.Parent != dock)
            {
                strip.Parent = dock;
            }
            strip.ResumeLayout();
            oldParent?.Arrange();
            dock.Arrange();
        }

        private BarDockControl GetDockControl(BarDockStyle side)
        {
            if (side == BarDockStyle.None)
            {
                side = BarDockStyle.Top;
            }
            var dock = DockControls.FirstOrDefault(d => d.DockStyle == side);
            if (dock == null)
            {
                dock = new BarDockControl { Manager = this };
                DockControls.Add(dock);
                dock.DockStyle = side;
                _form.Controls.Add(dock);
            }
            return dock;
        }

        private XDocument CreateLayout()
        {
            var root = new XElement("BarLayout", new XAttribute("Version", LayoutVersion ?? ""));
            foreach (var bar in Bars)
            {
                root.Add(new XElement("Bar",
                    new XAttribute("Name", bar.BarName),
                    new XAttribute("Visible", bar.Visible),
                    new XAttribute("DockStyle", bar.DockStyle),
                    new XAttribute("DockRow", bar.DockRow),
                    new XAttribute("DockCol", bar.DockCol),
                    bar.ItemLinks.Select(LinkElement)));
            }
            foreach (var sub in Items.OfType<BarSubItem>())
            {
                root.Add(new XElement("SubItem", new XAttribute("Id", sub.Id), new XAttribute("Name", sub.Name), sub.ItemLinks.Select(LinkElement)));
            }
            return new XDocument(root);
        }

        private static XElement LinkElement(BarItemLink link)
        {
            return new XElement("Link",
                new XAttribute("Id", link.Item.Id),
                new XAttribute("Name", link.Item.Name),
                new XAttribute("BeginGroup", link.BeginGroup),
                new XAttribute("Visible", link.Visible),
                new XAttribute("Width", link.Width));
        }

        /// <summary>
        /// Puts back bars and sub-menus from a saved layout. Bars named in the layout but not
        /// present are made; links to items not present are left out. A layout saved under
        /// another LayoutVersion raises LayoutUpgrade afterwards.
        /// </summary>
        private void RestoreLayout(XDocument layout)
        {
            XElement root = layout.Root;
            if (root == null || root.Name != "BarLayout")
            {
                throw new FormatException("The stream holds no bar layout.");
            }
            _lockCount++;
            try
            {
                foreach (var element in root.Elements("Bar"))
                {
                    string name = (string)element.Attribute("Name") ?? "";
                    Bar bar = Bars[name];
                    if (bar == null)
                    {
                        bar = new Bar { BarName = name, Text = name };
                        Bars.Add(bar);
                    }
                    bar.DockStyle = (BarDockStyle)Enum.Parse(typeof(BarDockStyle), (string)element.Attribute("DockStyle") ?? "Top");
                    bar.DockRow = (int?)element.Attribute("DockRow") ?? 0;
                    bar.DockCol = (int?)element.Attribute("DockCol") ?? 0;
                    bar.ItemLinks.Replace(ReadLinks(element));
                    bar.Visible = (bool?)element.Attribute("Visible") ?? true;
                }
                foreach (var element in root.Elements("SubItem"))
                {
                    var sub = FindItem(element) as BarSubItem;
                    sub?.ItemLinks.Replace(ReadLinks(element));
                }
            }
            finally
            {
                _lockCount--;
            }
            if (_built)
            {
                Build();
            }
            string previous = (string)root.Attribute("Version") ?? "";
            if (previous != (LayoutVersion ?? ""))
            {
                LayoutUpgrade?.Invoke(this, new LayoutUpgradeEventArgs(previous));
            }
        }

        private List<BarItemLink> ReadLinks(XElement element)
        {
            var links = new List<BarItemLink>();
            foreach (var linkElement in element.Elements("Link"))
            {
                BarItem item = FindItem(linkElement);
                if (item == null)
                {
                    continue;
                }
                var link = item.CreateLink();
                link.BeginGroup = (bool?)linkElement.Attribute("BeginGroup") ?? false;
                link.Visible = (bool?)linkElement.Attribute("Visible") ?? true;
                link.Width = (int?)linkElement.Attribute("Width") ?? 0;
                links.Add(link);
            }
            return links;
        }

        /// <summary>
        /// The item with the element's Id, or with its Name when the Id is not unique.
        /// </summary>
        private BarItem FindItem(XElement element)
        {
            int id = (int?)element.Attribute("Id") ?? -1;
            string name = (string)element.Attribute("Name") ?? "";
            var byId = Items.Where(i => i.Id == id).ToList();
            return byId.Count == 1 ? byId[0] : byId.FirstOrDefault(i => i.Name == name) ?? Items.FirstOrDefault(i => i.Name == name && name.Length > 0);
        }
    }

    /// <summary>
    /// A context menu of links, shown as a ContextMenuStrip. BeforePopup is raised before it
    /// opens and may cancel it or change its links.
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private ContextMenuStrip _strip;
        private bool _prepared;

        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection(null);
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public PopupMenu(IContainer container) : this()
        {
            container.Add(this);
        }

        public event CancelEventHandler BeforePopup;

        public BarManager Manager { get; set; }

        public string Name { get; set; } = "";

        public BarItemLinkCollection ItemLinks { get; }

        public LinksInfo LinksPersistInfo { get; }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }

        public void ClearLinks()
        {
            ItemLinks.Clear();
        }

        public void ShowPopup(Point screenPosition)
        {
            GetDropDown();
            _prepared = false;
            _strip.Show(screenPosition);
        }

        public void HidePopup()
        {
            _strip?.Close();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The strip that shows the menu; its entries are made from the links each time it opens.
        /// </summary>
        internal ToolStripDropDown GetDropDown()
        {
            if (_strip == null)
            {
                _strip = new ContextMenuStrip();
                _strip.Opening += (s, e) =>
                {
                    e.Cancel = !(_prepared ? _strip.Items.Count > 0 : Prepare());
                    _prepared = false;
                };
                _strip.Closed += (s, e) => _prepared = false;
            }
            return _strip;
        }

        /// <summary>
        /// Raises BeforePopup and makes the entries, before an owner item opens the menu.
        /// </summary>
        internal void PrepareForOwner()
        {
            GetDropDown();
            Prepare();
            _prepared = true;
        }

        /// <summary>
        /// Raises BeforePopup and makes the entries; false when the menu is not to open.
        /// </summary>
        private bool Prepare()
        {
            var args = new CancelEventArgs();
            BeforePopup?.Invoke(this, args);
            BarItem.Fill(_strip.Items, args.Cancel ? Enumerable.Empty<BarItemLink>() : ItemLinks, LinkPlace.Menu);
            return _strip.Items.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _strip?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A panel of controls shown as the drop-down of a bar button's arrow.
    /// It stays hidden on its form until shown.
    /// </summary>
    public class PopupControlContainer : PanelControl
    {
        private ToolStripDropDown _dropDown;
        private ToolStripControlHost _host;

        public PopupControlContainer()
        {
            Visible = false;
        }

        public PopupControlContainer(IContainer container) : this()
        {
            container.Add(this);
        }

        public event EventHandler Popup;

        public BarManager Manager { get; set; }

        public void HidePopup()
        {
            _dropDown?.Close();
        }

        internal ToolStripDropDown GetDropDown()
        {
            if (_dropDown == null)
            {
                _dropDown = new ToolStripDropDown { Padding = Padding.Empty };
                Parent?.Controls.Remove(this);
                Visible = true;
                _host = new ToolStripControlHost(this) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
                _dropDown.Items.Add(_host);
                _dropDown.Opening += (s, e) =>
                {
                    _host.Size = Size = FitSize();
                    Popup?.Invoke(this, EventArgs.Empty);
                };
            }
            return _dropDown;
        }

        /// <summary>
        /// The size that shows all child controls.
        /// </summary>
        private Size FitSize()
        {
            int width = 0;
            int height = 0;
            foreach (Control child in Controls)
            {
                Size size = child.Width > 0 && child.Height > 0 ? child.Size : child.GetPreferredSize(Size.Empty);
                width = Math.Max(width, child.Left + size.Width);
                height = Math.Max(height, child.Top + size.Height);
            }
            return width > 0 && height > 0 ? new Size(width + Padding.Horizontal, height + Padding.Vertical) : Size;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _dropDown != null)
            {
                // The drop-down and its host go first; the host disposes this container in turn.
                ToolStripDropDown dropDown = _dropDown;
                _dropDown = null;
                dropDown.Dispose();
                _host?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
