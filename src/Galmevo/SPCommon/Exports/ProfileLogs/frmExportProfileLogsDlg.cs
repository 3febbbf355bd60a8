/*
 * Exports the profile log values of a project's holes to a CSV file with one line per value,
 * optionally limited to the selected holes. The OK button is rewired to open the save dialog and
 * write the file itself, and the dialog closes only after a write.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Exports.ProfileLogs
{
    // Tools > Holes > Export profile logs: writes the profile (gamma) log of each hole that has one, one value a line.
    public class frmExportProfileLogsDlg : SPDialogBase
    {
        private readonly SPBlast _Project;
        private readonly CheckBox _SelectedOnly;

        public frmExportProfileLogsDlg(SPBlast project)
            : base("Export profile logs")
        {
            _Project = project;
            // Counted over all holes when the dialog opens, whatever the selection; with no such
            // holes, or no project, export is disabled.
            int count = project == null ? 0 : project.Holes().OfType<SPHole>().Count(h => h.SPGammaLog.Count > 0);
            AddText(count + " holes have a profile log.");
            _SelectedOnly = AddCheck("Selected holes only", false);
            BtnOK.Text = "Export...";
            BtnOK.Enabled = count > 0;
            // DialogResult None keeps a click from closing the dialog, so a cancelled save dialog
            // leaves it open.
            BtnOK.DialogResult = DialogResult.None;
            BtnOK.Click += (s, e) => Export();
        }

        private void Export()
        {
            using (SaveFileDialog save = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv", DefaultExt = "csv" })
            {
                if (save.ShowDialog(this) != DialogResult.OK)
                    return;
                StringBuilder sb = new StringBuilder("Hole,Index,Value" + Environment.NewLine);
                foreach (SPHole hole in _Project.Holes().OfType<SPHole>().Where(h => h.SPGammaLog.Count > 0 && (!_SelectedOnly.Checked || h.Selected)).OrderBy(h => h.HoleID))
                {
                    for (int i = 0; i < hole.SPGammaLog.Count; i++)
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", hole.HoleID, i, hole.SPGammaLog[i]));
                }
                File.WriteAllText(save.FileName, sb.ToString());
            }
            Close();
        }
    }
}
