using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon
{
    /// <summary>
    /// Keeps the floating views and tool windows that the main window opens, so that they can be listed, shown and closed together.
    /// </summary>
    public static class FloatingWindowManager
    {
        private static readonly List<Form> _Windows = new List<Form>();

        /// <summary>Raised whenever a window is added, closed, shown or hidden.</summary>
        public static event EventHandler WindowsChanged;

        /// <summary>Starts with no windows.</summary>
        public static void Initialize()
        {
            _Windows.Clear();
            OnWindowsChanged();
        }

        /// <summary>The windows kept, in the order they were added.</summary>
        public static IList<Form> Windows
        {
            get { return _Windows.AsReadOnly(); }
        }

        public static void AddWindow(Form window)
        {
            if (window == null || _Windows.Contains(window))
                return;
            _Windows.Add(window);
            window.FormClosed += Window_FormClosed;
            window.VisibleChanged += Window_VisibleChanged;
            window.TextChanged += Window_VisibleChanged;
            OnWindowsChanged();
        }

        public static void RemoveWindow(Form window)
        {
            if (window == null || !_Windows.Remove(window))
                return;
            window.FormClosed -= Window_FormClosed;
            window.VisibleChanged -= Window_VisibleChanged;
            window.TextChanged -= Window_VisibleChanged;
            OnWindowsChanged();
        }

        /// <summary>Closes and forgets every window.</summary>
        public static void CloseAllForms()
        {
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

        /// <summary>Tiles the visible windows beside each other in a row across the screen they are on.</summary>
        public static void ArrangeWindows()
        {
            List<Form> visible = _Windows.Where(w => !w.IsDisposed && w.Visible).ToList();
            if (visible.Count == 0)
                return;
            Screen screen = Screen.FromControl(visible[0]);
            int width = screen.WorkingArea.Width / visible.Count;
            for (int i = 0; i < visible.Count; i++)
            {
                visible[i].WindowState = FormWindowState.Normal;
                visible[i].Bounds = new System.Drawing.Rectangle(screen.WorkingArea.Left + i * width, screen.WorkingArea.Top, width, screen.WorkingArea.Height / 2);
            }
        }

        private static void Window_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Views hide on close when the user closes them; one that is really closed is forgotten.
            RemoveWindow(sender as Form);
        }

        private static void Window_VisibleChanged(object sender, EventArgs e)
        {
            OnWindowsChanged();
        }

        private static void OnWindowsChanged()
        {
            WindowsChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
