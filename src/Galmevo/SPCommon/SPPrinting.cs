// Stand-in for the print engine: prints the plan at a scale through a WinForms print preview, with the legends drawn by the render callback.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public delegate void AfterBrickPaint(Graphics gr, RectangleF rect, object data);

	/// <summary>
	/// Shared settings of scale prints. Scale is the denominator printed as 1:Scale, and the
	/// defaults are 1:1000 with 8-point text.
	/// </summary>
	public abstract class BaseScalePrintManager
	{
		protected BaseScalePrintManager()
		{
			Scale = 1000;
			TextSize = 8.0;
			LogoHeight = 40;
		}

		public int Scale { get; set; }

		public bool BlackAndWhite { get; set; }

		public double TextSize { get; set; }

		public int LogoHeight { get; set; }

		public string Title { get; set; }

		public abstract void Preview(IWin32Window owner);
	}

	public class BlastPrintManager : BaseScalePrintManager
	{
		private readonly PrintingSystem _PrintingSystem;
		private readonly EVOpenGLControl _View;
		private readonly AfterBrickPaint _AfterPaint;

		public BlastPrintManager(PrintingSystem printingSystem, SPBaseBlast project, EVOpenGLControl view, AfterBrickPaint afterPaint, string title)
		{
			_PrintingSystem = printingSystem;
			Project = project;
			_View = view;
			_AfterPaint = afterPaint;
			Title = title;
		}

		public SPBaseBlast Project { get; }

		public override void Preview(IWin32Window owner)
		{
			// Orientation comes from the printing system's page settings, or landscape when there
			// is none. The document is disposed once the modal preview closes.
			using (var doc = new SPPrintDocument { DocumentName = Title, Landscape = _PrintingSystem?.PageSettings.Landscape ?? true })
			{
				doc.PrintPage += PrintPage;
				doc.ShowPreview(owner);
			}
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			RectangleF rect = e.MarginBounds;
			Graphics g = e.Graphics;
			// Display units make the page measure in hundredths of an inch, which the scale factor
			// below relies on.
			g.PageUnit = GraphicsUnit.Display;
			using (var font = new Font(FontFamily.GenericSansSerif, (float)TextSize + 4, FontStyle.Bold))
			{
				g.DrawString(Title ?? "", font, Brushes.Black, rect.Left, rect.Top);
				// The subtitle joins the project title, mine and scale with two spaces, leaving
				// out empty parts.
				string project = string.Join("  ", new[] { Project.FileHeader.Title, Project.BlastHeader.Mine, "1:" + Scale }.Where(t => !string.IsNullOrEmpty(t)));
				using (var small = new Font(FontFamily.GenericSansSerif, (float)TextSize))
					g.DrawString(project, small, Brushes.Black, rect.Left, rect.Top + font.GetHeight(g));
			}
			// Page units per metre of ground are 100 per inch over 0.0254 metres per inch, divided
			// by the scale, so 1:1000 gives about 3.94 units per metre.
			double unitsPerMetre = 100.0 / 0.0254 / Math.Max(1, Scale);
			EVViewport view = _View.Viewport;
			float cx = rect.Left + rect.Width / 2, cy = rect.Top + rect.Height / 2;
			// The view centre lands at the centre of the margins, and Y is flipped because page Y
			// grows downward.
			Func<T3DVector, PointF> map = p => new PointF(cx + (float)((p.X - view.CentreX) * unitsPerMetre), cy - (float)((p.Y - view.CentreY) * unitsPerMetre));
			g.SetClip(rect);
			foreach (var entity in Project.Entities())
			{
				if (!entity.IsVisible())
					continue;
				Color c = BlackAndWhite ? Color.Black : entity.Layer?.Color ?? Color.Black;
				using (var pen = new Pen(c, 1f))
				{
					var points = new System.Collections.Generic.List<PointF>();
					foreach (T3DVector p in entity.GetPoints())
						points.Add(map(p));
					// Nodes and single points get a 6-unit circle. Closed polylines with more than
					// two points are drawn as polygons, and the rest as connected lines.
					if (points.Count == 1 || entity is CommonDesign.BaseNode)
						g.DrawEllipse(pen, points[0].X - 3, points[0].Y - 3, 6, 6);
					if (points.Count > 2 && (entity as PolylineClass)?.IsClosed == true)
						g.DrawPolygon(pen, points.ToArray());
					else if (points.Count > 1)
						g.DrawLines(pen, points.ToArray());
				}
			}
			g.ResetClip();
			// The callback receives this manager as its data and runs after the clip is reset, so
			// legends can go anywhere on the page.
			_AfterPaint?.Invoke(g, rect, this);
		}
	}

	// A document that renders its pages on A4 images, as a printer would lay them out, and shows them in a preview window that can send them to a printer.
	public class SPPrintDocument : PrintDocument
	{
		public bool Landscape { get; set; }

		/// <summary>
		/// Runs the document's print handlers directly on A4-sized bitmaps at 100 units per inch,
		/// 1169 by 827 in landscape, with a 50-unit margin. It makes one bitmap per page until a
		/// handler stops asking for more pages.
		/// </summary>
		public List<Bitmap> RenderPages()
		{
			var pages = new List<Bitmap>();
			Rectangle page = Landscape ? new Rectangle(0, 0, 1169, 827) : new Rectangle(0, 0, 827, 1169);
			OnBeginPrint(new PrintEventArgs());
			bool more = true;
			// The 200-page cap ends the loop if a handler never clears HasMorePages.
			while (more && pages.Count < 200)
			{
				var bitmap = new Bitmap(page.Width, page.Height);
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					var e = new PrintPageEventArgs(g, Rectangle.Inflate(page, -50, -50), page, null);
					OnPrintPage(e);
					more = e.HasMorePages;
				}
				pages.Add(bitmap);
			}
			OnEndPrint(new PrintEventArgs());
			return pages;
		}

		public void ShowPreview(IWin32Window owner)
		{
			// The preview lists every page scaled to 820 wide with its aspect kept, so a portrait
			// page is 1159 high. Print runs the same handlers through the printer.
			List<Bitmap> pages = RenderPages();
			using (var form = new Form { Text = "Print preview: " + DocumentName, Width = 900, Height = 700, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false })
			{
				var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
				foreach (Bitmap b in pages)
					panel.Controls.Add(new PictureBox { Image = b, SizeMode = PictureBoxSizeMode.Zoom, Width = 820, Height = 820 * b.Height / b.Width, Margin = new Padding(10) });
				var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
				var print = new Button { Text = "Print", AutoSize = true };
				print.Click += (s, e) =>
				{
					try
					{
						Print();
					}
					catch (InvalidPrinterException ex)
					{
						MessageBox.Show(form, ex.Message, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				};
				var close = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.Cancel };
				buttons.Controls.AddRange(new Control[] { print, close, new Label { Text = pages.Count + " page(s)", AutoSize = true, Padding = new Padding(6) } });
				form.Controls.Add(panel);
				form.Controls.Add(buttons);
				form.CancelButton = close;
				form.ShowDialog(owner);
			}
			// The bitmaps are disposed only after the modal form has closed and no longer shows
			// them.
			pages.ForEach(b => b.Dispose());
		}
	}
}
