/*
 * Rotates the floating view on a 50 ms timer that the Start/Stop button toggles. The timer is
 * stopped when the window is hidden and disposed with the form.
 */
using System;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // View > Fly through: turns the plan of the project slowly round its centre, at a speed the user sets.
    public class frmFlyThroughView : SPFloatingViewForm
    {
        private readonly Timer _Timer;
        private readonly TrackBar _Speed;
        private readonly Button _Play;

        public frmFlyThroughView()
            : base("Fly through")
        {
            _Play = AddButton("Start", (s, e) => Toggle());
            _Speed = AddStripControl("Speed", new TrackBar { Minimum = 1, Maximum = 20, Value = 5, Width = 140 });
            _Timer = new Timer { Interval = 50 };
            _Timer.Tick += (s, e) =>
            {
                // Each tick turns the slice direction by Speed tenths of a degree, since π/1800
                // rad is 0.1°. At speed 5 that is 0.5° per tick, or 10° per second at 20 ticks per
                // second. The bearing comes from the current up angle, so each step adds to
                // wherever the view points now.
                double bearing = Math.PI / 2.0 - Viewer.Viewport.UpAngle;
                Viewer.SetViewPlanSliceDir(bearing + _Speed.Value * Math.PI / 1800.0);
            };
        }

        private void Toggle()
        {
            _Timer.Enabled = !_Timer.Enabled;
            _Play.Text = _Timer.Enabled ? "Stop" : "Start";
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible && _Timer.Enabled)
                Toggle();
            base.OnVisibleChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
