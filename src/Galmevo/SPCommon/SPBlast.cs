// The blast project: the model with its operations (find and select, design, surfaces, loading and timing, import and export).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPCommon.Vibration;

namespace Galmevo.SPCommon
{
	public partial class SPBlast : SPBaseBlast, INotifyObserver
	{
		/// <summary>
		/// Root element name of the copied XML. PasteAvailable only accepts clipboard text that
		/// begins with this element.
		/// </summary>
		private const string CLIPBOARD_MARKER = "SPProjectClipboard";
		/// <summary>
		/// For each search key, holds the index of the next match FindNext will return.
		/// </summary>
		private readonly Dictionary<string, int> _FindCursors = new Dictionary<string, int>();

		public SPBlast() : this(true) { }

		public SPBlast(bool loadPreferences)
		{
			Groups = new List<SPGroup>();
			LoadingRules = new SPLoadingRules();
			ResourceCostMgr = new ResourceCostMgr();
			SpatialTransform = new SPSpatialTransform();
			EBSUtils = new SPEBSUtils(this);
			GIDName = "GID";
			// Set on the field, not the property, so UseBlastBearing stays false for a new
			// project.
			_BlastBearing = Math.PI / 2.0;
			ExceptionCollarAccuracyAtDepth = 0.5;
			HoleSpacing = 3.0;
			DefaultHoleLength = 10.0;
			ContourInterval = 1.0;
			if (loadPreferences)
			{
				// The design values of a new project start from the preferences; later they are the project's own (its file keeps them).
				HoleSpacing = AppUtils.UserData?.asDouble("SPDesign/HoleSpacing", HoleSpacing) ?? HoleSpacing;
				DefaultHoleLength = AppUtils.UserData?.asDouble("SPDesign/HoleLength", DefaultHoleLength) ?? DefaultHoleLength;
				ContourInterval = AppUtils.UserData?.asDouble("SPDesign/ContourInterval", ContourInterval) ?? ContourInterval;
				LoadPreferences();
				// Earlier data modules are dropped and this project is registered, so the settings
				// dialog gets this project's page from CreateSettingsPage.
				AppSettingsMgr.DeRegisterDataModules();
				AppSettingsMgr.RegisterModule(this);
			}
		}

		#region Properties

		public int ActiveHorizon { get; set; }

		public int LinkListHorizon { get; set; }

		/// <summary>
		/// Starts as the same value GetHorizonMask returns for a horizon of 0 or less.
		/// </summary>
		public int HorizonCalculationMask { get; set; } = 0x1FFFFFF;

		private double _BlastBearing;

		public double BlastBearing
		{
			get { return _BlastBearing; }
			// Setting a bearing also turns UseBlastBearing on.
			set { _BlastBearing = value; UseBlastBearing = true; }
		}

		public bool UseBlastBearing { get; set; }

		public double ExceptionCollarAccuracyAtDepth { get; set; }

		public double HoleSpacing { get; set; }

		public double DefaultHoleLength { get; set; }

		public double ContourInterval { get; set; }

		public string GIDName { get; set; }

		public List<SPGroup> Groups { get; }

		public SPLoadingRules LoadingRules { get; }

		public ResourceCostMgr ResourceCostMgr { get; }

		public SPSpatialTransform SpatialTransform { get; }

		public SPMSWModel MSWModel { get; set; }

		public MSW.frmMSWCalc frmMSWCalc { get; set; }

		public SPEBSUtils EBSUtils { get; }

		/// <summary>
		/// Returns zero when there are no holes.
		/// </summary>
		public double AverageDiameter => Holes().Any() ? Holes().Average(h => h.Diameter) : 0.0;

		/// <summary>
		/// Horizon n gives bit n-1 alone; for example, 3 gives 1 &lt;&lt; 2 = 4.
		/// </summary>
		public static int GetHorizonMask(int horizon) => horizon <= 0 ? 0x1FFFFFF : 1 << (horizon - 1);

		#endregion

		public override void ForceDispose()
		{
			base.ForceDispose();
			// The calculation form is disposed after the base, and the reference is cleared so a
			// second call leaves it alone.
			frmMSWCalc?.Dispose();
			frmMSWCalc = null;
		}

		#region Notifications and preferences

		public void Notification(NotificationMessage anObject)
		{
			// Other notifications are ignored.
			if (anObject is NotifyPreferencesUpdated)
				LoadPreferences();
			else if (anObject is NotificationTolerancesUpdated)
				TolerancesUpdated();
		}

		public void LoadPreferences()
		{
			PreferenceStore prefs = AppUtils.UserData;
			if (prefs == null)
				return;
			// Only AutoConnectDist is refreshed, and it is kept on SPDefaultValues, not on this
			// project.
			SPDefaultValues.AutoConnectDist = prefs.asDouble("AutoConnectDist", SPDefaultValues.AutoConnectDist);
		}

