/*
 * Picks an IREDES file, reads its per-hole logs and previews them. If the user confirms, it writes
 * them into each matching hole's SpecificEnergy log and returns true only when at least one hole
 * was updated; cancelling the preview leaves the project unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.MWD
{
    // File > Import > IREDES MWD: reads the measure-while-drilling log into the holes' energy logs.
    public class frmImportMWDData : SPImportPreviewDlg
    {
        public frmImportMWDData()
            : base("Import MWD data")
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            // Without a project, the file picker is not shown and the method returns false.
            string fileName = project == null ? null : IredesImport.PickFile(owner);
            if (fileName == null)
                return false;
            Dictionary<string, List<Tuple<double, double>>> logs = IredesFile.ReadLogs(fileName);
            using (frmImportMWDData dlg = new frmImportMWDData())
            {
                if (!dlg.PreviewLogs(owner, fileName, logs))
                    return false;
            }
            return IredesImport.ApplyLogs(project, logs, "Import MWD data", h => h.SpecificEnergy) > 0;
        }
    }
}
