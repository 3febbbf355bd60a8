/*
 * Manages the main form's single open blast project: creating one, opening one from a file, asking
 * whether to save, closing and tearing it down, and restoring the toolbar and dock layouts.
 * NewFile and OpenFile each build a fresh SPBlast and store it in both _Project and
 * BlastContext.Context. They then attach the form's views, register the project with
 * NotificationMgr, and hand it to the tool manager and side panels. ReleaseProject undoes that
 * wiring and drops the cached tool windows. CloseFile only releases when CheckSave does not report
 * a cancel. The bar layout is stored as text under "BarLayout" in AppUtils.UserData, written by
 * SaveBarLayout and read back by RestoreBarLayout.
 */
using DevExpress.XtraEditors;
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.IO;
using System.Text;
using System.Reflection;
using Adapa.Utils.IO;
using Galmevo.EVLibrary;
using Adapa.WinForms;
using Galmevo.Utils;
using Galmevo.CommonDesign;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Forms;
using DevExpress.XtraBars.Docking;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        /// <summary>
        /// Rebuilds the horizon combo from the project's horizon names and sets the project's
        /// active horizon mask to match the strata timing mode. Item values are 0 for "all
        /// horizons" and index+1 for each name, so names ["A","B"] give (All,0), (A,1), (B,2). The
        /// timing data is then invalidated.
        /// </summary>
        private void PopulateHorizonCombo()
        {
            // When the strata feature is off, the method returns before it touches the combo, the
            // bar items or the _PopulatingHorizons flag.
            if (!Utils.SPFeatures.StrataBlasting)
                return;

            // The flag stays raised while the combo and bar items are changed. Both exits below
            // clear it again, so any new early return must clear it too.
            _PopulatingHorizons = true;

            // Both horizon bar items start hidden, so with no project open neither of them is
            // shown.
            barNoStrataMode.Visibility = BarItemVisibility.Never;
            barHorizonSelect.Visibility = BarItemVisibility.Never;

            repositoryItemComboHorizons.Items.Clear();

            if (_Project == null)
            {
                _PopulatingHorizons = false;
                return;
            }
            // The "all horizons" entry uses value 0, the same value written to ActiveHorizon in
            // non-strata mode.
            repositoryItemComboHorizons.Items.Add(
                        new ListItemHelper<int>(Properties.StrResources.stAllHorizons,
                                                0)
                        );

            for (int nIndex = 0; nIndex < _Project.SPDefaultValues.HorizonNames.Count; nIndex++)
            {
                repositoryItemComboHorizons.Items.Add(
                            new ListItemHelper<int>(_Project.SPDefaultValues.HorizonNames[nIndex],
                                                    nIndex + 1)
                            );
            }

            // Without strata timing, the no-strata indicator is shown, the active horizon is
            // forced back to 0 and the mask is set to a fixed constant. Any horizon chosen earlier
            // is lost.
            if (!_Project.SPDesignData.EBSStrataTiming)
            {
                barNoStrataMode.Visibility = BarItemVisibility.Always;
                barHorizonSelect.Visibility = BarItemVisibility.Never;
                _Project.ActiveHorizon = 0;
                _Project.HorizonCalculationMask = 0x1FFFFFF;
            }
            else
            {
                barNoStrataMode.Visibility = BarItemVisibility.Never;
                barHorizonSelect.Visibility = BarItemVisibility.Always;
                // This looks up the item whose value equals ActiveHorizon. It relies on the
                // index+1 numbering from the loop above.
                barHorizonSelect.EditValue = ListItemHelperBase<string, int>.FindHelperInList(repositoryItemComboHorizons.Items, _Project.ActiveHorizon);
                // In strata mode the mask comes from the active horizon through
                // SPBlast.GetHorizonMask, not from the fixed constant.
                _Project.HorizonCalculationMask = SPBlast.GetHorizonMask(_Project.ActiveHorizon);
            }

            // Timing is invalidated in both modes because the calculation mask may have just
            // changed.
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _PopulatingHorizons = false;
        }

        /// <summary>
        /// Moves to the default layer
        /// </summary>
        private void SelectDefaultLayer()
        {
            // The flag is raised only while EditValue is assigned, so that change is marked as
            // coming from code rather than from the user.
            _PopulatingLayers = true;
            barLayerCombo.EditValue = ListItemHelperBase<string, ILayer>.FindHelperInList(repositoryItemComboLayers.Items, _Project.LayerManager.DefaultLayer);
            _PopulatingLayers = false;
        }

        /// <summary>
        ///  Determine save status.
        /// </summary>
        /// <param name="wishToSaveMsg">Optional message.</param>
        /// <returns>
        /// 0    Operation cancelled
        /// 1    operation needed saving, user decided NO
        /// 2    Operation already saved or saved ok.
        /// </returns>
        private int CheckSave(string wishToSaveMsg = null)
        {
            // With no project open the result is 1, not 2. CloseFile treats both as permission to
            // go on, and nothing is logged or shown.
            if (_Project == null) return 1;

            AppUtils.LogDebug("Begin CheckSave()");
            // If pending edits cannot be finished, the result is a cancel before any prompt is
            // shown.
            if (!FinishAllEdits()) return 0;

            AppUtils.LogDebug("After FinishAllEdits()");

            if (_Project != null)
            {
                // VerifyLoading runs before IsDirty is read below.
                _Project.VerifyLoading();
            }

            if (_Project != null && _Project.IsDirty)
            {
                // If the caller passes no message, the standard "wish to save" resource text is
                // used.
                wishToSaveMsg = wishToSaveMsg ?? Properties.StrResources.stWishToSave;

                // The prompt repeats whenever the user chooses Yes but DoFileSave reports failure.
                // The loop ends only through one of the returns.
                while (true)
                {
                    switch (XtraMessageBox.Show(this, wishToSaveMsg, Properties.StrResources.stConfirmation, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Cancel:
                            return 0;
                        case DialogResult.No:
                            // Choosing No discards the recovery file before returning 1, so the
                            // unsaved changes cannot be recovered later through it.
                            _Project.DataFileMgr.ClearRecoveryFile();
                            return 1;
                        case DialogResult.Yes:
                            if (DoFileSave())
                                return 2;
                            break;
                        // Any other dialog result counts as a cancel.
                        default:
                            return 0;
                    }
                }
            }
            else
                return 2;
        }

        /// <summary>
        /// Releases the project, its observers and its data modules
        /// </summary>
        private void ReleaseProject()
        {
            // Does nothing when no project is open, so calling it twice is harmless.
            if (_Project == null) return;
            // The project is unregistered from notifications first. After that the file is closed,
            // the project's resources are released, visibility tracking is detached and the
            // project is force-disposed.
            NotificationMgr.UnRegisterObserver(_Project);
            AppSettingsMgr.DeRegisterDataModules();
            _Project.DataFileMgr.CloseFile();
            _Project.ReleaseAll();
            _Project.HoleVisibilityMgr.DetachProject();
            _Project.ForceDispose();
            _Project = null;
            // The shared context is cleared so it does not keep pointing at the disposed project.
            BlastContext.Context = null;

            // The tool manager drops its owner and both current tools, so no tool keeps a
            // reference to the old entities.
            _ToolManager.EntityOwner = null;
            _ToolManager.CurrentViewTool = null;
            _ToolManager.CurrentTool = null;

            // Each side panel is re-initialised with nulls, leaving it empty until the next
            // project is handed in.
            ucISPalette1.Initialize(null, null);
            ucViewCustomData2.Initialise(null, null);
            ucFilterAndSearch1.Initialise(null, null);

            // FloatingWindowManager closes the floating forms, then every cached window and view
            // field is set to null, so no field still refers to a closed form.
            FloatingWindowManager.CloseAllForms();
            _OverviewWindow = null;
            _BurdenReliefWindow = null;
            _FirstMovementWindow = null;
            _TimingContourWindow = null;
            _QuantitiesCalculationWindow = null;
            _DashboardCalculationWindow = null;
            _TimingOverlapWindow = null;
            _VisualiseTimingWindow = null;
            _EBSFiringSummaryWindow = null;
            _EBSFieldReportWindow = null;
            _LoadingWindow = null;
            _AnalyticsView = null;
            _BullseyeView = null;
            _RowView = null;
            _HorizontalSliceView = null;
            _FlyThroughView = null;
            _RowCheckView = null;
            _HoleTableViewWindow = null;
            _SectionView = null;
            _VibrationTraceWindow = null;
            _ProjectCostsWindow = null;
            // These three tools are closed here with their own close calls before their fields are
            // cleared. The blast bounds tool uses ForceClose.
            if (_ButtCheckTool != null)
            {
                _ButtCheckTool.Close();
                _ButtCheckTool = null;
            }
            _VolumeOverview = null;

            if (_BlastBoundsTool != null)
            {
                _BlastBoundsTool.ForceClose();
                _BlastBoundsTool = null;
            }

            if (_ClearActualsDlg != null)
            {
                _ClearActualsDlg.Close();
                _ClearActualsDlg = null;
            }

            // ClearProject runs last, after the owner and tools were already reset above.
            _ToolManager.ClearProject();
            Invalidate();
        }


        /// <summary>
        ///  Closes open file.
        /// </summary>
        /// <returns> true if closed, false if user cancelled </returns>
        private bool CloseFile()
        {
            // Returns true at once when nothing is open, with no save prompt.
            if (_Project == null) return true;
            AppUtils.LogInfo("Begin CloseFile()");

            // CheckSave results 1 (discard) and 2 (saved or clean) both go ahead with the close.
            // Result 0 leaves the project open and returns false.
            if (CheckSave() > 0)
            {
                AppUtils.LogDebug("End CheckSave()");
                ReleaseProject();
                AppUtils.LogDebug("After ReleaseProject()");
                // The file name is cleared so the caption and later opens do not point at the
                // closed file.
                _FileName = "";
                Invalidate();
                AppUtils.LogDebug("After invalidate");

                _DisplayPolygon = null;
                // _FormClosing stays true through the UI refresh steps below and is reset before
                // the method returns true.
                _FormClosing = true;
                _SavedSummaryBlockPosition = 0;
                SetStatus("File closed");
                SetFormCaption();
                SetModified();
                // The bar layout is written to user data on every successful close.
                SaveBarLayout();
                AppUtils.LogDebug("After save bar layout");
                UpdateEnableState();
                AppUtils.LogDebug("After enable state");
                // Both combos are rebuilt with _Project null. The horizon combo then ends with
                // both horizon bar items hidden.
                PopulateLayerCombo();
                AppUtils.LogDebug("After layer update");
                PopulateHorizonCombo();
                _FormClosing = false;
                AppUtils.LogDebug("End CloseFile()");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a new file (reset the program)
        /// </summary>
        private void NewFile(bool showNewFileDialog = true, bool ignoreUserOverride = false)
        {

            AppUtils.LogInfo("Begin NewFile()");
            AppUtils.LogSession("Begin NewFile()");

            // The setup assistant is skipped when the user setting "General/ShowNewBlastAssistant"
            // is false, unless ignoreUserOverride is true.
            if (showNewFileDialog && !ignoreUserOverride && !AppUtils.UserData.asBool("General/ShowNewBlastAssistant", true))
            {
                showNewFileDialog = false;
            }


            // These header fields default to empty strings and are used as they are when no dialog
            // is shown.
            string title = "";
            string description = "";
            string author = "";
            string mine = "";
            string location = "";
            string comment = "";
            string customer = "";
            string templateFile = string.Empty;
            // ask project info from user
            if (showNewFileDialog)
            {
                // If the user cancels the dialog, the file name is cleared and the method returns
                // before any new project is created.
                if (!frmEditProjectHeader.Execute(this, ref title, ref description, ref author, ref mine, ref location, ref customer, ref comment, out templateFile))
                {
                    _FileName = "";
                    return;
                }
            }

            // create new project
            frmRowCheckView.ResetErrorSampling();
            SPHoleViewObj.ResetErrorSampling();
            SPSummaryBlock.ResetErrorSampling();
            SPTieLegend.ResetErrorSampling();
            // Error sampling is reset on the four view classes and data modules are deregistered
            // before the new project exists.
            AppSettingsMgr.DeRegisterDataModules();

            // The new project is created before the template is read, so a failed read can simply
            // be replaced by another fresh SPBlast.
            _Project = new SPBlast();
            // templateFile stays empty when no dialog ran, so no template is read.
            if (templateFile != "")
            {
                try
                {
                    _Project.ReadTemplate(templateFile);
                }
                catch (ReflectionTypeLoadException typeLoadException)
                {
                    // The message of each loader exception is collected, along with the fusion log
                    // of any FileNotFoundException that has one, and logged as a single error.
                    var sb = new StringBuilder();
                    foreach (var ex in typeLoadException.LoaderExceptions)
                    {
                        sb.AppendLine(ex.Message);
                        if (ex is FileNotFoundException exFileNotFound)
                        {
                            if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                            {
                                sb.AppendLine("Fusion Log:");
                                sb.AppendLine(exFileNotFound.FusionLog);
                            }
                        }
                        sb.AppendLine();
                    }
                    AppUtils.LogError(sb.ToString());
                    MessageBox.Show(Properties.StrResources.stLoaderExceptionErrorNewFile);
                    // After a template failure, creation carries on with a fresh empty project
                    // rather than aborting, so any partly read template state is thrown away.
                    _Project = new SPBlast();
                }
                catch (Exception ex)
                {
                    AppUtils.LogInfo($"Unable to read template: {ex.ToString()}");
                    XtraMessageBox.Show(this, Properties.StrResources.stCantreadTemplate);
                    _Project = new SPBlast();
                }
            }
            // The context is set only after template handling, so it refers to the project object
            // that is finally kept.
            BlastContext.Context = _Project;

            // The header values from the dialog, or the empty defaults, overwrite whatever the
            // template set.
            _Project.FileHeader.Title = title;
            _Project.FileHeader.Description = description;
            _Project.FileHeader.Author = author;
            _Project.BlastHeader.Mine = mine;
            _Project.BlastHeader.Location = location;
            _Project.BlastHeader.Comment = comment;
            _Project.BlastHeader.Customer = customer;

            _Project.AttachView(frmLayerManager1);
            _Project.AttachView(glControl1);
            _Project.AttachView(ucViewCustomData2);
            _Project.AttachView(ucFilterAndSearch1);

            SetVolumeCalculatorMode((SPVolumeInstance.VolumeCalculationDepthType)_Project.UserSettings.VolumesCalculationMode);

            NotificationMgr.RegisterObserver(_Project);
            glControl1.ToolManager = _ToolManager;
            AppUtils.LogInfo($"Created project Guid: {_Project.BlastHeader.Guid} Author: {_Project.FileHeader.Author} Title: {_Project.FileHeader.Title}");

            if (_TimingContourWindow != null)
                _TimingContourWindow.DataOwner = _Project;
            // The tool manager is given the new project as owner and switched to its default tool.
            _ToolManager.EntityOwner = _Project;
            _ToolManager.CurrentTool = _ToolManager.DefaultTool;
            _Project.RefreshViews(false);
            ucISPalette1.Initialize(_Project.Resources, _Project.PickLists);
            ucViewCustomData2.Initialise(_Project, _ToolManager);
            ucFilterAndSearch1.Initialise(_Project, _ToolManager);
            // A new project starts with summary block position 0 and no file name. OpenFile
            // restores the position from the file instead.
            _SavedSummaryBlockPosition = 0;
            _FileName = "";
            SetFormCaption();

            // The camera is reset and zoomed to fit. The axes, grid and grid labels then follow
            // the project's visibility settings.
            glControl1.ResetView(START_IN_PERSPECTIVE);
            glControl1.ZoomAll();
            glControl1.ShowAxes = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ShowOrientationGizmo);
            glControl1.ShowGrid = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ShowPlanGrid);
            glControl1.ShowGridLabels = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ShowPlanGridLabels);
            glControl1.InitialiseMouseReference();
            glControl1.Invalidate();

            PopulateLayerCombo();
            PopulateHorizonCombo();

            // The target radius comes from the "AutoConnectDist" user preference (default 1.0),
            // converted to the display length unit. OpenFile uses the project's own default value
            // instead.
            spinTargetRadius.Value = (decimal)UnitsMgr.Convert(PreferenceMgr.UserData.asDouble("AutoConnectDist", 1.0), UnitType.Length);

            mnuViewGrid.Down = glControl1.ShowGrid;
            SetStatus(Properties.StrResources.stCreatedNewFile);
            SetModified();
            UpdateEnableState();
            glControl1.Invalidate();

            AppUtils.LogInfo("End NewFile()");
            AppUtils.LogSession("End NewFile()");
            SHOTPlus.Services.AnalyticsService.Instance.TrackEvent("FileCreated");
        }

        /// <summary>
        /// Opens an existing *.SP6 file
        /// </summary>
        private void OpenFile()
        {
            // Expects _FileName to be set before the call. No save prompt is shown here.
            AppUtils.LogInfo("Begin OpenFile() file name: " + _FileName);
            AppUtils.LogSession("Begin OpenFile() file name: " + _FileName);

            // The current project is released before anything is read, so it is gone even if this
            // open fails.
            ReleaseProject();
            // This runs outside the try, so an exception from it propagates with the wait cursor
            // not yet set.
            _LastFilePath = Path.GetFullPath(_FileName);
            AddToMostRecentFiles(_FileName);
            AppSettingsMgr.DeRegisterDataModules();
            BlastContext.Context = null;
            // The wait cursor is put back in the finally block on every path, including the error
            // returns.
            Cursor.Current = Cursors.WaitCursor;

            // This local function logs the end of the open section. It is shared by the three
            // error exits and the normal end.
            void WriteEndOfLoggingSection()
            {
                AppUtils.LogInfo("End OpenFile() file name: " + _FileName);
                AppUtils.LogSession("End OpenFile() file name: " + _FileName);
            }

            try
            {
                frmRowCheckView.ResetErrorSampling();
                SPHoleViewObj.ResetErrorSampling();
                SPSummaryBlock.ResetErrorSampling();
                SPTieLegend.ResetErrorSampling();
                // A fresh project is given the file name before ReadFile, which reads from that
                // name.
                _Project = new SPBlast();
                _Project.DataFileMgr.Filename = _FileName;
                try
                {
                    _Project.ReadFile(true, true);
                }
                catch (FileSavedByAMoreRecentVersionException e)
                {
                    // If the file was saved by a newer version, the project is set to null, the
                    // enable state is refreshed and the error is shown. The method then returns
                    // with no project open.
                    AppUtils.LogError($"File could not be opened because it was saved in a more recent version ({e.VersionThatSavedFile}).");
                    _Project = null;
                    UpdateEnableState();
                    WriteEndOfLoggingSection();
                    XtraMessageBox.Show(this, e.Message, Properties.StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (ReflectionTypeLoadException typeLoadException)
                {
                    // Loader failures are logged in the same way as in NewFile, but here the open
                    // is abandoned and the project stays null.
                    var sb = new StringBuilder();
                    foreach (var ex in typeLoadException.LoaderExceptions)
                    {
                        sb.AppendLine(ex.Message);
                        if (ex is FileNotFoundException exFileNotFound)
                        {
                            if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                            {
                                sb.AppendLine("Fusion Log:");
                                sb.AppendLine(exFileNotFound.FusionLog);
                            }
                        }
                        sb.AppendLine();
                    }
                    AppUtils.LogError(sb.ToString());
                    _Project = null;
                    UpdateEnableState();
                    WriteEndOfLoggingSection();
                    MessageBox.Show(Properties.StrResources.stLoaderExceptionErrorOpenFile);
                    return;
                }
                catch (Exception e)
                {
                    AppUtils.LogError(e.ToString());
                    _Project = null;
                    UpdateEnableState();
                    WriteEndOfLoggingSection();
                    XtraMessageBox.Show(this, Properties.StrResources.stOpenError, Properties.StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The read-only warning is not shown for files in the old format.
                if (_Project.DataFileMgr.ReadOnly && !_Project.OldFileFormat)
                {
                    XtraMessageBox.Show(this, Properties.StrResources.stFileReadonly);
                }

                _Project.AttachView(frmLayerManager1);
                _Project.AttachView(glControl1);
                _Project.AttachView(ucViewCustomData2);
                _Project.AttachView(ucFilterAndSearch1);

                SetVolumeCalculatorMode((SPVolumeInstance.VolumeCalculationDepthType)_Project.UserSettings.VolumesCalculationMode);

                if (_TimingContourWindow != null)
                    _TimingContourWindow.DataOwner = _Project;
                glControl1.ToolManager = _ToolManager;
                NotificationMgr.RegisterObserver(_Project);
                AppUtils.LogInfo($"Opened project Guid: {_Project.BlastHeader.Guid} Author: {_Project.FileHeader.Author} Title: {_Project.FileHeader.Title}");
                // The shared context is set only after a successful read, so a failed open leaves
                // it null.
                BlastContext.Context = _Project;

                _ToolManager.EntityOwner = _Project;
                _ToolManager.CurrentTool = _ToolManager.DefaultTool;

                ucISPalette1.Initialize(_Project.Resources, _Project.PickLists);
                ucViewCustomData2.Initialise(_Project, _ToolManager);
                ucFilterAndSearch1.Initialise(_Project, _ToolManager);
                // Hole visibility saved with the file replaces the defaults only when it is
                // present.
                if (_Project.UIDefaults.HoleVisibility != null)
                {
                    _Project.HoleVisibilityMgr.AssignData(_Project.UIDefaults.HoleVisibility);
                }

                // The summary block position is taken from the file's user settings.
                _SavedSummaryBlockPosition = _Project.UserSettings.SummaryBlockPosition;
                SetFormCaption();
                SetModified();
                SetStatusSimple(string.Format(Properties.StrResources.stOpenedFile, Path.GetFileName(_FileName)));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // The steps from here run after the finally block and outside the try, so their
            // exceptions are not caught.
            UpdateEnableState();
            // A saved viewport is restored together with its projection. Without one, the view is
            // set to plan-down and zoomed to fit.
            if (_Project.UIDefaults.MainWindowState != null)
            {
                glControl1.Viewport.AssignData(_Project.UIDefaults.MainWindowState);
                glControl1.ProjectionChanged();
                glControl1.SetupViewport();
            }
            else
            {
                glControl1.SetViewPlanDown();
                glControl1.ZoomAll();
            }
            glControl1.ShowAxes = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ShowOrientationGizmo);
            glControl1.ShowGrid = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ShowPlanGrid);
            glControl1.ShowGridLabels = _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ShowPlanGridLabels);
            // The display origin is taken from the project's coordinate origin.
            glControl1.Origin.AssignData(_Project.CoordinateOrigin());
            glControl1.InitialiseMouseReference();
            glControl1.Invalidate();
            // These three invalidation flags are cleared before the views are refreshed.
            _Project.LayerManager.DataState.Clear(SPInvalidationSet.INVLD_MATBOUNDS);
            _Project.LayerManager.DataState.Clear(SPInvalidationSet.INVLD_EBSTIMINGOBJ);
            _Project.LayerManager.DataState.Clear(SPInvalidationSet.INVLD_STRATA_SURF);
            _Project.RefreshViews(false);
            PopulateLayerCombo();
            PopulateHorizonCombo();

            // BlastContext.Context is the same object as _Project at this point, so the radius
            // uses the project's stored value.
            spinTargetRadius.Value = (decimal)UnitsMgr.Convert(BlastContext.Context.SPDefaultValues.AutoConnectDist, UnitType.Length);
            mnuViewGrid.Down = glControl1.ShowGrid;

            // The extension is compared in upper case, so ".sp2" also matches and causes an extra
            // zoom-to-fit on the edit view.
            if (Path.GetExtension(_FileName).ToUpper() == ".SP2")
            {
                _ToolManager.EditView.ZoomAll();
            }

            WriteEndOfLoggingSection();
            // Two analytics events are sent, one with file details and one with settings details.
            SHOTPlus.Services.AnalyticsService.Instance.TrackEvent("FileOpened", GetFileInfoForAnalytics(_FileName));
            SHOTPlus.Services.AnalyticsService.Instance.TrackEvent("Settings", GetSettingsInfoForAnalytics());
            // The loading chart takes its options and strata colours from the project's default
            // values.
            loadingChart1.SetOptions(_Project.SPDefaultValues.LoadingChartPrefs);
            loadingChart1.StrataColors = BlastContext.Context.SPDefaultValues.HorizonDefinedColours.Colors;
        }
        /// <summary>
        /// Saves to a stream the user's current bar-layout.
        /// Note: Currently this only saves to a text variable (to be persisted later)
        /// </summary>
        private void SaveBarLayout()
        {
            // The stream is rewound after DevExpress writes to it so the reader starts at the
            // beginning. Disposing the reader also closes the stream.
            MemoryStream stream1 = new MemoryStream();
            barManager1.SaveLayoutToStream(stream1);
            stream1.Position = 0;
            using (StreamReader reader = new StreamReader(stream1))
            {
                AppUtils.UserData.SetValue("BarLayout", reader.ReadToEnd());
            }
        }

        /// <summary>
        ///  Restores the screen layout
        /// </summary>
        private void RestoreBarLayout()
        {
            // An empty stored value means there is no saved layout. The restore and the menu and
            // status bar option resets are then skipped.
            string strLayout = AppUtils.UserData.asString("BarLayout", "");
            if (strLayout != "")
            {
                try
                {
                    barManager1.RestoreLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes(strLayout)));
                }
                catch (Exception)
                {
                    // Quietly catch any exception caused by restoring the layout.
                    // A reset or upgrade can 'invalidate' the user's stored layout.
                }
                // After the restore, the main menu and status bars are reset and locked against
                // collapse, delete, close and customisation. A stored layout therefore cannot
                // change them.
                barMainMenu.Reset();
                barStatus.Reset();
                HideUnwantedOptions();
                barMainMenu.OptionsBar.AllowCollapse = false;
                barMainMenu.OptionsBar.AllowDelete = false;
                barMainMenu.OptionsBar.AllowQuickCustomization = false;
                barMainMenu.OptionsBar.DisableClose = true;
                barMainMenu.OptionsBar.DisableCustomization = true;
                barStatus.OptionsBar.AllowCollapse = false;
                barStatus.OptionsBar.AllowDelete = false;
                barStatus.OptionsBar.AllowQuickCustomization = false;
                barStatus.OptionsBar.DisableClose = true;
                barStatus.OptionsBar.DisableCustomization = true;
            }
            //remove old volume calc toolbar if exist from user layout data
            Bar bar = barManager1.Bars.FirstOrDefault(x => x.BarName == "Volume calculator");
            // The old volume calculator bar is removed by index if the restored layout brought it
            // back.
            if (bar != null)
            {
                barManager1.Bars.RemoveAt(barManager1.Bars.IndexOf(bar));
            }


            //save bar visibility to restore later
            //when restore layout the visibility of toolbars are change and we need to keep track of it
            foreach (Bar bar2 in barManager1.Bars)
            {
                // Visibility is recorded only the first time a bar is seen. Later calls keep that
                // first value.
                if (!_BarVisibility.ContainsKey(bar2))
                {
                    _BarVisibility.Add(bar2, bar2.Visible);
                }
            }
            // The dock layout is restored every time, whether or not a bar layout was stored.
            RestoreDockLayout();
        }

        /// <summary>
        ///  Restores the screen dock layout
        /// </summary>
        private void RestoreDockLayout()
        {
            // The EBS hole view panel is hidden if it is visible.
            if (dockEBSHoleView.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
            {
                dockEBSHoleView.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            }
            dockEBSControls.FloatSize = new Size(798, 100);

            // The palette panel is sized to its content plus 5 pixels in width and the dock header
            // height.
            dockISPalette.Size = dockISPalette.FloatSize = new Size(ucISPalette1.NecessaryWidth() + 5, ucISPalette1.NecessaryHeight() + DOCK_PANEL_HEADER_HEIGHT);

            //Make sure all dockpanels are fully visible
            foreach (DockPanel dockPanel in dockManager1.Panels)
            {
                // Floating panels are moved so they lie fully on screen.
                if (dockPanel.Dock == DockingStyle.Float)
                {
                    AdapaWinUtils.MakeFullyVisible(dockPanel);
                }
            }
            // A panel with no dock manager is added to the top of dockManager1 and hidden.
            if (dockEncodingPath.DockManager == null)
            {
                dockManager1.AddPanel(DockingStyle.Top, dockEncodingPath);
                dockEncodingPath.Visibility = DockVisibility.Hidden;
            }
        }
    } // class SPMainForm
} // namespace Galmevo.ShotPlus
