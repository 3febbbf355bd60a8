// Plane geometry and Delaunay surfaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galmevo.EVLibrary
{
	public static class EVGeometricAlgor
	{
		/// <summary>
		/// Even-odd ray cast in XY, ignoring Z. A point within tol of any edge counts as inside at
		/// once. Fewer than three vertices give false. The j = i++ step pairs each vertex with the
		/// one before it, so the last edge wraps round to the first vertex.
		/// </summary>
		public static bool Is2DPtInside(IList<T3DVector> polygon, T3DVector pt, double tol)
		{
			int n = polygon.Count;
			if (n < 3)
				return false;
			bool inside = false;
			for (int i = 0, j = n - 1; i < n; j = i++)
			{
				T3DVector a = polygon[i];
				T3DVector b = polygon[j];
				if (DistanceToSegment2D(pt, a, b) <= tol)
					return true;
				// The crossing term is reached only when the edge straddles the horizontal line
				// through pt, so b.Y − a.Y is never zero there.
				if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			return inside;
		}

		public static double DistanceToSegment(T3DVector p, T3DVector a, T3DVector b)
		{
			T3DVector ab = b - a;
			double len2 = ab.X * ab.X + ab.Y * ab.Y + ab.Z * ab.Z;
			// The projection parameter is clamped to 0..1, so points beyond either end measure to
			// that end. A zero-length segment measures to a.
			double t = len2 == 0.0 ? 0.0 : Math.Max(0.0, Math.Min(1.0, ((p.X - a.X) * ab.X + (p.Y - a.Y) * ab.Y + (p.Z - a.Z) * ab.Z) / len2));
			return p.MagnOfDifference(a + ab * t);
		}

		public static double DistanceToSegment2D(T3DVector p, T3DVector a, T3DVector b) => DistanceToSegment(new T3DVector(p.X, p.Y, 0), new T3DVector(a.X, a.Y, 0), new T3DVector(b.X, b.Y, 0));

		/// <summary>
		/// Shoelace formula: counter-clockwise polygons come out positive. The unit square
		/// (0,0),(1,0),(1,1),(0,1) gives +1.
		/// </summary>
		public static double SignedArea2D(IList<T3DVector> polygon)
		{
			double area = 0.0;
			for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
				area += (polygon[j].X * polygon[i].Y) - (polygon[i].X * polygon[j].Y);
			return area / 2.0;
		}

		/// <summary>
		/// Newell's normal. Half its magnitude is the area of a planar polygon in any orientation.
		/// </summary>
		public static double Area3D(IList<T3DVector> polygon)
		{
			double nx = 0, ny = 0, nz = 0;
			for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
			{
				nx += (polygon[j].Y - polygon[i].Y) * (polygon[j].Z + polygon[i].Z);
				ny += (polygon[j].Z - polygon[i].Z) * (polygon[j].X + polygon[i].X);
				nz += (polygon[j].X - polygon[i].X) * (polygon[j].Y + polygon[i].Y);
			}
			return Math.Sqrt(nx * nx + ny * ny + nz * nz) / 2.0;
		}

		/// <summary>
		/// Intersection in XY. Near-parallel segments (|den| &lt; 1e-12) give null. t runs along ab
		/// and u along cd. extendFirst drops the bounds on t only, so ab acts as an infinite line
		/// while cd stays bounded. Z is interpolated along ab.
		/// </summary>
		public static T3DVector SegmentIntersection2D(T3DVector a, T3DVector b, T3DVector c, T3DVector d, bool extendFirst = false)
		{
			double den = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
			if (Math.Abs(den) < 1e-12)
				return null;
			double t = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / den;
			double u = ((c.X - a.X) * (b.Y - a.Y) - (c.Y - a.Y) * (b.X - a.X)) / den;
			if ((!extendFirst && (t < 0 || t > 1)) || u < 0 || u > 1)
				return null;
			return T3DVector.Lerp(a, b, t);
		}
	}

	/// <summary>
	/// A triangulated surface: Points plus index triples into Points.
	/// </summary>
	public class EVDelaunay
	{
		public EVDelaunay()
		{
			Points = new List<T3DVector>();
			Triangles = new List<int[]>();
		}

		public EVDelaunay(List<T3DVector> points, List<int[]> triangles)
		{
			Points = points;
			Triangles = triangles;
		}

		public EVDelaunay(IEnumerable<T3DVector> points)
		{
			Points = points.ToList();
			// Triangulation uses X and Y only, and Z is kept for ElevationAt.
			Triangles = Triangulate(Points.Select(p => new[] { p.X, p.Y }).ToList());
		}

		public List<T3DVector> Points { get; protected set; }

		public List<int[]> Triangles { get; protected set; }

		/// <summary>
		/// Linear scan using barycentric weights. The −1e-9 slack lets points on shared edges hit,
		/// and the first containing triangle wins. Degenerate triangles are skipped, and a point
		/// outside every triangle gives null.
		/// </summary>
		public double? ElevationAt(double x, double y)
		{
			foreach (int[] t in Triangles)
			{
				T3DVector a = Points[t[0]], b = Points[t[1]], c = Points[t[2]];
				double den = (b.Y - c.Y) * (a.X - c.X) + (c.X - b.X) * (a.Y - c.Y);
				if (Math.Abs(den) < 1e-12)
					continue;
				double l1 = ((b.Y - c.Y) * (x - c.X) + (c.X - b.X) * (y - c.Y)) / den;
				double l2 = ((c.Y - a.Y) * (x - c.X) + (a.X - c.X) * (y - c.Y)) / den;
				double l3 = 1 - l1 - l2;
				if (l1 >= -1e-9 && l2 >= -1e-9 && l3 >= -1e-9)
					return l1 * a.Z + l2 * b.Z + l3 * c.Z;
			}
			return null;
		}

		public double PlanArea()
		{
			return Triangles.Sum(t => Math.Abs(EVGeometricAlgor.SignedArea2D(new[] { Points[t[0]], Points[t[1]], Points[t[2]] })));
		}

		/// <summary>
		/// Bowyer–Watson: start from one super-triangle far outside the data (20 × span + 1) and
		/// insert the points one at a time. Each insertion removes the triangles whose circumcircle
		/// holds the point and fans the hole's boundary edges to it. Triangles touching a super
		/// vertex (index ≥ n) are dropped at the end. Fewer than three points give no triangles.
		/// </summary>
		protected static List<int[]> Triangulate(List<double[]> pts)
		{
			var result = new List<int[]>();
			int n = pts.Count;
			if (n < 3)
				return result;
			double minX = pts.Min(p => p[0]), maxX = pts.Max(p => p[0]);
			double minY = pts.Min(p => p[1]), maxY = pts.Max(p => p[1]);
			double d = Math.Max(maxX - minX, maxY - minY) * 20 + 1;
			double mx = (minX + maxX) / 2, my = (minY + maxY) / 2;
			var all = new List<double[]>(pts)
			{
				new[] { mx - d, my - d },
				new[] { mx, my + d },
				new[] { mx + d, my - d },
			};
			var tris = new List<int[]> { new[] { n, n + 1, n + 2 } };
			for (int i = 0; i < n; i++)
			{
				double[] p = all[i];
				List<int[]> bad = tris.Where(t => InCircle(all[t[0]], all[t[1]], all[t[2]], p)).ToList();
				var edges = new List<int[]>();
				foreach (int[] t in bad)
				{
					for (int k = 0; k < 3; k++)
					{
						int a = t[k], b = t[(k + 1) % 3];
						// An edge shared with another removed triangle lies inside the hole, so
						// only unshared edges form the boundary.
						int shared = bad.Count(o => o != t && o.Contains(a) && o.Contains(b));
						if (shared == 0)
						{
							edges.Add(new[] { a, b });
						}
					}
				}
				tris.RemoveAll(t => bad.Contains(t));
				foreach (int[] e in edges)
				{
					tris.Add(new[] { e[0], e[1], i });
				}
			}
			foreach (int[] t in tris)
			{
				if (t.All(v => v < n))
					result.Add(t);
			}
			return result;
		}

		/// <summary>
		/// True when p lies strictly inside the circumcircle of abc. The determinant's sign flips
		/// with the winding of abc, so orient normalises it.
		/// </summary>
		private static bool InCircle(double[] a, double[] b, double[] c, double[] p)
		{
			double ax = a[0] - p[0], ay = a[1] - p[1];
			double bx = b[0] - p[0], by = b[1] - p[1];
			double cx = c[0] - p[0], cy = c[1] - p[1];
			double det = (ax * ax + ay * ay) * (bx * cy - cx * by)
				- (bx * bx + by * by) * (ax * cy - cx * ay)
				+ (cx * cx + cy * cy) * (ax * by - bx * ay);
			double orient = (b[0] - a[0]) * (c[1] - a[1]) - (b[1] - a[1]) * (c[0] - a[0]);
			return orient > 0 ? det > 0 : det < 0;
		}
	}

	public class EVRotatedDelaunay : EVDelaunay
	{
		/// <summary>
		/// Triangulates the points as seen from eye toward target. Each point is projected onto
		/// view-plane axes v (horizontal) and u (up). flipWinding swaps two vertices of every
		/// triangle to reverse its orientation.
		/// </summary>
		public EVRotatedDelaunay(List<T3DVector> points, T3DVector eye, T3DVector target, T3DVector up, bool flipWinding)
		{
			Points = points.ToList();
			T3DVector n = (eye - target).Normalised();
			double dot = up.X * n.X + up.Y * n.Y + up.Z * n.Z;
			// Removes the part of up lying along the view direction, so u is perpendicular to n.
			T3DVector u = (up - n * dot).Normalised();
			var v = new T3DVector(u.Y * n.Z - u.Z * n.Y, u.Z * n.X - u.X * n.Z, u.X * n.Y - u.Y * n.X);
			Triangles = Triangulate(Points.Select(p => new[] { p.X * v.X + p.Y * v.Y + p.Z * v.Z, p.X * u.X + p.Y * u.Y + p.Z * u.Z }).ToList());
			if (flipWinding)
			{
				Triangles = Triangles.Select(t => new[] { t[0], t[2], t[1] }).ToList();
			}
		}
	}
}
