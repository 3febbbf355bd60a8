/*
 * Loads the project's survey stations into an editable grid, each row tagged with its station
 * object. On OK the grid is compared with the project: stations whose row was deleted are removed,
 * tagged rows update their station, and untagged rows create new ones, all inside one undo
 * transaction. Cancel leaves the project untouched.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Tools > Survey stations: the project's survey stations (name, X, Y, Z); rows can be added, changed and deleted, as one undoable step.
    public class frmSurveyStationsManager : SPDialogBase
    {
        private readonly DataGridView _Grid;

        public frmSurveyStationsManager(SPBlast project)
            : base("Survey stations")
        {
            _Grid = AddGrid(440, 240);
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("X", "X");
            _Grid.Columns.Add("Y", "Y");
            _Grid.Columns.Add("Z", "Z");
            foreach (SPSurveyStationClass station in project.Entities().OfType<SPSurveyStationClass>())
            {
                int row = _Grid.Rows.Add(station.Name, F(station.Coords.X), F(station.Coords.Y), F(station.Coords.Z));
                // The tag links the row back to its station. Rows the user adds have no tag, which
                // is how Execute tells new stations from edited ones.
                _Grid.Rows[row].Tag = station;
            }
            _Grid.AllowUserToAddRows = true;
            _Grid.AllowUserToDeleteRows = true;
        }

        /// <summary>
        /// Formats a coordinate with up to three decimals in the current culture, for example
        /// 12.34567 as "12.346" and 5.0 as "5".
        /// </summary>
        private static string F(double value)
        {
            return value.ToString("0.###", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Parses a cell in the current culture, matching F. An empty or unreadable cell becomes 0
        /// rather than failing.
        /// </summary>
        private static double P(object value)
        {
            double v;
            return double.TryParse(Convert.ToString(value), NumberStyles.Float, CultureInfo.CurrentCulture, out v) ? v : 0.0;
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            using (frmSurveyStationsManager dlg = new frmSurveyStationsManager(project))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                project.UndoManager.BeginTransaction("Edit survey stations");
                // The grid's blank entry row is left out, so it never creates a station.
                var kept = dlg._Grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
                // ToList copies the station list first, because stations are removed from the
                // project inside the loop.
                foreach (SPSurveyStationClass old in project.Entities().OfType<SPSurveyStationClass>().ToList())
                {
                    if (!kept.Any(r => r.Tag == old))
                    {
                        // The deletion is marked for undo before the station is removed from the
                        // project.
                        project.UndoManager.MarkForDeleteUndo(old);
                        project.RemoveEntity(old);
                    }
                }
                foreach (DataGridViewRow row in kept)
                {
                    T3DVector p = new T3DVector(P(row.Cells[1].Value), P(row.Cells[2].Value), P(row.Cells[3].Value));
                    string name = Convert.ToString(row.Cells[0].Value) ?? "";
                    SPSurveyStationClass station = row.Tag as SPSurveyStationClass;
                    if (station == null)
                    {
                        // New stations are placed on the points layer.
                        station = new SPSurveyStationClass { Name = name, Coords = p, Layer = project.LayerManager.LayerByID(SPBaseBlast.LAYER_POINTS) };
                        project.AddEntity(station);
                        // Added stations are marked after AddEntity, while edited ones are marked
                        // before their fields change.
                        project.UndoManager.MarkForAddUndo(station);
                        continue;
                    }
                    project.UndoManager.MarkForEditUndo(station);
                    station.Name = name;
                    station.Coords = p;
                    station.InvalidateDisplay();
                }
                // Every kept row is written back even when unchanged, so pressing OK always
                // commits a transaction and marks the project modified.
                project.UndoManager.CommitTransaction();
                project.SetModified();
                project.RefreshViews();
                return true;
            }
        }
    }
}
