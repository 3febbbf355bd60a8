// Reading Surpac string (.str) and DTM (.dtm) files, and DeviShot hole survey strings kept as Surpac strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Imports
{
	/// <summary>
	/// Turns comma-separated string files into point segments and adds them to a project as points,
	/// polylines or a triangulated surface.
	/// </summary>
	public class SPSurpacFiles
	{
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// Skips the first two lines as headers and reads each further line as string number, Y, X,
		/// Z; lines with fewer than four fields or unparsable numbers are ignored. A line with
		/// string number 0 closes the open segment, and one whose fifth field is END, in any case,
		/// also stops reading. A new segment opens only after such a closing line, so a change of
		/// string number alone does not split a segment; each segment keeps the number of its first
		/// point. Empty segments are never returned.
		/// </summary>
		public static List<Tuple<int, List<T3DVector>>> ReadSegments(string fileName)
		{
			var segments = new List<Tuple<int, List<T3DVector>>>();
			List<T3DVector> current = null;
			int currentString = 0;
			foreach (string line in File.ReadLines(fileName).Skip(2))
			{
				string[] f = line.Split(',');
				int str;
				// The fields come as Y then X, but the vector is built as (x, y, z).
				double y, x, z;
				if (f.Length < 4 || !int.TryParse(f[0].Trim(), out str)
					|| !double.TryParse(f[1], NumberStyles.Float, Inv, out y) || !double.TryParse(f[2], NumberStyles.Float, Inv, out x) || !double.TryParse(f[3], NumberStyles.Float, Inv, out z))
				{
					continue;
				}
				if (str == 0)
				{
					if (current != null && current.Count > 0)
						segments.Add(Tuple.Create(currentString, current));
					current = null;
					if (f.Length > 4 && f[4].Trim().Equals("END", StringComparison.OrdinalIgnoreCase))
						break;
					continue;
				}
				if (current == null)
				{
					current = new List<T3DVector>();
					currentString = str;
				}
				current.Add(new T3DVector(x, y, z));
			}
			// Keeps a last segment that had no closing line.
			if (current != null && current.Count > 0)
				segments.Add(Tuple.Create(currentString, current));
			return segments;
		}

		/// <summary>
		/// Reads every segment and adds them all inside one undo transaction; only I/O and access
		/// errors are caught, and they are reported through errorMsg.
		/// </summary>
		public bool ImportFile(string fileName, SPBaseBlast project, out string errorMsg)
		{
			try
			{
				List<Tuple<int, List<T3DVector>>> segments = ReadSegments(fileName);
				if (segments.Count == 0)
				{
					errorMsg = "The file holds no strings: " + Path.GetFileName(fileName);
					return false;
				}
				project.UndoManager.BeginTransaction("Import Surpac strings");
				foreach (Tuple<int, List<T3DVector>> s in segments)
				{
					List<T3DVector> pts = s.Item2;
					BaseEntity e;
					if (pts.Count == 1)
						e = new PointClass(pts[0], project.LayerManager.LayerByID(SPBaseBlast.LAYER_POINTS));
					else
					{
						// A string of more than three points whose last point lies within 1e-6 of
						// its first is closed, and the repeated end point is dropped: five points
						// ending where they start give a closed polyline of four. Two or three
						// points always stay open.
						bool closed = pts.Count > 3 && pts[0].MagnOfDifference(pts[pts.Count - 1]) < 1e-6;
						e = new PolylineClass(closed ? PolylineClassType.Closed : PolylineClassType.Open, closed ? pts.Take(pts.Count - 1) : pts, project.LayerManager.LayerByID(SPBaseBlast.LAYER_LINES))
						{
							Name = "String " + s.Item1,
						};
					}
					project.AddEntity(e, false);
					project.UndoManager.MarkForAddUndo(e);
				}
				project.UndoManager.CommitTransaction();
				errorMsg = "";
				return true;
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				errorMsg = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Triangle lines read id, a, b, c, where a, b and c are 1-based indexes into all points of
		/// the string file with the same name, taken in file order across segments. Lines with an
		/// index outside 1 to the point count are skipped. If no triangles remain, the points are
		/// triangulated instead, and ending with no triangles at all is an error.
		/// </summary>
		public bool ImportDTMFile(string fileName, SPBaseBlast project, out string errorMsg)
		{
			string strFile = Path.ChangeExtension(fileName, ".str");
			if (!File.Exists(strFile))
			{
				errorMsg = "The string file of the DTM is missing: " + Path.GetFileName(strFile);
				return false;
			}
			List<T3DVector> points = ReadSegments(strFile).SelectMany(s => s.Item2).ToList();
			var triangles = new List<int[]>();
			foreach (string line in File.ReadLines(fileName))
			{
				string[] f = line.Split(',');
				int id, a, b, c;
				if (f.Length >= 4 && int.TryParse(f[0].Trim(), out id) && int.TryParse(f[1].Trim(), out a) && int.TryParse(f[2].Trim(), out b) && int.TryParse(f[3].Trim(), out c)
					&& a >= 1 && b >= 1 && c >= 1 && a <= points.Count && b <= points.Count && c <= points.Count)
				{
					triangles.Add(new[] { a - 1, b - 1, c - 1 });
				}
			}
			EVDelaunay surface = triangles.Count > 0 ? new EVDelaunay(points, triangles) : new EVDelaunay(points);
			if (surface.Triangles.Count == 0)
			{
				errorMsg = "The DTM holds no triangles: " + Path.GetFileName(fileName);
				return false;
			}
			var entity = new SPSurfaceClass(project.LayerManager.LayerByID(SPBaseBlast.LAYER_SURFACES)) { Delaunay = surface, Name = Path.GetFileNameWithoutExtension(fileName), ActualData = true };
			project.UndoManager.BeginTransaction("Import Surpac DTM");
			project.AddEntity(entity, false);
			project.UndoManager.MarkForAddUndo(entity);
			project.UndoManager.CommitTransaction();
			errorMsg = "";
			return true;
		}

		/// <summary>
		/// Keeps segments of at least two points and returns true only when one or more are left.
		/// </summary>
		public static bool ImportDeviShotFile(string fileName, out List<List<T3DVector>> holeStrings, out string errorMessage)
		{
			try
			{
				holeStrings = ReadSegments(fileName).Select(s => s.Item2).Where(s => s.Count >= 2).ToList();
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				holeStrings = new List<List<T3DVector>>();
				errorMessage = ex.Message;
				return false;
			}
			errorMessage = holeStrings.Count == 0 ? "The file holds no hole strings: " + Path.GetFileName(fileName) : "";
			return holeStrings.Count > 0;
		}
	}
}
