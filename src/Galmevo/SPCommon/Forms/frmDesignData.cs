/*
 * Shows a project's four design flags as check boxes and writes them back. Execute builds the
 * dialog from the project's design data, runs it, compares the boxes with the stored flags, then
 * assigns all four values. An undo step is recorded and timing is invalidated only when at least
 * one flag differs from its stored value.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Edit > Design data: the design settings of the project (strata timing, offsets, reapplying loading rules, reload support of the blaster).
    public class frmDesignData : SPDialogBase
    {
        private readonly CheckBox _StrataTiming;
        private readonly CheckBox _Offsets;
        private readonly CheckBox _Reapply;
        private readonly CheckBox _Reload;

        public frmDesignData(SPDesignData data)
            : base("Design data")
        {
            _StrataTiming = AddCheck("Time each stratum (horizon) separately", data.EBSStrataTiming);
            _Offsets = AddCheck("Use delay offsets of the electronic system", data.EBSUseOffsets);
            _Reapply = AddCheck("Reapply the loading rules when holes change", data.ReapplyRule);
            _Reload = AddCheck("The blaster supports reloading the plan", data.SupportIkonReload);
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            SPDesignData data = project.SPDesignData;
            using (frmDesignData dlg = new frmDesignData(data))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                // Compared before the assignments below, because afterwards the stored values
                // would equal the boxes and changed would always be false.
                bool changed = data.EBSStrataTiming != dlg._StrataTiming.Checked || data.EBSUseOffsets != dlg._Offsets.Checked
                               || data.ReapplyRule != dlg._Reapply.Checked || data.SupportIkonReload != dlg._Reload.Checked;
                if (changed)
                {
                    // The transaction opens and the data is marked before any flag is assigned, so
                    // undo restores the old values; when nothing differs, no empty undo step is
                    // made.
                    project.UndoManager.BeginTransaction("Design data");
                    project.MarkForDataUndo();
                }
                data.EBSStrataTiming = dlg._StrataTiming.Checked;
                data.EBSUseOffsets = dlg._Offsets.Checked;
                data.ReapplyRule = dlg._Reapply.Checked;
                data.SupportIkonReload = dlg._Reload.Checked;
                if (changed)
                {
                    project.UndoManager.CommitTransaction();
                    project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                }
                // True only when a flag changed; cancel and OK with no change both return false.
                return changed;
            }
        }
    }
}
