/*
 * Reads hole positions and drilling logs from IREDES-style XML and writes a drill plan in the same
 * form. Element names are matched by local name, so any namespace is ignored, and numbers are
 * parsed and written in the invariant culture. ReadHoles produces the same HoleRecord values as
 * the text import, so the result can go through HoleTextFile.AddToProject. ReadLogs returns
 * depth-sorted value pairs keyed by hole name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // IREDES drill plans and logs as XML: each hole an element "Hole" with "HoleName", "StartPoint" and "EndPoint" (PointX, PointY, PointZ), and in logs "MWD" records with "Depth" and a measured value.
    public static class IredesFile
    {
        private static XElement Child(XElement e, string name)
        {
            // Matches a direct child only, ignoring namespace and case, and takes the first when
            // several match.
            return e.Elements().FirstOrDefault(c => string.Equals(c.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
        }

        private static double Number(XElement e, string name)
        {
            XElement c = e == null ? null : Child(e, name);
            double value;
            // NaN stands for a missing element, a missing child or text that isn't a number.
            return c != null && double.TryParse(c.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }

        private static T3DVector Point(XElement e)
        {
            if (e == null)
                return null;
            double x = Number(e, "PointX"), y = Number(e, "PointY"), z = Number(e, "PointZ");
            // A point needs X and Y; a missing Z becomes 0.
            return double.IsNaN(x) || double.IsNaN(y) ? null : new T3DVector(x, y, double.IsNaN(z) ? 0.0 : z);
        }

        public static List<HoleTextFile.HoleRecord> ReadHoles(string fileName)
        {
            XDocument doc = XDocument.Load(fileName);
            List<HoleTextFile.HoleRecord> holes = new List<HoleTextFile.HoleRecord>();
            // Hole elements are found at any depth, but unlike Child this match is case-sensitive.
            foreach (XElement hole in doc.Descendants().Where(d => d.Name.LocalName == "Hole"))
            {
                T3DVector start = Point(Child(hole, "StartPoint"));
                T3DVector end = Point(Child(hole, "EndPoint"));
                // Holes without a usable start and end point are dropped without notice.
                if (start == null || end == null)
                    continue;
                XElement name = Child(hole, "HoleName") ?? Child(hole, "HoleId");
                // The ID is null when neither name element exists, so AddToProject adds the hole
                // as new; Delay stays NaN.
                holes.Add(new HoleTextFile.HoleRecord { ID = name?.Value.Trim(), Collar = start, Toe = end, Diameter = Number(hole, "HoleDiameter") });
            }
            return holes;
        }

        public static Dictionary<string, List<Tuple<double, double>>> ReadLogs(string fileName)
        {
            XDocument doc = XDocument.Load(fileName);
            Dictionary<string, List<Tuple<double, double>>> logs = new Dictionary<string, List<Tuple<double, double>>>(StringComparer.OrdinalIgnoreCase);
            foreach (XElement hole in doc.Descendants().Where(d => d.Name.LocalName == "Hole"))
            {
                XElement name = Child(hole, "HoleName") ?? Child(hole, "HoleId");
                if (name == null)
                    continue;
                List<Tuple<double, double>> values = new List<Tuple<double, double>>();
                // A record is any element below the hole that has a direct Depth child, however
                // deeply it is nested.
                foreach (XElement record in hole.Descendants().Where(d => d.Elements().Any(c => c.Name.LocalName == "Depth")))
                {
                    double depth = Number(record, "Depth");
                    // The measured value is the first other child whose text parses as a number.
                    // Records without one, or without a numeric depth, are skipped.
                    XElement measured = record.Elements().FirstOrDefault(c => c.Name.LocalName != "Depth" && double.TryParse(c.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double _));
                    double value;
                    if (!double.IsNaN(depth) && measured != null && double.TryParse(measured.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        values.Add(Tuple.Create(depth, value));
                }
                if (values.Count > 0)
                    logs[name.Value.Trim()] = values.OrderBy(v => v.Item1).ToList();
            }
            return logs;
        }

        public static void WritePlan(string fileName, string planName, IEnumerable<BaseHole> holes)
        {
            Func<T3DVector, XElement[]> point = p => new[]
            {
                new XElement("PointX", p.X.ToString("0.###", CultureInfo.InvariantCulture)),
                new XElement("PointY", p.Y.ToString("0.###", CultureInfo.InvariantCulture)),
                new XElement("PointZ", p.Z.ToString("0.###", CultureInfo.InvariantCulture))
            };
            XDocument doc = new XDocument(new XElement("DrillPlan",
                new XElement("IRVersion", "V 1.0"),
                new XElement("PlanName", planName ?? ""),
                new XElement("DateTime", DateTime.Now.ToString("s", CultureInfo.InvariantCulture)),
                new XElement("Holes", holes.Select(h => new XElement("Hole",
                    new XElement("HoleName", h.HoleID),
                    new XElement("HoleDiameter", h.Diameter.ToString("0.#", CultureInfo.InvariantCulture)),
                    new XElement("StartPoint", point(h.Coords)),
                    new XElement("EndPoint", point(h.Toe)))))));
            doc.Save(fileName);
        }
    }
}
