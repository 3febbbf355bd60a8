/*
 * For each monitor point, walks the holes in firing order and, from each distinct firing time,
 * groups the holes that start within the time window. Each group's summed charge and its nearest
 * distance give a predicted peak particle velocity, listed beside the monitor's limit. Changing K,
 * B or the window recomputes the grid.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Tools > Vibration analysis: the peak particle velocity predicted at each monitor point for each group of holes firing together, PPV = K * (D / sqrt(W))^-B with D the distance to the nearest hole of the group and W the group's charge.
    public class frmVibrationTraceSwift : SPDataViewForm
    {
        private readonly NumericUpDown _K;
        private readonly NumericUpDown _B;
        private readonly NumericUpDown _Window;

        public EVOpenGLControl _ParentWindow;

        public frmVibrationTraceSwift()
            : base("Vibration analysis")
        {
            // K takes whole numbers from 1 to 100000, B has two decimals from 0.1 to 5, and the
            // window runs from 1 to 1000 ms.
            _K = AddNumber("K", 1140, 1, 100000, 0);
            _B = AddNumber("B", 1.6, 0.1, 5, 2);
            _Window = AddNumber("Window (ms)", BlastFigures.DefaultWindowMs, 1, 1000, 0);
        }

        /// <summary>
        /// Adds a captioned spinner to the top strip. Every change to its value refreshes the grid.
        /// </summary>
        private NumericUpDown AddNumber(string caption, double value, double min, double max, int decimals)
        {
            TopStrip.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            NumericUpDown number = new NumericUpDown { Minimum = (decimal)min, Maximum = (decimal)max, DecimalPlaces = decimals, Value = (decimal)value, Width = 70 };
            number.ValueChanged += (s, e) => RefreshView();
            TopStrip.Controls.Add(number);
            return number;
        }

        protected override void FillGrid(IEntityOwner owner)
        {
            SetColumns("Monitor point", "From (ms)", "Holes", "Charge (kg)", "Distance (m)", "PPV (mm/s)", "Limit (mm/s)");
            List<BaseHole> holes = owner.Entities().OfType<BaseHole>().ToList();
            List<SPMonitorPointClass> monitors = owner.Entities().OfType<SPMonitorPointClass>().ToList();
            // Without monitor points the grid shows one placeholder row.
            if (monitors.Count == 0)
            {
                AddRow("(no monitor points)", "", "", "", "", "", "");
                return;
            }
            double window = (double)_Window.Value;
            List<BaseHole> ordered = holes.OrderBy(h => h.FiringTime).ToList();
            foreach (SPMonitorPointClass monitor in monitors)
            {
                for (int i = 0; i < ordered.Count; i++)
                {
                    double start = ordered[i].FiringTime;
                    // A time equal to the previous hole's time has already started a group, so it
                    // is skipped to avoid a duplicate row.
                    if (i > 0 && ordered[i - 1].FiringTime == start)
                        continue;
                    // The list is sorted by firing time, so TakeWhile stops at the first hole
                    // outside the window. For example, holes at 0, 0, 5 and 12 ms with an 8 ms
                    // window give groups starting at 0 ms (three holes), 5 ms (two) and 12 ms
                    // (one). Windows overlap, so a hole can appear in several rows.
                    List<BaseHole> group = ordered.Skip(i).TakeWhile(h => h.FiringTime < start + window).ToList();
                    double charge = group.Sum(h => h.Loading.ExplosiveMass(h.Diameter));
                    // The distance is the 3D distance from the monitor to the closest hole in the
                    // group. The group always holds at least its starting hole, so Min always has
                    // values.
                    double distance = group.Min(h => h.Coords.MagnOfDifference(monitor.Coords));
                    double ppv = BlastFigures.PeakParticleVelocity((double)_K.Value, (double)_B.Value, distance, charge);
                    AddRow(monitor.Name, start.ToString("0.0", CultureInfo.CurrentCulture), group.Count, charge.ToString("0.0", CultureInfo.CurrentCulture),
                        distance.ToString("0.0", CultureInfo.CurrentCulture), ppv.ToString("0.00", CultureInfo.CurrentCulture),
                        monitor.PPVLimit.ToString("0.0", CultureInfo.CurrentCulture));
                }
            }
        }
    }
}
