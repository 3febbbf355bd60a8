// Stand-in for the 3D renderer: the part of the plan control that draws the entities of its data owner.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.SPCommon;

namespace Galmevo.EVLibrary
{
    public partial class EVOpenGLControl
    {
        private static readonly Color SelectedColor = Color.FromArgb(255, 140, 0);
        private static readonly Color TargetRingColor = Color.FromArgb(0, 160, 255);
        /// <summary>
        /// Setting DataOwner repaints at once.
        /// </summary>
        private IEntityOwner _DataOwner;
        private readonly List<BaseEntity> _ExtraObjects = new List<BaseEntity>();

        public IEntityOwner DataOwner
        {
            get { return _DataOwner; }
            set
            {
                _DataOwner = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Extra objects are drawn after the owner's entities and are filtered only by IsVisible,
        /// not by EntityFilter.
        /// </summary>
        public List<BaseEntity> ExtraObjects
        {
            get { return _ExtraObjects; }
        }

        public Func<BaseEntity, bool> EntityFilter { get; set; }

        public Func<BaseEntity, Color?> EntityColorOverride { get; set; }

        /// <summary>
        /// A fresh list on each call: the owner's visible, filter-passing entities first, then the
        /// visible extras. Drawing, extents and picking all use it, so they agree on what is shown.
        /// </summary>
        public IList<BaseEntity> ViewObjects
        {
            get
            {
                List<BaseEntity> list = new List<BaseEntity>();
                if (_DataOwner != null)
                    list.AddRange(_DataOwner.Entities().Where(e => e != null && e.IsVisible() && (EntityFilter == null || EntityFilter(e))));
                list.AddRange(_ExtraObjects.Where(e => e != null && e.IsVisible()));
                return list;
            }
        }

        public T3DVector Origin { get; } = new T3DVector();

        partial void DrawDataCore(Graphics g)
        {
            IList<BaseEntity> objects = ViewObjects;
            IEnumerable<BaseEntity> order = ReverseDrawOrder ? objects.Reverse() : objects;
            foreach (BaseEntity entity in order)
                DrawEntity(g, entity);
            // Target rings appear only when the owner is an SPBaseBlast with a positive
            // HoleTargetRadius. Being drawn after all entities, they sit on top.
            double ring = (_DataOwner as SPBaseBlast)?.HoleTargetRadius ?? 0.0;
            if (ring > 0.0)
            {
                foreach (BaseHole hole in objects.OfType<BaseHole>())
                    DrawCircleWorld(hole.Coords.X, hole.Coords.Y, ring, TargetRingColor, false);
            }
        }

        /// <summary>
        /// Only widens the bounds passed in, and only ever sets found to true, so the caller seeds
        /// both. Null points and points with NaN X or Y are skipped, and Z is ignored.
        /// </summary>
        partial void GetExtentsCore(ref bool found, ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            foreach (BaseEntity entity in ViewObjects)
            {
                foreach (T3DVector p in entity.GetPoints())
                {
                    if (p == null || double.IsNaN(p.X) || double.IsNaN(p.Y))
                        continue;
                    found = true;
                    minX = Math.Min(minX, p.X);
                    minY = Math.Min(minY, p.Y);
                    maxX = Math.Max(maxX, p.X);
                    maxY = Math.Max(maxY, p.Y);
                }
            }
        }

        /// <summary>
        /// Priority runs: selection colour, then the override, then the layer colour, then
        /// DrawColor. A layer colour equal to the background is replaced so the entity stays
        /// visible.
        /// </summary>
        private Color EntityColor(BaseEntity entity)
        {
            if (entity.Selected)
                return SelectedColor;
            Color? custom = EntityColorOverride?.Invoke(entity);
            if (custom.HasValue)
                return custom.Value;
            Color c = entity.Layer?.Color ?? DrawColor;
            if (c.ToArgb() == BackColor.ToArgb())
                return DrawColor;
            return c;
        }

        private static DashStyle DashOf(BaseLayer.LayerLineStyle style)
        {
            switch (style)
            {
                case BaseLayer.LayerLineStyle.Dash: return DashStyle.Dash;
                case BaseLayer.LayerLineStyle.Dot: return DashStyle.Dot;
                case BaseLayer.LayerLineStyle.DashDot: return DashStyle.DashDot;
                default: return DashStyle.Solid;
            }
        }

        protected virtual void DrawEntity(Graphics g, BaseEntity entity)
        {
            Color color = EntityColor(entity);
            // The layer weight is kept at 1 or more and doubled for a selected entity.
            float width = Math.Max(1, entity.Layer?.LineWeight ?? 1) * (entity.Selected ? 2f : 1f);
            DashStyle dash = DashOf((entity.Layer as BaseLayer)?.LineStyle ?? BaseLayer.LayerLineStyle.Solid);
            if (entity is TextClass)
            {
                TextClass text = (TextClass)entity;
                // The text height in world units is scaled to pixels and clamped to 6–72 so labels
                // stay readable at any zoom.
                float size = Math.Max(6f, Math.Min(72f, (float)(text.Height * _Viewport.Scale)));
                DrawTextWorld(text.Text, text.Coords.X, text.Coords.Y, color, size / FontScale, 0f, -size);
            }
            else if (entity is CircleClass)
            {
                CircleClass circle = (CircleClass)entity;
                DrawCircleWorld(circle.Centre.X, circle.Centre.Y, circle.Radius, color, false);
            }
            else if (entity is PolylineClass)
            {
                PolylineClass line = (PolylineClass)entity;
                DrawPolylineWorld(line.CoordsList, color, width, dash, line.IsClosed);
            }
            else if (entity is EVSurfaceClass)
            {
                DrawSurfaceOutline((EVSurfaceClass)entity, color);
            }
            else if (entity is BaseHole)
            {
                BaseHole hole = (BaseHole)entity;
                if (!CollarsOnly)
                    DrawLineWorld(hole.Coords.X, hole.Coords.Y, hole.Toe.X, hole.Toe.Y, color, 1f);
                // The collar at its true size (102 mm gives a 0.051 m radius), filled when
                // selected. A second outline of at least 4 pixels keeps small holes visible when
                // zoomed out.
                DrawCircleWorld(hole.Coords.X, hole.Coords.Y, hole.Diameter / 2000.0, color, entity.Selected);
                DrawCircleWorld(hole.Coords.X, hole.Coords.Y, Math.Max(hole.Diameter / 2000.0, PixelsToWorld(4)), color, false);
                if (ShowHoleLabels)
                    DrawTextWorld(hole.HoleID, hole.Coords.X, hole.Coords.Y, color, 7f, 5f, -14f);
            }
            else
            {
                // Any other entity draws from its points: a single point as a 2.5-pixel dot,
                // several as an open polyline.
                List<T3DVector> points = entity.GetPoints().Where(p => p != null).ToList();
                if (points.Count == 1)
                    DrawCircleWorld(points[0].X, points[0].Y, PixelsToWorld(2.5), color, true);
                else if (points.Count > 1)
                    DrawPolylineWorld(points, color, width, dash, false);
            }
        }

        /// <summary>
        /// A faded outline (alpha 90) of each vertex and each triangle. A surface with no points
        /// draws nothing.
        /// </summary>
        private void DrawSurfaceOutline(EVSurfaceClass surface, Color color)
        {
            List<T3DVector> points = surface.GetPoints().Where(p => p != null).ToList();
            if (points.Count == 0)
                return;
            Color faded = Color.FromArgb(90, color);
            foreach (T3DVector p in points)
                DrawCircleWorld(p.X, p.Y, PixelsToWorld(1), faded, true);
            foreach (int[] t in surface.Delaunay.Triangles)
                DrawPolylineWorld(t.Select(i => surface.Delaunay.Points[i]), faded, 1f, DashStyle.Solid, true);
        }

        /// <summary>
        /// Does nothing without CurrentGraphics. Null points are skipped, and fewer than two
        /// remaining points draw nothing.
        /// </summary>
        public void DrawPolylineWorld(IEnumerable<T3DVector> points, Color color, float width, DashStyle style, bool closed)
        {
            if (CurrentGraphics == null || points == null)
                return;
            PointF[] screen = points.Where(p => p != null).Select(p => WorldToScreen(p.X, p.Y)).ToArray();
            if (screen.Length < 2)
                return;
            using (Pen pen = new Pen(color, width))
            {
                pen.DashStyle = style;
                if (closed)
                    CurrentGraphics.DrawPolygon(pen, screen);
                else
                    CurrentGraphics.DrawLines(pen, screen);
            }
        }

        public void DrawPolyline(List<T3DVector> coords, int width, Color color, BaseLayer.LayerLineStyle style)
        {
            if (coords == null)
                return;
            // The integer width is kept at 1 or more, and the layer style is mapped to a dash
            // style.
            DrawPolylineWorld(coords, color, Math.Max(1, width), DashOf(style), false);
        }

        public EVViewport GetTransform()
        {
            // Returns a copy, so a caller changing it does not move the view.
            return _Viewport.Clone();
        }

        public void ZoomAll(T3DRectPrism box)
        {
            // A null or empty box falls back to fitting everything.
            if (box == null || box.IsEmpty)
            {
                ZoomAll();
                return;
            }
            ZoomToBox(box.Min.X, box.Min.Y, box.Max.X, box.Max.Y);
        }

        public void ZoomTo(T3DVector point)
        {
            if (point != null)
                CentreOn(point.X, point.Y);
        }

        public T3DVector ScreenToWorldVector(Point pixel)
        {
            double[] w = ScreenToWorld(pixel.X, pixel.Y);
            // Z is always 0.
            return new T3DVector(w[0], w[1], 0.0);
        }

        /// <summary>
        /// Picking in screen pixels: each point is measured, and for entities other than holes so
        /// is the segment from the previous point, so lines can be hit anywhere along them. Holes
        /// are hit only near the collar or toe. The test uses &lt;=, so at equal distance a later
        /// entity wins. Nothing beyond the tolerance is picked.
        /// </summary>
        public BaseEntity EntityAt(Point pixel, int tolerancePixels)
        {
            BaseEntity best = null;
            double bestDistance = tolerancePixels;
            foreach (BaseEntity entity in ViewObjects)
            {
                PointF? previous = null;
                foreach (T3DVector p in entity.GetPoints())
                {
                    if (p == null)
                        continue;
                    PointF s = WorldToScreen(p.X, p.Y);
                    double d = previous.HasValue ? DistanceToSegment(pixel, previous.Value, s) : Math.Sqrt((s.X - pixel.X) * (s.X - pixel.X) + (s.Y - pixel.Y) * (s.Y - pixel.Y));
                    if (d <= bestDistance)
                    {
                        bestDistance = d;
                        best = entity;
                    }
                    if (!(entity is BaseHole))
                        previous = s;
                }
            }
            return best;
        }

        public List<BaseEntity> EntitiesIn(Rectangle pixels)
        {
            // An entity is included when any one of its points falls inside the rectangle, not
            // only when all of them do.
            return ViewObjects.Where(e => e.GetPoints().Any(p => p != null && pixels.Contains(Point.Round(WorldToScreen(p.X, p.Y))))).ToList();
        }

        private static double DistanceToSegment(Point p, PointF a, PointF b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            // The parameter is clamped to the segment, and a zero-length segment measures to a.
            double t = len2 == 0.0 ? 0.0 : Math.Max(0.0, Math.Min(1.0, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            double cx = a.X + t * dx - p.X;
            double cy = a.Y + t * dy - p.Y;
            return Math.Sqrt(cx * cx + cy * cy);
        }
    }
}
