/*
 * Shows predicted blast levels in a read-only grid that is rebuilt whenever K, B or the firing
 * window changes. The base form holds the inputs and the calculation. Four small subclasses only
 * choose the caption, whether the level is airblast or vibration, and whether it is listed per
 * monitor point or mapped on a square grid. Each level comes from LevelAt, which groups holes by
 * firing time and passes the nearest distance and summed charge of each group to Level.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Vibration (PPV mm/s = K (D / sqrt W)^-B, K and B from the project's site law where it has one) or airblast (dB(L) of K (D / W^(1/3))^-B kPa) predicted at the monitor points, or as a map round the blast, for the worst group of holes firing together.
    public class frmLocalPredictionBase : SPDialogBase
    {
        private readonly NumericUpDown _K;
        private readonly NumericUpDown _B;
        private readonly NumericUpDown _Window;
        private readonly DataGridView _Grid;
        private readonly SPBlast _Project;
        private readonly bool _Airblast;
        private readonly bool _Map;

        public frmLocalPredictionBase(string caption, SPBlast project, bool airblast, bool map)
            : base(caption)
        {
            _Project = project;
            _Airblast = airblast;
            _Map = map;
            MakeCloseOnly();
            // Airblast always starts from fixed defaults; vibration takes K and B from the
            // project's site law model when there is one, and fixed defaults otherwise.
            _K = AddNumber("Site constant K", airblast ? 516 : project.MSWModel?.K ?? 1140, 0.01, 100000, 2);
            _B = AddNumber("Site exponent B", airblast ? 1.45 : project.MSWModel?.B ?? 1.6, 0.01, 10, 3);
            _Window = AddNumber("Firing together within (ms)", BlastFigures.DefaultWindowMs, 1, 1000, 0);
            _Grid = AddGrid(560, 300);
            _Grid.ReadOnly = true;
            // Handlers are attached only after every control exists, because Fill reads all three
            // inputs and the grid; setting the initial values through AddNumber therefore runs no
            // recalculation.
            EventHandler recalc = (s, e) => Fill();
            _K.ValueChanged += recalc;
            _B.ValueChanged += recalc;
            _Window.ValueChanged += recalc;
            Fill();
        }

        public double Level(double distance, double charge)
        {
            // A non-positive distance or charge gives zero rather than a division by zero or an
            // infinite level.
            if (charge <= 0.0 || distance <= 0.0)
                return 0.0;
            if (!_Airblast)
                return BlastFigures.PeakParticleVelocity((double)_K.Value, (double)_B.Value, distance, charge);
            double kPa = (double)_K.Value * Math.Pow(distance / Math.Pow(charge, 1.0 / 3.0), -(double)_B.Value);
            // kPa times 1000 gives pascals, taken in decibels against 20 µPa. With K 516, B 1.45,
            // D 100 and W 8, the scaled distance is 100 / 2 = 50 and 50^-1.45 ≈ 0.00344, so about
            // 1.78 kPa, or about 159 dB(L).
            return 20.0 * Math.Log10(kPa * 1000.0 / 20.0e-6);
        }

        // The worst level at a point over the groups of holes firing together, each from its nearest hole.
        public double LevelAt(T3DVector point)
        {
            // When LinkListHorizon is non-zero, only holes with at least that many intercepts
            // count. These holes are sorted by firing time so that each group is a run of the
            // list.
            var ordered = _Project.Holes().Where(h => _Project.LinkListHorizon == 0 || h.Intercepts.Count >= _Project.LinkListHorizon).OrderBy(h => h.FiringTime).ToList();
            double window = (double)_Window.Value, worst = 0.0;
            for (int i = 0; i < ordered.Count; i++)
            {
                // Each hole starts a group made of itself and the holes after it that fire less
                // than the window later. With times 0, 10 and 25 ms and a 17 ms window, the groups
                // are {0, 10}, {10, 25} and {25}. The window is at least 1 ms, so a group is never
                // empty.
                var group = ordered.Skip(i).TakeWhile(h => h.FiringTime < ordered[i].FiringTime + window).ToList();
                // Distance is taken from the group's nearest hole and charge is the total
                // explosive mass of the group. The worst level over all groups is kept, and it is
                // zero when there are no holes.
                worst = Math.Max(worst, Level(group.Min(h => h.Coords.MagnOfDifference(point)), group.Sum(h => h.Loading.ExplosiveMass(h.Diameter))));
            }
            return worst;
        }

        private void Fill()
        {
            // Columns are cleared too, because the layout differs between the listing and the map.
            _Grid.Rows.Clear();
            _Grid.Columns.Clear();
            string unit = _Airblast ? "dB(L)" : "mm/s";
            if (!_Map)
            {
                _Grid.Columns.Add("Point", "Monitor point");
                _Grid.Columns.Add("Level", "Predicted (" + unit + ")");
                if (!_Airblast)
                    _Grid.Columns.Add("Limit", "Limit (mm/s)");
                foreach (SPMonitorPointClass m in _Project.MonitorPoints)
                    _Grid.Rows.Add(new object[] { m.Name, LevelAt(m.Coords).ToString("0.00", CultureInfo.CurrentCulture), m.PPVLimit.ToString("0.0", CultureInfo.CurrentCulture) }.Take(_Grid.Columns.Count).ToArray());
                return;
            }
            var holes = _Project.Holes().ToList();
            // With no holes the grid is left with no columns at all.
            if (holes.Count == 0)
                return;
            // A 9 x 9 grid of points 100 m apart round the centre of the holes, north up.
            T3DVector c = new T3DRectPrism(holes.Select(h => h.Coords)).Centre;
            _Grid.Columns.Add("N", "North \\ East (" + unit + ")");
            // Columns run west to east at eastings from c.X − 400 to c.X + 400, each headed by its
            // easting.
            for (int i = -4; i <= 4; i++)
                _Grid.Columns.Add("E" + i, (c.X + i * 100).ToString("0", CultureInfo.CurrentCulture));
            // Rows run from j = 4 down to −4 so the northernmost row is on top. The first cell
            // holds the northing, and each of the nine level cells calls LevelAt at the centre's
            // elevation, so one Fill evaluates every group 81 times.
            for (int j = 4; j >= -4; j--)
                _Grid.Rows.Add(new object[] { (c.Y + j * 100).ToString("0", CultureInfo.CurrentCulture) }
                    .Concat(Enumerable.Range(-4, 9).Select(i => LevelAt(new T3DVector(c.X + i * 100, c.Y + j * 100, c.Z)).ToString("0.0", CultureInfo.CurrentCulture))).ToArray());
        }

        protected static void Run(IWin32Window owner, frmLocalPredictionBase form)
        {
            // The form is disposed once the modal dialog closes.
            using (form)
                form.ShowDialog(owner);
        }
    }

    public class frmLocalVibrationPrediction : frmLocalPredictionBase
    {
        public frmLocalVibrationPrediction(SPBlast project)
            : base("Vibration prediction", project, false, false)
        {
        }

        public static void Execute(IWin32Window owner, SPBlast project, bool extraOptions)
        {
            // A null project shows nothing.
            if (project != null)
                Run(owner, new frmLocalVibrationPrediction(project));
        }
    }

    public class frmLocalVibrationMap : frmLocalPredictionBase
    {
        public frmLocalVibrationMap(SPBlast project)
            : base("Vibration map", project, false, true)
        {
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project != null)
                Run(owner, new frmLocalVibrationMap(project));
        }
    }

    public class frmLocalAirblastPrediction : frmLocalPredictionBase
    {
        public frmLocalAirblastPrediction(SPBlast project)
            : base("Airblast prediction", project, true, false)
        {
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project != null)
                Run(owner, new frmLocalAirblastPrediction(project));
        }
    }

    public class frmLocalAirblastMap : frmLocalPredictionBase
    {
        public frmLocalAirblastMap(SPBlast project)
            : base("Airblast map", project, true, true)
        {
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project != null)
                Run(owner, new frmLocalAirblastMap(project));
        }
    }
}
