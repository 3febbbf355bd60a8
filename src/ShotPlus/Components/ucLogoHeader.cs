/*
 * Draws a three-ring target and the program title in a control of fixed height, and turns clicks
 * inside the target's circle into the HitBullseye event. OnPaint and OnMouseClick both get the
 * circle from the Bullseye property, so the drawn target and the clickable area stay aligned if
 * the height changes. The title is rebuilt on every paint from the application name, with the
 * product variant and version added when their flags are set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.Utils;

namespace Galmevo.ShotPlus.Components
{
    /// <summary>
    /// The program's header: a bullseye logo, the program's name, and optionally its edition and version. A click on
    /// the bullseye raises HitBullseye.
    /// </summary>
    public class ucLogoHeader : UserControl
    {
        public event EventHandler HitBullseye;

        public bool ShowEdition { get; set; }

        public bool ShowVersion { get; set; }

        public ucLogoHeader()
        {
            DoubleBuffered = true;
            Height = 64;
        }

        private Rectangle Bullseye
        {
            // A 48-pixel square 8 pixels from the left edge, centred vertically: at the default
            // height of 64 its top is (64 - 48) / 2 = 8.
            get { return new Rectangle(8, (Height - 48) / 2, 48, 48); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bullseye = Bullseye;
            for (int ring = 0; ring < 3; ring++)
            {
                // Each ring shrinks by 8 pixels per side, giving widths of 48, 32 and 16 in red,
                // white and red; each ring is painted over the one before it.
                Rectangle r = Rectangle.Inflate(bullseye, -ring * 8, -ring * 8);
                using (var brush = new SolidBrush(ring % 2 == 0 ? Color.Firebrick : Color.White))
                {
                    e.Graphics.FillEllipse(brush, r);
                }
            }
            string text = AppUtils.ApplicationName;
            if (ShowEdition)
            {
                text += " " + SPFeatures.Variant;
            }
            if (ShowVersion)
            {
                text += Environment.NewLine + "Version " + Application.ProductVersion;
            }
            using (var font = new Font(Font.FontFamily, 12f, FontStyle.Bold))
            {
                e.Graphics.DrawString(text, font, SystemBrushes.ControlText, bullseye.Right + 12, bullseye.Top);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Rectangle bullseye = Bullseye;
            var centre = new Point(bullseye.Left + bullseye.Width / 2, bullseye.Top + bullseye.Height / 2);
            int dx = e.X - centre.X, dy = e.Y - centre.Y;
            // Compares the squared distance with the squared radius, so no square root is needed.
            // A width of 48 gives 48 * 48 / 4 = 576, so a click exactly 24 pixels from the centre
            // still counts.
            if (dx * dx + dy * dy <= bullseye.Width * bullseye.Width / 4)
            {
                HitBullseye?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
