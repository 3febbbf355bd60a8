using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    /// <summary>
    /// The common frame of the vibration and airblast predictions: site law constants and the charge firing together, a table at the monitor points, and a map of levels over the blast area.
    /// </summary>
    public abstract class frmLocalPredictionBase : SPDialogBase
    {
        protected readonly NumericUpDown K;
        protected readonly NumericUpDown B;
        protected readonly NumericUpDown Window;
        protected readonly SPBlast Project;

        protected frmLocalPredictionBase(string caption, SPBlast project, double k, double b)
            : base(caption)
        {
            Project = project;
            MakeCloseOnly();
            K = AddNumber("Site constant K", k, 0.01, 100000, 2);
            B = AddNumber("Site exponent B", b, 0.01, 10, 3);
            Window = AddNumber("Firing together within (ms)", BlastFigures.DefaultWindowMs, 1, 1000, 0);
        }

        /// <summary>Level in the prediction's unit at a distance (m) from a charge (kg).</summary>
        public abstract double Level(double distance, double charge);

        /// <summary>The largest charge firing within the window (kg), or the charge of the holes near a point when given.</summary>
        protected double MaxCharge()
        {
            return new BlastFigures(Project.Holes().Where(h => Project.LinkListHorizon == 0 || h.Intercepts.Count >= Project.LinkListHorizon)).MaxInstantaneousCharge((double)Window.Value);
        }

        /// <summary>The level at a point: the worst of the groups firing together, each from its nearest hole.</summary>
        protected double LevelAt(T3DVector point)
        {
            List<BaseHole> ordered = Project.Holes().OrderBy(h => h.FiringTime).ToList();
            double window = (double)Window.Value;
            double worst = 0.0;
            for (int i = 0; i < ordered.Count; i++)
            {
                if (i > 0 && ordered[i - 1].FiringTime == ordered[i].FiringTime)
                    continue;
                List<BaseHole> group = ordered.Skip(i).TakeWhile(h => h.FiringTime < ordered[i].FiringTime + window).ToList();
                double charge = group.Sum(h => h.Loading.ExplosiveMass(h.Diameter));
                double distance = group.Min(h => h.Coords.MagnOfDifference(point));
                worst = Math.Max(worst, Level(distance, charge));
            }
            return worst;
        }
    }

    /// <summary>Vibration levels: PPV (mm/s) = K * (D / sqrt(W))^-B.</summary>
    public abstract class frmVibrationBase : frmLocalPredictionBase
    {
        protected frmVibrationBase(string caption, SPBlast project)
            : base(caption, project, 1140, 1.6)
        {
        }

        public override double Level(double distance, double charge)
        {
            return BlastFigures.PeakParticleVelocity((double)K.Value, (double)B.Value, distance, charge);
        }
    }

    /// <summary>Airblast levels: P (kPa) = K * (D / W^(1/3))^-B, given in dB(L) re 20 µPa.</summary>
    public abstract class frmAirblastBase : frmLocalPredictionBase
    {
        protected frmAirblastBase(string caption, SPBlast project)
            : base(caption, project, 516, 1.45)
        {
        }

        /// <summary>Overpressure in dB(L).</summary>
        public override double Level(double distance, double charge)
        {
            if (charge <= 0.0 || distance <= 0.0)
                return 0.0;
            double kPa = (double)K.Value * Math.Pow(distance / Math.Pow(charge, 1.0 / 3.0), -(double)B.Value);
            return 20.0 * Math.Log10(kPa * 1000.0 / 20.0e-6);
        }
    }

    /// <summary>Shows a table of predicted levels at the project's monitor points.</summary>
    internal static class PredictionTable
    {
        public static void Fill(frmLocalPredictionBase form, DataGridView grid, SPBlast project, Func<T3DVector, double> levelAt, string unit)
        {
            grid.Rows.Clear();
            if (grid.Columns.Count == 0)
            {
                grid.Columns.Add("Point", "Monitor point");
                grid.Columns.Add("Distance", "Nearest hole (m)");
                grid.Columns.Add("Level", "Predicted (" + unit + ")");
                grid.Columns.Add("Limit", "Limit");
            }
            foreach (SPMonitorPointClass monitor in project.MonitorPoints)
            {
                double distance = project.Holes().Select(h => h.Coords.MagnOfDifference(monitor.Coords)).DefaultIfEmpty(0.0).Min();
                grid.Rows.Add(monitor.Name, distance.ToString("0.0", CultureInfo.CurrentCulture), levelAt(monitor.Coords).ToString("0.00", CultureInfo.CurrentCulture),
                    monitor.PPVLimit.ToString("0.0", CultureInfo.CurrentCulture));
            }
        }
    }

    /// <summary>
    /// Calculations > Environmental > Vibration prediction: PPV at the monitor points, and the distance at which a level is reached with the largest charge firing together.
    /// </summary>
    public class frmLocalVibrationPrediction : frmVibrationBase
    {
        private readonly DataGridView _Grid;
        private readonly NumericUpDown _Limit;
        private readonly Label _Distance;

        public frmLocalVibrationPrediction(SPBlast project, bool extraOptions)
            : base("Vibration prediction", project)
        {
            _Limit = AddNumber("Level (mm/s)", 10, 0.1, 1000, 1);
            _Distance = AddText("");
            _Grid = AddGrid(460, 180);
            _Grid.ReadOnly = true;
            EventHandler recalc = (s, e) => Recalculate();
            K.ValueChanged += recalc;
            B.ValueChanged += recalc;
            Window.ValueChanged += recalc;
            _Limit.ValueChanged += recalc;
            Recalculate();
        }

        private void Recalculate()
        {
            double charge = MaxCharge();
            double b = (double)B.Value;
            double distance = charge <= 0.0 ? 0.0 : Math.Sqrt(charge) * Math.Pow((double)_Limit.Value / (double)K.Value, -1.0 / b);
            _Distance.Text = string.Format(CultureInfo.CurrentCulture, "Largest charge firing together {0:0.0} kg: {1:0.0} mm/s is reached at {2:0} m.", charge, _Limit.Value, distance);
            PredictionTable.Fill(this, _Grid, Project, LevelAt, "mm/s");
        }

        public static void Execute(IWin32Window owner, SPBlast project, bool extraOptions)
        {
            if (project == null)
                return;
            using (frmLocalVibrationPrediction dlg = new frmLocalVibrationPrediction(project, extraOptions))
                dlg.ShowDialog(owner);
        }
    }

    /// <summary>
    /// Calculations > Environmental > Airblast prediction: overpressure at the monitor points.
    /// </summary>
    public class frmLocalAirblastPrediction : frmAirblastBase
    {
        private readonly DataGridView _Grid;

        public frmLocalAirblastPrediction(SPBlast project)
            : base("Airblast prediction", project)
        {
            _Grid = AddGrid(460, 180);
            _Grid.ReadOnly = true;
            EventHandler recalc = (s, e) => PredictionTable.Fill(this, _Grid, Project, LevelAt, "dB(L)");
            K.ValueChanged += recalc;
            B.ValueChanged += recalc;
            Window.ValueChanged += recalc;
            recalc(null, EventArgs.Empty);
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmLocalAirblastPrediction dlg = new frmLocalAirblastPrediction(project))
                dlg.ShowDialog(owner);
        }
    }

    /// <summary>Draws predicted levels over a grid round the holes, coloured from low (blue) to high (red), with the level of each cell.</summary>
    internal class PredictionMap : Panel
    {
        private readonly frmLocalPredictionBase _Form;
        private readonly Func<T3DVector, double> _LevelAt;
        private readonly SPBlast _Project;

        public PredictionMap(frmLocalPredictionBase form, SPBlast project, Func<T3DVector, double> levelAt)
        {
            _Form = form;
            _Project = project;
            _LevelAt = levelAt;
            Size = new Size(460, 360);
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            List<BaseHole> holes = _Project.Holes().ToList();
            if (holes.Count == 0)
            {
                e.Graphics.DrawString("No holes", Font, Brushes.Black, 4, 4);
                return;
            }
            T3DRectPrism box = new T3DRectPrism(holes.Select(h => h.Coords));
            double margin = Math.Max(box.Max.X - box.Min.X, box.Max.Y - box.Min.Y) + 100.0;
            double minX = box.Centre.X - margin, minY = box.Centre.Y - margin, size = 2 * margin;
            const int cells = 12;
            double[,] level = new double[cells, cells];
            double max = 0.0;
            for (int i = 0; i < cells; i++)
            {
                for (int j = 0; j < cells; j++)
                {
                    level[i, j] = _LevelAt(new T3DVector(minX + (i + 0.5) * size / cells, minY + (j + 0.5) * size / cells, box.Centre.Z));
                    max = Math.Max(max, level[i, j]);
                }
            }
            float cw = (float)ClientSize.Width / cells, ch = (float)ClientSize.Height / cells;
            using (Font font = new Font(Font.FontFamily, 6.5f))
            {
                for (int i = 0; i < cells; i++)
                {
                    for (int j = 0; j < cells; j++)
                    {
                        RectangleF cell = new RectangleF(i * cw, (cells - 1 - j) * ch, cw, ch);
                        using (SolidBrush brush = new SolidBrush(SPFloatingViewForm.RampColor(max <= 0.0 ? 0.0 : level[i, j] / max)))
                            e.Graphics.FillRectangle(brush, cell);
                        e.Graphics.DrawString(level[i, j].ToString("0.#", CultureInfo.CurrentCulture), font, Brushes.Black, cell.X + 1, cell.Y + 1);
                    }
                }
            }
            foreach (BaseHole hole in holes)
            {
                float x = (float)((hole.Coords.X - minX) / size * ClientSize.Width);
                float y = (float)((1.0 - (hole.Coords.Y - minY) / size) * ClientSize.Height);
                e.Graphics.FillEllipse(Brushes.Black, x - 2, y - 2, 4, 4);
            }
        }
    }

    /// <summary>Calculations > Environmental > Vibration map: PPV over the area round the blast.</summary>
    public class frmLocalVibrationMap : frmVibrationBase
    {
        public frmLocalVibrationMap(SPBlast project)
            : base("Vibration map (mm/s)", project)
        {
            PredictionMap map = AddRow(new PredictionMap(this, project, LevelAt));
            EventHandler redraw = (s, e) => map.Invalidate();
            K.ValueChanged += redraw;
            B.ValueChanged += redraw;
            Window.ValueChanged += redraw;
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmLocalVibrationMap dlg = new frmLocalVibrationMap(project))
                dlg.ShowDialog(owner);
        }
    }

    /// <summary>Calculations > Environmental > Airblast map: overpressure over the area round the blast.</summary>
    public class frmLocalAirblastMap : frmAirblastBase
    {
        public frmLocalAirblastMap(SPBlast project)
            : base("Airblast map (dB(L))", project)
        {
            PredictionMap map = AddRow(new PredictionMap(this, project, LevelAt));
            EventHandler redraw = (s, e) => map.Invalidate();
            K.ValueChanged += redraw;
            B.ValueChanged += redraw;
            Window.ValueChanged += redraw;
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmLocalAirblastMap dlg = new frmLocalAirblastMap(project))
                dlg.ShowDialog(owner);
        }
    }
}
