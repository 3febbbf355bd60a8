/*
 * Shows a project's loading rules in an editable grid and, when the user accepts, writes every row
 * back over the rule list inside one undo transaction. Execute builds the dialog from the rules
 * and runs it modally. Only on acceptance does it clear and refill rules.Rules, so cancelling
 * leaves the rules untouched. While the user edits, each cell change recomputes a preview of the
 * explosive mass the first grid row would load into a sample hole, but only when a preview was
 * asked for and the sample length and diameter are positive. Numbers are shown and parsed in the
 * current culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Forms;

namespace Galmevo.CommonDesign.Forms
{
    // Tools > Loading rules: the project's loading rules, one a row (hole type, product ID and name, density, stemming length); a hole type of -1 applies to every type. With a sample hole given, the charge the first rule puts in it is shown.
    public class frmEditOldLoadingRules : SPDialogBase
    {
        private readonly DataGridView _Grid;
        private readonly Label _Sample;
        private readonly double _SampleLength;
        private readonly double _SampleDiameter;
        private readonly double _SampleWater;
        private readonly bool _ShowSample;

        public frmEditOldLoadingRules(SPLoadingRules rules, bool showSample, double sampleLength, double sampleDiameter, double sampleWater)
            : base("Loading rules")
        {
            _SampleLength = sampleLength;
            _SampleDiameter = sampleDiameter;
            _SampleWater = sampleWater;
            _Grid = AddGrid(520, 220);
            // Column order matters: ShowSample and Execute read cells by index (0 hole type, 1 ID,
            // 2 name, 3 density, 4 stemming).
            _Grid.Columns.Add("HoleType", "Hole type");
            _Grid.Columns.Add("RID", "Product ID");
            _Grid.Columns.Add("Name", "Product");
            _Grid.Columns.Add("Density", "Density (g/cc)");
            _Grid.Columns.Add("Stemming", "Stemming (m)");
            foreach (SPLoadingRule rule in rules.Rules)
                _Grid.Rows.Add(rule.HoleType, rule.ProductRID, rule.ProductName, rule.ProductDensity.ToString(CultureInfo.CurrentCulture), rule.Stemming.ToString(CultureInfo.CurrentCulture));
            _Sample = AddText("");
            // The preview flag is stored so ShowSample can return at once when there is no preview
            // or when the sample length or diameter is not positive.
            _Sample.Visible = _ShowSample = showSample && sampleLength > 0.0 && sampleDiameter > 0.0;
            _Grid.CellValueChanged += (s, e) => ShowSample();
            // Called once here so the label is filled before the dialog first appears, not only
            // after the first edit.
            ShowSample();
            _Grid.AllowUserToAddRows = true;
            _Grid.AllowUserToDeleteRows = true;
        }

        /// <summary>
        /// Empty, null or unparsable cell text gives the fallback rather than throwing.
        /// </summary>
        private static double ParseNumber(object value, double fallback)
        {
            double v;
            return double.TryParse(Convert.ToString(value), NumberStyles.Float, CultureInfo.CurrentCulture, out v) ? v : fallback;
        }

        private void ShowSample()
        {
            if (!_ShowSample)
                return;
            // The placeholder new-row is skipped. Only the first real row drives the preview,
            // whatever hole type it names.
            DataGridViewRow first = _Grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => !r.IsNewRow);
            if (first == null)
            {
                _Sample.Text = "No rule.";
                return;
            }
            // An unreadable stemming counts as 0 in the preview and an unreadable density as 1
            // g/cc.
            double stemming = ParseNumber(first.Cells[4].Value, 0.0);
            double density = ParseNumber(first.Cells[3].Value, 1.0);
            // Diameter is in mm and the radius in m: 102 mm gives r = 0.051.
            double r = _SampleDiameter / 2000.0;
            // Mass in kg is the charged column volume times density (g/cc × 1000 = kg/m³). For
            // example, 10 m length, 2.5 m stemming, 102 mm diameter and 1.2 g/cc give
            // π·0.051²·7.5·1.2·1000 ≈ 73.5 kg. Stemming longer than the hole gives 0, not a
            // negative mass.
            double charge = Math.PI * r * r * Math.Max(0.0, _SampleLength - stemming) * density * 1000.0;
            _Sample.Text = string.Format(CultureInfo.CurrentCulture, "A {0:0.0} m hole of {1:0} mm ({3:0.0} m of water) gets {2:0.0} kg.", _SampleLength, _SampleDiameter, charge, _SampleWater);
        }

        public static bool Execute(IWin32Window owner, SPLoadingRules rules, UndoManager undo, bool showSample, double sampleLength, double sampleDiameter, double sampleWater)
        {
            // With no rule set there is nothing to edit, so no dialog is shown.
            if (rules == null)
                return false;
            using (frmEditOldLoadingRules dlg = new frmEditOldLoadingRules(rules, showSample, sampleLength, sampleDiameter, sampleWater))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                // The undo manager may be null, in which case the rules change without an undo
                // step.
                undo?.BeginTransaction("Edit loading rules");
                // The list is rebuilt wholesale from the grid, so deleted rows disappear and the
                // row order becomes the rule order.
                rules.Rules.Clear();
                foreach (DataGridViewRow row in dlg._Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    // Unreadable cells fall back to hole type -1 (every type), density 1.0 and
                    // stemming 2.5. A fractional hole type is truncated, so 3.7 becomes 3.
                    rules.Rules.Add(new SPLoadingRule
                    {
                        HoleType = (int)ParseNumber(row.Cells[0].Value, -1),
                        ProductRID = Convert.ToString(row.Cells[1].Value) ?? "",
                        ProductName = Convert.ToString(row.Cells[2].Value) ?? "",
                        ProductDensity = ParseNumber(row.Cells[3].Value, 1.0),
                        Stemming = ParseNumber(row.Cells[4].Value, 2.5)
                    });
                }
                undo?.CommitTransaction();
                return true;
            }
        }
    }
}
