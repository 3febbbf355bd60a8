/*
 * ViewSection stores the section line, updates the hole count in the status strip and zooms to the
 * holes found. HolesInBand does the geometry for all of this. It measures each visible hole from
 * the straight line between the first and last points. It returns the collar's distance along that
 * line and the toe's horizontal shift along it. ZoomToSection, RefreshView and DrawOverlay all
 * enumerate it again. A change of band width recounts and redraws the holes but does not zoom.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // View > Section: the vertical section along a line; the holes within a band either side of the line are drawn by distance along the line (across) and elevation (up), with their decks.
    public class frmSectionView : SPFloatingViewForm
    {
        private readonly NumericUpDown _Band;
        private List<T3DVector> _Line;

        public frmSectionView()
            : base("Section")
        {
            _Band = AddStripControl("Band width", new NumericUpDown { Minimum = 0.1m, Maximum = 1000, DecimalPlaces = 1, Value = 5, Width = 70 });
            _Band.ValueChanged += (s, e) => RefreshView();
            // Rejecting every entity leaves the viewer's own drawing empty, so the holes shown are
            // only those drawn by DrawOverlay.
            Viewer.EntityFilter = e => false;
            Viewer.ShowAxes = false;
            StatusLabel.Text = "Pick a section line in the plan.";
        }

        public void ViewSection(PolylineClass section)
        {
            // Null points are dropped. A null section clears the line, so HolesInBand yields
            // nothing.
            _Line = section == null ? null : section.CoordsList.Where(p => p != null).ToList();
            RefreshView();
            ZoomToSection();
        }

        private IEnumerable<Tuple<BaseHole, double, double>> HolesInBand()
        {
            if (_Line == null || _Line.Count < 2 || DataOwner == null)
                yield break;
            // Only the end points are used, so the section is the straight chord between them and
            // any middle vertices are ignored.
            T3DVector a = _Line[0];
            T3DVector b = _Line[_Line.Count - 1];
            double length = a.PlanDistance(b);
            // Ends that coincide in plan give no direction, and dividing by this length would
            // fail.
            if (length <= 0.0)
                yield break;
            double ux = (b.X - a.X) / length;
            double uy = (b.Y - a.Y) / length;
            double band = (double)_Band.Value;
            foreach (BaseHole hole in DataOwner.Entities().OfType<BaseHole>().Where(h => h.IsVisible()))
            {
                double dx = hole.Coords.X - a.X;
                double dy = hole.Coords.Y - a.Y;
                // The dot product with the unit direction gives the distance along the line, and
                // the cross product gives the signed distance off it. With a=(0,0), b=(10,0) and a
                // hole at (4,-3), the hole is 4 along and -3 off the line, so a band of 5 keeps
                // it.
                double along = dx * ux + dy * uy;
                double offset = -dx * uy + dy * ux;
                // The band also reaches one band width past each end of the line.
                if (Math.Abs(offset) <= band && along >= -band && along <= length + band)
                    yield return Tuple.Create(hole, along, ux * (hole.Toe.X - hole.Coords.X) + uy * (hole.Toe.Y - hole.Coords.Y));
            }
        }

        private void ZoomToSection()
        {
            List<Tuple<BaseHole, double, double>> holes = HolesInBand().ToList();
            if (holes.Count == 0)
                return;
            // Item2 is the collar and Item2+Item3 the toe, so the box covers both ends of every
            // hole, whichever way it leans.
            double minU = holes.Min(h => Math.Min(h.Item2, h.Item2 + h.Item3));
            double maxU = holes.Max(h => Math.Max(h.Item2, h.Item2 + h.Item3));
            double minZ = holes.Min(h => Math.Min(h.Item1.Coords.Z, h.Item1.Toe.Z));
            double maxZ = holes.Max(h => Math.Max(h.Item1.Coords.Z, h.Item1.Toe.Z));
            // The section is drawn in a flat frame: distance along the line as X and elevation as
            // Y.
            Viewer.SetViewPlanDown();
            Viewer.ZoomToBox(minU, minZ, maxU, maxZ);
        }

        public override void InitialiseView()
        {
            ZoomToSection();
        }

        public override void RefreshView()
        {
            // The prompt to pick a line stays until a section is set.
            if (_Line != null)
                StatusLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} holes within {1:0.0} of the section", HolesInBand().Count(), _Band.Value);
            base.RefreshView();
        }

        protected override void DrawOverlay(EVOpenGLControl view)
        {
            foreach (Tuple<BaseHole, double, double> item in HolesInBand())
            {
                BaseHole hole = item.Item1;
                double u0 = item.Item2;
                double du = item.Item3;
                // This keeps the divisions below finite for holes of zero length.
                double length = Math.Max(hole.Length, 1e-9);
                foreach (HoleLoadingDeck deck in hole.Loading.Decks)
                {
                    // Deck depths become fractions of the hole's length. The bottom is clamped to
                    // the toe, but the top is not. For a 10 m hole, a deck from 2 to 12 m runs
                    // from 0.2 to 1.0.
                    double t1 = deck.Top / length;
                    double t2 = Math.Min(deck.Bottom, length) / length;
                    view.DrawLineWorld(u0 + du * t1, hole.Coords.Z + (hole.Toe.Z - hole.Coords.Z) * t1, u0 + du * t2, hole.Coords.Z + (hole.Toe.Z - hole.Coords.Z) * t2,
                        Galmevo.CommonDesign.Controls.LoadingChart.ProductColor(deck.Explosive), 5f);
                }
                // The thin collar-to-toe line is drawn over the decks.
                view.DrawLineWorld(u0, hole.Coords.Z, u0 + du, hole.Toe.Z, view.DrawColor, 1f);
                view.DrawTextWorld(hole.HoleID, u0, hole.Coords.Z, view.DrawColor, 7f, -8f, -16f);
            }
        }
    }
}
