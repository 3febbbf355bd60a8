/*
 * Plots each visible hole's direction on a polar chart. Everything is drawn in OnPaint from the
 * current holes, while RefreshView and owner-refresh notifications only invalidate the form.
 * Distance from the centre is the hole's Angle, scaled so the outermost ring fits the window, and
 * direction is the Bearing measured clockwise from north.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // View > Bullseye: every hole's direction on a polar chart; the centre is vertical, the rings are 10 degrees apart and north is up.
    public class frmBullseyeView : SPViewForm
    {
        public frmBullseyeView()
            : base("Bullseye")
        {
            Size = new Size(360, 380);
            StartPosition = FormStartPosition.CenterParent;
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        public override void Notification(Adapa.WinForms.NotificationMessage anObject)
        {
            // Skipped once the form is disposed, so a late notification does not touch a dead
            // window.
            if (anObject is NotifyOwnerRefreshed && !IsDisposed)
                Invalidate();
        }

        public IEntityOwner Blast
        {
            get { return DataOwner; }
            set { DataOwner = value; }
        }

        public override void RefreshView()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            List<BaseHole> holes = DataOwner == null ? new List<BaseHole>() : DataOwner.Entities().OfType<BaseHole>().Where(h => h.IsVisible()).ToList();
            // The outer ring is the largest hole angle rounded up to a multiple of 10, and never
            // less than 30. For example, a maximum of 23° gives 30 and 47° gives 50.
            double maxAngle = Math.Max(30.0, Math.Ceiling((holes.Count == 0 ? 0.0 : holes.Max(h => h.Angle)) / 10.0) * 10.0);
            // A 24-pixel margin leaves room for the N label and the ring labels.
            float radius = Math.Min(ClientSize.Width, ClientSize.Height) / 2f - 24f;
            PointF centre = new PointF(ClientSize.Width / 2f, ClientSize.Height / 2f);
            using (Pen ring = new Pen(Color.LightGray))
            {
                for (double a = 10.0; a <= maxAngle; a += 10.0)
                {
                    // With maxAngle 50, the 10° ring sits at one fifth of the radius.
                    float r = (float)(radius * a / maxAngle);
                    g.DrawEllipse(ring, centre.X - r, centre.Y - r, 2 * r, 2 * r);
                    g.DrawString(a.ToString("0", CultureInfo.CurrentCulture) + "°", Font, Brushes.Gray, centre.X + 2, centre.Y - r);
                }
                g.DrawLine(ring, centre.X, centre.Y - radius, centre.X, centre.Y + radius);
                g.DrawLine(ring, centre.X - radius, centre.Y, centre.X + radius, centre.Y);
            }
            g.DrawString("N", Font, Brushes.Black, centre.X - 4, centre.Y - radius - 16);
            foreach (BaseHole hole in holes)
            {
                // Screen y grows downwards, so north is −cos and east is +sin. For example, a
                // bearing of 90° puts the hole straight to the right of the centre.
                double r = radius * hole.Angle / maxAngle;
                double b = hole.Bearing * Math.PI / 180.0;
                float x = centre.X + (float)(r * Math.Sin(b));
                float y = centre.Y - (float)(r * Math.Cos(b));
                g.FillEllipse(hole.Selected ? Brushes.OrangeRed : Brushes.Blue, x - 3, y - 3, 6, 6);
                g.DrawString(hole.HoleID, Font, Brushes.Black, x + 4, y - 6);
            }
            g.DrawString(holes.Count + " holes", Font, Brushes.Gray, 4, ClientSize.Height - 18);
        }
    }
}
