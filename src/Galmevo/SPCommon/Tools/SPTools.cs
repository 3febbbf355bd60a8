// The blast design tools of the plan view: selection with its menu, holes, lead-ins, ties, timing, rows and patterns, survey, surfaces, reports.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Tools
{
	public delegate void AfterPopulatePopupDelegate(BarManager barManager, PopupMenu popup);

	public delegate void BeforePopupDelegate(BarManager barManager, PopupMenu popup);

	public delegate void PrintRenderDelegate(Graphics gr, RectangleF rect, bool blackAndWhite, float textSize, int logoHeight, bool screenPrint, int startY);

	/// <summary>
	/// Base of the point-input tools. It gives them the owning blast, hole picking by plan
	/// distance, and undoable changes.
	/// </summary>
	public abstract class SPBaseTool : PointInputTool
	{
		protected SPBaseTool(BarButtonItem button)
			: base(button)
		{
		}

		/// <summary>
		/// This is null when the owner is not an SPBlast; the helpers then do nothing or fall back
		/// to defaults.
		/// </summary>
		protected SPBlast Project => Owner as SPBlast;

		/// <summary>
		/// Finds the visible hole nearest the pixel in plan. It must lie within the larger of 6
		/// pixels in world units and the project's hole target radius; otherwise the result is
		/// null.
		/// </summary>
		protected BaseHole HoleAt(IEditView view, Point pixel)
		{
			double radius = Math.Max(view.PixelsToWorld(6), Project?.HoleTargetRadius ?? 0.0);
			T3DVector p = view.ScreenToWorldVector(pixel);
			return Project?.Holes().Where(h => h.IsVisible() && h.Coords.PlanDistance(p) <= radius).OrderBy(h => h.Coords.PlanDistance(p)).FirstOrDefault();
		}

		protected BaseHole HoleNear(T3DVector p, IEditView view)
		{
			double radius = Math.Max(view.PixelsToWorld(6), Project?.HoleTargetRadius ?? 0.0);
			return Project?.Holes().Where(h => h.IsVisible() && h.Coords.PlanDistance(p) <= radius).OrderBy(h => h.Coords.PlanDistance(p)).FirstOrDefault();
		}

		protected void AddOnLayer(BaseEntity entity, int layer, string description)
		{
			if (Project != null)
				entity.Layer = Project.LayerManager.LayerByID(layer);
			AddEntity(entity, description);
		}

		/// <summary>
		/// Wraps the changes in one undo transaction, marking each item before it changes so undo
		/// restores its prior state. The items are listed once first so a lazy query is not re-run.
		/// An empty list opens no transaction.
		/// </summary>
		protected void ChangeEntities<T>(string description, IEnumerable<T> items, Action<T> change) where T : BaseEntity
		{
			if (Project == null)
				return;
			List<T> list = items.ToList();
			if (list.Count == 0)
				return;
			Project.UndoManager.BeginTransaction(description);
			foreach (T item in list)
			{
				Project.UndoManager.MarkForEditUndo(item);
				change(item);
				item.InvalidateDisplay();
			}
			Project.UndoManager.CommitTransaction();
			Changed();
		}

		protected static void Status(string text) => NotificationMgr.PostNotification(new NotificationStatusProgress(text, -1));

		/// <summary>
		/// Creates a hole on the holes layer with the next hole ID. Its toe lies straight below the
		/// collar by the default hole length, or 10 without a project.
		/// </summary>
		protected SPHole NewHole(T3DVector collar, string description)
		{
			var hole = new SPHole
			{
				Coords = collar.Clone(),
				Toe = new T3DVector(collar.X, collar.Y, collar.Z - (Project?.DefaultHoleLength ?? 10.0)),
				HoleID = Project?.NextHoleID() ?? "1",
			};
			AddOnLayer(hole, SPBaseBlast.LAYER_HOLES, description);
			return hole;
		}
	}

	public abstract class SPHolePickTool : SPBaseTool
	{
		protected SPHolePickTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		/// <summary>
		/// A click away from every hole does nothing.
		/// </summary>
		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			BaseHole hole = HoleNear(points[0], view);
			if (hole != null)
				HolePicked(view, hole);
		}

		protected abstract void HolePicked(IEditView view, BaseHole hole);
	}

	/// <summary>
	/// Selects by click or by a dragged rectangle. While dragging, the rectangle is drawn as a
	/// closed polyline among the view's extra objects.
	/// </summary>
	public class SPMainSelectTool : BaseTool
	{
		private readonly AfterPopulatePopupDelegate _AfterPopulate;
		private readonly BeforePopupDelegate _BeforePopup;
		private readonly BeforePopupDelegate _LastPopulate;
		private Point? _Start;

		public SPMainSelectTool(BarButtonItem button, AfterPopulatePopupDelegate afterPopulate, BeforePopupDelegate beforePopup, BeforePopupDelegate lastPopulate)
			: base(button)
		{
			_AfterPopulate = afterPopulate;
			_BeforePopup = beforePopup;
			_LastPopulate = lastPopulate;
		}

		public override void MouseDown(IEditView view, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				_Start = e.Location;
		}

		public override void MouseMove(IEditView view, MouseEventArgs e)
		{
			if (_Start.HasValue && e.Button == MouseButtons.Left)
			{
				// The rectangle's other two corners are built from the two dragged points, with Z
				// set to 0.
				T3DVector a = view.ScreenToWorldVector(_Start.Value), b = view.ScreenToWorldVector(e.Location);
				view.ExtraObjects.Clear();
				view.ExtraObjects.Add(new PolylineClass(PolylineClassType.Closed, new[] { a, new T3DVector(b.X, a.Y, 0), b, new T3DVector(a.X, b.Y, 0) }, null));
				view.InvalidateView();
			}
		}

		public override void MouseUp(IEditView view, MouseEventArgs e)
		{
			var project = Owner as SPBaseBlast;
			if (!_Start.HasValue || project == null)
			{
				_Start = null;
				return;
			}
			Point s = _Start.Value;
			_Start = null;
			view.ExtraObjects.Clear();
			List<BaseEntity> hits;
			// Under 4 pixels of movement on both axes counts as a click, which picks the entity
			// within 6 pixels of the point.
			if (Math.Abs(e.X - s.X) < 4 && Math.Abs(e.Y - s.Y) < 4)
			{
				BaseEntity hit = view.EntityAt(e.Location, 6);
				hits = hit == null ? new List<BaseEntity>() : new List<BaseEntity> { hit };
			}
			else
				hits = view.EntitiesIn(new Rectangle(Math.Min(s.X, e.X), Math.Min(s.Y, e.Y), Math.Abs(e.X - s.X), Math.Abs(e.Y - s.Y)));
			// Hits are kept only if they belong to this project and can be selected.
			hits = hits.Where(h => project.Entities().Contains(h) && h.IsSelectable()).ToList();
			// With Ctrl, each hit's selection flips on its own and SelectRange gets no entities.
			// Without Ctrl, the hits go to SelectRange, with false as the second argument while
			// Shift is held.
			if ((Control.ModifierKeys & Keys.Control) != 0)
			{
				foreach (BaseEntity h in hits)
					h.Selected = !h.Selected;
				project.SelectRange(Enumerable.Empty<BaseEntity>(), false, true);
			}
			else
				project.SelectRange(hits, (Control.ModifierKeys & Keys.Shift) == 0, true);
			view.RefreshViewImmediate();
			NotificationMgr.PostNotification(new NotifyProjectRefreshViews());
		}

		public override void PopulateMenu(BarManager manager, PopupMenu menu)
		{
			// The three menu callbacks always run in this order, each given the same menu.
			_AfterPopulate?.Invoke(manager, menu);
			_LastPopulate?.Invoke(manager, menu);
			_BeforePopup?.Invoke(manager, menu);
		}
	}

	public class SPDummyHoleTool : SPBaseTool
	{
		public SPDummyHoleTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			T3DVector p = points[0];
			// The dummy hole is built like a normal hole, but on layer 3 and with the click point
			// itself as its collar.
			AddOnLayer(new SPDummyHole { Coords = p, Toe = new T3DVector(p.X, p.Y, p.Z - (Project?.DefaultHoleLength ?? 10.0)), HoleID = Project?.NextHoleID() ?? "1" }, 3, "Add dummy hole");
		}
	}

	public class SPHoleTool : SPBaseTool
	{
		public SPHoleTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points) => NewHole(points[0], "Add hole");
	}

	public class SPLeadinTool : SPBaseTool
	{
		public SPLeadinTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		/// <summary>
		/// Subclasses override this to place a different lead-in type; the rest of the placement is
		/// shared.
		/// </summary>
		protected virtual BaseLeadin NewLeadin() => new BaseLeadin();

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			BaseLeadin leadin = NewLeadin();
			leadin.Start = points[0];
			// The end snaps to a copy of the collar of the hole near the second click, or stays at
			// the click when there is none.
			leadin.End = HoleNear(points[1], view)?.Coords.Clone() ?? points[1];
			AddOnLayer(leadin, SPBaseBlast.LAYER_LINES, "Add lead-in");
		}
	}

	public class SPEBSLeadinTool : SPLeadinTool
	{
		public SPEBSLeadinTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override BaseLeadin NewLeadin() => new SPEBSLeadin();
	}

	public class SPHoleLabellingTool : SPHolePickTool
	{
		public SPHoleLabellingTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			string id = Ask("Hole ID:", "Hole label", hole.HoleID);
			// A blank answer or the unchanged ID does nothing; the stored ID is trimmed.
			if (!string.IsNullOrWhiteSpace(id) && id != hole.HoleID)
			{
				ChangeEntities("Label hole", new[] { hole }, h => h.HoleID = id.Trim());
			}
		}
	}

	public class SPInholeDetLoadingTool : SPHolePickTool
	{
		public SPInholeDetLoadingTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// Only SPHole instances take a detonator. It goes at depth length − 0.5, never below
			// 0, so a 10 m hole gets one at 9.5 and a 0.3 m hole at 0. It is programmed with the
			// hole's current firing time.
			ChangeEntities("Add detonator", new[] { hole }.OfType<SPHole>(), h => h.EBSInits.Add(new SPEBSInit { Depth = Math.Max(0.0, h.Length - 0.5), ProgramTime = h.FiringTime }));
		}
	}

	public class SPTieTool : SPBaseTool
	{
		private readonly Control _Palette;

		public SPTieTool(BarButtonItem button, Control palette)
			: base(button)
		{
			_Palette = palette;
		}

		public double TieDelay { get; set; } = 25.0;

		protected override int PointsNeeded => 2;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			BaseHole from = HoleNear(points[0], view), to = HoleNear(points[1], view);
			// Both clicks must land near holes, and two different ones, or nothing is added.
			if (from == null || to == null || from == to)
				return;
			// The delay comes from the resource selected in the palette, or else from TieDelay,
			// which is 25 by default.
			double delay = (_Palette as Forms.ucISPalette)?.SelectedResource?.Delay ?? TieDelay;
			// One transaction covers the new tie and the retiming from ties, so a single undo
			// removes both.
			Project.UndoManager.BeginTransaction("Add tie");
			AddOnLayer(new SPTie { FromHole = from.ID, ToHole = to.ID, Delay = delay }, SPBaseBlast.LAYER_LINES, "Add tie");
			Project.TimeFromTies("Add tie");
			Project.UndoManager.CommitTransaction();
			Changed();
		}
	}

	public class SPEncodingPathTool : SPBaseTool
	{
		private readonly Control _Bar;
		/// <summary>
		/// The hole picked last, whose firing time the next pick builds on. Close and Deactivate
		/// clear it, so a new path starts at 0.
		/// </summary>
		private BaseHole _Last;

		public SPEncodingPathTool(BarButtonItem button, Control bar)
			: base(button)
		{
			_Bar = bar;
		}

		public double Interval { get; set; } = 25.0;

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			BaseHole hole = HoleNear(points[0], view);
			if (hole == null)
				return;
			// The first hole gets 0, and each next one the previous hole's time plus Interval: 0,
			// 25, 50 ms with the default.
			double time = _Last == null ? 0.0 : _Last.FiringTime + Interval;
			ChangeEntities("Encoding path", new[] { hole }, h => h.FiringTime = time);
			Status(string.Format(CultureInfo.CurrentCulture, "{0}: {1:0} ms", hole.HoleID, time));
			if (_Bar is Forms.ucEncodingPathBar bar)
			{
				// The charge number is counted up before the message, so the message shows the
				// number of this charge.
				bar.ChargeNum++;
				bar.ShowMessage(string.Format(CultureInfo.CurrentCulture, "Logger {0}, charge {1}: hole {2} at {3:0} ms", bar.Encoder, bar.ChargeNum, hole.HoleID, time));
			}
			_Last = hole;
		}

		public void Close()
		{
			_Last = null;
			(_Bar as Forms.ucEncodingPathBar)?.Reset();
			Reset();
		}

		public override void Activate()
		{
			base.Activate();
			// The bar sits two levels inside its dock panel, which is made visible when the tool
			// starts.
			DevExpress.XtraBars.Docking.DockPanel panel = _Bar?.Parent?.Parent as DevExpress.XtraBars.Docking.DockPanel;
			if (panel != null)
				panel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
		}

		public override void Deactivate()
		{
			base.Deactivate();
			_Last = null;
		}
	}

	public class SPEBSTimeLineTool : SPBaseTool
	{
		public SPEBSTimeLineTool(BarButtonItem button)
			: base(button)
		{
		}

		public double MsPerMetre { get; set; } = 8.0;

		protected override int PointsNeeded => 2;

		/// <summary>
		/// Times the holes lying within a band around the drawn line by their distance along it
		/// from the first point, at MsPerMetre each. At 8 ms/m a hole 12.5 m along gets 100 ms, and
		/// holes behind the start get 0.
		/// </summary>
		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			T3DVector a = points[0], b = points[1];
			var dir = new T3DVector(b.X - a.X, b.Y - a.Y, 0).Normalised();
			// The band is the project's hole target radius, but at least 20 pixels in world units;
			// 1.0 is used as the radius without a project.
			double width = Math.Max(Project?.HoleTargetRadius ?? 1.0, view.PixelsToWorld(20));
			List<BaseHole> holes = Project?.Holes().Where(h => EVGeometricAlgor.DistanceToSegment2D(h.Coords, a, b) <= width).ToList() ?? new List<BaseHole>();
			ChangeEntities("Timing line", holes, h => h.FiringTime = Math.Max(0.0, ((h.Coords.X - a.X) * dir.X + (h.Coords.Y - a.Y) * dir.Y) * MsPerMetre));
		}
	}

	public class SPEBSAdvTimingLineTool : SPEBSTimeLineTool
	{
		public SPEBSAdvTimingLineTool(BarButtonItem button)
			: base(button)
		{
		}
	}

	public class SPEBSOpeningPointTool : SPHolePickTool
	{
		public SPEBSOpeningPointTool(BarButtonItem button)
			: base(button)
		{
		}

		public double MsPerMetre { get; set; } = 8.0;

		/// <summary>
		/// Every hole in the project gets its plan distance from the picked hole times MsPerMetre.
		/// The picked hole fires at 0 and a hole 10 m away at 80 ms.
		/// </summary>
		protected override void HolePicked(IEditView view, BaseHole hole) => ChangeEntities("Opening point", Project.Holes(), h => h.FiringTime = h.Coords.PlanDistance(hole.Coords) * MsPerMetre);
	}

	public class SPEBSTimeSetTool : SPHolePickTool
	{
		public SPEBSTimeSetTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			double t;
			string answer = Ask("Firing time (ms):", hole.HoleID, hole.FiringTime.ToString(CultureInfo.CurrentCulture));
			// The answer is read in the current culture; unparseable or negative times change
			// nothing.
			if (double.TryParse(answer, NumberStyles.Float, CultureInfo.CurrentCulture, out t) && t >= 0)
			{
				ChangeEntities("Set time", new[] { hole }, h => h.FiringTime = t);
			}
		}
	}

	// The holes a stroke passes over get times from the EBS tool bar: the start delay, then a hole increment each, the sequence going on from
	// stroke to stroke until the tool is reset; their detonators are programmed with the time.
	public class SPEBSSetTool : SPBaseTool
	{
		private readonly Control _ToolBar;
		/// <summary>
		/// The holes the current stroke has passed over, in the order reached, each listed only
		/// once.
		/// </summary>
		private readonly List<BaseHole> _Stroke = new List<BaseHole>();
		private bool _Down;

		public SPEBSSetTool(BarButtonItem button, Control toolBar)
			: base(button)
		{
			_ToolBar = toolBar;
		}

		/// <summary>
		/// Where the next stroke continues the sequence. It is null until a stroke is timed and
		/// again after Reset, so the start delay applies then.
		/// </summary>
		protected double? Next { get; set; }

		protected Forms.ucEBSToolBar Bar => _ToolBar as Forms.ucEBSToolBar;

		/// <summary>
		/// The increments and start delay come from the tool bar, or 25, 100 and 0 when there is no
		/// bar.
		/// </summary>
		protected double HoleIncrement => Bar?.HoleIncrement ?? 25.0;

		protected double RowIncrement => Bar?.RowIncrement ?? 100.0;

		protected double Start => Next ?? Bar?.StartDelay ?? 0.0;

		protected override int PointsNeeded => 1;

		/// <summary>
		/// Clicked points go unused; times come from the mouse stroke handlers below.
		/// </summary>
		protected override void Complete(IEditView view, List<T3DVector> points) { }

		// While an EBS set tool is active, its tool bar is enabled and the hole view shows the loading of the hole under the mouse.
		public override void Activate()
		{
			base.Activate();
			NotificationMgr.PostNotification(new NotifyEBSToolState(true));
		}

		public override void Deactivate()
		{
			base.Deactivate();
			NotificationMgr.PostNotification(new NotifyEBSToolState(false));
		}

		public override void Reset()
		{
			base.Reset();
			_Stroke.Clear();
			_Down = false;
			Next = null;
		}

		public override void MouseDown(IEditView view, MouseEventArgs e)
		{
			// Only a left press with a project starts a stroke, and the hole under the press is
			// taken at once through MouseMove.
			_Down = e.Button == MouseButtons.Left && Project != null;
			_Stroke.Clear();
			MouseMove(view, e);
		}

		public override void MouseMove(IEditView view, MouseEventArgs e)
		{
			// Holes are collected only while the button is down.
			BaseHole hole = _Down ? HoleAt(view, e.Location) : null;
			if (hole != null && !_Stroke.Contains(hole))
				_Stroke.Add(hole);
		}

		public override void MouseUp(IEditView view, MouseEventArgs e)
		{
			// The hole under the release point is taken before the stroke ends.
			MouseMove(view, e);
			_Down = false;
			// A copy is passed because the stroke list is cleared right after.
			if (_Stroke.Count > 0)
				SetTimes(_Stroke.ToList());
			_Stroke.Clear();
		}

		protected virtual void SetTimes(List<BaseHole> holes)
		{
			// With start 0 and increment 25, a three-hole stroke gets 0, 25 and 50 ms, and the
			// next stroke starts at 75.
			double start = Start;
			Program("EBS set", holes.Select((h, i) => Tuple.Create(h, start + i * HoleIncrement)).ToList());
			Next = start + holes.Count * HoleIncrement;
		}

		protected void Program(string description, List<Tuple<BaseHole, double>> times)
		{
			// Each hole's time is looked up from its pair, and the detonators of an SPHole are
			// reprogrammed with it, all in one undo transaction.
			ChangeEntities(description, times.Select(t => t.Item1), h =>
			{
				h.FiringTime = times.First(t => t.Item1 == h).Item2;
				foreach (SPEBSInit init in (h as SPHole)?.EBSInits ?? new List<SPEBSInit>())
					init.ProgramTime = h.FiringTime;
			});
			// The tool bar then shows each hole with the time set.
			Bar?.ShowStatus(string.Join(", ", times.Select(t => string.Format(CultureInfo.CurrentCulture, "{0}: {1:0} ms", t.Item1.HoleID, t.Item2))));
		}
	}

	// Each row that a stroke passes over gets the next row start (the start delay, then a row increment each), its holes a hole increment each in row order.
	public class SPEBSRowSetTool : SPEBSSetTool
	{
		public SPEBSRowSetTool(BarButtonItem button, Control toolBar)
			: base(button, toolBar)
		{
		}

		/// <summary>
		/// Holes already timed through an earlier row are skipped; Where runs lazily, so it sees
		/// the pairs added by earlier rows. With start 0, row increment 100 and hole increment 25,
		/// a stroke over two rows gives 0, 25, 50 to the first and 100, 125 to the second.
		/// </summary>
		protected override void SetTimes(List<BaseHole> holes)
		{
			var times = new List<Tuple<BaseHole, double>>();
			foreach (BaseHole hole in holes.Where(h => !times.Any(t => t.Item1 == h)))
			{
				// The row comes from the hole's own Row, or else from the row that lists its ID. A
				// hole in no row is timed alone.
				SPRow row = (hole as SPHole)?.Row ?? Project.Rows.FirstOrDefault(r => r.HoleIDs.Contains(hole.ID));
				double start = Start;
				times.AddRange((row == null ? new[] { hole } : row.Holes.OfType<BaseHole>()).Select((h, i) => Tuple.Create(h, start + i * HoleIncrement)));
				// Each row moves the next start on by the row increment, whatever its hole count.
				Next = start + RowIncrement;
			}
			Program("EBS row set", times);
		}
	}

	public class SPFlyrockCalculatorTool : SPHolePickTool, INotifyObserver
	{
		/// <summary>
		/// The exclusion zone mode last announced by notification; it is set back to None when the
		/// tool stops.
		/// </summary>
		private ExclusionZoneModes _Mode;

		public SPFlyrockCalculatorTool(BarButtonItem button)
			: base(button)
		{
		}

		public override void Activate()
		{
			base.Activate();
			// Registering only while active keeps mode messages from reaching an idle tool.
			NotificationMgr.RegisterObserver(this);
		}

		public override void Deactivate()
		{
			base.Deactivate();
			NotificationMgr.UnRegisterObserver(this);
			_Mode = ExclusionZoneModes.None;
		}

		public void Notification(NotificationMessage anObject)
		{
			if (anObject is NotificationExclusionZoneMode mode)
				_Mode = mode.Mode;
		}

		/// <summary>
		/// Returns 0 when there is no explosive. Stemming is held to at least 0.1 so the division
		/// stays finite. For 9 kg/m and 3 m stemming the ratio is 1, giving 13.5 × 13.5 / 9.81,
		/// about 18.6 m.
		/// </summary>
		public static double Range(double massPerMetre, double stemming)
		{
			if (massPerMetre <= 0.0)
				return 0.0;
			double s = Math.Max(stemming, 0.1);
			return 13.5 * 13.5 / 9.81 * Math.Pow(Math.Sqrt(massPerMetre) / s, 2.6);
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// The shallowest explosive deck sets the charge mass per metre, and its top is taken
			// as the stemming. Without such a deck the mass is 0 and the range 0.
			HoleLoadingDeck top = hole.Loading.Decks.Where(d => d.IsExplosive).OrderBy(d => d.Top).FirstOrDefault();
			double massPerMetre = top == null || top.Length <= 0 ? 0.0 : top.Mass(hole.Diameter) / top.Length;
			double range = Range(massPerMetre, top?.Top ?? hole.Length);
			// In clearance mode a positive range is drawn as a circle round the collar; otherwise
			// the range is only shown in a message.
			if (_Mode == ExclusionZoneModes.AddClearanceRange && range > 0.0)
				AddOnLayer(new CircleClass(hole.Coords.Clone(), range, null), SPBaseBlast.LAYER_LINES, "Mark clearance zone");
			else
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "Hole {0}: flyrock range {1:0} m", hole.HoleID, range), "Flyrock");
		}
	}

	public class SPSurveyStationTool : SPBaseTool
	{
		public SPSurveyStationTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			// The default name numbers on from the stations already in the project, starting at
			// STN1 when there are none.
			string name = Ask("Station name:", "Survey station", "STN" + ((Project?.SurveyStations.Count ?? 0) + 1));
			if (name != "")
			{
				AddOnLayer(new SPSurveyStationClass { Coords = points[0], Name = name }, SPBaseBlast.LAYER_POINTS, "Add survey station");
			}
		}
	}

	public class SPMonitorPointTool : SPBaseTool
	{
		public SPMonitorPointTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			// The default name numbers on from the existing monitor points, starting at MP1.
			string name = Ask("Monitor point name:", "Monitor point", "MP" + ((Project?.MonitorPoints.Count ?? 0) + 1));
			if (name != "")
			{
				AddOnLayer(new SPMonitorPointClass { Coords = points[0], Name = name }, SPBaseBlast.LAYER_POINTS, "Add monitor point");
			}
		}
	}

	public class GradePegTool : SPBaseTool
	{
		public GradePegTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			double z;
			string answer = Ask("Grade elevation:", "Grade peg", "0");
			if (double.TryParse(answer, NumberStyles.Float, CultureInfo.CurrentCulture, out z))
			{
				T3DVector p = points[0];
				// The clicked point takes the entered elevation as its Z, and the peg's name shows
				// it to two decimals.
				p.Z = z;
				AddOnLayer(new PointClass(p, null) { Name = "Grade " + z.ToString("0.00", CultureInfo.CurrentCulture) }, SPBaseBlast.LAYER_POINTS, "Add grade peg");
			}
		}
	}

	public class SPMarkoutTool : SPHolePickTool
	{
		public SPMarkoutTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// The status shows the collar's easting, northing and RL.
			Status(string.Format(CultureInfo.CurrentCulture, "{0}: E {1:0.00} N {2:0.00} RL {3:0.00}", hole.HoleID, hole.Coords.X, hole.Coords.Y, hole.Coords.Z));
			// XOR flips the Drilled flag, so marking out a hole twice clears it again.
			ChangeEntities("Mark out", new[] { hole }.OfType<SPHole>(), h => h.State ^= SPHoleState.Drilled);
		}
	}

	public class SPHoleEditTool : SPHolePickTool
	{
		public SPHoleEditTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// The edit runs through the project with the tool's manager, and the view is redrawn
			// at once afterwards.
			Project.Edit(Manager, hole, -1);
			view.RefreshViewImmediate();
		}
	}

	public class SPProfileTool : SPHoleEditTool
	{
		public SPProfileTool(BarButtonItem button)
			: base(button)
		{
		}
	}

	public class SPGammaProfileTool : SPHolePickTool
	{
		public SPGammaProfileTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// The transaction opens and the hole is marked before the dialog, so whatever the
			// dialog changes is covered. OK commits; any other result aborts.
			Project.UndoManager.BeginTransaction("Edit gamma profile");
			Project.UndoManager.MarkForEditUndo(hole);
			if (Forms.frmGammaLogDlg.Execute(Form.ActiveForm, Project, hole, true) == DialogResult.OK)
			{
				Project.UndoManager.CommitTransaction();
				Changed();
			}
			else
				Project.UndoManager.AbortTransaction();
		}
	}

	// Draws the track of the picked hole from its collar to its toe.
	public class SPBoretrakTool : SPHolePickTool
	{
		public SPBoretrakTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// Track polylines are matched to the hole ID by name, so picking a hole that already
			// has one adds nothing.
			if (!Project.Entities().OfType<PolylineClass>().Any(p => p.PolylineType == PolylineClassType.pctHoleTrack && p.Name == hole.HoleID))
				AddOnLayer(new PolylineClass(PolylineClassType.pctHoleTrack, new[] { hole.Coords.Clone(), hole.Toe.Clone() }, null) { Name = hole.HoleID }, SPBaseBlast.LAYER_LINES, "Hole track");
		}
	}

	// Moves the picked hole (collar and toe) to the collar the laser measured, entered as E,N,RL.
	public class SPLaserWizardTool : SPHolePickTool
	{
		public SPLaserWizardTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// The default answer is the current collar in invariant culture with up to three
			// decimals, so commas only ever separate the three values.
			string[] f = Ask("Measured collar E,N,RL:", "Laser pick-up", string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", hole.Coords.X, hole.Coords.Y, hole.Coords.Z)).Split(',');
			double[] v = new double[3];
			// Exactly three numbers are needed; otherwise nothing moves.
			if (f.Length == 3 && Enumerable.Range(0, 3).All(i => double.TryParse(f[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])))
			{
				// The collar and toe move by the same offset, so the hole's length and direction
				// stay the same.
				T3DVector offset = new T3DVector(v[0], v[1], v[2]) - hole.Coords;
				ChangeEntities("Laser pick-up", new[] { hole }, h =>
				{
					h.Coords = h.Coords + offset;
					h.Toe = h.Toe + offset;
				});
			}
		}
	}

	// Lays the toe line of a batter below the crest line nearest the click, on the click's side, at the angle and height asked.
	public class SPBatterTool : SPBaseTool
	{
		public SPBatterTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			T3DVector p = points[0];
			// The crest is the open polyline of two or more points, other than a hole track, whose
			// segment lies nearest the click.
			PolylineClass crest = Project?.Entities().OfType<PolylineClass>().Where(l => !l.IsClosed && l.Count > 1 && l.PolylineType != PolylineClassType.pctHoleTrack)
				.OrderBy(l => Enumerable.Range(1, l.Count - 1).Min(i => EVGeometricAlgor.DistanceToSegment2D(p, l.CoordsList[i - 1], l.CoordsList[i]))).FirstOrDefault();
			// Without a crest no question is asked, and the empty answer fails the check below, so
			// crest is never read while null.
			string[] f = crest == null ? new string[0] : Ask("Batter angle (degrees), height (m):", "Batter", "70,10").Split(',');
			double angle, height;
			// The angle must be over 0 and at most 90 degrees.
			if (f.Length != 2 || !double.TryParse(f[0], NumberStyles.Float, CultureInfo.InvariantCulture, out angle) || !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out height) || angle <= 0 || angle > 90)
				return;
			List<T3DVector> c = crest.CoordsList.ToList();
			int k = Enumerable.Range(1, c.Count - 1).OrderBy(i => EVGeometricAlgor.DistanceToSegment2D(p, c[i - 1], c[i])).First();
			// The sign of the cross product of the nearest crest segment and the click gives the
			// click's side: 1 on its left, -1 on its right, and 0 exactly on it.
			double side = Math.Sign((c[k].X - c[k - 1].X) * (p.Y - c[k - 1].Y) - (c[k].Y - c[k - 1].Y) * (p.X - c[k - 1].X));
			// This is the horizontal run of the batter face: 10 m high at 70 degrees runs 10 / tan
			// 70°, about 3.64 m.
			double run = height / Math.Tan(angle * Math.PI / 180.0);
			List<T3DVector> toe = c.Select((v, i) =>
			{
				// Each vertex's normal comes from its two neighbours, with the end vertices using
				// their single segment, so the toe follows the crest's bends. Z drops by the
				// height.
				T3DVector a = c[Math.Max(i - 1, 0)], b = c[Math.Min(i + 1, c.Count - 1)];
				T3DVector n = new T3DVector(-(b.Y - a.Y), b.X - a.X, 0).Normalised() * (side * run);
				return new T3DVector(v.X + n.X, v.Y + n.Y, v.Z - height);
			}).ToList();
			AddOnLayer(new PolylineClass(PolylineClassType.Open, toe, null) { Name = "Batter toe" }, SPBaseBlast.LAYER_LINES, "Batter");
		}
	}

	public class SPLoadingTool : SPHolePickTool
	{
		public SPLoadingTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// The picked hole is selected so the loading editor acts on it.
			Project.SelectRange(new[] { hole });
			Project.EditLoading(false);
			Changed();
		}
	}

	public class SPHoleMeasurementTool : SPBaseTool
	{
		public SPHoleMeasurementTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			BaseHole a = HoleNear(points[0], view), b = HoleNear(points[1], view);
			if (a != null && b != null)
			{
				// Shows the plan distance between the collars, then the 3D distances between the
				// collars and between the toes.
				Status(string.Format(CultureInfo.CurrentCulture, "{0} - {1}: plan {2:0.00} m, collars {3:0.00} m, toes {4:0.00} m", a.HoleID, b.HoleID,
					a.Coords.PlanDistance(b.Coords), a.Coords.MagnOfDifference(b.Coords), a.Toe.MagnOfDifference(b.Toe)));
			}
		}
	}

	public class SPBaselineTool : SPBaseTool
	{
		public SPBaselineTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			AddOnLayer(new SPBaseline { Start = points[0], End = points[1] }, SPBaseBlast.LAYER_LINES, "Add baseline");
		}
	}

	public class SPSimpleRowTool : SPBaseTool
	{
		public SPSimpleRowTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		/// <summary>
		/// The number of rows laid from one line: 1 here, 3 for the pattern tools.
		/// </summary>
		protected virtual int RowCount => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			SPBlast project = Project;
			if (project == null)
				return;
			T3DVector a = points[0], b = points[1];
			double len = a.PlanDistance(b);
			double spacing = project.HoleSpacing;
			var dir = new T3DVector(b.X - a.X, b.Y - a.Y, 0).Normalised();
			var across = new T3DVector(dir.Y, -dir.X, 0);
			// All holes and rows go into one transaction, each marked for add undo as it is added.
			project.UndoManager.BeginTransaction(RowCount > 1 ? "Add pattern" : "Add row");
			for (int r = 0; r < RowCount; r++)
			{
				var row = new SPRow { Name = "Row " + (project.Rows.Count + 1), Layer = project.LayerManager.LayerByID(SPBaseBlast.LAYER_HOLES) };
				// Holes go every spacing from the first point and include the second point when
				// the length is a whole number of spacings. 10 m at 3 m spacing gives holes at 0,
				// 3, 6 and 9.
				for (double d = 0.0; d <= len + 1e-9; d += spacing)
				{
					// Each next row sits one spacing to the right of the drawn direction. Odd rows
					// also shift half a spacing along it, so the pattern is staggered.
					T3DVector p = a + dir * d + across * (r * spacing) + (r % 2 == 1 ? dir * (spacing / 2) : new T3DVector());
					// The hole records its row and the row records the hole's ID, so either can
					// find the other.
					var hole = new SPHole { Coords = p, Toe = new T3DVector(p.X, p.Y, p.Z - project.DefaultHoleLength), HoleID = project.NextHoleID(), Layer = project.LayerManager.LayerByID(SPBaseBlast.LAYER_HOLES), Row = row };
					project.AddEntity(hole, false);
					project.UndoManager.MarkForAddUndo(hole);
					row.HoleIDs.Add(hole.ID);
				}
				project.AddEntity(row, false);
				project.UndoManager.MarkForAddUndo(row);
			}
			project.UndoManager.CommitTransaction();
			Changed();
		}
	}

	public class SPRowTool : SPSimpleRowTool
	{
		public SPRowTool(BarButtonItem button)
			: base(button)
		{
		}
	}

	public class SPSimplePatternTool : SPSimpleRowTool
	{
		public SPSimplePatternTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int RowCount => 3;
	}

	public class SPPatternTool : SPSimplePatternTool
	{
		public SPPatternTool(BarButtonItem button)
			: base(button)
		{
		}
	}

	public class SPPackRowsTool : SPHolePickTool
	{
		public SPPackRowsTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override void HolePicked(IEditView view, BaseHole hole)
		{
			// Only rows of three or more holes are packed, since the first and last holes stay
			// put.
			SPRow row = Project.Rows.FirstOrDefault(r => r.HoleIDs.Contains(hole.ID));
			List<BaseNode> holes = row?.Holes.ToList();
			if (holes == null || holes.Count < 3)
				return;
			// The ends are copied before any hole moves.
			T3DVector first = holes[0].Coords.Clone(), last = holes[holes.Count - 1].Coords.Clone();
			ChangeEntities("Pack row", holes.OfType<BaseHole>(), h =>
			{
				// Each hole goes to its index share of the straight line between the ends: in a
				// row of four, 0, 1/3, 2/3 and 1. The toe moves with the collar.
				T3DVector p = T3DVector.Lerp(first, last, (double)holes.IndexOf(h) / (holes.Count - 1));
				T3DVector offset = p - h.Coords;
				h.Coords = p;
				h.Toe = h.Toe + offset;
			});
		}
	}

	public class SPBlastOptimizerTool : BaseTool
	{
		public SPBlastOptimizerTool(BarButtonItem button)
			: base(button)
		{
		}

		public override bool IsOneShot => true;

		public override void OneShot()
		{
			var project = Owner as SPBlast;
			if (project != null)
			{
				// Rules and loading order are applied in one transaction so one undo reverses
				// both, and the views refresh afterwards.
				project.UndoManager.BeginTransaction("Optimise blast");
				project.ApplyRules();
				project.SetHolesLoadingOrder();
				project.UndoManager.CommitTransaction();
				NotificationMgr.PostNotification(new NotificationProjectChanged());
				NotificationMgr.PostNotification(new NotifyProjectRefreshViews());
			}
		}
	}

	public class SPVolumeTool : SPBaseTool
	{
		public SPVolumeTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			// The first closed polyline that contains the click is measured.
			PolylineClass polygon = Project?.Entities().OfType<PolylineClass>().FirstOrDefault(p => p.IsClosed && EVGeometricAlgor.Is2DPtInside(p.CoordsList, points[0], 0));
			if (polygon == null)
				return;
			double area = Math.Abs(EVGeometricAlgor.SignedArea2D(polygon.CoordsList));
			List<BaseHole> holes = Project.Holes().Where(h => EVGeometricAlgor.Is2DPtInside(polygon.CoordsList, h.Coords, 0)).ToList();
			// Volume is the absolute polygon area times the mean collar-to-toe height of the holes
			// inside it, so 400 m² and 10 m give 4000 m³. With no holes inside, the volume is 0.
			double depth = holes.Count == 0 ? 0.0 : holes.Average(h => h.Coords.Z - h.Toe.Z);
			Status(string.Format(CultureInfo.CurrentCulture, "Area {0:0.0} m², volume {1:0} m³ ({2} holes)", area, area * depth, holes.Count));
		}
	}

	public class SPSurfaceTool : SPBaseTool
	{
		public SPSurfaceTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			// The first surface whose triangulation has an elevation under the click is selected,
			// and its RL is reported.
			EVSurfaceClass surface = Project?.Surfaces.FirstOrDefault(s => s.Delaunay.ElevationAt(points[0].X, points[0].Y).HasValue);
			if (surface != null)
			{
				Project.SelectRange(new[] { surface });
				Status(string.Format(CultureInfo.CurrentCulture, "{0}: RL {1:0.00}", surface.GetStatusString(), surface.Delaunay.ElevationAt(points[0].X, points[0].Y)));
				Changed();
			}
		}
	}

	public class SPFillPolygonTool : SPBaseTool
	{
		public SPFillPolygonTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 1;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			SPBlast project = Project;
			PolylineClass polygon = project?.Entities().OfType<PolylineClass>().FirstOrDefault(p => p.IsClosed && EVGeometricAlgor.Is2DPtInside(p.CoordsList, points[0], 0));
			if (polygon == null)
				return;
			double s = project.HoleSpacing;
			// Holes are placed on a square grid at hole spacing, starting half a spacing inside
			// the polygon's bounding box, and only points inside the polygon get holes. A box from
			// 0 to 10 at spacing 3 gives columns at 1.5, 4.5 and 7.5.
			var box = new T3DRectPrism(polygon.CoordsList);
			// Every collar takes the mean elevation of the polygon's vertices, and its toe lies
			// the default hole length below.
			double z = polygon.CoordsList.Average(p => p.Z);
			project.UndoManager.BeginTransaction("Fill polygon");
			for (double x = box.Min.X + s / 2; x <= box.Max.X; x += s)
			{
				for (double y = box.Min.Y + s / 2; y <= box.Max.Y; y += s)
				{
					var p = new T3DVector(x, y, z);
					if (EVGeometricAlgor.Is2DPtInside(polygon.CoordsList, p, 0))
					{
						var hole = new SPHole { Coords = p, Toe = new T3DVector(x, y, z - project.DefaultHoleLength), HoleID = project.NextHoleID(), Layer = project.LayerManager.LayerByID(SPBaseBlast.LAYER_HOLES) };
						project.AddEntity(hole, false);
						project.UndoManager.MarkForAddUndo(hole);
					}
				}
			}
			project.UndoManager.CommitTransaction();
			Changed();
		}
	}

	public class SPHoleBetweenLinesTool : SPBaseTool
	{
		public SPHoleBetweenLinesTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			SPBlast project = Project;
			// Picks the polyline of two or more points whose segment lies nearest the given point.
			Func<T3DVector, PolylineClass> lineAt = p => project?.Entities().OfType<PolylineClass>().Where(l => l.Count > 1)
				.OrderBy(l => Enumerable.Range(1, l.Count - 1).Min(i => EVGeometricAlgor.DistanceToSegment2D(p, l.CoordsList[i - 1], l.CoordsList[i]))).FirstOrDefault();
			PolylineClass top = lineAt(points[0]), bottom = lineAt(points[1]);
			// The two clicks must find two different lines.
			if (top == null || bottom == null || top == bottom)
				return;
			project.UndoManager.BeginTransaction("Holes between lines");
			for (int i = 1; i < top.Count; i++)
			{
				T3DVector a = top.CoordsList[i - 1], b = top.CoordsList[i];
				double len = a.MagnOfDifference(b);
				// Collars go every hole spacing along each top segment, measured in 3D. Each toe
				// is the nearest point of the bottom line in plan.
				for (double d = 0.0; d <= len + 1e-9; d += project.HoleSpacing)
				{
					T3DVector collar = T3DVector.Lerp(a, b, len == 0 ? 0 : d / len);
					T3DVector toe = Enumerable.Range(1, bottom.Count - 1).Select(k => Nearest(collar, bottom.CoordsList[k - 1], bottom.CoordsList[k])).OrderBy(t => t.PlanDistance(collar)).First();
					var hole = new SPHole { Coords = collar, Toe = toe, HoleID = project.NextHoleID(), Layer = project.LayerManager.LayerByID(SPBaseBlast.LAYER_HOLES) };
					project.AddEntity(hole, false);
					project.UndoManager.MarkForAddUndo(hole);
				}
			}
			project.UndoManager.CommitTransaction();
			Changed();
		}

		/// <summary>
		/// Projects p onto segment a–b in plan, clamped to its ends, and returns the 3D point there
		/// so Z follows the segment. A zero-length segment returns a. For a (0,0,0), b (10,0,5) and
		/// p (4,3), t is 0.4 and the result is (4,0,2).
		/// </summary>
		private static T3DVector Nearest(T3DVector p, T3DVector a, T3DVector b)
		{
			T3DVector ab = b - a;
			double len2 = ab.X * ab.X + ab.Y * ab.Y;
			double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * ab.X + (p.Y - a.Y) * ab.Y) / len2));
			return a + ab * t;
		}
	}

	public class SPSectionTool : SPBaseTool
	{
		public SPSectionTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		/// <summary>
		/// The two clicks become a line that is posted for the section view.
		/// </summary>
		protected override void Complete(IEditView view, List<T3DVector> points) => NotificationMgr.PostNotification(new NotifyShowSection(new PolylineClass(PolylineClassType.Line, points, null)));
	}

	public class SPRelabelDuplTool : BaseTool
	{
		public SPRelabelDuplTool(BarButtonItem button)
			: base(button)
		{
		}

		public override bool IsOneShot => true;

		public override void OneShot()
		{
			var project = Owner as SPBlast;
			if (project == null)
				return;
			// The dialog's helper plans the relabelling, and nothing is applied when no hole needs
			// a new label.
			List<Tuple<BaseHole, string>> plan = Forms.frmRelabelDuplsDlg.PlanRelabel(project, project.Holes());
			if (plan.Count > 0)
				Forms.frmRelabelDuplsDlg.Apply(project, plan, "Relabel duplicates");
		}
	}

	public class SPPrintMgrTool : BaseTool
	{
		private readonly PrintRenderDelegate _Render;
		private Point? _Start;

		public SPPrintMgrTool(BarButtonItem button, PrintRenderDelegate render)
			: base(button)
		{
			_Render = render;
		}

		public PrintRenderDelegate Render => _Render;

		/// <summary>
		/// Any mouse button starts a zoom box.
		/// </summary>
		public override void MouseDown(IEditView view, MouseEventArgs e) => _Start = e.Location;

		public override void MouseUp(IEditView view, MouseEventArgs e)
		{
			var control = view as EVOpenGLControl;
			if (!_Start.HasValue || control == null)
				return;
			Point s = _Start.Value;
			_Start = null;
			// A drag of over 4 pixels on both axes zooms to the dragged box, pushing the current
			// transformer first. A shorter drag prints the view as it is.
			if (Math.Abs(e.X - s.X) > 4 && Math.Abs(e.Y - s.Y) > 4)
			{
				T3DVector a = view.ScreenToWorldVector(s), b = view.ScreenToWorldVector(e.Location);
				control.PushTransformer();
				control.ZoomToBox(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
			}
			Print(control, _Render);
		}

		public static void Print(EVOpenGLControl control, PrintRenderDelegate render)
		{
			using (Bitmap picture = control.GetScreenBitmap())
			using (var doc = new SPPrintDocument { DocumentName = "Plan", Landscape = true })
			{
				doc.PrintPage += (sender, args) =>
				{
					RectangleF rect = args.MarginBounds;
					// The screen image is scaled by the smaller ratio, so it fits within the
					// margins with its aspect kept.
					float scale = Math.Min(rect.Width / picture.Width, rect.Height / picture.Height);
					args.Graphics.DrawImage(picture, rect.X, rect.Y, picture.Width * scale, picture.Height * scale);
					// The render callback draws after the image, starting at the top of the
					// margins, in colour with 8-point text.
					render?.Invoke(args.Graphics, rect, false, 8f, 0, false, (int)rect.Y);
				};
				doc.ShowPreview(control.FindForm());
			}
		}
	}

	public class SPBlastIqReportTool : BaseTool
	{
		private readonly PrintRenderDelegate _Render;

		public SPBlastIqReportTool(BarButtonItem button, PrintRenderDelegate render)
			: base(button)
		{
			_Render = render;
		}

		public override bool IsOneShot => true;

		public override void OneShot()
		{
			// Prints the current view the same way the print tool does, when the view is an
			// EVOpenGLControl.
			var control = View as EVOpenGLControl;
			if (control != null)
				SPPrintMgrTool.Print(control, _Render);
		}
	}
}
