// Stand-in for the DevExpress library built on WinForms: the data grid, its views and columns (DevExpress.XtraGrid), on a DataGridView.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A grid that shows the items of its DataSource, one DataGridView column per visible column
    /// of its MainView; the view lays out the columns, paints cells and gets the mouse events.
    /// </summary>
    public class GridControl : DataGridView
    {
        public const int InvalidRowHandle = int.MinValue;

        private BaseView _mainView;
        private object _dataSource;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            BackgroundColor = SystemColors.Window;
            ViewCollection = new ViewRepositoryCollection(this);
        }

        public GridEmbeddedNavigator EmbeddedNavigator { get; } = new GridEmbeddedNavigator();

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public ViewRepositoryCollection ViewCollection { get; }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                }
                RebuildColumns();
            }
        }

        public new object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                RebuildColumns();
            }
        }

        /// <summary>
        /// The list that the data source holds, or null.
        /// </summary>
        internal IList DataList => _dataSource as IList ?? (_dataSource as IListSource)?.GetList();

        /// <summary>
        /// Reads the data source again (items added, removed or changed), keeping the current cell.
        /// </summary>
        public void RefreshDataSource()
        {
            int row = CurrentCell?.RowIndex ?? -1;
            int column = CurrentCell?.ColumnIndex ?? -1;
            base.DataSource = null;
            base.DataSource = _dataSource;
            if (row >= 0 && row < Rows.Count && column >= 0 && column < Columns.Count)
            {
                CurrentCell = Rows[row].Cells[column];
            }
        }

        /// <summary>
        /// Lays out the columns again from the main view and binds the data source to them.
        /// </summary>
        internal void RebuildColumns()
        {
            base.DataSource = null;
            Columns.Clear();
            if (_mainView != null && !_mainView.IsInitializing)
            {
                _mainView.ApplyTo(this);
            }
            base.DataSource = _dataSource;
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (!e.Handled && _mainView != null)
            {
                _mainView.PaintCell(e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _mainView?.RaiseMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _mainView?.RaiseMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _mainView?.RaiseMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _mainView?.RaiseMouseLeave(e);
        }
    }

    /// <summary>
    /// The record navigator under the grid; it is not shown, its settings are kept.
    /// </summary>
    public class GridEmbeddedNavigator
    {
        public Padding Margin { get; set; }
    }

    public class ViewRepositoryCollection : OwnedCollection<BaseView>
    {
        internal ViewRepositoryCollection(GridControl grid)
            : base(view => view.GridControl = grid)
        {
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn : BaseOptions
    {
        private bool _allowEdit = true;
        private bool _fixedWidth;

        public OptionsColumn(Action changed) : base(changed)
        {
        }

        public bool AllowEdit { get => _allowEdit; set => Set(ref _allowEdit, value); }

        public bool FixedWidth { get => _fixedWidth; set => Set(ref _fixedWidth, value); }
    }

    /// <summary>
    /// A column of a grid view: the data field it shows, its caption, place and width. A column
    /// shows unless Visible is set false (or VisibleIndex -1); those with a VisibleIndex come first,
    /// in its order.
    /// </summary>
    public class GridColumn : Component
    {
        private string _name = "";
        private string _caption = "";
        private string _fieldName = "";
        /// <summary>
        /// A new column shows here by default, even with VisibleIndex -1, unlike DevExpress, where
        /// a new GridColumn stays hidden (Visible false, VisibleIndex -1) until Visible or
        /// VisibleIndex is set.
        /// </summary>
        private bool _visible = true;
        private int _visibleIndex = -1;
        private int _width = 75;
        private int _minWidth = 20;
        private RepositoryItem _columnEdit;

        public GridColumn()
        {
            DisplayFormat = new FormatInfo(OnChanged);
            OptionsColumn = new OptionsColumn(OnChanged);
            AppearanceCell = new AppearanceObject();
            AppearanceCell.Changed += (s, e) => OnChanged();
        }

        public string Name { get => _name; set => _name = value ?? ""; }

        public string Caption { get => _caption; set { _caption = value ?? ""; OnChanged(); } }

        public string FieldName { get => _fieldName; set { _fieldName = value ?? ""; OnChanged(); } }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                if (!value)
                {
                    _visibleIndex = -1;
                }
                OnChanged();
            }
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set
            {
                _visibleIndex = Math.Max(-1, value);
                _visible = value >= 0;
                OnChanged();
            }
        }

        public int Width { get => _width; set { _width = value; OnChanged(); } }

        public int MinWidth { get => _minWidth; set { _minWidth = value; OnChanged(); } }

        public RepositoryItem ColumnEdit { get => _columnEdit; set { _columnEdit = value; OnChanged(); } }

        public FormatInfo DisplayFormat { get; }

        public OptionsColumn OptionsColumn { get; }

        public AppearanceObject AppearanceCell { get; }

        internal GridView View { get; set; }

        /// <summary>
        /// The DataGridView column that shows this column.
        /// </summary>
        internal DataGridViewColumn CreateColumn(GridView view, bool sortable)
        {
            DataGridViewColumn column = ColumnEdit is RepositoryItemCheckEdit ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
            column.Name = Name;
            column.Tag = this;
            column.DataPropertyName = FieldName;
            column.HeaderText = Caption.Length > 0 ? Caption : FieldName;
            column.MinimumWidth = Math.Max(2, MinWidth);
            column.Width = Math.Max(Width, column.MinimumWidth);
            column.ReadOnly = !OptionsColumn.AllowEdit;
            column.SortMode = sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            column.Resizable = OptionsColumn.FixedWidth || !view.OptionsCustomization.AllowColumnResizing ? DataGridViewTriState.False : DataGridViewTriState.True;
            if (view.OptionsView.ColumnAutoWidth && !OptionsColumn.FixedWidth)
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                column.FillWeight = Math.Max(1, Width);
            }
            if (DisplayFormat.FormatType != FormatType.None)
            {
                column.DefaultCellStyle.Format = DisplayFormat.FormatString;
            }
            if (AppearanceCell.Options.UseTextOptions)
            {
                column.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)AppearanceCell.TextOptions.ToContentAlignment(ContentAlignment.MiddleLeft);
            }
            return column;
        }

        private void OnChanged()
        {
            View?.OnViewChanged();
        }
    }

    public class GridColumnCollection : OwnedCollection<GridColumn>
    {
        internal GridColumnCollection(GridView view)
            : base(column =>
            {
                column.View = view;
                view.OnViewChanged();
            })
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A way of showing a grid's data. It lays out the grid (ApplyTo), paints its cells and
    /// raises the grid's mouse events with itself as sender.
    /// </summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _grid;

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseUp;

        public event MouseEventHandler MouseMove;

        public event EventHandler MouseLeave;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get => _grid;
            set
            {
                _grid = value;
                OnViewChanged();
            }
        }

        internal bool IsInitializing { get; private set; }

        public void BeginInit()
        {
            IsInitializing = true;
        }

        public void EndInit()
        {
            IsInitializing = false;
            OnViewChanged();
        }

        /// <summary>
        /// Lays the grid out again when this view is shown and not being initialised.
        /// </summary>
        internal void OnViewChanged()
        {
            if (!IsInitializing && _grid != null && _grid.MainView == this)
            {
                _grid.RebuildColumns();
            }
        }

        internal abstract void ApplyTo(GridControl grid);

        internal abstract void PaintCell(DataGridViewCellPaintingEventArgs e);

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        internal void RaiseMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
        }

        internal void RaiseMouseMove(MouseEventArgs e)
        {
            MouseMove?.Invoke(this, e);
        }

        internal void RaiseMouseLeave(EventArgs e)
        {
            MouseLeave?.Invoke(this, e);
        }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>
    /// A cell about to be painted; a handler that paints it sets Handled.
    /// </summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, GridColumn column, int rowHandle, object cellValue, string displayText)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
            Column = column;
            RowHandle = rowHandle;
            CellValue = cellValue;
            DisplayText = displayText;
        }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public Rectangle Bounds { get; }

        public AppearanceObject Appearance { get; }

        public GridColumn Column { get; }

        public int RowHandle { get; }

        public object CellValue { get; }

        public string DisplayText { get; }

        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle
    {
        Default,
        None
    }

    public class GridOptionsBehavior : BaseOptions
    {
        private bool _editable = true;

        public GridOptionsBehavior(Action changed) : base(changed)
        {
        }

        public bool Editable { get => _editable; set => Set(ref _editable, value); }
    }

    public class GridOptionsCustomization : BaseOptions
    {
        private bool _allowColumnMoving = true;
        private bool _allowColumnResizing = true;
        private bool _allowFilter = true;
        private bool _allowSort = true;

        public GridOptionsCustomization(Action changed) : base(changed)
        {
        }

        public bool AllowColumnMoving { get => _allowColumnMoving; set => Set(ref _allowColumnMoving, value); }

        public bool AllowColumnResizing { get => _allowColumnResizing; set => Set(ref _allowColumnResizing, value); }

        /// <summary>
        /// Kept; the grid offers no filtering.
        /// </summary>
        public bool AllowFilter { get => _allowFilter; set => Set(ref _allowFilter, value); }

        public bool AllowSort { get => _allowSort; set => Set(ref _allowSort, value); }
    }

    public class GridOptionsSelection : BaseOptions
    {
        private bool _enableAppearanceFocusedCell = true;
        private bool _enableAppearanceFocusedRow = true;
        private bool _enableAppearanceHideSelection = true;

        public GridOptionsSelection(Action changed) : base(changed)
        {
        }

        /// <summary>
        /// Kept; the whole row is selected, so the focused cell has no look of its own.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get => _enableAppearanceFocusedCell; set => Set(ref _enableAppearanceFocusedCell, value); }

        public bool EnableAppearanceFocusedRow { get => _enableAppearanceFocusedRow; set => Set(ref _enableAppearanceFocusedRow, value); }

        /// <summary>
        /// Kept; the grid shows its selection alike with or without focus.
        /// </summary>
        public bool EnableAppearanceHideSelection { get => _enableAppearanceHideSelection; set => Set(ref _enableAppearanceHideSelection, value); }
    }

    public class GridOptionsView : BaseOptions
    {
        private bool _showGroupPanel = true;
        private bool _showIndicator = true;
        private bool _columnAutoWidth = true;
        private bool _rowAutoHeight;

        public GridOptionsView(Action changed) : base(changed)
        {
        }

        /// <summary>
        /// Kept; the grid has no group panel.
        /// </summary>
        public bool ShowGroupPanel { get => _showGroupPanel; set => Set(ref _showGroupPanel, value); }

        public bool ShowIndicator { get => _showIndicator; set => Set(ref _showIndicator, value); }

        public bool ColumnAutoWidth { get => _columnAutoWidth; set => Set(ref _columnAutoWidth, value); }

        public bool RowAutoHeight { get => _rowAutoHeight; set => Set(ref _rowAutoHeight, value); }
    }

    /// <summary>
    /// Rows and columns: one row per item of the data source, one column per visible GridColumn.
    /// A row handle is the row's index in the grid.
    /// </summary>
    public class GridView : BaseView
    {
        private DrawFocusRectStyle _focusRectStyle;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsBehavior = new GridOptionsBehavior(OnViewChanged);
            OptionsCustomization = new GridOptionsCustomization(OnViewChanged);
            OptionsSelection = new GridOptionsSelection(OnViewChanged);
            OptionsView = new GridOptionsView(OnViewChanged);
        }

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public GridColumnCollection Columns { get; }

        public GridOptionsBehavior OptionsBehavior { get; }

        public GridOptionsCustomization OptionsCustomization { get; }

        public GridOptionsSelection OptionsSelection { get; }

        public GridOptionsView OptionsView { get; }

        public DrawFocusRectStyle FocusRectStyle
        {
            get => _focusRectStyle;
            set
            {
                _focusRectStyle = value;
                GridControl?.Invalidate();
            }
        }

        /// <summary>
        /// Kept; the view shows no detail rows.
        /// </summary>
        public int DetailHeight { get; set; } = 350;

        /// <summary>
        /// The index in the data source of the item that a row shows, or a negative number.
        /// </summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            if (GridControl == null || rowHandle < 0 || rowHandle >= GridControl.Rows.Count)
            {
                return GridControl.InvalidRowHandle;
            }
            object item = GridControl.Rows[rowHandle].DataBoundItem;
            IList list = GridControl.DataList;
            int index = item != null && list != null ? list.IndexOf(item) : -1;
            return index >= 0 ? index : GridControl.InvalidRowHandle;
        }

        public void InvalidateRows()
        {
            GridControl?.Invalidate();
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            if (GridControl == null)
            {
                return new GridHitInfo(false, null, GridControl.InvalidRowHandle);
            }
            DataGridView.HitTestInfo hit = GridControl.HitTest(point.X, point.Y);
            GridColumn column = hit.ColumnIndex >= 0 ? GridControl.Columns[hit.ColumnIndex].Tag as GridColumn : null;
            bool inRowCell = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && column != null;
            return new GridHitInfo(inRowCell, column, hit.RowIndex >= 0 ? hit.RowIndex : GridControl.InvalidRowHandle);
        }

        /// <summary>
        /// A header click sorts here only when the bound list is an IBindingList whose
        /// SupportsSorting is true, unlike DevExpress, whose grid sorts any bound list itself.
        /// </summary>
        internal override void ApplyTo(GridControl grid)
        {
            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            DataGridViewCellStyle style = grid.DefaultCellStyle;
            style.SelectionBackColor = OptionsSelection.EnableAppearanceFocusedRow ? SystemColors.Highlight : style.BackColor;
            style.SelectionForeColor = OptionsSelection.EnableAppearanceFocusedRow ? SystemColors.HighlightText : style.ForeColor;

            // A header click sorts only a list that can sort itself.
            bool sortable = OptionsCustomization.AllowSort && grid.DataList is IBindingList list && list.SupportsSorting;
            var shown = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex >= 0 ? c.VisibleIndex : int.MaxValue);
            foreach (GridColumn column in shown)
            {
                grid.Columns.Add(column.CreateColumn(this, sortable));
            }
        }

        internal override void PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            var column = GridControl.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column != null && CustomDrawCell != null)
            {
                bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
                var appearance = new AppearanceObject();
                appearance.BackColor = selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor;
                appearance.ForeColor = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
                appearance.Font = e.CellStyle.Font;
                if (column.AppearanceCell.Options.UseTextOptions)
                {
                    appearance.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
                    appearance.TextOptions.VAlignment = column.AppearanceCell.TextOptions.VAlignment;
                    appearance.TextOptions.WordWrap = column.AppearanceCell.TextOptions.WordWrap;
                }

                // The cell without its grid lines, which the grid draws on the right and bottom.
                Rectangle bounds = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height - 1);
                bool handled;
                using (var cache = new GraphicsCache(e.Graphics))
                {
                    var args = new RowCellCustomDrawEventArgs(cache, bounds, appearance, column, e.RowIndex, e.Value, Convert.ToString(e.FormattedValue));
                    var state = e.Graphics.Save();
                    e.Graphics.SetClip(bounds, CombineMode.Intersect);
                    CustomDrawCell(this, args);
                    e.Graphics.Restore(state);
                    handled = args.Handled;
                }
                if (handled)
                {
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Border);
                    e.Handled = true;
                    return;
                }
            }
            if (FocusRectStyle == DrawFocusRectStyle.None)
            {
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.Focus);
                e.Handled = true;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// What lies under a point of the grid.
    /// </summary>
    public class GridHitInfo
    {
        internal GridHitInfo(bool inRowCell, GridColumn column, int rowHandle)
        {
            InRowCell = inRowCell;
            Column = column;
            RowHandle = rowHandle;
        }

        public bool InRowCell { get; }

        public GridColumn Column { get; }

        public int RowHandle { get; }
    }
}
