// The electronic blasting system commands of a project: programming, clearing and shifting detonator delays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Each editing command gathers its holes through Targets and applies its edit through Change,
	/// so the edit forms one undo transaction.
	/// </summary>
	public class SPEBSUtils
	{
		private readonly SPBlast _Project;

		public SPEBSUtils(SPBlast project) => _Project = project;

		/// <summary>
		/// Uses the selected holes if any are selected; otherwise every SPHole in the project. An
		/// empty selection therefore acts on the whole blast.
		/// </summary>
		private List<SPHole> Targets()
		{
			List<SPHole> selected = _Project.Selected<SPHole>().ToList();
			return selected.Count > 0 ? selected : _Project.Holes().OfType<SPHole>().ToList();
		}

		/// <summary>
		/// The target list is taken before the transaction starts. Each hole is marked for edit
		/// undo before change runs on it, then redrawn. After the commit, timing is invalidated and
		/// the project is flagged modified.
		/// </summary>
		private void Change(string description, Action<SPHole> change)
		{
			List<SPHole> holes = Targets();
			_Project.UndoManager.BeginTransaction(description);
			foreach (SPHole hole in holes)
			{
				_Project.UndoManager.MarkForEditUndo(hole);
				change(hole);
				hole.InvalidateDisplay();
			}
			_Project.UndoManager.CommitTransaction();
			_Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
			_Project.SetModified();
		}

		/// <summary>
		/// Returns null whenever the answer fails to parse. Cancel also gives null, because
		/// InputBox returns an empty string. Parsing uses the current culture, matching the
		/// prefilled text, so a comma-decimal locale accepts "12,5".
		/// </summary>
		private static double? AskNumber(IWin32Window owner, string prompt, double value)
		{
			string answer = Interaction.InputBox(prompt, "EBS", value.ToString(CultureInfo.CurrentCulture));
			double result;
			return double.TryParse(answer, NumberStyles.Float, CultureInfo.CurrentCulture, out result) ? result : (double?)null;
		}

		public void DeProgramEBS(IWin32Window owner, bool keepFired)
		{
			Change("De-program manually set holes", h =>
			{
				// Only inits with a programmed time (not negative) that differs from the hole's
				// firing time are reset to -1. Example: firing time 100 with inits at 100 and 150
				// resets only the 150 one.
				foreach (SPEBSInit init in h.EBSInits.Where(i => i.ProgramTime >= 0.0 && i.ProgramTime != h.FiringTime))
				{
					init.ProgramTime = -1.0;
					if (!keepFired)
						init.Fired = true;
				}
			});
		}

		/// <summary>
		/// Resets every init of every target hole to unprogrammed (-1), whatever its time.
		/// </summary>
		public void DeProgramEBS2(IWin32Window owner) => Change("De-program EBS", h => h.EBSInits.ForEach(i => i.ProgramTime = -1.0));

		public void ClearIkonFlags(IWin32Window owner, bool all)
		{
			Change("Clear EBS flags", h =>
			{
				foreach (SPEBSInit init in h.EBSInits)
					init.Fired = true;
			});
		}

		public void ConvertPyro(IWin32Window owner)
		{
			Change("Convert to EBS", h =>
			{
				// Only holes with no inits get one. It is placed 0.5 m short of the hole length,
				// but never above depth 0, and is programmed at the hole's firing time. Example:
				// length 12 gives depth 11.5, and length 0.3 gives 0.
				if (h.EBSInits.Count == 0)
				{
					h.EBSInits.Add(new SPEBSInit { Depth = Math.Max(0.0, h.Length - 0.5), ProgramTime = h.FiringTime });
				}
			});
		}

		public void AddSubtractTime(IWin32Window owner)
		{
			double? ms = AskNumber(owner, "Time to add to the delays (ms; negative to subtract):", 0.0);
			// Cancel or unparsable input returns before any undo transaction is opened.
			if (!ms.HasValue)
				return;
			Change("Add/subtract EBS time", h =>
			{
				// Unprogrammed inits keep -1. Programmed times and the firing time are clamped at
				// 0. Example: an init at 20 ms shifted by -50 becomes 0.
				foreach (SPEBSInit init in h.EBSInits.Where(i => i.ProgramTime >= 0.0))
					init.ProgramTime = Math.Max(0.0, init.ProgramTime + ms.Value);
				h.FiringTime = Math.Max(0.0, h.FiringTime + ms.Value);
			});
		}

		public void ReApplyTools(IWin32Window owner)
		{
			Change("Re-apply EBS timing", h =>
			{
				// Copies the firing time into every init, including unprogrammed ones.
				foreach (SPEBSInit init in h.EBSInits)
					init.ProgramTime = h.FiringTime;
			});
		}

		public void EditEBSOptions(IWin32Window owner)
		{
			// The dialog result is ignored, so the project is flagged modified even after Cancel.
			SPEditDialogs.EditObject(owner, "EBS options", _Project.SPDefaultValues);
			_Project.SetModified();
		}

		public void AdjustIntervals(IWin32Window owner)
		{
			double? interval = AskNumber(owner, "Interval between holes (ms):", 25.0);
			if (!interval.HasValue)
				return;
			// Holes are ordered by current firing time, and the first keeps its time; hole i gets
			// start + i × interval. Example: times 40, 10, 70 with interval 25 become 35, 10, 60.
			List<SPHole> ordered = Targets().OrderBy(h => h.FiringTime).ToList();
			if (ordered.Count == 0)
				return;
			double start = ordered[0].FiringTime;
			// New times are computed before Change runs, keyed by hole. Change takes its targets
			// again, which are the same holes.
			var times = ordered.Select((h, i) => Tuple.Create(h, start + i * interval.Value)).ToDictionary(t => t.Item1, t => t.Item2);
			Change("Adjust EBS intervals", h =>
			{
				h.FiringTime = times[h];
				// Every init of the hole is programmed to its new firing time.
				foreach (SPEBSInit init in h.EBSInits)
					init.ProgramTime = h.FiringTime;
			});
		}
	}
}
