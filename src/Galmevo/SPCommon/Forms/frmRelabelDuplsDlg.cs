/*
 * Plans new IDs for holes whose IDs repeat, and applies them. PlanRelabel walks the candidates in
 * order and lets the first hole with each trimmed, case-insensitive ID keep it. Every later hole
 * with that ID gets the lowest unused positive integer, written as a string. The dialog only
 * displays that plan, and Apply writes it inside one undo transaction and then refreshes the
 * project. Execute chains them: plan, say so when nothing repeats, ask for confirmation, apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // Lists the holes whose IDs repeat and gives every repeat after the first a new free ID (as one undoable step).
    public class frmRelabelDuplsDlg : SPDialogBase
    {
        public frmRelabelDuplsDlg(List<Tuple<BaseHole, string>> plan)
            : base("Relabel duplicate IDs")
        {
            AddText(plan.Count + " holes repeat an ID. They will be relabelled:");
            DataGridView grid = AddGrid(360, 220);
            grid.ReadOnly = true;
            grid.Columns.Add("Old", "ID");
            grid.Columns.Add("New", "New ID");
            foreach (Tuple<BaseHole, string> item in plan)
                grid.Rows.Add(item.Item1.HoleID, item.Item2);
        }

        public static List<Tuple<BaseHole, string>> PlanRelabel(SPBaseBlast project, IEnumerable<BaseHole> candidates)
        {
            // used starts with every ID in the project, not only the candidates, so a new ID never
            // collides with any hole. It compares IDs trimmed and ignoring case, the same way as
            // seen.
            HashSet<string> used = new HashSet<string>(project.Holes().Select(h => (h.HoleID ?? "").Trim()), StringComparer.OrdinalIgnoreCase);
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            List<Tuple<BaseHole, string>> plan = new List<Tuple<BaseHole, string>>();
            int next = 1;
            foreach (BaseHole hole in candidates)
            {
                string id = (hole.HoleID ?? "").Trim();
                // HashSet.Add returns false for a repeat, so only later holes are relabelled. A
                // null ID counts as an empty one, so several holes without an ID are repeats too.
                // For example, with IDs A, a and 1, the hole "a" repeats "A": next skips 1 because
                // it is used, and the hole gets "2".
                if (seen.Add(id))
                    continue;
                // next is never reset, and each new ID is added to used, so two relabelled holes
                // never receive the same ID.
                while (used.Contains(next.ToString()))
                    next++;
                string newId = next.ToString();
                used.Add(newId);
                plan.Add(Tuple.Create(hole, newId));
            }
            return plan;
        }

        public static void Apply(SPBaseBlast project, List<Tuple<BaseHole, string>> plan, string description)
        {
            // Marking each hole before its ID changes lets the whole relabel be undone as one
            // step. The order begin, mark, edit, commit must be kept.
            project.UndoManager.BeginTransaction(description);
            foreach (Tuple<BaseHole, string> item in plan)
            {
                project.UndoManager.MarkForEditUndo(item.Item1);
                item.Item1.HoleID = item.Item2;
                item.Item1.InvalidateDisplay();
            }
            project.UndoManager.CommitTransaction();
            project.SetModified();
            project.RefreshViews();
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            List<Tuple<BaseHole, string>> plan = PlanRelabel(project, project.Holes());
            if (plan.Count == 0)
            {
                MessageBox.Show(owner, "No hole repeats an ID.", "Relabel duplicate IDs", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            using (frmRelabelDuplsDlg dlg = new frmRelabelDuplsDlg(plan))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                // This runs only after the user confirms, with the same plan list that the grid
                // showed.
                Apply(project, plan, "Relabel duplicate IDs");
                return true;
            }
        }
    }
}
