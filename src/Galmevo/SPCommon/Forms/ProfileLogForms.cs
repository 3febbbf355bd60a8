/*
 * Reads a depth log from a LAS file and provides two dialogs over the profile (gamma) logs kept on
 * SPHole objects. LasLogFile.Read returns the hole name with depth-sorted value pairs. The clear
 * dialog empties the logs of many holes inside one undo transaction, while the single-hole dialog
 * replaces one log's values directly and reports through its DialogResult whether anything
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // LAS log files: the hole is named by the WELL line of the ~W section, and the ~A section holds "depth value" rows (the first curve after depth).
    public static class LasLogFile
    {
        public static Tuple<string, List<Tuple<double, double>>> Read(string fileName)
        {
            // Without a non-empty WELL line, the hole is named after the file.
            string well = Path.GetFileNameWithoutExtension(fileName);
            string section = "";
            double nullValue = -999.25;
            List<Tuple<double, double>> values = new List<Tuple<double, double>>();
            foreach (string raw in File.ReadLines(fileName))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;
                if (line.StartsWith("~", StringComparison.Ordinal))
                {
                    // Only the letter after the tilde matters, so "~W" and "~Well Information"
                    // both select the W section.
                    section = line.Length > 1 ? line.Substring(1, 1).ToUpperInvariant() : "";
                    continue;
                }
                if (section == "W")
                {
                    string mnemonic = line.Split('.')[0].Trim().ToUpperInvariant();
                    int colon = line.IndexOf(':');
                    int dot = line.IndexOf('.');
                    // The data is the text between the first dot and the colon; units, if any,
                    // come straight after the dot and end at the first space. For "NULL.  -999 :
                    // null value" the data is "-999", which has no space, so the value is -999.
                    string data = dot >= 0 ? (colon > dot ? line.Substring(dot + 1, colon - dot - 1) : line.Substring(dot + 1)).Trim() : "";
                    int space = data.IndexOf(' ');
                    string value = space >= 0 ? data.Substring(space + 1).Trim() : data;
                    if (mnemonic == "WELL" && value.Length > 0)
                        well = value;
                    else if (mnemonic == "NULL")
                        double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out nullValue);
                }
                else if (section == "A")
                {
                    // Fields may be split by spaces, tabs or commas. Only the first two are read,
                    // and rows whose value equals the null marker are skipped.
                    string[] f = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    double depth, v;
                    if (f.Length >= 2 && double.TryParse(f[0], NumberStyles.Float, CultureInfo.InvariantCulture, out depth)
                        && double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v) && v != nullValue)
                        values.Add(Tuple.Create(depth, v));
                }
            }
            // Rows are sorted by depth whatever order the file lists them in.
            return Tuple.Create(well, values.OrderBy(t => t.Item1).ToList());
        }
    }

    // Tools > Holes > Clear profile logs: removes the profile (gamma) logs of all or the selected holes, as one undoable step.
    public class frmClearProfileLogsDlg : SPDialogBase
    {
        private readonly SPBlast _Project;
        private readonly CheckBox _SelectedOnly;

        public frmClearProfileLogsDlg(SPBlast project)
            : base("Clear profile logs")
        {
            _Project = project;
            AddText("Removes the profile logs of the holes.");
            // The box starts ticked when any hole is selected.
            _SelectedOnly = AddCheck("Selected holes only", project != null && project.Holes().Any(h => h.Selected));
            BtnOK.Text = "Clear";
            // DialogResult.None keeps the button from closing the form by itself, so Clear does
            // the work and then closes it.
            BtnOK.DialogResult = DialogResult.None;
            BtnOK.Click += (s, e) => Clear();
        }

        private void Clear()
        {
            // Only SPHole objects that already have values are touched, so undo records nothing
            // for empty logs.
            List<SPHole> holes = _Project.Holes().OfType<SPHole>().Where(h => h.SPGammaLog.Count > 0 && (!_SelectedOnly.Checked || h.Selected)).ToList();
            if (holes.Count > 0)
            {
                _Project.UndoManager.BeginTransaction("Clear profile logs");
                foreach (SPHole hole in holes)
                {
                    // Each hole is marked before its log is cleared so that one undo restores
                    // every log.
                    _Project.UndoManager.MarkForEditUndo(hole);
                    hole.SPGammaLog.Clear();
                }
                _Project.UndoManager.CommitTransaction();
                _Project.SetModified();
                _Project.RefreshViews();
            }
            // The form closes even when there was nothing to clear.
            Close();
        }
    }

    // Tools > Holes > Profile logging: the profile (gamma) log of one hole, editable as one value a line.
    public class frmGammaLogDlg : SPDialogBase
    {
        private readonly TextBox _Values;

        public frmGammaLogDlg(SPHole hole)
            : base("Profile log of hole " + hole.HoleID)
        {
            AddText("One value a line, from the collar down.");
            _Values = AddRow(new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Width = 260, Height = 260 });
            // Values are shown in the current culture, the same culture Execute uses to parse them
            // back.
            _Values.Text = string.Join(Environment.NewLine, hole.SPGammaLog.Select(v => v.ToString(CultureInfo.CurrentCulture)));
        }

        public static DialogResult Execute(IWin32Window owner, SPBlast project, BaseHole hole, bool editable)
        {
            SPHole spHole = hole as SPHole;
            // Only an SPHole can be shown; any other hole returns Cancel without a dialog.
            if (spHole == null)
                return DialogResult.Cancel;
            using (frmGammaLogDlg dlg = new frmGammaLogDlg(spHole))
            {
                dlg._Values.ReadOnly = !editable;
                // A read-only view, or a dialog that isn't confirmed, returns Cancel with the log
                // unchanged.
                if (!dlg.RunDialog(owner) || !editable)
                    return DialogResult.Cancel;
                List<double> values = new List<double>();
                foreach (string line in dlg._Values.Lines)
                {
                    double v;
                    // Lines that don't parse, blank ones included, are dropped silently rather
                    // than rejected.
                    if (double.TryParse(line.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out v))
                        values.Add(v);
                }
                // Cancel also signals an unchanged log, so callers act only on OK.
                if (values.SequenceEqual(spHole.SPGammaLog))
                    return DialogResult.Cancel;
                // The log list is changed in place, without an undo transaction of its own.
                spHole.SPGammaLog.Clear();
                spHole.SPGammaLog.AddRange(values);
                return DialogResult.OK;
            }
        }
    }
}
