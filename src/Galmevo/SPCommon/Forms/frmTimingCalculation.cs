/*
 * Computes per-hole timing figures from firing times and plan positions and draws them over a plan
 * view of the holes. Calculate pairs each hole with the nearest hole that fires strictly before
 * it. RefreshView stores the results by hole, finds the largest relief for the colour scale and
 * writes a summary to the status bar. HoleColor and DrawOverlay then read the stored results, so
 * RefreshView must run before drawing. The mode, fixed at construction, picks which figure is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // The timing views: burden relief (ms per metre from each hole to the nearest hole fired before it), angle of initiation (the direction the initiation travels through each hole) and first movement (the direction each hole is expected to move: away from the holes fired before it).
    public class frmTimingCalculation : SPFloatingViewForm
    {
        public enum TimingCalculationMode
        {
            BurdenRelief,
            AngleInitiation,
            FirstMovement
        }

        /// <summary>
        /// All three figures stay NaN for a hole with no earlier hole at a positive plan distance.
        /// Angles are in radians, measured counterclockwise from east.
        /// </summary>
        public class HoleTimingResult
        {
            public BaseHole Hole;
            public double Relief = double.NaN;
            public double InitiationDirection = double.NaN;
            public double Direction = double.NaN;
        }

        private readonly Dictionary<BaseHole, HoleTimingResult> _Results = new Dictionary<BaseHole, HoleTimingResult>();
        private double _MaxRelief;

        public frmTimingCalculation(TimingCalculationMode mode)
            : base(CaptionOf(mode))
        {
            Mode = mode;
            Viewer.EntityFilter = e => e is BaseHole;
            Viewer.EntityColorOverride = HoleColor;
        }

        public TimingCalculationMode Mode { get; }

        private static string CaptionOf(TimingCalculationMode mode)
        {
            switch (mode)
            {
                case TimingCalculationMode.BurdenRelief: return "Burden relief";
                case TimingCalculationMode.AngleInitiation: return "Angle of initiation";
                default: return "First movement";
            }
        }

        /// <summary>
        /// Compares every hole with every other, so the time taken grows with the square of the
        /// hole count. A hole fired at the same time, or standing at the same plan position, is not
        /// counted as earlier.
        /// </summary>
        public static List<HoleTimingResult> Calculate(IList<BaseHole> holes)
        {
            List<HoleTimingResult> results = new List<HoleTimingResult>();
            foreach (BaseHole hole in holes)
            {
                HoleTimingResult r = new HoleTimingResult { Hole = hole };
                BaseHole nearestEarlier = null;
                double nearest = double.MaxValue;
                double sx = 0.0, sy = 0.0;
                foreach (BaseHole other in holes)
                {
                    if (other == hole || other.FiringTime >= hole.FiringTime)
                        continue;
                    double d = hole.Coords.PlanDistance(other.Coords);
                    if (d <= 0.0)
                        continue;
                    if (d < nearest)
                    {
                        nearest = d;
                        nearestEarlier = other;
                    }
                }
                if (nearestEarlier != null)
                {
                    // For example, a hole firing at 50 ms whose nearest earlier hole fired at 25
                    // ms, 5 m away, gets (50 - 25) / 5 = 5 ms/m.
                    r.Relief = (hole.FiringTime - nearestEarlier.FiringTime) / nearest;
                    // The initiation direction points from the nearest earlier hole towards this
                    // hole.
                    r.InitiationDirection = Math.Atan2(hole.Coords.Y - nearestEarlier.Coords.Y, hole.Coords.X - nearestEarlier.Coords.X);
                    foreach (BaseHole other in holes)
                    {
                        if (other == hole || other.FiringTime >= hole.FiringTime)
                            continue;
                        double d = hole.Coords.PlanDistance(other.Coords);
                        // Only earlier holes within twice the nearest distance count towards the
                        // movement direction.
                        if (d <= 0.0 || d > 2.0 * nearest)
                            continue;
                        // Each nearby earlier hole pushes along the unit vector pointing away from
                        // it, weighted by 1/d, which is what dividing the offset by d squared
                        // gives. A hole 2 m away weighs twice as much as one 4 m away.
                        sx += (hole.Coords.X - other.Coords.X) / (d * d);
                        sy += (hole.Coords.Y - other.Coords.Y) / (d * d);
                    }
                    // Pushes that cancel out exactly leave the direction NaN.
                    if (sx != 0.0 || sy != 0.0)
                        r.Direction = Math.Atan2(sy, sx);
                }
                results.Add(r);
            }
            return results;
        }

        public override void RefreshView()
        {
            _Results.Clear();
            List<BaseHole> holes = DataOwner == null ? new List<BaseHole>() : DataOwner.Entities().OfType<BaseHole>().ToList();
            foreach (HoleTimingResult r in Calculate(holes))
                _Results[r.Hole] = r;
            List<double> reliefs = _Results.Values.Select(r => r.Relief).Where(v => !double.IsNaN(v)).ToList();
            // The largest relief is kept as the top of the colour scale in HoleColor. It is 0 when
            // no hole has a relief.
            _MaxRelief = reliefs.Count == 0 ? 0.0 : reliefs.Max();
            StatusLabel.Text = reliefs.Count == 0
                ? "No holes fire after another hole."
                : string.Format(CultureInfo.CurrentCulture, "Burden relief {0:0.0} to {1:0.0} ms/m, average {2:0.0} ms/m", reliefs.Min(), _MaxRelief, reliefs.Average());
            List<double> angles = _Results.Values.Select(r => Mode == TimingCalculationMode.FirstMovement ? r.Direction : r.InitiationDirection).Where(v => !double.IsNaN(v)).ToList();
            // In the angle modes the status text is replaced. Angles are averaged as vectors by
            // summing sines and cosines and taking Atan2, so 350° and 10° average to 0°, not 180°.
            // The result is converted to degrees and shifted into the range 0 to 360.
            if (Mode != TimingCalculationMode.BurdenRelief && angles.Count > 0)
                StatusLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0}: {1:0}° on average over {2} holes (east 0°, north 90°)", Text,
                    (Math.Atan2(angles.Sum(Math.Sin), angles.Sum(Math.Cos)) * 180.0 / Math.PI + 360.0) % 360.0, angles.Count);
            // The base refresh runs last, once the results that the colours and overlay read are
            // ready.
            base.RefreshView();
        }

        private Color? HoleColor(BaseEntity entity)
        {
            HoleTimingResult r;
            // Non-holes, holes without a result and holes without an earlier hole are drawn grey.
            if (!(entity is BaseHole) || !_Results.TryGetValue((BaseHole)entity, out r) || double.IsNaN(r.Relief))
                return Color.Gray;
            // In burden relief mode the relief is scaled by the largest one to a value from 0 to 1
            // for RampColor; for example, 4 ms/m against a maximum of 8 gives 0.5. The other modes
            // return null for holes that have a result.
            return Mode == TimingCalculationMode.BurdenRelief ? RampColor(_MaxRelief <= 0.0 ? 0.0 : r.Relief / _MaxRelief) : (Color?)null;
        }

        protected override void DrawOverlay(EVOpenGLControl view)
        {
            foreach (HoleTimingResult r in _Results.Values)
            {
                if (!r.Hole.IsVisible())
                    continue;
                T3DVector c = r.Hole.Coords;
                if (Mode == TimingCalculationMode.BurdenRelief)
                {
                    if (!double.IsNaN(r.Relief))
                        view.DrawTextWorld(r.Relief.ToString("0.0", CultureInfo.CurrentCulture), c.X, c.Y, view.DrawColor, 7f, 5f, 2f);
                    continue;
                }
                double angle = Mode == TimingCalculationMode.FirstMovement ? r.Direction : r.InitiationDirection;
                if (double.IsNaN(angle))
                    continue;
                // Lengths are given in screen pixels and converted to world units, so arrows keep
                // their size at any zoom: an 18-pixel shaft and two 5-pixel barbs.
                double length = view.PixelsToWorld(18);
                double ex = c.X + Math.Cos(angle) * length;
                double ey = c.Y + Math.Sin(angle) * length;
                Color color = Mode == TimingCalculationMode.FirstMovement ? Color.Red : Color.Blue;
                view.DrawLineWorld(c.X, c.Y, ex, ey, color, 2f);
                double head = view.PixelsToWorld(5);
                // The barbs run back from the tip at 0.5 radians either side of the shaft.
                view.DrawLineWorld(ex, ey, ex - Math.Cos(angle - 0.5) * head, ey - Math.Sin(angle - 0.5) * head, color, 2f);
                view.DrawLineWorld(ex, ey, ex - Math.Cos(angle + 0.5) * head, ey - Math.Sin(angle + 0.5) * head, color, 2f);
            }
        }
    }
}
