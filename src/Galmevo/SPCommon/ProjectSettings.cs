// The settings and headers that a project holds and saves: blast header, defaults, design data, user settings, view defaults and what the views show.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Holds site and plan identifiers and names plus an optional domain ID, saved as attributes of
	/// one element.
	/// </summary>
	public class CosmosSettings
	{
		public Guid SiteID { get; set; }
		public string SiteName { get; set; }
		public Guid PlanID { get; set; }
		public string PlanName { get; set; }
		public Guid? AvmDomainID { get; set; }

		/// <summary>
		/// Null names are written as empty. The domain attribute is left out when it has no value,
		/// since XElement ignores null content.
		/// </summary>
		public XElement ToXml()
		{
			return new XElement("Cosmos", new XAttribute("SiteID", SiteID), new XAttribute("SiteName", SiteName ?? ""),
				new XAttribute("PlanID", PlanID), new XAttribute("PlanName", PlanName ?? ""),
				AvmDomainID.HasValue ? new XAttribute("AvmDomainID", AvmDomainID.Value) : null);
		}

		/// <summary>
		/// Returns null for a missing element; absent IDs read as Guid.Empty, and absent names stay
		/// null.
		/// </summary>
		public static CosmosSettings FromXml(XElement e)
		{
			return e == null ? null : new CosmosSettings
			{
				SiteID = (Guid?)e.Attribute("SiteID") ?? Guid.Empty,
				SiteName = (string)e.Attribute("SiteName"),
				PlanID = (Guid?)e.Attribute("PlanID") ?? Guid.Empty,
				PlanName = (string)e.Attribute("PlanName"),
				AvmDomainID = (Guid?)e.Attribute("AvmDomainID"),
			};
		}
	}

	public class BlastHeader
	{
		/// <summary>
		/// Each new header gets a fresh Guid and empty text fields, so ToXml never meets null text.
		/// </summary>
		public BlastHeader()
		{
			Guid = Guid.NewGuid();
			Mine = "";
			Location = "";
			Customer = "";
			Comment = "";
		}

		public Guid Guid { get; set; }
		public string Mine { get; set; }
		public string Location { get; set; }
		public string Customer { get; set; }
		public string Comment { get; set; }

		public Guid VibTemplateGuid { get; set; }

		public CosmosSettings CosmosSettings { get; set; }

		public XElement ToXml()
		{
			return new XElement("BlastHeader", new XAttribute("Guid", Guid), new XAttribute("Mine", Mine), new XAttribute("Location", Location),
				new XAttribute("Customer", Customer), new XAttribute("Comment", Comment), new XAttribute("VibTemplateGuid", VibTemplateGuid),
				CosmosSettings?.ToXml());
		}

		/// <summary>
		/// A null element leaves the header unchanged. A missing Guid gets a new one rather than
		/// Guid.Empty, missing text reads as empty, and a missing settings child sets
		/// CosmosSettings to null.
		/// </summary>
		public void ReadXml(XElement e)
		{
			if (e == null)
				return;
			Guid = (Guid?)e.Attribute("Guid") ?? Guid.NewGuid();
			Mine = (string)e.Attribute("Mine") ?? "";
			Location = (string)e.Attribute("Location") ?? "";
			Customer = (string)e.Attribute("Customer") ?? "";
			Comment = (string)e.Attribute("Comment") ?? "";
			VibTemplateGuid = (Guid?)e.Attribute("VibTemplateGuid") ?? Guid.Empty;
			CosmosSettings = CosmosSettings.FromXml(e.Element("Cosmos"));
		}
	}

	public class HorizonColours
	{
		public HorizonColours()
		{
			// Six default colours in a fixed order.
			Colors = new List<Color> { Color.SandyBrown, Color.SteelBlue, Color.OliveDrab, Color.IndianRed, Color.Goldenrod, Color.SlateGray };
		}

		public List<Color> Colors { get; }
	}

	public class LoadingChartPrefs
	{
		public bool ShowDepths { get; set; } = true;
		public bool ShowProducts { get; set; } = true;
		public bool ShowStrata { get; set; } = true;
	}

	public class SPDefaultValues
	{
		public SPDefaultValues()
		{
			AutoConnectDist = 1.0;
			EBSBlasterModel = CDDefinitions.EBSBlasterType.None;
			// Starts with one horizon, All, which ReadXml keeps when the file lists none.
			HorizonNames = new List<string> { "All" };
			HorizonDefinedColours = new HorizonColours();
			LoadingChartPrefs = new LoadingChartPrefs();
		}

		public double AutoConnectDist { get; set; }

		public CDDefinitions.EBSBlasterType EBSBlasterModel { get; set; }

		public List<string> HorizonNames { get; }

		public HorizonColours HorizonDefinedColours { get; }

		public LoadingChartPrefs LoadingChartPrefs { get; }

		public bool IsDragonDet() => EBSBlasterModel == CDDefinitions.EBSBlasterType.DragonDet;

		public bool IsUnitronic() => EBSBlasterModel == CDDefinitions.EBSBlasterType.Unitronic;

		public bool IsWireless() => EBSBlasterModel == CDDefinitions.EBSBlasterType.Wireless;

		public XElement ToXml()
		{
			// The blaster is written by its enum name, which is the form ReadXml parses back.
			return new XElement("Defaults", new XAttribute("AutoConnectDist", AutoConnectDist), new XAttribute("Blaster", EBSBlasterModel),
				HorizonNames.Select(n => new XElement("Horizon", n)));
		}

		public void ReadXml(XElement e)
		{
			if (e == null)
				return;
			// A missing attribute gives 1.0, matching the constructor default; an unknown blaster
			// name gives None.
			AutoConnectDist = (double?)e.Attribute("AutoConnectDist") ?? 1.0;
			CDDefinitions.EBSBlasterType blaster;
			EBSBlasterModel = Enum.TryParse((string)e.Attribute("Blaster"), out blaster) ? blaster : CDDefinitions.EBSBlasterType.None;
			List<string> names = e.Elements("Horizon").Select(x => x.Value).ToList();
			// Replaces the list only when the file lists at least one horizon.
			if (names.Count > 0)
			{
				HorizonNames.Clear();
				HorizonNames.AddRange(names);
			}
		}
	}

	public class SPDesignData
	{
		public bool EBSStrataTiming { get; set; }
		public bool EBSUseOffsets { get; set; }

		public bool ReapplyRule { get; set; }

		public bool SupportIkonReload { get; set; }

		public XElement ToXml()
		{
			return new XElement("DesignData", new XAttribute("EBSStrataTiming", EBSStrataTiming), new XAttribute("EBSUseOffsets", EBSUseOffsets),
				new XAttribute("ReapplyRule", ReapplyRule), new XAttribute("SupportIkonReload", SupportIkonReload));
		}

		/// <summary>
		/// Any missing flag reads as false.
		/// </summary>
		public void ReadXml(XElement e)
		{
			if (e == null)
				return;
			EBSStrataTiming = (bool?)e.Attribute("EBSStrataTiming") ?? false;
			EBSUseOffsets = (bool?)e.Attribute("EBSUseOffsets") ?? false;
			ReapplyRule = (bool?)e.Attribute("ReapplyRule") ?? false;
			SupportIkonReload = (bool?)e.Attribute("SupportIkonReload") ?? false;
		}
	}

	public class SPUserSettings
	{
		/// <summary>
		/// Key names for stored preferences; only the keys are defined here.
		/// </summary>
		public const string PREF_NODENAME2 = "SPUserSettings";
		public const string PREF_NODENAME3 = "SPExceptions";
		public const string PREF_BMLDisableReleased = "BMLDisableReleased";
		public const string PREF_BMLReleaseUnDipped = "BMLReleaseUnDipped";
		public const string PREF_CollarCode = "CollarCode";
		public const string PREF_DipExportAllHoles = "DipExportAllHoles";
		public const string PREF_DipImportHoleComment = "DipImportHoleComment";
		public const string PREF_DipResourceExportOption = "DipResourceExportOption";
		public const string PREF_ReleaseDipped = "ReleaseDipped";
		public const string PREF_TemperatureExtreme = "TemperatureExtreme";
		public const string PREF_TemperatureHot = "TemperatureHot";
		public const string PREF_TemperatureWarm = "TemperatureWarm";
		public const string PREF_ExceptionLoadingTolerance = "ExceptionLoadingTolerance";
		public const string PREF_ExceptionPowderFactorMax = "ExceptionPowderFactorMax";
		public const string PREF_ExceptionPowderFactorMin = "ExceptionPowderFactorMin";
		public const string PREF_ExceptionRechargeInDays = "ExceptionRechargeInDays";
		public const string PREF_ExceptionRechargeMax = "ExceptionRechargeMax";
		public const string PREF_ExceptionRechargeMin = "ExceptionRechargeMin";

		public int SummaryBlockPosition { get; set; }

		public int VolumesCalculationMode { get; set; }

		public XElement ToXml() => new XElement("UserSettings", new XAttribute("SummaryBlockPosition", SummaryBlockPosition), new XAttribute("VolumesCalculationMode", VolumesCalculationMode));

		/// <summary>
		/// Missing values read as 0.
		/// </summary>
		public void ReadXml(XElement e)
		{
			if (e == null)
				return;
			SummaryBlockPosition = (int?)e.Attribute("SummaryBlockPosition") ?? 0;
			VolumesCalculationMode = (int?)e.Attribute("VolumesCalculationMode") ?? 0;
		}
	}

	public class HoleVisibilityMgr
	{
		/// <summary>
		/// The set of display items that are shown; it starts with HoleID and ShowPlanGrid.
		/// </summary>
		private readonly HashSet<SPHoleVisibilityType> _Visible = new HashSet<SPHoleVisibilityType>();
		/// <summary>
		/// Not readonly, so DetachProject can drop it; after that, ShowAllHoles only resets the
		/// filters and touches no holes.
		/// </summary>
		private SPBaseBlast _Project;

		public HoleVisibilityMgr(SPBaseBlast project)
		{
			_Project = project;
			HiddenHoleTypes = new HashSet<string>();
			_Visible.Add(SPHoleVisibilityType.HoleID);
			_Visible.Add(SPHoleVisibilityType.ShowPlanGrid);
		}

		public bool FilterSelected { get; set; }

		public HashSet<string> HiddenHoleTypes { get; }

		public double TextXoffset { get; private set; }

		public double TextYoffset { get; private set; }

		public double TextAngle { get; private set; }

		public bool IsVisible(SPHoleVisibilityType type) => _Visible.Contains(type);

		public void SetVisible(SPHoleVisibilityType type, bool visible)
		{
			if (visible)
				_Visible.Add(type);
			else
				_Visible.Remove(type);
		}

		/// <summary>
		/// Removes the hole label flags; ShowPlanGrid and any other flags stay.
		/// </summary>
		public void ClearAllHoleData()
		{
			foreach (SPHoleVisibilityType t in new[] { SPHoleVisibilityType.HoleID, SPHoleVisibilityType.CollarsOnly, SPHoleVisibilityType.DeviceNumber,
				SPHoleVisibilityType.TimingDifference, SPHoleVisibilityType.HoleDesignValues, SPHoleVisibilityType.HoleRuntimeState })
			{
				_Visible.Remove(t);
			}
		}

		public void ShowAllHoles()
		{
			HiddenHoleTypes.Clear();
			FilterSelected = false;
			if (_Project != null)
			{
				foreach (BaseHole hole in _Project.Holes())
				{
					hole.Isolated = false;
					hole.Visible = true;
				}
			}
		}

		public bool AllHoleTypesVisible() => HiddenHoleTypes.Count == 0;

		public void IncXoffset() => TextXoffset += 0.5;

		public void DecXoffset() => TextXoffset -= 0.5;

		public void IncYoffset() => TextYoffset += 0.5;

		public void DecYoffset() => TextYoffset -= 0.5;

		/// <summary>
		/// Steps of 15 degrees kept within 0 to 345: 345 + 15 gives 0.
		/// </summary>
		public void IncAngle() => TextAngle = (TextAngle + 15.0) % 360.0;

		/// <summary>
		/// Adds 345 instead of subtracting 15 so the remainder stays non-negative: 0 becomes 345
		/// and 15 becomes 0.
		/// </summary>
		public void DecAngle() => TextAngle = (TextAngle + 345.0) % 360.0;

		public void ResetText()
		{
			TextXoffset = 0.0;
			TextYoffset = 0.0;
			TextAngle = 0.0;
		}

		public void DetachProject() => _Project = null;

		/// <summary>
		/// Copies the contents into this instance's own sets, so the two managers do not share them
		/// afterwards; the project link is not copied. Assigning an instance to itself is skipped,
		/// because clearing first would wipe the source.
		/// </summary>
		public void AssignData(HoleVisibilityMgr other)
		{
			if (other == null || other == this)
				return;
			_Visible.Clear();
			_Visible.UnionWith(other._Visible);
			HiddenHoleTypes.Clear();
			HiddenHoleTypes.UnionWith(other.HiddenHoleTypes);
			FilterSelected = other.FilterSelected;
			TextXoffset = other.TextXoffset;
			TextYoffset = other.TextYoffset;
			TextAngle = other.TextAngle;
		}

		public XElement ToXml()
		{
			return new XElement("HoleVisibility", new XAttribute("TextX", TextXoffset), new XAttribute("TextY", TextYoffset), new XAttribute("TextAngle", TextAngle),
				_Visible.Select(v => new XElement("Show", v)), HiddenHoleTypes.Select(h => new XElement("HideType", h)));
		}

		/// <summary>
		/// Returns null for a missing element. The constructor's default flags are cleared, so only
		/// the listed ones are shown. Names that no longer parse are skipped, and missing text
		/// settings read as 0.
		/// </summary>
		public static HoleVisibilityMgr FromXml(XElement e, SPBaseBlast project)
		{
			if (e == null)
				return null;
			var mgr = new HoleVisibilityMgr(project);
			mgr._Visible.Clear();
			foreach (XElement s in e.Elements("Show"))
			{
				SPHoleVisibilityType t;
				if (Enum.TryParse(s.Value, out t))
					mgr._Visible.Add(t);
			}
			mgr.HiddenHoleTypes.UnionWith(e.Elements("HideType").Select(x => x.Value));
			mgr.TextXoffset = (double?)e.Attribute("TextX") ?? 0.0;
			mgr.TextYoffset = (double?)e.Attribute("TextY") ?? 0.0;
			mgr.TextAngle = (double?)e.Attribute("TextAngle") ?? 0.0;
			return mgr;
		}
	}

	public class UIDefaults
	{
		public HoleVisibilityMgr HoleVisibility { get; set; }

		public EVViewport MainWindowState { get; set; }
	}

	public class SPVolumeInstance
	{
		public enum VolumeCalculationDepthType
		{
			HoleToe,
			Grade,
			Surface,
		}

		/// <summary>
		/// Holes are read from this project each time a calculation runs.
		/// </summary>
		private readonly SPBaseBlast _Project;

		public SPVolumeInstance(SPBaseBlast project)
		{
			_Project = project;
			// Starts invalid so the first request calculates.
			Invalid = true;
		}

		public VolumeCalculationDepthType VolumeCalculationDepth { get; set; }

		public bool Invalid { get; set; }

		public double Volume { get; private set; }

		/// <summary>
		/// Does nothing unless Invalid is set, so a new result needs Invalid set to true first.
		/// With fewer than three holes the volume is 0. Otherwise it is the plan area of the convex
		/// hull of the collars times the mean collar-to-toe depth, where a toe above its collar
		/// counts as 0. Example: four holes at the corners of a 10 × 20 m rectangle with depths of
		/// 10, 12, 8 and 10 m give 200 × 10 = 2000.
		/// </summary>
		public void ForceCalculationIfRequired()
		{
			if (!Invalid)
				return;
			List<BaseHole> holes = _Project.Holes().ToList();
			if (holes.Count < 3)
				Volume = 0.0;
			else
			{
				List<T3DVector> hull = SPGeometry.ConvexHull(holes.Select(h => h.Coords));
				double depth = holes.Average(h => Math.Max(0.0, h.Coords.Z - h.Toe.Z));
				Volume = Math.Abs(EVGeometricAlgor.SignedArea2D(hull)) * depth;
			}
			Invalid = false;
		}
	}
}
