/*
 * Gathers analytics data about the open project and the user's settings, reports application
 * version changes, and handles the grid menu, grid-spacing popup and find-request checks on the
 * main form. Both analytics methods fill a builder only when _Project is set and otherwise return
 * the builder's dictionary with nothing added. The grid handlers share the _ManualSet flag: the
 * popup handler raises it while it syncs the radio group, so the selection handler does not treat
 * that sync as a user choice that turns the grid on. TrackUpdates and SafeDelete swallow their
 * exceptions, so callers get no failure signal from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Adapa.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign.Controls;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.Utils;
using Galmevo.RMLibrary;
using SHOTPlus.Services;
using SHOTPlus.Utils;

namespace Galmevo.ShotPlus
{
    /// <summary>Summary description for SPMainForm.</summary>
    public partial class SPMainForm : DevExpress.XtraEditors.XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        /// <summary>
        /// Builds analytics entries for the loaded project, optionally with facts about a file on
        /// disk; when _Project is null, no entries are added, not even the file ones.
        /// </summary>
        private IDictionary<string, string> GetFileInfoForAnalytics(string filePath = null)
        {
            var builder = new AnalyticsDataBuilder();

            if (!(_Project is null))
            {
                // Trimming makes a whitespace-only path empty, so the file block is skipped; for
                // example, "  a.spx " becomes "a.spx".
                filePath = filePath?.Trim();

                if (!string.IsNullOrEmpty(filePath))
                {
                    // Errors from FileInfo, such as invalid characters or an over-long path, are
                    // swallowed so that the project entries below are still added.
                    try
                    {
                        var file = new FileInfo(filePath);

                        if (file.Exists)
                        {
                            // Extension includes the leading dot and is upper-cased, so ".spx" is
                            // recorded as ".SPX".
                            builder.Add("FileExtension", file.Extension?.ToUpper());
                            // Length is the file size in bytes, read only after Exists has
                            // confirmed the file.
                            builder.AddAmountOfBytes("FileSize", file.Length);
                        }
                    }
                    catch
                    {
                        // ignore
                    }
                }

                // This stays null when the project has no file header.
                builder.Add("FileCreatedWithApplicationVersion", _Project.FileHeader?.ApplicationVersion);

                // Collections are read with ?. so a null collection records a null count rather
                // than throwing.
                builder.Add("ActiveHorizon", _Project.ActiveHorizon);
                builder.Add("AverageDiameter", _Project.AverageDiameter);
                builder.Add("Baselines", _Project.Baselines?.Count);
                builder.Add("BlastBearing", _Project.BlastBearing);
                builder.Add("ExceptionCollarAccuracyAtDepth", _Project.ExceptionCollarAccuracyAtDepth);
                builder.Add("Groups", _Project.Groups?.Count);
                builder.Add("LinkListHorizon", _Project.LinkListHorizon);
                builder.Add("MSWModelRuns", _Project.MSWModel?.NumRuns);
                builder.Add("MonitorPoints", _Project.MonitorPoints?.Count);
                builder.Add("Rows", _Project.Rows?.Count);
                builder.Add("Surfaces", _Project.Surfaces?.Count);
                builder.Add("SurveyStations", _Project.SurveyStations?.Count);
                builder.Add("UseBlastBearing", _Project.UseBlastBearing);
            }

            return builder.ToDictionary();
        }

        /// <summary>
        /// Collects display, unit and stored user preferences for analytics, grouped by preference
        /// node and key; nothing is added unless a project is loaded.
        /// </summary>
        private IDictionary<string, string> GetSettingsInfoForAnalytics()
        {
            var builder = new SettingsAnalyticsDataBuilder();

            if (!(_Project is null))
            {
                builder.Add("Language", LocalizationMgr.CurrentCultureDisplayName);
                // Only two values are possible here: "Metric" when UnitsMgr.IsMetric is true,
                // otherwise "Imperial".
                builder.Add("MeasurementSystem", UnitsMgr.IsMetric ? "Metric" : "Imperial");

                builder.AddUserDataBool("General", "AdvancedSound");
                builder.AddUserDataBool("General", "BlackBackground");
                builder.AddUserDataBool("General", "ComPortFullList");
                builder.AddUserDataBool("General", "Full3DRotate");
                builder.AddUserDataBool("General", "FullDXFBlocks");
                builder.AddUserDataBool("General", "MouseWheelZoom");
                builder.AddUserDataBool("General", "ShowAlerts");
                builder.AddUserDataBool("General", "ShowHints");
                builder.AddUserDataBool("General", "ShowProgramStartup");
                builder.AddUserDataBool("General", "SnapObjects");
                builder.AddUserDataBool("General", "SnapSelectedOnly");
                builder.AddUserDataBool("General", "UseLayerColors");
                builder.AddUserDataBool("General", "UseSound");

                // The four chart positions are read as LoadDiaShowPosition values rather than as
                // plain numbers or flags.
                builder.AddEnum<LoadDiaShowPosition>("LoadingChart", "ExplPosition");
                builder.AddEnum<LoadDiaShowPosition>("LoadingChart", "InitSysPosition");
                builder.AddEnum<LoadDiaShowPosition>("LoadingChart", "InterceptPosition");
                builder.AddEnum<LoadDiaShowPosition>("LoadingChart", "RLPosition");
                builder.AddUserDataBool("LoadingChart", "ShowDiameter");
                builder.AddUserDataBool("LoadingChart", "ShowGrade");
                builder.AddUserDataBool("LoadingChart", "ShowHoleID");
                builder.AddUserDataBool("LoadingChart", "ShowPowderFactor");
                builder.AddUserDataBool("LoadingChart", "ShowWater");

                builder.AddUserDataBool("Recovery", "AutoRecovery");
                builder.AddUserDataInteger("Recovery", "MaxBackupCopies");
                builder.AddUserDataInteger("Recovery", "Interval");

                builder.AddUserDataBool("DefaultValues", "AutoTieConnect");
                builder.AddUserDataBool("DefaultValues", "AutoFlipTies");
                builder.AddUserDataBool("DefaultValues", "UseColorTies");
                builder.AddUserDataInteger("DefaultValues", "EBSModel");
                builder.AddUserDataBool("DefaultValues", "EBSUseNotionalCoords");
                builder.AddUserDataBool("DefaultValues", "AllowMultiTieConnect");
                builder.AddUserDataBool("DefaultValues", "VisualizeAtCollar");

                builder.AddUserDataBool("SPDesignData", "EBSApplyIDsAndDelaysFromUploads");
                builder.AddUserDataDouble("SPDesignData", "EBSInterDeckDelay");
                builder.AddUserDataDouble("SPDesignData", "EBSIntraDeckDelay");
                builder.AddUserDataDouble("SPDesignData", "EBSMaxFiringTime");
                builder.AddUserDataBool("SPDesignData", "EBSSupportIkon2Dets");
                builder.AddUserDataBool("SPDesignData", "EBSSupportReload");
                builder.AddUserDataBool("SPDesignData", "EBSMarkManualTimes");
                builder.AddUserDataBool("SPDesignData", "EBSStrataTiming");
                builder.AddUserDataBool("SPDesignData", "PREF_EBSSUBMSTIMES");
                builder.AddUserDataBool("SPDesignData", "LockDesign");
                builder.AddUserDataBool("SPDesignData", "PackagedPrimers");
                builder.AddUserDataBool("SPDesignData", "ShowFirstTimeOnly");
                builder.AddUserDataBool("SPDesignData", "UseBackfillTolerance");
                builder.AddUserDataBool("SPDesignData", "UseNomTimesOnly");
                builder.AddUserDataBool("SPDesignData", "EBSUseOffsets");
                builder.AddUserDataBool("SPDesignData", "UsePrimerWeight");
                // This key, and the node and key names below, come from constants on the manager
                // and settings classes rather than from string literals.
                builder.AddUserDataBool("SPDesignData", RMSelectorMgr.PREF_USEPILLOWDECKS);

                builder.AddUserDataDouble(RMLibraryMgr.PREF_NODENAME, RMSelectorMgr.PREF_INHOLEWASTE);
                builder.AddUserDataDouble(RMLibraryMgr.PREF_NODENAME, RMSelectorMgr.PREF_MAXPRIMERSTANDOFF);
                builder.AddUserDataDouble(RMLibraryMgr.PREF_NODENAME, RMSelectorMgr.PREF_SURFACEMINTAIL);
                builder.AddUserDataDouble(RMLibraryMgr.PREF_NODENAME, RMSelectorMgr.PREF_SURFACEWASTE);

                builder.AddUserDataBool(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_BMLDisableReleased);
                builder.AddUserDataBool(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_BMLReleaseUnDipped);
                builder.AddUserDataBool(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_CollarCode);
                builder.AddUserDataInteger(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_DipExportAllHoles);
                builder.AddUserDataBool(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_DipImportHoleComment);
                builder.AddUserDataInteger(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_DipResourceExportOption);
                builder.AddUserDataInteger(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_ReleaseDipped);
                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_TemperatureExtreme);
                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_TemperatureHot);
                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME2, SPUserSettings.PREF_TemperatureWarm);

                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME3, SPUserSettings.PREF_ExceptionLoadingTolerance);
                builder.AddUserDataBool(SPUserSettings.PREF_NODENAME3, SPUserSettings.PREF_ExceptionRechargeInDays);
                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME3, SPUserSettings.PREF_ExceptionRechargeMax);
                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME3, SPUserSettings.PREF_ExceptionRechargeMin);
                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME3, SPUserSettings.PREF_ExceptionPowderFactorMax);
                builder.AddUserDataDouble(SPUserSettings.PREF_NODENAME3, SPUserSettings.PREF_ExceptionPowderFactorMin);
            }

            return builder.ToDictionary();
        }

        /// <summary>
        /// Track the updates to the application
        /// </summary>
        private void TrackUpdates(Version previousVersion, Version currentVersion)
        {
            // The whole body is wrapped in try so that a failure in the analytics service cannot
            // interrupt the caller.
            try
            {
                // A missing previous version is treated as the first run: a parameterless event is
                // sent and no comparison is made.
                if (previousVersion is null)
                {
                    AnalyticsService.Instance.TrackEvent("ApplicationFirstUse", null, null);
                    return;
                }

                // Track the application update
                var parameters = new Dictionary<string, string>()
                {
                    {"PreviousApplicationVersion", previousVersion.ToString() }            
                };

                // Version compares component by component and numerically, so 1.2.0 is less than
                // 1.10.0 and is reported as an update; equal versions send no event.
                if (previousVersion < currentVersion)
                {
                    AnalyticsService.Instance.TrackEvent("ApplicationUpdated", parameters, null);
                    return;
                } 
                else if (previousVersion > currentVersion)
                {
                    // A lower current version is reported with the same PreviousApplicationVersion
                    // parameter as an update.
                    AnalyticsService.Instance.TrackEvent("ApplicationDowngraded", parameters, null);
                }
            } catch { }
        }
        /// <summary>
        /// Deletes the file if it exists; any error, such as a locked file or missing permission,
        /// is swallowed, so the file may still exist when this returns.
        /// </summary>
        private void SafeDelete(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch (Exception) { }
        }

        private void mnuCheckIcons_CheckedChanged(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// The only action is to close the loading-tool popup menu.
        /// </summary>
        private void mnuLoadingTool_ItemClick(object sender, ItemClickEventArgs e)
        {
            popupMenuLoadingTool.HidePopup();
        }


        /// <summary>
        /// Toggles the grid and stores the new state in the project's hole visibility manager, so
        /// it dereferences _Project and needs a project to be loaded.
        /// </summary>
        private void mnuViewGrid_ItemClick(object sender, ItemClickEventArgs e)
        {
            popupShowGrid.HidePopup();
            glControl1.ShowGrid = !glControl1.ShowGrid;
            _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.Grid, glControl1.ShowGrid);
            // Keeps the menu button's pressed state in step with whether the grid is actually
            // shown.
            mnuViewGrid.Down = glControl1.ShowGrid;
        }

        private void popupShowGrid_Popup(object sender, EventArgs e)
        {
            // The flag is raised around the programmatic assignment so that the
            // SelectedIndexChanged handler does not force the grid on just because the popup
            // opened.
            _ManualSet = true;
            // The radio index is the enum's numeric value, so the radio items must stay in the
            // same order as EVGridDimension.
            this.radioGridSpacing.SelectedIndex = (int)glControl1.GridObject.GridDimension;
            _ManualSet = false;
        }

        private void radioGridSpacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a user's choice of spacing turns the grid on and updates the project visibility
            // and the menu button.
            if (!_ManualSet)
            {
                glControl1.ShowGrid = true;
                _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.Grid, glControl1.ShowGrid);
                mnuViewGrid.Down = glControl1.ShowGrid;
            }

			// Unlike the block above, the spacing is applied, the view redrawn and the popup
			// closed on every index change, whether or not _ManualSet is raised.
			glControl1.GridObject.GridDimension = (EVGridDimension)radioGridSpacing.SelectedIndex;			
			glControl1.RefreshViewImmediate(null);
			popupShowGrid.HidePopup();

        }

        /// <summary>
        /// Returns true for the ten request types tested one by one and for the ten listed in the
        /// array; Array.IndexOf gives -1 for a type not in the array, so any other type returns
        /// false.
        /// </summary>
        private bool IsFind(NotificationFindHolesRequestType type)
        {
            return type == NotificationFindHolesRequestType.NewHoleFindRequest
                || type == NotificationFindHolesRequestType.EditHoleFindRequest
                || type == NotificationFindHolesRequestType.CloseHoleFindRequest
                || type == NotificationFindHolesRequestType.PowderHoleFindRequest
				|| type == NotificationFindHolesRequestType.PowderAllHolesFindRequest
                || type == NotificationFindHolesRequestType.PrimingDetonatorHoleFindRequest
                || type == NotificationFindHolesRequestType.BoosterHolesFindRequest
                || type == NotificationFindHolesRequestType.InitiatingHolesFindRequest
                || type == NotificationFindHolesRequestType.ReInitiateHolesFindRequest
                || type == NotificationFindHolesRequestType.MarkFireFirstHolesFindRequest
                || Array.IndexOf(new[] { NotificationFindHolesRequestType.Next, NotificationFindHolesRequestType.ByHoleID, NotificationFindHolesRequestType.ByInitID, NotificationFindHolesRequestType.ByHardIndex, NotificationFindHolesRequestType.ByHardBoosterIndex, NotificationFindHolesRequestType.Empty, NotificationFindHolesRequestType.WithChargingData, NotificationFindHolesRequestType.Misfires, NotificationFindHolesRequestType.UnprogrammedInits, NotificationFindHolesRequestType.WithoutInit }, type) >= 0;
        }
    }
}
