/*
 * Shows one push-style radio button per item, laid out left to right or top to bottom. At most one
 * button is checked, because all of them share one panel. SetItems rebuilds the buttons from
 * caption-and-object pairs, keeping the previous pick by caption or else checking the first.
 * SelectedItem and SelectedCaption read the checked button, and SelectedItemChanged fires when a
 * button becomes checked. NecessaryWidth and NecessaryHeight give the size the host needs to fit
 * the buttons in the current direction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // The initiation system palette: one button per delay product of the project; the tie tool connects holes with the product picked here.
    public partial class ucISPalette : UserControl
    {
        private const int ButtonWidth = 80;
        private const int ButtonHeight = 26;
        private const int Gap = 2;

        private readonly FlowLayoutPanel _Panel;
        private readonly List<RadioButton> _Buttons = new List<RadioButton>();
        private bool _VerticalMode;

        public event EventHandler SelectedItemChanged;

        public ucISPalette()
        {
            _Panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, WrapContents = true };
            Controls.Add(_Panel);
            Size = new Size(86, 125);
        }

        public bool AutoConnect { get; set; }

        public bool MultiConnect { get; set; }

        public bool SwipeMode { get; set; }

        public bool VerticalMode
        {
            get { return _VerticalMode; }
            set
            {
                _VerticalMode = value;
                _Panel.FlowDirection = value ? FlowDirection.TopDown : FlowDirection.LeftToRight;
            }
        }

        public string SelectedCaption
        {
            get
            {
                foreach (RadioButton b in _Buttons)
                    if (b.Checked)
                        return b.Text;
                return null;
            }
        }

        public object SelectedItem
        {
            get
            {
                foreach (RadioButton b in _Buttons)
                    if (b.Checked)
                        return b.Tag;
                return null;
            }
        }

        public int NecessaryWidth()
        {
            int count = Math.Max(_Buttons.Count, 1);
            // Vertical needs one column plus room for a scroll bar: 80 + 4 + scroll bar width.
            // Horizontal puts every button side by side; for example, 3 buttons need 3 × 84 = 252.
            // An empty palette is sized as if it had one button.
            return _VerticalMode ? ButtonWidth + 2 * Gap + SystemInformation.VerticalScrollBarWidth : count * (ButtonWidth + 2 * Gap);
        }

        public int NecessaryHeight()
        {
            int count = Math.Max(_Buttons.Count, 1);
            // Vertical needs 30 per button; for example, 4 buttons need 120. Horizontal needs one
            // row of 30 plus a scroll bar height.
            return _VerticalMode ? count * (ButtonHeight + 2 * Gap) : ButtonHeight + 2 * Gap + SystemInformation.HorizontalScrollBarHeight;
        }

        protected void SetItems(IEnumerable<KeyValuePair<string, object>> items)
        {
            // Read before the buttons are removed, so the same caption can be checked again after
            // the rebuild.
            string picked = SelectedCaption;
            _Panel.SuspendLayout();
            _Panel.Controls.Clear();
            // Old buttons are taken off the panel, then disposed, since Controls.Clear does not
            // dispose them.
            foreach (RadioButton b in _Buttons)
                b.Dispose();
            _Buttons.Clear();
            if (items != null)
            {
                foreach (KeyValuePair<string, object> item in items)
                {
                    RadioButton button = new RadioButton
                    {
                        Appearance = Appearance.Button,
                        Text = item.Key,
                        Tag = item.Value,
                        Size = new Size(ButtonWidth, ButtonHeight),
                        Margin = new Padding(Gap),
                        TextAlign = ContentAlignment.MiddleCenter,
                        Checked = item.Key == picked
                    };
                    button.CheckedChanged += (s, e) =>
                    {
                        // Only the newly checked button raises the event. The button being
                        // unchecked also fires CheckedChanged, and that is ignored.
                        if (((RadioButton)s).Checked)
                            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
                    };
                    _Buttons.Add(button);
                    _Panel.Controls.Add(button);
                }
            }
            // If the old caption is gone, the first button is checked, and this does raise
            // SelectedItemChanged.
            if (_Buttons.Count > 0 && SelectedItem == null)
                _Buttons[0].Checked = true;
            _Panel.ResumeLayout();
        }
    }
}
