/*
 * Measures the plan footprint of the visible holes. RefreshView takes the collar coordinates of
 * every visible hole and builds their convex hull in X and Y. It then multiplies the hull's area
 * by the mean collar-to-toe height to give the broken volume shown in the status line. The hull is
 * kept in a field so that DrawOverlay can outline it in the view after the base refresh.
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
    // View > Volume overview: the outline round the hole collars (convex hull), its area, the average bench height of the holes and the volume they break (area times height).
    public class frmVolumeOverview : SPFloatingViewForm
    {
        private List<T3DVector> _Hull = new List<T3DVector>();

        public frmVolumeOverview()
            : base("Volume overview")
        {
        }

        public static List<T3DVector> ConvexHull(IEnumerable<T3DVector> points)
        {
            // Monotone chain hull: nulls are dropped and points are sorted by X then Y, and Z
            // plays no part. With fewer than three points the sorted list is returned as it is.
            List<T3DVector> p = points.Where(v => v != null).OrderBy(v => v.X).ThenBy(v => v.Y).ToList();
            if (p.Count < 3)
                return p;
            Func<T3DVector, T3DVector, T3DVector, double> cross = (o, a, b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
            List<T3DVector> hull = new List<T3DVector>();
            foreach (T3DVector v in p)
            {
                // A cross product of 0 or less means a clockwise turn or collinear points, so the
                // middle point is popped. Collinear and repeated points therefore never stay on
                // the hull.
                while (hull.Count >= 2 && cross(hull[hull.Count - 2], hull[hull.Count - 1], v) <= 0)
                    hull.RemoveAt(hull.Count - 1);
                hull.Add(v);
            }
            // The upper chain may only pop points it added itself, never those of the finished
            // lower chain.
            int lower = hull.Count + 1;
            for (int i = p.Count - 2; i >= 0; i--)
            {
                while (hull.Count >= lower && cross(hull[hull.Count - 2], hull[hull.Count - 1], p[i]) <= 0)
                    hull.RemoveAt(hull.Count - 1);
                hull.Add(p[i]);
            }
            // The last point added is the first sorted point again, closing the loop, so it is
            // dropped.
            hull.RemoveAt(hull.Count - 1);
            return hull;
        }

        public static double PlanArea(IList<T3DVector> polygon)
        {
            double sum = 0.0;
            for (int i = 0; i < polygon.Count; i++)
            {
                T3DVector a = polygon[i];
                T3DVector b = polygon[(i + 1) % polygon.Count];
                // Shoelace sum. For example, the unit square (0,0),(1,0),(1,1),(0,1) sums to
                // 0+1+1+0 = 2, giving area 1; Abs makes the result the same for either winding.
                sum += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(sum) / 2.0;
        }

        public override void RefreshView()
        {
            List<BaseHole> holes = DataOwner == null ? new List<BaseHole>() : DataOwner.Entities().OfType<BaseHole>().Where(h => h.IsVisible()).ToList();
            _Hull = ConvexHull(holes.Select(h => h.Coords));
            double area = _Hull.Count >= 3 ? PlanArea(_Hull) : 0.0;
            // Bench height is the mean absolute vertical distance from collar to toe. With no
            // holes, both area and height are 0, so the volume shown is 0.
            double height = holes.Count == 0 ? 0.0 : holes.Average(h => Math.Abs(h.Coords.Z - h.Toe.Z));
            StatusLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} holes, area {1:0.0} m², bench height {2:0.00} m, volume {3:0.0} m³", holes.Count, area, height, area * height);
            base.RefreshView();
        }

        protected override void DrawOverlay(Galmevo.EVLibrary.EVOpenGLControl view)
        {
            // A hull needs at least three points to enclose an area, so smaller hulls are not
            // drawn.
            if (_Hull.Count >= 3)
                view.DrawPolylineWorld(_Hull, Color.FromArgb(0, 120, 200), 2f, System.Drawing.Drawing2D.DashStyle.Solid, true);
        }
    }
}