		public void TolerancesUpdated()
		{
			// Keeps the current tolerance when there is no preference store or the key is absent.
			// Quantities are marked stale because they depend on this tolerance.
			ExceptionCollarAccuracyAtDepth = AppUtils.UserData?.asDouble(SPUserSettings.PREF_NODENAME3 + "/" + SPUserSettings.PREF_ExceptionLoadingTolerance, ExceptionCollarAccuracyAtDepth) ?? ExceptionCollarAccuracyAtDepth;
			Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Keeps only SPHole instances from all holes or from the selection.
		/// </summary>
		private List<SPHole> TargetHoles(bool all) => (all ? Holes() : Selected()).OfType<SPHole>().ToList();

		private List<SPHole> TargetHoles(ItemSelection selection)
		{
			switch (selection)
			{
				case ItemSelection.Selected:
					return Selected<SPHole>().ToList();
				case ItemSelection.Visible:
					return Holes().OfType<SPHole>().Where(h => h.IsVisible()).ToList();
				default:
					// Any selection value other than Selected or Visible means all holes.
					return Holes().OfType<SPHole>().ToList();
			}
		}

		private void Change<T>(string description, IEnumerable<T> items, Action<T> change) where T : BaseEntity
		{
			List<T> list = items.ToList();
			// With nothing to change there is no transaction and the project is not marked dirty.
			if (list.Count == 0)
				return;
			UndoManager.BeginTransaction(description);
			foreach (T item in list)
			{
				// The undo snapshot is taken before the change so that undo restores the old
				// state. The display is refreshed afterwards.
				UndoManager.MarkForEditUndo(item);
				change(item);
				item.InvalidateDisplay();
			}
			UndoManager.CommitTransaction();
			IsDirty = true;
		}

		private void AddNew(BaseEntity entity, int layer)
		{
			// An entity's own layer is kept; only a missing layer falls back to the given one.
			entity.Layer = entity.Layer ?? LayerManager.LayerByID(layer);
			AddEntity(entity, false);
			// Recorded after the entity is added. The callers here wrap this call in an undo
			// transaction.
			UndoManager.MarkForAddUndo(entity);
		}

		private void DeleteEntity(BaseEntity entity)
		{
			// Marked before removal, while the entity is still in the project.
			UndoManager.MarkForDeleteUndo(entity);
			RemoveEntity(entity);
		}

		private SPHole NewHole(T3DVector collar, T3DVector toe)
		{
			// Collar and toe are copied so the hole owns its vectors, and the hole gets the next
			// HoleID.
			var hole = new SPHole { Coords = collar.Clone(), Toe = toe.Clone(), HoleID = NextHoleID(), Layer = LayerManager.LayerByID(LAYER_HOLES) };
			AddNew(hole, LAYER_HOLES);
			return hole;
		}

		private T3DVector Below(T3DVector p, double length) => new T3DVector(p.X, p.Y, p.Z - length);

		private List<PolylineClass> SelectedPolylines(bool? closed = null)
		{
			// null takes every selected polyline, true only closed ones and false only open ones.
			return Selected<PolylineClass>().Where(p => closed == null || p.IsClosed == closed.Value).ToList();
		}

		/// <summary>
		/// Falls back to the project's first surface when none is selected, and returns null when
		/// there is none.
		/// </summary>
		private EVSurfaceClass SelectedSurface() => Selected<EVSurfaceClass>().FirstOrDefault() ?? Surfaces.FirstOrDefault();

		#endregion

		#region Find

		private int FindAll(Func<SPHole, bool> match, bool select)
		{
			List<SPHole> holes = Holes().OfType<SPHole>().Where(match).ToList();
			if (select)
				SelectRange(holes);
			return holes.Count;
		}

		private Tuple<int, int> FindNext(string key, Func<SPHole, bool> match, bool select)
		{
			List<SPHole> holes = Holes().OfType<SPHole>().Where(match).ToList();
			// Sorted by hole ID so repeated calls step through the holes in a fixed order.
			holes.Sort(BaseHole.BaseHoleIDComparisonEx);
			if (holes.Count == 0)
			{
				// With no match the cursor is dropped, so a later search starts from the first
				// hole.
				_FindCursors.Remove(key);
				return Tuple.Create(0, 0);
			}
			int index;
			_FindCursors.TryGetValue(key, out index);
			// A missing key reads as 0. The modulo keeps the cursor in range when matches have
			// shrunk and wraps at the end: with 3 matches and a stored 3, index 0 is chosen and
			// (1, 3) returned.
			index = index % holes.Count;
			_FindCursors[key] = index + 1;
			if (select)
			{
				SelectRange(new[] { holes[index] });
			}
			return Tuple.Create(index + 1, holes.Count);
		}

		private static bool IsEmptyHole(SPHole h) => h.Loading.IsEmpty;

		private static bool HasNoInitiators(SPHole h) => h.EBSInits.Count == 0;

		/// <summary>
		/// | binds tighter than &amp;&amp;, so a hole needs decks and either loading state.
		/// </summary>
		private static bool HasChargingData(SPHole h) => h.Loading.Decks.Count > 0 && h.HoleStateIsPartiallyLoaded | h.HoleStateIsFullyLoaded;

		/// <summary>
		/// A negative ProgramTime counts as unprogrammed.
		/// </summary>
		private static bool HasUnprogrammedInits(SPHole h) => h.EBSInits.Any(i => i.ProgramTime < 0.0);

		private static bool IsMisfire(SPHole h) => h.HoleStateIsMisfire || h.EBSInits.Any(i => !i.Fired);

		private static bool Matches(string text, string pattern, bool wildcards)
		{
			// Null counts as empty, and both sides are trimmed.
			text = text?.Trim() ?? "";
			pattern = pattern?.Trim() ?? "";
			if (!wildcards)
				return string.Equals(text, pattern, StringComparison.OrdinalIgnoreCase);
			// * matches any run of characters and ? matches one; everything else is literal and
			// the whole text must match. "A1*" matches "a12" but not "BA1".
			string regex = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
			return System.Text.RegularExpressions.Regex.IsMatch(text, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		public int FindAllEmptyHoles(bool select) => FindAll(IsEmptyHole, select);

		public int FindAllHolesNoInitiators(bool select) => FindAll(HasNoInitiators, select);

		public int FindAllHolesWithChargingData(bool select) => FindAll(HasChargingData, select);

		public int FindAllHolesWithUnprogrammedEBSInits(bool select) => FindAll(HasUnprogrammedInits, select);

		public int FindAllMisfiredHoles(bool select) => FindAll(IsMisfire, select);

		public Tuple<int, int> FindNextEmptyHole(bool select) => FindNext("empty", IsEmptyHole, select);

		public Tuple<int, int> FindNextHoleWithNoInitiators(bool select) => FindNext("noinit", HasNoInitiators, select);

		public Tuple<int, int> FindNextHoleWithChargingData(bool select) => FindNext("charging", HasChargingData, select);

		public Tuple<int, int> FindNextHoleWithUnprogrammedEBSInits(bool select) => FindNext("unprogrammed", HasUnprogrammedInits, select);

		public Tuple<int, int> FindNextMisfiredHole(bool select) => FindNext("misfire", IsMisfire, select);

		/// <summary>
		/// The key holds the criteria and the wildcard flag, so each distinct search keeps its own
		/// cursor.
		/// </summary>
		public Tuple<int, int> FindNextMatchingHoleByID(string criteria, bool wildcards, bool select) => FindNext("id:" + criteria + wildcards, h => Matches(h.HoleID, criteria, wildcards), select);

		public Tuple<int, int> FindNextMatchingHoleByEBSInitID(string criteria, bool wildcards, bool select, FindHoleMode mode = FindHoleMode.ByEBSInitID)
		{
			// The mode picks which initiator field is compared; any mode other than the two
			// wireless ones compares InitID.
			Func<SPEBSInit, string> field = mode == FindHoleMode.ByWirelessBoosterID ? (Func<SPEBSInit, string>)(i => i.WirelessBoosterID)
				: mode == FindHoleMode.ByWirelessDrxID ? (Func<SPEBSInit, string>)(i => i.WirelessDrxID) : (i => i.InitID);
			return FindNext(mode + ":" + criteria + wildcards, h => h.EBSInits.Any(i => Matches(field(i), criteria, wildcards)), select);
		}

		public Tuple<int, int> FindNextMatchingHoleByWirelessBoosterID(string criteria, bool wildcards, bool select) => FindNextMatchingHoleByEBSInitID(criteria, wildcards, select, FindHoleMode.ByWirelessBoosterID);

		public Tuple<int, int> FindNextMatchingHoleByWirelessDrxID(string criteria, bool wildcards, bool select) => FindNextMatchingHoleByEBSInitID(criteria, wildcards, select, FindHoleMode.ByWirelessDrxID);

		public IEnumerable<BaseEntity> FindHolesWithinSelectedPolygons(bool visibleOnly)
		{
			List<PolylineClass> polygons = SelectedPolylines(true);
			// A hole counts when its collar lies within any selected closed polyline, tested in
			// plan with a tolerance of 1e-6.
			return Holes().Where(h => (!visibleOnly || h.IsVisible()) && polygons.Any(p => EVGeometricAlgor.Is2DPtInside(p.CoordsList, h.Coords, 1e-6))).ToList();
		}

		public void SelectDuplicateHoles(double distance, bool checkLength)
		{
			List<BaseHole> holes = Holes().ToList();
			var duplicates = new List<BaseEntity>();
			for (int i = 0; i < holes.Count; i++)
			{
				for (int j = i + 1; j < holes.Count; j++)
				{
					// Two holes match when their distance is within the limit inclusive and, with
					// checkLength, their lengths differ by less than 0.01. Only the later hole of
					// each pair is selected: with A, B and C all close, B and C are selected.
					if (holes[i].Coords.PlanDistance(holes[j].Coords) <= distance && (!checkLength || Math.Abs(holes[i].Length - holes[j].Length) < 0.01))
						duplicates.Add(holes[j]);
				}
			}
			// Distinct removes holes added by more than one pair.
			SelectRange(duplicates.Distinct());
		}

		#endregion

		#region Clipboard

		public void Copy()
		{
			List<BaseEntity> items = Selected().ToList();
			// With nothing selected, the clipboard is left as it was.
			if (items.Count == 0)
				return;
			var doc = new XElement(CLIPBOARD_MARKER, items.Select(e => e.ToXml()));
			Clipboard.SetText(doc.ToString());
		}

		public bool PasteAvailable()
		{
			try
			{
				return Clipboard.ContainsText() && Clipboard.GetText().TrimStart().StartsWith("<" + CLIPBOARD_MARKER, StringComparison.Ordinal);
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				// Clipboard access throws ExternalException when the clipboard is busy, and that
				// reads as nothing to paste.
				return false;
			}
		}

		public void Paste()
		{
			if (!PasteAvailable())
				return;
			XElement root = XElement.Parse(Clipboard.GetText());
			List<BaseEntity> items = ReadEntities(root);
			UndoManager.BeginTransaction("Paste");
			foreach (BaseEntity e in items)
			{
				// Pasted copies get fresh IDs so they never clash with the originals, and a HoleID
				// already in use is replaced with the next one.
				e.ID = Guid.NewGuid();
				var hole = e as BaseHole;
				if (hole != null && FindHoleByID(hole.HoleID) != null)
					hole.HoleID = NextHoleID();
				// Entities without a layer fall back to the default layer.
				AddNew(e, LAYER_DEFAULT);
			}
			UndoManager.CommitTransaction();
			SelectRange(items);
		}

		public void Delete(bool withDependants)
		{
			List<BaseEntity> items = Selected().ToList();
			if (items.Count == 0)
				return;
			UndoManager.BeginTransaction("Delete");
			if (withDependants)
			{
				// Dependants are found through the IDs of the selected nodes.
				var ids = new HashSet<Guid>(items.OfType<BaseNode>().Select(n => n.ID));
				// Ties from or to those nodes are deleted too. Except avoids adding a tie that is
				// already selected.
				items.AddRange(Entities().OfType<SPTie>().Where(t => ids.Contains(t.FromHole) || ids.Contains(t.ToHole)).Except(items).ToList());
				foreach (SPRow row in Entities().OfType<SPRow>().Where(r => r.HoleIDs.Any(ids.Contains)).ToList())
				{
					UndoManager.MarkForEditUndo(row);
					// Rows are kept but lose the deleted holes' IDs, inside the same transaction.
					row.HoleIDs.RemoveAll(ids.Contains);
				}
			}
			foreach (BaseEntity e in items)
				DeleteEntity(e);
			UndoManager.CommitTransaction();
			SelectionChanged(true);
		}

		#endregion

		#region Merge

		public void Merge(SPBlast other)
		{
			List<BaseEntity> moved = other.Entities().ToList();
			UndoManager.BeginTransaction("Merge " + Path.GetFileName(other.FileName));
			foreach (BaseEntity e in moved)
			{
				// The layer is looked up in this project by ID before the entity is removed from
				// the other project.
				ILayer layer = e.Layer == null ? null : LayerManager.LayerByID(e.Layer.ID);
				other.RemoveEntity(e);
				// An ID already present here is replaced so the moved entity stays distinct.
				if (Entities().Any(x => x.ID == e.ID))
					e.ID = Guid.NewGuid();
				e.Layer = layer;
				AddNew(e, LAYER_DEFAULT);
			}
			// Linking runs only after every moved entity has been added.
			LinkEntities(moved);
			foreach (var resource in other.Resources)
				Resources.Add(resource);
			UndoManager.CommitTransaction();
			SetModified();
		}

		#endregion
	}
}
