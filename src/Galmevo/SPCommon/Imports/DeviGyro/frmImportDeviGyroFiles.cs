/*
 * Asks for one or more survey files and lets the user set how many header lines each file has. It
 * then reads every file through BoreSurveyFile and applies the merged surveys to the project's
 * holes as one named step. A message reports how many of the surveyed hole IDs were found and
 * updated, and the method returns true only if at least one was.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.DeviGyro
{
    // File > Import > DeviShot / DeviGyro boretrak: reads the survey files of the instrument (hole ID, depth, azimuth, inclination) and moves the holes' toes to the surveyed ends.
    public class frmImportDeviGyroFiles : SPDialogBase
    {
        private readonly NumericUpDown _Skip;

        public frmImportDeviGyroFiles(string instrument, string[] files)
            : base("Import " + instrument + " surveys")
        {
            // Only the first five file names are listed, with an ellipsis when more were chosen;
            // for example, eight files give five names followed by " ...".
            AddText(files.Length + " files: " + string.Join(", ", files.Select(System.IO.Path.GetFileName).Take(5)) + (files.Length > 5 ? " ..." : ""));
            AddText("Each line: hole ID, depth, azimuth, inclination from vertical (degrees).");
            _Skip = AddNumber("Header lines to skip", 1, 0, 100, 0);
            BtnOK.Text = "Import";
        }

        public static bool Execute(IWin32Window owner, SPBlast project, string instrument)
        {
            if (project == null)
                return false;
            string[] files;
            using (OpenFileDialog open = new OpenFileDialog { Filter = instrument + " files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*", Multiselect = true })
            {
                if (open.ShowDialog(owner) != DialogResult.OK)
                    return false;
                files = open.FileNames;
            }
            using (frmImportDeviGyroFiles dlg = new frmImportDeviGyroFiles(instrument, files))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                Dictionary<string, List<double[]>> surveys = new Dictionary<string, List<double[]>>();
                // Surveys are merged by hole ID in a plain dictionary, so when two files hold the
                // same ID, the file read later replaces the earlier one.
                foreach (string file in files)
                {
                    foreach (KeyValuePair<string, List<double[]>> s in BoreSurveyFile.Read(file, (int)dlg._Skip.Value))
                        surveys[s.Key] = s.Value;
                }
                int count = BoreSurveyFile.Apply(project, surveys, "Import " + instrument + " surveys");
                // surveys.Count is the number of distinct IDs across all files, so the message
                // compares the holes updated with the distinct IDs surveyed.
                MessageBox.Show(owner, string.Format(CultureInfo.CurrentCulture, "{0} of {1} surveyed holes found in the project and updated.", count, surveys.Count), dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return count > 0;
            }
        }
    }
}
