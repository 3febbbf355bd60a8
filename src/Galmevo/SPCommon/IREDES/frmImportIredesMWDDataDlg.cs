/*
 * Lets the user pick an IREDES file, reads its per-hole logs, shows them for confirmation and
 * writes them into each matching hole's SpecificEnergy log. The preview dialog is disposed before
 * the logs are applied, so the project is untouched when the user cancels, and the method returns
 * true only when at least one hole was updated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.IREDES
{
    // File > Import > Sandvik MWD: the same log read from a Sandvik drill's IREDES file.
    public class frmImportIredesMWDDataDlg : SPImportPreviewDlg
    {
        public frmImportIredesMWDDataDlg()
            : base("Import Sandvik MWD data")
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            // A null project leaves fileName null, so the method returns false without showing the
            // file picker.
            string fileName = project == null ? null : IredesImport.PickFile(owner);
            if (fileName == null)
                return false;
            Dictionary<string, List<Tuple<double, double>>> logs = IredesFile.ReadLogs(fileName);
            using (frmImportIredesMWDDataDlg dlg = new frmImportIredesMWDDataDlg())
            {
                if (!dlg.PreviewLogs(owner, fileName, logs))
                    return false;
            }
            return IredesImport.ApplyLogs(project, logs, "Import Sandvik MWD data", h => h.SpecificEnergy) > 0;
        }
    }
}
