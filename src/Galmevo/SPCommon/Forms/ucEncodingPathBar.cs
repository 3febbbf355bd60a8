/*
 * Holds the logger, charge and horizon numbers, switches for multi connect and swipe, and a
 * message label, all in one scrollable row. Every number or switch change raises SettingsChanged,
 * including changes made through the properties or by Reset. The integer properties clamp to each
 * box's range before writing. The message label can be hidden while its text is still kept up to
 * date.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Adapa.WinForms;

namespace Galmevo.SPCommon.Forms
{
    // The encoding path bar: shows the logger (encoder), charge number and horizon that the encoding path tool is labelling, and the messages of the tool.
    public partial class ucEncodingPathBar : UserControl, INotifyObserver
    {
        private readonly NumericUpDown _Encoder;
        private readonly NumericUpDown _ChargeNum;
        private readonly NumericUpDown _Horizon;
        private readonly CheckBox _MultiConnect;
        private readonly CheckBox _SwipeMode;
        private readonly Label _Message;
        /// <summary>
        /// Mirrors the message label's visibility; it is only changed through HideMessages.
        /// </summary>
        private bool _HideMessages;

        public event EventHandler SettingsChanged;

        public ucEncodingPathBar()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
            _Encoder = AddNumber(panel, "Logger", 0, 999);
            _ChargeNum = AddNumber(panel, "Charge", 0, 9999);
            _Horizon = AddNumber(panel, "Horizon", 0, 99);
            _MultiConnect = new CheckBox { Text = "Multi connect", AutoSize = true, Margin = new Padding(6, 6, 3, 3) };
            _SwipeMode = new CheckBox { Text = "Swipe", AutoSize = true, Margin = new Padding(6, 6, 3, 3) };
            _MultiConnect.CheckedChanged += (s, e) => OnSettingsChanged();
            _SwipeMode.CheckedChanged += (s, e) => OnSettingsChanged();
            _Message = new Label { AutoSize = true, Margin = new Padding(12, 8, 3, 3) };
            panel.Controls.AddRange(new Control[] { _MultiConnect, _SwipeMode, _Message });
            Controls.Add(panel);
            Size = new Size(200, 40);
        }

        /// <summary>
        /// Adds a caption and an integer number box. With no decimal places set, the box holds
        /// whole numbers, so the int casts in the properties lose nothing.
        /// </summary>
        private NumericUpDown AddNumber(FlowLayoutPanel panel, string caption, int min, int max)
        {
            panel.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(6, 8, 0, 3) });
            NumericUpDown number = new NumericUpDown { Minimum = min, Maximum = max, Width = 60 };
            number.ValueChanged += (s, e) => OnSettingsChanged();
            panel.Controls.Add(number);
            return number;
        }

        private void OnSettingsChanged()
        {
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        public int Encoder
        {
            get { return (int)_Encoder.Value; }
            // Clamped because NumericUpDown rejects out-of-range values; for example, 1200 becomes
            // 999 and -3 becomes 0.
            set { _Encoder.Value = Math.Max(_Encoder.Minimum, Math.Min(_Encoder.Maximum, value)); }
        }

        public int ChargeNum
        {
            get { return (int)_ChargeNum.Value; }
            // Same clamping within 0 to 9999; for example, 12000 becomes 9999.
            set { _ChargeNum.Value = Math.Max(_ChargeNum.Minimum, Math.Min(_ChargeNum.Maximum, value)); }
        }

        public int Horizon
        {
            get { return (int)_Horizon.Value; }
            // Same clamping within 0 to 99.
            set { _Horizon.Value = Math.Max(_Horizon.Minimum, Math.Min(_Horizon.Maximum, value)); }
        }

        public bool MultiConnect
        {
            get { return _MultiConnect.Checked; }
            set { _MultiConnect.Checked = value; }
        }

        public bool SwipeMode
        {
            get { return _SwipeMode.Checked; }
            set { _SwipeMode.Checked = value; }
        }

        public bool HideMessages
        {
            get { return _HideMessages; }
            set
            {
                _HideMessages = value;
                // Hiding only changes visibility. ShowMessage still updates the text, which
                // appears when messages are shown again.
                _Message.Visible = !value;
            }
        }

        public void ShowMessage(string message)
        {
            // A null message clears the label.
            _Message.Text = message ?? "";
        }

        /// <summary>
        /// Puts the three numbers back to 0 and clears the message; the multi connect and swipe
        /// switches keep their state. Each number that actually changes raises SettingsChanged
        /// once, so a reset can raise it up to three times.
        /// </summary>
        public void Reset()
        {
            Encoder = 0;
            ChargeNum = 0;
            Horizon = 0;
            _Message.Text = "";
        }

        // The bar holds the encoding path tool's settings, which the tool resets when it is closed; no notification changes them.
        public void Notification(NotificationMessage anObject)
        {
        }
    }
}
