/*
 * Draws, in a floating plan view, where each visible hole crosses a chosen elevation, coloured by
 * the product loaded at that point along the hole. Holes are removed from the viewer's normal
 * drawing and drawn only by DrawOverlay: holes that do not reach the elevation appear as small
 * grey circles at the collar. Changing the elevation recounts the crossing holes for the status
 * bar and redraws the view. On first display the elevation is set to the average collar level.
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
    // View > Horizontal section: where each hole crosses a chosen elevation, with the product loaded at that depth.
    public class frmHorizontalSliceView : SPFloatingViewForm
    {
        private readonly NumericUpDown _Elevation;

        public frmHorizontalSliceView()
            : base("Horizontal section")
        {
            _Elevation = AddStripControl("Elevation", new NumericUpDown { Minimum = -100000, Maximum = 100000, DecimalPlaces = 2, Width = 90 });
            _Elevation.ValueChanged += (s, e) => RefreshView();
            AddButton("Collar level", (s, e) => SetToCollars());
            // Holes are left out of the viewer's own drawing because DrawOverlay draws them at the
            // section.
            Viewer.EntityFilter = e => !(e is BaseHole);
        }

        public double Elevation
        {
            get { return (double)_Elevation.Value; }
            // Clamps to the control's range, since NumericUpDown.Value throws outside Minimum and
            // Maximum; the assignment raises ValueChanged, which refreshes the view.
            set { _Elevation.Value = (decimal)Math.Max((double)_Elevation.Minimum, Math.Min((double)_Elevation.Maximum, value)); }
        }

        private IEnumerable<BaseHole> Holes()
        {
            // Only visible holes take part in the section, the count and the zoom.
            return DataOwner == null ? Enumerable.Empty<BaseHole>() : DataOwner.Entities().OfType<BaseHole>().Where(h => h.IsVisible());
        }

        private void SetToCollars()
        {
            List<BaseHole> holes = Holes().ToList();
            if (holes.Count > 0)
                Elevation = holes.Average(h => h.Coords.Z);
        }

        public override void InitialiseView()
        {
            // The elevation is set before the base initialisation, so the first drawing is already
            // at collar level.
            SetToCollars();
            base.InitialiseView();
        }

        public override void ZoomAll()
        {
            List<T3DVector> collars = Holes().Select(h => h.Coords).ToList();
            // Zooms to the box round the collars; with no visible holes the base zoom is used.
            if (collars.Count > 0)
                Viewer.ZoomAll(new T3DRectPrism(collars));
            else
                base.ZoomAll();
        }

        /// <summary>
        /// Returns null, with depth NaN, when the hole is level (collar and toe Z within 1e-9) or
        /// the elevation lies outside its vertical span. Otherwise t is the fraction of the
        /// vertical drop and depth is t times the hole length: collar Z 100, toe Z 90, length 12,
        /// elevation 95 gives t 0.5, depth 6, and the point halfway between collar and toe.
        /// </summary>
        public static T3DVector CrossingPoint(BaseHole hole, double elevation, out double depth)
        {
            depth = double.NaN;
            double top = hole.Coords.Z;
            double bottom = hole.Toe.Z;
            if (Math.Abs(top - bottom) < 1e-9 || elevation > Math.Max(top, bottom) || elevation < Math.Min(top, bottom))
                return null;
            double t = (top - elevation) / (top - bottom);
            depth = t * hole.Length;
            return T3DVector.Lerp(hole.Coords, hole.Toe, t);
        }

        public override void RefreshView()
        {
            int crossing = Holes().Count(h => { double d; return CrossingPoint(h, Elevation, out d) != null; });
            StatusLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} holes cross elevation {1:0.00}", crossing, Elevation);
            base.RefreshView();
        }

        protected override void DrawOverlay(EVOpenGLControl view)
        {
            foreach (BaseHole hole in Holes())
            {
                double depth;
                T3DVector p = CrossingPoint(hole, Elevation, out depth);
                if (p == null)
                {
                    view.DrawCircleWorld(hole.Coords.X, hole.Coords.Y, view.PixelsToWorld(2), Color.LightGray, false);
                    continue;
                }
                // Depth is measured along the hole, in the same terms as the deck Top and Bottom;
                // with no deck covering it, the view's draw colour is used.
                HoleLoadingDeck deck = hole.Loading.Decks.FirstOrDefault(d => d.Top <= depth && depth <= d.Bottom);
                Color color = deck == null ? view.DrawColor : Galmevo.CommonDesign.Controls.LoadingChart.ProductColor(deck.Explosive);
                // The circle has a radius of Diameter/2000 world units, but never less than 4
                // pixels, so small holes stay visible.
                view.DrawCircleWorld(p.X, p.Y, Math.Max(hole.Diameter / 2000.0, view.PixelsToWorld(4)), color, true);
                view.DrawTextWorld(hole.HoleID, p.X, p.Y, view.DrawColor, 7f, 5f, -14f);
            }
        }
    }
}
