// The notification messages that the project, its views and tools send each other through NotificationMgr.
using System;
using System.Collections.Generic;
using System.Drawing;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Carries three coordinates, fixed at construction.
	/// </summary>
	public class NotifyMouseRealCoords : NotificationMessage
	{
		public NotifyMouseRealCoords(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public double X { get; }
		public double Y { get; }
		public double Z { get; }
	}

	/// <summary>
	/// Carries one hole, fixed at construction; nothing here checks it for null.
	/// </summary>
	public class NotifyMouseOverHole : NotificationMessage
	{
		public readonly BaseHole _Hole;

		public NotifyMouseOverHole(BaseHole hole)
		{
			_Hole = hole;
		}
	}

	/// <summary>
	/// Carries the text of an error message; NotificationInformWarning below has the same shape for
	/// warnings.
	/// </summary>
	public class NotificationInformError : NotificationMessage
	{
		public NotificationInformError(string informMessage)
		{
			InformMessage = informMessage;
		}

		public string InformMessage { get; }
	}

	public class NotificationInformWarning : NotificationMessage
	{
		public NotificationInformWarning(string informMessage)
		{
			InformMessage = informMessage;
		}

		public string InformMessage { get; }
	}

	/// <summary>
	/// The types from here to NotifyProductLengthsUpdate carry no data; the type of the message
	/// alone is the signal.
	/// </summary>
	public class NotificationFloatingWindow : NotificationMessage { }

	public class NotifyLayersUpdated : NotificationMessage { }

	public class NotifyHorizonsUpdated : NotificationMessage { }

	public class NotifyOwnerRefreshed : NotificationMessage { }

	public class NotifyProjectRefreshViews : NotificationMessage { }

	public class NotificationProjectChanged : NotificationMessage { }

	public class NotificationSelectionChanged : NotificationMessage { }

	public class NotificationInvertSelected : NotificationMessage { }

	public class NotificationTolerancesUpdated : NotificationMessage { }

	public class NotificationAddDeleteEntity : NotificationMessage { }

	public class NotifyBaselineOrMonitorChanged : NotificationMessage { }

	public class NotifyProductLengthsUpdate : NotificationMessage { }

	/// <summary>
	/// Carries one file name, fixed at construction.
	/// </summary>
	public class NotifyAddToRecentFiles : NotificationMessage
	{
		public NotifyAddToRecentFiles(string filename)
		{
			Filename = filename;
		}

		public string Filename { get; }
	}

	/// <summary>
	/// Names the one GL control to refresh, held in a readonly field.
	/// </summary>
	public class NotifyImmediateRefreshGLControl : NotificationMessage
	{
		public readonly EVOpenGLControl _glControl;

		public NotifyImmediateRefreshGLControl(EVOpenGLControl glControl)
		{
			_glControl = glControl;
		}
	}

	/// <summary>
	/// Carries one on or off state, fixed at construction.
	/// </summary>
	public class NotifyEBSToolState : NotificationMessage
	{
		public readonly bool _State;

		public NotifyEBSToolState(bool state)
		{
			_State = state;
		}
	}

	// A null status or a negative progress leaves that part unchanged.
	public class NotificationStatusProgress : NotificationMessage
	{
		public readonly string _Status;
		public readonly int _Progess;

		public NotificationStatusProgress(string status, int progress)
		{
			_Status = status;
			_Progess = progress;
		}
	}

	/// <summary>
	/// Carries the polyline given at construction as the section.
	/// </summary>
	public class NotifyShowSection : NotificationMessage
	{
		public readonly PolylineClass _Section;

		public NotifyShowSection(PolylineClass section)
		{
			_Section = section;
		}
	}

	public class NotificationSnapToGrid : NotificationMessage
	{
		public readonly bool _NewState;

		public NotificationSnapToGrid(bool newState)
		{
			_NewState = newState;
		}
	}

	/// <summary>
	/// Pairs an entity with a layer number; both fields are fixed at construction.
	/// </summary>
	public class NotificationCreateEntity : NotificationMessage
	{
		public readonly BaseEntity _Entity;
		public readonly int _LayerNum;

		public NotificationCreateEntity(BaseEntity entity, int layerNum)
		{
			_Entity = entity;
			_LayerNum = layerNum;
		}
	}

	/// <summary>
	/// Holds the list that was passed in rather than a copy, so later changes to that list are seen
	/// by receivers.
	/// </summary>
	public class NotificationSelectHoles : NotificationMessage
	{
		public NotificationSelectHoles(List<string> holeIDs)
		{
			HoleIDs = holeIDs;
		}

		public List<string> HoleIDs { get; }
	}

	/// <summary>
	/// A request kind with one integer argument; this type does not fix how the argument is read.
	/// </summary>
	public class NotificationFindHolesRequest : NotificationMessage
	{
		public readonly NotificationFindHolesRequestType _Type;
		public readonly int _Argument;

		public NotificationFindHolesRequest(NotificationFindHolesRequestType type, int argument)
		{
			_Type = type;
			_Argument = argument;
		}
	}

	/// <summary>
	/// Carries a Type object naming the tool, not an instance of the tool.
	/// </summary>
	public class NotificationSelectTool : NotificationMessage
	{
		public readonly Type _Tool;

		public NotificationSelectTool(Type tool)
		{
			_Tool = tool;
		}
	}

	public class NotificationFilterSelected : NotificationMessage
	{
		public readonly bool _Filtered;

		public NotificationFilterSelected(bool filtered)
		{
			_Filtered = filtered;
		}
	}

	/// <summary>
	/// A polygon and a colour; the list is held as passed in.
	/// </summary>
	public class NotificationDisplayPolygon : NotificationMessage
	{
		public readonly Color _Color;

		public NotificationDisplayPolygon(List<EVPolyline> polygon, Color color)
		{
			Polygon = polygon;
			_Color = color;
		}

		public List<EVPolyline> Polygon { get; }
	}

	/// <summary>
	/// A surface and a colour for display, both fixed at construction.
	/// </summary>
	public class NotificationDisplaySurface : NotificationMessage
	{
		public readonly Color _Color;

		public NotificationDisplaySurface(EVDelaunay surface, Color color)
		{
			Surface = surface;
			_Color = color;
		}

		public EVDelaunay Surface { get; }
	}

	public class NotificationDisplayEntity : NotificationMessage
	{
		public readonly BaseEntity _Entity;

		public NotificationDisplayEntity(BaseEntity entity)
		{
			_Entity = entity;
		}
	}

	/// <summary>
	/// None is the first member and so the default value of the enum.
	/// </summary>
	public enum ExclusionZoneModes { None, AddClearanceRange, AddExclusionZone }

	public class NotificationExclusionZoneMode : NotificationMessage
	{
		public NotificationExclusionZoneMode(ExclusionZoneModes mode)
		{
			Mode = mode;
		}

		public ExclusionZoneModes Mode { get; }
	}

	// What an import of holes from the cloud changed.
	public class NotifyHolesImported : NotificationMessage
	{
		public int HolesAdded { get; set; }
		public int HolesModified { get; set; }
		public int HolesRemoved { get; set; }
		public int HolesGivenInvalidPropertyValues { get; set; }
		public int HolesMissingCollarZDraped { get; set; }
		public int HolesMissingCollarZPlane { get; set; }
		public int HolesMissingCollarZNoElevation { get; set; }
		public int HolesExportedAsManuallyLoaded { get; set; }
		public int HolesWithDisableRulesTrue { get; set; }
		public List<string> HolesReceiveMeasurement { get; } = new List<string>();
		public List<string> HolesNotReceiveMeasurement { get; } = new List<string>();

		/// <summary>
		/// Counts only added, modified or removed holes and holes that received a measurement; the
		/// other counters alone never make this true.
		/// </summary>
		public bool AnyChanges() => HolesAdded + HolesModified + HolesRemoved > 0 || HolesReceiveMeasurement.Count > 0;
	}

	public class NotifyLoadingRulesImported : NotificationMessage
	{
		public int RulesAdded { get; set; }
		public int RulesModified { get; set; }
		public int RulesRemoved { get; set; }

		/// <summary>
		/// True when any rule was added, modified or removed.
		/// </summary>
		public bool AnyChanges() => RulesAdded + RulesModified + RulesRemoved > 0;
	}

	/// <summary>
	/// Bundles the results of one import; the two lists start as null, and the nested results stay
	/// null until they are set.
	/// </summary>
	public class NotifyCosmosImport : NotificationMessage
	{
		public NotifyHolesImported HolesImported { get; set; }
		public NotifyLoadingRulesImported RulesImported { get; set; }
		public int HoleTypesModified { get; set; }
		public bool TolerancesChanged { get; set; }
		public List<string> HasEmptyHoleType { get; set; }
		public List<string> HasEmptyMaterialType { get; set; }
	}
}
