/*
 * Shows switches for hole ID and collars-only visibility, and a read-only table of the selected
 * holes. RefreshView copies the visibility state from the project into the switches and refills
 * the table, sorted by hole ID. It runs when a project is attached and on every selection-changed
 * or owner-refreshed notification. Ticking a switch writes to the project's visibility manager and
 * refreshes its views. Column order, widths and visibility are saved and restored as a layout
 * string.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // The visibility panel: hole IDs and collars-only for the plan view, and the data of the selected holes (ID, collar, length, angle, bearing, diameter, delay, charge) in a table whose column widths are kept between sessions.
    public partial class ucViewCustomData : UserControl, IBlastView, INotifyObserver
    {
        /// <summary>
        /// Column names double as headers and as the keys SetLayoutString uses to look columns up.
        /// </summary>
        private static readonly string[] ColumnNames = { "Hole", "X", "Y", "Z", "Length", "Angle", "Bearing", "Diameter", "Delay", "Charge" };
        private readonly DataGridView _Grid;
        private SPBaseBlast _Project;

        public ucViewCustomData()
        {
            _Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            foreach (string name in ColumnNames)
                _Grid.Columns.Add(name, name);
            Controls.Add(_Grid);
            var strip = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            strip.Controls.Add(_ShowIDs = VisibilityBox("Hole IDs", SPHoleVisibilityType.HoleID));
            strip.Controls.Add(_CollarsOnly = VisibilityBox("Collars only", SPHoleVisibilityType.CollarsOnly));
            Controls.Add(strip);
            Size = new Size(300, 200);
            NotificationMgr.RegisterObserver(this);
        }

        private readonly CheckBox _ShowIDs;
        private readonly CheckBox _CollarsOnly;
        /// <summary>
        /// Set while RefreshView copies the project's state into the switches, so those
        /// programmatic changes are not written back.
        /// </summary>
        private bool _Syncing;

        private CheckBox VisibilityBox(string text, SPHoleVisibilityType type)
        {
            var box = new CheckBox { Text = text, AutoSize = true };
            box.CheckedChanged += (s, e) =>
            {
                // Skipped while syncing; otherwise every refresh would call SetVisible and
                // RefreshViews again for both boxes.
                if (_Syncing || _Project == null)
                    return;
                _Project.HoleVisibilityMgr.SetVisible(type, box.Checked);
                _Project.RefreshViews();
            };
            return box;
        }

        public void AttachProject(SPBaseBlast project)
        {
            _Project = project;
            RefreshView();
        }

        public void RefreshView()
        {
            // Cleared before the null check, so detaching the project empties the table.
            _Grid.Rows.Clear();
            if (_Project == null)
                return;
            _Syncing = true;
            _ShowIDs.Checked = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleID);
            _CollarsOnly.Checked = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.CollarsOnly);
            _Syncing = false;
            // Holes are ordered by ID, ignoring case, so "a2" and "A2" sort together.
            foreach (BaseHole hole in _Project.Entities().OfType<BaseHole>().Where(h => h.Selected).OrderBy(h => h.HoleID, StringComparer.OrdinalIgnoreCase))
            {
                // Delay shows the firing time, and Charge the explosive mass of the hole's loading
                // at its diameter.
                _Grid.Rows.Add(hole.HoleID, F(hole.Coords.X), F(hole.Coords.Y), F(hole.Coords.Z), F(hole.Length), F(hole.Angle), F(hole.Bearing),
                    F(hole.Diameter), F(hole.FiringTime), F(hole.Loading.ExplosiveMass(hole.Diameter)));
            }
        }

        private static string F(double value)
        {
            // Up to two decimals, with trailing zeros dropped; for example, 12.5 gives "12.5" and
            // 3.0 gives "3".
            return value.ToString("0.##", CultureInfo.CurrentCulture);
        }

        public void Notification(NotificationMessage anObject)
        {
            if ((anObject is NotificationSelectionChanged || anObject is NotifyOwnerRefreshed) && !IsDisposed)
                RefreshView();
        }

        public string GetLayoutString()
        {
            // One entry per column, as name:display index:width:visible, joined by semicolons; for
            // example, "Hole:0:100:1".
            return string.Join(";", _Grid.Columns.Cast<DataGridViewColumn>().Select(c => string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", c.Name, c.DisplayIndex, c.Width, c.Visible ? 1 : 0)));
        }

        public void SetLayoutString(string layout)
        {
            if (string.IsNullOrEmpty(layout))
                return;
            foreach (string part in layout.Split(';'))
            {
                string[] f = part.Split(':');
                // Entries with fewer than three fields, or with an unknown name, are skipped. Each
                // remaining field is applied only when valid: the index must be a column position,
                // and the width must be over 5 pixels. A missing fourth field leaves visibility
                // unchanged, and any value but "0" shows the column.
                if (f.Length < 3 || !_Grid.Columns.Contains(f[0]))
                    continue;
                DataGridViewColumn column = _Grid.Columns[f[0]];
                int index, width;
                if (int.TryParse(f[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out index) && index >= 0 && index < _Grid.Columns.Count)
                    column.DisplayIndex = index;
                if (int.TryParse(f[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out width) && width > 5)
                    column.Width = width;
                if (f.Length > 3)
                    column.Visible = f[3] != "0";
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Matches the registration in the constructor, so no notification reaches the disposed
            // panel.
            if (disposing)
                NotificationMgr.UnRegisterObserver(this);
            base.Dispose(disposing);
        }
    }
}
