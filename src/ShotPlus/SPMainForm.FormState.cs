/*
 * Sets up the main form's menus and toolbars from feature flags, the product version and the test
 * configuration, and keeps check items, the title bar, the modified marker, the recent-files list
 * and the layer combo in step with the open project. HideUnwantedOptions turns each flag into a
 * BarItemVisibility once, assigns those values to the menu items, then calls the Update* helpers
 * to set which environment, language and unit items are checked. Each helper detaches its
 * CheckedChanged handlers before setting Checked and reattaches them after, so syncing the menu
 * does not run the handlers as if the user had clicked. ProjectDataChanged sets the project's
 * dirty flag and then refreshes the status-bar marker through SetModified.
 */
using Adapa.Utils;
using Adapa.WinForms;
using Cosmos.Authentication;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.Utils;
using Fis.Updater;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, System.ComponentModel.ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        /// <summary>
        /// Hide options that aren't meant to be available to users
        /// </summary>
        private void HideUnwantedOptions()
        {
            // The test configuration flags gate developer-only items; the development flag alone
            // controls several imports and the Cosmos local and development environment items.
            bool prodTestEnvironment = AppUtils.AppTestConfiguration == AppUtils.TestConfiguration.Production;
            bool developmentTestEnvironment = AppUtils.AppTestConfiguration == AppUtils.TestConfiguration.Development;
            // Combined flag used for the Cosmos environment menu and, together with the Enterprise
            // variant, for a few Enterprise-only items.
            bool developmentOrProductionTestEnvironment = prodTestEnvironment || developmentTestEnvironment;
            bool versionProOrPrem = VersionIsProOrPrem();
            bool versionIsPrem = VersionIsPrem();
            bool allowGalmevoInternal = SPFeatures.AllowGalmevoInternal;

            // Each feature flag is converted once here so that the long list of assignments below
            // can reuse the same value for every item in a feature group.
            BarItemVisibility inBlastSurveyVisibility = FromBool(SPFeatures.AdvBlastSurvey);
            BarItemVisibility inAdvHolelayoutVisibility = FromBool(SPFeatures.AdvHoleLayout);
            BarItemVisibility inAdvLoadRulesVisibility = FromBool(SPFeatures.AdvLoadingRules);
            BarItemVisibility inStdBlastSurveyVisibility = FromBool(SPFeatures.BlastSurvey);
            BarItemVisibility debuggerVisibility = FromBool(Debugger.IsAttached);
            BarItemVisibility designReportsVisibility = FromBool(SPFeatures.DesignReports);
            BarItemVisibility inLaserSurveyVisibility = FromBool(SPFeatures.LaserSurvey);
            BarItemVisibility allowPrintMgrVisibility = FromBool(SPFeatures.ReportMgr);
            BarItemVisibility bibIsEnterpriseVisibility = FromBool(SPFeatures.Variant == SPFeatures.SPVariant.Enterprise);
            // Needs both conditions: a development or production test configuration and the
            // Enterprise variant; either one alone gives the same result as false.
            BarItemVisibility bibIsEnterpriseAndTestEnvironment = FromBool(developmentOrProductionTestEnvironment && SPFeatures.Variant == SPFeatures.SPVariant.Enterprise);
            BarItemVisibility allowEnvironmentalCalcsVisibility = FromBool(versionProOrPrem);
            // Inverted flag: these items are tied to the pyrotechnics-only mode being off.
            BarItemVisibility inPyroFeatureVisibility = FromBool(!SPFeatures.PyrotechnicsOnly);
            BarItemVisibility inStrataVisibility = FromBool(SPFeatures.StrataBlasting);
            BarItemVisibility inUseBMLVisibility = FromBool(SPFeatures.UseBML);
            BarItemVisibility inUseHorizonsVisibility = FromBool(SPFeatures.UseHorizons);
            BarItemVisibility inUseMWDVisibility = FromBool(SPFeatures.UseMWD);
            BarItemVisibility inVibrationModelVisibility = FromBool(SPFeatures.VibrationModel);
            BarItemVisibility inAllowGalmevoInternalVisibility = FromBool(allowGalmevoInternal);
            BarItemVisibility allowMonteCarlo = FromBool(SPFeatures.AllowMonteCarlo);
            BarItemVisibility allowAvmOnline = FromBool(SPFeatures.AllowAvmOnline);

            mnuToolsCrossSection.Visibility = inBlastSurveyVisibility;
            mnuToolsSurfacesBatterTool.Visibility = inBlastSurveyVisibility;
            mnuToolsCrossSection.Visibility = inBlastSurveyVisibility;
            mnuViewSectionView.Visibility = inBlastSurveyVisibility;
            mnuOptimizeTool.Visibility = inBlastSurveyVisibility;
            mnuPackRowsTool.Visibility = inBlastSurveyVisibility;

            // mnuHoleMeasureTool is set here from the advanced hole layout flag and again further
            // down from the standard blast survey flag; the later assignment wins, so its
            // visibility follows the blast survey flag.
            mnuTableView.Visibility = inAdvHolelayoutVisibility;
            mnuBaselineTool.Visibility = inAdvHolelayoutVisibility;
            mnuToolsConvertCirclesToPolygons.Visibility = inAdvHolelayoutVisibility;
            mnuHoleMeasureTool.Visibility = inAdvHolelayoutVisibility;
            mnuFillPolygonWizard.Visibility = inAdvHolelayoutVisibility;

            // The new-from-template item takes the opposite of the user setting
            // General/ShowNewBlastAssistant, so the template item and that setting are never both
            // on.
            mnuFileNewFromTemplate.Visibility = FromBool(!AppUtils.UserData.asBool("General/ShowNewBlastAssistant", true));

            mnuFileExportDeckTable.Visibility = inAdvLoadRulesVisibility;
            mnuFileExportQuantities.Visibility = inAdvLoadRulesVisibility;
            mnuToolsHolesClearIntercepts.Visibility = inAdvLoadRulesVisibility;
            mnuToolsHolesClearAllIntercepts.Visibility = inAdvLoadRulesVisibility;
            mnuLoadingTool.Visibility = inAdvLoadRulesVisibility;

            mnuLockHolesTool.Visibility = inStdBlastSurveyVisibility;
            mnuUnlockHoles.Visibility = inStdBlastSurveyVisibility;
            mnuToolsSurveyClipPolylineInsidePolygon.Visibility = inStdBlastSurveyVisibility;
            mnuToolsSurveyCentreGravityPolygons.Visibility = inStdBlastSurveyVisibility;
            mnuToolsRows.Visibility = inStdBlastSurveyVisibility;
            mnuToolsHolesCreatePointsAtGrade.Visibility = inStdBlastSurveyVisibility;
            mnuToolsHolesCreatePointsAtGradeWithBoretrak.Visibility = inStdBlastSurveyVisibility;
            mnuToolsHolesCreatePointsAtToe.Visibility = inStdBlastSurveyVisibility;
            mnuToolsSurfaces.Visibility = inStdBlastSurveyVisibility;
            mnuEditBlastOutcomes.Visibility = inStdBlastSurveyVisibility;
            mnuViewBullseye.Visibility = inStdBlastSurveyVisibility;
            mnuViewHorizontalSlice.Visibility = inStdBlastSurveyVisibility;
            mnuViewFlyThru.Visibility = inStdBlastSurveyVisibility;
            mnuViewRowCheckView.Visibility = inStdBlastSurveyVisibility;
            mnuGradePegTool.Visibility = inStdBlastSurveyVisibility;
            mnuProfileTool.Visibility = inStdBlastSurveyVisibility;
            mnuMarkOutTool.Visibility = inStdBlastSurveyVisibility;
            mnuFrontRowTool.Visibility = inStdBlastSurveyVisibility;
            mnuVolumeTool.Visibility = inStdBlastSurveyVisibility;
            mnuHoleMeasureTool.Visibility = inStdBlastSurveyVisibility;
            mnuSurfaceManager.Visibility = inStdBlastSurveyVisibility;
            mnuCalculationsExceptions.Visibility = inStdBlastSurveyVisibility;
            mnuFileImportObjFile.Visibility = inStdBlastSurveyVisibility;
            mnuFileImportBlastMetrixObj.Visibility = inStdBlastSurveyVisibility;
            mnuFileImportLasLidarFiles.Visibility = inStdBlastSurveyVisibility;
            // The print manager tool is turned off whatever the feature flags say.
            mnuPrintMgrTool.Visibility = FromBool(false);
            mnuToolsSurveyAssessment.Visibility = inStdBlastSurveyVisibility;
            mnuVolumeOverviewTool.Visibility = allowEnvironmentalCalcsVisibility;

            mnuHelpOpenGLConsole.Visibility = debuggerVisibility;
            mnuHelpCheckTranslation.Visibility = debuggerVisibility;
            mnuTBTestMethod.Visibility = debuggerVisibility;
            mnuHelpTestException.Visibility = debuggerVisibility;

            mnuToolsReportDesigner.Visibility = designReportsVisibility;
            mnuSurveyPtTool.Visibility = inLaserSurveyVisibility;
            mnuToolsSurveyStations.Visibility = inLaserSurveyVisibility;
            mnuLaserWizard.Visibility = inLaserSurveyVisibility;
            mnuBoreTrackTool.Visibility = inLaserSurveyVisibility;
            mnuToolsHolesCreatePolylineOfBoretrak.Visibility = inLaserSurveyVisibility;
            mnuFileImportRhinoData.Visibility = allowEnvironmentalCalcsVisibility;

            // These three Devi boretrak imports are offered only under the development test
            // configuration.
            mnuFileImportDeviGyroBoretrakCsvFile.Visibility = FromBool(developmentTestEnvironment);
            mnuFileImportDeviShotBoretrakCsvFile.Visibility = FromBool(developmentTestEnvironment);
            mnuFileImportDeviShotBoretrakStrFile.Visibility = FromBool(developmentTestEnvironment);
            mnuFileImportGeoTif.Visibility = allowEnvironmentalCalcsVisibility;

            mnuFileImportBoretrakCarlsonDRL.Visibility = allowEnvironmentalCalcsVisibility;
            mnuFileImportIredesPlanFile.Visibility = bibIsEnterpriseAndTestEnvironment;
            mnuFileImportIredesQuality.Visibility = allowEnvironmentalCalcsVisibility;

            mnuEBSOpeningPtTool.Visibility = inPyroFeatureVisibility;
            mnuEBSRowSetTool.Visibility = inPyroFeatureVisibility;
            mnuEBSSetTool.Visibility = inPyroFeatureVisibility;
            mnuEBSAdvTimingLineTool.Visibility = bibIsEnterpriseAndTestEnvironment;
            mnuEBSTimeSetTool.Visibility = inPyroFeatureVisibility;
            mnuEBSVeeSetTool.Visibility = inPyroFeatureVisibility;
            mnuIkonLoggerTool.Visibility = inPyroFeatureVisibility;
            mnuCalculationsLoggers.Visibility = inPyroFeatureVisibility;
            mnuCalculationsFieldReport.Visibility = inPyroFeatureVisibility;
            mnuToolsEBS.Visibility = inPyroFeatureVisibility;
            mnuToolsHolesFindHolesByEBSInitID.Visibility = inPyroFeatureVisibility;
            mnuToolsHolesFindHolesUnprogrammedEBSInits.Visibility = inPyroFeatureVisibility;

            // Resource cost scheme and project costs appear only while a debugger is attached.
            mnuEditResourceCostScheme.Visibility = debuggerVisibility;
            mnuCalculationsProjectCosts.Visibility = debuggerVisibility;

            // The environmental submenu's value set here is replaced further down, once all of its
            // child items have been assigned.
            mnuCalculationsEnvironmental.Visibility = allowMonteCarlo;
            mnuCalculationsEnvironmentalAirblastPrediction.Visibility = allowMonteCarlo;
            mnuCalculationsEnvironmentalAirblastMap.Visibility = allowMonteCarlo;
            mnuCalculationsEnvironmentalVibrationPrediction.Visibility = allowMonteCarlo;
            mnuCalculationsEnvironmentalVibrationMap.Visibility = allowMonteCarlo;
            mnuCalculationsMSWVibration.Visibility = allowMonteCarlo;
            mnuCalculationsMSWVibrationModel.Visibility = allowMonteCarlo;
            mnuCalculationsMSWAutoVibrationModel.Visibility = allowMonteCarlo;
            mnuCalculationsMSWScaleLawCalculator.Visibility = allowMonteCarlo;

            mnuCalculationsFragmentationMap.Visibility = allowEnvironmentalCalcsVisibility;
            mnuFlyrockCalculatorTool.Visibility = allowEnvironmentalCalcsVisibility;

            mnuFileExportLoadSheet.Visibility = allowEnvironmentalCalcsVisibility;
            mnuCalculationsBlis.Visibility = FromBool(versionProOrPrem);
            mnuFileImportXolFile.Visibility = allowEnvironmentalCalcsVisibility;

            mnuPrintReports.Visibility = allowPrintMgrVisibility;
            mnuToolsTiesCopyTimesBetweenHorizons.Visibility = inStrataVisibility;
            barHorizonSelect.Visibility = inStrataVisibility;
            barNoStrataMode.Visibility = inStrataVisibility;

            mnuFileImportIntercepts.Visibility = inUseHorizonsVisibility;

            mnuFileImportLasFiles.Visibility = inUseMWDVisibility;
            mnuFileImportIredesMwd.Visibility = inUseMWDVisibility;
            mnuFileImportMwdSingleFile.Visibility = inUseMWDVisibility;
            mnuToolsHolesGammaProfileLogging.Visibility = inUseMWDVisibility;
            mnuToolsHolesClearProfileLogging.Visibility = inUseMWDVisibility;

            mnuToolsMWDClearEnergy.Visibility = inAdvLoadRulesVisibility;

            mnuCosmosExportDrillPlan.Visibility = allowEnvironmentalCalcsVisibility;
            mnuCosmosImportDrillPlan.Visibility = allowEnvironmentalCalcsVisibility;

            mnuBlastiqMoveHoles.Visibility = allowEnvironmentalCalcsVisibility;

            mnuBlastIqBlastReport.Visibility = allowEnvironmentalCalcsVisibility;

            // All BlastIQ Quarry items are forced off regardless of version or flags.
            mnuBlastIQQuarry.Visibility = FromBool(false);
            mnuBlastIQQuarryAvmJobStatus.Visibility = FromBool(false);
            mnuBlastIQQuarryDownloadBlastFile.Visibility = FromBool(false);
            mnuBlastIQQuarryExportPOI.Visibility = FromBool(false);
            mnuBlastIQQuarrySelectDomain.Visibility = FromBool(false);
            mnuBlastIQQuarrySubmitAvmJob.Visibility = FromBool(false);
            mnuBlastIQQuarryUploadBlastFile.Visibility = FromBool(false);
            mnuBlastIQQuarryUploadDomainBoundary.Visibility = FromBool(false);
            mnuBlastIQQuarryUploadOverlay.Visibility = FromBool(false);
            mnuBlastIQSetSiteAndResources.Visibility = allowEnvironmentalCalcsVisibility;
            mnuBlastIQExportHoleHistories.Visibility = allowEnvironmentalCalcsVisibility;
            mnuBlastIQExportDeckHistories.Visibility = allowEnvironmentalCalcsVisibility;
            mnuBlastIQBlastProperties.Visibility = allowEnvironmentalCalcsVisibility;
            mnuBlastIQEditActualLoading.Visibility = allowEnvironmentalCalcsVisibility;
            // The AVM items need both a Pro or Prem version and the AllowAvmOnline feature.
            mnuBlastIQAvm.Visibility = FromBool(versionProOrPrem && SPFeatures.AllowAvmOnline);
            mnuBlastIQAvmSelectDomain.Visibility = FromBool(versionProOrPrem && SPFeatures.AllowAvmOnline);
            mnuBlastIQAvmSubmitJob.Visibility = FromBool(versionProOrPrem && SPFeatures.AllowAvmOnline);
            mnuBlastIQAvmJobQueue.Visibility = FromBool(versionProOrPrem && SPFeatures.AllowAvmOnline);

            mnuMonitorPtTool.Visibility = inVibrationModelVisibility;
            mnuFileExportFiringDataCosines.Visibility = inVibrationModelVisibility;
            mnuFileExportFiringExtendedCosines.Visibility = bibIsEnterpriseAndTestEnvironment;
            mnuConvertPtsMonitorPts.Visibility = inVibrationModelVisibility;

            // Recomputes the parent menu from its children, so it must stay after every child
            // assignment above; it counts only as visible when the version is Pro or Prem and at
            // least one linked item is not Never. A version that is neither gives false whatever
            // the children hold.
            mnuCalculationsEnvironmental.Visibility = FromBool(versionProOrPrem && mnuCalculationsEnvironmental.ItemLinks.Any(i => i.Item != null && i.Item.Visibility != BarItemVisibility.Never));

            // The check-for-updates item depends only on whether the updater is installed.
            mnuHelpCheckForUpdates.Visibility = FromBool(UpdateHelper.IsUpdaterPresent());
            mnuCalculationsDashboard.Visibility = FromBool(developmentTestEnvironment);

            mnuToolbarIconStyle.Visibility = FromBool(false);

            // Chained assignment: the local and development environment items both get the same
            // value from the development test flag.
            mnuCheckCosmosLocalEnvironment.Visibility = mnuCheckCosmosDevelopmentEnvironment.Visibility = FromBool(developmentTestEnvironment);
            // Only show the settings menu if it holds any visible environment
            if (developmentOrProductionTestEnvironment && mnuCosmosEnvironment.ItemLinks.Any(i => i.Item != null && i.Item.Visibility != BarItemVisibility.Never))
            {
                // The environment check states are synced only when the menu is shown; this test
                // reads the items' current visibility, so it must follow the assignment just
                // above.
                mnuCosmosEnvironment.Visibility = BarItemVisibility.Always;
                UpdateSelectedCosmosEnvironment();
            }
            else
            {
                mnuCosmosEnvironment.Visibility = BarItemVisibility.Never;
            }

            mnuHelpTestIkonTiming.Visibility = FromBool(developmentTestEnvironment);
            mnuHelpSelectVisualStyle.Visibility = FromBool(developmentTestEnvironment);

            // Check states are synced after visibility has been decided.
            UpdateSelectedLanguage();
            UpdateSelectedDisplayUnits();

            // The EBS toolbar is hidden directly here and is also passed false in the
            // SetBarVisibility call below when pyrotechnics-only mode is on.
            if (SPFeatures.PyrotechnicsOnly)
            {
                barEBSTools.Visible = false;
            }

            // The flag is held false for the duration of these programmatic SetBarVisibility calls
            // and set back to true after them, so any code reading it during these calls sees
            // false.
            _UserSetBarVisibility = false;
            SetBarVisibility(barDrawingTools, true);
            SetBarVisibility(barViewTools, true);
            SetBarVisibility(barSurveyTools, true);
            SetBarVisibility(barBlastDesignTools, true);
            SetBarVisibility(barLoadingTools, true);
            SetBarVisibility(barEBSTools, !SPFeatures.PyrotechnicsOnly);
            SetBarVisibility(barBlastManagement, true);
            SetBarVisibility(barBlastIqTools, true);
            _UserSetBarVisibility = true;

            // These three toolbars are then hidden or shown by their own feature or version flag.
            barSurveyTools.OptionsBar.Hidden = !SPFeatures.AdvBlastSurvey;
            barBlastManagement.OptionsBar.Hidden = !SPFeatures.UseBML;
            barBlastIqTools.OptionsBar.Hidden = !versionProOrPrem;

            // Ensure that the restore layout item is visible
            mnuHelpRestoreLayout.Visibility = BarItemVisibility.Always;
            // The item is added only when missing, so calling this method again does not create a
            // second link in the Help menu.
            if (!mnuHelp.ContainsItem(mnuHelpRestoreLayout))
                mnuHelp.AddItem(mnuHelpRestoreLayout);
        }

        /// <summary>
        /// Marks the item matching the configured Cosmos environment; only that item's Checked is
        /// set to true, and the others are left as they are.
        /// </summary>
        private void UpdateSelectedCosmosEnvironment()
        {
            // Handlers are removed first so that setting Checked below does not run
            // mnuCosmosEnvironment_CheckedChanged as though the user had picked an environment.
            mnuCheckCosmosDevelopmentEnvironment.CheckedChanged -= mnuCosmosEnvironment_CheckedChanged;
            mnuCheckCosmosLocalEnvironment.CheckedChanged -= mnuCosmosEnvironment_CheckedChanged;
            mnuCheckCosmosTestEnvironment.CheckedChanged -= mnuCosmosEnvironment_CheckedChanged;
            mnuCheckCosmosProductionEnvironment.CheckedChanged -= mnuCosmosEnvironment_CheckedChanged;

            switch (CosmosConfiguration.Environment)
            {
                case CosmosEnvironment.Local:
                    mnuCheckCosmosLocalEnvironment.Checked = true;
                    break;
                case CosmosEnvironment.Test:
                    mnuCheckCosmosTestEnvironment.Checked = true;
                    break;
                case CosmosEnvironment.Production:
                    mnuCheckCosmosProductionEnvironment.Checked = true;
                    break;
                // Development and any environment value not listed above both check the
                // development item.
                default:
                    mnuCheckCosmosDevelopmentEnvironment.Checked = true;
                    break;
            }

            // The handler is reattached to all four items, including those whose state was not
            // touched.
            mnuCheckCosmosDevelopmentEnvironment.CheckedChanged += mnuCosmosEnvironment_CheckedChanged;
            mnuCheckCosmosLocalEnvironment.CheckedChanged += mnuCosmosEnvironment_CheckedChanged;
            mnuCheckCosmosTestEnvironment.CheckedChanged += mnuCosmosEnvironment_CheckedChanged;
            mnuCheckCosmosProductionEnvironment.CheckedChanged += mnuCosmosEnvironment_CheckedChanged;
        }

        /// <summary>
        /// Checks the language item whose Tag matches the current culture name.
        /// </summary>
        private void UpdateSelectedLanguage()
        {
            // Every link under the language menu must hold a BarCheckItem, since the as cast
            // yields null otherwise and the loop below dereferences each entry.
            var menuItems = mnuLanguage.ItemLinks
                                       .Select(x => x.Item as BarCheckItem)
                                       .ToList();

            foreach (var item in menuItems)
            {
                item.CheckedChanged -= mnuLanguage_CheckedChanged;
                // The comparison ignores case, so a Tag of "en-US" matches a culture name of
                // "en-us"; a Tag that is not a string becomes null and leaves the item unchecked
                // when the culture name is set.
                item.Checked = string.Equals(item.Tag as string, LocalizationMgr.CurrentCultureName, StringComparison.OrdinalIgnoreCase);
                item.CheckedChanged += mnuLanguage_CheckedChanged;
            }
        }

        /// <summary>
        /// Syncs the three unit items with UnitsMgr; the feet-and-inches item has its own handler,
        /// separate from the metric and imperial pair.
        /// </summary>
        private void UpdateSelectedDisplayUnits()
        {
            mnuDisplayUnitsMetric.CheckedChanged -= mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperial.CheckedChanged -= mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperialFeetAndInches.CheckedChanged -= mnuDisplayUnitsImperialFeetAndInches_CheckedChanged;

            mnuDisplayUnitsMetric.Checked = UnitsMgr.IsMetric;
            // Chained assignment: when the units are not metric, imperial is checked and
            // feet-and-inches is enabled; with metric units, imperial is unchecked and
            // feet-and-inches is disabled.
            mnuDisplayUnitsImperial.Checked = mnuDisplayUnitsImperialFeetAndInches.Enabled = !UnitsMgr.IsMetric;
            // The feet-and-inches check mirrors UnitsMgr even while the item is disabled under
            // metric units.
            mnuDisplayUnitsImperialFeetAndInches.Checked = UnitsMgr.ImperialFeetAndInches;

            mnuDisplayUnitsMetric.CheckedChanged += mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperial.CheckedChanged += mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperialFeetAndInches.CheckedChanged += mnuDisplayUnitsImperialFeetAndInches_CheckedChanged;
        }

        /// <summary>
        /// Marks the project as changed and refreshes the status-bar marker; _Project must not be
        /// null here, unlike in SetModified, which checks for null.
        /// </summary>
        public void ProjectDataChanged()
        {
            _Project.IsDirty = true;
            SetModified();
        }

        /// <summary>
        /// Passing false clears the dirty flag and removes the modified text from the status bar.
        /// </summary>
        public void ProjectDataChanged(bool isDirty)
        {
            _Project.IsDirty = isDirty;
            SetModified();
        }

        private bool FinishAllEdits()
        {
            // With no tool manager there are no edits to finish, so the result is true; otherwise
            // it is whatever the tool manager returns.
            return _ToolManager?.FinishAllEdits() ?? true;
        }

        /// <summary>
        /// Uses the File menu's recent-files list.
        /// </summary>
        private void AddToMostRecentFiles(string name)
        {
            AddToMostRecentFiles(name, mnuFileRecentFiles);
        }

        /// <summary>
        /// Moves or inserts a path at the top of the recent list; _MRUFiles holds full paths and
        /// the list shows shortened ones at the same indexes, so every removal and insert is done
        /// on both.
        /// </summary>
        private void AddToMostRecentFiles(string name, BarListItem list)
        {
            // find if the name isn't already in the most recent files list
            for (int i = 0; i < _MRUFiles.Count; i++)
            {
                // Exact, case-sensitive comparison: paths that differ only in letter case stay as
                // separate entries.
                if (_MRUFiles[i] == name)
                {
                    _MRUFiles.RemoveAt(i);
                    // Removing by the _MRUFiles index from the display list relies on the two
                    // lists staying index-aligned.
                    list.Strings.RemoveAt(i);
                }
            }

            // Drops the oldest entry before the insert so the count stays within the limit; with a
            // limit of ten and ten entries shown, the tenth goes and the new path becomes the
            // first of ten.
            if (list.Strings.Count >= SPMainForm.MAX_RECENT_FILES)
            {
                list.Strings.RemoveAt(list.Strings.Count - 1);
                _MRUFiles.RemoveAt(_MRUFiles.Count - 1);
            }

            // Only the displayed text is cut to 50 characters; the full path is kept in _MRUFiles.
            list.Strings.Insert(0, AdapaUtils.LimitFilePathToNChars(name, 50));
            _MRUFiles.Insert(0, name);
        }

        /// <summary>
        /// Call whenever the title bar needs updating
        /// </summary>
        private void SetFormCaption()
        {
            // The caption is built from the app name, an optional environment name, the file name
            // with its last write time, and a read-only suffix.
            StringBuilder result = new StringBuilder();

            result.Append(SPFeatures.AppDisplayName);

            var developmentEnvironmentName = CommonUtils.GetDevelopmentEnvironmentName();
            if (!string.IsNullOrEmpty(developmentEnvironmentName))
            {
                result.Append(' ');
                result.Append(developmentEnvironmentName);
            }

            // An empty file name leaves just the app and environment names, with no separator.
            if (_FileName != string.Empty)
            {
                result.Append(" - ");
                result.Append(_FileName);
                // The timestamp is added only when the file exists on disk, so a name that has not
                // yet been saved shows without one.
                if (File.Exists(_FileName))
                {
                    result.Append(" ");
                    // The month is written as an abbreviated name in the current culture, followed
                    // by 24-hour time.
                    result.Append(File.GetLastWriteTime(_FileName).ToString("yyyy-MMM-dd HH:mm"));
                }
            }

            // Comparing with true makes a null project count as not read-only.
            if (_Project?.DataFileMgr.ReadOnly == true)
            {
                result.Append(" (" + Properties.StrResources.stReadonly + ")");
            }

            this.Text = result.ToString();
        }

        private void SetModified()
        {
            // The modified text is shown only when a project exists and is dirty; otherwise the
            // caption is cleared.
            if (_Project != null && _Project.IsDirty)
            {
                barStaticItemModified.Caption = Properties.StrResources.stModified;
            }
            else
            {
                barStaticItemModified.Caption = string.Empty;
            }
        }

        // populate the layer combo in the status bar
        private void PopulateLayerCombo()
        {
            // _PopulatingLayers stays true while the combo is cleared and refilled, and is reset
            // at the end.
            _PopulatingLayers = true;
            repositoryItemComboLayers.BeginUpdate();
            repositoryItemComboLayers.Items.Clear();

            if (_Project != null)
            {
                // Only visible, selectable layers are listed, each wrapped with its name; every
                // one of them must be a BaseLayer for the cast to succeed.
                repositoryItemComboLayers.Items.AddRange(_Project.LayerManager.SelectableLayers()
                                                                               .Where(x => x.Visible)
                                                                               .Cast<BaseLayer>()
                                                                               .Select(l => new ListItemHelper<ILayer>(l.Name, l))
                                                                               .ToArray());


                // Selects the project's default layer; if it is not among the listed layers, the
                // blastholes layer is selected instead and also made the project's default.
                barLayerCombo.EditValue = ListItemHelper<ILayer>.FindHelperInList(repositoryItemComboLayers.Items, _Project.LayerManager.DefaultLayer);
                if (barLayerCombo.EditValue == null)
                {
                    var layerBlasthole = _Project.LayerManager.LayerByID(SPBaseBlast.LAYER_BLASTHOLES);
                    barLayerCombo.EditValue = ListItemHelper<ILayer>.FindHelperInList(repositoryItemComboLayers.Items, layerBlasthole);
                    _Project.LayerManager.DefaultLayer = layerBlasthole;
                }
            }

            // Runs even when there is no project, leaving the combo empty and the flag reset.
            repositoryItemComboLayers.EndUpdate();
            _PopulatingLayers = false;
        }
    }
}
