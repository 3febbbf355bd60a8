/*
 * Clears field-recorded data from holes in a dialog that stays alive between uses. OK runs
 * ClearActuals directly instead of closing the dialog, and ClearActuals hides the form when it
 * finishes. A user close is also turned into a hide, so the same instance can be shown again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Tools > Clear actuals: clears what was recorded in the field (hole states, snapshots, incomplete-actual flags, temperatures) from all or the selected holes, as one undoable step.
    public class frmClearActualOptionsDlg : SPDialogBase
    {
        private readonly SPBlast _Project;
        private readonly CheckBox _States;
        private readonly CheckBox _Snapshots;
        private readonly CheckBox _Temperatures;
        private readonly CheckBox _SelectedOnly;

        public frmClearActualOptionsDlg(IWin32Window owner, SPBlast project)
            : base("Clear actuals")
        {
            _Project = project;
            _States = AddCheck("Hole states (drilled, loaded, stemmed ...)", true);
            _Snapshots = AddCheck("History snapshots", true);
            _Temperatures = AddCheck("Temperatures", false);
            // Selected-only starts ticked whenever the project already has a selected hole.
            _SelectedOnly = AddCheck("Selected holes only", project.Holes().Any(h => h.Selected));
            BtnOK.Text = "Clear";
            // DialogResult.None stops OK from closing the form, so the click handler alone does
            // the work.
            BtnOK.DialogResult = DialogResult.None;
            BtnOK.Click += (s, e) => ClearActuals();
            BtnCancel.Text = "Close";
        }

        private void ClearActuals()
        {
            // Only SPHole instances are cleared, and the list is built before the transaction
            // opens.
            List<SPHole> holes = _Project.Holes().OfType<SPHole>().Where(h => !_SelectedOnly.Checked || h.Selected).ToList();
            _Project.UndoManager.BeginTransaction("Clear actuals");
            foreach (SPHole hole in holes)
            {
                // Each hole is marked before it is changed, so undo restores its earlier values.
                _Project.UndoManager.MarkForEditUndo(hole);
                if (_States.Checked)
                {
                    // Clearing states also resets IncompleteActuals.
                    hole.State = SPHoleState.None;
                    hole.IncompleteActuals = false;
                }
                if (_Snapshots.Checked)
                    hole.Snapshots.Clear();
                if (_Temperatures.Checked)
                    hole.Temperature = null;
                hole.InvalidateDisplay();
            }
            _Project.UndoManager.CommitTransaction();
            _Project.SetModified();
            _Project.RefreshViews();
            Hide();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A user close only hides the form, while other close reasons, such as the application
            // exiting, close it normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
