// Reading and writing AutoCAD DXF (ASCII) files: points, lines, polylines, circles, text and 3D faces.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Imports.DXF
{
	/// <summary>
	/// One parsed DXF entity: its type name, its layer (code 8, "0" when absent), its colour index
	/// (code 62, 256 when absent), every group code/value pair in file order and, for a POLYLINE
	/// only, the VERTEX entities that followed it.
	/// </summary>
	internal class DxfEntity
	{
		public string Type;
		public string Layer = "0";
		public int Color = 256;
		public readonly List<KeyValuePair<int, string>> Codes = new List<KeyValuePair<int, string>>();
		public readonly List<DxfEntity> Vertices = new List<DxfEntity>();

		/// <summary>
		/// Returns the first value of the code that parses as an invariant-culture number, or def
		/// when the code is missing or none of its values parse.
		/// </summary>
		public double D(int code, double def = 0.0)
		{
			foreach (KeyValuePair<int, string> c in Codes)
			{
				double v;
				if (c.Key == code && double.TryParse(c.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
					return v;
			}
			return def;
		}

		/// <summary>
		/// First raw string for the code, or null when the entity has no such code.
		/// </summary>
		public string S(int code) => Codes.Where(c => c.Key == code).Select(c => c.Value).FirstOrDefault();

		/// <summary>
		/// Parses every value of the code in order. Unlike D, it throws on a non-numeric value, but
		/// Parse already rejects non-numeric values for codes 10 to 59, and that range covers the
		/// 10 and 20 coordinates read through this method.
		/// </summary>
		public IEnumerable<double> All(int code) => Codes.Where(c => c.Key == code).Select(c => double.Parse(c.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture));
	}

	internal static class DxfParser
	{
		/// <summary>
		/// Reads the file as alternating group-code and value lines and builds a flat list of the
		/// entities found in ENTITIES sections. VERTEX entities are attached to the POLYLINE before
		/// them until SEQEND. All other sections, and any codes that belong to no entity, are
		/// dropped.
		/// </summary>
		public static List<DxfEntity> Parse(string fileName)
		{
			string[] lines = File.ReadAllLines(fileName);
			var result = new List<DxfEntity>();
			bool inEntities = false;
			DxfEntity current = null;
			DxfEntity polyline = null;
			for (int i = 0; i + 1 < lines.Length; i += 2)
			{
				int code;
				if (!int.TryParse(lines[i].Trim(), out code))
				{
					// A code line that is not an integer shifts the pairing by one line: i--
					// followed by the loop's i += 2 moves on to the next line and treats it as a
					// code.
					i--;
					continue;
				}
				string value = lines[i + 1].Trim();
				if (code == 0)
				{
					if (value == "SECTION")
					{
						// The section name is the value of the pair after SECTION, which sits two
						// lines further on, at index i + 3.
						inEntities = i + 3 < lines.Length && lines[i + 3].Trim() == "ENTITIES";
						continue;
					}
					if (value == "ENDSEC")
					{
						inEntities = false;
						// Clearing current makes the codes after a section end fall through the
						// current == null check, because they belong to no entity.
						current = null;
						continue;
					}
					if (!inEntities)
						continue;
					// A VERTEX seen with no open POLYLINE is not dropped; it falls through and
					// becomes a top-level entity of its own.
					if (value == "VERTEX" && polyline != null)
					{
						current = new DxfEntity { Type = value };
						polyline.Vertices.Add(current);
						continue;
					}
					if (value == "SEQEND")
					{
						polyline = null;
						current = null;
						continue;
					}
					current = new DxfEntity { Type = value };
					result.Add(current);
					// Any new entity other than POLYLINE closes an open polyline, so vertices are
					// collected only between a POLYLINE and the next non-VERTEX entity.
					polyline = value == "POLYLINE" ? current : null;
					continue;
				}
				if (current == null)
					continue;
				// Codes 10 to 59 must hold numbers. The message gives the value's 1-based line:
				// the value is at index i + 1, so its line number is i + 2.
				if (code >= 10 && code < 60 && !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double _))
					throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: \"{1}\" is not a number (group code {2}).", i + 2, value, code));
				if (code == 8)
					current.Layer = value;
				else if (code == 62)
					int.TryParse(value, out current.Color);
				// Layer and colour pairs are kept in Codes as well, so D and S still see every
				// pair.
				current.Codes.Add(new KeyValuePair<int, string>(code, value));
			}
			return result;
		}

		/// <summary>
		/// Maps colour indexes 1 to 7 to fixed colours. Every other index gives gray, including the
		/// 256 an entity gets when it has no code 62.
		/// </summary>
		public static Color AciColour(int aci)
		{
			switch (aci)
			{
				case 1: return Color.Red;
				case 2: return Color.Yellow;
				case 3: return Color.Green;
				case 4: return Color.Cyan;
				case 5: return Color.Blue;
				case 6: return Color.Magenta;
				case 7: return Color.Black;
				default: return Color.Gray;
			}
		}
	}

	public static class SPDxfReader
	{
		public delegate bool DxfPointFilter(T3DVector point);

		public static void ReadDXF(string fileName, IEntityOwner owner, out int importedEntityCount, out int entityCount, out int countWarnings) => ReadDXF(fileName, owner, true, false, null, out importedEntityCount, out entityCount, out countWarnings);

		/// <summary>
		/// The log is discarded and layer assignment is off in this entry point.
		/// </summary>
		public static void ReadDXF(string fileName, IEntityOwner owner, bool use3d, bool showLog, DxfPointFilter filter, out int importedEntityCount, out int entityCount, out int countWarnings)
		{
			string log;
			Read(fileName, owner, use3d, filter, false, out importedEntityCount, out entityCount, out countWarnings, out log);
		}

		/// <summary>
		/// Converts each parsed entity into a project entity and adds it to owner inside one undo
		/// transaction, when owner has an UndoManager. When layers is set and owner is an
		/// SPBaseBlast, each entity goes on a layer named like its DXF layer, and missing layers
		/// are created. entityCount counts every top-level entity read, including unsupported and
		/// filtered-out ones.
		/// </summary>
		internal static void Read(string fileName, IEntityOwner owner, bool use3d, DxfPointFilter filter, bool layers,
			out int importedEntityCount, out int entityCount, out int countWarnings, out string log)
		{
			List<DxfEntity> entities = DxfParser.Parse(fileName);
			var sb = new StringBuilder();
			var project = owner as SPBaseBlast;
			var layersByName = new Dictionary<string, ILayer>();
			importedEntityCount = 0;
			countWarnings = 0;
			entityCount = entities.Count;
			UndoManager undo = (owner as IUndoOwner)?.UndoManager;
			undo?.BeginTransaction("Import DXF");
			// Reads a point from codes baseCode, baseCode + 10 and baseCode + 20: a baseCode of 10
			// reads codes 10, 20 and 30, and 11 reads 11, 21 and 31. Without use3d, Z is 0, so
			// every LINE has equal end heights and never becomes a hole track.
			Func<DxfEntity, int, T3DVector> point = (e, baseCode) => new T3DVector(e.D(baseCode), e.D(baseCode + 10), use3d ? e.D(baseCode + 20) : 0.0);
			foreach (DxfEntity e in entities)
			{
				BaseEntity made = null;
				switch (e.Type)
				{
					case "POINT":
						T3DVector p = point(e, 10);
						// A POINT rejected by the filter is skipped silently, without a warning.
						if (filter == null || filter(p))
							made = new PointClass(p, null);
						break;
					case "LINE":
						// A line that goes down (a collar to its toe) is a hole track.
						made = new PolylineClass(point(e, 10).Z != point(e, 11).Z ? PolylineClassType.pctHoleTrack : PolylineClassType.Line, new[] { point(e, 10), point(e, 11) }, null);
						break;
					case "LWPOLYLINE":
						List<double> xs = e.All(10).ToList(), ys = e.All(20).ToList();
						double elevation = use3d ? e.D(38) : 0.0;
						// X and Y values are paired in order, and all vertices share the code 38
						// elevation. Filtered points are removed before the two-point minimum is
						// checked.
						List<T3DVector> lw = xs.Zip(ys, (x, y) => new T3DVector(x, y, elevation)).Where(v => filter == null || filter(v)).ToList();
						if (lw.Count > 1)
							made = new PolylineClass(((int)e.D(70) & 1) != 0 ? PolylineClassType.Closed : PolylineClassType.Open, lw, null);
						break;
					case "POLYLINE":
						List<T3DVector> pts = e.Vertices.Select(v => point(v, 10)).Where(v => filter == null || filter(v)).ToList();
						if (pts.Count > 1)
							made = new PolylineClass(((int)e.D(70) & 1) != 0 ? PolylineClassType.Closed : PolylineClassType.Open, pts, null);
						break;
					case "CIRCLE":
						made = new CircleClass(point(e, 10), e.D(40), null);
						break;
					case "TEXT":
					case "MTEXT":
						// Text gets a fixed direction and up vector. Missing text becomes empty,
						// and a missing height defaults to 1.0.
						made = new TextClass(point(e, 10), new T3DVector(1, 0, 0), new T3DVector(0, 0, 1), null) { Text = e.S(1) ?? "", Height = e.D(40, 1.0) };
						break;
					case "3DFACE":
						// Only the first three corners (codes 10 to 12) are read, so a
						// four-cornered face becomes one triangle.
						var face = new List<T3DVector> { point(e, 10), point(e, 11), point(e, 12) };
						made = new EVSurfaceClass { Delaunay = new EVDelaunay(face, new List<int[]> { new[] { 0, 1, 2 } }) };
						break;
					default:
						// Unsupported types count as warnings and are named in the log; entities
						// dropped by the filter or left with fewer than two points are not.
						countWarnings++;
						sb.AppendLine("Entity not read: " + e.Type);
						break;
				}
				if (made == null)
					continue;
				if (layers && project != null)
				{
					ILayer layer;
					if (!layersByName.TryGetValue(e.Layer, out layer))
					{
						// Layers are matched by exact name and cached in layersByName, so each DXF
						// layer is looked up or created only once per import.
						layer = project.LayerManager.Layers.FirstOrDefault(l => l.Name == e.Layer);
						if (layer == null)
						{
							// A new layer takes one more than the highest existing ID, and the
							// colour of the first entity seen on that layer.
							int id = project.LayerManager.Layers.Max(l => l.ID) + 1;
							layer = project.LayerManager.AddLayer(id, e.Layer, DxfParser.AciColour(e.Color));
						}
						layersByName[e.Layer] = layer;
					}
					made.Layer = layer;
				}
				owner.AddEntity(made, true);
				undo?.MarkForAddUndo(made);
				importedEntityCount++;
			}
			// All additions are committed as a single undo step, so one undo removes the whole
			// import.
			undo?.CommitTransaction();
			log = sb.ToString();
		}
	}

	public static class SPnetDxfReader
	{
		public static void ReadDXF(string fileName, IEntityOwner owner, bool use3d, bool showLog, SPDxfReader.DxfPointFilter filter,
			out int importedEntityCount, out int entityCount, out int countWarnings, out string log)
		{
			SPDxfReader.Read(fileName, owner, use3d, filter, true, out importedEntityCount, out entityCount, out countWarnings, out log);
			if (!showLog)
				log = "";
		}
	}
}

