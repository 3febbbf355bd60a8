/*
 * RefreshView finds, for each hole, the plan distance to its nearest other hole. It takes the
 * middle of those spacings as the usual one and counts the holes outside the tolerance. IsOff is
 * shared by the entity colour override, that count and the overlay, so all three agree. Drawing
 * failures are logged only up to a fixed count, shared by all instances, until ResetErrorSampling
 * clears it.
 */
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
    // View > Row check: the spacing from each hole to its nearest neighbour, with the holes whose spacing differs from the usual one by more than the tolerance marked (here and in the main view).
    public class frmRowCheckView : SPFloatingViewForm
    {
        private const int MaxErrorsLogged = 10;
        /// <summary>
        /// This is static, so all row check views share one cap on logged failures.
        /// </summary>
        private static int _ErrorsLogged;

        private readonly NumericUpDown _Tolerance;
        private readonly Dictionary<BaseHole, double> _Spacing = new Dictionary<BaseHole, double>();
        private double _Median;

        public frmRowCheckView()
            : base("Row check")
        {
            _Tolerance = AddStripControl("Tolerance (%)", new NumericUpDown { Minimum = 1, Maximum = 100, Value = 20, Width = 60 });
            _Tolerance.ValueChanged += (s, e) => RefreshView();
            // The override reads _Spacing and _Median, which change only in RefreshView, so the
            // colours follow the last refresh.
            Viewer.EntityColorOverride = e => e is BaseHole && IsOff((BaseHole)e) ? Color.Red : (Color?)null;
        }

        public static void ResetErrorSampling()
        {
            _ErrorsLogged = 0;
        }

        private bool IsOff(BaseHole hole)
        {
            double spacing;
            // A hole is off when its spacing differs from the median by more than the tolerance
            // percentage. With a median of 4.0 and 20%, spacings from 3.2 to 4.8 pass, so 5.0 is
            // off. With no median, no hole is off.
            return _Median > 0.0 && _Spacing.TryGetValue(hole, out spacing) && Math.Abs(spacing - _Median) > _Median * (double)_Tolerance.Value / 100.0;
        }

        public override void RefreshView()
        {
            _Spacing.Clear();
            List<BaseHole> holes = DataOwner == null ? new List<BaseHole>() : DataOwner.Entities().OfType<BaseHole>().ToList();
            // Every pair of holes is compared, so the work grows with the square of the hole
            // count. A hole at zero distance is not a neighbour, so a hole whose only other holes
            // share its collar position gets no spacing.
            foreach (BaseHole hole in holes)
            {
                double nearest = double.MaxValue;
                foreach (BaseHole other in holes)
                {
                    if (other == hole)
                        continue;
                    double d = hole.Coords.PlanDistance(other.Coords);
                    if (d > 0.0 && d < nearest)
                        nearest = d;
                }
                if (nearest < double.MaxValue)
                    _Spacing[hole] = nearest;
            }
            List<double> sorted = _Spacing.Values.OrderBy(v => v).ToList();
            // For an even count this takes the upper of the two middle values: spacings 3, 4, 5
            // and 6 give 5.
            _Median = sorted.Count == 0 ? 0.0 : sorted[sorted.Count / 2];
            int off = _Spacing.Keys.Count(IsOff);
            StatusLabel.Text = sorted.Count == 0 ? "No spacing to check." : string.Format(CultureInfo.CurrentCulture, "Usual spacing {0:0.00}; {1} holes outside the tolerance", _Median, off);
            base.RefreshView();
            // Invalidating the parent view repaints the main plan, so its red holes match the new
            // result.
            _ParentWindow?.InvalidateView();
        }

        protected override void DrawOverlay(EVOpenGLControl view)
        {
            DrawSection(view);
        }

        public void DrawSection(EVOpenGLControl view)
        {
            try
            {
                foreach (KeyValuePair<BaseHole, double> pair in _Spacing)
                {
                    if (!IsOff(pair.Key) || !pair.Key.IsVisible())
                        continue;
                    T3DVector c = pair.Key.Coords;
                    view.DrawCircleWorld(c.X, c.Y, view.PixelsToWorld(8), Color.Red, false);
                    view.DrawTextWorld(pair.Value.ToString("0.00", CultureInfo.CurrentCulture), c.X, c.Y, Color.Red, 7f, 8f, 2f);
                }
            }
            catch (Exception ex)
            {
                // The counter rises on every failure, so after MaxErrorsLogged messages further
                // failures are silent until reset.
                if (_ErrorsLogged++ < MaxErrorsLogged)
                    Adapa.WinForms.AppUtils.LogDebug("Row check drawing failed: " + ex.Message);
            }
        }
    }
}
