/*
 * Fits a site law to vibration events that the user types into a grid and, when the user accepts,
 * stores the fitted K and B in the project's model. Every cell edit or row removal reparses the
 * grid and refits. The accept button is enabled only while a fit exists, so the dialog never
 * closes with a stale result. The fit itself is static and can run without the dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;
using Galmevo.SPCommon.Vibration;

namespace Galmevo.SPCommon.MSW
{
    // Calculations > MSW auto model: fits the site law to measured events (distance, charge, PPV) by least squares on log PPV = log K - B log (D / sqrt(W)), and gives the project the K and B found.
    public class frmMSWAutoCalc : SPDialogBase
    {
        private readonly DataGridView _Grid;
        private readonly Label _Result;
        /// <summary>
        /// NaN until a fit succeeds; Execute treats NaN as no result.
        /// </summary>
        private double _K = double.NaN, _B = double.NaN;

        public frmMSWAutoCalc()
            : base("Fit site law")
        {
            AddText("Enter measured events: distance to the blast, charge firing together and measured PPV.");
            _Grid = AddGrid(380, 180);
            _Grid.Columns.Add("Distance", "Distance (m)");
            _Grid.Columns.Add("Charge", "Charge (kg)");
            _Grid.Columns.Add("PPV", "PPV (mm/s)");
            _Result = AddText("At least two events are needed.");
            _Grid.CellValueChanged += (s, e) => Fit();
            _Grid.RowsRemoved += (s, e) => Fit();
            BtnOK.Text = "Use";
            BtnOK.Enabled = false;
            _Grid.AllowUserToAddRows = true;
            _Grid.AllowUserToDeleteRows = true;
        }

        /// <summary>
        /// Keeps events whose distance, charge and PPV are all positive and maps each to x = ln(D /
        /// sqrt W), y = ln PPV. It then fits a least-squares line; B is the negated slope and K is
        /// e raised to the intercept. Example: (10 m, 4 kg, 100) and (40 m, 4 kg, 25) give x = ln 5
        /// and ln 20 and a slope of -1, so B = 1 and K = 500. Returns false, with both values NaN,
        /// when fewer than two points remain or all scaled distances are equal.
        /// </summary>
        public static bool FitSiteLaw(IList<double[]> events, out double k, out double b)
        {
            k = b = double.NaN;
            List<double[]> points = events.Where(e => e[0] > 0 && e[1] > 0 && e[2] > 0).Select(e => new[] { Math.Log(e[0] / Math.Sqrt(e[1])), Math.Log(e[2]) }).ToList();
            if (points.Count < 2)
                return false;
            double mx = points.Average(p => p[0]), my = points.Average(p => p[1]);
            double sxx = points.Sum(p => (p[0] - mx) * (p[0] - mx));
            if (sxx <= 0.0)
                return false;
            double slope = points.Sum(p => (p[0] - mx) * (p[1] - my)) / sxx;
            b = -slope;
            k = Math.Exp(my - slope * mx);
            return true;
        }

        private void Fit()
        {
            List<double[]> events = new List<double[]>();
            foreach (DataGridViewRow row in _Grid.Rows)
            {
                // Skips the grid's empty entry row; a row in which any cell fails to parse in the
                // current culture is left out.
                if (row.IsNewRow)
                    continue;
                double[] e = new double[3];
                bool ok = true;
                for (int c = 0; c < 3; c++)
                    ok &= double.TryParse(Convert.ToString(row.Cells[c].Value), NumberStyles.Float, CultureInfo.CurrentCulture, out e[c]);
                if (ok)
                    events.Add(e);
            }
            bool fitted = FitSiteLaw(events, out _K, out _B);
            _Result.Text = fitted ? string.Format(CultureInfo.CurrentCulture, "K = {0:0.0}, B = {1:0.000} from {2} events", _K, _B, events.Count) : "At least two events at different scaled distances are needed.";
            BtnOK.Enabled = fitted;
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            using (frmMSWAutoCalc dlg = new frmMSWAutoCalc())
            {
                if (!dlg.RunDialog(owner) || double.IsNaN(dlg._K))
                    return false;
                // Creates a model only when the project has none, so the other settings of an
                // existing model stay.
                project.MSWModel = project.MSWModel ?? new SPMSWModel();
                project.MSWModel.K = dlg._K;
                project.MSWModel.B = dlg._B;
                project.SetModified();
                return true;
            }
        }
    }
}
