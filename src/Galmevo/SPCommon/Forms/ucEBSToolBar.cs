/*
 * Holds the start delay, hole increment and row increment as number boxes with one decimal place,
 * plus a hole view switch and a status label, all in one unwrapped, scrollable row. Any change to
 * a box or to the switch raises SettingsChanged, whether the user made it or it came through the
 * properties. The public properties read and write the boxes in milliseconds as doubles.
 * Notification enables or disables the whole bar and clears the status when the project changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Adapa.WinForms;

namespace Galmevo.SPCommon.Forms
{
    // The electronic blasting system tool bar: the delay and increment that the EBS set tools give to the holes they are dragged over.
    public partial class ucEBSToolBar : UserControl, INotifyObserver
    {
        private readonly NumericUpDown _StartDelay;
        private readonly NumericUpDown _Increment;
        private readonly NumericUpDown _RowIncrement;
        private readonly CheckBox _HoleView;
        private readonly Label _Status;

        public event EventHandler SettingsChanged;

        public ucEBSToolBar()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
            _StartDelay = AddNumber(panel, "Start (ms)", 0, 100000, 0);
            _Increment = AddNumber(panel, "Hole increment (ms)", 0, 10000, 25);
            _RowIncrement = AddNumber(panel, "Row increment (ms)", 0, 10000, 100);
            _HoleView = new CheckBox { Text = "Hole view", AutoSize = true, Margin = new Padding(6, 6, 3, 3) };
            _HoleView.CheckedChanged += (s, e) => OnSettingsChanged();
            _Status = new Label { AutoSize = true, Margin = new Padding(12, 8, 3, 3) };
            panel.Controls.Add(_HoleView);
            panel.Controls.Add(_Status);
            Controls.Add(panel);
            Size = new Size(400, 40);
        }

        /// <summary>
        /// Adds a caption label followed by its number box and wires the box's ValueChanged to
        /// SettingsChanged, so callers only keep the returned box.
        /// </summary>
        private NumericUpDown AddNumber(FlowLayoutPanel panel, string caption, int min, int max, int value)
        {
            panel.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(6, 8, 0, 3) });
            NumericUpDown number = new NumericUpDown { Minimum = min, Maximum = max, Value = value, Width = 70, DecimalPlaces = 1 };
            number.ValueChanged += (s, e) => OnSettingsChanged();
            panel.Controls.Add(number);
            return number;
        }

        private void OnSettingsChanged()
        {
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        public double StartDelay
        {
            get { return (double)_StartDelay.Value; }
            // Clamped to the box's range first, since NumericUpDown throws for a value outside
            // Minimum and Maximum; for example, 150000 becomes 100000.
            set { _StartDelay.Value = (decimal)Math.Max((double)_StartDelay.Minimum, Math.Min((double)_StartDelay.Maximum, value)); }
        }

        public double HoleIncrement
        {
            get { return (double)_Increment.Value; }
            // Same clamping as StartDelay, within 0 to 10000; for example, -5 becomes 0.
            set { _Increment.Value = (decimal)Math.Max((double)_Increment.Minimum, Math.Min((double)_Increment.Maximum, value)); }
        }

        public double RowIncrement
        {
            get { return (double)_RowIncrement.Value; }
            set { _RowIncrement.Value = (decimal)Math.Max((double)_RowIncrement.Minimum, Math.Min((double)_RowIncrement.Maximum, value)); }
        }

        public bool DisplayHoleView
        {
            get { return _HoleView.Checked; }
            set { _HoleView.Checked = value; }
        }

        public void ShowStatus(string text)
        {
            // A null text is shown as an empty label.
            _Status.Text = text ?? "";
        }

        public void Notification(NotificationMessage anObject)
        {
            // A disposed bar ignores notifications, so its controls are never touched after
            // disposal.
            if (IsDisposed)
                return;
            NotifyEBSToolState state = anObject as NotifyEBSToolState;
            // An EBS tool state message enables or disables the bar and all its boxes together. A
            // project change only clears the status text.
            if (state != null)
                Enabled = state._State;
            else if (anObject is NotificationProjectChanged)
                ShowStatus("");
        }
    }
}
