/*
 * Reads and writes Surpac string files and connects them to the import and export commands. Read
 * walks the records after the two header lines and groups consecutive points with the same string
 * number into segments, closing a segment at each record whose number is 0. The import dialog
 * turns each segment into a polyline or polygon inside one undo transaction. The export dialog
 * collects lines and hole collar–toe pairs into (string number, points, description) tuples. Write
 * emits those tuples with a zero record after each one and an END record at the close, using the
 * same Y-before-X field order that Read expects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Surpac string files (.str): a header line, an axis line, then records "string number, Y, X, Z, description"; a record with string number 0 ends a segment.
    public static class SurpacStringFile
    {
        /// <summary>
        /// Returns the segments in file order and fills stringNumbers in parallel with one number
        /// per segment, so index i of both lists refers to the same string. Records that do not
        /// parse are skipped silently, and a file holding only header lines gives two empty lists.
        /// </summary>
        public static List<List<T3DVector>> Read(string fileName, out List<int> stringNumbers)
        {
            List<List<T3DVector>> segments = new List<List<T3DVector>>();
            stringNumbers = new List<int>();
            List<T3DVector> current = null;
            int currentNumber = -1;
            // Skip(2) drops the header line and the axis line, which Write always puts first.
            foreach (string line in File.ReadLines(fileName).Skip(2))
            {
                string[] f = line.Split(',');
                int number;
                // Lines whose first field is not an integer, blank lines included, are ignored
                // without ending the open segment.
                if (f.Length < 1 || !int.TryParse(f[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    continue;
                // A zero record flushes the open segment. If nothing is open, as with two zero
                // records in a row, nothing is added.
                if (number == 0)
                {
                    if (current != null && current.Count > 0)
                    {
                        segments.Add(current);
                        stringNumbers.Add(currentNumber);
                    }
                    current = null;
                    continue;
                }
                double y, x, z;
                // Field 1 is Y and field 2 is X. A record with fewer than four fields or an
                // unreadable coordinate is dropped, and the segment carries on.
                if (f.Length < 4 || !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                    || !double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    || !double.TryParse(f[3], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
                    continue;
                // A change of string number with no zero record in between still starts a new
                // segment. For example, records numbered 1, 1, 2 give a two-point segment for
                // string 1 and a one-point segment for string 2.
                if (current == null || number != currentNumber)
                {
                    if (current != null && current.Count > 0)
                    {
                        segments.Add(current);
                        stringNumbers.Add(currentNumber);
                    }
                    current = new List<T3DVector>();
                    currentNumber = number;
                }
                // T3DVector takes x, y, z, so the file's Y, X order is swapped back here.
                current.Add(new T3DVector(x, y, z));
            }
            // Flushes the last segment when the file ends without a closing zero record.
            if (current != null && current.Count > 0)
            {
                segments.Add(current);
                stringNumbers.Add(currentNumber);
            }
            return segments;
        }

        /// <summary>
        /// Each tuple is (string number, points, description), and every point of a segment is
        /// written with the same number and description. The whole file is built in memory, then
        /// the target is overwritten in one call.
        /// </summary>
        public static void Write(string fileName, string title, IEnumerable<Tuple<int, List<T3DVector>, string>> segments)
        {
            StringBuilder sb = new StringBuilder();
            // The header holds the title (empty when null) and the current date in dd-MMM-yy form.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0},{1:dd-MMM-yy},,", title ?? "", DateTime.Now));
            // An axis line of zeros, which Read skips as its second header line.
            sb.AppendLine("0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000");
            foreach (Tuple<int, List<T3DVector>, string> segment in segments)
            {
                // Coordinates use three decimals in the invariant culture, so a decimal comma can
                // never be confused with the comma that separates fields.
                foreach (T3DVector p in segment.Item2)
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}, {1:0.000}, {2:0.000}, {3:0.000}, {4}", segment.Item1, p.Y, p.X, p.Z, segment.Item3));
                // The zero record ends this segment, so Read starts a new one even when the next
                // segment has the same number.
                sb.AppendLine("0, 0.000, 0.000, 0.000,");
            }
            // Read treats this END record as one more zero record.
            sb.AppendLine("0, 0.000, 0.000, 0.000, END");
            File.WriteAllText(fileName, sb.ToString());
        }
    }

    // File > Import > Surpac: reads the strings of a Surpac string file as lines (closed when the first and last points meet).
    public class frmSurpacImportDialog : SPDialogBase
    {
        /// <summary>
        /// When ticked, strings whose first and last points meet become polygons.
        /// </summary>
        private readonly CheckBox _Polygons;

        /// <summary>
        /// count is the number of segments read. OK is disabled when it is zero.
        /// </summary>
        public frmSurpacImportDialog(string fileName, int count)
            : base("Import Surpac strings")
        {
            AddText(count + " strings read from " + fileName + ".");
            _Polygons = AddCheck("Close strings whose ends meet", true);
            BtnOK.Text = "Import";
            BtnOK.Enabled = count > 0;
        }

        /// <summary>
        /// Picks a file, reads it, shows the count, and only then adds entities. Returns false on
        /// either cancel or on an empty file, and true after lines were added, setting forceRefresh
        /// for the caller.
        /// </summary>
        public static bool Execute(IWin32Window owner, SPBlast project, out bool forceRefresh)
        {
            forceRefresh = false;
            if (project == null)
                return false;
            string fileName;
            using (OpenFileDialog open = new OpenFileDialog { Filter = "Surpac string files (*.str)|*.str|All files (*.*)|*.*" })
            {
                if (open.ShowDialog(owner) != DialogResult.OK)
                    return false;
                fileName = open.FileName;
            }
            List<int> numbers;
            List<List<T3DVector>> segments = SurpacStringFile.Read(fileName, out numbers);
            // An empty file is reported here, and the dialog is never opened for it.
            if (segments.Count == 0)
            {
                MessageBox.Show(owner, "The file holds no strings: " + Path.GetFileName(fileName), "Import Surpac strings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            using (frmSurpacImportDialog dlg = new frmSurpacImportDialog(fileName, segments.Count))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                // All lines go into one transaction, so a single undo removes the whole import.
                project.UndoManager.BeginTransaction("Import Surpac strings");
                foreach (List<T3DVector> segment in segments)
                {
                    // A segment is closed only when the box is ticked, it has at least three
                    // points, and its ends lie within 1e-6 of each other. For example, four points
                    // whose last equals the first become a three-point polygon, while a two-point
                    // string stays a polyline.
                    bool closed = dlg._Polygons.Checked && segment.Count > 2 && segment[0].MagnOfDifference(segment[segment.Count - 1]) < 1e-6;
                    // The repeated closing point is dropped, because the polygon type joins its
                    // ends by itself.
                    List<T3DVector> points = closed ? segment.Take(segment.Count - 1).ToList() : segment;
                    // Every imported string goes onto the lines layer.
                    PolylineClass line = new PolylineClass(closed ? PolylineClassType.Polygon : PolylineClassType.Polyline, points, project.LayerManager.LayerByID(SPBaseBlast.LAYER_LINES));
                    project.AddEntity(line);
                    project.UndoManager.MarkForAddUndo(line);
                }
                project.UndoManager.CommitTransaction();
                project.SetModified();
                project.RefreshViews();
                forceRefresh = segments.Count > 0;
                return segments.Count > 0;
            }
        }
    }

    // File > Export > Surpac: writes the lines (string 1) and the holes (string 2, collar to toe) as a Surpac string file.
    public class frmExportSurpacDlg : SPDialogBase
    {
        private readonly CheckBox _Lines;
        private readonly CheckBox _Holes;
        private readonly CheckBox _SelectedOnly;

        public frmExportSurpacDlg()
            : base("Export Surpac strings")
        {
            _Lines = AddCheck("Lines and polygons (string 1)", true);
            _Holes = AddCheck("Holes, collar to toe (string 2)", true);
            _SelectedOnly = AddCheck("Selected items only", false);
        }

        /// <summary>
        /// Options are asked first, then the file name, and nothing is written if either is
        /// cancelled.
        /// </summary>
        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmExportSurpacDlg dlg = new frmExportSurpacDlg())
            {
                if (!dlg.RunDialog(owner))
                    return;
                using (SaveFileDialog save = new SaveFileDialog { Filter = "Surpac string files (*.str)|*.str", DefaultExt = "str" })
                {
                    if (save.ShowDialog(owner) != DialogResult.OK)
                        return;
                    // With "Selected items only" unticked, every entity passes this filter.
                    Func<BaseEntity, bool> take = e => !dlg._SelectedOnly.Checked || e.Selected;
                    List<Tuple<int, List<T3DVector>, string>> segments = new List<Tuple<int, List<T3DVector>, string>>();
                    if (dlg._Lines.Checked)
                    {
                        foreach (PolylineClass line in project.Entities().OfType<PolylineClass>().Where(take))
                        {
                            // ToList makes a new list, so appending the closing point below leaves
                            // the line's own coordinates alone.
                            List<T3DVector> points = line.CoordsList.ToList();
                            // A closed line repeats its first point at the end, which the import's
                            // closing test recognises, so a polygon comes back as a polygon.
                            if (line.IsClosed && points.Count > 0)
                                points.Add(points[0]);
                            segments.Add(Tuple.Create(1, points, line.Name ?? ""));
                        }
                    }
                    if (dlg._Holes.Checked)
                    {
                        foreach (BaseHole hole in project.Holes().Where(take))
                            segments.Add(Tuple.Create(2, new List<T3DVector> { hole.Coords, hole.Toe }, hole.HoleID));
                    }
                    // The file is still written when no segments were gathered; it then holds only
                    // the header lines and END.
                    SurpacStringFile.Write(save.FileName, project.FileHeader.Title, segments);
                    MessageBox.Show(owner, segments.Count + " strings written to " + save.FileName, dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}
