/*
 * Relabels only the merged holes whose IDs clash with holes already in the project. It reuses the
 * base dialog's grid, PlanRelabel and Apply, with its own title and undo description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // After a merge: the merged holes whose IDs repeat an ID of the holes already in the project are given new free IDs, when the user agrees.
    public class frmRelabelSpecificDuplicatesDlg : frmRelabelDuplsDlg
    {
        public frmRelabelSpecificDuplicatesDlg(List<Tuple<BaseHole, string>> plan)
            : base(plan)
        {
            Text = "Relabel merged holes";
        }

        public static bool Execute(IWin32Window owner, SPBlast project, List<SPHole> holesCurrentProject, List<SPHole> holesMergingProject)
        {
            if (project == null || holesMergingProject == null || holesMergingProject.Count == 0)
                return false;
            HashSet<string> existing = new HashSet<string>((holesCurrentProject ?? new List<SPHole>()).Select(h => (h.HoleID ?? "").Trim()), StringComparer.OrdinalIgnoreCase);
            // Current holes go first, so PlanRelabel keeps their IDs and treats each clashing
            // merged hole as the repeat. Merged holes with new IDs are left out entirely, so IDs
            // repeated only among merged holes are not relabelled.
            List<BaseHole> order = (holesCurrentProject ?? new List<SPHole>()).Cast<BaseHole>()
                .Concat(holesMergingProject.Where(h => existing.Contains((h.HoleID ?? "").Trim()))).ToList();
            // The filter drops planned entries for current holes, such as one repeating another
            // current hole's ID. A dropped entry has still used up a number, so the new IDs can
            // skip values.
            List<Tuple<BaseHole, string>> plan = PlanRelabel(project, order).Where(p => holesMergingProject.Contains(p.Item1 as SPHole)).ToList();
            if (plan.Count == 0)
                return false;
            using (frmRelabelSpecificDuplicatesDlg dlg = new frmRelabelSpecificDuplicatesDlg(plan))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                Apply(project, plan, "Relabel merged holes");
                return true;
            }
        }
    }
}
