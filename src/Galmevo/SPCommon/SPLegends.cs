// The legends and summary drawn over the plan and on prints: hole states, hole flags, hole data, ties, and the blast summary block.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	internal static class LegendPainter
	{
		/// <summary>
		/// Draws a boxed legend with a bold title and one colour swatch per entry, at area.Left +
		/// 10 with its top at y. It returns the height used plus a 6-unit gap so callers can stack
		/// the next legend. With a 12-unit font and three entries, line is 14 and the box 14 × 4 +
		/// 6 = 62, so it returns 68. It returns 0 and draws nothing when there is no graphics, no
		/// entries, or when drawing throws.
		/// </summary>
		public static int Draw(Graphics g, RectangleF area, float y, string title, IList<Tuple<Color, string>> entries, bool blackAndWhite, float textSize, ref bool errorLogged)
		{
			// The empty check also keeps entries.Max below from throwing on an empty list.
			if (g == null || entries.Count == 0)
				return 0;
			try
			{
				using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(5f, textSize)))
				using (var bold = new Font(font, FontStyle.Bold))
				using (var text = new SolidBrush(Color.Black))
				using (var back = new SolidBrush(Color.FromArgb(220, Color.White)))
				{
					float line = font.GetHeight(g) + 2;
					// The widest entry also needs room for its square swatch, one line high, plus
					// the gaps on either side.
					float width = Math.Max(g.MeasureString(title, bold).Width, entries.Max(e => g.MeasureString(e.Item2, font).Width) + line + 4) + 8;
					float height = line * (entries.Count + 1) + 6;
					float x = area.Left + 10;
					g.FillRectangle(back, x, y, width, height);
					g.DrawRectangle(Pens.Gray, x, y, width, height);
					g.DrawString(title, bold, text, x + 4, y + 3);
					for (int i = 0; i < entries.Count; i++)
					{
						float ey = y + 3 + line * (i + 1);
						using (var swatch = new SolidBrush(blackAndWhite ? Color.Black : entries[i].Item1))
							g.FillRectangle(swatch, x + 4, ey + 2, line - 4, line - 4);
						g.DrawString(entries[i].Item2, font, text, x + line + 4, ey);
					}
					return (int)Math.Ceiling(height) + 6;
				}
			}
			catch (Exception ex)
			{
				// Only the first failure is logged until the caller's flag is reset, so a legend
				// that fails on every repaint does not flood the log.
				if (!errorLogged)
				{
					errorLogged = true;
					AppUtils.LogError("Legend not drawn: " + ex.Message);
				}
				return 0;
			}
		}
	}

	public static class SPHoleViewObj
	{
		private static bool _ErrorLogged;

		/// <summary>
		/// This order is the order of the state legend, and the None state is labelled Designed.
		/// </summary>
		public static readonly Tuple<SPHoleState, Color>[] StateColours =
		{
			Tuple.Create(SPHoleState.None, Color.LightGray),
			Tuple.Create(SPHoleState.Drilled, Color.SaddleBrown),
			Tuple.Create(SPHoleState.Dipped, Color.SteelBlue),
			Tuple.Create(SPHoleState.PartiallyLoaded, Color.Orange),
			Tuple.Create(SPHoleState.FullyLoaded, Color.Red),
			Tuple.Create(SPHoleState.Stemmed, Color.DarkGreen),
			Tuple.Create(SPHoleState.Abandoned, Color.Black),
			Tuple.Create(SPHoleState.RedrillRequired, Color.Magenta),
			Tuple.Create(SPHoleState.Misfire, Color.Purple),
		};

		/// <summary>
		/// Clears the flag these legends share, so the next drawing failure is logged again.
		/// </summary>
		public static void ResetErrorSampling() => _ErrorLogged = false;

		private static List<Tuple<Color, string>> StateEntries() => StateColours.Select(s => Tuple.Create(s.Item2, s.Item1 == SPHoleState.None ? "Designed" : s.Item1.ToString())).ToList();

		/// <summary>
		/// Lists only the flags that at least one hole carries, each with its count, such as Wet
		/// (4). Holes that are not SPHole are not counted.
		/// </summary>
		private static List<Tuple<Color, string>> FlagEntries(SPBaseBlast project)
		{
			List<SPHole> holes = project.Holes().OfType<SPHole>().ToList();
			var entries = new List<Tuple<Color, string>>();
			Action<Color, string, Func<SPHole, bool>> add = (c, name, test) =>
			{
				int n = holes.Count(test);
				if (n > 0)
				{
					entries.Add(Tuple.Create(c, string.Format(CultureInfo.CurrentCulture, "{0} ({1})", name, n)));
				}
			};
			add(Color.Blue, "Wet", h => h.HoleStateIsWet);
			add(Color.Magenta, "Redrill required", h => h.HoleStateIsRedrillRequired);
			add(Color.Orange, "Backfill required", h => h.HoleStateIsBackfillRequired);
			add(Color.Purple, "Potential misfire", h => h.HoleStateIsPotentialMisfire);
			add(Color.Teal, "Incomplete actuals", h => h.IncompleteActuals);
			return entries;
		}

		private static List<Tuple<Color, string>> HoleDataEntries(SPBaseBlast project)
		{
			List<BaseHole> holes = project.Holes().ToList();
			// An empty project gives no entries, so no legend is drawn and Average is never called
			// on an empty list.
			if (holes.Count == 0)
				return new List<Tuple<Color, string>>();
			return new List<Tuple<Color, string>>
			{
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Holes: {0}", holes.Count)),
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Diameter: {0:0} mm", holes.Average(h => h.Diameter))),
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Mean length: {0:0.0} m", holes.Average(h => h.Length))),
			};
		}

		/// <summary>
		/// Adds the height drawn to offset, so legends drawn in turn on the same view stack
		/// downward instead of overlapping.
		/// </summary>
		private static void DrawOnView(EVOpenGLControl view, string title, List<Tuple<Color, string>> entries, ref int offset) => offset += LegendPainter.Draw(view.CurrentGraphics, view.ClientRectangle, offset, title, entries, false, 8f, ref _ErrorLogged);

		public static void DrawHoleLegend(SPBaseBlast project, EVOpenGLControl view, ref int offset) => DrawOnView(view, "Holes", HoleDataEntries(project), ref offset);

		public static void DrawHoleStateLegend(SPBaseBlast project, EVOpenGLControl view, ref int offset) => DrawOnView(view, "Hole states", StateEntries(), ref offset);

		public static void DrawHoleFlagsLegend(SPBaseBlast project, EVOpenGLControl view, ref int offset) => DrawOnView(view, "Hole flags", FlagEntries(project), ref offset);

		/// <summary>
		/// Print legends start startY below the top of rect, and startY is advanced by the height
		/// drawn.
		/// </summary>
		public static void PrintRenderHoleStateLegend(Graphics gr, RectangleF rect, bool blackAndWhite, float textSize, bool screenPrint, ref int startY) => startY += LegendPainter.Draw(gr, rect, rect.Top + startY, "Hole states", StateEntries(), blackAndWhite, textSize, ref _ErrorLogged);

		public static void PrintRenderHoleFlagsLegend(Graphics gr, RectangleF rect, SPBaseBlast project, bool blackAndWhite, float textSize, bool screenPrint, ref int startY) => startY += LegendPainter.Draw(gr, rect, rect.Top + startY, "Hole flags", FlagEntries(project), blackAndWhite, textSize, ref _ErrorLogged);
	}

	public static class SPTieLegend
	{
		private static bool _ErrorLogged;
		private static readonly Color[] Palette = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal, Color.Olive };

		public static void ResetErrorSampling() => _ErrorLogged = false;

		/// <summary>
		/// Each distinct delay gets one entry, in ascending order.
		/// </summary>
		private static List<double> Delays(SPBaseBlast project) => project.Entities().OfType<SPTie>().Select(t => t.Delay).Distinct().OrderBy(d => d).ToList();

		private static List<Tuple<Color, string>> Entries(SPBaseBlast project)
		{
			List<SPTie> ties = project.Entities().OfType<SPTie>().ToList();
			// Colours follow the delay's rank and cycle through the palette, so a ninth delay
			// reuses the first colour. The count is the number of ties whose delay equals that
			// value exactly.
			return Delays(project).Select((d, i) => Tuple.Create(Palette[i % Palette.Length],
				string.Format(CultureInfo.CurrentCulture, "{0:0} ms ({1})", d, ties.Count(t => t.Delay == d)))).ToList();
		}

		public static void DrawTieLegend(SPBaseBlast project, EVOpenGLControl view)
		{
			RectangleF area = view.ClientRectangle;
			// The legend goes in a 180-wide strip at the right edge of the view, 10 units below
			// the top.
			LegendPainter.Draw(view.CurrentGraphics, new RectangleF(area.Right - 180, area.Top, 180, area.Height), area.Top + 10, "Ties", Entries(project), false, 8f, ref _ErrorLogged);
		}

		public static void PrintTieLegend(SPBaseBlast project, Graphics gr, RectangleF rect, bool blackAndWhite, float weight, float textSize, bool screenPrint) => LegendPainter.Draw(gr, new RectangleF(rect.Right - 200, rect.Top, 200, rect.Height), rect.Top + 10, "Ties", Entries(project), blackAndWhite, textSize, ref _ErrorLogged);
	}

	public class SPSummaryBlock
	{
		private static bool _ErrorLogged;
		private readonly SPBaseBlast _Project;

		public SPSummaryBlock(SPBaseBlast project) => _Project = project;

		public static void ResetErrorSampling() => _ErrorLogged = false;

		/// <summary>
		/// Totals drilled metres and explosive mass over all holes, and reads the volume only after
		/// making sure it is calculated. The powder factor is mass over volume, so 1200 kg over
		/// 3000 m³ gives 0.40. It is 0 when the volume is not positive.
		/// </summary>
		public List<Tuple<Color, string>> Lines()
		{
			List<BaseHole> holes = _Project.Holes().ToList();
			double metres = holes.Sum(h => h.Length);
			double mass = holes.Sum(h => h.Loading.ExplosiveMass(h.Diameter));
			_Project.VolumeCalc.ForceCalculationIfRequired();
			double volume = _Project.VolumeCalc.Volume;
			return new List<Tuple<Color, string>>
			{
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Holes: {0}", holes.Count)),
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Drilled: {0:0.0} m", metres)),
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Explosive: {0:0} kg", mass)),
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Volume: {0:0} m³", volume)),
				Tuple.Create(Color.Black, string.Format(CultureInfo.CurrentCulture, "Powder factor: {0:0.00} kg/m³", volume > 0 ? mass / volume : 0.0)),
			};
		}

		public void Draw(EVOpenGLControl view)
		{
			// The user setting picks the corner; with no project the position falls back to 0.
			int position = _Project?.UserSettings.SummaryBlockPosition ?? 0;
			if (position == SummaryBlockPosition.None)
				return;
			RectangleF area = view.ClientRectangle;
			bool right = position == SummaryBlockPosition.TopRight || position == SummaryBlockPosition.BottomRight;
			bool bottom = position == SummaryBlockPosition.BottomLeft || position == SummaryBlockPosition.BottomRight;
			var box = new RectangleF(right ? area.Right - 200 : area.Left, area.Top, 200, area.Height);
			// A bottom block starts 130 units above the bottom edge and a top one 10 units below
			// the top. The block sits 10 units in from the left of its 200-wide strip.
			LegendPainter.Draw(view.CurrentGraphics, box, bottom ? area.Bottom - 130 : area.Top + 10, "Summary", Lines(), false, 8f, ref _ErrorLogged);
		}

		/// <summary>
		/// On prints the block always goes at the bottom right, in a 220-wide strip, 140 units
		/// above the bottom of rect.
		/// </summary>
		public void Draw(Graphics gr, RectangleF rect, bool screenPrint) => LegendPainter.Draw(gr, new RectangleF(rect.Right - 220, rect.Top, 220, rect.Height), rect.Bottom - 140, "Summary", Lines(), false, 8f, ref _ErrorLogged);
	}
}
