// Writing the project to other programs' formats: KML (Google Earth), Leica set-out CSV, ELS hole lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Adapa.Utils;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Exports
{
	public static class SPLeicaExporter
	{
		/// <summary>
		/// Writes one comma-separated line per hole with no header: the ID, then X, Y and Z to
		/// three decimals with a dot separator whatever the user's culture. Returns the number of
		/// lines written.
		/// </summary>
		public static int ExportToCsv(string fileName, IEnumerable<SPHole> holes)
		{
			List<SPHole> list = holes.ToList();
			File.WriteAllLines(fileName, list.Select(h => string.Join(",", h.HoleID,
				h.Coords.X.ToString("0.000", CultureInfo.InvariantCulture), h.Coords.Y.ToString("0.000", CultureInfo.InvariantCulture), h.Coords.Z.ToString("0.000", CultureInfo.InvariantCulture))));
			return list.Count;
		}
	}

	public static class SPExportELSFile
	{
		public static void Export(string fileName, SPBaseBlast project, out int count)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			// The header comes first, so the hole count is the line count minus one.
			var lines = new List<string> { "ID,X,Y,Z,Length,Diameter,Angle,Bearing,ExplosiveKg" };
			foreach (BaseHole h in project.Holes())
			{
				lines.Add(string.Join(",", h.HoleID, h.Coords.X.ToString("0.000", inv), h.Coords.Y.ToString("0.000", inv), h.Coords.Z.ToString("0.000", inv),
					h.Length.ToString("0.00", inv), h.Diameter.ToString("0", inv), h.Angle.ToString("0.0", inv), h.Bearing.ToString("0.0", inv),
					h.Loading.ExplosiveMass(h.Diameter).ToString("0.0", inv)));
			}
			File.WriteAllLines(fileName, lines);
			count = lines.Count - 1;
		}
	}
}

namespace Galmevo.SPCommon.Exports.KML
{
	public static class KmlFiles
	{
		private static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";

		public static void Export(string fileName, SPBlast project, ItemSelection selection)
		{
			SPSpatialTransform t = project.SpatialTransform;
			// KML lists longitude before latitude, then height; the project's spatial transform
			// turns plan X and Y into latitude and longitude.
			Func<T3DVector, string> coord = p =>
			{
				double lat, lon;
				t.ToLatLon(p.X, p.Y, out lat, out lon);
				return string.Format(CultureInfo.InvariantCulture, "{0:0.0000000},{1:0.0000000},{2:0.00}", lon, lat, p.Z);
			};
			var folder = new XElement(Kml + "Folder", new XElement(Kml + "name", Path.GetFileNameWithoutExtension(project.FileName)));
			foreach (BaseEntity e in project.EntitiesOfType(selection))
			{
				if (e is BaseNode)
				{
					// A hole is named by its ID and a monitor point or survey station by its name;
					// any other node gets an empty name.
					folder.Add(Placemark(e is BaseHole ? ((BaseHole)e).HoleID : (e as SPMonitorPointClass)?.Name ?? (e as SPSurveyStationClass)?.Name ?? "",
						new XElement(Kml + "Point", new XElement(Kml + "coordinates", coord(((BaseNode)e).Coords)))));
				}
				else if (e is PointClass)
					folder.Add(Placemark(((PointClass)e).Name, new XElement(Kml + "Point", new XElement(Kml + "coordinates", coord(((PointClass)e).Coords)))));
				else if (e is PolylineClass)
				{
					var p = (PolylineClass)e;
					// A closed polyline repeats its first point at the end, so the line string
					// returns to its start; an empty one is written as it is.
					IEnumerable<T3DVector> pts = p.IsClosed && p.Count > 0 ? p.CoordsList.Concat(new[] { p.CoordsList[0] }) : p.CoordsList;
					folder.Add(Placemark(p.Name, new XElement(Kml + "LineString", new XElement(Kml + "coordinates", string.Join(" ", pts.Select(coord))))));
				}
			}
			var doc = new XDocument(new XElement(Kml + "kml", new XElement(Kml + "Document", folder)));
			// A .kmz name, in any letter case, gets the KML built in memory and stored as doc.kml
			// inside a zip; any other name gets plain KML.
			if (string.Equals(Path.GetExtension(fileName), ".kmz", StringComparison.OrdinalIgnoreCase))
			{
				using (var kml = new MemoryStream())
				{
					doc.Save(kml);
					WriteStoredZip(fileName, "doc.kml", kml.ToArray());
				}
			}
			else
				doc.Save(fileName);
		}

		/// <summary>
		/// Writes a zip archive with one uncompressed entry: the local header and data, one central
		/// directory entry, then the end record.
		/// </summary>
		private static void WriteStoredZip(string fileName, string entryName, byte[] data)
		{
			byte[] name = Encoding.ASCII.GetBytes(entryName);
			uint crc = Crc32.Compute(data);
			using (var w = new BinaryWriter(File.Create(fileName)))
			{
				// Fields shared by the local header and the central directory (stored, no time).
				Action common = () =>
				{
					w.Write((ushort)20);
					w.Write((ushort)0);
					w.Write((ushort)0);
					w.Write(0u);
					w.Write(crc);
					w.Write((uint)data.Length);
					w.Write((uint)data.Length);
					w.Write((ushort)name.Length);
					w.Write((ushort)0);
				};
				w.Write(0x04034b50u);
				common();
				w.Write(name);
				w.Write(data);
				// The offset of the central directory, which the end record must give.
				long central = w.BaseStream.Position;
				w.Write(0x02014b50u);
				w.Write((ushort)20);
				common();
				// The comment length, disk number and internal and external attributes are zero,
				// and the local header offset is 0 because the one entry starts the file.
				w.Write((ushort)0);
				w.Write((ushort)0);
				w.Write((ushort)0);
				w.Write(0u);
				w.Write(0u);
				w.Write(name);
				long end = w.BaseStream.Position;
				w.Write(0x06054b50u);
				w.Write((ushort)0);
				w.Write((ushort)0);
				// One entry on this disk and one in total, then the central directory's size (end
				// - central) and its offset.
				w.Write((ushort)1);
				w.Write((ushort)1);
				w.Write((uint)(end - central));
				w.Write((uint)central);
				w.Write((ushort)0);
			}
		}

		private static XElement Placemark(string name, XElement geometry) => new XElement(Kml + "Placemark", new XElement(Kml + "name", name ?? ""), geometry);
	}
}
