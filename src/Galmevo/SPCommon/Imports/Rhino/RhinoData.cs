// Rhino data: an XML file whose elements with X, Y and Z attributes are surveyed points (Name optional).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Imports.Rhino
{
	public class RhinoData
	{
		private RhinoData(string fileName, List<T3DVector> points)
		{
			FileName = fileName;
			Points = points;
		}

		public string FileName { get; }

		public List<T3DVector> Points { get; }

		// The file's points, or null when it is not XML or holds no point with three readable coordinates.
		public static RhinoData FromFile(string fileName)
		{
			XDocument doc;
			try
			{
				doc = XDocument.Load(fileName);
			}
			catch (System.Exception ex) when (ex is XmlException || ex is System.IO.IOException)
			{
				return null;
			}
			var points = new List<T3DVector>();
			foreach (XElement e in doc.Descendants())
			{
				double[] xyz = new[] { "X", "Y", "Z" }.Select(n => double.TryParse((string)e.Attribute(n), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.NaN).ToArray();
				if (e.Attribute("X") != null && xyz.Any(double.IsNaN))
					return null;
				if (e.Attribute("X") != null)
					points.Add(new T3DVector(xyz[0], xyz[1], xyz[2]));
			}
			return points.Count == 0 ? null : new RhinoData(fileName, points);
		}
	}
}
