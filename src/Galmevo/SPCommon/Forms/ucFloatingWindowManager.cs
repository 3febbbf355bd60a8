/*
 * Lists the floating windows known to FloatingWindowManager and applies show, hide or close to the
 * selected rows. There is one row per undisposed window, showing its caption and whether it is
 * visible. Each row's Tag holds its window, so the buttons act on the forms directly. DataUpdated
 * rebuilds the whole list whenever the manager raises WindowsChanged and after every action. The
 * subscription to that static event is removed on disposal.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // The window manager panel: lists the floating windows with whether each is shown, and shows, hides, closes or arranges them.
    public class ucFloatingWindowManager : UserControl
    {
        private readonly ListView _List;
        private readonly Button _BtnShow;
        private readonly Button _BtnHide;
        private readonly Button _BtnClose;
        private readonly Button _BtnArrange;

        public ucFloatingWindowManager()
        {
            _List = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = true
            };
            _List.Columns.Add("Window", 200);
            _List.Columns.Add("Shown", 60);
            // Double-clicking a row shows the selected windows, as the Show button does.
            _List.DoubleClick += (s, e) => ForSelected(FloatingWindowManager.ShowWindow);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            _BtnShow = MakeButton("Show", (s, e) => ForSelected(FloatingWindowManager.ShowWindow));
            _BtnHide = MakeButton("Hide", (s, e) => ForSelected(FloatingWindowManager.HideWindow));
            _BtnClose = MakeButton("Close", (s, e) => ForSelected(w => w.Close()));
            // Arrange acts on all windows, not only the selected ones, and does not rebuild the
            // list itself.
            _BtnArrange = MakeButton("Arrange", (s, e) => FloatingWindowManager.ArrangeWindows());
            buttons.Controls.AddRange(new Control[] { _BtnShow, _BtnHide, _BtnClose, _BtnArrange });

            Controls.Add(_List);
            Controls.Add(buttons);
            Size = new Size(280, 200);
            FloatingWindowManager.WindowsChanged += FloatingWindowManager_WindowsChanged;
            DataUpdated();
        }

        private static Button MakeButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private void ForSelected(Action<Form> action)
        {
            // The selection is copied first because an action can raise WindowsChanged. That
            // event's rebuild clears the items while they would still be enumerated.
            foreach (ListViewItem item in _List.SelectedItems.Cast<ListViewItem>().ToList())
            {
                Form window = item.Tag as Form;
                // Rows can refer to windows disposed since the last rebuild; those are skipped.
                if (window != null && !window.IsDisposed)
                    action(window);
            }
            // Rebuilt afterwards so the Shown column and the rows of closed windows are current.
            DataUpdated();
        }

        private void FloatingWindowManager_WindowsChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
                DataUpdated();
        }

        public void DataUpdated()
        {
            _List.BeginUpdate();
            _List.Items.Clear();
            foreach (Form window in FloatingWindowManager.Windows)
            {
                if (window.IsDisposed)
                    continue;
                // Untitled windows are listed under their type name.
                ListViewItem item = new ListViewItem(new[] { string.IsNullOrEmpty(window.Text) ? window.GetType().Name : window.Text, window.Visible ? "Yes" : "No" });
                item.Tag = window;
                _List.Items.Add(item);
            }
            _List.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            // The event is static, so without this the manager would keep the disposed panel
            // referenced and keep calling it.
            if (disposing)
                FloatingWindowManager.WindowsChanged -= FloatingWindowManager_WindowsChanged;
            base.Dispose(disposing);
        }
    }
}
