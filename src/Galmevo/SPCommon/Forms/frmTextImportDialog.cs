/*
 * Both imports ask for a file first, then show this dialog with the first lines of the file as a
 * preview. The hole import hands the columns, delimiter and skipped-line count to HoleTextFile,
 * which reads the records and adds them to the project. The measure-while-drilling import keeps
 * the column text fixed and read-only. It parses the lines itself with the chosen delimiter and
 * skip count, then replaces each named hole's energy log in one undo transaction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // File > Import > Text: reads holes from delimited text in the columns named; holes whose ID is already used are moved, the others are added. The measure-while-drilling import reads "hole ID, depth, specific energy" lines into the holes' energy logs.
    public class frmTextImportDialog : SPDialogBase
    {
        private readonly TextBox _Columns;
        private readonly ComboBox _Delimiter;
        private readonly NumericUpDown _Skip;
        private readonly TextBox _Preview;

        public frmTextImportDialog(string fileName, string caption, string columns)
            : base(caption)
        {
            _Columns = AddTextBox("Columns", columns);
            AddText("Columns from: " + string.Join(", ", HoleTextFile.AllColumns));
            _Delimiter = AddChoice("Delimiter", HoleTextFile.DelimiterNames, PrefInteger("TextImport/Delimiter", 0));
            _Skip = AddNumber("Header lines to skip", PrefInteger("TextImport/Skip", 1), 0, 100, 0);
            _Preview = AddRow(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Width = 460, Height = 140 });
            // File.ReadLines reads lazily, so only ten lines are read for the preview. A file that
            // cannot be opened throws here, before the dialog is shown.
            _Preview.Text = string.Join(Environment.NewLine, File.ReadLines(fileName).Take(10));
        }

        private static string PickFile(IWin32Window owner)
        {
            using (OpenFileDialog open = new OpenFileDialog { Filter = "Text files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*" })
                return open.ShowDialog(owner) == DialogResult.OK ? open.FileName : null;
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            string fileName = PickFile(owner);
            if (fileName == null)
                return false;
            using (frmTextImportDialog dlg = new frmTextImportDialog(fileName, "Import text", PrefString("TextImport/Columns", HoleTextFile.DefaultColumns)))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                SavePref("TextImport/Columns", dlg._Columns.Text);
                SavePref("TextImport/Delimiter", dlg._Delimiter.SelectedIndex);
                SavePref("TextImport/Skip", (int)dlg._Skip.Value);
                int rejected;
                // Lines that HoleTextFile.Read cannot use are counted in rejected rather than
                // stopping the import.
                List<HoleTextFile.HoleRecord> records = HoleTextFile.Read(fileName, HoleTextFile.ParseColumns(dlg._Columns.Text), HoleTextFile.DelimiterOf(dlg._Delimiter.SelectedIndex), (int)dlg._Skip.Value, out rejected);
                // AddToProject is skipped when nothing was read, so a file with no usable lines
                // changes nothing.
                int count = records.Count == 0 ? 0 : HoleTextFile.AddToProject(project, records, null);
                MessageBox.Show(owner, string.Format(CultureInfo.CurrentCulture, "{0} holes imported, {1} lines rejected.", count, rejected), "Import text", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return count > 0;
            }
        }

        public static bool ExecuteMeasureWhileDrilling(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            string fileName = PickFile(owner);
            if (fileName == null)
                return false;
            // The column text here only describes the fixed layout: hole ID, depth and energy in
            // the first three fields. The parsing below never reads it.
            using (frmTextImportDialog dlg = new frmTextImportDialog(fileName, "Import measure while drilling", "ID,Depth,Energy"))
            {
                dlg._Columns.ReadOnly = true;
                if (!dlg.RunDialog(owner))
                    return false;
                // Unlike the hole import, this path saves no preferences.
                char delimiter = HoleTextFile.DelimiterOf(dlg._Delimiter.SelectedIndex);
                Dictionary<SPHole, List<Tuple<double, double>>> logs = new Dictionary<SPHole, List<Tuple<double, double>>>();
                int rejected = 0;
                foreach (string line in File.ReadLines(fileName).Skip((int)dlg._Skip.Value))
                {
                    if (string.IsNullOrWhiteSpace(line))
                        continue;
                    // A space delimiter splits on spaces and tabs and drops empty fields, so
                    // aligned columns work. Any other delimiter splits exactly and keeps empty
                    // fields.
                    string[] f = delimiter == ' ' ? line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : line.Split(delimiter);
                    double depth, energy;
                    // A line is rejected in four cases: it has fewer than three fields, it names
                    // no hole, the hole it names is not an SPHole, or its depth or energy does not
                    // parse.
                    SPHole hole = f.Length >= 3 ? project.FindHoleByID(f[0].Trim()) as SPHole : null;
                    // Numbers are parsed in the invariant culture, so the decimal separator is
                    // always a dot whatever the user's language.
                    if (hole == null || !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out depth) || !double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out energy))
                    {
                        rejected++;
                        continue;
                    }
                    // Samples are grouped per hole, in file order.
                    if (!logs.ContainsKey(hole))
                        logs[hole] = new List<Tuple<double, double>>();
                    logs[hole].Add(Tuple.Create(depth, energy));
                }
                // With no usable lines no transaction is opened and the project is not marked
                // modified.
                if (logs.Count > 0)
                {
                    project.UndoManager.BeginTransaction("Import measure while drilling");
                    foreach (KeyValuePair<SPHole, List<Tuple<double, double>>> log in logs)
                    {
                        project.UndoManager.MarkForEditUndo(log.Key);
                        log.Key.SpecificEnergy.Clear();
                        // Each hole's old log is replaced by its energies sorted by depth, and the
                        // depths themselves are not kept. For example, lines at depths 2.0 and 1.0
                        // with energies 30 and 20 give the log 20, 30. Holes not named in the file
                        // keep their log.
                        log.Key.SpecificEnergy.AddRange(log.Value.OrderBy(v => v.Item1).Select(v => v.Item2));
                    }
                    project.UndoManager.CommitTransaction();
                    project.SetModified();
                    project.RefreshViews();
                }
                MessageBox.Show(owner, string.Format(CultureInfo.CurrentCulture, "Energy logs read for {0} holes, {1} lines rejected.", logs.Count, rejected), dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return logs.Count > 0;
            }
        }
    }
}
