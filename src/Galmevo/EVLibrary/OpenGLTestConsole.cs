/*
 * Keeps one console window that reports on an EVOpenGLControl: surface size, pixel format,
 * viewport centre and scale, object count and data extents. Initialize stores the owner form and
 * the control, Connect swaps the control, and Show builds the window on first use or after it was
 * closed, then fills it in. The text is re-read each time the window is activated, and Finish
 * disposes the window and drops every reference.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using OpenTK.Graphics;

namespace Galmevo.EVLibrary
{
    // The renderer console (Help > OpenGL console): the drawing surface, the view and the data extents of the connected view.
    public static class OpenGLTestConsole
    {
        private static Form _Owner;
        private static EVOpenGLControl _Control;
        private static Form _Window;
        private static TextBox _Text;

        public static void Initialize(Form owner, EVOpenGLControl control)
        {
            _Owner = owner;
            _Control = control;
        }

        public static void Connect(EVOpenGLControl control)
        {
            _Control = control;
        }

        public static void Show()
        {
            // Closing a modeless form disposes it, so a closed console is rebuilt, not reused.
            if (_Window == null || _Window.IsDisposed)
            {
                _Window = new Form { Text = "OpenGL console", Size = new Size(460, 300), ShowInTaskbar = false };
                _Text = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
                _Window.Controls.Add(_Text);
                // Re-reading on activation keeps the report current after the view changes while
                // the console stays open.
                _Window.Activated += (s, e) => UpdateText();
            }
            UpdateText();
            _Window.Show(_Owner);
        }

        public static void Finish()
        {
            _Window?.Dispose();
            _Window = null;
            _Control = null;
            _Owner = null;
        }

        private static void UpdateText()
        {
            if (_Control == null || _Control.IsDisposed)
            {
                _Text.Text = "No view connected.";
                return;
            }
            // Without a context, the default mode's bits, depth and stencil are shown.
            GraphicsMode mode = _Control.Context?.GraphicsMode ?? GraphicsMode.Default;
            EVViewport v = _Control.Viewport;
            double minX, minY, maxX, maxY;
            bool data = _Control.GetExtents(out minX, out minY, out maxX, out maxY);
            // Invariant culture keeps the decimal point the same in every locale; extents show
            // "none" when GetExtents returns false.
            _Text.Text = string.Format(CultureInfo.InvariantCulture,
                "Renderer: GDI+ plan view; OpenGL " + (_Control.Context == null ? "missing" : "context made") + "\r\nSurface: {0} x {1}, {2} bits per pixel, {3} depth, {4} stencil\r\nCentre: {5:0.###}, {6:0.###}\r\nScale: {7:0.#####} pixels per unit\r\nObjects: {8}\r\nData: {9}",
                _Control.ClientSize.Width, _Control.ClientSize.Height, mode.ColorFormat.BitsPerPixel, mode.Depth, mode.Stencil, v.CentreX, v.CentreY, v.Scale,
                _Control.ViewObjects.Count, data ? string.Format(CultureInfo.InvariantCulture, "{0:0.##}, {1:0.##} to {2:0.##}, {3:0.##}", minX, minY, maxX, maxY) : "none");
        }
    }
}