namespace Galmevo.SPCommon.Exports.DXF
{
	public static class SPDxfWriter
	{
		public enum DxfExportFormat
		{
			R12,
			R2000,
		}

		public enum SurfaceExportMode
		{
			Faces,
			Outline,
		}

		/// <summary>
		/// Writes an ASCII DXF with a header holding only the version, then an ENTITIES section
		/// with one block per supported entity. entityCount counts project entities, not DXF
		/// entities: a hole, written as a LINE plus a TEXT label, counts once. Unsupported entities
		/// are skipped and not counted.
		/// </summary>
		public static void WriteDXF(string fileName, List<BaseEntity> entities, DxfExportFormat format, SurfaceExportMode mode, out int entityCount, NorthPointClass northPoint)
		{
			var sb = new StringBuilder();
			// Each pair is the code line followed by the value line, both ending in CRLF,
			// formatted with the invariant culture so decimals always use a point.
			Action<int, object> w = (code, value) => sb.Append(code).Append("\r\n").Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append("\r\n");
			Action<int, T3DVector> pt = (code, p) =>
			{
				w(code, p.X);
				w(code + 10, p.Y);
				w(code + 20, p.Z);
			};
			int count = 0;
			w(0, "SECTION");
			w(2, "HEADER");
			w(9, "$ACADVER");
			w(1, format == DxfExportFormat.R2000 ? "AC1015" : "AC1009");
			w(0, "ENDSEC");
			w(0, "SECTION");
			w(2, "ENTITIES");
			// The north point is appended once, and only when it is given and not already in the
			// list.
			foreach (BaseEntity e in entities.Concat(northPoint != null && !entities.Contains(northPoint) ? new BaseEntity[] { northPoint } : new BaseEntity[0]))
			{
				string layer = e.Layer?.Name ?? "0";
				Action<string> start = type =>
				{
					w(0, type);
					w(8, layer);
				};
				// Holes are matched first and written as a LINE from collar to toe plus a TEXT at
				// the collar showing HoleID, with a fixed height of 0.5.
				if (e is BaseHole)
				{
					var h = (BaseHole)e;
					start("LINE");
					pt(10, h.Coords);
					pt(11, h.Toe);
					start("TEXT");
					pt(10, h.Coords);
					w(40, 0.5);
					w(1, h.HoleID);
				}
				else if (e is PointClass)
				{
					start("POINT");
					pt(10, ((PointClass)e).Coords);
				}
				else if (e is TextClass)
				{
					var t = (TextClass)e;
					start("TEXT");
					pt(10, t.Coords);
					w(40, t.Height);
					w(1, t.Text);
				}
				else if (e is CircleClass)
				{
					var c = (CircleClass)e;
					start("CIRCLE");
					pt(10, c.Centre);
					w(40, c.Radius);
				}
				else if (e is PolylineClass)
				{
					var p = (PolylineClass)e;
					start("POLYLINE");
					w(66, 1);
					// Bit 1 carries IsClosed, the same bit the reader tests on code 70.
					w(70, (p.IsClosed ? 1 : 0) | 8);
					foreach (T3DVector v in p.CoordsList)
					{
						start("VERTEX");
						pt(10, v);
						w(70, 32);
					}
					w(0, "SEQEND");
				}
				else if (e is EVSurfaceClass)
				{
					EVDelaunay d = ((EVSurfaceClass)e).Delaunay;
					if (mode == SurfaceExportMode.Faces)
					{
						foreach (int[] t in d.Triangles)
						{
							start("3DFACE");
							pt(10, d.Points[t[0]]);
							pt(11, d.Points[t[1]]);
							pt(12, d.Points[t[2]]);
							// The fourth corner repeats the third, so each four-corner record
							// describes a triangle.
							pt(13, d.Points[t[2]]);
						}
					}
					else
					{
						start("POLYLINE");
						w(66, 1);
						// 9 is 1 | 8, the same flags written above for a closed polyline, so the
						// outline is written closed.
						w(70, 9);
						// Outline mode writes only the convex hull of the surface points, so
						// concave edges are not kept.
						foreach (T3DVector v in SPGeometry.ConvexHull(d.Points))
						{
							start("VERTEX");
							pt(10, v);
							w(70, 32);
						}
						w(0, "SEQEND");
					}
				}
				else
					continue;
				count++;
			}
			w(0, "ENDSEC");
			w(0, "EOF");
			// The whole file is built in memory and written at once; File.WriteAllText replaces
			// any existing file.
			File.WriteAllText(fileName, sb.ToString());
			entityCount = count;
		}
	}
}
