// Plane geometry used by the project's operations: hulls, clipping, offsetting.
using System.Collections.Generic;
using System.Linq;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public static class SPGeometry
	{
		/// <summary>
		/// Sorts the points by X then Y and sweeps them forward and then backward, each pass
		/// building one chain of the hull in the XY plane. Z is carried along but never compared,
		/// and fewer than three points come back sorted. For (0,0),(1,0),(0,1),(1,1),(0.5,0.5) the
		/// result is (0,0),(1,0),(1,1),(0,1), with the inner point popped in both passes.
		/// </summary>
		public static List<T3DVector> ConvexHull(IEnumerable<T3DVector> points)
		{
			List<T3DVector> pts = points.OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
			if (pts.Count < 3)
				return pts;
			var hull = new List<T3DVector>();
			for (int pass = 0; pass < 2; pass++)
			{
				int start = hull.Count;
				foreach (T3DVector p in pass == 0 ? pts : Enumerable.Reverse(pts))
				{
					// A cross product of zero or less is a right turn or a straight line, so
					// collinear points never stay. The start bound keeps the second pass from
					// popping points of the first chain.
					while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0)
						hull.RemoveAt(hull.Count - 1);
					hull.Add(p);
				}
				// The last point of each pass is where the other pass begins, so it is dropped
				// here to avoid listing it twice.
				hull.RemoveAt(hull.Count - 1);
			}
			return hull;
		}

		private static double Cross(T3DVector o, T3DVector a, T3DVector b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

		/// <summary>
		/// Splits a polyline into the pieces that lie inside the polygon. Each crossing with a
		/// polygon edge, taken in order along its segment, alternately opens and closes a piece,
		/// and inside vertices are copied into the open piece. A line from (-1,0.5) through
		/// (0.5,0.5) to (2,0.5) over the unit square gives the one piece (0,0.5),(0.5,0.5),(1,0.5).
		/// </summary>
		public static List<List<T3DVector>> ClipToPolygon(IList<T3DVector> line, IList<T3DVector> polygon)
		{
			var parts = new List<List<T3DVector>>();
			List<T3DVector> current = null;
			for (int i = 0; i < line.Count; i++)
			{
				T3DVector p = line[i];
				bool inside = EVGeometricAlgor.Is2DPtInside(polygon, p, 1e-9);
				if (i > 0)
				{
					T3DVector prev = line[i - 1];
					var crossings = new List<T3DVector>();
					// k trails j by one and wraps, so the edge from the last vertex back to the
					// first is tested too.
					for (int j = 0, k = polygon.Count - 1; j < polygon.Count; k = j++)
					{
						T3DVector x = EVGeometricAlgor.SegmentIntersection2D(prev, p, polygon[k], polygon[j]);
						if (x != null)
							crossings.Add(x);
					}
					foreach (T3DVector x in crossings.OrderBy(c => c.PlanDistance(prev)))
					{
						if (current == null)
						{
							current = new List<T3DVector> { x };
						}
						else
						{
							current.Add(x);
							parts.Add(current);
							current = null;
						}
					}
				}
				if (inside)
				{
					if (current == null)
						current = new List<T3DVector>();
					current.Add(p.Clone());
				}
			}
			if (current != null && current.Count > 1)
				parts.Add(current);
			// Pieces of a single point, such as a crossing that only touches a corner, are
			// dropped.
			return parts.Where(p => p.Count > 1).ToList();
		}

		/// <summary>
		/// Moves each vertex along the bisector of its two edge normals. Dividing by the cosine
		/// between bisector and normal keeps both edges at the given distance, so a right-angle
		/// corner moves distance × 1.414. Below a cosine of 0.2 the move is held to five times the
		/// distance, which keeps sharp spikes bounded.
		/// </summary>
		public static List<T3DVector> Offset(IList<T3DVector> polygon, double distance)
		{
			int n = polygon.Count;
			// The winding sets the sign of the normals, so both windings offset to the same side
			// for the same distance.
			double sign = EVGeometricAlgor.SignedArea2D(polygon) >= 0 ? 1.0 : -1.0;
			var result = new List<T3DVector>();
			for (int i = 0; i < n; i++)
			{
				T3DVector prev = polygon[(i + n - 1) % n];
				T3DVector p = polygon[i];
				T3DVector next = polygon[(i + 1) % n];
				T3DVector n1 = Normal(prev, p, sign);
				T3DVector n2 = Normal(p, next, sign);
				var bis = new T3DVector(n1.X + n2.X, n1.Y + n2.Y, 0).Normalised();
				double cos = bis.X * n1.X + bis.Y * n1.Y;
				double d = cos < 0.2 ? distance / 0.2 : distance / cos;
				result.Add(new T3DVector(p.X + bis.X * d, p.Y + bis.Y * d, p.Z));
			}
			return result;
		}

		private static T3DVector Normal(T3DVector a, T3DVector b, double sign)
		{
			var d = new T3DVector(b.X - a.X, b.Y - a.Y, 0).Normalised();
			return new T3DVector(d.Y * sign, -d.X * sign, 0);
		}
	}
}
