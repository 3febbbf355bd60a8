/*
 * Subclasses read a file and then call PreviewHoles or PreviewLogs. Each one adds a summary line
 * and a read-only grid, renames OK to Import, shows the dialog and returns whether the user
 * accepted. Both add fields to the dialog, so only one preview should run on each dialog instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // The frame of the file imports: shows what was read from the file (holes or logs) before it goes into the project.
    public class SPImportPreviewDlg : SPDialogBase
    {
        public SPImportPreviewDlg()
            : base("")
        {
        }

        public SPImportPreviewDlg(string caption)
            : base(caption)
        {
        }

        protected bool PreviewHoles(IWin32Window owner, string fileName, List<HoleTextFile.HoleRecord> holes)
        {
            AddText(string.Format(CultureInfo.CurrentCulture, "{0} holes read from {1}.", holes.Count, fileName));
            DataGridView grid = AddGrid(520, 220);
            grid.ReadOnly = true;
            foreach (string c in new[] { "Hole", "X", "Y", "Z", "Toe X", "Toe Y", "Toe Z" })
                grid.Columns.Add(c.Replace(" ", ""), c);
            // At most the first 1000 holes are listed, but the summary line counts all of them.
            foreach (HoleTextFile.HoleRecord r in holes.Take(1000))
                grid.Rows.Add(r.ID, F(r.Collar.X), F(r.Collar.Y), F(r.Collar.Z), F(r.Toe.X), F(r.Toe.Y), F(r.Toe.Z));
            BtnOK.Text = "Import";
            // Import stays disabled when the file gave no holes, so the dialog can then only be
            // cancelled.
            BtnOK.Enabled = holes.Count > 0;
            return RunDialog(owner);
        }

        protected bool PreviewLogs(IWin32Window owner, string fileName, Dictionary<string, List<Tuple<double, double>>> logs)
        {
            AddText(string.Format(CultureInfo.CurrentCulture, "Logs of {0} holes read from {1}.", logs.Count, fileName));
            DataGridView grid = AddGrid(420, 220);
            grid.ReadOnly = true;
            grid.Columns.Add("Hole", "Hole");
            grid.Columns.Add("Values", "Values");
            grid.Columns.Add("Depth", "Depth (m)");
            foreach (KeyValuePair<string, List<Tuple<double, double>>> log in logs)
                grid.Rows.Add(log.Key, log.Value.Count, log.Value.Count == 0 ? "" : F(log.Value.Min(v => v.Item1)) + " - " + F(log.Value.Max(v => v.Item1)));
            BtnOK.Text = "Import";
            BtnOK.Enabled = logs.Count > 0;
            return RunDialog(owner);
        }

        protected static string F(double value)
        {
            // Up to three decimals in the user's culture, for display only.
            return value.ToString("0.###", CultureInfo.CurrentCulture);
        }

        protected static string PickFile(IWin32Window owner, string filter)
        {
            using (OpenFileDialog open = new OpenFileDialog { Filter = filter })
                return open.ShowDialog(owner) == DialogResult.OK ? open.FileName : null;
        }
    }
}
