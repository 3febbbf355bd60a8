// The enumerations and flag sets of the project model.
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Each property returns a new set holding one bit of a 64-bit mask, so INVLD_TIMING is 1L
	/// &lt;&lt; 3, that is 8; INVLD_ALL uses -1L, which sets all 64 bits.
	/// </summary>
	public static class SPInvalidationSet
	{
		public static IInvalidationSet INVLD_SELECTION => new InvalidationSet(1L << 0);
		public static IInvalidationSet INVLD_LAYERS => new InvalidationSet(1L << 1);
		public static IInvalidationSet INVLD_LAYERPROPS => new InvalidationSet(1L << 2);
		public static IInvalidationSet INVLD_TIMING => new InvalidationSet(1L << 3);
		public static IInvalidationSet INVLD_QUANTITIES => new InvalidationSet(1L << 4);
		public static IInvalidationSet INVLD_VOLUME_CALC => new InvalidationSet(1L << 5);
		public static IInvalidationSet INVLD_STRATA_SURF => new InvalidationSet(1L << 6);
		public static IInvalidationSet INVLD_MATBOUNDS => new InvalidationSet(1L << 7);
		public static IInvalidationSet INVLD_EBSTIMINGOBJ => new InvalidationSet(1L << 8);
		public static IInvalidationSet INVLD_ALL => new InvalidationSet(-1L);
	}

	public enum SPHoleVisibilityType
	{
		HoleID,
		CollarsOnly,
		DeviceNumber,
		TimingDifference,
		HoleDesignValues,
		HoleRuntimeState,
		Grid,
		/// <summary>
		/// An alias of Grid with the same value, 6; ShowOrientationGizmo continues from it as 7, so
		/// the alias doesn't shift later members.
		/// </summary>
		hvtGrid = Grid,
		ShowOrientationGizmo,
		ShowPlanGrid,
		ShowPlanGridLabels,
		eShow_Axes,
		eShow_TieLegend,
		eView_Grid,
		eView_HoleFlags,
		eView_HoleStates,
	}

	public enum FindHoleMode
	{
		ByID,
		ByEBSInitID,
		ByWirelessBoosterID,
		ByWirelessDrxID,
		AllEmpty,
		AllHolesNoInitiators,
		AllHolesWithChargingData,
		AllHolesWithUnprogrammedEBSInits,
		AllMisfires,
	}

	/// <summary>
	/// AllItems and SelectedItems alias All (0) and Selected (1), so Visible is still 2.
	/// </summary>
	public enum ItemSelection
	{
		All,
		Selected,
		Visible,
		AllItems = All,
		SelectedItems = Selected,
	}

	/// <summary>
	/// Plain int constants rather than an enum, where 0 means no block.
	/// </summary>
	public static class SummaryBlockPosition
	{
		public const int None = 0;
		public const int TopLeft = 1;
		public const int TopRight = 2;
		public const int BottomLeft = 3;
		public const int BottomRight = 4;
	}

	/// <summary>
	/// Values follow declaration order from zero, so inserting a member shifts the value of every
	/// later one.
	/// </summary>
	public enum NotificationFindHolesRequestType
	{
		Manual,
		Next,
		ByHoleID,
		ByInitID,
		ByHardIndex,
		ByHardBoosterIndex,
		ByHoleType,
		ByMaterialType,
		Empty,
		WithoutInit,
		UnprogrammedInits,
		WithChargingData,
		Misfires,
		PotentialMisfires,
		AbandonedHoles,
		RedrillHoles,
		RedrillRequired,
		Redrilled,
		DrawnButNotDrilled,
		ReadyForFillIn,
		RockDipped,
		BackfillRequired,
		Backfilled,
		PartiallyLoaded,
		FullyLoaded,
		Stemmed,
		Wet,
		InPolygon,
		HorizonIntercepts,
		HasCosmosMeas,
		HasCosmosIntercepts,
		IncompleteActuals,
		WithPostLoadGamma,
		WithPostLoadTemperature,
		NewHoleFindRequest,
		EditHoleFindRequest,
		CloseHoleFindRequest,
		InitiatingHolesFindRequest,
		BoosterHolesFindRequest,
		MarkFireFirstHolesFindRequest,
		PowderAllHolesFindRequest,
		PowderHoleFindRequest,
		PrimingDetonatorHoleFindRequest,
		ReInitiateHolesFindRequest,
	}

	public enum HoleUpdateSource
	{
		usUser,
		usDXF,
		usImport,
		usCosmos,
		usRules,
	}

	public static class CDDefinitions
	{
		/// <summary>
		/// None is 0, the default value of an unset field of this type.
		/// </summary>
		public enum EBSBlasterType
		{
			None,
			ikon,
			iKonNew,
			Encoder3,
			Encoder4,
			Unitronic,
			DragonDet,
			Wireless,
		}
	}
}
