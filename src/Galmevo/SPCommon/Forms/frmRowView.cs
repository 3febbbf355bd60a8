/*
 * Draws an elevation of the visible holes on a double-buffered panel. Each collar, toe and deck
 * end is projected onto one horizontal axis set by the bearing, with elevation upwards. Both axes
 * use one scale so the panel fits. A bearing change or RefreshView only invalidates the panel, and
 * the Paint handler does all the drawing.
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
    // View > Front row: the holes seen from the front of the blast (looking along the blast bearing), collar to toe with their decks, so the front row's burden and angles can be checked.
    public class frmRowView : SPViewForm, IBlastView
    {
        private readonly NumericUpDown _Bearing;
        private readonly Panel _Canvas;

        public EVOpenGLControl _ParentWindow;

        public frmRowView()
            : base("Front row")
        {
            Size = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel strip = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            strip.Controls.Add(new Label { Text = "Looking towards bearing (degrees)", AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            _Bearing = new NumericUpDown { Minimum = 0, Maximum = 360, DecimalPlaces = 1, Width = 70 };
            // _Canvas is assigned further down, and the handler reads it only when the value later
            // changes.
            _Bearing.ValueChanged += (s, e) => _Canvas.Invalidate();
            strip.Controls.Add(_Bearing);
            _Canvas = new DoubleBufferedPanel { Dock = DockStyle.Fill, BackColor = Color.White };
            _Canvas.Paint += (s, e) => DrawRow(e.Graphics, _Canvas.ClientRectangle);
            // The Fill panel is added before the Top strip, so docking places the strip at the top
            // and lets the panel fill the rest without overlap.
            Controls.Add(_Canvas);
            Controls.Add(strip);
        }

        public IEntityOwner Blast
        {
            get { return DataOwner; }
            set { DataOwner = value; }
        }

        public override void RefreshView()
        {
            _Canvas.Invalidate();
        }

        private void DrawRow(Graphics g, Rectangle bounds)
        {
            List<BaseHole> holes = DataOwner == null ? new List<BaseHole>() : DataOwner.Entities().OfType<BaseHole>().Where(h => h.IsVisible()).ToList();
            if (holes.Count == 0)
            {
                g.DrawString("No holes", Font, Brushes.Black, 6, 6);
                return;
            }
            // The horizontal axis is (cos b, -sin b), perpendicular to (sin b, cos b). A bearing
            // of 0 gives the +X axis, and 90 gives -Y.
            double bearing = (double)_Bearing.Value * Math.PI / 180.0;
            double ax = Math.Cos(bearing);
            double ay = -Math.Sin(bearing);
            Func<T3DVector, double> across = p => p.X * ax + p.Y * ay;
            // The extents cover both collars and toes, so inclined holes fit in full.
            double minU = holes.Min(h => Math.Min(across(h.Coords), across(h.Toe)));
            double maxU = holes.Max(h => Math.Max(across(h.Coords), across(h.Toe)));
            double minZ = holes.Min(h => Math.Min(h.Coords.Z, h.Toe.Z));
            double maxZ = holes.Max(h => Math.Max(h.Coords.Z, h.Toe.Z));
            // One scale for both axes keeps the hole angles true, and the 40 leaves a 20-pixel
            // margin on each side. A span under 1 counts as 1, so a single vertical hole does not
            // divide by zero. A 520 x 300 panel showing 100 m across and 20 m of relief gives
            // min(4.8, 13) = 4.8 pixels per metre.
            double scale = Math.Min((bounds.Width - 40) / Math.Max(maxU - minU, 1.0), (bounds.Height - 40) / Math.Max(maxZ - minZ, 1.0));
            // Screen y grows downwards, so the height is measured down from maxZ.
            Func<double, double, PointF> map = (u, z) => new PointF((float)(20 + (u - minU) * scale), (float)(20 + (maxZ - z) * scale));
            using (Pen pen = new Pen(Color.Black))
            {
                foreach (BaseHole hole in holes)
                {
                    double length = hole.Length;
                    foreach (HoleLoadingDeck deck in hole.Loading.Decks)
                    {
                        T3DVector a = hole.PointAtDepth(deck.Top);
                        // The bottom of a deck is capped at the hole length, so a deck that runs
                        // too long stops at the toe.
                        T3DVector b = hole.PointAtDepth(Math.Min(deck.Bottom, length));
                        using (Pen fill = new Pen(Galmevo.CommonDesign.Controls.LoadingChart.ProductColor(deck.Explosive), 5f))
                            g.DrawLine(fill, map(across(a), a.Z), map(across(b), b.Z));
                    }
                    // The collar-to-toe line is drawn after the decks so it shows on top of them.
                    g.DrawLine(pen, map(across(hole.Coords), hole.Coords.Z), map(across(hole.Toe), hole.Toe.Z));
                    PointF c = map(across(hole.Coords), hole.Coords.Z);
                    g.DrawString(hole.HoleID, Font, Brushes.Black, c.X - 8, c.Y - 16);
                }
            }
            g.DrawString(string.Format(CultureInfo.CurrentCulture, "{0} holes, RL {1:0.0} to {2:0.0}", holes.Count, minZ, maxZ), Font, Brushes.Gray, 6, bounds.Bottom - 18);
        }

        private class DoubleBufferedPanel : Panel
        {
            public DoubleBufferedPanel()
            {
                DoubleBuffered = true;
                ResizeRedraw = true;
            }
        }
    }
}
