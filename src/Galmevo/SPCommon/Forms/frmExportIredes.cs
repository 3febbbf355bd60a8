/*
 * Exports holes to an IREDES file and holds helpers shared by the import commands. The export
 * defaults the plan name to the project title, writes the filtered holes sorted by ID, and reports
 * how many were written. IredesImport.PickFile checks that the chosen file is well-formed XML
 * before returning its path. ApplyLogs copies per-hole log values onto the matching holes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // File > Export > IREDES: writes the holes (all or the selected ones) as an IREDES drill plan.
    public class frmExportIredes : SPDialogBase
    {
        private readonly TextBox _PlanName;
        private readonly CheckBox _SelectedOnly;

        public frmExportIredes(string planName, bool anySelected)
            : base("Export IREDES drill plan")
        {
            _PlanName = AddTextBox("Plan name", planName);
            _SelectedOnly = AddCheck("Selected holes only", anySelected);
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmExportIredes dlg = new frmExportIredes(project.FileHeader.Title, project.Holes().Any(h => h.Selected)))
            {
                if (!dlg.RunDialog(owner))
                    return;
                using (SaveFileDialog save = new SaveFileDialog { Filter = "IREDES files (*.xml)|*.xml|All files (*.*)|*.*", DefaultExt = "xml" })
                {
                    if (save.ShowDialog(owner) != DialogResult.OK)
                        return;
                    // With Selected holes only ticked but no hole selected, the list is empty; it
                    // is still passed to WritePlan and reported as 0 holes.
                    List<BaseHole> holes = project.Holes().Where(h => !dlg._SelectedOnly.Checked || h.Selected).OrderBy(h => h.HoleID).ToList();
                    IredesFile.WritePlan(save.FileName, dlg._PlanName.Text, holes);
                    MessageBox.Show(owner, holes.Count + " holes written to " + save.FileName, dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }

    // Shared steps of the IREDES imports: pick the file, read it, report.
    internal static class IredesImport
    {
        public static string PickFile(IWin32Window owner)
        {
            using (OpenFileDialog open = new OpenFileDialog { Filter = "IREDES files (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (open.ShowDialog(owner) != DialogResult.OK)
                    return null;
                try
                {
                    // The loaded document is discarded; only whether it parses matters. Null means
                    // the user cancelled or the file is not well-formed XML, and the latter also
                    // shows an error message.
                    System.Xml.Linq.XDocument.Load(open.FileName);
                    return open.FileName;
                }
                catch (System.Xml.XmlException ex)
                {
                    MessageBox.Show(owner, "The IREDES file cannot be read: " + ex.Message, "IREDES", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
        }

        // Gives each named hole the values of its log, in the list that target picks, as one undo step.
        public static int ApplyLogs(SPBlast project, Dictionary<string, List<Tuple<double, double>>> logs, string description, Func<SPHole, List<double>> target)
        {
            // Only Item2 of each log pair is kept, in log order, and it replaces the whole target
            // list. IDs with no matching SPHole are skipped and not counted. The transaction
            // always commits, even when no hole matched; the modified flag and the view refresh
            // happen only when the count is above zero.
            int count = 0;
            project.UndoManager.BeginTransaction(description);
            foreach (KeyValuePair<string, List<Tuple<double, double>>> log in logs)
            {
                SPHole hole = project.FindHoleByID(log.Key) as SPHole;
                if (hole == null)
                    continue;
                // Marked before the list is cleared so that undo can restore the previous values.
                project.UndoManager.MarkForEditUndo(hole);
                // target is called twice, so it must return the same list instance both times for
                // the clear and the add to act on one list.
                target(hole).Clear();
                target(hole).AddRange(log.Value.Select(v => v.Item2));
                count++;
            }
            project.UndoManager.CommitTransaction();
            if (count > 0)
            {
                project.SetModified();
                project.RefreshViews();
            }
            return count;
        }
    }
}
