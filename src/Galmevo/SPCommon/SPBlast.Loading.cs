// The loading, timing and vibration operations of a blast project: loading rules, decks, detonators and the vibration boundary.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPCommon.Vibration;
using Microsoft.VisualBasic;

namespace Galmevo.SPCommon
{
	public partial class SPBlast
	{
		/// <summary>
		/// Returns false and leaves the hole untouched when no rule applies. Stemming is capped at
		/// the hole length, and the charge column is the rest of the hole scaled by LoadingFactor
		/// clamped to 0..1. For example, length 10, stemming 3 and factor 0.8 give a column of 5.6:
		/// stemming from 0 to 4.4 and product from 4.4 to 10.
		/// </summary>
		private bool LoadHole(SPHole hole)
		{
			SPLoadingRule rule = LoadingRules.RuleFor(hole);
			if (rule == null)
				return false;
			double length = hole.Length;
			double stem = Math.Min(rule.Stemming, length);
			double column = (length - stem) * Math.Max(0.0, Math.Min(1.0, hole.LoadingFactor));
			// The product is looked up first in the project resources, then in the library, and is
			// otherwise created from the rule's RID, name and density.
			var product = Resources.Find(rule.ProductRID) as ExplResource ?? RMLibraryMgr.GetDataInterface().AllResources().OfType<ExplResource>().FirstOrDefault(r => r.RID == rule.ProductRID)
				?? new ExplResource(rule.ProductRID, rule.ProductName) { Density = rule.ProductDensity };
			Resources.Add(product);
			hole.Loading.Decks.Clear();
			// A stemming deck is always added. When the column is zero it fills the whole hole and
			// no product deck follows.
			hole.Loading.Decks.Add(new HoleLoadingDeck(new ExplResource("STEMMING", "Stemming") { Density = 0.0 }, 0.0, length - column));
			if (column > 0)
				hole.Loading.Decks.Add(new HoleLoadingDeck(product, length - column, length));
			hole.Loading.ManuallyEditted = false;
			return true;
		}

		/// <summary>
		/// Loads only holes that have a rule and, unless includeManual is set, are not manually
		/// edited. leftOut counts all the others. For example, 10 holes with 2 manual and 1 without
		/// a rule give 7 loaded and 3 left out.
		/// </summary>
		private void ApplyRulesTo(string description, IEnumerable<SPHole> holes, bool includeManual, out int loaded, out int leftOut)
		{
			List<SPHole> list = holes.ToList();
			List<SPHole> matched = list.Where(h => (includeManual || !h.Loading.ManuallyEditted) && LoadingRules.RuleFor(h) != null).ToList();
			Change(description, matched, h => LoadHole(h));
			loaded = matched.Count;
			leftOut = list.Count - matched.Count;
			Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
			RefreshViews();
		}

		public void ApplyRules()
		{
			int loaded, leftOut;
			ApplyRulesTo("Apply loading rules", Holes().OfType<SPHole>(), false, out loaded, out leftOut);
		}

		public void ApplyRulesEx(ItemSelection selection)
		{
			int loaded, leftOut;
			ApplyRulesTo("Apply loading rules", TargetHoles(selection), false, out loaded, out leftOut);
		}

		/// <summary>
		/// Setting adjust also reloads manually edited holes. The two extra counts are taken after
		/// loading: holes with empty loading, and holes with any initiation whose program time is
		/// negative.
		/// </summary>
		public void ReapplyRules(ItemSelection selection, bool adjust, out int holesLoaded, out int holesUnloaded, out int holesLeftOut, out int holesLeftUnprogrammed)
		{
			List<SPHole> holes = TargetHoles(selection);
			ApplyRulesTo("Reapply loading rules", holes, adjust, out holesLoaded, out holesLeftOut);
			holesUnloaded = holes.Count(h => h.Loading.IsEmpty);
			holesLeftUnprogrammed = holes.Count(h => h.EBSInits.Any(i => i.ProgramTime < 0.0));
		}

		public void ReapplyRulesCosmosDisableRules(NotifyHolesImported result)
		{
			int loaded, leftOut;
			ApplyRulesTo("Reapply loading rules", Holes().OfType<SPHole>(), false, out loaded, out leftOut);
		}

