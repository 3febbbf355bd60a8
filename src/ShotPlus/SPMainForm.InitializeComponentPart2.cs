/*
 * Builds part of the main form's menus and toolbars: registers items and editors with barManager1,
 * then sets each item's resources, icons, shortcuts and click handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using Galmevo.SPCommon.Classes;

namespace Galmevo.ShotPlus
{
    /// <summary>
    /// ShotPlus main form.
    /// </summary>
    public partial class SPMainForm : DevExpress.XtraEditors.XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        /// <summary>
        /// mnuFileNewFromTemplate reuses mnuFileNew_ItemClick, so any change to that handler
        /// affects both File menu entries.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SPMainForm));

            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.barStaticItemModified,
                this.barLocationLabel,
                this.barStatusLabel,
                this.mnuFileNew,
                this.mnuFileNewFromTemplate,
                this.mnuFile,
                this.mnuFileOpen,
                this.mnuFileSave,
                this.mnuFileSaveAs,
                this.mnuFileClose,
                this.mnuFileProperties,
                this.mnuFileExit,
                this.mnuEditCut,
                this.mnuEditCopy,
                this.mnuEditPaste,
                this.mnuEdit,
                this.mnuView,
                this.mnuHelp,
                this.mnuHelpAbout,
                this.mnuHelpActivation,
                this.mnuHelpLogfile,
                this.mnuHelpLogfileDebug,
                this.mnuHelpLogfileOpen,
                this.mnuHelpLogfileFind,
                this.mnuTools,
                this.mnuEditUndo,
                this.mnuEditRedo,
                this.mnuFileRecentFiles,
                this.mnuEditOptions,
                this.mnuHelpTestException,
                this.barButtonNotification,
                this.mnuViewLayerManager,
                this.mnuLoadingRules,
                this.mnuTestCreatePoints,
                this.mnuTestCreateSurface,
                this.mnuEVSelectTool,
                this.mnu3DRotateTool,
                this.mnuZoomTool,
                this.mnuZoomInTool,
                this.mnuZoomOutTool,
                this.mnuUndoZoomTool,
                this.mnuRotateViewsTool,
                this.mnuMeasureTool,
                this.mnuPanTool,
                this.mnuZoomAllTool,
                this.mnuNorthTool,
                this.mnuUnlockHoles,
                this.mnuPointTool,
                this.mnuTextTool,
                this.mnuArrowTool,
                this.mnuLaserWizard,
                this.mnuSurveyPtTool,
                this.mnuSurfaceManager,
                this.mnuPolyLineTool,
                this.mnuPolyGonTool,
                this.mnuBaselineTool,
                this.mnuGradePegTool,
                this.mnuCircleTool,
                this.mnuHoleTool,
                this.mnuRowTool,
                this.mnuProfileTool,
                this.mnuOptimizeTool,
                this.mnuHoleMeasureTool,
                this.mnuVolumeTool,
                this.mnuTableView,
                this.mnuDummyTool,
                this.mnuPatternTool,
                this.mnuPackRowsTool,
                this.mnuMarkOutTool,
                this.mnuFrontRowTool,
                this.mnuBoreTrackTool,
                this.mnuLoadingTool,
                this.mnuTieTool,
                this.mnuLeadinTool,
                this.mnuInHoleDetLoadingTool,
                this.mnuHoleLabelTool,
                this.mnuIkonLoggerTool,
                this.mnuMonitorPtTool,
                this.mnuEBSSetTool,
                this.mnuEBSVeeSetTool,
                this.mnuEBSTimeSetTool,
                this.mnuEBSRowSetTool,
                this.mnuEBSOpeningPtTool,
                this.mnuViewWindowManager,
                this.mnuPrintSub,
                this.mnuPrintReports,
                this.mnuEditProperties,
                this.mnuHelpSessionLog,
                this.mnuHelpRevisions,
                this.mnuFileSaveAsTemplate,
                this.mnuFileImport,
                this.mnuFileExport,
                this.mnuEditCopyImage,
                this.mnuFileMerge,
                this.mnuFileImportText,
                this.mnuFileImportDXF,
                this.mnuFileExportText,
                this.mnuFileExportDXF,
                this.mnuEditSelect,
                this.mnuEditSelectAll,
                this.mnuEditSelectNone,
                this.mnuEditSelectLike,
                this.mnuEditSelectExactly,
                this.mnuEditSelectReverseOrder,
                this.mnuEditEdit,
                this.mnuEditDelete,
                this.mnuEditBlastOutcomes,
                this.mnuEditResourceAvailability,
                this.mnuViewAll,
                this.mnuViewCollarsOnly,
                this.mnuViewBlastView,
                this.mnuViewVisibilityManager,
                this.mnuViewLoading,
                this.mnuCalculations,
                this.mnuCalculationsVisualize,
                this.mnuCalculationsAngleInitiation,
                this.mnuCalculationsFirstMovement,
                this.mnuCalculationsBurdenRelief,
                this.mnuCalculationsTimeEnvelope,
                this.mnuCalculationsQuantities,
                this.mnuCalculationsEnvironmental,
                this.mnuCalculationsEnvironmentalVibrationPrediction,
                this.mnuCalculationsEnvironmentalVibrationMap,
                this.mnuCalculationsEnvironmentalAirblastPrediction,
                this.mnuCalculationsEnvironmentalAirblastMap,
                this.mnuToolsHoles,
                this.mnuToolsRows,
                this.mnuToolsTies,
                this.mnuToolsEBS,
                this.mnuToolsAutoLoading,
                this.mnuToolsSurfaces,
                this.mnuToolsConvert,
                this.mnuToolsProducts,
                this.mnuToolsHolesAddAtPoints,
                this.mnuToolsHolesAddAlongPolyline,
                this.mnuToolsHolesEmpty,
                this.mnuToolsHolesEditLoading,
                this.mnuToolsHolesCheckForDuplicates,
                this.mnuToolsHolesFindHolesNext,
                this.mnuToolsHolesFindHolesByID,
                this.mnuToolsHolesFindHolesByEBSInitID,
                this.mnuToolsHolesFindHolesEmpty,
                this.mnuToolsHolesFindHolesMisfires,
                this.mnuToolsHolesMoveToSelectedPoints,
                this.mnuToolsHolesCreatePointsAtGrade,
                this.mnuToolsHolesCreatePointsAtGradeWithBoretrak,
                this.mnuFileImportSurpac,
                this.mnuFileExportQuantities,
                this.mnuFileExportFiringDataCosines,
                this.mnuToolsRowsCreateRow,
                this.mnuToolsRowsAddHolesToRow,
                this.mnuToolsTiesShowPalette,
                this.mnuToolsTiesFlipTies,
                this.mnuToolsTiesDeleteTieUp,
                this.mnuToolsEBSDeprogramEBS,
                this.mnuToolsTiesDeprogramManuallySetHoles,
                this.mnuToolsTiesConvertPyroToEBS,
                this.mnuToolsTiesAddSubtractTime,
                this.mnuToolsTiesReprogramEBS,
                this.mnuToolsTiesCopyTimesBetweenHorizons,
                this.mnuToolsAutoLoadingApply,
                this.mnuToolsAutoloadingEdit,
                this.mnuToolsAutoloadingClear,
                this.mnuDimensionTool,
                this.barLayerCombo,
                this.barSubItem1,
                this.barButtonItem2,
                this.mnuFilePrintView,
                this.mnuViewOverviewWindow,
                this.mnuLockHolesTool,
                this.mnuNorthPointTool,
                this.barButtonTargetRadius,
                this.mnuISPaletteAddProduct,
                this.barPopupISPaletteSelect,
                this.barPopupISPaletteClear,
                this.mnuViewFlyThru,
                this.mnuViewBullseye,
                this.mnuToolsSurfacesBatterTool,
                this.mnuEditDesignData,
                this.mnuViewHorizontalSlice,
                this.mnuToolsCrossSection,
                this.mnuTestReport,
                this.barProgressBar,
                this.mnuCalculationsLoggers,
                this.mnuCalculationsFieldReport,
                this.mnuEditTemplates,
                this.mnuToolsConvertObjectToPoint,
                this.mnuToolsConvertSelectedToGroup,
                this.mnuToolsConvertSelectedToPolyline,
                this.mnuToolsConvertSelectedToPolygon,
                this.mnuToolsConvertDummyHolesToHoles,
                this.mnuToolsConvertHolesToDummyHoles,
                this.mnuToolsProductsNewSurfaceType,
                this.mnuToolsProductsChangeSurfaceProductType,
                this.mnuToolsProductsDeleteSurfaceProductType,
                this.mnuToolsProductsReadFreshData,
                this.mnuToolsProductsRefreshProductList,
                this.barButtonItem4,
                this.mnuHelpOpenGLConsole,
                this.mnuTestEBSHoleView,
                this.mnuTBTestMethod,
                this.mnuToolsEBSOptions,
                this.mnuFileExportDeckTable,
                this.mnuToolsHolesSetLoadingF,
                this.mnuToolsEBSAdjustIntervals,
                this.mnuToolHolesConcatenate,
                this.mnuToolsConvertCirclesToPolygons,
                this.mnuToolsSurfaceCreateSurface,
                this.mnuToolsSurfaceCreateBreaklines,
                this.mnuToolsSurfaceCreatePointSet,
                this.mnuToolsConvertCreateContours,
                this.mnuToolsSurfaceCreateSegmentPoints,
                this.mnuToolsConvertExpandSurface,
                this.mnuToolsConvertSimplifySurface,
                this.mnuToolsSurfaceSimplifyWithSmoothing,
                this.mnuToolsSurfaceDecimateSurface,
                this.mnuToolsSurfaceMoveOntoSurface,
                this.mnuToolsSurfaceClipSurfaceToPolygon,
                this.mnuToolsConvertCreateIntersectionLineAndSurface,
                this.mnuToolsSurfaceIntersectionGradePegSurface,
                this.mnuToolsSurfaceIntersectionMultipleSurfaces,
                this.mnuToolsSurfaceBenchLayoutPolyline,
                this.mnuToolsSurfaceSectionXYExport,
                this.mnuToolsSurveyCentreGravityPolygons,
                this.mnuToolsSurveyClipPolylineInsidePolygon,
                this.mnuHelpRestoreLayout,
                this.mnuToolsReportDesigner,
                this.mnuHelpCheckTranslation,
                this.mnuCalculationsExceptions,
                this.mnuReverseDrawOrder,
                this.mnuToolsSurveyStations,
                this.barHorizonSelect,
                this.barNoStrataMode,
                this.mnuViewRowCheckView,
                this.mnuToolsGeneralFunctions,
                this.mnuToolsGeneralExpandPolygon,
                this.mnuToolsGeneralMoveCopyEntities,
                this.mnuEditSelectInvert,
                this.mnuViewSectionView,
                this.mnuFileImportIntercepts,
                this.mnuToolsHolesCreatePolylineOfBoretrak,
                this.mnuToolsHolesResetDesignTrack,
                this.mnuHelpContents,
                this.mnuFileExportIredes,
                this.mnuFileImportBlastMetrixObj,
                this.mnuToolsConvertToPolylines,
                this.mnuToolsConvertToPolygons,
                this.mnuToolsCreateIntersectionTwoSurfaces2,
                this.mnuToolsHolesCreatePointsAtToe,
                this.mnuConvertPtsMonitorPts,
                this.mnuToolsHolesClearIntercepts,
                this.mnuToolsRowsDetachHoles,
                this.mnuToolsHolesCorrectSliceDirection,
                this.mnuFileExportLoadSheet,
                this.mnuSnapToObject,
                this.mnuHelpFetures,
                this.barDoNothing,
                this.barLegendEdit,
                this.mnuCalculationsBlis,
                this.mnuHelpFindMissingObjects,
                this.mnuToolsGeneralPolygonArea,
                this.barButtonItem5,
                this.mnuToolsEBSEditIncrements,
                this.mnuToolsBlisLogoff,
                this.mnuFileImportXolFile,
                this.mnuFileExportMineSight3D,
                this.mnuFileMineSight3D,
                this.mnuToolsProjectLineToSurface,
                this.mnuFillPolygonWizard,
                this.mnuViewSetBlastOrientation,
                this.mnuBlisGetAvmTemplates,
                this.mnuBlisPutAvmTemplate,
                this.mnuToolsDrillBetweenLinesTool,
                this.mnuToolsRelabelDuplicates,
                this.barButtonItem6,
                this.mnuToolsEBSCLearFlags,
                this.mnuToolsVibrationAnalysis,
                this.mnuEditResourceCostScheme,
                this.mnuCalculationsProjectCosts,
                this.mnuToolsGeneralMarkClearanceZone,
                this.mnuCalculationsMSWVibration,
                this.mnuCalculationsMSWVibrationModel,
                this.mnuCalculationsMSWAutoVibrationModel,
                this.mnuCalculationsMSWScaleLawCalculator,
                this.mnuFileImportCBlast,
                this.mnuFileExportEls,
                this.mnuFileExportSurpac,
                this.mnuFileImportDxfHoleTracks,
                this.mnuCalculationsFragmentationMap,
                this.mnuToolsRockManager,
                this.mnuFileImportIKN,
                this.mnuHelpCheckForUpdates,
                this.mnuCosmosEnvironment,
                this.mnuCosmosExportDrillPlan,
                this.mnuCosmosImportDrillPlan,
                this.mnuCheckCosmosDevelopmentEnvironment,
                this.mnuCheckCosmosTestEnvironment,
                this.mnuCheckCosmosProductionEnvironment,
                this.mnuCheckCosmosLocalEnvironment,
                this.mnuViewPlanView,
                this.mnuCheckIconsNew,
                this.mnuToolbarIconStyle,
                this.mnuCheckIconsClassic,
                this.mnuToolsMeasureWhileDrilling,
                this.mnuToolsMWDClearEnergy,
                this.mnuToolsHoleFindHoles,
                this.mnuToolsHolesFindHolesWithChargingData,
                this.mnuToolsHolesFindHolesUnprogrammedEBSInits,
                this.mnuLanguageEnglish,
                this.mnuLanguageSpanish,
                this.mnuLanguageFrench,
                this.mnuLanguageRussian,
                this.mnuLanguageGerman,
                this.mnuLanguageIndonesian,
                this.mnuLanguageSimplifiedChinese,
                this.mnuLanguageSwedish,
                this.mnuLanguageNorwegian,
                this.mnuLanguage,
                this.mnuDisplayUnitsMetric,
                this.mnuDisplayUnitsImperial,
                this.mnuDisplayUnits,
                this.mnuDisplayUnitsImperialFeetAndInches,
                this.mnuFileExportLeica,
                this.barStatusEnd,
                this.barStaticItem1,
                this.mnuFileExportStrataIntercepts,
                this.barFileExportStrataIntercepts,
                this.btnApplyHoles,
                this.mnuToolsHolesDeleteOutsidePolygon,
                this.mnuToolsLoadingReapply,
                this.mnuToolsGeneralCreateBlastBounds,
                this.mnuViewGrid,
                this.mnuViewFilterAndSearch,
                this.mnuFileImportLasFiles,
                this.mnuToolsHolesClearAllIntercepts,
                this.mnuFileImportIredesMwd,
                this.mnuToolsAutoLoadingInitiationRules,
                this.mnuBlastIQQuarry,
                this.mnuBlastIQQuarryUploadBlastFile,
                this.mnuBlastIQQuarryDownloadBlastFile,
                this.mnuBlastIQQuarryUploadOverlay,
                this.mnuBlastIQQuarryExportPOI,
                this.mnuBlastIQQuarrySelectDomain,
                this.mnuBlastIQQuarrySubmitAvmJob,
                this.mnuBlastIQQuarryAvmJobStatus,
                this.mnuBlastIQQuarryUploadDomainBoundary,
                this.mnuToolsApplyInitRules,
                this.mnuToolsHolesGammaProfileLogging,
                this.mnuToolsSurfacesExpandSurface,
                this.mnuGammaProfileTool,
                this.mnuFileImportMwdSingleFile,
                this.btnFilterSelected,
                this.mnuFileImportDeviShotBoretrakStrFile,
                this.mnuFileImportDeviShotBoretrakCsvFile,
                this.mnuFileImportDeviGyroBoretrakCsvFile,
                this.mnuFileImportHoleDeviationFiles,
                this.mnuCalculationsDashboard,
                this.mnuToolsHolesSetTopIntercept,
                this.mnuBlastiqMoveHoles,
                this.mnuFileImportBoretrakCarlsonDRL,
                this.mnuBlastIQExportHoleHistories,
                this.mnuBlastIQExportDeckHistories,
                this.mnuBlastIQSetSiteAndResources,
                this.mnuBlastIQBlastProperties,
                this.mnuFileImportLasLidarFiles,
                this.mnuVolumeOverviewTool,
                this.mnuBlastIQAvm,
                this.mnuBlastIQAvmSelectDomain,
                this.mnuBlastIQAvmSubmitJob,
                this.mnuFileExportFiringExtendedCosines,
                this.mnuEncodingPathTool,
                this.mnuFileImportObjFile,
                this.mnuBlastIQAvmJobQueue,
                this.mnuFileImportIredesPlanFile,
                this.mnuFileExportStrataPositions,
                this.mnuFileExportStrataDepths,
                this.mnuToolsGeneralCreateMidpoints,
                this.mnuToolsHolesCreateFromLines,
                this.mnuToolsGeneralBulkEdit,
                this.mnuToolsSurfaceMinimum,
                this.mnuToolsSurfaceMaximum,
                this.mnuToolsExtendLineToIntersection,
                this.mnuHelpTestIkonTiming,
                this.mnuBlastIQImportFiredHolePositions,
                this.barbtnCosmosViewInBlastIQ,
                this.mnuFlyrockCalculatorTool,
                this.mnuEBSAdvTimingLineTool,
                this.mnuFileImportRhinoData,
                this.mnuBlastIQEditActualLoading,
                this.mnuFileImportSurpacDtm,
                this.mnuPrintMgrTool,
                this.mnuHelpSelectVisualStyle,
                this.mnuViewSummaryBlock,
                this.mnuFileImportIredesSandvik,
                this.mnuFileImportIredesQuality,
                this.mnuBlastIqBlastReport,
                this.mnuToolsHolesCreatePointsAtChargeToe,
                this.mnuFileImportImageOverlay,
                this.mnuFileExportKml,
                this.mnuToolsHolesButtCheck,
                this.mnuFileImportGeoTif,
                this.mnuViewVolumeOverview,
                this.mnuHelpRequestBlastiqLicence,
                this.mnuFileExportProfileLogs,
                this.mnuToolsHolesClearProfileLogging,
                this.mnuToolsClearActuals,
                this.mnuToolsSurveyAssessment,
                this.mnuVolumeCalculatorMode3
            });
            this.barManager1.MainMenu = this.barMainMenu;
            this.barManager1.MaxItemId = 681;
            this.barManager1.OptionsLayout.LayoutVersion = "16";
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1,
            this.repositoryItemProgressBar2,
            this.repositoryItemComboLayers,
            this.repositoryItemSpinEdit1,
            this.repositoryItemProgressBar3,
            this.repositoryItemComboVibCurrentSite,
            this.repositoryItemProgressBar4,
            this.repositoryItemSpinEdit2,
            this.repositoryItemSpinEdit3,
            this.repositoryItemComboVibrationSites,
            this.repositoryItemComboHorizons});
            this.barManager1.ShowFullMenus = true;
            this.barManager1.ShowFullMenusAfterDelay = false;
            this.barManager1.StatusBar = this.barStatus;
            this.barManager1.ToolTipController = this.toolTipController1;
            this.barManager1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager1_ItemClick);
            this.barManager1.LayoutUpgrade += new DevExpress.Utils.LayoutUpgradeEventHandler(this.barManager1_LayoutUpgrade);
            this.barStandardButtons.BarName = "barStandardButtons";
            this.barStandardButtons.DockCol = 0;
            this.barStandardButtons.DockRow = 1;
            this.barStandardButtons.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barStandardButtons.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPrintReports, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFilePrintView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPrintMgrTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditDelete, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditUndo),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditRedo),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditPaste)});
            this.barStandardButtons.Offset = 1;
            this.barStandardButtons.OptionsBar.AllowQuickCustomization = false;
            this.barStandardButtons.OptionsBar.DisableCustomization = true;
            resources.ApplyResources(this.barStandardButtons, "barStandardButtons");
            this.barStandardButtons.VisibleChanged += new EventHandler(barStandardButtons_VisibleChanged);
            resources.ApplyResources(this.mnuFileNew, "mnuFileNew");
            this.mnuFileNew.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileNew.Id = 5;
            this.mnuFileNew.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_New_File_Disabled;
            this.mnuFileNew.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_New_File;
            this.mnuFileNew.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control);
            this.mnuFileNew.Name = "mnuFileNew";
            this.mnuFileNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileNew_ItemClick);
            // 
            // mnuFileOpen
            // 
            resources.ApplyResources(this.mnuFileOpen, "mnuFileOpen");
            this.mnuFileOpen.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileOpen.Id = 9;
            this.mnuFileOpen.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Open_File_Disabled;
            this.mnuFileOpen.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Open_File;
            this.mnuFileOpen.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control);
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileOpen_ItemClick);
            // 
            // mnuFileSave
            // 
            resources.ApplyResources(this.mnuFileSave, "mnuFileSave");
            this.mnuFileSave.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileSave.Enabled = false;
            this.mnuFileSave.Id = MAX_RECENT_FILES;
            this.mnuFileSave.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Save_Disabled;
            this.mnuFileSave.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Save;
            this.mnuFileSave.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control);
            this.mnuFileSave.Name = "mnuFileSave";
            this.mnuFileSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuFileSave_ItemClick);
            // 
            // mnuPrintReports
            // 
            resources.ApplyResources(this.mnuPrintReports, "mnuPrintReports");
            this.mnuPrintReports.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuPrintReports.Enabled = false;
            this.mnuPrintReports.Id = 147;
            this.mnuPrintReports.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Print_Report_Disabled;
            this.mnuPrintReports.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Print_Report;
            this.mnuPrintReports.Name = "mnuPrintReports";
            this.mnuPrintReports.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuPrintReports_ItemClick);
            // 
            // mnuFilePrintView
            // 
            resources.ApplyResources(this.mnuFilePrintView, "mnuFilePrintView");
            this.mnuFilePrintView.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFilePrintView.Enabled = false;
            this.mnuFilePrintView.Id = 298;
            this.mnuFilePrintView.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Print_Plan_Disabled;
            this.mnuFilePrintView.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Print_Plan;
            this.mnuFilePrintView.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control);
            this.mnuFilePrintView.Name = "mnuFilePrintView";
            this.mnuFilePrintView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFilePrintView_ItemClick);
            // 
            // mnuPrintMgrTool
            // 
            resources.ApplyResources(this.mnuPrintMgrTool, "mnuPrintMgrTool");
            this.mnuPrintMgrTool.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuPrintMgrTool.Enabled = false;
            this.mnuPrintMgrTool.Id = 658;
            this.mnuPrintMgrTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Print_Plan;
            this.mnuPrintMgrTool.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control);
            this.mnuPrintMgrTool.Name = "mnuPrintMgrTool";
            this.mnuPrintMgrTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuEditDelete
            // 
            resources.ApplyResources(this.mnuEditDelete, "mnuEditDelete");
            this.mnuEditDelete.CategoryGuid = new System.Guid("fb02598f-bf06-45b4-9b78-4ec9e0722226");
            this.mnuEditDelete.Enabled = false;
            this.mnuEditDelete.Id = 170;
            this.mnuEditDelete.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Delete_Disabled;
            this.mnuEditDelete.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Delete;
            this.mnuEditDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.mnuEditDelete.Name = "mnuEditDelete";
            this.mnuEditDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditDelete_ItemClick);
            // 
            // mnuEditUndo
            // 
            this.mnuEditUndo.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.mnuEditUndo, "mnuEditUndo");
            this.mnuEditUndo.CategoryGuid = new System.Guid("fb02598f-bf06-45b4-9b78-4ec9e0722226");
            this.mnuEditUndo.DropDownControl = this.popupMenuUndoMenu;
            this.mnuEditUndo.Enabled = false;
            this.mnuEditUndo.Id = 45;
            this.mnuEditUndo.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Undo_Disabled;
            this.mnuEditUndo.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Undo;
            this.mnuEditUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control);
            this.mnuEditUndo.Name = "mnuEditUndo";
            this.mnuEditUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditUndo_ItemClick);
            // 
            // popupMenuUndoMenu
            // 
            this.popupMenuUndoMenu.Manager = barManager1;
            this.popupMenuUndoMenu.Name = "popupMenuUndoMenu";
            this.popupMenuUndoMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuUndoMenu_BeforePopup);
            // 
            // mnuEditRedo
            // 
            resources.ApplyResources(this.mnuEditRedo, "mnuEditRedo");
            this.mnuEditRedo.CategoryGuid = new System.Guid("fb02598f-bf06-45b4-9b78-4ec9e0722226");
            this.mnuEditRedo.Enabled = false;
            this.mnuEditRedo.Id = DOCK_PANEL_HEADER_HEIGHT;
            this.mnuEditRedo.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Redo_Disabled;
            this.mnuEditRedo.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Redo;
            this.mnuEditRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control);
            this.mnuEditRedo.Name = "mnuEditRedo";
            this.mnuEditRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditRedo_ItemClick);
            // 
            // mnuEditCut
            // 
            resources.ApplyResources(this.mnuEditCut, "mnuEditCut");
            this.mnuEditCut.CategoryGuid = new System.Guid("fb02598f-bf06-45b4-9b78-4ec9e0722226");
            this.mnuEditCut.Enabled = false;
            this.mnuEditCut.Id = 19;
            this.mnuEditCut.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Cut_Disabled;
            this.mnuEditCut.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Cut;
            this.mnuEditCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control);
            this.mnuEditCut.Name = "mnuEditCut";
            this.mnuEditCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditCut_ItemClick);
            // 
            // mnuEditCopy
            // 
            resources.ApplyResources(this.mnuEditCopy, "mnuEditCopy");
            this.mnuEditCopy.CategoryGuid = new System.Guid("fb02598f-bf06-45b4-9b78-4ec9e0722226");
            this.mnuEditCopy.Enabled = false;
            this.mnuEditCopy.Id = 20;
            this.mnuEditCopy.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Copy_Disabled;
            this.mnuEditCopy.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Copy;
            this.mnuEditCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control);
            this.mnuEditCopy.Name = "mnuEditCopy";
            this.mnuEditCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditCopy_ItemClick);
            // 
            // mnuEditPaste
            // 
            resources.ApplyResources(this.mnuEditPaste, "mnuEditPaste");
            this.mnuEditPaste.CategoryGuid = new System.Guid("fb02598f-bf06-45b4-9b78-4ec9e0722226");
            this.mnuEditPaste.Enabled = false;
            this.mnuEditPaste.Id = 21;
            this.mnuEditPaste.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Paste_Disabled;
            this.mnuEditPaste.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Paste;
            this.mnuEditPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control);
            this.mnuEditPaste.Name = "mnuEditPaste";
            this.mnuEditPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditPaste_ItemClick);
            // 
            // barMainMenu
            // 
            this.barMainMenu.BarName = "Main menu";
            this.barMainMenu.DockCol = 0;
            this.barMainMenu.DockRow = 0;
            this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMainMenu.FloatLocation = new System.Drawing.Point(136, 193);
            this.barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFile, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculations),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTools),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsBlis),
             new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelp)});
            this.barMainMenu.OptionsBar.AllowQuickCustomization = false;
            this.barMainMenu.OptionsBar.DisableClose = true;
            this.barMainMenu.OptionsBar.DisableCustomization = true;
            this.barMainMenu.OptionsBar.DrawDragBorder = false;
            this.barMainMenu.OptionsBar.Hidden = true;
            this.barMainMenu.OptionsBar.MultiLine = true;
            this.barMainMenu.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barMainMenu, "barMainMenu");
            resources.ApplyResources(this.mnuFile, "mnuFile");
            this.mnuFile.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            this.mnuFile.Id = 8;
            this.mnuFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileNewFromTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSaveAs),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSaveAsTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileClose),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileMerge, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPrintSub, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileRecentFiles, true)});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
            // 
            // mnuFileNewFromTemplate
            // 
            resources.ApplyResources(this.mnuFileNewFromTemplate, "mnuFileNewFromTemplate");
            this.mnuFileNewFromTemplate.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileNewFromTemplate.Id = 575;
            this.mnuFileNewFromTemplate.Name = "mnuFileNewFromTemplate";
            this.mnuFileNewFromTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileNew_ItemClick);
            // 
            // mnuFileSaveAs
            // 
            resources.ApplyResources(this.mnuFileSaveAs, "mnuFileSaveAs");
            this.mnuFileSaveAs.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileSaveAs.Id = 11;
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            this.mnuFileSaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileSaveAs_ItemClick);
            // 
            // mnuFileSaveAsTemplate
            // 
            resources.ApplyResources(this.mnuFileSaveAsTemplate, "mnuFileSaveAsTemplate");
            this.mnuFileSaveAsTemplate.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileSaveAsTemplate.Id = 154;
            this.mnuFileSaveAsTemplate.Name = "mnuFileSaveAsTemplate";
            this.mnuFileSaveAsTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileSaveAsTemplate_ItemClick);
            // 
            // mnuFileClose
            // 
            resources.ApplyResources(this.mnuFileClose, "mnuFileClose");
            this.mnuFileClose.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileClose.Id = 12;
            this.mnuFileClose.Name = "mnuFileClose";
            this.mnuFileClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileClose_ItemClick);
            // 
            // mnuFileMerge
            // 
            resources.ApplyResources(this.mnuFileMerge, "mnuFileMerge");
            this.mnuFileMerge.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileMerge.Id = 158;
            this.mnuFileMerge.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Merge_Files_Disabled;
            this.mnuFileMerge.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Merge_Files;
            this.mnuFileMerge.Name = "mnuFileMerge";
            this.mnuFileMerge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileMerge_ItemClick);
            // 
            // mnuFileImport
            // 
            resources.ApplyResources(this.mnuFileImport, "mnuFileImport");
            this.mnuFileImport.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            this.mnuFileImport.Id = 155;
            this.mnuFileImport.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Import_Disabled;
            this.mnuFileImport.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Import;
            this.mnuFileImport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportText),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportDXF),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportSurpac),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportSurpacDtm),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportIntercepts),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportObjFile),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportBlastMetrixObj),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportLasLidarFiles),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportXolFile),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportCBlast),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportDxfHoleTracks),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportIKN),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportLasFiles),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportIredesPlanFile),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportIredesQuality),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportIredesMwd),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportIredesSandvik),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportRhinoData),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportHoleDeviationFiles),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportImageOverlay),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportGeoTif)});
            this.mnuFileImport.Name = "mnuFileImport";
            // 
            // mnuFileImportText
            // 
            resources.ApplyResources(this.mnuFileImportText, "mnuFileImportText");
            this.mnuFileImportText.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportText.Id = 159;
            this.mnuFileImportText.Name = "mnuFileImportText";
            this.mnuFileImportText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportText_ItemClick);
            // 
            // mnuFileImportDXF
            // 
            resources.ApplyResources(this.mnuFileImportDXF, "mnuFileImportDXF");
            this.mnuFileImportDXF.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportDXF.Id = 160;
            this.mnuFileImportDXF.Name = "mnuFileImportDXF";
            this.mnuFileImportDXF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportDXF_ItemClick);
            // 
            // mnuFileImportSurpac
            // 
            resources.ApplyResources(this.mnuFileImportSurpac, "mnuFileImportSurpac");
            this.mnuFileImportSurpac.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportSurpac.Id = 270;
            this.mnuFileImportSurpac.Name = "mnuFileImportSurpac";
            this.mnuFileImportSurpac.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportSurpacFull_ItemClick);
            // 
            // mnuFileImportSurpacDtm
            // 
            resources.ApplyResources(this.mnuFileImportSurpacDtm, "mnuFileImportSurpacDtm");
            this.mnuFileImportSurpacDtm.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportSurpacDtm.Id = 656;
            this.mnuFileImportSurpacDtm.Name = "mnuFileImportSurpacDtm";
            this.mnuFileImportSurpacDtm.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportSurpacDtm_ItemClick);
            // 
            // mnuFileImportIntercepts
            // 
            resources.ApplyResources(this.mnuFileImportIntercepts, "mnuFileImportIntercepts");
            this.mnuFileImportIntercepts.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportIntercepts.Id = 431;
            this.mnuFileImportIntercepts.Name = "mnuFileImportIntercepts";
            this.mnuFileImportIntercepts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportIntercepts_ItemClick);
            // 
            // mnuFileImportObjFile
            // 
            resources.ApplyResources(this.mnuFileImportObjFile, "mnuFileImportObjFile");
            this.mnuFileImportObjFile.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportObjFile.Id = 635;
            this.mnuFileImportObjFile.Name = "mnuFileImportObjFile";
            this.mnuFileImportObjFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportObjFile_ItemClick);
            // 
            // mnuFileImportBlastMetrixObj
            // 
            resources.ApplyResources(this.mnuFileImportBlastMetrixObj, "mnuFileImportBlastMetrixObj");
            this.mnuFileImportBlastMetrixObj.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportBlastMetrixObj.Id = 440;
            this.mnuFileImportBlastMetrixObj.Name = "mnuFileImportBlastMetrixObj";
            this.mnuFileImportBlastMetrixObj.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportBlastMetrixObj_ItemClick);
            // 
            // mnuFileImportLasLidarFiles
            // 
            resources.ApplyResources(this.mnuFileImportLasLidarFiles, "mnuFileImportLasLidarFiles");
            this.mnuFileImportLasLidarFiles.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportLasLidarFiles.Id = 627;
            this.mnuFileImportLasLidarFiles.Name = "mnuFileImportLasLidarFiles";
            this.mnuFileImportLasLidarFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportLasLidarFiles_ItemClick);
            // 
            // mnuFileImportXolFile
            // 
            resources.ApplyResources(this.mnuFileImportXolFile, "mnuFileImportXolFile");
            this.mnuFileImportXolFile.Id = 477;
            this.mnuFileImportXolFile.Name = "mnuFileImportXolFile";
            this.mnuFileImportXolFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportXolFile_ItemClick);
            // 
            // mnuFileImportCBlast
            // 
            resources.ApplyResources(this.mnuFileImportCBlast, "mnuFileImportCBlast");
            this.mnuFileImportCBlast.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportCBlast.Id = 516;
            this.mnuFileImportCBlast.Name = "mnuFileImportCBlast";
            this.mnuFileImportCBlast.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportCBlast_ItemClick);
            // 
            // mnuFileImportDxfHoleTracks
            // 
            resources.ApplyResources(this.mnuFileImportDxfHoleTracks, "mnuFileImportDxfHoleTracks");
            this.mnuFileImportDxfHoleTracks.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportDxfHoleTracks.Id = 520;
            this.mnuFileImportDxfHoleTracks.Name = "mnuFileImportDxfHoleTracks";
            this.mnuFileImportDxfHoleTracks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportDxfHoleTracks_ItemClick);
            // 
            // mnuFileImportIKN
            // 
            resources.ApplyResources(this.mnuFileImportIKN, "mnuFileImportIKN");
            this.mnuFileImportIKN.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportIKN.Id = 525;
            this.mnuFileImportIKN.Name = "mnuFileImportIKN";
            this.mnuFileImportIKN.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportIKN_ItemClick);
            // 
            // mnuFileImportLasFiles
            // 
            resources.ApplyResources(this.mnuFileImportLasFiles, "mnuFileImportLasFiles");
            this.mnuFileImportLasFiles.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportLasFiles.Id = 591;
            this.mnuFileImportLasFiles.Name = "mnuFileImportLasFiles";
            this.mnuFileImportLasFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportLasFiles_ItemClick);
            // 
            // mnuFileImportIredesPlanFile
            // 
            resources.ApplyResources(this.mnuFileImportIredesPlanFile, "mnuFileImportIredesPlanFile");
            this.mnuFileImportIredesPlanFile.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportIredesPlanFile.Id = 637;
            this.mnuFileImportIredesPlanFile.Name = "mnuFileImportIredesPlanFile";
            this.mnuFileImportIredesPlanFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportIredesPlanFile_ItemClick);
            // 
            // mnuFileImportIredesQuality
            // 
            resources.ApplyResources(this.mnuFileImportIredesQuality, "mnuFileImportIredesQuality");
            this.mnuFileImportIredesQuality.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportIredesQuality.Id = 662;
            this.mnuFileImportIredesQuality.Name = "mnuFileImportIredesQuality";
            this.mnuFileImportIredesQuality.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportIredesQuality_ItemClick);
            // 
            // mnuFileImportIredesMwd
            // 
            resources.ApplyResources(this.mnuFileImportIredesMwd, "mnuFileImportIredesMwd");
            this.mnuFileImportIredesMwd.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportIredesMwd.Id = 595;
            this.mnuFileImportIredesMwd.Name = "mnuFileImportIredesMwd";
            this.mnuFileImportIredesMwd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportIredesMwd_ItemClick);
            // 
            // mnuFileImportIredesSandvik
            // 
            resources.ApplyResources(this.mnuFileImportIredesSandvik, "mnuFileImportIredesSandvik");
            this.mnuFileImportIredesSandvik.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportIredesSandvik.Id = 661;
            this.mnuFileImportIredesSandvik.Name = "mnuFileImportIredesSandvik";
            this.mnuFileImportIredesSandvik.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportIredesSandvik_ItemClick);
            // 
            // mnuFileImportRhinoData
            // 
            resources.ApplyResources(this.mnuFileImportRhinoData, "mnuFileImportRhinoData");
            this.mnuFileImportRhinoData.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportRhinoData.Id = 653;
            this.mnuFileImportRhinoData.Name = "mnuFileImportRhinoData";
            this.mnuFileImportRhinoData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportRhinoData_ItemClick);
            // 
            // mnuFileImportHoleDeviationFiles
            // 
            resources.ApplyResources(this.mnuFileImportHoleDeviationFiles, "mnuFileImportHoleDeviationFiles");
            this.mnuFileImportHoleDeviationFiles.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportHoleDeviationFiles.Id = 617;
            this.mnuFileImportHoleDeviationFiles.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportDeviShotBoretrakStrFile),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportDeviShotBoretrakCsvFile),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportDeviGyroBoretrakCsvFile),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileImportBoretrakCarlsonDRL)});
            this.mnuFileImportHoleDeviationFiles.Name = "mnuFileImportHoleDeviationFiles";
            // 
            // mnuFileImportDeviShotBoretrakStrFile
            // 
            resources.ApplyResources(this.mnuFileImportDeviShotBoretrakStrFile, "mnuFileImportDeviShotBoretrakStrFile");
            this.mnuFileImportDeviShotBoretrakStrFile.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportDeviShotBoretrakStrFile.Id = 614;
            this.mnuFileImportDeviShotBoretrakStrFile.Name = "mnuFileImportDeviShotBoretrakStrFile";
            this.mnuFileImportDeviShotBoretrakStrFile.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuFileImportDeviShotBoretrakStrFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportDeviShotBoretrakStrFile_ItemClick);
            // 
            // mnuFileImportDeviShotBoretrakCsvFile
            // 
            resources.ApplyResources(this.mnuFileImportDeviShotBoretrakCsvFile, "mnuFileImportDeviShotBoretrakCsvFile");
            this.mnuFileImportDeviShotBoretrakCsvFile.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportDeviShotBoretrakCsvFile.Id = 615;
            this.mnuFileImportDeviShotBoretrakCsvFile.Name = "mnuFileImportDeviShotBoretrakCsvFile";
            this.mnuFileImportDeviShotBoretrakCsvFile.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuFileImportDeviShotBoretrakCsvFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportDeviShotBoretrakCsvFile_ItemClick);
            // 
            // mnuFileImportDeviGyroBoretrakCsvFile
            // 
            resources.ApplyResources(this.mnuFileImportDeviGyroBoretrakCsvFile, "mnuFileImportDeviGyroBoretrakCsvFile");
            this.mnuFileImportDeviGyroBoretrakCsvFile.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportDeviGyroBoretrakCsvFile.Id = 616;
            this.mnuFileImportDeviGyroBoretrakCsvFile.Name = "mnuFileImportDeviGyroBoretrakCsvFile";
            this.mnuFileImportDeviGyroBoretrakCsvFile.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuFileImportDeviGyroBoretrakCsvFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportDeviGyroBoretrakCsvFile_ItemClick);
            // 
            // mnuFileImportBoretrakCarlsonDRL
            // 
            resources.ApplyResources(this.mnuFileImportBoretrakCarlsonDRL, "mnuFileImportBoretrakCarlsonDRL");
            this.mnuFileImportBoretrakCarlsonDRL.Id = 622;
            this.mnuFileImportBoretrakCarlsonDRL.Name = "mnuFileImportBoretrakCarlsonDRL";
            this.mnuFileImportBoretrakCarlsonDRL.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportBoretrakCarlsonDRL_ItemClick);
            // 
            // mnuFileImportImageOverlay
            // 
            resources.ApplyResources(this.mnuFileImportImageOverlay, "mnuFileImportImageOverlay");
            this.mnuFileImportImageOverlay.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportImageOverlay.Id = 665;
            this.mnuFileImportImageOverlay.Name = "mnuFileImportImageOverlay";
            this.mnuFileImportImageOverlay.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportImageOverlay_ItemClick);
            // 
            // mnuFileImportGeoTif
            // 
            resources.ApplyResources(this.mnuFileImportGeoTif, "mnuFileImportGeoTif");
            this.mnuFileImportGeoTif.Id = 668;
            this.mnuFileImportGeoTif.Name = "mnuFileImportGeoTif";
            this.mnuFileImportGeoTif.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportGeoTif_ItemClick);
            // 
            // mnuFileExport
            // 
            resources.ApplyResources(this.mnuFileExport, "mnuFileExport");
            this.mnuFileExport.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            this.mnuFileExport.Id = 156;
            this.mnuFileExport.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Export_Disabled;
            this.mnuFileExport.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Export;
            this.mnuFileExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportText),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportDXF),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportQuantities),
                new DevExpress.XtraBars.LinkPersistInfo(this.barFileExportStrataIntercepts),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportIredes),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportFiringDataCosines),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportFiringExtendedCosines),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportDeckTable),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportLoadSheet),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileMineSight3D),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportEls),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportSurpac),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportLeica),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportKml),
                new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExportProfileLogs)});
            this.mnuFileExport.Name = "mnuFileExport";
            this.mnuFileExport.Popup += new System.EventHandler(this.mnuFileExport_Popup);
            // 
            // mnuFileExportText
            // 
            resources.ApplyResources(this.mnuFileExportText, "mnuFileExportText");
            this.mnuFileExportText.CategoryGuid = new System.Guid("3fce4c90-47de-4ab0-91a2-882bb9a1580f");
            this.mnuFileExportText.Id = 161;
            this.mnuFileExportText.Name = "mnuFileExportText";
            this.mnuFileExportText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileExportText_ItemClick);
            // 
            // mnuFileExportDXF
            // 
            resources.ApplyResources(this.mnuFileExportDXF, "mnuFileExportDXF");
            this.mnuFileExportDXF.CategoryGuid = new System.Guid("3fce4c90-47de-4ab0-91a2-882bb9a1580f");
            this.mnuFileExportDXF.Id = 162;
            this.mnuFileExportDXF.Name = "mnuFileExportDXF";
            this.mnuFileExportDXF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileExportDXF_ItemClick);
            // 
            // mnuFileExportQuantities
            // 
            resources.ApplyResources(this.mnuFileExportQuantities, "mnuFileExportQuantities");
            this.mnuFileExportQuantities.CategoryGuid = new System.Guid("3fce4c90-47de-4ab0-91a2-882bb9a1580f");
            this.mnuFileExportQuantities.Id = 273;
            this.mnuFileExportQuantities.Name = "mnuFileExportQuantities";
            this.mnuFileExportQuantities.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileExportQuantities_ItemClick);
            // 
            // barFileExportStrataIntercepts
            // 
            resources.ApplyResources(this.barFileExportStrataIntercepts, "barFileExportStrataIntercepts");
            this.barFileExportStrataIntercepts.CategoryGuid = new System.Guid("3fce4c90-47de-4ab0-91a2-882bb9a1580f");
            this.barFileExportStrataIntercepts.Id = 571;
        }
    }
}
