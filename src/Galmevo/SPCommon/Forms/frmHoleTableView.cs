/*
 * Shows the project's holes, or only the selected ones, as grid rows sorted by hole ID, and writes
 * cell edits back to the hole each row holds in its Tag. RefreshView rebuilds every row while
 * _Filling is set, so Grid_CellValueChanged ignores the values written during the fill and acts
 * only on user edits. In dip view the Angle column shows and accepts 90 minus the stored angle.
 * After an edit the project is marked modified and its views are refreshed, and a selection-change
 * notification rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // View > Table: the holes of the project in a table (ID, collar, length, angle or dip, bearing, diameter, firing time, charge); edits change the holes.
    public class frmHoleTableView : SPViewForm, IBlastView
    {
        private readonly DataGridView _Grid;
        private readonly CheckBox _SelectedOnly;
        private bool _DipView;
        /// <summary>
        /// True only while RefreshView fills the grid, so Grid_CellValueChanged skips those writes.
        /// </summary>
        private bool _Filling;

        public frmHoleTableView()
            : base("Hole table")
        {
            Size = new Size(720, 420);
            StartPosition = FormStartPosition.CenterParent;
            _Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            _Grid.CellValueChanged += Grid_CellValueChanged;
            _SelectedOnly = new CheckBox { Text = "Selected holes only", AutoSize = true, Dock = DockStyle.Top };
            // Ticking or unticking the box rebuilds the rows from the current selection.
            _SelectedOnly.CheckedChanged += (s, e) => RefreshView();
            Controls.Add(_Grid);
            Controls.Add(_SelectedOnly);
        }

        public bool DipView
        {
            get { return _DipView; }
            set
            {
                // The header and the displayed values both depend on this flag, so setting it
                // rebuilds the table at once.
                _DipView = value;
                RefreshView();
            }
        }

        public void SetReadOnlyMode()
        {
            _Grid.ReadOnly = true;
            Text = "Hole table (read only)";
        }

        public override void RefreshView()
        {
            // _Grid is assigned only in the constructor body, after the base constructor has run,
            // so a call that arrives earlier finds it null and does nothing.
            if (_Grid == null)
                return;
            // The finally block clears the flag even if reading a hole throws, so later user edits
            // are not ignored.
            _Filling = true;
            try
            {
                _Grid.Rows.Clear();
                // Columns are created on the first fill only; later fills keep them and only clear
                // rows.
                if (_Grid.Columns.Count == 0)
                {
                    foreach (string c in new[] { "Hole", "X", "Y", "Z", "Length", "Angle", "Bearing", "Diameter", "Time", "Charge" })
                        _Grid.Columns.Add(c, c);
                    // Time and Charge are derived values that the edit handler has no case for, so
                    // they cannot be edited.
                    _Grid.Columns["Time"].ReadOnly = _Grid.Columns["Charge"].ReadOnly = true;
                }
                _Grid.Columns["Angle"].HeaderText = _DipView ? "Dip" : "Angle";
                // With no data owner the grid keeps its columns and has no rows.
                if (DataOwner == null)
                    return;
                IEnumerable<BaseHole> holes = DataOwner.Entities().OfType<BaseHole>();
                if (_SelectedOnly.Checked)
                    holes = holes.Where(h => h.Selected);
                List<BaseHole> sorted = holes.ToList();
                sorted.Sort(BaseHole.BaseHoleIDComparisonEx);
                foreach (BaseHole hole in sorted)
                {
                    // In dip view a stored angle of 10 shows as a dip of 80. Charge is shown with
                    // one decimal, the other numbers with up to three.
                    int row = _Grid.Rows.Add(hole.HoleID, F(hole.Coords.X), F(hole.Coords.Y), F(hole.Coords.Z), F(hole.Length),
                        F(_DipView ? 90.0 - hole.Angle : hole.Angle), F(hole.Bearing), F(hole.Diameter), F(hole.FiringTime), hole.Loading.ExplosiveMass(hole.Diameter).ToString("0.0", CultureInfo.CurrentCulture));
                    // The Tag ties the row to its hole; the edit handler finds the hole through
                    // it.
                    _Grid.Rows[row].Tag = hole;
                    // Row selection mirrors the hole's selection in the project.
                    _Grid.Rows[row].Selected = hole.Selected;
                }
            }
            finally
            {
                _Filling = false;
            }
        }

        /// <summary>
        /// Formats with up to three decimals in the user's culture, so 12.5 shows as "12.5" and
        /// 3.14159 as "3.142".
        /// </summary>
        private static string F(double value)
        {
            return value.ToString("0.###", CultureInfo.CurrentCulture);
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Negative row indexes belong to the header, and edits during a fill are ignored.
            if (_Filling || e.RowIndex < 0)
                return;
            DataGridViewRow row = _Grid.Rows[e.RowIndex];
            BaseHole hole = row.Tag as BaseHole;
            if (hole == null)
                return;
            string text = Convert.ToString(row.Cells[e.ColumnIndex].Value);
            string column = _Grid.Columns[e.ColumnIndex].Name;
            if (column == "Hole")
            {
                hole.HoleID = text;
            }
            else
            {
                double value;
                // Text that does not parse in the user's culture is dropped, and the rebuild puts
                // the hole's stored value back in the cell.
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                {
                    RefreshView();
                    return;
                }
                // The current geometry is captured so that SetGeometry receives the two values the
                // user did not edit unchanged.
                double length = hole.Length, angle = hole.Angle, bearing = hole.Bearing;
                switch (column)
                {
                    case "X":
                    case "Y":
                    case "Z":
                        // Only the edited axis gets a non-zero offset; changing X from 100 to 103
                        // gives (3, 0, 0).
                        T3DVector offset = new T3DVector(column == "X" ? value - hole.Coords.X : 0, column == "Y" ? value - hole.Coords.Y : 0, column == "Z" ? value - hole.Coords.Z : 0);
                        hole.Coords = hole.Coords + offset;
                        // The toe gets the same offset as the collar, so the hole moves without
                        // any change to its length, angle or bearing.
                        hole.Toe = hole.Toe + offset;
                        break;
                    case "Length":
                        // Negative lengths are clamped to zero.
                        hole.SetGeometry(Math.Max(0.0, value), angle, bearing);
                        break;
                    case "Angle":
                        // In dip view an entered dip of 75 is stored as an angle of 15.
                        hole.SetGeometry(length, _DipView ? 90.0 - value : value, bearing);
                        break;
                    case "Bearing":
                        hole.SetGeometry(length, angle, value);
                        break;
                    case "Diameter":
                        // Negative diameters are clamped to zero.
                        hole.Diameter = Math.Max(0.0, value);
                        break;
                }
            }
            hole.InvalidateDisplay();
            SPBaseBlast project = Project;
            if (project != null)
            {
                // Marking the project modified and refreshing all its views shows the edit
                // everywhere.
                project.SetModified();
                project.RefreshViews();
            }
        }

        public override void Notification(NotificationMessage anObject)
        {
            // Other notifications are ignored, and a disposed form is not rebuilt.
            if (anObject is NotificationSelectionChanged && !IsDisposed)
                RefreshView();
        }
    }
}