		public void ReapplyRulesCosmosNewMeasurements(NotifyHolesImported result)
		{
			// Reloads only holes whose ID is listed in the result, ignoring case, including
			// manually edited ones. A null result reloads nothing.
			var ids = new HashSet<string>(result?.HolesReceiveMeasurement ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
			int loaded, leftOut;
			ApplyRulesTo("Reapply loading rules", Holes().OfType<SPHole>().Where(h => ids.Contains(h.HoleID)), true, out loaded, out leftOut);
		}

		public void ClearRules()
		{
			LoadingRules.Rules.Clear();
			IsDirty = true;
		}

		public void EditRules()
		{
			SPHole sample = Holes().OfType<SPHole>().FirstOrDefault();
			// The first hole supplies sample length and diameter to the dialog. The project is
			// flagged dirty only when the dialog returns true.
			if (Galmevo.CommonDesign.Forms.frmEditOldLoadingRules.Execute(Form.ActiveForm ?? Adapa.WinForms.AppUtils.MainForm, LoadingRules, UndoManager, sample != null, sample?.Length ?? 0.0, sample?.Diameter ?? 0.0, 0.0))
				IsDirty = true;
		}

		/// <summary>
		/// Shows the first target hole's decks as "top,bottom,RID" lines and applies the edited
		/// text to every target hole. Any line with fewer than three fields or a top or bottom that
		/// does not parse aborts with no change, and a null result means the user cancelled.
		/// </summary>
		public void EditLoading(bool all)
		{
			List<SPHole> holes = TargetHoles(all);
			if (holes.Count == 0)
				return;
			SPHole first = holes[0];
			string text = string.Join(Environment.NewLine, first.Loading.Decks.Select(d => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", d.Top, d.Bottom, d.Explosive?.RID)));
			string edited = SPEditDialogs.EditText(Form.ActiveForm, "Loading: top,bottom,product", text);
			if (edited == null)
				return;
			var decks = new List<Tuple<double, double, string>>();
			foreach (string line in edited.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] f = line.Split(',');
				double top, bottom;
				if (f.Length < 3 || !double.TryParse(f[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out top)
					|| !double.TryParse(f[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out bottom))
				{
					return;
				}
				decks.Add(Tuple.Create(top, bottom, f[2].Trim()));
			}
			Change("Edit loading", holes, h =>
			{
				h.Loading.Decks.Clear();
				foreach (var d in decks)
				{
					// An unknown RID creates a resource that uses the RID as its name. Each bottom
					// is capped at that hole's length.
					var product = Resources.Find(d.Item3) as ExplResource ?? new ExplResource(d.Item3, d.Item3);
					Resources.Add(product);
					h.Loading.Decks.Add(new HoleLoadingDeck(product, d.Item1, Math.Min(d.Item2, h.Length)));
				}
				h.Loading.ManuallyEditted = true;
			});
			Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
		}

		public void EmptyHoles(ItemSelection selection, bool adjust)
		{
			// Setting adjust also empties manually edited holes.
			Change("Empty holes", TargetHoles(selection).Where(h => adjust || !h.Loading.ManuallyEditted), h =>
			{
				h.Loading.Decks.Clear();
				h.Loading.ManuallyEditted = false;
			});
			Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
		}

		/// <summary>
		/// The first snapshot is taken as the design, and the collar and toe are restored from it.
		/// Holes without snapshots only have their state and IncompleteActuals flag reset.
		/// </summary>
		public void ResetDesign(bool all)
		{
			Change("Reset design", TargetHoles(all), h =>
			{
				SPHoleSnapshot design = h.Snapshots.FirstOrDefault();
				if (design != null)
				{
					var d = new SPHole();
					d.ReadXml(design.State);
					h.Coords = d.Coords;
					h.Toe = d.Toe;
				}
				h.State = SPHoleState.None;
				h.IncompleteActuals = false;
			});
		}

		public void SetLoadingFactor(bool all)
		{
			List<SPHole> holes = TargetHoles(all);
			if (holes.Count == 0)
				return;
			string answer = Interaction.InputBox("Loading factor (0 to 1):", "Loading factor", holes[0].LoadingFactor.ToString(System.Globalization.CultureInfo.CurrentCulture));
			double factor;
			// The factor is read in the current culture and must lie within 0..1 inclusive;
			// otherwise nothing changes.
			if (!double.TryParse(answer, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out factor) || factor < 0 || factor > 1)
				return;
			Change("Set loading factor", holes, h => h.LoadingFactor = factor);
		}

		public void ClearSpecificEnergy(bool all) => Change("Clear specific energy", TargetHoles(all).Where(h => h.SpecificEnergy.Count > 0), h => h.SpecificEnergy.Clear());

		/// <summary>
		/// Clamps each deck into 0..length with top no greater than bottom, then drops empty decks.
		/// For a length of 8, a 7..9 deck becomes 7..8, and a 9..10 deck becomes 8..8 and is
		/// removed.
		/// </summary>
		public void VerifyLoading()
		{
			foreach (SPHole h in Holes().OfType<SPHole>())
			{
				double length = h.Length;
				foreach (HoleLoadingDeck d in h.Loading.Decks)
				{
					d.Bottom = Math.Min(d.Bottom, length);
					d.Top = Math.Max(0.0, Math.Min(d.Top, d.Bottom));
				}
				h.Loading.Decks.RemoveAll(d => d.Length <= 0.0);
			}
		}

		public void ApplyInitRules()
		{
			// Only holes without initiations get one, placed 0.5 above the toe but not above the
			// collar and programmed at the hole's firing time.
			Change("Apply initiation rules", Holes().OfType<SPHole>().Where(h => h.EBSInits.Count == 0), h =>
				h.EBSInits.Add(new SPEBSInit { Depth = Math.Max(0.0, h.Length - 0.5), ProgramTime = h.FiringTime }));
			Invalidate(SPInvalidationSet.INVLD_TIMING);
			RefreshViews();
		}

		/// <summary>
		/// Works on the selection, or on all holes when nothing is selected, and needs at least
		/// three. Firing times are spread evenly between the first and last. For example, 0, 10, 50
		/// and 100 become 0, 33.3, 66.7 and 100.
		/// </summary>
		public void AdjustHoleIncrements()
		{
			List<SPHole> holes = Selected<SPHole>().ToList();
			if (holes.Count == 0)
				holes = Holes().OfType<SPHole>().ToList();
			List<SPHole> ordered = holes.OrderBy(h => h.FiringTime).ToList();
			if (ordered.Count < 3)
				return;
			double first = ordered[0].FiringTime, last = ordered[ordered.Count - 1].FiringTime;
			var times = ordered.Select((h, i) => Tuple.Create(h, first + (last - first) * i / (ordered.Count - 1))).ToDictionary(t => t.Item1, t => t.Item2);
			Change("Adjust hole increments", ordered, h => h.FiringTime = times[h]);
			Invalidate(SPInvalidationSet.INVLD_TIMING);
			RefreshViews();
		}

		public void TimeFromTies(string description)
		{
			Dictionary<Guid, double> times = TieTimes(Holes(), Entities().OfType<SPTie>());
			// Only holes whose computed time differs from their current time are changed.
			Change(description, Holes().Where(h => times.ContainsKey(h.ID) && times[h.ID] != h.FiringTime), h => h.FiringTime = times[h.ID]);
			Invalidate(SPInvalidationSet.INVLD_TIMING);
		}

		// The firing time of each tied hole: the earliest arrival along the ties from the start holes (tied from, never to), each tie adding its delay.
		public static Dictionary<Guid, double> TieTimes(IEnumerable<BaseHole> holes, IEnumerable<SPTie> ties)
		{
			List<SPTie> list = ties.ToList();
			Dictionary<Guid, BaseHole> byID = holes.ToDictionary(h => h.ID);
			// Start holes keep their own firing times, and every time propagates from them. Ties
			// into holes not in the list are ignored.
			Dictionary<Guid, double> times = byID.Values.Where(h => list.Any(t => t.FromHole == h.ID) && !list.Any(t => t.ToHole == h.ID)).ToDictionary(h => h.ID, h => h.FiringTime);
			// At most one more pass than there are ties, stopping early once nothing improves. For
			// example, A at 0, A to B 17, B to C 42 and A to C 100 give C a time of 59.
			for (int pass = 0; pass <= list.Count; pass++)
			{
				bool changed = false;
				foreach (SPTie t in list.Where(t => times.ContainsKey(t.FromHole) && byID.ContainsKey(t.ToHole)))
				{
					double time = times[t.FromHole] + t.Delay, current;
					if (!times.TryGetValue(t.ToHole, out current) || time < current)
					{
						times[t.ToHole] = time;
						changed = true;
					}
				}
				if (!changed)
					break;
			}
			return times;
		}

		public List<string> EBSErrors { get; } = new List<string>();

		/// <summary>
		/// Lists each non-empty InitID that is used more than once across all holes, ignoring case,
		/// and returns how many there are.
		/// </summary>
		public int ValidateEBS()
		{
			EBSErrors.Clear();
			EBSErrors.AddRange(Holes().OfType<SPHole>().SelectMany(h => h.EBSInits).Where(i => !string.IsNullOrEmpty(i.InitID))
				.GroupBy(i => i.InitID, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1).Select(g => g.Key));
			return EBSErrors.Count;
		}

		public List<EncoderInfo> GetEncoderInfo() => Holes().OfType<SPHole>().SelectMany(h => h.EBSInits).Select(i => i.Encoder).Distinct().OrderBy(e => e).Select(e => new EncoderInfo(e)).ToList();

		public IEnumerable<EncoderInitPoint> EncoderInitPoints(EncoderInfo encoder) => Holes().OfType<SPHole>().SelectMany(h => h.EBSInits.Where(i => i.Encoder == encoder.EncoderId).Select(i => new EncoderInitPoint(h, i))).ToList();

		/// <summary>
		/// Sorts loaded holes by firing time and, from each hole, sums the charges that fire before
		/// that hole's time plus DefaultWindowMs, keeping the largest sum. With a window of 8,
		/// charges of 10 at 0, 20 at 5 and 15 at 9 give a result of 35.
		/// </summary>
		public double MaxChargePerDelay()
		{
			List<Tuple<double, double>> charges = Holes().Select(h => Tuple.Create(h.FiringTime, h.Loading.ExplosiveMass(h.Diameter))).Where(c => c.Item2 > 0).OrderBy(c => c.Item1).ToList();
			double max = 0.0;
			for (int i = 0; i < charges.Count; i++)
				max = Math.Max(max, charges.Skip(i).TakeWhile(c => c.Item1 < charges[i].Item1 + Forms.BlastFigures.DefaultWindowMs).Sum(c => c.Item2));
			return max;
		}

		public bool CheckAvmValidity(out string reason)
		{
			if (MonitorPoints.Count == 0)
			{
				reason = "The project has no monitor points.";
				return false;
			}
			if (MaxChargePerDelay() <= 0.0)
			{
				reason = "No hole is loaded with explosive.";
				return false;
			}
			reason = "";
			return true;
		}

		/// <summary>
		/// The limit is the lowest PPV limit among monitor points, or 10.0 when there are none. The
		/// distance is what the site law gives for that limit and the largest charge per delay. The
		/// hull of the loaded collars is offset by that distance, and with fewer than three hull
		/// points a 72-point circle around the first point is used instead.
		/// </summary>
		public PolylineClass FindVibrationBoundary(out string reason)
		{
			double charge = MaxChargePerDelay();
			List<BaseHole> loaded = Holes().Where(h => h.Loading.ExplosiveMass(h.Diameter) > 0).ToList();
			if (charge <= 0.0 || loaded.Count == 0)
			{
				reason = "No hole is loaded with explosive.";
				return null;
			}
			SPMSWModel model = MSWModel ?? new SPMSWModel();
			double limit = MonitorPoints.Count > 0 ? MonitorPoints.Min(m => m.PPVLimit) : 10.0;
			double distance = model.DistanceFor(limit, charge);
			List<T3DVector> hull = SPGeometry.ConvexHull(loaded.Select(h => h.Coords));
			List<T3DVector> boundary = hull.Count >= 3 ? SPGeometry.Offset(hull, distance) : new CircleClass(hull[0], distance, null).ToPoints(72);
			reason = "";
			return new PolylineClass(PolylineClassType.Closed, boundary, LayerManager.LayerByID(LAYER_LINES)) { Name = "Vibration " + limit + " mm/s" };
		}

		/// <summary>
		/// K and B are copied into the site law, which is created if needed. A boundary with more
		/// than two points is added in its own transaction, and a GlobalID that parses as a GUID
		/// becomes the vibration template and Cosmos domain ID.
		/// </summary>
		public void AddVibrationDomain(AvmDomain domain)
		{
			if (domain == null)
				return;
			MSWModel = MSWModel ?? new SPMSWModel();
			MSWModel.K = domain.K;
			MSWModel.B = domain.B;
			if (domain.Boundary.Count > 2)
			{
				UndoManager.BeginTransaction("Vibration domain");
				AddNew(new PolylineClass(PolylineClassType.Closed, domain.Boundary.Select(p => p.Clone()), LayerManager.LayerByID(LAYER_LINES)) { Name = domain.Name ?? "" }, LAYER_LINES);
				UndoManager.CommitTransaction();
			}
			Guid id;
			if (Guid.TryParse(domain.GlobalID, out id))
			{
				BlastHeader.VibTemplateGuid = id;
				if (BlastHeader.CosmosSettings != null)
					BlastHeader.CosmosSettings.AvmDomainID = id;
			}
			SetModified();
		}
	}
}
