// Stand-in for the print engine: prints the plan at a scale through a WinForms print preview, with the legends drawn by the render callback.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon;

public delegate void AfterBrickPaint(Graphics gr, RectangleF rect, object data);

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
		using (var doc = new PrintDocument())
		using (var preview = new PrintPreviewDialog { Document = doc })
		{
			doc.DefaultPageSettings.Landscape = _PrintingSystem?.PageSettings.Landscape ?? true;
			doc.PrintPage += PrintPage;
			preview.ShowDialog(owner);
		}
	}

	private void PrintPage(object sender, PrintPageEventArgs e)
	{
		RectangleF rect = e.MarginBounds;
		Graphics g = e.Graphics;
		g.PageUnit = GraphicsUnit.Display;
		using (var font = new Font(FontFamily.GenericSansSerif, (float)TextSize + 4, FontStyle.Bold))
			g.DrawString(Title ?? "", font, Brushes.Black, rect.Left, rect.Top);
		double unitsPerMetre = 100.0 / 0.0254 / Math.Max(1, Scale);
		EVViewport view = _View.Viewport;
		float cx = rect.Left + rect.Width / 2, cy = rect.Top + rect.Height / 2;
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
				if (points.Count == 1 || entity is CommonDesign.BaseNode)
					g.DrawEllipse(pen, points[0].X - 3, points[0].Y - 3, 6, 6);
				if (points.Count > 1)
					g.DrawLines(pen, points.ToArray());
			}
		}
		g.ResetClip();
		_AfterPaint?.Invoke(g, rect, this);
	}
}
