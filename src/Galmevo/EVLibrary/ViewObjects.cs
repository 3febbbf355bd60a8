// How entities draw themselves on a plan view outside the view's own drawing (after-render overlays).
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galmevo.Utils;

namespace Galmevo.EVLibrary
{
	public enum ViewObjectMode
	{
		Normal,
		Selected,
		Highlighted,
	}

	public interface IViewObject
	{
		void Draw(Set<ViewObjectMode> modes);
	}

	public class EntityViewObject : IViewObject
	{
		private readonly BaseEntity _Entity;
		private readonly EVOpenGLControl _View;

		public EntityViewObject(BaseEntity entity, EVOpenGLControl view)
		{
			_Entity = entity;
			_View = view;
		}

		public void Draw(Set<ViewObjectMode> modes)
		{
			// Selected or highlighted entities draw in one fixed colour. Otherwise they use their
			// layer's colour, or the view's DrawColor when they have no layer.
			bool marked = modes != null && (modes.Contains(ViewObjectMode.Selected) || modes.Contains(ViewObjectMode.Highlighted));
			Color color = marked ? Color.FromArgb(255, 140, 0) : _Entity.Layer?.Color ?? _View.DrawColor;
			List<T3DVector> points = _Entity.GetPoints().ToList();
			// A single point is drawn as a filled circle whose 3-pixel radius is converted to
			// world units, so it keeps its screen size at any zoom. Several points form a 2-pixel
			// polyline, closed only for a closed PolylineClass. An entity with no points draws
			// nothing.
			if (points.Count == 1)
				_View.DrawCircleWorld(points[0].X, points[0].Y, _View.PixelsToWorld(3), color, true);
			else if (points.Count > 1)
			{
				bool closed = (_Entity as PolylineClass)?.IsClosed ?? false;
				_View.DrawPolylineWorld(points.Select(p => new PointF((float)p.X, (float)p.Y)).ToList(), color, 2f, System.Drawing.Drawing2D.DashStyle.Solid, closed);
			}
		}
	}

	public class SimpleMesh
	{
		private readonly EVDelaunay _Surface;

		public SimpleMesh(EVDelaunay surface) => _Surface = surface;

		public void Render(EVOpenGLControl view, Color color)
		{
			// Each triangle is three indices into the surface's points, drawn as a closed outline.
			// An edge shared by two triangles is drawn twice.
			foreach (int[] t in _Surface.Triangles)
			{
				var pts = t.Select(i => new PointF((float)_Surface.Points[i].X, (float)_Surface.Points[i].Y)).ToList();
				view.DrawPolylineWorld(pts, color, 1f, System.Drawing.Drawing2D.DashStyle.Solid, true);
			}
		}
	}
}
