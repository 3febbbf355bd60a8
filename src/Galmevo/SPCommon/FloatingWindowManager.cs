/*
 * Keeps the open floating forms in one static list. It hooks each form's close, visibility and
 * caption events, and raises WindowsChanged whenever the list changes or a tracked form is shown,
 * hidden or renamed, so a listener such as a window menu can rebuild itself. Forms join through
 * AddWindow and leave through RemoveWindow. A form's own FormClosed also calls RemoveWindow, so a
 * closed form drops out without the caller doing anything. ShowWindow, HideWindow, ArrangeWindows
 * and CloseAllForms then act on the forms being tracked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon
{
    // Keeps the floating views and tool windows that the main window opens, so that they can be listed, shown and closed together.
    public static class FloatingWindowManager
    {
        private static readonly List<Form> _Windows = new List<Form>();

        public static event EventHandler WindowsChanged;

        public static void Initialize()
        {
            _Windows.Clear();
            OnWindowsChanged();
        }

        public static IList<Form> Windows
        {
            // Returns a read-only wrapper over the live list, not a snapshot, so it reflects later
            // adds and removes; a caller that closes forms while iterating it should copy it
            // first.
            get { return _Windows.AsReadOnly(); }
        }

        public static void AddWindow(Form window)
        {
            // Null and already-tracked forms are ignored, which keeps each handler attached only
            // once per form.
            if (window == null || _Windows.Contains(window))
                return;
            _Windows.Add(window);
            window.FormClosed += Window_FormClosed;
            window.VisibleChanged += Window_VisibleChanged;
            // A caption change reuses the visibility handler, so renaming a window also raises
            // WindowsChanged.
            window.TextChanged += Window_VisibleChanged;
            OnWindowsChanged();
        }

        public static void RemoveWindow(Form window)
        {
            // Remove returns false for a form that is not tracked, so a second call does nothing;
            // this covers FormClosed arriving after CloseAllForms has already untracked the form.
            if (window == null || !_Windows.Remove(window))
                return;
            window.FormClosed -= Window_FormClosed;
            window.VisibleChanged -= Window_VisibleChanged;
            window.TextChanged -= Window_VisibleChanged;
            OnWindowsChanged();
        }

        public static void CloseAllForms()
        {
            // Iterates over a copy because RemoveWindow shrinks the list. Each form is untracked
            // before Close, so its FormClosed handler is already detached and WindowsChanged fires
            // once per form.
            foreach (Form window in _Windows.ToList())
            {
                RemoveWindow(window);
                if (!window.IsDisposed)
                {
                    window.Close();
                    window.Dispose();
                }
            }
        }

        public static void ShowWindow(Form window)
        {
            if (window == null || window.IsDisposed)
                return;
            // A hidden form is shown with its current owner, so it stays above that owner.
            if (!window.Visible)
                window.Show(window.Owner);
            if (window.WindowState == FormWindowState.Minimized)
                window.WindowState = FormWindowState.Normal;
            window.BringToFront();
            window.Activate();
        }

        public static void HideWindow(Form window)
        {
            if (window != null && !window.IsDisposed)
                window.Hide();
        }

        public static void ArrangeWindows()
        {
            List<Form> visible = _Windows.Where(w => !w.IsDisposed && w.Visible).ToList();
            if (visible.Count == 0)
                return;
            Screen screen = Screen.FromControl(visible[0]);
            // Tiles the forms side by side across the top half of the working area of the first
            // visible form's screen. With a 1920-pixel area and three forms, each is 640 wide at
            // Left+0, +640 and +1280; any remainder of the integer division is left empty.
            int width = screen.WorkingArea.Width / visible.Count;
            for (int i = 0; i < visible.Count; i++)
            {
                // The form is restored to Normal first, so the new bounds take effect instead of a
                // maximized or minimized state.
                visible[i].WindowState = FormWindowState.Normal;
                visible[i].Bounds = new System.Drawing.Rectangle(screen.WorkingArea.Left + i * width, screen.WorkingArea.Top, width, screen.WorkingArea.Height / 2);
            }
        }

        private static void Window_FormClosed(object sender, FormClosedEventArgs e)
        {
            RemoveWindow(sender as Form);
        }

        private static void Window_VisibleChanged(object sender, EventArgs e)
        {
            OnWindowsChanged();
        }

        private static void OnWindowsChanged()
        {
            // The event is static, so the sender is always null.
            WindowsChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
