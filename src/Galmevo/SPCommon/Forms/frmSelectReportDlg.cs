/*
 * Lists four reports and builds the chosen one as an SPTextReport. Build adds the project header,
 * sorts the holes by ID, then fills columns and rows for the index, with numbers in the current
 * culture. Execute remembers the last choice and opens the preview. frmReportEditorDlg calls Build
 * with the same indexes.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // Print > Reports: picks a report of the project (holes, loading, timing, quantities) and shows it in a print preview.
    public class frmSelectReportDlg : SPDialogBase
    {
        /// <summary>
        /// The order of these names fixes the indexes that Build switches on.
        /// </summary>
        private static readonly string[] Reports = { "Hole table", "Loading", "Firing times", "Quantities" };
        private readonly ListBox _List;

        public frmSelectReportDlg()
            : base("Reports")
        {
            _List = AddRow(new ListBox { Width = 280, Height = 120 });
            _List.Items.AddRange(Reports);
            // A saved index at or past the end of the list falls back to the first report.
            _List.SelectedIndex = PrefInteger("Reports/Last", 0) < Reports.Length ? PrefInteger("Reports/Last", 0) : 0;
            // Double-clicking an item accepts the dialog, just as Preview does.
            _List.DoubleClick += (s, e) => DialogResult = DialogResult.OK;
            BtnOK.Text = "Preview";
        }

        private static string F(double value, string format)
        {
            return value.ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// index must be 0 to 3: Reports[index] names the report first, so any other value throws
        /// there, before the default case is reached.
        /// </summary>
        public static SPTextReport Build(SPBlast project, int index)
        {
            SPTextReport report = new SPTextReport(Reports[index]);
            report.AddProjectHeader(project);
            // IDs are sorted as strings, so "10" comes before "2".
            var holes = project.Holes().OrderBy(h => h.HoleID).ToList();
            switch (index)
            {
                case 0:
                    report.Columns.AddRange(new[] { "Hole", "X", "Y", "Z", "Length", "Angle", "Bearing", "Diameter" });
                    foreach (BaseHole h in holes)
                        report.Rows.Add(new[] { h.HoleID, F(h.Coords.X, "0.00"), F(h.Coords.Y, "0.00"), F(h.Coords.Z, "0.00"), F(h.Length, "0.00"), F(h.Angle, "0.0"), F(h.Bearing, "0.0"), F(h.Diameter, "0") });
                    break;
                case 1:
                    report.Columns.AddRange(new[] { "Hole", "Product", "Top", "Bottom", "Charge (kg)" });
                    foreach (BaseHole h in holes)
                        foreach (HoleLoadingDeck d in h.Loading.Decks)
                            report.Rows.Add(new[] { h.HoleID, d.Explosive?.Name ?? "", F(d.Top, "0.00"), F(d.Bottom, "0.00"), F(d.Mass(h.Diameter), "0.0") });
                    break;
                case 2:
                    report.Columns.AddRange(new[] { "Hole", "Delay (ms)" });
                    // OrderBy is stable, so holes with the same firing time stay in ID order.
                    foreach (BaseHole h in holes.OrderBy(h => h.FiringTime))
                        report.Rows.Add(new[] { h.HoleID, F(h.FiringTime, "0.0") });
                    break;
                default:
                    // This uses the same BlastFigures as the quantities view but shows only some
                    // of its figures.
                    BlastFigures f = new BlastFigures(holes);
                    report.Columns.AddRange(new[] { "Item", "Quantity" });
                    report.Rows.Add(new[] { "Holes", f.HoleCount.ToString(CultureInfo.CurrentCulture) });
                    report.Rows.Add(new[] { "Drilled (m)", F(f.DrilledLength, "0.0") });
                    report.Rows.Add(new[] { "Explosive (kg)", F(f.ExplosiveMass, "0.0") });
                    report.Rows.Add(new[] { "Volume (m³)", F(f.Volume, "0.0") });
                    report.Rows.Add(new[] { "Powder factor (kg/m³)", F(f.PowderFactor, "0.000") });
                    break;
            }
            return report;
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmSelectReportDlg dlg = new frmSelectReportDlg())
            {
                // With no selection, nothing is built or saved.
                if (!dlg.RunDialog(owner) || dlg._List.SelectedIndex < 0)
                    return;
                SavePref("Reports/Last", dlg._List.SelectedIndex);
                Build(project, dlg._List.SelectedIndex).ShowPreview(owner);
            }
        }
    }
}
