// The design operations of a blast project: holes, rows, points, lines, conversions, moving and grouping.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public partial class SPBlast
	{
		/// <summary>
		/// Only closed polylines with at least three points are used. When there are none, the
		/// method returns before a transaction is opened.
		/// </summary>
		public void AddCentreOfGravity(bool doAll)
		{
			List<PolylineClass> polygons = (doAll ? Entities().OfType<PolylineClass>() : Selected<PolylineClass>()).Where(p => p.IsClosed && p.Count > 2).ToList();
			if (polygons.Count == 0)
				return;
			UndoManager.BeginTransaction("Centre of gravity");
			foreach (PolylineClass p in polygons)
			{
				List<T3DVector> v = p.CoordsList;
				double area = EVGeometricAlgor.SignedArea2D(v), cx = 0, cy = 0;
				// Shoelace centroid: Cx = Σ(xj + xi)(xj·yi − xi·yj) / 6A. For the square (0,0),
				// (2,0), (2,2), (0,2) with signed area 4, both sums are 24, giving (1, 1). Z is
				// always the average of the vertex heights.
				for (int i = 0, j = v.Count - 1; i < v.Count; j = i++)
				{
					double f = v[j].X * v[i].Y - v[i].X * v[j].Y;
					cx += (v[j].X + v[i].X) * f;
					cy += (v[j].Y + v[i].Y) * f;
				}
				// A zero-area polygon, for example with all points on one line, would divide by
				// zero, so it falls back to the plain vertex average.
				var centre = area == 0 ? new T3DVector(v.Average(q => q.X), v.Average(q => q.Y), v.Average(q => q.Z))
					: new T3DVector(cx / (6 * area), cy / (6 * area), v.Average(q => q.Z));
				AddNew(new PointClass(centre, LayerManager.LayerByID(LAYER_POINTS)) { Name = "CG " + p.Name }, LAYER_POINTS);
			}
			UndoManager.CommitTransaction();
		}

		public void AddHolesAlongSelectedLines()
		{
			List<PolylineClass> lines = SelectedPolylines();
			if (lines.Count == 0)
				return;
			UndoManager.BeginTransaction("Add holes along lines");
			foreach (PolylineClass line in lines)
			{
				double carry = 0.0;
				List<T3DVector> pts = line.CoordsList.ToList();
				// The first point is appended to a closed line so that the closing edge also gets
				// holes.
				if (line.IsClosed && pts.Count > 2)
					pts.Add(pts[0]);
				for (int i = 1; i < pts.Count; i++)
				{
					double len = pts[i - 1].MagnOfDifference(pts[i]);
					// carry is where the first hole falls on the next segment, so spacing runs on
					// across vertices. Segment 10, spacing 4: holes at 0, 4 and 8, then carry 2.
					// Segment 8: holes at 0, 4 and 8, then carry 4, so the shared vertex gets no
					// second hole. The 1e-9 keeps a hole that lands exactly on the end despite
					// rounding.
					for (double d = carry; d <= len + 1e-9; d += HoleSpacing)
					{
						T3DVector p = T3DVector.Lerp(pts[i - 1], pts[i], len == 0 ? 0 : d / len);
						NewHole(p, Below(p, DefaultHoleLength));
						carry = d + HoleSpacing - len;
					}
				}
			}
			UndoManager.CommitTransaction();
		}

		public void AddHolesAtSelectedPoints()
		{
			List<PointClass> points = Selected<PointClass>().ToList();
			if (points.Count == 0)
				return;
			UndoManager.BeginTransaction("Add holes at points");
			// Each point keeps its place and gets a hole of the default length below it. The
			// points themselves are not deleted.
			foreach (PointClass p in points)
				NewHole(p.Coords, Below(p.Coords, DefaultHoleLength));
			UndoManager.CommitTransaction();
		}

		public void AddHolesToRow()
		{
			// Only the first selected row is used. New holes go at the end of its HoleIDs, and
			// holes already in it are skipped.
			SPRow row = Selected<SPRow>().FirstOrDefault();
			if (row == null)
				return;
			Change("Add holes to row", new[] { row }, r =>
			{
				foreach (SPHole h in Selected<SPHole>().Where(h => !r.HoleIDs.Contains(h.ID)))
				{
					r.HoleIDs.Add(h.ID);
					h.Row = r;
				}
			});
		}

		public void DetachHolesFromRow()
		{
			var ids = new HashSet<Guid>(Selected<SPHole>().Select(h => h.ID));
			// Only rows that hold a selected hole go through Change. The holes' Row links are
			// cleared afterwards, outside Change.
			Change("Detach holes from row", Entities().OfType<SPRow>().Where(r => r.HoleIDs.Any(ids.Contains)), r => r.HoleIDs.RemoveAll(ids.Contains));
			foreach (SPHole h in Selected<SPHole>())
				h.Row = null;
		}

		public void CreateRow()
		{
			List<SPHole> holes = Selected<SPHole>().ToList();
			if (holes.Count < 2)
				return;
			// The row starts from the hole with the lowest X, then lowest Y, and points toward the
			// hole farthest from it in plan. Holes are ordered by their projection on that
			// direction: (0,0), (5,1) and (10,0) give dir (1,0) and this same order.
			T3DVector first = holes.OrderBy(h => h.Coords.X).ThenBy(h => h.Coords.Y).First().Coords;
			T3DVector far = holes.OrderByDescending(h => h.Coords.PlanDistance(first)).First().Coords;
			var dir = new T3DVector(far.X - first.X, far.Y - first.Y, 0).Normalised();
			var row = new SPRow { Name = "Row " + (Rows.Count + 1) };
			row.HoleIDs.AddRange(holes.OrderBy(h => (h.Coords.X - first.X) * dir.X + (h.Coords.Y - first.Y) * dir.Y).Select(h => h.ID));
			UndoManager.BeginTransaction("Create row");
			AddNew(row, LAYER_HOLES);
			UndoManager.CommitTransaction();
			// The holes' Row links are set after the transaction is committed, so they are not
			// part of that undo step.
			foreach (SPHole h in holes)
				h.Row = row;
		}

		public void CreateHolesFromLines()
		{
			// Only two-point polylines become holes. The higher end is the collar: ends at Z 95
			// and Z 100 are swapped so that the collar sits at Z 100.
			List<PolylineClass> lines = SelectedPolylines().Where(l => l.Count == 2).ToList();
			if (lines.Count == 0)
				return;
			UndoManager.BeginTransaction("Holes from lines");
			foreach (PolylineClass l in lines)
			{
				T3DVector a = l.CoordsList[0], b = l.CoordsList[1];
				if (a.Z < b.Z)
				{
					T3DVector t = a;
					a = b;
					b = t;
				}
				NewHole(a, b);
			}
			UndoManager.CommitTransaction();
		}

		public void ConcatenateHoles(bool all)
		{
			List<SPHole> holes = TargetHoles(all);
			UndoManager.BeginTransaction("Concatenate holes");
			var done = new HashSet<SPHole>();
			foreach (SPHole h in holes)
			{
				if (done.Contains(h))
					continue;
				// Holes whose collars lie within 0.1 m in plan count as one hole. The first keeps
				// its place, takes the deepest toe (lowest Z) of the group, and the rest are
				// deleted. Example: toes at Z 80 and Z 75 leave the kept hole with the Z 75 toe.
				List<SPHole> same = holes.Where(o => o != h && !done.Contains(o) && o.Coords.PlanDistance(h.Coords) < 0.1).ToList();
				if (same.Count == 0)
					continue;
				UndoManager.MarkForEditUndo(h);
				SPHole deepest = same.Concat(new[] { h }).OrderBy(o => o.Toe.Z).First();
				h.Toe = deepest.Toe.Clone();
				h.InvalidateDisplay();
				foreach (SPHole o in same)
				{
					// Deleted holes go into done so that later passes of the loop skip them.
					done.Add(o);
					DeleteEntity(o);
				}
			}
			UndoManager.CommitTransaction();
		}

		// The Relabel duplicates item's job: each repeat of a hole ID gets a free ID, so that every ID is unique.
		public void RelabelHoles()
		{
			List<Tuple<BaseHole, string>> plan = Forms.frmRelabelDuplsDlg.PlanRelabel(this, Holes());
			if (plan.Count > 0)
				Forms.frmRelabelDuplsDlg.Apply(this, plan, "Relabel duplicates");
		}

		public void MoveSelectedHolesToPoints()
		{
			List<PointClass> points = Selected<PointClass>().ToList();
			if (points.Count == 0)
				return;
			Change("Move holes to points", Selected<BaseHole>(), h =>
			{
				// Each hole moves to the nearest selected point in plan, and several holes can
				// land on the same point. The toe moves by the same offset, so length and
				// direction stay. Example: hole (10,10,100) with toe (10,12,85) moving to
				// (11,10,101) gets toe (11,12,86).
				PointClass p = points.OrderBy(x => x.Coords.PlanDistance(h.Coords)).First();
				T3DVector offset = p.Coords - h.Coords;
				h.Coords = p.Coords.Clone();
				h.Toe = h.Toe + offset;
			});
		}

		public void MoveCopyEntities(T3DVector direction, bool copies)
		{
			List<BaseEntity> items = Selected().ToList();
			if (items.Count == 0 || direction == null)
				return;
			if (copies)
			{
				UndoManager.BeginTransaction("Copy entities");
				foreach (BaseEntity e in items)
				{
					// Copies are translated before they are added, and a copied hole gets a new ID
					// from NextHoleID instead of the original's.
					BaseEntity copy = e.Clone();
					copy.Translate(direction);
					var hole = copy as BaseHole;
					if (hole != null)
						hole.HoleID = NextHoleID();
					AddNew(copy, LAYER_DEFAULT);
				}
				UndoManager.CommitTransaction();
			}
			else
				Change("Move entities", items, e => e.Translate(direction));
		}

		/// <summary>
		/// A hole is kept when it lies inside any one of the selected closed polygons, within 1e-6.
		/// Only holes outside all of them are deleted. The list is copied first because deleting
		/// changes the entity list.
		/// </summary>
		public void DeleteHolesOutsidePolygon()
		{
			List<PolylineClass> polygons = SelectedPolylines(true);
			if (polygons.Count == 0)
				return;
			UndoManager.BeginTransaction("Delete holes outside polygon");
			foreach (BaseHole h in Holes().Where(h => !polygons.Any(p => EVGeometricAlgor.Is2DPtInside(p.CoordsList, h.Coords, 1e-6))).ToList())
				DeleteEntity(h);
			UndoManager.CommitTransaction();
		}

		public void DeleteTieUp(bool all)
		{
			var ids = new HashSet<Guid>(Selected<BaseNode>().Select(n => n.ID));
			// A tie is removed when "all" is set, when the tie itself is selected, or when either
			// end's Guid belongs to a selected node.
			List<SPTie> ties = Entities().OfType<SPTie>().Where(t => all || t.Selected || ids.Contains(t.FromHole) || ids.Contains(t.ToHole)).ToList();
			UndoManager.BeginTransaction("Delete tie-up");
			foreach (SPTie t in ties)
				DeleteEntity(t);
			UndoManager.CommitTransaction();
			Invalidate(SPInvalidationSet.INVLD_TIMING);
		}

		public void FlipSelectedTies()
		{
			if (!Selected<SPTie>().Any())
				return;
			// Flipping and timing are recalculated inside one outer transaction, after the swap,
			// so the timing reflects the new direction.
			UndoManager.BeginTransaction("Flip ties");
			Change("Flip ties", Selected<SPTie>(), t =>
			{
				Guid from = t.FromHole;
				t.FromHole = t.ToHole;
				t.ToHole = from;
			});
			TimeFromTies("Flip ties");
			UndoManager.CommitTransaction();
		}

		public void GroupPoints(bool selectedOnly)
		{
			// With selectedOnly, every selected entity is grouped, not only points. Otherwise
			// every point is grouped.
			List<BaseEntity> items = (selectedOnly ? Selected() : Entities().OfType<PointClass>()).ToList();
			if (items.Count == 0)
				return;
			var group = new SPGroup("Group " + (Groups.Count + 1));
			group.Members.AddRange(items.Select(e => e.ID));
			UndoManager.BeginTransaction("Selected to group");
			// Groups are not entities, so the undo record is the data snapshot taken by
			// MarkForDataUndo before the group is added.
			MarkForDataUndo();
			Groups.Add(group);
			UndoManager.CommitTransaction();
			IsDirty = true;
		}

		public void FormPolyline(PolylineClassType type, bool deletePoints)
		{
			List<PointClass> points = Selected<PointClass>().ToList();
			if (points.Count < 2)
				return;
			UndoManager.BeginTransaction("Form polyline");
			// Vertices follow the order of the entity list and are cloned, so deleting the source
			// points leaves the new polyline unaffected.
			AddNew(new PolylineClass(type, points.Select(p => p.Coords.Clone()), LayerManager.LayerByID(LAYER_LINES)), LAYER_LINES);
			if (deletePoints)
			{
				foreach (PointClass p in points)
					DeleteEntity(p);
			}
			UndoManager.CommitTransaction();
		}

		public void ConvertPolygonsToPolylines() => Change("Polygons to polylines", SelectedPolylines(true), p => p.PolylineType = PolylineClassType.Open);

		public void ConvertPolylinesToPolygons() => Change("Polylines to polygons", SelectedPolylines(false).Where(p => p.Count > 2), p => p.PolylineType = PolylineClassType.Closed);

		public void ConvertCirclesToPolygons(bool select)
		{
			List<CircleClass> circles = Selected<CircleClass>().ToList();
			var made = new List<BaseEntity>();
			UndoManager.BeginTransaction("Circles to polygons");
			foreach (CircleClass c in circles)
			{
				// Each circle becomes a closed polyline of 36 points on the circle's own layer,
				// and the circle is deleted. The new polygons replace the selection only when
				// select is set.
				var p = new PolylineClass(PolylineClassType.Closed, c.ToPoints(36), c.Layer);
				AddNew(p, LAYER_LINES);
				made.Add(p);
				DeleteEntity(c);
			}
			UndoManager.CommitTransaction();
			if (select)
				SelectRange(made);
		}

		public void ConvertPointsToMonitoring()
		{
			UndoManager.BeginTransaction("Points to monitor points");
			// North points are left out. The list is copied because each converted point is
			// deleted inside the loop.
			foreach (PointClass p in Selected<PointClass>().Where(p => !(p is NorthPointClass)).ToList())
			{
				AddNew(new SPMonitorPointClass { Coords = p.Coords.Clone(), Name = p.Name }, LAYER_POINTS);
				DeleteEntity(p);
			}
			UndoManager.CommitTransaction();
		}

		public void ConvertToDummy()
		{
			UndoManager.BeginTransaction("Convert to dummy holes");
			foreach (SPHole h in Selected<SPHole>().ToList())
			{
				// Only position, toe, ID and diameter are carried over to the dummy, which goes on
				// layer 3.
				AddNew(new SPDummyHole { Coords = h.Coords.Clone(), Toe = h.Toe.Clone(), HoleID = h.HoleID, Diameter = h.Diameter }, 3);
				DeleteEntity(h);
			}
			UndoManager.CommitTransaction();
		}

		public void ConvertToHole()
		{
			UndoManager.BeginTransaction("Convert to holes");
			foreach (SPDummyHole d in Selected<SPDummyHole>().ToList())
			{
				// Dummy holes get their ID and diameter back. Plain points in the selection become
				// holes of the default length below them.
				SPHole h = NewHole(d.Coords, d.Toe);
				h.HoleID = d.HoleID;
				h.Diameter = d.Diameter;
				DeleteEntity(d);
			}
			foreach (PointClass p in Selected<PointClass>().Where(p => !(p is NorthPointClass)).ToList())
			{
				NewHole(p.Coords, Below(p.Coords, DefaultHoleLength));
				DeleteEntity(p);
			}
			UndoManager.CommitTransaction();
		}

		public void ConvertToPoints(bool select)
		{
			var made = new List<BaseEntity>();
			UndoManager.BeginTransaction("Convert to points");
			foreach (BaseEntity e in Selected().ToList())
			{
				// A hole gives one point at its collar and a polyline gives one point per vertex;
				// other entities give none. Sources are kept.
				IEnumerable<T3DVector> pts = e is BaseHole ? new[] { ((BaseHole)e).Coords } : e is PolylineClass ? ((PolylineClass)e).CoordsList : Enumerable.Empty<T3DVector>();
				foreach (T3DVector p in pts)
				{
					var point = new PointClass(p.Clone(), LayerManager.LayerByID(LAYER_POINTS));
					AddNew(point, LAYER_POINTS);
					made.Add(point);
				}
			}
			UndoManager.CommitTransaction();
			if (select)
				SelectRange(made);
		}

		public void CreateMidpoints()
		{
			UndoManager.BeginTransaction("Create midpoints");
			foreach (PolylineClass l in SelectedPolylines(false).Where(l => l.Count == 2))
				AddNew(new PointClass(T3DVector.Lerp(l.CoordsList[0], l.CoordsList[1], 0.5), LayerManager.LayerByID(LAYER_POINTS)), LAYER_POINTS);
			UndoManager.CommitTransaction();
		}

		public void CreateSegmentPoints()
		{
			UndoManager.BeginTransaction("Create segment points");
			foreach (PolylineClass l in SelectedPolylines())
			{
				foreach (T3DVector p in l.CoordsList)
					AddNew(new PointClass(p.Clone(), LayerManager.LayerByID(LAYER_POINTS)), LAYER_POINTS);
			}
			UndoManager.CommitTransaction();
		}

		private void PointsAtDepth(string description, Func<SPHole, T3DVector> where, bool selectedOnly)
		{
			// When not limited to the selection, TargetHoles is asked for all holes only if no
			// SPHole is selected.
			List<SPHole> holes = selectedOnly ? Selected<SPHole>().ToList() : TargetHoles(!Selected<SPHole>().Any());
			UndoManager.BeginTransaction(description);
			foreach (SPHole h in holes)
			{
				T3DVector p = where(h);
				// A null position means the hole has no such point, so no point is made. Each
				// point is named after its hole.
				if (p != null)
				{
					AddNew(new PointClass(p, LayerManager.LayerByID(LAYER_POINTS)) { Name = h.HoleID }, LAYER_POINTS);
				}
			}
			UndoManager.CommitTransaction();
		}

		public void CreatePointsAtGrade(bool withBoretrak)
		{
			PointsAtDepth("Points at grade", h =>
			{
				SPHole track = h;
				// Without hole tracks, geometry comes from the first snapshot, the design, while
				// subdrill still comes from the current hole. Length 12 and subdrill 1.5 give a
				// depth of 10.5. The depth is clamped at 0.
				if (!withBoretrak && h.Snapshots.Count > 0)
				{
					track = new SPHole();
					track.ReadXml(h.Snapshots[0].State);
				}
				return track.PointAtDepth(Math.Max(0.0, track.Length - h.Subdrill));
			}, false);
		}

		public void CreatePointsAtChargeToe()
		{
			PointsAtDepth("Points at charge toe", h =>
			{
				// The deepest explosive deck is the one with the largest Bottom. A hole with no
				// explosive deck gives no point.
				HoleLoadingDeck deck = h.Loading.Decks.Where(d => d.IsExplosive).OrderByDescending(d => d.Bottom).FirstOrDefault();
				return deck == null ? null : h.PointAtDepth(deck.Bottom);
			}, false);
		}

		public void CreatePointsAtToeEx() => PointsAtDepth("Points at toe", h => h.Toe.Clone(), false);

		public void CreatePolylinesOfBoretraks()
		{
			UndoManager.BeginTransaction("Polylines of hole tracks");
			foreach (BaseHole h in Selected<BaseHole>().ToList())
			{
				// Each hole track is a two-point polyline from collar to toe and carries the
				// hole's ID as its name.
				AddNew(new PolylineClass(PolylineClassType.pctHoleTrack, new[] { h.Coords.Clone(), h.Toe.Clone() }, LayerManager.LayerByID(LAYER_LINES)) { Name = h.HoleID }, LAYER_LINES);
			}
			UndoManager.CommitTransaction();
		}

		public void SetHorizon()
		{
			// Holes that already have intercepts are skipped. Strata surfaces are invalidated
			// because horizons feed them.
			Change("Set horizon", Selected<SPHole>().Where(h => !h.HasIntercepts()), h => h.Horizon = ActiveHorizon);
			Invalidate(SPInvalidationSet.INVLD_STRATA_SURF);
		}

		public void SetTopIntercept()
		{
			Change("Set top intercept", Selected<SPHole>(), h =>
			{
				// The top intercept is at depth 0: it is added to an empty list or replaces the
				// first entry.
				if (h.Intercepts.Count == 0)
					h.Intercepts.Add(0.0);
				else
					h.Intercepts[0] = 0.0;
			});
			Invalidate(SPInvalidationSet.INVLD_STRATA_SURF);
		}

		public void SetHolesLoadingOrder()
		{
			List<SPHole> holes = Selected<SPHole>().ToList();
			if (holes.Count == 0)
				holes = Holes().OfType<SPHole>().ToList();
			double cx = Math.Cos(BlastBearing), cy = Math.Sin(BlastBearing);
			// Holes are ranked along the blast bearing (radians, cos and sin) rounded to 0.1, and
			// ties are broken across it. At bearing 0, X values of 10.02 and 9.98 both round to
			// 10.0, so Y decides. Numbering starts at 1 and covers all SPHoles when none are
			// selected.
			List<SPHole> ordered = holes.OrderBy(h => Math.Round(h.Coords.X * cx + h.Coords.Y * cy, 1)).ThenBy(h => h.Coords.X * -cy + h.Coords.Y * cx).ToList();
			var order = ordered.Select((h, i) => Tuple.Create(h, i + 1)).ToDictionary(t => t.Item1, t => t.Item2);
			Change("Set loading order", ordered, h => h.LoadingOrder = order[h]);
		}

		public void CorrectSliceDirectionOfSelected()
		{
			double cx = Math.Cos(BlastBearing), cy = Math.Sin(BlastBearing);
			UndoManager.BeginTransaction("Correct slice direction");
			// A polyline is reversed in place when its end-minus-start vector points to the
			// negative side of the perpendicular (−sin, cos).
			Change("Correct slice direction", SelectedPolylines().Where(p => p.Count > 1 &&
				((p.CoordsList.Last().X - p.CoordsList[0].X) * -cy + (p.CoordsList.Last().Y - p.CoordsList[0].Y) * cx) < 0), p => p.CoordsList.Reverse());
			// Toes that point against the bearing are mirrored through the collar in plan, keeping
			// Z. At bearing 0, collar (0,0) with toe (−2,0,−10) becomes toe (2,0,−10).
			Change("Correct slice direction", Selected<BaseHole>().Where(h => (h.Toe.X - h.Coords.X) * cx + (h.Toe.Y - h.Coords.Y) * cy < -1e-9),
				h => h.Toe = new T3DVector(2 * h.Coords.X - h.Toe.X, 2 * h.Coords.Y - h.Toe.Y, h.Toe.Z));
			UndoManager.CommitTransaction();
		}

		public void ExtendLineToIntersection()
		{
			List<PolylineClass> lines = SelectedPolylines();
			PolylineClass line = lines.FirstOrDefault(l => !l.IsClosed && l.Count > 1);
			if (line == null)
				return;
			// Only the last segment a→b of the first open selected polyline is extended.
			T3DVector a = line.CoordsList[line.Count - 2], b = line.CoordsList[line.Count - 1];
			T3DVector best = null;
			foreach (PolylineClass other in lines.Where(l => l != line))
			{
				List<T3DVector> pts = other.CoordsList;
				// For closed polylines the loop runs one extra step, and i % Count wraps to the
				// first point, so the closing edge is tested too.
				for (int i = 1; i < pts.Count + (other.IsClosed ? 1 : 0); i++)
				{
					T3DVector x = EVGeometricAlgor.SegmentIntersection2D(a, b, pts[i - 1], pts[i % pts.Count], true);
					// Only crossings ahead of a along a→b count, and the one nearest to b wins. A
					// crossing between a and b shortens the line instead of extending it.
					if (x != null && (x - a).X * (b - a).X + (x - a).Y * (b - a).Y > 0 && (best == null || x.PlanDistance(b) < best.PlanDistance(b)))
						best = x;
				}
			}
			if (best != null)
			{
				Change("Extend line", new[] { line }, l => l.CoordsList[l.Count - 1] = best);
			}
		}

		public void ExpandPolygon(double distance, int cornerPoints, bool asLines)
		{
			UndoManager.BeginTransaction("Expand polygon");
			foreach (PolylineClass p in SelectedPolylines(true).ToList())
			{
				// With more than one corner point each vertex is rounded by RoundedOffset;
				// otherwise SPGeometry.Offset gives the plain offset.
				List<T3DVector> pts = cornerPoints > 1 ? RoundedOffset(p.CoordsList, distance, cornerPoints) : SPGeometry.Offset(p.CoordsList, distance);
				AddNew(new PolylineClass(asLines ? PolylineClassType.Open : PolylineClassType.Closed, pts, p.Layer), LAYER_LINES);
			}
			UndoManager.CommitTransaction();
		}

		private static List<T3DVector> RoundedOffset(List<T3DVector> polygon, double distance, int cornerPoints)
		{
			var result = new List<T3DVector>();
			// The polygon's orientation sets which side of each edge its normal faces, so a
			// positive distance always offsets to the same side.
			double sign = EVGeometricAlgor.SignedArea2D(polygon) >= 0 ? 1.0 : -1.0;
			int n = polygon.Count;
			for (int i = 0; i < n; i++)
			{
				T3DVector prev = polygon[(i + n - 1) % n], p = polygon[i], next = polygon[(i + 1) % n];
				double a1 = Math.Atan2(p.Y - prev.Y, p.X - prev.X) - sign * Math.PI / 2;
				double a2 = Math.Atan2(next.Y - p.Y, next.X - p.X) - sign * Math.PI / 2;
				// The turn is wrapped into [−π, π] so the arc takes the short way round the
				// vertex.
				double sweep = a2 - a1;
				while (sweep > Math.PI) sweep -= 2 * Math.PI;
				while (sweep < -Math.PI) sweep += 2 * Math.PI;
				// cornerPoints points are spread evenly from one edge normal to the next at radius
				// distance. With 3 they lie at a1, a1 + sweep/2 and a2. ExpandPolygon calls this
				// only with cornerPoints > 1, so the division never has a zero divisor.
				for (int k = 0; k < cornerPoints; k++)
				{
					double a = a1 + sweep * k / (cornerPoints - 1);
					result.Add(new T3DVector(p.X + distance * Math.Cos(a), p.Y + distance * Math.Sin(a), p.Z));
				}
			}
			return result;
		}

		public void ClipPolylinesToPolygon(EVViewport view)
		{
			PolylineClass polygon = SelectedPolylines(true).FirstOrDefault();
			if (polygon == null)
				return;
			UndoManager.BeginTransaction("Clip polylines");
			// Every open selected polyline is replaced by its parts inside the first selected
			// closed polygon. The pieces keep the original's type and layer.
			foreach (PolylineClass line in SelectedPolylines(false).ToList())
			{
				foreach (List<T3DVector> part in SPGeometry.ClipToPolygon(line.CoordsList, polygon.CoordsList))
					AddNew(new PolylineClass(line.PolylineType, part, line.Layer), LAYER_LINES);
				DeleteEntity(line);
			}
			UndoManager.CommitTransaction();
		}

		public void Edit(object toolManager, BaseEntity entity, int page)
		{
			List<BaseEntity> items = entity != null ? new List<BaseEntity> { entity } : Selected().ToList();
			if (items.Count == 0)
				return;
			UndoManager.BeginTransaction("Edit");
			// Every item is marked for undo before the dialog opens. OK commits and calls
			// SetModified, which writes a recovery file at once; cancel aborts the transaction.
			foreach (BaseEntity e in items)
				UndoManager.MarkForEditUndo(e);
			if (SPEditDialogs.EditObject(Form.ActiveForm, "Edit", items.Cast<object>().ToArray()))
			{
				foreach (BaseEntity e in items)
					e.InvalidateDisplay();
				UndoManager.CommitTransaction();
				SetModified();
			}
			else
				UndoManager.AbortTransaction();
		}

		public void EditBulkCoordinates(IWin32Window owner)
		{
			List<BaseEntity> items = Selected().Where(e => e is PointClass || e is BaseNode).ToList();
			if (items.Count == 0)
				return;
			Func<BaseEntity, T3DVector> coordsOf = e => e is PointClass ? ((PointClass)e).Coords : ((BaseNode)e).Coords;
			string text = string.Join(Environment.NewLine, items.Select(e => coordsOf(e).ToString()));
			string edited = SPEditDialogs.EditText(owner, "Coordinates", text);
			if (edited == null)
				return;
			// Blank lines are dropped. A single unreadable line stops the method before anything
			// changes.
			string[] lines = edited.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			var values = new List<T3DVector>();
			foreach (string line in lines)
			{
				try
				{
					values.Add(T3DVector.Parse(line.Trim()));
				}
				catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException)
				{
					return;
				}
			}
			// Extra lines are ignored, and with fewer lines than items only the first ones change:
			// 3 items and 2 lines leave the third untouched. IndexOf maps each item back to its
			// line.
			int count = Math.Min(values.Count, items.Count);
			Change("Edit coordinates", items.Take(count), e =>
			{
				T3DVector c = coordsOf(e);
				T3DVector v = values[items.IndexOf(e)];
				var hole = e as BaseHole;
				// A hole's toe moves by the same change as its collar, so length and direction
				// stay. The new value is copied into the existing coordinate object in place.
				if (hole != null)
					hole.Toe = hole.Toe + (v - c);
				c.AssignData(v);
			});
		}
	}
}
