/*
 * Callers fill Title, Header, Columns, Rows and optionally Picture, then CreateDocument returns a
 * print document whose PrintPage handler lays out one page per call. The next row to print and the
 * page number live in variables captured by the handlers, and BeginPrint resets them, so the same
 * document can be printed again after a preview. Every page repeats the title, the page number and
 * the column heads; the header lines and the picture appear only on page 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // A plain printed report: a title, header lines and a table of columns, laid out over as many pages as needed and shown in a print preview.
    public class SPTextReport
    {
        public SPTextReport(string title)
        {
            Title = title;
            Header = new List<string>();
            Columns = new List<string>();
            Rows = new List<string[]>();
        }

        public string Title { get; set; }
        public List<string> Header { get; }
        public List<string> Columns { get; }
        public List<string[]> Rows { get; }
        public Image Picture { get; set; }

        public SPPrintDocument CreateDocument()
        {
            SPPrintDocument document = new SPPrintDocument { DocumentName = Title };
            // The index of the first row not yet printed, carried from one page to the next.
            int next = 0;
            int page = 0;
            document.BeginPrint += (s, e) =>
            {
                next = 0;
                page = 0;
            };
            document.PrintPage += (s, e) =>
            {
                page++;
                Graphics g = e.Graphics;
                RectangleF area = e.MarginBounds;
                float y = area.Top;
                using (Font titleFont = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
                using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
                using (Font bold = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold))
                {
                    g.DrawString(Title, titleFont, Brushes.Black, area.Left, y);
                    g.DrawString("Page " + page.ToString(CultureInfo.CurrentCulture), font, Brushes.Gray, area.Right - 60, y);
                    y += titleFont.GetHeight(g) + 6;
                    if (page == 1)
                    {
                        foreach (string line in Header)
                        {
                            g.DrawString(line, font, Brushes.Black, area.Left, y);
                            y += font.GetHeight(g);
                        }
                        y += 6;
                        if (Picture != null)
                        {
                            // Scales the picture to the printable width, keeping its aspect ratio,
                            // but no taller than half the printable height; Max(…, 1) avoids
                            // division by zero. For example, an area of 700 × 1000 and a picture
                            // of 1400 × 700 give h = min(500, 350) = 350 and w = 700.
                            float h = System.Math.Min(area.Height / 2f, area.Width * Picture.Height / (float)System.Math.Max(Picture.Width, 1));
                            float w = h * Picture.Width / System.Math.Max(Picture.Height, 1);
                            g.DrawImage(Picture, area.Left, y, w, h);
                            y += h + 6;
                        }
                    }
                    // The columns share the printable width equally.
                    float width = Columns.Count == 0 ? area.Width : area.Width / Columns.Count;
                    for (int c = 0; c < Columns.Count; c++)
                        g.DrawString(Columns[c], bold, Brushes.Black, new RectangleF(area.Left + c * width, y, width, bold.GetHeight(g)));
                    y += bold.GetHeight(g) + 2;
                    g.DrawLine(Pens.Black, area.Left, y, area.Right, y);
                    y += 2;
                    float lineHeight = font.GetHeight(g);
                    // Prints rows until the next line would pass the bottom margin.
                    while (next < Rows.Count && y + lineHeight <= area.Bottom)
                    {
                        string[] row = Rows[next++];
                        // Cells beyond the number of columns are not printed; with no columns,
                        // only the first cell prints, across the full width.
                        for (int c = 0; c < row.Length && c < Math.Max(Columns.Count, 1); c++)
                            g.DrawString(row[c], font, Brushes.Black, new RectangleF(area.Left + c * width, y, width, lineHeight));
                        y += lineHeight;
                    }
                }
                // While rows remain, the print system calls PrintPage again for another page.
                e.HasMorePages = next < Rows.Count;
            };
            return document;
        }

        public void ShowPreview(IWin32Window owner)
        {
            // The document is disposed once ShowPreview returns.
            using (SPPrintDocument document = CreateDocument())
                document.ShowPreview(owner);
        }

        /// <summary>
        /// The header is read when the pages are printed, so these lines must be added before the
        /// preview is shown.
        /// </summary>
        public void AddProjectHeader(SPBlast project)
        {
            Header.Add("Project: " + project.FileHeader.Title);
            Header.Add("Mine: " + project.BlastHeader.Mine + "    Location: " + project.BlastHeader.Location);
            Header.Add("Customer: " + project.BlastHeader.Customer + "    Author: " + project.FileHeader.Author);
        }
    }
}
