/*
 * Shows the project's layers in a grid and writes user edits back to them. RefreshView rebuilds
 * every row from the owner's layer manager in ID order, tags each row with its layer and colours
 * the name text with the layer colour, while _Filling mutes the change handler. Edits to Show,
 * Lock or Layer go straight onto the tagged layer, and a double-click on a name opens a colour
 * picker. Both paths end in LayersChanged, which invalidates layer properties, marks the project
 * modified, refreshes its views and posts a layers-updated notification. Assigning DataOwner or
 * calling AttachProject always rebuilds the grid.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.SPCommon;

namespace Galmevo.EVLibrary.Forms
{
    // The layer manager panel: the project's layers with their visibility, lock, colour and entity count; a change redraws the project.
    public partial class ucLayerManager : UserControl, IBlastView
    {
        private readonly DataGridView _Grid;
        private SPBaseBlast _DataOwner;
        /// <summary>
        /// True only while RefreshView fills the grid, so the CellValueChanged events raised by
        /// Rows.Add are not taken as user edits.
        /// </summary>
        private bool _Filling;

        public ucLayerManager()
        {
            _Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            // The column Names are the keys the handlers switch on, so renaming one silently stops
            // its edits reaching the layer; the fill weights 20, 20, 60 and 25 share the width.
            _Grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Visible", HeaderText = "Show", FillWeight = 20 });
            _Grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Locked", HeaderText = "Lock", FillWeight = 20 });
            _Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Layer", FillWeight = 60 });
            // Items has no case in the change handler and only changes on the next RefreshView.
            _Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Count", HeaderText = "Items", ReadOnly = true, FillWeight = 25 });
            _Grid.CellValueChanged += Grid_CellValueChanged;
            // A checkbox cell normally commits only when it loses focus; committing as soon as it
            // turns dirty makes CellValueChanged fire on the click itself.
            _Grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (_Grid.IsCurrentCellDirty)
                    _Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            _Grid.CellDoubleClick += Grid_CellDoubleClick;
            Controls.Add(_Grid);
            Size = new Size(240, 220);
        }

        public SPBaseBlast DataOwner
        {
            get { return _DataOwner; }
            set
            {
                _DataOwner = value;
                // Any assignment, including null, rebuilds the grid, and null leaves it empty.
                RefreshView();
            }
        }

        public ToolManager ToolManager { get; set; }

        public string UniqueID { get; set; }

        public void AttachProject(SPBaseBlast project)
        {
            DataOwner = project;
        }

        public void RefreshView()
        {
            _Filling = true;
            try
            {
                _Grid.Rows.Clear();
                if (_DataOwner == null)
                    return;
                // Rows follow layer ID order, not the order the manager holds the layers in.
                foreach (ILayer layer in _DataOwner.LayerManager.Layers.OrderBy(l => l.ID))
                {
                    int row = _Grid.Rows.Add(layer.Visible, layer.Locked, layer.Name, layer.Entities.Count);
                    // The handlers find the layer through this Tag, not through the row index.
                    _Grid.Rows[row].Tag = layer;
                    _Grid.Rows[row].Cells["Name"].Style.ForeColor = layer.Color;
                }
            }
            finally
            {
                _Filling = false;
            }
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex below zero is the header row.
            if (_Filling || e.RowIndex < 0 || _DataOwner == null)
                return;
            ILayer layer = _Grid.Rows[e.RowIndex].Tag as ILayer;
            if (layer == null)
                return;
            object value = _Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            switch (_Grid.Columns[e.ColumnIndex].Name)
            {
                case "Visible":
                    layer.Visible = Convert.ToBoolean(value);
                    break;
                case "Locked":
                    layer.Locked = Convert.ToBoolean(value);
                    break;
                case "Name":
                    layer.Name = Convert.ToString(value);
                    break;
            }
            // The layer already holds the new value, but the project refresh is queued with
            // BeginInvoke so it runs after the grid's own event has finished; BeginInvoke needs a
            // window handle, hence the direct call before one exists.
            if (IsHandleCreated)
                BeginInvoke(new Action(LayersChanged));
            else
                LayersChanged();
        }

        private void LayersChanged()
        {
            if (_DataOwner == null)
                return;
            // Active tool edits are ended first, before the project is invalidated and redrawn;
            // this is skipped when no ToolManager is set.
            ToolManager?.FinishAllEdits();
            _DataOwner.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
            _DataOwner.SetModified();
            _DataOwner.RefreshViews();
            NotificationMgr.PostNotification(new NotifyLayersUpdated());
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the Layer column opens the colour picker.
            if (e.RowIndex < 0 || _DataOwner == null || _Grid.Columns[e.ColumnIndex].Name != "Name")
                return;
            ILayer layer = _Grid.Rows[e.RowIndex].Tag as ILayer;
            if (layer == null)
                return;
            using (ColorDialog dlg = new ColorDialog { Color = layer.Color })
            {
                // Cancelling leaves the colour as it was and refreshes nothing.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                layer.Color = dlg.Color;
            }
            LayersChanged();
        }
    }
}
