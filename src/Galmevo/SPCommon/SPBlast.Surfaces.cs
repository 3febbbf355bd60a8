// The surface operations of a blast project: building, trimming, expanding and simplifying surfaces, contours, intercepts and draping.
using System;
using System.Collections.Generic;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public partial class SPBlast
	{
		/// <summary>
		/// Collects copies of the vertices of selected points, polylines and nodes, so a surface
		/// built from them never shares a vector with those entities. Other kinds of entity add
		/// nothing.
		/// </summary>
		private List<T3DVector> SelectedPoints()
		{
			var points = new List<T3DVector>();
			foreach (BaseEntity e in Selected())
			{
				if (e is PointClass)
					points.Add(((PointClass)e).Coords.Clone());
				else if (e is PolylineClass)
					points.AddRange(((PolylineClass)e).CoordsList.Select(p => p.Clone()));
				else if (e is BaseNode)
					points.Add(((BaseNode)e).Coords.Clone());
			}
			// Removes points at the same plan position after rounding X and Y to three decimals,
			// keeping the first in selection order. (1.0004, 2, 5) and (1.0001, 2, 7) both key to
			// (1.000, 2.000), so only the point with Z 5 survives.
			return points.GroupBy(p => Tuple.Create(Math.Round(p.X, 3), Math.Round(p.Y, 3))).Select(g => g.First()).ToList();
		}

		private SPSurfaceClass AddSurface(EVDelaunay delaunay, ILayer layer, string name)
		{
			// A null layer falls back to the surfaces layer. AddNew records an add undo, so every
			// caller here wraps this call in an undo transaction.
			var surface = new SPSurfaceClass(layer ?? LayerManager.LayerByID(LAYER_SURFACES)) { Delaunay = delaunay, Name = name };
			AddNew(surface, LAYER_SURFACES);
			return surface;
		}

		private void ReplaceSurface(EVSurfaceClass surface, EVDelaunay delaunay, string description)
		{
			// Change opens its own transaction and records the old triangulation. Volume
			// calculations are then marked stale because the surface's shape changed.
			Change(description, new[] { surface }, s => s.Delaunay = delaunay);
			Invalidate(SPInvalidationSet.INVLD_VOLUME_CALC);
		}

		public void BuildSimpleDelaunay(bool select)
		{
			List<T3DVector> points = SelectedPoints();
			// Fewer than three distinct plan positions cannot form a triangle, so nothing is
			// built.
			if (points.Count < 3)
				return;
			UndoManager.BeginTransaction("Build surface");
			// The name counts the existing surfaces before the new one is added: with two surfaces
			// it is "Surface 3".
			SPSurfaceClass surface = AddSurface(new EVDelaunay(points), null, "Surface " + (Surfaces.Count + 1));
			UndoManager.CommitTransaction();
			if (select)
			{
				SelectRange(new[] { surface });
			}
		}

		public void BuildConstrainedDelaunay(bool select)
		{
			List<T3DVector> points = SelectedPoints();
			// Closed selected polylines are the bounds that trim the result. All selected
			// polylines, closed or open, are also used as breaklines below.
			List<PolylineClass> bounds = SelectedPolylines(true);
			if (points.Count < 3)
				return;
			// A closed polyline gets its first vertex appended so that its closing segment becomes
			// a breakline too.
			EVDelaunay d = ConformingDelaunay(points, SelectedPolylines().Select(l => l.IsClosed ? l.CoordsList.Concat(new[] { l.CoordsList[0] }).ToList() : l.CoordsList));
			// A triangle is kept when its centroid lies inside any bound. With no closed polyline
			// selected, every triangle stays.
			if (bounds.Count > 0)
				d = new EVDelaunay(d.Points, d.Triangles.Where(t => bounds.Any(b => EVGeometricAlgor.Is2DPtInside(b.CoordsList, Centroid(d, t), 1e-9))).ToList());
			UndoManager.BeginTransaction("Build constrained surface");
			SPSurfaceClass surface = AddSurface(d, null, "Surface " + (Surfaces.Count + 1));
			UndoManager.CommitTransaction();
			if (select)
			{
				SelectRange(new[] { surface });
			}
		}

		// A Delaunay surface in which each segment of the breaklines is a chain of triangle edges: a segment that is no edge is split at its middle until it is.
		private static EVDelaunay ConformingDelaunay(List<T3DVector> points, IEnumerable<List<T3DVector>> lines)
		{
			// Uses the same three-decimal rounding as SelectedPoints, so a breakline end and a
			// surface vertex at the same plan position get the same key.
			Func<T3DVector, Tuple<double, double>> key = p => Tuple.Create(Math.Round(p.X, 3), Math.Round(p.Y, 3));
			// Breakline pieces shorter than 1e-3 in plan are dropped.
			List<T3DVector[]> segments = lines.SelectMany(l => l.Zip(l.Skip(1), (a, b) => new[] { a, b })).Where(g => g[0].PlanDistance(g[1]) > 1e-3).ToList();
			var d = new EVDelaunay(points);
			// Splitting runs for at most 12 rounds. If segments are still missing after that, the
			// last triangulation is returned as it is.
			for (int round = 0; round < 12; round++)
			{
				// Maps each rounded plan position to the first vertex index with that key.
				Dictionary<Tuple<double, double>, int> index = d.Points.Select((p, i) => Tuple.Create(key(p), i)).GroupBy(t => t.Item1).ToDictionary(g => g.Key, g => g.First().Item2);
				// Each triangle edge is stored as a pair (lower index, higher index), so an edge's
				// direction doesn't matter in the lookup below.
				var edges = new HashSet<Tuple<int, int>>(d.Triangles.SelectMany(t => new[] { 0, 1, 2 }.Select(k => Tuple.Create(Math.Min(t[k], t[(k + 1) % 3]), Math.Max(t[k], t[(k + 1) % 3])))));
				// A segment is missing when either of its ends has no vertex, or when its two end
				// vertices share no edge.
				List<T3DVector[]> missing = segments.Where(g => !index.ContainsKey(key(g[0])) || !index.ContainsKey(key(g[1]))
					|| !edges.Contains(Tuple.Create(Math.Min(index[key(g[0])], index[key(g[1])]), Math.Max(index[key(g[0])], index[key(g[1])])))).ToList();
				if (missing.Count == 0)
					break;
				foreach (T3DVector[] g in missing)
				{
					// The midpoint is taken in 3D, so its Z is the mean of the ends. A segment of
					// plan length 8 that is still missing after every round ends as pieces of
					// 8/4096.
					T3DVector middle = T3DVector.Lerp(g[0], g[1], 0.5);
					segments.Remove(g);
					segments.Add(new[] { g[0], middle });
					segments.Add(new[] { middle, g[1] });
					// The midpoint is added to the caller's points list, which therefore grows,
					// and the next triangulation includes it.
					points.Add(middle);
				}
				d = new EVDelaunay(points);
			}
			return d;
		}

		public void BuildPointCloud()
		{
			List<T3DVector> points = SelectedPoints();
			if (points.Count == 0)
				return;
			UndoManager.BeginTransaction("Build point cloud");
			// An empty triangle list makes a surface of points only, so even one point is enough.
			AddSurface(new EVDelaunay(points, new List<int[]>()), null, "Point cloud");
			UndoManager.CommitTransaction();
		}

		private static T3DVector Centroid(EVDelaunay d, int[] t) => (d.Points[t[0]] + d.Points[t[1]] + d.Points[t[2]]) * (1.0 / 3.0);

		public void CreateNewSurfaceInsidePolygon(bool removeFromOld, ILayer newLayer, bool currentLayer)
		{
			EVSurfaceClass surface = SelectedSurface();
			// Only the first selected closed polyline is used. The surface is the first selected
			// one or, failing that, the project's first surface.
			PolylineClass polygon = SelectedPolylines(true).FirstOrDefault();
			if (surface == null || polygon == null)
				return;
			EVDelaunay d = surface.Delaunay;
			// Triangles are picked by their centroid, so a triangle straddling the boundary goes
			// wholly to one side.
			List<int[]> inside = d.Triangles.Where(t => EVGeometricAlgor.Is2DPtInside(polygon.CoordsList, Centroid(d, t), 1e-9)).ToList();
			UndoManager.BeginTransaction("Surface inside polygon");
			// The new surface gets a copy of every point, whether its triangles use it or not. It
			// keeps the old surface's layer unless newLayer is given and currentLayer is false. If
			// no centroid falls inside, it has points but no triangles.
			AddSurface(new EVDelaunay(d.Points.Select(p => p.Clone()).ToList(), inside), currentLayer || newLayer == null ? surface.Layer : newLayer, surface.Name + " (inside)");
			if (removeFromOld)
			{
				UndoManager.MarkForEditUndo(surface);
				// Except compares the int[] arrays by reference. This works because inside holds
				// the very arrays taken from d.Triangles, so the old surface keeps exactly the
				// other triangles.
				surface.Delaunay = new EVDelaunay(d.Points, d.Triangles.Except(inside).ToList());
			}
			UndoManager.CommitTransaction();
		}

		public void CreateSurfaceBenchLayoutPolyline()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null || surface.Delaunay.Points.Count < 3)
				return;
			UndoManager.BeginTransaction("Surface outline");
			// Builds a closed polyline through the convex hull of the surface's points. The points
			// are copied so the polyline shares no vectors with the surface.
			AddNew(new PolylineClass(PolylineClassType.Closed, SPGeometry.ConvexHull(surface.Delaunay.Points).Select(p => p.Clone()), LayerManager.LayerByID(LAYER_LINES)), LAYER_LINES);
			UndoManager.CommitTransaction();
		}

		public void CreateContours()
		{
			EVSurfaceClass surface = SelectedSurface();
			// A non-positive interval is refused, since the level loop below could never end with
			// it.
			if (surface == null || surface.Delaunay.Triangles.Count == 0 || ContourInterval <= 0)
				return;
			EVDelaunay d = surface.Delaunay;
			double min = d.Points.Min(p => p.Z), max = d.Points.Max(p => p.Z);
			UndoManager.BeginTransaction("Create contours");
			// Levels are the multiples of the interval between the lowest and highest Z. From 12.3
			// to 15.0 with interval 1, i runs from 13 to 15, giving levels 13, 14 and 15.
			for (int i = (int)Math.Ceiling(min / ContourInterval); i * ContourInterval <= max; i++)
			{
				double z = i * ContourInterval;
				foreach (List<T3DVector> line in JoinSegments(LevelSegments(d, p => p.Z - z)))
				{
					// Interpolated points only come close to the level, so Z is set to it exactly.
					line.ForEach(p => p.Z = z);
					AddNew(new PolylineClass(PolylineClassType.Open, line, LayerManager.LayerByID(LAYER_LINES)) { Name = "Contour " + z }, LAYER_LINES);
				}
			}
			UndoManager.CommitTransaction();
		}

		public void CreateLineSurfaceIntercept()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null)
				return;
			UndoManager.BeginTransaction("Line and surface intercepts");
			foreach (PolylineClass line in SelectedPolylines())
			{
				for (int i = 1; i < line.Count; i++)
				{
					T3DVector a = line.CoordsList[i - 1], b = line.CoordsList[i];
					// Each segment is sampled at least every 0.5 along its 3D length. A length of
					// 2.1 gives ceil(4.2) = 5 steps, so six samples 0.42 apart.
					int steps = Math.Max(1, (int)Math.Ceiling(a.MagnOfDifference(b) / 0.5));
					double? previous = null;
					T3DVector prevP = a;
					for (int s = 0; s <= steps; s++)
					{
						T3DVector p = T3DVector.Lerp(a, b, (double)s / steps);
						double? z = surface.Delaunay.ElevationAt(p.X, p.Y);
						// diff is the line's height above the surface. It is null where the sample
						// lies outside the surface, which also breaks any pending crossing.
						double? diff = z.HasValue ? p.Z - z.Value : (double?)null;
						// A crossing is a change of sign between two defined samples. A sample
						// lying exactly on the surface is found by the step that reaches it;
						// requiring a non-zero previous value keeps the next step from finding it
						// again.
						if (diff.HasValue && previous.HasValue && diff.Value * previous.Value <= 0 && previous.Value != 0)
						{
							// Linear fraction from the previous sample to the zero: previous 0.3
							// and diff -0.1 give f = 0.75.
							double f = previous.Value / (previous.Value - diff.Value);
							AddNew(new PointClass(T3DVector.Lerp(prevP, p, f), LayerManager.LayerByID(LAYER_POINTS)), LAYER_POINTS);
						}
						previous = diff;
						prevP = p;
					}
				}
			}
			UndoManager.CommitTransaction();
		}

		public void DrapeObjectOnSurface()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null)
				return;
			Change("Drape on surface", Selected().Where(e => !(e is EVSurfaceClass)), e =>
			{
				// The point list is copied first because points are changed while it is walked.
				foreach (T3DVector p in e.GetPoints().ToList())
				{
					double? z = surface.Delaunay.ElevationAt(p.X, p.Y);
					if (z.HasValue)
					{
						var hole = e as BaseHole;
						// Only a hole's collar is draped, and its toe moves by the same height, so
						// the hole keeps its length and direction. The toe shift must come before
						// the collar's Z is overwritten, because it uses the old collar Z.
						if (hole != null && p == hole.Coords)
							hole.Toe.Z += z.Value - p.Z;
						// Every point of other entities moves; a hole's other points stay where
						// they are.
						if (hole == null || p == hole.Coords)
							p.Z = z.Value;
					}
				}
			});
		}

		public void ProjectPolylineToSurface()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null)
				return;
			Change("Project line to surface", SelectedPolylines(), l =>
			{
				var dense = new List<T3DVector>();
				for (int i = 0; i < l.Count; i++)
				{
					if (i > 0)
					{
						T3DVector a = l.CoordsList[i - 1], b = l.CoordsList[i];
						// There is one step per plan unit, rounded up. A plan distance of 2.5
						// gives 3 steps, with new points at 1/3 and 2/3; a zero-length segment
						// adds none.
						int steps = (int)Math.Ceiling(a.PlanDistance(b));
						for (int s = 1; s < steps; s++)
							dense.Add(T3DVector.Lerp(a, b, (double)s / steps));
					}
					// Original vertices are cloned, so the vectors in the old list stay untouched.
					dense.Add(l.CoordsList[i].Clone());
				}
				foreach (T3DVector p in dense)
				{
					double? z = surface.Delaunay.ElevationAt(p.X, p.Y);
					if (z.HasValue)
						p.Z = z.Value;
				}
				l.CoordsList = dense;
			});
		}

		public void FindSurfaceMaximum() => SurfaceExtreme(true);

		public void FindSurfaceMinimum() => SurfaceExtreme(false);

		private void SurfaceExtreme(bool highest)
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null || surface.Delaunay.Points.Count == 0)
				return;
			// OrderBy is stable, so among points with equal Z the earliest in the surface's list
			// is chosen.
			T3DVector p = highest ? surface.Delaunay.Points.OrderByDescending(x => x.Z).First() : surface.Delaunay.Points.OrderBy(x => x.Z).First();
			UndoManager.BeginTransaction(highest ? "Surface maximum" : "Surface minimum");
			AddNew(new PointClass(p.Clone(), LayerManager.LayerByID(LAYER_POINTS)) { Name = highest ? "Max" : "Min" }, LAYER_POINTS);
			UndoManager.CommitTransaction();
		}

		public void FindIntersectionGradePegWithSurface()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null)
				return;
			Change("Grade pegs on surface", Selected<PointClass>(), p =>
			{
				double? z = surface.Delaunay.ElevationAt(p.Coords.X, p.Coords.Y);
				if (z.HasValue)
					p.Coords.Z = z.Value;
			});
		}

		/// <summary>
		/// Height is a's vertex Z minus b's elevation beneath it. Where a vertex lies outside b the
		/// height is null and LevelSegments skips that triangle, so only triangles of a lying
		/// wholly over b are cut.
		/// </summary>
		private static List<List<T3DVector>> IntersectionSegments(EVDelaunay a, EVDelaunay b) => LevelSegments(a, p => p.Z - b.ElevationAt(p.X, p.Y));

		// The pieces, one a triangle, of the line on a surface where the height above another (a level or a surface) is zero.
		private static List<List<T3DVector>> LevelSegments(EVDelaunay a, Func<T3DVector, double?> height)
		{
			var segments = new List<List<T3DVector>>();
			foreach (int[] t in a.Triangles)
			{
				T3DVector[] v = t.Select(i => a.Points[i]).ToArray();
				double?[] diff = v.Select(height).ToArray();
				if (diff.Any(d => !d.HasValue))
					continue;
				var cut = new List<T3DVector>();
				for (int k = 0; k < 3; k++)
				{
					double d0 = diff[k].Value, d1 = diff[(k + 1) % 3].Value;
					// Zero counts as non-negative, so an edge is cut only where one end is below
					// the level and the other is at or above it.
					if ((d0 < 0 && d1 >= 0) || (d0 >= 0 && d1 < 0))
						cut.Add(T3DVector.Lerp(v[k], v[(k + 1) % 3], d0 / (d0 - d1)));
				}
				// Only a piece with two distinct points is kept, so a triangle touched at a single
				// vertex gives none.
				if (cut.Count == 2 && cut[0].MagnOfDifference(cut[1]) > 1e-9)
					segments.Add(cut);
			}
			return segments;
		}

		/// <summary>
		/// Chains pieces into polylines. Each line starts from the first piece left and takes any
		/// piece with an end within 1e-6 of either of its own ends, appending or prepending the far
		/// end, until no piece fits. A closed loop ends with its first point repeated as the last.
		/// </summary>
		private static List<List<T3DVector>> JoinSegments(List<List<T3DVector>> segments)
		{
			var lines = new List<List<T3DVector>>();
			var left = new List<List<T3DVector>>(segments);
			while (left.Count > 0)
			{
				// Copies the first piece so the line can grow without changing the input list; the
				// point objects themselves are shared.
				List<T3DVector> line = left[0].ToList();
				left.RemoveAt(0);
				bool grown = true;
				while (grown)
				{
					grown = false;
					for (int i = 0; i < left.Count; i++)
					{
						List<T3DVector> s = left[i];
						if (s[0].MagnOfDifference(line[line.Count - 1]) < 1e-6)
							line.Add(s[1]);
						else if (s[1].MagnOfDifference(line[line.Count - 1]) < 1e-6)
							line.Add(s[0]);
						else if (s[1].MagnOfDifference(line[0]) < 1e-6)
							line.Insert(0, s[0]);
						else if (s[0].MagnOfDifference(line[0]) < 1e-6)
							line.Insert(0, s[1]);
						else
							continue;
						left.RemoveAt(i);
						grown = true;
						// The scan restarts after each attachment because left has just shrunk.
						break;
					}
				}
				lines.Add(line);
			}
			return lines;
		}

		private void AddIntersectionLines(string description, List<EVSurfaceClass> surfaces, bool join)
		{
			UndoManager.BeginTransaction(description);
			for (int i = 0; i < surfaces.Count; i++)
			{
				// Each pair is taken once, with j after i, so three surfaces give three pairs. The
				// pieces lie on surface i's triangles.
				for (int j = i + 1; j < surfaces.Count; j++)
				{
					List<List<T3DVector>> segments = IntersectionSegments(surfaces[i].Delaunay, surfaces[j].Delaunay);
					// Without joining, each piece becomes its own two-point polyline.
					foreach (List<T3DVector> line in join ? JoinSegments(segments) : segments)
					{
						AddNew(new PolylineClass(PolylineClassType.Open, line, LayerManager.LayerByID(LAYER_LINES)) { Name = "Intersection" }, LAYER_LINES);
					}
				}
			}
			UndoManager.CommitTransaction();
		}

		/// <summary>
		/// Surfaces without triangles, such as point clouds, are left out.
		/// </summary>
		public void FindInterceptMultipleSurfaces() => AddIntersectionLines("Intersection of surfaces", Selected<EVSurfaceClass>().Where(s => s.Delaunay.Triangles.Count > 0).ToList(), true);

		public void FindInterceptTwoSurfaces(bool join)
		{
			// Only the first two selected surfaces with triangles are used; with fewer than two,
			// nothing happens.
			List<EVSurfaceClass> surfaces = Selected<EVSurfaceClass>().Where(s => s.Delaunay.Triangles.Count > 0).Take(2).ToList();
			if (surfaces.Count == 2)
				AddIntersectionLines("Intersection of two surfaces", surfaces, join);
		}

		public void ClearIntercepts(bool design, bool all)
		{
			// With design set, holes having HasCosmosIntercepts are left untouched. Strata
			// surfaces are marked stale even when no hole changed.
			Change("Clear intercepts", TargetHoles(all).Where(h => !design || !h.HasCosmosIntercepts), h =>
			{
				h.Intercepts.Clear();
				h.HasCosmosIntercepts = false;
			});
			Invalidate(SPInvalidationSet.INVLD_STRATA_SURF);
		}

		public void CreateStrataSurfaces()
		{
			List<BaseHole> holes = Holes().Where(h => h.HasIntercepts()).ToList();
			// There is one horizon per intercept index, up to the largest intercept count on any
			// hole.
			int horizons = holes.Count == 0 ? 0 : holes.Max(h => h.Intercepts.Count);
			UndoManager.BeginTransaction("Strata surfaces");
			for (int i = 0; i < horizons; i++)
			{
				// A hole with n intercepts gives a point for horizons 0 to n-1. Holes with 2, 3
				// and 3 intercepts give three points for horizons 0 and 1 but only two for horizon
				// 2, which is then skipped.
				List<T3DVector> points = holes.Where(h => h.Intercepts.Count > i).Select(h => h.PointAtDepth(h.Intercepts[i])).ToList();
				if (points.Count >= 3)
				{
					string name = i < SPDefaultValues.HorizonNames.Count ? SPDefaultValues.HorizonNames[i] : "Horizon " + (i + 1);
					AddSurface(new EVDelaunay(points), LayerManager.LayerByID(LAYER_SURFACES), name);
				}
			}
			UndoManager.CommitTransaction();
			// Clears the stale flag that ClearIntercepts sets.
			LayerManager.DataState.Clear(SPInvalidationSet.INVLD_STRATA_SURF);
		}

		public void ExpandSurface()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null || surface.Delaunay.Points.Count < 3)
				return;
			List<T3DVector> hull = SPGeometry.ConvexHull(surface.Delaunay.Points);
			// Adds a ring 10.0 outside the convex hull. The triangulation is rebuilt from copies
			// of the old points plus the ring.
			List<T3DVector> ring = SPGeometry.Offset(hull, 10.0);
			ReplaceSurface(surface, new EVDelaunay(surface.Delaunay.Points.Select(p => p.Clone()).Concat(ring)), "Expand surface");
		}

		public void ExpandSurfaceToPolygon()
		{
			EVSurfaceClass surface = SelectedSurface();
			PolylineClass polygon = SelectedPolylines(true).FirstOrDefault();
			if (surface == null || polygon == null || surface.Delaunay.Points.Count == 0)
				return;
			// Each polygon vertex outside the surface is added with the Z of the surface point
			// nearest to it in plan. Vertices already over the surface are not added.
			List<T3DVector> added = polygon.CoordsList.Where(v => surface.Delaunay.ElevationAt(v.X, v.Y) == null).Select(v => new T3DVector(v.X, v.Y, surface.Delaunay.Points.OrderBy(p => p.PlanDistance(v)).First().Z)).ToList();
			ReplaceSurface(surface, new EVDelaunay(surface.Delaunay.Points.Select(p => p.Clone()).Concat(added)), "Expand surface to polygon");
		}

		public void ImproveSurfaceGeometry()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface != null && surface.Delaunay.Points.Count >= 3)
				ReplaceSurface(surface, new EVDelaunay(surface.Delaunay.Points.Select(p => p.Clone())), "Improve surface");
		}

		public void DecimateSurface()
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null || surface.Delaunay.Points.Count < 6)
				return;
			List<T3DVector> pts = surface.Delaunay.Points;
			double area = Math.Max(surface.Delaunay.PlanArea(), 1e-6);
			// The cell side is twice the mean spacing: a plan area of 10000 with 400 points gives
			// a spacing of 5 and cells of 10. The area floor keeps the cell above zero when
			// PlanArea is zero.
			double cell = 2.0 * Math.Sqrt(area / pts.Count);
			// The first point in each grid cell is kept and the rest of that cell is dropped.
			List<T3DVector> kept = pts.GroupBy(p => Tuple.Create(Math.Floor(p.X / cell), Math.Floor(p.Y / cell))).Select(g => g.First().Clone()).ToList();
			if (kept.Count >= 3)
				ReplaceSurface(surface, new EVDelaunay(kept), "Decimate surface");
		}

		public void SimplifySurface(bool select, bool smoothing)
		{
			EVSurfaceClass surface = SelectedSurface();
			if (surface == null || surface.Delaunay.Points.Count < 4)
				return;
			EVDelaunay d = surface.Delaunay;
			// Maps each vertex index to the indexes that share a triangle with it.
			var neighbours = new Dictionary<int, HashSet<int>>();
			foreach (int[] t in d.Triangles)
			{
				for (int k = 0; k < 3; k++)
				{
					HashSet<int> set;
					if (!neighbours.TryGetValue(t[k], out set))
						neighbours[t[k]] = set = new HashSet<int>();
					set.Add(t[(k + 1) % 3]);
					set.Add(t[(k + 2) % 3]);
				}
			}
			var hull = new HashSet<T3DVector>(SPGeometry.ConvexHull(d.Points));
			var kept = new List<T3DVector>();
			for (int i = 0; i < d.Points.Count; i++)
			{
				HashSet<int> n;
				// A vertex is flat when its neighbours' mean Z is within 0.1 of its own. A vertex
				// in no triangle is never flat, so it is kept.
				bool flat = neighbours.TryGetValue(i, out n) && n.Count > 0 && Math.Abs(n.Average(j => d.Points[j].Z) - d.Points[i].Z) < 0.1;
				// Hull points are kept even when flat, so the outline of the surface stays.
				if (!flat || hull.Contains(d.Points[i]))
				{
					T3DVector p = d.Points[i].Clone();
					if (smoothing && n != null && n.Count > 0)
						p.Z = (p.Z + n.Sum(j => d.Points[j].Z)) / (n.Count + 1);
					kept.Add(p);
				}
			}
			if (kept.Count >= 3)
			{
				ReplaceSurface(surface, new EVDelaunay(kept), "Simplify surface");
				if (select)
				{
					SelectRange(new[] { surface });
				}
			}
		}

		public bool Calculate3DPolygonArea(out double area)
		{
			List<PolylineClass> polygons = SelectedPolylines(true);
			// Sums the areas of all selected closed polylines. Returns false, with area 0, when
			// none is selected.
			area = polygons.Sum(p => EVGeometricAlgor.Area3D(p.CoordsList));
			return polygons.Count > 0;
		}
	}
}
