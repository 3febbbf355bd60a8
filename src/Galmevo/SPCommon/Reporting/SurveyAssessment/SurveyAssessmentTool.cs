// The survey assessment tool: how far the holes in the box dragged lie from their design (collar and toe), hole by hole.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.SPCommon.Tools;

namespace Galmevo.SPCommon.Reporting.SurveyAssessment
{
	/// <summary>
	/// Holes inside the dragged box are compared with their design, which is the first snapshot
	/// each hole holds, and the results are shown in a text dialog.
	/// </summary>
	public class SurveyAssessmentTool : SPBaseTool
	{
		public SurveyAssessmentTool(BarButtonItem button)
			: base(button)
		{
		}

		protected override int PointsNeeded => 2;

		/// <summary>
		/// The hole's first snapshot is read back into a scratch SPHole as the design, and the
		/// method returns the collar distance and then the toe distance; it returns null when the
		/// hole has no snapshot. Example: a collar at (100, 200, 50) against a design collar at
		/// (100, 203, 50) gives 3.
		/// </summary>
		public static Tuple<double, double> Deviation(SPHole hole)
		{
			SPHoleSnapshot design = hole.Snapshots.FirstOrDefault();
			if (design == null)
				return null;
			var d = new SPHole();
			d.ReadXml(design.State);
			return Tuple.Create(hole.Coords.MagnOfDifference(d.Coords), hole.Toe.MagnOfDifference(d.Toe));
		}

		protected override void Complete(IEditView view, List<T3DVector> points)
		{
			if (Project == null)
				return;
			// Sorting the two corners lets the box be dragged in any direction. Only the collar's
			// X and Y are tested, so Z and the toe play no part in picking holes.
			double minX = Math.Min(points[0].X, points[1].X), maxX = Math.Max(points[0].X, points[1].X);
			double minY = Math.Min(points[0].Y, points[1].Y), maxY = Math.Max(points[0].Y, points[1].Y);
			List<SPHole> holes = Project.Holes().OfType<SPHole>().Where(h => h.Coords.X >= minX && h.Coords.X <= maxX && h.Coords.Y >= minY && h.Coords.Y <= maxY).ToList();
			var report = new StringBuilder("Hole\tCollar (m)\tToe (m)\r\n");
			var found = new List<Tuple<double, double>>();
			foreach (SPHole h in holes)
			{
				Tuple<double, double> dev = Deviation(h);
				if (dev != null)
				{
					found.Add(dev);
					report.AppendFormat(CultureInfo.CurrentCulture, "{0}\t{1:0.00}\t{2:0.00}\r\n", h.HoleID, dev.Item1, dev.Item2);
				}
			}
			// Average and Max throw on an empty sequence, so the summary rows appear only when at
			// least one hole had a design. Holes without a design still count in the total.
			if (found.Count > 0)
			{
				report.AppendFormat(CultureInfo.CurrentCulture, "Mean\t{0:0.00}\t{1:0.00}\r\nMax\t{2:0.00}\t{3:0.00}\r\n",
					found.Average(f => f.Item1), found.Average(f => f.Item2), found.Max(f => f.Item1), found.Max(f => f.Item2));
			}
			report.AppendFormat(CultureInfo.CurrentCulture, "{0} holes, {1} with a design to compare", holes.Count, found.Count);
			SPEditDialogs.EditText(System.Windows.Forms.Form.ActiveForm, "Survey assessment", report.ToString());
		}
	}
}
