// The notification messages that the project, its views and tools send each other through NotificationMgr.
using System;
using System.Collections.Generic;
using System.Drawing;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public class NotifyMouseRealCoords(double x, double y, double z) : NotificationMessage
	{
		public double X { get; } = x;
		public double Y { get; } = y;
		public double Z { get; } = z;
	}

	public class NotifyMouseOverHole(BaseHole hole) : NotificationMessage
	{
		public readonly BaseHole _Hole = hole;
	}

	public class NotificationInformError(string informMessage) : NotificationMessage
	{
		public string InformMessage { get; } = informMessage;
	}

	public class NotificationInformWarning(string informMessage) : NotificationMessage
	{
		public string InformMessage { get; } = informMessage;
	}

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

	public class NotifyAddToRecentFiles(string filename) : NotificationMessage
	{
		public string Filename { get; } = filename;
	}

	public class NotifyImmediateRefreshGLControl(EVOpenGLControl glControl) : NotificationMessage
	{
		public readonly EVOpenGLControl _glControl = glControl;
	}

	public class NotifyEBSToolState(bool state) : NotificationMessage
	{
		public readonly bool _State = state;
	}

	// A null status or a negative progress leaves that part unchanged.
	public class NotificationStatusProgress(string status, int progress) : NotificationMessage
	{
		public readonly string _Status = status;
		public readonly int _Progess = progress;
	}

	public class NotifyShowSection(PolylineClass section) : NotificationMessage
	{
		public readonly PolylineClass _Section = section;
	}

	public class NotificationSnapToGrid(bool newState) : NotificationMessage
	{
		public readonly bool _NewState = newState;
	}

	public class NotificationCreateEntity(BaseEntity entity, int layerNum) : NotificationMessage
	{
		public readonly BaseEntity _Entity = entity;
		public readonly int _LayerNum = layerNum;
	}

	public class NotificationSelectHoles(List<string> holeIDs) : NotificationMessage
	{
		public List<string> HoleIDs { get; } = holeIDs;
	}

	public class NotificationFindHolesRequest(NotificationFindHolesRequestType type, int argument) : NotificationMessage
	{
		public readonly NotificationFindHolesRequestType _Type = type;
		public readonly int _Argument = argument;
	}

	public class NotificationSelectTool(Type tool) : NotificationMessage
	{
		public readonly Type _Tool = tool;
	}

	public class NotificationFilterSelected(bool filtered) : NotificationMessage
	{
		public readonly bool _Filtered = filtered;
	}

	public class NotificationDisplayPolygon(List<EVPolyline> polygon, Color color) : NotificationMessage
	{
		public List<EVPolyline> Polygon { get; } = polygon;
		public readonly Color _Color = color;
	}

	public class NotificationDisplaySurface(EVDelaunay surface, Color color) : NotificationMessage
	{
		public EVDelaunay Surface { get; } = surface;
		public readonly Color _Color = color;
	}

	public class NotificationDisplayEntity(BaseEntity entity) : NotificationMessage
	{
		public readonly BaseEntity _Entity = entity;
	}

	public enum ExclusionZoneModes { None, AddClearanceRange, AddExclusionZone }

	public class NotificationExclusionZoneMode(ExclusionZoneModes mode) : NotificationMessage
	{
		public ExclusionZoneModes Mode { get; } = mode;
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

		public bool AnyChanges() => HolesAdded + HolesModified + HolesRemoved > 0 || HolesReceiveMeasurement.Count > 0;
	}

	public class NotifyLoadingRulesImported : NotificationMessage
	{
		public int RulesAdded { get; set; }
		public int RulesModified { get; set; }
		public int RulesRemoved { get; set; }

		public bool AnyChanges() => RulesAdded + RulesModified + RulesRemoved > 0;
	}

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
