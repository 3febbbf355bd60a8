// The general tools of the plan view: view tools (zoom, pan, rotate) and drawing tools (points, text, lines, circles, arrows, measurements, north point).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using Galmevo.SPCommon;
using Microsoft.VisualBasic;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// Tools look for this with "as"; an owner without it still gets entities, just with no undo
	/// record.
	/// </summary>
	public interface IUndoOwner
	{
		UndoManager UndoManager { get; }
	}

	/// <summary>
	/// Collects snapped clicks into world points. A positive PointsNeeded finishes as soon as that
	/// many points exist; 0 is open-ended, ended by double-click, Enter or FinishEdit. Complete
	/// receives the points with consecutive duplicates removed.
	/// </summary>
	public abstract class PointInputTool : BaseTool
	{
		protected readonly List<T3DVector> _Points = new List<T3DVector>();
		/// <summary>
		/// Pixel position of the last press, so MouseUp can tell a drag from a click.
		/// </summary>
		private Point? _DownPixel;

		protected PointInputTool(BarButtonItem button) : base(button) { }

		protected abstract int PointsNeeded { get; }

		protected abstract void Complete(IEditView view, List<T3DVector> points);

		protected virtual int MinimumPoints => 2;

		public override void Reset()
		{
			base.Reset();
			_Points.Clear();
		}

		public override void MouseDown(IEditView view, MouseEventArgs e)
		{
			// Points are only taken when there is an entity owner to receive the result.
			if (e.Button != MouseButtons.Left || Owner == null)
				return;
			_DownPixel = e.Location;
			AddPoint(view, view.SnapPoint(e.Location));
		}

		// A drag with a two-point tool ends where the button comes up, as a second click there.
		public override void MouseUp(IEditView view, MouseEventArgs e)
		{
			Point? down = _DownPixel;
			_DownPixel = null;
			// A drag counts when the pixel moves sum to more than 4: down (100,100), up (103,102)
			// gives 5 and adds the second point; (103,101) gives 4 and waits for another click.
			if (e.Button == MouseButtons.Left && down.HasValue && PointsNeeded == 2 && _Points.Count == 1 && Math.Abs(e.X - down.Value.X) + Math.Abs(e.Y - down.Value.Y) > 4)
				AddPoint(view, view.SnapPoint(e.Location));
		}

		private void AddPoint(IEditView view, T3DVector point)
		{
			_Points.Add(point);
			// With PointsNeeded 0 this never finishes.
			if (PointsNeeded > 0 && _Points.Count >= PointsNeeded)
				Finish(view);
			else
				ShowPreview(view, null);
		}

		public override void MouseMove(IEditView view, MouseEventArgs e)
		{
			// After the first point, the preview follows the cursor.
			if (_Points.Count > 0)
				ShowPreview(view, view.SnapPoint(e.Location));
		}

		public override void MouseDoubleClick(IEditView view, MouseEventArgs e)
		{
			if (PointsNeeded == 0)
				Finish(view);
		}

		public override void KeyDown(IEditView view, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && PointsNeeded == 0)
			{
				Finish(view);
				return;
			}
			base.KeyDown(view, e);
		}

		public override bool FinishEdit()
		{
			// Called from outside the tool: an open-ended tool with enough points completes,
			// anything else is discarded; it always reports true.
			if (PointsNeeded == 0 && _Points.Count >= MinimumPoints && View != null)
				Finish(View);
			else
				Reset();
			return true;
		}

		private void Finish(IEditView view)
		{
			// The points are taken before Reset empties _Points.
			List<T3DVector> points = DistinctPoints(_Points);
			Reset();
			// The floor is min(MinimumPoints, max(PointsNeeded, 1)): PointTool gets min(2, 1) = 1
			// and CircleTool min(2, 2) = 2, but any polyline gets 1, which is why
			// PolylineTool.Complete checks its own minimum.
			if (points.Count >= Math.Min(MinimumPoints, Math.Max(PointsNeeded, 1)))
				Complete(view, points);
			view.RefreshViewImmediate();
		}

		private static List<T3DVector> DistinctPoints(List<T3DVector> points)
		{
			var result = new List<T3DVector>();
			foreach (T3DVector p in points)
			{
				// Only consecutive points are compared, and only in plan, so points differing just
				// in Z collapse while later repeats are kept.
				if (result.Count == 0 || result[result.Count - 1].PlanDistance(p) > 1e-9)
					result.Add(p);
			}
			return result;
		}

		private void ShowPreview(IEditView view, T3DVector mouse)
		{
			view.ExtraObjects.Clear();
			List<T3DVector> pts = _Points.Select(p => p.Clone()).ToList();
			if (mouse != null)
				pts.Add(mouse);
			// One point previews as a point, more as an open polyline, even for closed tools.
			view.ExtraObjects.Add(pts.Count == 1 ? (BaseEntity)new PointClass(pts[0], null) : new PolylineClass(PolylineClassType.Open, pts, null));
			view.InvalidateView();
		}

		protected void AddEntity(BaseEntity entity, string description)
		{
			IEntityOwner owner = Owner;
			if (owner == null)
				return;
			// When the owner supports undo, the add is wrapped in a named transaction so one undo
			// removes it.
			UndoManager undo = (owner as IUndoOwner)?.UndoManager;
			undo?.BeginTransaction(description);
			owner.AddEntity(entity, false);
			undo?.MarkForAddUndo(entity);
			undo?.CommitTransaction();
			Changed();
		}

		protected static void Changed()
		{
			NotificationMgr.PostNotification(new NotificationProjectChanged());
			NotificationMgr.PostNotification(new NotifyProjectRefreshViews());
		}

		/// <summary>
		/// InputBox returns an empty string on Cancel, which TextTool treats as no text.
		/// </summary>
		protected static string Ask(string prompt, string title, string value) => Interaction.InputBox(prompt, title, value);
	}

	public class PointTool : PointInputTool
	{
		public PointTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points) => AddEntity(new PointClass(points[0], null), "Add point");
	}

	public class TextTool : PointInputTool
	{
		public TextTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			string text = Ask("Text:", "Text", "");
			if (!string.IsNullOrEmpty(text))
			{
				// The height is 12 pixels at the current zoom, so text placed while zoomed out is
				// larger in world units.
				AddEntity(new TextClass(points[0], new T3DVector(1, 0, 0), new T3DVector(0, 0, 1), null) { Text = text, Height = view.PixelsToWorld(12) }, "Add text");
			}
		}
	}

	public class PolylineTool : PointInputTool
	{
		private readonly PolylineClassType _Type;

		public PolylineTool(BarButtonItem button, PolylineClassType type)
			: base(button)
		{
			_Type = type;
		}

		protected override int PointsNeeded => 0;

		protected override int MinimumPoints => _Type == PolylineClassType.Closed ? 3 : 2;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			// Needed because Finish passes as few as one point to an open-ended tool.
			if (points.Count >= MinimumPoints)
				AddEntity(new PolylineClass(_Type, points, null), _Type == PolylineClassType.Closed ? "Add polygon" : "Add polyline");
		}
	}

	public class CircleTool : PointInputTool
	{
		public CircleTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		/// <summary>
		/// The first point is the centre; the plan distance to the second is the radius, and its Z
		/// is ignored.
		/// </summary>
		protected override void Complete(IEditView view, List<T3DVector> points) => AddEntity(new CircleClass(points[0], points[0].PlanDistance(points[1]), null), "Add circle");
	}

	public class ArrowTool : PointInputTool
	{
		public ArrowTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			T3DVector a = points[0], b = points[1];
			double len = a.PlanDistance(b);
			// Barbs are 15% of the shaft, 0.4 rad either side of the line back from the tip: a
			// (0,0), b (10,0) gives head 1.5 and barbs at about (8.62, 0.58) and (8.62, -0.58).
			double angle = Math.Atan2(b.Y - a.Y, b.X - a.X);
			double head = len * 0.15;
			var left = new T3DVector(b.X - head * Math.Cos(angle - 0.4), b.Y - head * Math.Sin(angle - 0.4), b.Z);
			var right = new T3DVector(b.X - head * Math.Cos(angle + 0.4), b.Y - head * Math.Sin(angle + 0.4), b.Z);
			// One open polyline a, b, left, b, right draws the shaft and both barbs from the tip;
			// the second visit to b is a copy, so the list never holds one instance twice.
			AddEntity(new PolylineClass(PolylineClassType.Open, new[] { a, b, left, b.Clone(), right }, null) { Name = "Arrow" }, "Add arrow");
		}
	}

	public class MeasurementTool : PointInputTool
	{
		private readonly bool _Dimension;

		public MeasurementTool(BarButtonItem button, bool dimension)
			: base(button)
		{
			_Dimension = dimension;
		}

		protected override int PointsNeeded => 2;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			T3DVector a = points[0], b = points[1];
			double plan = a.PlanDistance(b);
			// Atan2(dx, dy) gives a bearing clockwise from +Y: east (1,0) is 90, (0,-1) is 180,
			// and west gives -90 + 360 = 270.
			double bearing = (Math.Atan2(b.X - a.X, b.Y - a.Y) * 180.0 / Math.PI + 360.0) % 360.0;
			string text = string.Format(CultureInfo.CurrentCulture, "{0:0.00} m, bearing {1:0.0}°", plan, bearing);
			// The result is always posted, with or without a dimension being drawn.
			NotificationMgr.PostNotification(new NotificationStatusProgress(text, -1));
			if (_Dimension)
			{
				UndoManager undo = (Owner as IUndoOwner)?.UndoManager;
				// Line and label share one transaction, so a single undo removes both.
				undo?.BeginTransaction("Add dimension");
				var line = new PolylineClass(PolylineClassType.Line, new[] { a, b }, null) { Name = "Dimension" };
				var label = new TextClass(T3DVector.Lerp(a, b, 0.5), new T3DVector(1, 0, 0), new T3DVector(0, 0, 1), null)
				{
					Text = plan.ToString("0.00", CultureInfo.CurrentCulture),
					Height = view.PixelsToWorld(12),
				};
				foreach (BaseEntity e in new BaseEntity[] { line, label })
				{
					Owner.AddEntity(e, false);
					undo?.MarkForAddUndo(e);
				}
				undo?.CommitTransaction();
				Changed();
			}
		}
	}

	public class EVNorthPointTool : PointInputTool
	{
		public EVNorthPointTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points) => AddEntity(new NorthPointClass(points[0], null), "Add north point");
	}

	public abstract class EVViewTool : BaseTool
	{
		protected EVViewTool(BarButtonItem button)
			: base(button)
		{
		}

		/// <summary>
		/// View tools need no open project.
		/// </summary>
		public override bool IsViewTool => true;

		public override bool NeedsProject => false;
	}

	public class EVZoomTool : EVViewTool
	{
		private Point? _Start;

		public EVZoomTool(BarButtonItem button) : base(button) { }

		public override void MouseDown(IEditView view, MouseEventArgs e) => _Start = e.Location;

		public override void MouseUp(IEditView view, MouseEventArgs e)
		{
			if (!_Start.HasValue)
				return;
			Point s = _Start.Value;
			_Start = null;
			// The view is pushed before any change so EVUndoZoomTool can return to it.
			view.PushTransformer();
			var control = view as EVOpenGLControl;
			// Under 4 pixels of movement in either axis is a click: left zooms in 1.5 times at the
			// cursor, right zooms out by 1/1.5; views that are not EVOpenGLControl are not zoomed
			// here.
			if (Math.Abs(e.X - s.X) < 4 || Math.Abs(e.Y - s.Y) < 4 || control == null)
				control?.ZoomAt(e.Button == MouseButtons.Right ? 1.0 / 1.5 : 1.5, e.Location);
			else
			{
				T3DVector a = view.ScreenToWorldVector(s), b = view.ScreenToWorldVector(e.Location);
				// Min and max order the corners, so the drag direction does not matter.
				control.ZoomToBox(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
			}
			view.RefreshViewImmediate();
		}
	}

	public class EVPanTool : EVViewTool
	{
		private Point? _Last;

		public EVPanTool(BarButtonItem button) : base(button) { }

		public override void MouseDown(IEditView view, MouseEventArgs e)
		{
			// Pushed once per drag, so undo zoom returns to where the whole pan began.
			view.PushTransformer();
			_Last = e.Location;
		}

		public override void MouseMove(IEditView view, MouseEventArgs e)
		{
			if (_Last.HasValue && e.Button != MouseButtons.None)
			{
				// Moves by the pixel change since the last event, then re-bases, so each move pans
				// only by its own step.
				view.Pan(e.X - _Last.Value.X, e.Y - _Last.Value.Y);
				_Last = e.Location;
			}
		}

		public override void MouseUp(IEditView view, MouseEventArgs e) => _Last = null;
	}

	public class EVRotateViewsTool : EVViewTool
	{
		private Point? _Last;

		public EVRotateViewsTool(BarButtonItem button) : base(button) { }

		public override void MouseDown(IEditView view, MouseEventArgs e)
		{
			view.PushTransformer();
			_Last = e.Location;
		}

		public override void MouseMove(IEditView view, MouseEventArgs e)
		{
			var control = view as EVOpenGLControl;
			if (_Last.HasValue && e.Button != MouseButtons.None && control != null)
			{
				// The change is made on a copy and assigned back as a whole viewport.
				EVViewport v = control.Viewport.Clone();
				// Only horizontal motion counts, 360 pixels per π radians: 10 pixels turn π/36,
				// i.e. 5 degrees.
				v.UpAngle += (e.X - _Last.Value.X) * Math.PI / 360.0;
				control.Viewport = v;
				_Last = e.Location;
				view.RefreshViewImmediate();
			}
		}

		public override void MouseUp(IEditView view, MouseEventArgs e) => _Last = null;
	}

	public class EVRotate3DTool : EVRotateViewsTool
	{
		public EVRotate3DTool(BarButtonItem button)
			: base(button)
		{
		}
	}

	public class EVNorthTool : EVViewTool
	{
		public EVNorthTool(BarButtonItem button)
			: base(button)
		{
		}

		public override bool IsOneShot => true;

		public override void OneShot()
		{
			var control = View as EVOpenGLControl;
			if (control != null)
			{
				// Pushed first so undo zoom can restore the previous orientation.
				control.PushTransformer();
				control.SetViewPlanDown();
				control.RefreshViewImmediate();
			}
		}
	}

	public class EVZoomInTool : EVViewTool
	{
		public EVZoomInTool(BarButtonItem button)
			: base(button)
		{
		}

		public override bool IsOneShot => true;

		public override void OneShot() => View?.ZoomIn();
	}

	public class EVZoomOutTool : EVViewTool
	{
		public EVZoomOutTool(BarButtonItem button)
			: base(button)
		{
		}

		public override bool IsOneShot => true;

		public override void OneShot() => View?.ZoomOut();
	}

	public class EVUndoZoomTool : EVViewTool
	{
		public EVUndoZoomTool(BarButtonItem button)
			: base(button)
		{
		}

		public override bool IsOneShot => true;

		public override void OneShot()
		{
			// False means there was nothing to restore, and nothing is redrawn.
			if (View != null && View.PopTransformer())
				View.RefreshViewImmediate();
		}
	}

	public class EVZoomAllTool : EVViewTool
	{
		public EVZoomAllTool(BarButtonItem button)
			: base(button)
		{
		}

		public override bool IsOneShot => true;

		public override void OneShot()
		{
			// Pushed first so zoom all can be undone.
			View?.PushTransformer();
			View?.ZoomAll();
		}
	}
}
