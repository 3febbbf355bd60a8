using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// The renderer console (Help > OpenGL console): shows the drawing surface, the view and the data extents of the connected view, and times a redraw.
    /// </summary>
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

        /// <summary>The view that the console reports on.</summary>
        public static void Connect(EVOpenGLControl control)
        {
            if (_Control != null)
                _Control._ViewportChanged -= Control_ViewportChanged;
            _Control = control;
            if (_Control != null)
                _Control._ViewportChanged += Control_ViewportChanged;
            UpdateText();
        }

        public static void Show()
        {
            if (_Window == null || _Window.IsDisposed)
                CreateWindow();
            UpdateText();
            if (!_Window.Visible)
            {
                if (_Owner != null && !_Owner.IsDisposed)
                    _Window.Show(_Owner);
                else
                    _Window.Show();
            }
            _Window.BringToFront();
        }

        /// <summary>Closes the console and lets go of the view.</summary>
        public static void Finish()
        {
            if (_Control != null)
                _Control._ViewportChanged -= Control_ViewportChanged;
            if (_Window != null && !_Window.IsDisposed)
            {
                _Window.Close();
                _Window.Dispose();
            }
            _Window = null;
            _Text = null;
            _Control = null;
            _Owner = null;
        }

        private static void CreateWindow()
        {
            _Window = new Form
            {
                Text = "OpenGL console",
                Size = new Size(460, 360),
                StartPosition = FormStartPosition.CenterParent,
                ShowInTaskbar = false
            };
            _Text = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9f)
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            Button redraw = new Button { Text = "Time redraw", AutoSize = true };
            redraw.Click += (s, e) => TimeRedraw();
            Button zoomAll = new Button { Text = "Zoom all", AutoSize = true };
            zoomAll.Click += (s, e) =>
            {
                _Control?.ZoomAll();
                UpdateText();
            };
            Button close = new Button { Text = "Close", AutoSize = true };
            close.Click += (s, e) => _Window.Hide();
            buttons.Controls.AddRange(new Control[] { redraw, zoomAll, close });
            _Window.Controls.Add(_Text);
            _Window.Controls.Add(buttons);
            _Window.FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    _Window.Hide();
                }
            };
        }

        private static void Control_ViewportChanged(EVOpenGLControl control)
        {
            UpdateText();
        }

        private static void TimeRedraw()
        {
            if (_Control == null || _Control.IsDisposed)
                return;
            Stopwatch watch = Stopwatch.StartNew();
            using (Bitmap bitmap = _Control.GetScreenBitmap())
            {
            }
            watch.Stop();
            UpdateText();
            if (_Text != null)
                _Text.AppendText(Environment.NewLine + "Redraw: " + watch.Elapsed.TotalMilliseconds.ToString("0.0", CultureInfo.InvariantCulture) + " ms");
        }

        private static void UpdateText()
        {
            if (_Text == null || _Text.IsDisposed)
                return;
            StringBuilder sb = new StringBuilder();
            if (_Control == null || _Control.IsDisposed)
            {
                sb.AppendLine("No view connected.");
            }
            else
            {
                EVGraphicsMode mode = _Control.Context.GraphicsMode;
                EVViewport view = _Control.Viewport;
                sb.AppendLine("Renderer: GDI+ plan view");
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Surface: {0} x {1}, {2} bits per pixel, {3} depth bits, {4} stencil bits",
                    _Control.ClientSize.Width, _Control.ClientSize.Height, mode.ColorFormat.BitsPerPixel, mode.Depth, mode.Stencil));
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Centre: {0:0.###}, {1:0.###}", view.CentreX, view.CentreY));
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Scale: {0:0.#####} pixels per unit", view.Scale));
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Up direction: {0:0.##} degrees", view.UpAngle * 180.0 / Math.PI));
                double minX, minY, maxX, maxY;
                if (_Control.GetExtents(out minX, out minY, out maxX, out maxY))
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Data: {0:0.###}, {1:0.###} to {2:0.###}, {3:0.###}", minX, minY, maxX, maxY));
                else
                    sb.AppendLine("Data: none");
                sb.AppendLine("Grid: " + (_Control.ShowGrid ? _Control.GridObject.GridDimension.ToString() : "off"));
            }
            _Text.Text = sb.ToString();
        }
    }
}
