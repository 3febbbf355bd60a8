/*
 * Shows the project's site law with a PPV prediction for each monitor point and, when the user
 * accepts, writes the edited K and B back to the model. The caller fills the public fields before
 * showing the dialog. OnShown copies the model into the controls and runs the first recalculation,
 * and every later change of K, B or the firing window rebuilds the grid. The firing window affects
 * only the figures shown and is not stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.SPCommon.Forms;
using Galmevo.SPCommon.Vibration;

namespace Galmevo.SPCommon.MSW
{
    // Calculations > MSW vibration model: the site law of the project (K, B) and the PPV it predicts at each monitor point for the largest charge firing together.
    public class frmMSWCalc : SPDialogBase
    {
        /// <summary>
        /// Set by the caller before showing; when it is null, the dialog only displays and
        /// accepting stores nothing.
        /// </summary>
        public SPMSWModel _MSW;
        public List<SPMonitorPointClass> _Monitors = new List<SPMonitorPointClass>();
        public string _Filename;
        public SPBlast _Blast;

        private readonly NumericUpDown _K;
        private readonly NumericUpDown _B;
        private readonly NumericUpDown _Window;
        private readonly DataGridView _Grid;
        private readonly Label _Charge;

        public frmMSWCalc()
            : base("MSW vibration model")
        {
            _K = AddNumber("Site constant K", 1140, 0.01, 100000, 2);
            _B = AddNumber("Site exponent B", 1.6, 0.01, 10, 3);
            _Window = AddNumber("Firing together within (ms)", BlastFigures.DefaultWindowMs, 1, 1000, 0);
            _Charge = AddText("");
            _Grid = AddGrid(420, 160);
            _Grid.ReadOnly = true;
            _Grid.Columns.Add("Point", "Monitor point");
            _Grid.Columns.Add("Distance", "Nearest hole (m)");
            _Grid.Columns.Add("PPV", "PPV (mm/s)");
            _Grid.Columns.Add("Limit", "Limit (mm/s)");
            EventHandler recalc = (s, e) => Recalculate();
            _K.ValueChanged += recalc;
            _B.ValueChanged += recalc;
            _Window.ValueChanged += recalc;
            BtnOK.Click += (s, e) =>
            {
                if (_MSW == null)
                    return;
                _MSW.K = (double)_K.Value;
                _MSW.B = (double)_B.Value;
            };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_MSW != null)
            {
                // Clamped into the control's range, since a NumericUpDown throws when given a
                // value outside its Minimum and Maximum.
                _K.Value = (decimal)Math.Max((double)_K.Minimum, Math.Min((double)_K.Maximum, _MSW.K));
                _B.Value = (decimal)Math.Max((double)_B.Minimum, Math.Min((double)_B.Maximum, _MSW.B));
            }
            if (!string.IsNullOrEmpty(_Filename))
                Text = "MSW vibration model - " + System.IO.Path.GetFileName(_Filename);
            Recalculate();
        }

        private void Recalculate()
        {
            // Cleared first so that a missing blast leaves an empty grid rather than stale rows.
            _Grid.Rows.Clear();
            if (_Blast == null)
                return;
            SPMSWModel model = new SPMSWModel { K = (double)_K.Value, B = (double)_B.Value };
            List<BaseHole> holes = _Blast.Holes().ToList();
            // One charge serves the whole blast: the largest total firing within the window, used
            // for every monitor.
            double charge = new BlastFigures(holes).MaxInstantaneousCharge((double)_Window.Value);
            _Charge.Text = string.Format(CultureInfo.CurrentCulture, "Largest charge firing together: {0:0.0} kg", charge);
            foreach (SPMonitorPointClass monitor in _Monitors)
            {
                // Distance from the monitor to the nearest hole collar; with no holes it falls
                // back to 0.
                double distance = holes.Select(h => h.Coords.MagnOfDifference(monitor.Coords)).DefaultIfEmpty(0.0).Min();
                _Grid.Rows.Add(monitor.Name, distance.ToString("0.0", CultureInfo.CurrentCulture), model.PPV(distance, charge).ToString("0.00", CultureInfo.CurrentCulture),
                    monitor.PPVLimit.ToString("0.0", CultureInfo.CurrentCulture));
            }
        }
    }
}
