/*
 * Lets the user pick LAS files, reads one hole log from each and previews them. It then writes the
 * logs into the matching holes' SPGammaLog through the same IredesImport.ApplyLogs used by the
 * IREDES imports. A message reports how many holes got logs, and the method returns true only if
 * at least one did.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.LAS
{
    // File > Import > LAS files: reads the profile (gamma) logs of holes from LAS files, one hole a file.
    public class frmImportLasFiles : SPImportPreviewDlg
    {
        public frmImportLasFiles()
            : base("Import LAS files")
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            string[] files;
            using (OpenFileDialog open = new OpenFileDialog { Filter = "LAS files (*.las)|*.las|All files (*.*)|*.*", Multiselect = true })
            {
                if (open.ShowDialog(owner) != DialogResult.OK)
                    return false;
                files = open.FileNames;
            }
            // Logs are keyed by the hole name LasLogFile.Read returns, ignoring case, so when two
            // files name the same hole only the later one is kept.
            Dictionary<string, List<Tuple<double, double>>> logs = new Dictionary<string, List<Tuple<double, double>>>(StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                Tuple<string, List<Tuple<double, double>>> log = LasLogFile.Read(file);
                logs[log.Item1] = log.Item2;
            }
            using (frmImportLasFiles dlg = new frmImportLasFiles())
            {
                // The preview caption shows the file name when one file was chosen, otherwise a
                // count such as "3 files".
                if (!dlg.PreviewLogs(owner, files.Length == 1 ? files[0] : files.Length + " files", logs))
                    return false;
            }
            int count = IredesImport.ApplyLogs(project, logs, "Import LAS files", h => h.SPGammaLog);
            MessageBox.Show(owner, count + " holes given profile logs.", "Import LAS files", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return count > 0;
        }
    }
}
