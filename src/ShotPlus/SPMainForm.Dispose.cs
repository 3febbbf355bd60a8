/*
 * Applies a newly selected volume calculator mode to the open project and its user settings, then
 * redraws; also releases the form's components on disposal.
 */
using System;
using System.ComponentModel;
using Adapa.WinForms;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using DevExpress.XtraEditors;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : DevExpress.XtraEditors.XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        private void radioVolumeCalculatorMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Project == null)
                return;

            _Project.VolumeCalc.VolumeCalculationDepth = GetVolumeCalculatorMode();
            // The mode is saved as an int, and observers are notified that preferences changed.
            _Project.UserSettings.VolumesCalculationMode = (int)_Project.VolumeCalc.VolumeCalculationDepth;
            NotificationMgr.PostNotification(new NotifyPreferencesUpdated());

            // Volume results are invalidated first so that the refreshes below redraw under the
            // new mode.
            _Project.Invalidate(SPInvalidationSet.INVLD_VOLUME_CALC);
            _Project.RefreshViews(false);
            glControl1.RefreshViewImmediate(null);
        }

        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
