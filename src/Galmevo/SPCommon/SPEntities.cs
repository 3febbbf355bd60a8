// The blast design entities of a project: holes with their states, measurements and electronic initiation, rows, baselines, lead-ins, survey stations, monitor points and surfaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Flags, so a hole can hold several states at once. Example: Drilled, Dipped and Wet give 1 +
	/// 2 + 1024 = 1027, which is the integer SPHole.WriteXml stores.
	/// </summary>
	[Flags]
	public enum SPHoleState
	{
		None = 0,
		Drilled = 1,
		Dipped = 2,
		Abandoned = 4,
		RedrillRequired = 8,
		Redrilled = 16,
		BackfillRequired = 32,
		Backfilled = 64,
		PartiallyLoaded = 128,
		FullyLoaded = 256,
		Stemmed = 512,
		Wet = 1024,
		PotentialMisfire = 2048,
		Misfire = 4096,
	}

	/// <summary>
	/// One electronic initiator in a hole, with its depth and programmed delay.
	/// </summary>
	public class SPEBSInit
	{
		public SPEBSInit()
		{
			InitID = "";
			// -1 marks an unprogrammed delay; the EBS commands test ProgramTime >= 0 to tell
			// programmed inits apart.
			ProgramTime = -1.0;
		}

		public string InitID { get; set; }

		public double Depth { get; set; }

		public double ProgramTime { get; set; }

		public int Encoder { get; set; }

		public string WirelessBoosterID { get; set; }

		public string WirelessDrxID { get; set; }

		/// <summary>
		/// Fired starts true here, and FromXml also reads a missing attribute as true.
		/// </summary>
		public bool Fired { get; set; } = true;

		public XElement ToXml()
		{
			// Every attribute is always written; null wireless IDs are written as empty strings.
			return new XElement("Init", new XAttribute("ID", InitID), new XAttribute("Depth", Depth), new XAttribute("Time", ProgramTime),
				new XAttribute("Encoder", Encoder), new XAttribute("Booster", WirelessBoosterID ?? ""), new XAttribute("Drx", WirelessDrxID ?? ""),
				new XAttribute("Fired", Fired));
		}

		public static SPEBSInit FromXml(XElement e)
		{
			// Missing attributes fall back to the constructor defaults. Wireless IDs stay null
			// only when the attribute is absent, so a ToXml/FromXml round trip turns a null ID
			// into "".
			return new SPEBSInit
			{
				InitID = (string)e.Attribute("ID") ?? "",
				Depth = (double?)e.Attribute("Depth") ?? 0.0,
				ProgramTime = (double?)e.Attribute("Time") ?? -1.0,
				Encoder = (int?)e.Attribute("Encoder") ?? 0,
				WirelessBoosterID = (string)e.Attribute("Booster"),
				WirelessDrxID = (string)e.Attribute("Drx"),
				Fired = (bool?)e.Attribute("Fired") ?? true,
			};
		}
	}

	public class SPCosmosMeasurements
	{
		public bool AddedByCosmos { get; set; }
	}

	/// <summary>
	/// A copy of a hole's serialized state, stamped with local time, update source and description.
	/// </summary>
	public class SPHoleSnapshot
	{
		public DateTime Time { get; set; }
		public HoleUpdateSource Source { get; set; }
		public string Description { get; set; }
		public XElement State { get; set; }
	}

	public class SPHole : BaseHole
	{
		public SPHole()
		{
			// The collection properties are get-only and created once here. ReadXml clears and
			// refills them rather than replacing them.
			EBSInits = new List<SPEBSInit>();
			CosmosMeasurements = new SPCosmosMeasurements();
			SPGammaLog = new List<double>();
			Snapshots = new List<SPHoleSnapshot>();
		}

		public int HoleType { get; set; }

		public int MaterialType { get; set; }

		public SPHoleState State { get; set; }

		public List<SPEBSInit> EBSInits { get; }

		public string RedrillOf { get; set; }

		public Guid? CosmosGuid { get; set; }

		public SPCosmosMeasurements CosmosMeasurements { get; }

		public bool HasCosmosIntercepts { get; set; }

		public bool IncompleteActuals { get; set; }

		public List<double> SPGammaLog { get; }

		public List<SPHoleSnapshot> Snapshots { get; }

		public double Subdrill { get; set; }

		public int LoadingOrder { get; set; }

		public double LoadingFactor { get; set; } = 1.0;

		public List<double> SpecificEnergy { get; } = new List<double>();

		public SPRow Row { get; set; }

		public bool HoleStateIsDrilled => Has(SPHoleState.Drilled);
		public bool HoleStateIsNotDrilled => !Has(SPHoleState.Drilled);
		public bool HoleStateIsAbandoned => Has(SPHoleState.Abandoned);
		public bool HoleStateIsPotentialMisfire => Has(SPHoleState.PotentialMisfire);
		public bool HoleStateIsMisfire => Has(SPHoleState.Misfire);
		public bool HoleStateIsDipped => Has(SPHoleState.Dipped);
		public bool HoleStateIsRedrillRequired => Has(SPHoleState.RedrillRequired);
		public bool HoleStateIsRedrilled => Has(SPHoleState.Redrilled);
		public bool HoleStateIsBackfillRequired => Has(SPHoleState.BackfillRequired);
		public bool HoleStateIsBackfilled => Has(SPHoleState.Backfilled);
		public bool HoleStateIsPartiallyLoaded => Has(SPHoleState.PartiallyLoaded);
		public bool HoleStateIsFullyLoaded => Has(SPHoleState.FullyLoaded);
		public bool HoleStateIsStemmed => Has(SPHoleState.Stemmed);
		public bool HoleStateIsWet => Has(SPHoleState.Wet);

		/// <summary>
		/// True when any bit of the given state is set; the properties above pass one flag each.
		/// </summary>
		private bool Has(SPHoleState state) => (State & state) != 0;

		/// <summary>
		/// Counts as loaded when either loading flag is set, or when the inherited Loading is not
		/// empty.
		/// </summary>
		public bool IsPartiallyLoaded() => HoleStateIsPartiallyLoaded || HoleStateIsFullyLoaded || !Loading.IsEmpty;

		public int Horizon { get; set; }

		/// <summary>
		/// True for any horizon from 1 to the intercept count, or one equal to Horizon when at
		/// least 1. Example: with 3 intercepts and Horizon 5, horizons 1, 2, 3 and 5 pass, 4 fails,
		/// and 0 always fails.
		/// </summary>
		public bool ContainsHorizon(int horizon) => (horizon >= 1 && horizon <= Intercepts.Count) || (horizon >= 1 && Horizon == horizon);

		public void MakeSnapshot(HoleUpdateSource source, object before, object after, string description)
		{
			XElement state = ToXml();
			// The existing Snapshots element is dropped from the copy so each snapshot does not
			// nest all earlier ones.
			state.Element("Snapshots")?.Remove();
			Snapshots.Add(new SPHoleSnapshot { Time = DateTime.Now, Source = source, Description = description ?? "", State = state });
		}

		public static SPHole AddHole(SPBaseBlast project, T3DVector collar, T3DVector toe, SPHole template, Guid guid)
		{
			// Collar and toe are cloned, so the hole never shares vectors with the caller. The
			// hole goes on the holes layer.
			var hole = new SPHole
			{
				ID = guid,
				Coords = collar.Clone(),
				Toe = toe.Clone(),
				Layer = project.LayerManager.LayerByID(SPBaseBlast.LAYER_HOLES),
			};
			// A template contributes only diameter, hole type and material type.
			if (template != null)
			{
				hole.Diameter = template.Diameter;
				hole.HoleType = template.HoleType;
				hole.MaterialType = template.MaterialType;
			}
			// The ID is taken from the project before the hole is added. The add is registered
			// with the undo manager after the hole joins the project.
			hole.HoleID = project.NextHoleID();
			project.AddEntity(hole, false);
			project.UndoManager.MarkForAddUndo(hole);
			return hole;
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("HoleType", HoleType);
			e.SetAttributeValue("MaterialType", MaterialType);
			e.SetAttributeValue("State", (int)State);
			// XElement.SetAttributeValue with null removes the attribute, so a null RedrillOf
			// reads back as null. CosmosGuid is likewise written only when set.
			e.SetAttributeValue("RedrillOf", RedrillOf);
			if (CosmosGuid.HasValue)
				e.SetAttributeValue("CosmosGuid", CosmosGuid.Value);
			e.SetAttributeValue("AddedByCosmos", CosmosMeasurements.AddedByCosmos);
			e.SetAttributeValue("HasCosmosIntercepts", HasCosmosIntercepts);
			e.SetAttributeValue("IncompleteActuals", IncompleteActuals);
			e.SetAttributeValue("Subdrill", Subdrill);
			e.SetAttributeValue("LoadingOrder", LoadingOrder);
			e.SetAttributeValue("Horizon", Horizon);
			e.SetAttributeValue("LoadingFactor", LoadingFactor);
			// Doubles use the "R" format with invariant culture, so the values parse back exactly
			// in any locale.
			e.SetElementValue("SpecificEnergy", string.Join(";", SpecificEnergy.Select(g => g.ToString("R", CultureInfo.InvariantCulture))));
			e.Add(new XElement("Inits", EBSInits.Select(i => i.ToXml())));
			e.SetElementValue("Gamma", string.Join(";", SPGammaLog.Select(g => g.ToString("R", CultureInfo.InvariantCulture))));
			// Each snapshot carries its full hole XML as a child element, which ReadXml takes back
			// as the first child.
			e.Add(new XElement("Snapshots", Snapshots.Select(s => new XElement("Snapshot", new XAttribute("Time", s.Time), new XAttribute("Source", s.Source), new XAttribute("Description", s.Description), s.State))));
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			// Missing attributes fall back to the same defaults as a new hole: zero, false, or
			// LoadingFactor 1.0.
			HoleType = (int?)e.Attribute("HoleType") ?? 0;
			MaterialType = (int?)e.Attribute("MaterialType") ?? 0;
			State = (SPHoleState)((int?)e.Attribute("State") ?? 0);
			RedrillOf = (string)e.Attribute("RedrillOf");
			CosmosGuid = (Guid?)e.Attribute("CosmosGuid");
			CosmosMeasurements.AddedByCosmos = (bool?)e.Attribute("AddedByCosmos") ?? false;
			HasCosmosIntercepts = (bool?)e.Attribute("HasCosmosIntercepts") ?? false;
			IncompleteActuals = (bool?)e.Attribute("IncompleteActuals") ?? false;
			Subdrill = (double?)e.Attribute("Subdrill") ?? 0.0;
			LoadingOrder = (int?)e.Attribute("LoadingOrder") ?? 0;
			Horizon = (int?)e.Attribute("Horizon") ?? 0;
			LoadingFactor = (double?)e.Attribute("LoadingFactor") ?? 1.0;
			SpecificEnergy.Clear();
			// Empty entries are removed, so an absent or empty element gives an empty list. A
			// malformed number throws FormatException.
			SpecificEnergy.AddRange(((string)e.Element("SpecificEnergy") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => double.Parse(s, CultureInfo.InvariantCulture)));
			EBSInits.Clear();
			EBSInits.AddRange(e.Element("Inits")?.Elements("Init").Select(SPEBSInit.FromXml) ?? Enumerable.Empty<SPEBSInit>());
			SPGammaLog.Clear();
			SPGammaLog.AddRange(((string)e.Element("Gamma") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => double.Parse(s, CultureInfo.InvariantCulture)));
			Snapshots.Clear();
			// Source is read back with Enum.Parse from the name WriteXml wrote. A missing Time or
			// Source attribute makes this throw.
			Snapshots.AddRange(e.Element("Snapshots")?.Elements("Snapshot").Select(x => new SPHoleSnapshot { Time = (DateTime)x.Attribute("Time"),
				Source = (HoleUpdateSource)Enum.Parse(typeof(HoleUpdateSource), (string)x.Attribute("Source")), Description = (string)x.Attribute("Description") ?? "", State = x.Elements().FirstOrDefault() }) ?? Enumerable.Empty<SPHoleSnapshot>());
		}
	}

	public class SPDummyHole : BaseHole
	{
	}

	/// <summary>
	/// A row keeps hole IDs rather than references and resolves them against its owner's entities
	/// on each read.
	/// </summary>
	public class SPRow : BaseEntity
	{
		public SPRow()
		{
			HoleIDs = new List<Guid>();
			Name = "";
		}

		public string Name { get; set; }

		public SPBaseline Baseline { get; set; }

		public List<Guid> HoleIDs { get; }

		public IEnumerable<BaseNode> Holes
		{
			get
			{
				var owner = Owner;
				if (owner == null)
					return Enumerable.Empty<BaseNode>();
				// Two entities with the same ID would make ToDictionary throw.
				Dictionary<Guid, BaseNode> nodes = owner.Entities().OfType<BaseNode>().ToDictionary(n => n.ID);
				// IDs with no matching node are skipped without error; the order of HoleIDs is
				// kept, and a repeated ID yields its node twice.
				return HoleIDs.Where(nodes.ContainsKey).Select(id => nodes[id]).ToList();
			}
		}

		public override IEnumerable<T3DVector> GetPoints() => Holes.Select(h => h.Coords);

		/// <summary>
		/// A row has no coordinates of its own; its points follow its holes, so translating it only
		/// redraws.
		/// </summary>
		public override void Translate(T3DVector offset) => InvalidateDisplay();

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Name", Name);
			if (Baseline != null)
				e.SetAttributeValue("Baseline", Baseline.ID);
			e.SetElementValue("Holes", string.Join(";", HoleIDs));
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			Name = (string)e.Attribute("Name") ?? "";
			// Only BaselineID is read; the Baseline reference is not set here.
			BaselineID = (Guid?)e.Attribute("Baseline");
			HoleIDs.Clear();
			// Each stored entry must be a valid Guid, or Guid.Parse throws.
			HoleIDs.AddRange(((string)e.Element("Holes") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse));
		}

		public Guid? BaselineID { get; set; }
	}

	public class SPBaseline : BaseSegmentEntity
	{
		/// <summary>
		/// Angle of the baseline from the X axis in radians, from -π to π. Example: start (0,0) and
		/// end (0,10) give π/2.
		/// </summary>
		public double HorizontalAngle => Math.Atan2(End.Y - Start.Y, End.X - Start.X);

		/// <summary>
		/// Rows are matched by reference to this baseline object.
		/// </summary>
		public IEnumerable<SPRow> Rows => Owner == null ? Enumerable.Empty<SPRow>() : Owner.Entities().OfType<SPRow>().Where(r => r.Baseline == this).ToList();
	}

	public class SPEBSLeadin : BaseLeadin
	{
		public SPEBSLeadin() => EBSIds = new List<string>();

		public List<string> EBSIds { get; }

		public bool ValidEBSIds(out string badIds)
		{
			// An ID passes when it has at least 8 characters, all hex digits in either case.
			// Example: "00A1B2C3" passes, while "ABC" and "12345G78" fail.
			List<string> bad = EBSIds.Where(id => id.Length < 8 || !id.All(Uri.IsHexDigit)).ToList();
			// badIds lists the failing IDs comma-separated; it is empty when the method returns
			// true.
			badIds = string.Join(", ", bad);
			return bad.Count == 0;
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetElementValue("EBSIds", string.Join(";", EBSIds));
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			EBSIds.Clear();
			// Empty entries are removed, so a missing element leaves no IDs.
			EBSIds.AddRange(((string)e.Element("EBSIds") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
		}
	}

	public class SPSurveyStationClass : BaseNode
	{
		public string Name { get; set; } = "";

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Name", Name);
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			Name = (string)e.Attribute("Name") ?? "";
		}
	}

	public class SPMonitorPointClass : BaseNode
	{
		public string Name { get; set; } = "";

		public double PPVLimit { get; set; } = 10.0;

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Name", Name);
			e.SetAttributeValue("PPVLimit", PPVLimit);
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			Name = (string)e.Attribute("Name") ?? "";
			// A missing limit reads as 10.0, the same default as a new point.
			PPVLimit = (double?)e.Attribute("PPVLimit") ?? 10.0;
		}
	}

	public class SPSurfaceClass : EVSurfaceClass
	{
		public SPSurfaceClass() { }

		public SPSurfaceClass(ILayer layer) : base(layer) { }

		public bool ActualData { get; set; }

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("ActualData", ActualData);
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			// Surfaces saved without the attribute read as not actual data.
			ActualData = (bool?)e.Attribute("ActualData") ?? false;
		}
	}

	public class EncoderInfo
	{
		public EncoderInfo(int encoderId) => EncoderId = encoderId;

		public int EncoderId { get; }
	}

	/// <summary>
	/// Pairs a hole with one of its initiators.
	/// </summary>
	public class EncoderInitPoint
	{
		public EncoderInitPoint(SPHole hole, SPEBSInit init)
		{
			Hole = hole;
			InitPt = init;
		}

		public SPHole Hole { get; }

		public SPEBSInit InitPt { get; }
	}
}
