/*
 * Hosts an EVOpenGLControl that fills the form, with a wrapping strip above it for a subclass's
 * buttons and captioned controls and a fixed-height status label below it. Setting DataOwner
 * passes the owner to the viewer and then to the base form. An owner-refresh notification leads to
 * RefreshView, which only invalidates the viewer. Subclasses draw on top of the plan by overriding
 * DrawOverlay, which runs after every render. RampColor maps a fraction from 0 to 1 onto a
 * blue–green–red scale for colouring values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // The frame of the floating plan views: a plan control (Viewer) showing the project's data, a strip for the view's own controls above it, and a status line below. Closing by the user hides the window, so the main window can show it again.
    public class SPFloatingViewForm : SPViewForm, IBlastView
    {
        public EVOpenGLControl _ParentWindow;

        public SPFloatingViewForm()
            : this("")
        {
        }

        public SPFloatingViewForm(string caption)
            : base(caption)
        {
            StartPosition = FormStartPosition.Manual;
            Size = new Size(520, 420);
            Location = new Point(Math.Max(0, Screen.PrimaryScreen.WorkingArea.Right - Width - 40), Screen.PrimaryScreen.WorkingArea.Top + 80);

            Viewer = new EVOpenGLControl { Dock = DockStyle.Fill, ShowAxes = true };
            TopStrip = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true, Padding = new Padding(2) };
            StatusLabel = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 20, TextAlign = ContentAlignment.MiddleLeft };
            // The viewer is added first so it fills the space the strip and the status label
            // leave.
            Controls.Add(Viewer);
            Controls.Add(TopStrip);
            Controls.Add(StatusLabel);
            // After every render the viewer passes itself to DrawOverlay, which does nothing
            // unless a subclass overrides it.
            Viewer.AfterRender += v => DrawOverlay(v);
        }

        public override void Notification(NotificationMessage anObject)
        {
            // Only NotifyOwnerRefreshed messages lead to a refresh, and only while the form is
            // undisposed and has an owner; all other messages are ignored.
            if (anObject is NotifyOwnerRefreshed && !IsDisposed && DataOwner != null)
                RefreshView();
        }

        public EVOpenGLControl Viewer { get; }

        protected FlowLayoutPanel TopStrip { get; }

        protected Label StatusLabel { get; }

        public override IEntityOwner DataOwner
        {
            get { return base.DataOwner; }
            set
            {
                // The viewer gets the new owner before the base setter runs.
                Viewer.DataOwner = value;
                base.DataOwner = value;
            }
        }

        public virtual void InitialiseView()
        {
            Viewer.ResetView(false);
        }

        public virtual void ZoomAll()
        {
            Viewer.ZoomAll();
        }

        public void InvalidateView()
        {
            Viewer.InvalidateView();
        }

        /// <summary>
        /// Only marks the viewer for redrawing; it does not rebuild anything here.
        /// </summary>
        public override void RefreshView()
        {
            Viewer.InvalidateView();
        }

        protected virtual void DrawOverlay(EVOpenGLControl view)
        {
        }

        protected Button AddButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            TopStrip.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The caption label gets a top margin of 7 px to line up with the control's text; a null
        /// or empty caption adds no label.
        /// </summary>
        protected T AddStripControl<T>(string caption, T control) where T : Control
        {
            if (!string.IsNullOrEmpty(caption))
                TopStrip.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            TopStrip.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// NaN counts as 0, and the fraction is clamped to [0, 1]. Below 0.5 the colour blends from
        /// blue to green, and from 0.5 up it blends from green to red. For example, 0.25 gives f =
        /// 0.5 and (0, 127, 127), 0.75 gives (127, 127, 0), and 1 gives pure red.
        /// </summary>
        public static Color RampColor(double fraction)
        {
            if (double.IsNaN(fraction))
                fraction = 0.0;
            fraction = Math.Max(0.0, Math.Min(1.0, fraction));
            if (fraction < 0.5)
            {
                double f = fraction * 2.0;
                return Color.FromArgb(0, (int)(255 * f), (int)(255 * (1.0 - f)));
            }
            double g = (fraction - 0.5) * 2.0;
            return Color.FromArgb((int)(255 * g), (int)(255 * (1.0 - g)), 0);
        }
    }
}
