// Interpolating a polygon between two polygons at different levels (e.g. the bench between crest and toe).
using System.Collections.Generic;
using System.Linq;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Stores polygons keyed by level, each resampled to the same number of points, in the same
	/// winding and from a comparable start, so any two can be blended point by point.
	/// </summary>
	public class PolygonSliceInterpolate
	{
		private const int SAMPLES = 72;
		private readonly SortedList<double, List<T3DVector>> _Slices = new SortedList<double, List<T3DVector>>();

		/// <summary>
		/// A second polygon at an existing level replaces the first.
		/// </summary>
		public void AddPolygonSlice(double level, List<T3DVector> polygon) => _Slices[level] = Resample(polygon, SAMPLES);

		public List<T3DVector> GetInterpolatedSlice(double level)
		{
			if (_Slices.Count == 0)
				return new List<T3DVector>();
			if (_Slices.Count == 1)
				return _Slices.Values[0].Select(p => new T3DVector(p.X, p.Y, level)).ToList();
			// Finds the first stored level at or above the requested one, capped at the last pair.
			// Levels outside the stored range get t below 0 or above 1, so the nearest pair is
			// extended linearly.
			int upper = 1;
			while (upper < _Slices.Count - 1 && _Slices.Keys[upper] < level)
				upper++;
			double l0 = _Slices.Keys[upper - 1], l1 = _Slices.Keys[upper];
			double t = l1 == l0 ? 0.0 : (level - l0) / (l1 - l0);
			List<T3DVector> a = _Slices.Values[upper - 1], b = _Slices.Values[upper];
			return a.Select((p, i) => new T3DVector(p.X + (b[i].X - p.X) * t, p.Y + (b[i].Y - p.Y) * t, level)).ToList();
		}

		private static List<T3DVector> Resample(List<T3DVector> polygon, int count)
		{
			List<T3DVector> pts = polygon.ToList();
			// Reverses the points when the signed area is negative, so all slices share one
			// winding.
			if (EVGeometricAlgor.SignedArea2D(pts) < 0)
				pts.Reverse();
			// Starts at the vertex with the smallest X + Y, so the samples of different slices
			// line up.
			int start = pts.IndexOf(pts.OrderBy(p => p.X + p.Y).First());
			pts = pts.Skip(start).Concat(pts.Take(start)).ToList();
			pts.Add(pts[0]);
			double total = 0.0;
			var cumulative = new List<double> { 0.0 };
			for (int i = 1; i < pts.Count; i++)
			{
				total += pts[i].PlanDistance(pts[i - 1]);
				cumulative.Add(total);
			}
			var result = new List<T3DVector>();
			int seg = 1;
			for (int k = 0; k < count; k++)
			{
				// Samples at even steps of plan length: a 144 m outline with 72 samples gives one
				// sample every 2 m. A zero-length segment uses its start point.
				double d = total * k / count;
				while (seg < pts.Count - 1 && cumulative[seg] < d)
					seg++;
				double len = cumulative[seg] - cumulative[seg - 1];
				result.Add(T3DVector.Lerp(pts[seg - 1], pts[seg], len == 0 ? 0 : (d - cumulative[seg - 1]) / len));
			}
			return result;
		}
	}
}
