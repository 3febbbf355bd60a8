/*
 * Sets up the application's main window and its drawing and design tools. The constructor runs in
 * a fixed order: designer controls first, then an optional resource sync, then the shared library
 * managers and settings modules. After that it loads preferences, restores a few view flags and
 * registers observers. SetAllTools fills the ToolManager: drawing tools and view tools always, and
 * the rest as the feature flags and product variant allow. It also hands the select tool three
 * callbacks that create and then tune its context-menu items. Those callbacks share the
 * mnuSetHorizon, mnuSetTopIntercept and mnuCreateMidPoint fields, and they list _RecentTools.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Adapa.Utils.IO;
using Adapa.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Blis;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Reporting;
using Galmevo.SPCommon.Reporting.SurveyAssessment;
using Galmevo.SPCommon.Tools;
using Galmevo.Utils;
namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        public SPMainForm()
        {
            helpAddress = "https://help.vendor.example/knowledge-base";
            releaseNotesAddress = "https://www.vendor.example/release-notes";
            _ToolManager = new ToolManager();
            _FileName = "";
            _LastFilePath = "";
            _AppPath = "";
            _MRUFiles = new List<string>();
            _RecentTools = new List<BarButtonItem>();
            // Set one hour in the past rather than now, so time measured from the last revocation
            // check starts at one hour instead of zero.
            _LastLicenceRevocationCheck = DateTime.Now.AddHours(-1);
            _LayoutDefaultsRestore = "";
            _LastTaskbarNotifierCaption = "";
            _LastTaskbarNotifierMessage = "";
            _PrintCopies = 1;
            _LeftTopLegendOffset = 50;
            _UserSetBarVisibility = true;
            _BarVisibility = new Dictionary<Bar, bool>();
            _RockClassMgr = new RMRockClassMgr();
            _DisplayPolygonColor = Color.Red;
            _DisplaySurfaceColor = Color.Red;
            // Must come before everything that touches designer controls (glControl1,
            // spinTargetRadius, ucEBSTool1, ucEncodingPathBar1), or those calls would see null
            // fields.
            InitializeComponent();
            this.KeyPreview = true;
            // The internet setting is read once here, and this value alone decides the resource
            // sync further down.
            bool useInternet = InternetConnection.Instance.UseInternet;
            NotificationMgr.Initialize(this);
            NotificationMgr.RegisterObserver(this);
            // Needs glControl1, so it can only run after InitializeComponent.
            OpenGLTestConsole.Initialize(this, glControl1);
            _UIPrefs = new UserInterfacePrefsMgr(this);
            _AppPath = AppUtils.ExePath();
            _BDIsRunning = Utilities.CheckBDIsRunning();
            // With a debugger attached, logging is raised to detail level before the noisier
            // startup steps run.
            if (Debugger.IsAttached)
                LogFile.Instance.DiagnosticLevel = LogLevel.Detail;
            // The sync runs only when the ResourceUpdate feature is on, internet use is allowed
            // and CheckBDIsRunning returned false. Both operands of the single & are evaluated,
            // but with bools the result equals a logical and.
            if (SPFeatures.ResourceUpdate & useInternet && !_BDIsRunning)
            {
                AppUtils.LogDebug("Running resource system...");
                AppUtils.SplashStatus = StrResources.stCheckResourceUpdates;
                // The splash is shown again so the new status text is visible while the
                // synchronise call blocks.
                AppUtils.ReShowSplashForm();
                new ResourceSynchronise().PerformSynchronise();
            }
            AppUtils.SplashStatus = StrResources.stInitializing;
            AppUtils.LogDebug("Initialising RM resource system...");
            RMLibraryMgr.Initialize();
            AppSettingsMgr.RegisterModule(new SPDesignSettings());
            FloatingWindowManager.Initialize();
            PrintOptions.Initialize();
            _BlisInterfaceMgr = new SPBlisInterfaceMgr(this);
            // The AVM server manager is built around the Blis interface manager, so it must be
            // created after it.
            _AvmServerMgr = new SPAvmServerMgr(_BlisInterfaceMgr);
            if (SPFeatures.AdvLoadingRules)
                AppSettingsMgr.RegisterModule(new OldHoleLoadingRulesSettings());
            SetFormCaption();
            AppUtils.LogDebug("Main form ready.");
            // Preferences are loaded before the spin editor and mouse flags below read user data.
            LoadUserPreferences(false);
            try
            {
                // The stored "AutoConnectDist" (default 1.0) is converted into the current display
                // distance unit and cast to Decimal. If reading, converting or assigning throws,
                // the spin editor keeps its designer value and construction carries on.
                spinTargetRadius.Value = (Decimal)UnitsMgr.Convert(PreferenceMgr.UserData.asDouble("AutoConnectDist", 1.0), UnitType.utDistance);
            }
            catch (Exception)
            {
            }
            AppUtils.ReverseMouseWheelZoom = AppUtils.UserData.asBool("General/MouseWheelZoom", false);
            AppUtils.Full3DRotate = AppUtils.UserData.asBool("General/Full3DRotate", true);
            SetStatus("");
            SetModified();
            UndoStateChanged();
            // These two controls are registered as notification observers alongside the form,
            // which registered itself above.
            NotificationMgr.RegisterObserver(ucEBSTool1);
            NotificationMgr.RegisterObserver(ucEncodingPathBar1);
            DefineCustomControlClasses();
            CopyLegacyTemplates();
        }

        /// <summary>
        /// Registers named numeric-edit classes that other UI looks up by these string keys, so a
        /// key spelled differently there would not match. The method is static and touches no form
        /// state.
        /// </summary>
        private static void DefineCustomControlClasses()
        {
            UIEditControlsMgr.AddNumEditUIClass("CONTOUR_INTERVAL", 0, 0, 1.0, 500.0, 1.0, false);
            UIEditControlsMgr.AddNumEditUIClass("CONTOUR_MAXIMUM", 0, 0, 0.0, 5000.0, 1.0, false);
            UIEditControlsMgr.AddNumEditUIClass("CONTOUR_MINIMUM", 0, 0, 0.0, 500.0, 1.0, false);
            UIEditControlsMgr.AddNumEditUIClass("CONTOUR_SIDE_LENGTH", 0, 0, 0.0, 50000.0, 50.0, false);
            UIEditControlsMgr.AddNumEditUIClass("PWAVE_VELOCITY", 0, 0, 0.0, 10000.0, 1.0, true);
            UIEditControlsMgr.AddNumEditUIClass("SIZE_PASSING", 0, 2, 1.0, 1400.0, 1.0, true);
            UIEditControlsMgr.AddNumEditUIClass("VIBRATION_DAMAGE_PARAMETER", 0, 0, 1.0, 100.0, 1.0, false);
            UIEditControlsMgr.AddNumEditUIClass("FRAGMENTATION", 0, 0, 1.0, 500.0, 1.0, true);
            UIEditControlsMgr.AddNumEditUIClass("YOUNGSMODULUS", 0, 0, 1.0, 500.0, 1.0, true);
            UIEditControlsMgr.AddNumEditUIClass("COMPSTRENGTH", 0, 0, 1.0, 500.0, 1.0, true);
            UIEditControlsMgr.AddNumEditUIClass("EBSDELAY_TIME_SUBMILLISECOND", 1, 1, 0.0, 100000.0, 1.0, true);
        }

        /// <summary>
        /// Returns the single ToolManager created in the constructor. The same instance is returned
        /// on every call and is never null once the form exists.
        /// </summary>
        public ToolManager GetToolManager()
        {
            return _ToolManager;
        }

        /// <summary>
        /// The custom WMAPP_FORCECLOSE message is handled by ForceClose and not passed to the base
        /// class. All other messages get default handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WMAPP_FORCECLOSE)
            {
                ForceClose();
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Sets the visibility and enabled state of the select tool's popup items for the current
        /// selection. It uses the items that AfterPopulatePopup assigns to the fields. With no
        /// project, only mnuSetHorizon is touched: it is disabled, and every other item keeps its
        /// previous state.
        /// </summary>
        private void BeforeSelectPopup(BarManager barManager, PopupMenu popup)
        {
            mnuSetHorizon.Enabled = false;
            bool selectedHoleHasIntercepts = false;
            bool holeSelected = false;
            if (_Project != null)
            {
                // The loop stops at the first selected hole with intercepts. holeSelected is already
                // true by then, so the early exit cannot hide the hole items.
                foreach (BaseHole hole in _Project.Holes())
                {
                    if (hole.Selected)
                    {
                        holeSelected = true;
                        if (hole.HasIntercepts())
                        {
                            selectedHoleHasIntercepts = true;
                            break;
                        }
                    }
                }
                // Set horizon is disabled if any selected hole has intercepts or the project is
                // read-only. For example, if the second of two selected holes has intercepts, the
                // item is disabled.
                mnuSetHorizon.Enabled = !selectedHoleHasIntercepts && _Project != null && !_Project.Readonly;
                // With no hole selected, both hole items are hidden (Never) rather than just
                // disabled.
                mnuSetHorizon.Visibility = FromBool(holeSelected);
                mnuSetTopIntercept.Visibility = FromBool(holeSelected);
                mnuSetTopIntercept.Enabled = _Project != null && !_Project.Readonly;
                // Create midpoint is shown only when the selection holds at least one open
                // polyline with exactly two points.
                mnuCreateMidPoint.Visibility = FromBool(_Project.Selected().OfType<PolylineClass>().Any(x =>
                x.PolylineType == PolylineClassType.Open && x.Count == 2));
                mnuCreateMidPoint.Enabled = _Project != null && !_Project.Readonly;
            }
        }

        /// <summary>
        /// Builds the three popup items, starting with a separator, and wires their click handlers.
        /// It creates new BarButtonItems on every call and overwrites the fields. The enabled state
        /// set here depends only on whether the project can be written; BeforeSelectPopup later
        /// narrows it by selection.
        /// </summary>
        private void AfterPopulatePopup(BarManager barManager, PopupMenu popup)
        {
            mnuSetTopIntercept = new BarButtonItem(barManager, StrResources.stSetTopIntercept);
            mnuSetTopIntercept.ItemClick += mnuToolsHolesSetTopIntercept_ItemClick;
            popup.AddItem(mnuSetTopIntercept).BeginGroup = true;
            mnuSetTopIntercept.Enabled = _Project != null && !_Project.Readonly;
            mnuSetHorizon = new BarButtonItem(barManager, StrResources.stSetHorizon);
            mnuSetHorizon.ItemClick += mnuToolsHolesSetHorizon_ItemClick;
            popup.AddItem(mnuSetHorizon);
            mnuSetHorizon.Enabled = _Project != null && !_Project.Readonly;
            mnuCreateMidPoint = new BarButtonItem(barManager, StrResources.stCreateMidpoint);
            mnuCreateMidPoint.ItemClick += mnuToolsCreatePolylineMidpoint_ItemClick;
            popup.AddItem(mnuCreateMidPoint);
            mnuCreateMidPoint.Enabled = _Project != null && !_Project.Readonly;
        }

        /// <summary>
        /// Appends the recent tools in list order, with a separator before the first one. An empty
        /// list adds nothing, and therefore no separator.
        /// </summary>
        private void LastPopulatePopup(BarManager barManager, PopupMenu popup)
        {
            for (int i = 0; i < _RecentTools.Count; i++)
            {
                BarItemLink link = popup.AddItem(_RecentTools[i]);
                if (i == 0)
                    link.BeginGroup = true;
            }
        }

        /// <summary>
        /// Registers every tool with the ToolManager. It must run before any tool is looked up,
        /// since the default tool is found by its button at the end.
        /// </summary>
        private void SetAllTools()
        {
            // The context menu is assigned first so tools added below share popupMenuTools.
            _ToolManager.ContextMenu = popupMenuTools;
            // Viewport changes in the GL control are forwarded to the ToolManager for the life of
            // the form.
            glControl1._ViewportChanged += _ToolManager.ViewportChanged;

            // The select tool is kept in a field as well as registered, and it gets the three
            // popup callbacks defined above.
            _SelectTool = new SPMainSelectTool(mnuEVSelectTool,
                new AfterPopulatePopupDelegate(AfterPopulatePopup),
                new BeforePopupDelegate(BeforeSelectPopup),
                new BeforePopupDelegate(LastPopulatePopup));
            _ToolManager.AddTool(_SelectTool);
            _ToolManager.AddTool(new PointTool(mnuPointTool));
            _ToolManager.AddTool(new TextTool(mnuTextTool));
            _ToolManager.AddTool(new PolylineTool(mnuPolyLineTool, PolylineClassType.Open));
            _ToolManager.AddTool(new PolylineTool(mnuPolyGonTool, PolylineClassType.Closed));

            _PrintMgrTool = new SPPrintMgrTool(mnuPrintMgrTool, AfterPrintRenderBeta);
            _ToolManager.AddTool(_PrintMgrTool);
            _SurveyAssessmentTool = new SurveyAssessmentTool(mnuToolsSurveyAssessment);
            _ToolManager.AddTool(_SurveyAssessmentTool);

            _ToolManager.AddTool(new CircleTool(mnuCircleTool));
            _ToolManager.AddTool(new ArrowTool(mnuArrowTool));
            _ToolManager.AddTool(new MeasurementTool(mnuMeasureTool, false));
            _ToolManager.AddTool(new MeasurementTool(mnuDimensionTool, true));
            _ToolManager.AddTool(new EVNorthPointTool(mnuNorthPointTool));
            _ToolManager.AddTool(new SPDummyHoleTool(mnuDummyTool));
            _ToolManager.AddTool(new SPHoleTool(mnuHoleTool));
            _ToolManager.AddTool(new SPLeadinTool(mnuLeadinTool));
            _ToolManager.AddTool(new SPHoleLabellingTool(mnuHoleLabelTool));
            _ToolManager.AddTool(new SPInholeDetLoadingTool(mnuInHoleDetLoadingTool));
            _ToolManager.AddTool(new SPTieTool(mnuTieTool, ucISPalette1));

            _EncodingPathTool = new SPEncodingPathTool(mnuEncodingPathTool, ucEncodingPathBar1);
            _ToolManager.AddTool(_EncodingPathTool);
            _EBSAdvTimingLineTool = new SPEBSAdvTimingLineTool(mnuEBSAdvTimingLineTool);
            _ToolManager.AddTool(_EBSAdvTimingLineTool);
            _ToolManager.AddTool(new SPFlyrockCalculatorTool(mnuFlyrockCalculatorTool));

            // Without AdvHoleLayout, simple row and pattern tools are bound to the same mnuRowTool
            // and mnuPatternTool buttons, so those buttons work either way.
            if (SPFeatures.AdvHoleLayout)
            {
                _ToolManager.AddTool(new SPSurveyStationTool(mnuSurveyPtTool));
                _ToolManager.AddTool(new GradePegTool(mnuGradePegTool));
                _ToolManager.AddTool(new SPMarkoutTool(mnuMarkOutTool));
                _ToolManager.AddTool(new SPProfileTool(mnuProfileTool));
                _ToolManager.AddTool(new SPBaselineTool(mnuBaselineTool));
                _ToolManager.AddTool(new SPRowTool(mnuRowTool));
                _ToolManager.AddTool(new SPPatternTool(mnuPatternTool));
                _ToolManager.AddTool(new SPPackRowsTool(mnuPackRowsTool));
                _ToolManager.AddTool(new SPBlastOptimizerTool(mnuOptimizeTool));
                _ToolManager.AddTool(new SPLoadingTool(mnuLoadingTool));
                _ToolManager.AddTool(new SPHoleMeasurementTool(mnuHoleMeasureTool));
            }
            else
            {
                _ToolManager.AddTool(new SPSimpleRowTool(mnuRowTool));
                _ToolManager.AddTool(new SPSimplePatternTool(mnuPatternTool));
            }

            // The EBS timing tools are left out when the build is limited to pyrotechnics. Two of
            // them share the ucEBSTool1 panel.
            if (!SPFeatures.PyrotechnicsOnly)
            {
                _ToolManager.AddTool(new SPEBSLeadinTool(mnuIkonLoggerTool));
                _ToolManager.AddTool(new SPEBSSetTool(mnuEBSSetTool, ucEBSTool1));
                _ToolManager.AddTool(new SPEBSRowSetTool(mnuEBSRowSetTool, ucEBSTool1));
                _ToolManager.AddTool(new SPEBSTimeLineTool(mnuEBSVeeSetTool));
                _ToolManager.AddTool(new SPEBSOpeningPointTool(mnuEBSOpeningPtTool));
                _ToolManager.AddTool(new SPEBSTimeSetTool(mnuEBSTimeSetTool));
            }

            // The monitor point tool is added either through the vibration model feature or
            // through the Premium variant alone.
            if (SPFeatures.VibrationModel || VersionIsPrem())
                _ToolManager.AddTool(new SPMonitorPointTool(mnuMonitorPtTool));

            if (SPFeatures.BlastSurvey)
            {
                _ToolManager.AddTool(new SPVolumeTool(mnuVolumeTool));
                _ToolManager.AddTool(new SPSurfaceTool(mnuSurfaceManager));
                _ToolManager.AddTool(new SPFillPolygonTool(mnuFillPolygonWizard));
                _ToolManager.AddTool(new SPHoleBetweenLinesTool(mnuToolsDrillBetweenLinesTool));
            }

            if (SPFeatures.LaserSurvey)
            {
                _ToolManager.AddTool(new SPBoretrakTool(mnuBoreTrackTool));
                _ToolManager.AddTool(new SPLaserWizardTool(mnuLaserWizard));
            }

            if (SPFeatures.AdvBlastSurvey)
            {
                _ToolManager.AddTool(new SPBatterTool(mnuToolsSurfacesBatterTool));
                _ToolManager.AddTool(new SPSectionTool(mnuToolsCrossSection));
            }

            if (SPFeatures.UseMWD)
                _ToolManager.AddTool(new SPGammaProfileTool(mnuGammaProfileTool));

            // Relabelling duplicates is available in the Standard, Professional and Premium
            // variants; any other variant skips it and leaves _RelabelDuplTool unset.
            if (SPFeatures.Variant == SPFeatures.SPVariant.Standard || VersionIsProOrPrem())
            {
                _RelabelDuplTool = new SPRelabelDuplTool(mnuToolsRelabelDuplicates);
                _ToolManager.AddTool(_RelabelDuplTool);
            }

            _ToolManager.AddTool(new SPBlastIqReportTool(mnuBlastIqBlastReport, AfterPrintRenderBeta));

            _ToolManager.AddTool(new EVZoomTool(mnuZoomTool));
            _ToolManager.AddTool(new EVRotate3DTool(mnu3DRotateTool));
            _ToolManager.AddTool(new EVNorthTool(mnuNorthTool));
            _ToolManager.AddTool(new EVPanTool(mnuPanTool));
            _ToolManager.AddTool(new EVRotateViewsTool(mnuRotateViewsTool));
            _ToolManager.AddTool(new EVZoomInTool(mnuZoomInTool));
            _ToolManager.AddTool(new EVZoomOutTool(mnuZoomOutTool));
            _ToolManager.AddTool(new EVUndoZoomTool(mnuUndoZoomTool));
            _ToolManager.AddTool(new EVZoomAllTool(mnuZoomAllTool));

            // Both lookup and selection depend on the select tool having been added above with
            // mnuEVSelectTool. The form then starts with that tool active.
            _ToolManager.DefaultTool = _ToolManager.ToolFromButton(mnuEVSelectTool);
            _ToolManager.CurrentTool = _ToolManager.DefaultTool;
        }

        /// <summary>
        /// Maps false to Never, which hides the item completely rather than greying it out.
        /// </summary>
        private BarItemVisibility FromBool(bool visible)
        {
            return visible ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        private bool VersionIsPrem()
        {
            return SPFeatures.Variant == SPFeatures.SPVariant.Premium;
        }

        /// <summary>
        /// True for Premium or Professional. Combined with the Standard check in SetAllTools, this
        /// covers three variants.
        /// </summary>
        private bool VersionIsProOrPrem()
        {
            return SPFeatures.Variant == SPFeatures.SPVariant.Premium || SPFeatures.Variant == SPFeatures.SPVariant.Professional;
        }
    }
}
