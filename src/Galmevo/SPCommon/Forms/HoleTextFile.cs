/*
 * Exports holes to delimited text and imports them back into a project. Write turns each hole into
 * one line of the named columns. Read parses lines into HoleRecord values, working out the toe
 * from length, angle and bearing when no toe coordinates are given. AddToProject then updates
 * holes whose ID already exists and adds the rest from a template, all in one undo step, while
 * ParseColumns, DelimiterOf and DelimiterNames turn user choices into the column list and
 * delimiter that both directions use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Delimited text of holes, one hole a line, in the columns the user names (ID, X, Y, Z, ToeX, ToeY, ToeZ, Length, Angle, Bearing, Diameter, Delay). Numbers use the invariant culture.
    public static class HoleTextFile
    {
        public static readonly string[] AllColumns = { "ID", "X", "Y", "Z", "ToeX", "ToeY", "ToeZ", "Length", "Angle", "Bearing", "Diameter", "Delay" };
        public const string DefaultColumns = "ID,X,Y,Z,Length,Angle,Bearing,Diameter";

        public static string[] ParseColumns(string columns)
        {
            // Null text means the default columns, and names may be split by commas, semicolons or
            // spaces. Known names are given their canonical case so that the case-sensitive switch
            // in Value matches them: "x; toez" gives X, ToeZ. Unknown names are kept as typed.
            return (columns ?? DefaultColumns).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => AllColumns.FirstOrDefault(a => string.Equals(a, c.Trim(), StringComparison.OrdinalIgnoreCase)) ?? c.Trim()).ToArray();
        }

        private static string Value(BaseHole hole, string column)
        {
            switch (column)
            {
                case "ID": return hole.HoleID;
                case "X": return N(hole.Coords.X);
                case "Y": return N(hole.Coords.Y);
                case "Z": return N(hole.Coords.Z);
                case "ToeX": return N(hole.Toe.X);
                case "ToeY": return N(hole.Toe.Y);
                case "ToeZ": return N(hole.Toe.Z);
                case "Length": return N(hole.Length);
                case "Angle": return N(hole.Angle);
                case "Bearing": return N(hole.Bearing);
                case "Diameter": return N(hole.Diameter);
                case "Delay": return N(hole.FiringTime);
                // Unknown column names write an empty field, so each line keeps its column count.
                default: return "";
            }
        }

        private static string N(double value)
        {
            // Writes at most three decimals and no trailing zeros: 12.34567 gives "12.346" and 5.0
            // gives "5".
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public static int Write(string fileName, IEnumerable<BaseHole> holes, string[] columns, char delimiter, bool header)
        {
            StringBuilder sb = new StringBuilder();
            if (header)
                sb.AppendLine(string.Join(delimiter.ToString(), columns));
            int count = 0;
            foreach (BaseHole hole in holes)
            {
                sb.AppendLine(string.Join(delimiter.ToString(), columns.Select(c => Value(hole, c))));
                count++;
            }
            // The whole text is built in memory and written in one go, replacing any existing
            // file.
            File.WriteAllText(fileName, sb.ToString());
            // The count is the number of holes written, not counting the header.
            return count;
        }

        public class HoleRecord
        {
            public string ID;
            public T3DVector Collar;
            public T3DVector Toe;
            public double Diameter = double.NaN;
            public double Delay = double.NaN;
        }

        public static List<HoleRecord> Read(string fileName, string[] columns, char delimiter, int skipLines, out int rejected)
        {
            List<HoleRecord> records = new List<HoleRecord>();
            rejected = 0;
            // skipLines counts raw lines, blank ones included. Blank lines after them are passed
            // over without being counted as rejected.
            foreach (string line in File.ReadLines(fileName).Skip(skipLines))
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;
                // A space delimiter treats any run of spaces and tabs as one separator. Other
                // delimiters split exactly, so empty fields keep later columns in place.
                string[] fields = delimiter == ' ' ? line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : line.Split(delimiter);
                Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // Extra fields are ignored, missing trailing fields leave their columns absent,
                // and surrounding quotes are stripped.
                for (int i = 0; i < columns.Length && i < fields.Length; i++)
                    values[columns[i]] = fields[i].Trim().Trim('"');
                double x, y, z;
                // Only X and Y are required; a line without both is counted in rejected.
                if (!TryGet(values, "X", out x) || !TryGet(values, "Y", out y))
                {
                    rejected++;
                    continue;
                }
                if (!TryGet(values, "Z", out z))
                    z = 0.0;
                HoleRecord r = new HoleRecord { Collar = new T3DVector(x, y, z) };
                string id;
                r.ID = values.TryGetValue("ID", out id) ? id : null;
                double tx, ty, tz, length, angle, bearing;
                // Toe coordinates are used only when all three parse; otherwise the toe is derived
                // from the collar.
                if (TryGet(values, "ToeX", out tx) && TryGet(values, "ToeY", out ty) && TryGet(values, "ToeZ", out tz))
                {
                    r.Toe = new T3DVector(tx, ty, tz);
                }
                else
                {
                    if (!TryGet(values, "Length", out length))
                        length = 10.0;
                    if (!TryGet(values, "Angle", out angle))
                        angle = 0.0;
                    if (!TryGet(values, "Bearing", out bearing))
                        bearing = 0.0;
                    double a = angle * Math.PI / 180.0, b = bearing * Math.PI / 180.0;
                    // Angle is measured from vertical and bearing clockwise from +Y, with defaults
                    // of 10, 0 and 0, so a line with no length, angle or bearing gives a vertical
                    // hole of length 10. With collar (0, 0, 100), length 10, angle 30 and bearing
                    // 90, the toe is (5, 0, 91.34).
                    r.Toe = new T3DVector(x + length * Math.Sin(a) * Math.Sin(b), y + length * Math.Sin(a) * Math.Cos(b), z - length * Math.Cos(a));
                }
                // When the column is absent these stay NaN, which AddToProject reads as "leave
                // unchanged".
                TryGet(values, "Diameter", out r.Diameter);
                TryGet(values, "Delay", out r.Delay);
                records.Add(r);
            }
            return records;
        }

        private static bool TryGet(Dictionary<string, string> values, string column, out double value)
        {
            value = double.NaN;
            string text;
            return values.TryGetValue(column, out text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public static int AddToProject(SPBlast project, List<HoleRecord> records, SPHole template)
        {
            project.UndoManager.BeginTransaction("Import holes");
            int count = 0;
            foreach (HoleRecord r in records)
            {
                // A record without an ID always adds a new hole; a record with an ID updates an
                // existing hole of that ID instead.
                BaseHole existing = string.IsNullOrEmpty(r.ID) ? null : project.FindHoleByID(r.ID);
                BaseHole hole;
                if (existing != null)
                {
                    // The hole is marked before its fields change so that undo can restore the old
                    // collar and toe.
                    project.UndoManager.MarkForEditUndo(existing);
                    existing.Coords = r.Collar;
                    existing.Toe = r.Toe;
                    hole = existing;
                }
                else
                {
                    // New holes take their other properties from the template and a fresh GUID;
                    // the template's ID is replaced only when the record has one.
                    hole = SPHole.AddHole(project, r.Collar, r.Toe, template, Guid.NewGuid());
                    if (!string.IsNullOrEmpty(r.ID))
                        hole.HoleID = r.ID;
                }
                if (!double.IsNaN(r.Diameter))
                    hole.Diameter = r.Diameter;
                if (!double.IsNaN(r.Delay))
                    hole.FiringTime = r.Delay;
                hole.InvalidateDisplay();
                count++;
            }
            // The transaction is committed once for the whole batch, so a single undo reverts the
            // entire import.
            project.UndoManager.CommitTransaction();
            project.SetModified();
            project.RefreshViews();
            // Every record counts, whether it updated a hole or added one.
            return count;
        }

        public static char DelimiterOf(int index)
        {
            switch (index)
            {
                case 1: return '\t';
                case 2: return ';';
                case 3: return ' ';
                // Indexes match the order of DelimiterNames; any other value, including −1, gives
                // a comma.
                default: return ',';
            }
        }

        public static readonly object[] DelimiterNames = { "Comma", "Tab", "Semicolon", "Space" };
    }
}
