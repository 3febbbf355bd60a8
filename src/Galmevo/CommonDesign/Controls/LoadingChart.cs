/*
 * Draws a single hole as a vertical column from collar to toe, with its decks filled in product
 * colours and labels placed beside it. Setting Loading stores the hole, copies its HoleID and
 * repaints; OnPaint passes the client area to Draw, which can also be called with any Graphics and
 * rectangle. Draw maps each depth to a pixel row with one function scaled to the hole length plus
 * ExternalLength, and every label goes through DrawBeside, which puts it left or right of the
 * column and keeps it inside the bounds. The other flags and positions do not repaint, so they
 * take effect on the next paint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign.Controls
{
    // Where a column of figures is drawn beside the hole in the loading chart.
    public enum LoadDiaShowPosition
    {
        None,
        LHS,
        Stem,
        RHS
    }

    // The loading chart: draws one hole as a column from collar to toe with its decks coloured by product, and the depths, products, hole ID, diameter and charge mass beside it.
    public partial class LoadingChart : Control
    {
        /// <summary>
        /// Fixed colours for stemming, air (also used for empty depths and null products) and the
        /// water line.
        /// </summary>
        private static readonly Color StemmingColor = Color.FromArgb(170, 160, 140);
        private static readonly Color AirColor = Color.FromArgb(225, 240, 255);
        private static readonly Color WaterColor = Color.FromArgb(90, 140, 230);

        private BaseHole _Hole;

        public LoadingChart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            DrawCollar = true;
            DrawToe = true;
            ShowExpl = true;
            ShowHoleID = true;
            ShowIS = true;
            ShowPF = true;
            DepthPosition = LoadDiaShowPosition.LHS;
            ExplDataPosition = LoadDiaShowPosition.Stem;
            InterceptPosition = LoadDiaShowPosition.Stem;
            ISDataPosition = LoadDiaShowPosition.LHS;
            RLPosition = LoadDiaShowPosition.Stem;
        }

        public LoadingChart(IContainer container)
            : this()
        {
            // A null container is allowed and just skipped.
            container?.Add(this);
        }

        public BaseHole Loading
        {
            get { return _Hole; }
            set
            {
                _Hole = value;
                // A null hole also clears HoleID.
                HoleID = value?.HoleID;
                Invalidate();
            }
        }

        /// <summary>
        /// Set after Loading to show a different caption, since Loading overwrites it; a null value
        /// falls back to the hole's own HoleID.
        /// </summary>
        public string HoleID { get; set; }
        public List<string> ActualInitiators { get; set; }
        public LoadDiaShowPosition DepthPosition { get; set; }
        public LoadDiaShowPosition ExplDataPosition { get; set; }
        public LoadDiaShowPosition InterceptPosition { get; set; }
        public LoadDiaShowPosition ISDataPosition { get; set; }
        public LoadDiaShowPosition RLPosition { get; set; }
        public bool DrawCollar { get; set; }
        public bool DrawToe { get; set; }
        public double ExternalLength { get; set; }
        public bool Printing { get; set; }
        public bool Reporting { get; set; }
        public int SelectedHorizon { get; set; }
        public bool ShowActual { get; set; }
        public bool ShowDiameter { get; set; }
        public bool ShowExpl { get; set; }
        public bool ShowGrade { get; set; }
        public bool ShowHoleID { get; set; }
        public bool ShowInferredValues { get; set; }
        public bool ShowIS { get; set; }
        public bool ShowPF { get; set; }
        public bool ShowWater { get; set; }
        public double WaterAmt { get; set; }
        public double WetSides { get; set; }
        public IList<Color> StrataColors { get; set; }

        public BaseHole GetHoleData()
        {
            return _Hole;
        }

        public static Color ProductColor(RMResource product)
        {
            if (product == null)
                return AirColor;
            if (product.RID == ExplResource.RID_AIR)
                return AirColor;
            if (product.RID.StartsWith("STEM", StringComparison.OrdinalIgnoreCase))
                return StemmingColor;
            // Every other product gets a colour seeded from a hash of its RID, so the same product
            // draws in the same colour on each paint; the hash may wrap around, which only changes
            // the seed.
            int hash = 17;
            foreach (char c in product.RID)
                hash = hash * 31 + c;
            Random random = new Random(hash);
            // Next(120) gives 0 to 119, so red runs 120–239, green 60–179 and blue 40–139, which
            // keeps product colours away from the pale air colour.
            return Color.FromArgb(255, 120 + random.Next(120), 60 + random.Next(120), 40 + random.Next(100));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        public void Draw(Graphics g, Rectangle bounds)
        {
            using (SolidBrush back = new SolidBrush(BackColor))
                g.FillRectangle(back, bounds);
            using (Font font = new Font(Font.FontFamily, 8f))
            using (SolidBrush text = new SolidBrush(ForeColor))
            using (Pen outline = new Pen(ForeColor))
            {
                if (_Hole == null)
                {
                    g.DrawString("No hole", font, text, bounds.Left + 4, bounds.Top + 4);
                    return;
                }
                double length = _Hole.Length;
                // Never below 0.001 so that a zero-length hole does not divide by zero in y; a
                // negative ExternalLength counts as 0.
                double total = Math.Max(length + Math.Max(ExternalLength, 0.0), 0.001);
                // The top margin leaves 22 pixels for the caption when it is shown, and the bottom
                // one 18 for the charge line.
                int top = bounds.Top + (ShowHoleID ? 22 : 6);
                int bottom = bounds.Bottom - 18;
                int height = Math.Max(bottom - top, 10);
                // A fifth of the width, kept between 16 and 40 pixels and centred: a
                // 150-pixel-wide chart gives a 30-pixel column starting 60 pixels in.
                int columnWidth = Math.Max(16, Math.Min(40, bounds.Width / 5));
                int columnLeft = bounds.Left + (bounds.Width - columnWidth) / 2;
                // ExternalLength is drawn above the collar: for a 10 m hole with ExternalLength 2
                // and height 120, total is 12, so y(0) = top + 20 and y(10) = top + 120.
                Func<double, float> y = depth => top + (float)((depth + Math.Max(ExternalLength, 0.0)) / total * height);

                if (ShowHoleID)
                {
                    string caption = HoleID ?? _Hole.HoleID;
                    if (ShowDiameter)
                        caption += string.Format(CultureInfo.CurrentCulture, "  Ø{0:0} mm", _Hole.Diameter);
                    g.DrawString(caption, font, text, bounds.Left + 4, bounds.Top + 4);
                }

                using (SolidBrush air = new SolidBrush(AirColor))
                    g.FillRectangle(air, columnLeft, y(0), columnWidth, y(length) - y(0));
                foreach (HoleLoadingDeck deck in _Hole.Loading.Decks)
                {
                    float y1 = y(Math.Max(0.0, deck.Top));
                    // Deck ends are clipped to the hole, and the fill is at least 1 pixel high so
                    // a very thin deck still shows.
                    float y2 = y(Math.Min(length, deck.Bottom));
                    using (SolidBrush fill = new SolidBrush(ProductColor(deck.Explosive)))
                        g.FillRectangle(fill, columnLeft, y1, columnWidth, Math.Max(1f, y2 - y1));
                    g.DrawLine(outline, columnLeft, y1, columnLeft + columnWidth, y1);
                    if (ShowExpl && deck.Explosive != null && ExplDataPosition != LoadDiaShowPosition.None)
                    {
                        string label = deck.Explosive.Name;
                        if (ShowPF && deck.IsExplosive)
                            label += string.Format(CultureInfo.CurrentCulture, " {0:0.0} kg", deck.Mass(_Hole.Diameter));
                        DrawBeside(g, font, text, label, ExplDataPosition, columnLeft, columnWidth, (y1 + y2) / 2f - 6f, bounds);
                    }
                    if (DepthPosition != LoadDiaShowPosition.None)
                        DrawBeside(g, font, text, deck.Top.ToString("0.0", CultureInfo.CurrentCulture), DepthPosition == LoadDiaShowPosition.Stem ? LoadDiaShowPosition.LHS : DepthPosition, columnLeft, columnWidth, y1 - 6f, bounds);
                }
                if (ShowWater && WaterAmt > 0.0)
                {
                    // WaterAmt is measured up from the toe; an amount larger than the hole puts
                    // the line at the collar.
                    float yw = y(Math.Max(0.0, length - WaterAmt));
                    using (Pen water = new Pen(WaterColor, 2f))
                        g.DrawLine(water, columnLeft - 4, yw, columnLeft + columnWidth + 4, yw);
                }
                if (InterceptPosition != LoadDiaShowPosition.None)
                {
                    using (Pen strata = new Pen(Color.DarkGreen) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                    {
                        int index = 0;
                        foreach (double depth in _Hole.Intercepts)
                        {
                            float yi = y(depth);
                            // The n-th intercept takes the n-th colour of StrataColors, and
                            // DarkGreen once the list runs out or is null.
                            strata.Color = StrataColors != null && index < StrataColors.Count ? StrataColors[index] : Color.DarkGreen;
                            g.DrawLine(strata, columnLeft - 6, yi, columnLeft + columnWidth + 6, yi);
                            index++;
                        }
                    }
                }
                // The initiators are listed only with ShowActual and ShowIS both set and at least
                // one name given, drawn 24 pixels above the toe.
                if (ShowActual && ShowIS && ActualInitiators != null && ActualInitiators.Count > 0 && ISDataPosition != LoadDiaShowPosition.None)
                    DrawBeside(g, font, text, string.Join(", ", ActualInitiators), ISDataPosition, columnLeft, columnWidth, y(length) - 24f, bounds);
                // Drawn after the fills so the outline stays visible over them.
                g.DrawRectangle(outline, columnLeft, y(0), columnWidth, y(length) - y(0));
                if (DrawCollar)
                {
                    g.DrawLine(outline, columnLeft - 10, y(0), columnLeft + columnWidth + 10, y(0));
                    if (RLPosition != LoadDiaShowPosition.None)
                        DrawBeside(g, font, text, "RL " + _Hole.Coords.Z.ToString("0.0", CultureInfo.CurrentCulture), RLPosition == LoadDiaShowPosition.Stem ? LoadDiaShowPosition.RHS : RLPosition, columnLeft, columnWidth, y(0) - 14f, bounds);
                }
                if (DrawToe)
                {
                    g.DrawLine(outline, columnLeft - 10, y(length), columnLeft + columnWidth + 10, y(length));
                    DrawBeside(g, font, text, length.ToString("0.0", CultureInfo.CurrentCulture), LoadDiaShowPosition.LHS, columnLeft, columnWidth, y(length) - 6f, bounds);
                }
                if (ShowPF)
                {
                    double mass = _Hole.Loading.ExplosiveMass(_Hole.Diameter);
                    g.DrawString(string.Format(CultureInfo.CurrentCulture, "Charge {0:0.0} kg", mass), font, text, bounds.Left + 4, bounds.Bottom - 16);
                }
            }
        }

        private static void DrawBeside(Graphics g, Font font, Brush brush, string text, LoadDiaShowPosition position, int columnLeft, int columnWidth, float yPos, Rectangle bounds)
        {
            SizeF size = g.MeasureString(text, font);
            float x;
            switch (position)
            {
                case LoadDiaShowPosition.LHS:
                    // On the left the text's right edge ends 12 pixels before the column; every
                    // other position goes 12 pixels to its right.
                    x = columnLeft - size.Width - 12;
                    break;
                case LoadDiaShowPosition.RHS:
                case LoadDiaShowPosition.Stem:
                default:
                    x = columnLeft + columnWidth + 12;
                    break;
            }
            // Keeps the text inside bounds; when it is wider than bounds, the Max applied last
            // wins and the text starts at the left edge.
            x = Math.Max(bounds.Left, Math.Min(bounds.Right - size.Width, x));
            g.DrawString(text, font, brush, x, yPos);
        }
    }
}
