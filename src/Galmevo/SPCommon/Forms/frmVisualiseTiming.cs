/*
 * Animates the firing sequence of the project's holes. A slider running from 0 to 1000 is mapped
 * linearly onto the span between the earliest and latest firing time, which RefreshView recomputes
 * from the holes. Every slider change goes through UpdateTime, which rewrites the status line and
 * repaints the viewer. The viewer asks HoleColor for each entity, so a hole that has not fired by
 * the slider time is grey and every fired hole gets a ramp colour by how early it fired. A timer
 * steps the slider while playing, and TogglePlay stops it at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Visualize timing: plays the firing sequence; holes fired by the time on the slider are coloured by firing time, the others are grey.
    public class frmVisualiseTiming : SPFloatingViewForm
    {
        private readonly TrackBar _Time;
        private readonly Timer _Timer;
        private readonly Button _Play;
        /// <summary>
        /// Earliest and latest firing time of the holes, set by RefreshView; both are 0 when there
        /// are no holes.
        /// </summary>
        private double _MinTime;
        private double _MaxTime;

        public frmVisualiseTiming()
            : base("Visualize timing")
        {
            _Time = AddStripControl("Time", new TrackBar { Width = 220, Minimum = 0, Maximum = 1000, TickFrequency = 100 });
            _Time.ValueChanged += (s, e) => UpdateTime();
            _Play = AddButton("Play", (s, e) => TogglePlay());
            _Timer = new Timer { Interval = 40 };
            // Each 40 ms tick moves the slider 5 of its 1000 steps, so a full run takes 200 ticks,
            // about 8 s. Reaching the maximum stops playback through TogglePlay.
            _Timer.Tick += (s, e) =>
            {
                if (_Time.Value >= _Time.Maximum)
                    TogglePlay();
                else
                    _Time.Value = Math.Min(_Time.Maximum, _Time.Value + 5);
            };
            // Only BaseHole entities pass the filter, so the viewer handles holes and nothing
            // else.
            Viewer.EntityFilter = e => e is BaseHole;
            Viewer.EntityColorOverride = HoleColor;
        }

        public double CurrentTime
        {
            // Linear map of the slider onto the firing-time span. For example, with min 100, max
            // 300 and slider 250: 100 + 200 * 250 / 1000 = 150 ms.
            get { return _MinTime + (_MaxTime - _MinTime) * _Time.Value / _Time.Maximum; }
        }

        private IEnumerable<BaseHole> Holes()
        {
            return DataOwner == null ? Enumerable.Empty<BaseHole>() : DataOwner.Entities().OfType<BaseHole>();
        }

        public override void RefreshView()
        {
            List<double> times = Holes().Select(h => h.FiringTime).ToList();
            _MinTime = times.Count == 0 ? 0.0 : times.Min();
            _MaxTime = times.Count == 0 ? 0.0 : times.Max();
            UpdateTime();
        }

        private void UpdateTime()
        {
            double t = CurrentTime;
            int fired = Holes().Count(h => h.FiringTime <= t);
            StatusLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0:0.0} ms: {1} of {2} holes fired", t, fired, Holes().Count());
            Viewer.InvalidateView();
        }

        private Color? HoleColor(BaseEntity entity)
        {
            BaseHole hole = entity as BaseHole;
            if (hole == null)
                return null;
            // A hole firing after the slider time is grey. A fired hole passes its position in the
            // span to RampColor, 0 for the earliest and 1 for the latest; for example, 150 ms in
            // 100–300 ms gives 0.25. A zero span (no holes, or one firing time for all) uses 0 so
            // nothing is divided by zero.
            if (hole.FiringTime > CurrentTime)
                return Color.LightGray;
            double span = _MaxTime - _MinTime;
            return RampColor(span <= 0.0 ? 0.0 : (hole.FiringTime - _MinTime) / span);
        }

        private void TogglePlay()
        {
            if (_Timer.Enabled)
            {
                _Timer.Stop();
                _Play.Text = "Play";
            }
            else
            {
                // Starting from the end rewinds to 0, so pressing Play after a finished run
                // replays it.
                if (_Time.Value >= _Time.Maximum)
                    _Time.Value = 0;
                _Timer.Start();
                _Play.Text = "Stop";
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is owned by the form and is disposed with it.
            if (disposing)
                _Timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
