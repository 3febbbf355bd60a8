/*
 * The main form receives application notifications and routes each message type to its own UI
 * update. It also exposes status, progress and coordinate setters, and drives the form's
 * lifecycle. Load registers sounds, the tool manager and the render overlays. Shown loads
 * resources and layouts, gates on the EULA, configures telemetry, offers crash recovery and opens
 * a start file. Closing checks for unsaved work and then undoes the Load registrations. The
 * overlay fields set by the display notifications are read by the AfterRender handlers that Load
 * attaches to glControl1.
 */
using Adapa.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.Utils;

using Galmevo.ShotPlus.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using SHOTPlus.Services;

using Galmevo.ShotPlus.Properties;

namespace Galmevo.ShotPlus
{
    using CommonDesign;
    using EVLibrary;
    using Galmevo.SPCommon;
    using SHOTPlus.Shared;
    using Adapa.WinForms;

    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        /// <summary>
        /// Tests the message against each known notification type in turn. The first branch that
        /// matches does its work and returns, so a message is handled by one branch at most.
        /// Messages that match no branch are ignored.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotifyMouseRealCoords)
            {
                // The status bar position label is refreshed from the real-world X, Y and Z
                // carried by the mouse notification.
                SetCoordinates((anObject as NotifyMouseRealCoords).X,
                               (anObject as NotifyMouseRealCoords).Y, 
                               (anObject as NotifyMouseRealCoords).Z);
                return;
            }

            if (anObject is NotificationInformError)
            {
                ShowNotification(StrResources.stError, (anObject as NotificationInformError).InformMessage, null);
                return;
            }

            if (anObject is NotificationInformWarning)
            {
                ShowNotification(StrResources.stWarning, (anObject as NotificationInformWarning).InformMessage, null);
                return;
            }

            // Uses a fixed title and a skin image, unlike the error and warning branches, which
            // pass null for the image.
            if (anObject is NotificationInformDave)
            {
                ShowNotification("Dave", (anObject as NotificationInformDave).InformMessage, Properties.Resources.WorkerSkinDave);
                return;
            }

            if (anObject is NotificationFloatingWindow)
            {
                ucFloatingWindowManager1.DataUpdated();
                return;
            }

            if (anObject is NotifyLayersUpdated)
            {
                PopulateLayerCombo();
                return;
            }

            if (anObject is NotifyHorizonsUpdated)
            {
                PopulateHorizonCombo();
                return;
            }

            if (anObject is NotifyOwnerRefreshed)
            {
                UpdateEnableState();
                return;
            }


            NotifyAddToRecentFiles NotifyAddToRecentFilesResult = anObject as NotifyAddToRecentFiles;
            if (NotifyAddToRecentFilesResult != null)
            {
                AddToMostRecentFiles(NotifyAddToRecentFilesResult.Filename);
                return;
            }

            NotificationLicenceChanged NotificationLicenceChangedResult = anObject as NotificationLicenceChanged;
            if (NotificationLicenceChangedResult != null)
            {
                // After a licence change, options are hidden again and the caption is rebuilt, so
                // menus and title match the new licence.
                HideUnwantedOptions();
                SetFormCaption();
                return;
            }


            if (anObject is NotifyPreferencesUpdated)
            {
                // Project-level preferences are reloaded first, so the loading chart receives the
                // refreshed LoadingChartPrefs and not the old ones.
                if (_Project != null)
                {
                    _Project.LoadPreferences();
                    loadingChart1.SetOptions(_Project.SPDefaultValues.LoadingChartPrefs);
                }

                glControl1.BlackBackground = AppUtils.UserData.asBool("General/BlackBackground");
                // Assigning the current value back runs the GridDimension setter again, so the
                // grid can rebuild under the newly loaded preferences.
                glControl1.GridObject.GridDimension = glControl1.GridObject.GridDimension;

                if (BlastContext.Context != null) //spinTargetRadius
                {
                    // The auto-connect distance is passed through UnitsMgr with UnitType.Metres
                    // before it is shown in the target radius spinner.
                    spinTargetRadius.Value = (decimal)UnitsMgr.Convert(BlastContext.Context.SPDefaultValues.AutoConnectDist, UnitType.Metres);
                }
                // Pending messages are pumped before the GL view is invalidated and redrawn, so
                // the view repaints with the new background and grid.
                Application.DoEvents();
                glControl1.Invalidate();
                glControl1.Refresh();
                // The firing delay is read from user data, with the current delay as the fallback
                // when no value is stored.
                RepositoryItemEditorDependantEvents.EditValueChangedFiringDelay = AppUtils.UserData.asInteger("General/EditValueChangedFiringDelay", RepositoryItemEditorDependantEvents.EditValueChangedFiringDelay);

                // When object snapping is on, grid snapping is switched off. When it is off, the
                // grid snap state is left as it was.
                if (AppUtils.UserData.NavigatePath("").asBool("General/SnapObjects"))
                {
                    glControl1.SnapToGrid = false;
                }

                if (_Project != null)
                {
                    // The stored integer setting is cast to the volume depth enum, so the stored
                    // numbers must match that enum's values.
                    SetVolumeCalculatorMode((SPVolumeInstance.VolumeCalculationDepthType)_Project.UserSettings.VolumesCalculationMode);
                }

                return;
            }

            if (anObject is NotifyImmediateRefreshGLControl)
            {
                // The main view is refreshed only when the notification names no specific control.
                // Messages that carry a control are ignored here.
                if ((anObject as NotifyImmediateRefreshGLControl)._glControl == null)
                {
                    glControl1.RefreshViewImmediate();
                }
                return;
            }

            if (anObject is NotifyMouseOverHole)
            {
                // The chart is updated only while the hole view dock is shown and the hovered hole
                // differs from the one displayed. Mouse movement over the same hole therefore does
                // not redraw the chart.
                if (dockEBSHoleView.Visibility == DockVisibility.Visible && loadingChart1.GetHoleData() != (anObject as NotifyMouseOverHole)._Hole)
                {
                    loadingChart1.Loading = (anObject as NotifyMouseOverHole)._Hole;
                    loadingChart1.SelectedHorizon = 0;
                    // Horizon 0 is the default. The project's active horizon is used only when
                    // strata blasting is licensed, a project is open and EBS strata timing is on.
                    if ((SPFeatures.StrataBlasting) && (_Project != null) && _Project.SPDesignData.EBSStrataTiming)
                    {
                        loadingChart1.SelectedHorizon = _Project.ActiveHorizon;
                    }
                    loadingChart1.Refresh();
                }

                return;
            }

            if (anObject is NotifyEBSToolState)
            {
                if ((anObject as NotifyEBSToolState)._State)
                {
                    dockEBSHoleView.Visibility = DockVisibility.Visible;
                }
                else
                {
                    dockEBSHoleView.Visibility = DockVisibility.Hidden;
                }

                return;
            }

            var nsp = anObject as NotificationStatusProgress;
            if (nsp != null)
            {
                // Each part is optional. A null status leaves the label unchanged, and a negative
                // progress leaves the bar unchanged. For example, status "Saving" with progress -1
                // updates only the label.
                if (nsp._Status != null) { SetStatus(nsp._Status); }
                if (nsp._Progess >= 0) { SetProgress(nsp._Progess); }
                return;
            }

            if (anObject is NotifyShowSection)
            {
                // When the section view is missing or hidden, the menu handler is invoked to show
                // it. The next line relies on _SectionView being set afterwards.
                if (_SectionView == null || !_SectionView.Visible)
                {
                    mnuViewSectionView_ItemClick(null, null);
                }

                _SectionView.ViewSection((anObject as NotifyShowSection)._Section);
                return;
            }

            if (anObject is NotifyProjectRefreshViews)
            {
                // Returns only when a project is open. Without a project, control carries on to
                // the remaining type checks.
                if (_Project != null)
                {
                    _Project.RefreshViews();
                    return;
                }
            }

            if (anObject is NotificationSnapToGrid)
            {
                glControl1.SnapToGrid = (anObject as NotificationSnapToGrid)._NewState;
                return;
            }


            if (anObject is NotifyCosmosImport)
            {
                CosmosImport((NotifyCosmosImport)anObject);
                return;
            }

            // Hole imports go to a CosmosImport overload, as Cosmos imports do.
            if (anObject is NotifyHolesImported)
            {
                CosmosImport((NotifyHolesImported)anObject);
                return;
            }

            if (anObject is NotificationCreateEntity)
            {
                // Entity creation by notification is honoured only while a debugger is attached.
                // Otherwise the message is dropped.
                if (!Debugger.IsAttached)
                {
                    return;
                }

                if (_Project == null)
                {
                    return;
                }

                (anObject as NotificationCreateEntity)._Entity.Layer = _Project.LayerManager.LayerByID((anObject as NotificationCreateEntity)._LayerNum);
                _Project.AddEntity((anObject as NotificationCreateEntity)._Entity, false);
                _Project.RefreshViews();
                return;
            }

            if (anObject is NotificationProjectChanged)
            {
                // Marks the document modified, then refreshes enabled states so commands reflect
                // the change.
                SetModified();
                UpdateEnableState();

                return;
            }

            if (anObject is NotificationSelectHoles selectHolesNotification)
            {
                // Needs an open project and a non-empty List<string> of IDs. IDs with no matching
                // hole are filtered out. For example, IDs A, B and Z, where Z is unknown, select A
                // and B. If none resolve, there is no return and the later checks still run.
                if (_Project != null && selectHolesNotification?.HoleIDs is List<string> holeIds && holeIds.Any())
                {
                    var holes = holeIds.Select(x => _Project.FindHoleByID(x)).Where(x => x != null).ToList();
                    if (holes.Any())
                    {
                        _Project.SelectRange(holes);
                        glControl1.Refresh();
                        NotificationMgr.PostNotification(new NotificationSelectionChanged());
                        return;
                    }
                }
            }

            if (anObject is NotificationFindHolesRequest requestHolesNotification)
            {
                // FindHoles applies the search. A selection-changed notice is then posted so
                // observers update, since FindHoles itself does not post it here.
                FindHoles(requestHolesNotification._Type, requestHolesNotification._Argument);
                NotificationMgr.PostNotification(new NotificationSelectionChanged());
                return;
            }

            if (anObject is NotificationSelectTool)
            {
                _ToolManager.CurrentTool = _ToolManager.ToolFromType((anObject as NotificationSelectTool)._Tool);
                return;
            }

            if (anObject is NotificationFilterSelected)
            {
                // _ManualSet is true only while the button's Down state is assigned. Code
                // triggered by that change can thus tell it came from a notification and not from
                // a click.
                _ManualSet = true;
                btnFilterSelected.Down = (anObject as NotificationFilterSelected)._Filtered;
                _ManualSet = false;

                if (_Project == null)
                {
                    return;
                }

                _Project.HoleVisibilityMgr.FilterSelected = (anObject as NotificationFilterSelected)._Filtered;
                foreach (BaseHole Hole in _Project.Holes())
                {
                    // With the filter on, each hole is isolated exactly when it is selected. With
                    // the filter off, every hole's isolation is cleared.
                    Hole.Isolated = (_Project.HoleVisibilityMgr.FilterSelected) ? Hole.Selected : false;
                }

                glControl1.InvalidateView();
                glControl1.Refresh();
                return;
            }

            if (anObject is NotificationInvertSelected)
            {
                if (_Project == null)
                {
                    return;
                }

                foreach (BaseHole Hole in _Project.Holes())
                {
                    // Only visible holes have their selection inverted. Hidden holes are
                    // deselected, so after inversion the selection never includes a hidden hole.
                    if (Hole.IsVisible())
                    {
                        Hole.Selected = !Hole.Selected;
                    }
                    else
                    {
                        Hole.Selected = false;
                    }
                }

                // The layer manager's selection data is invalidated before the views refresh, so
                // they redraw with the inverted selection.
                _Project.LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
                _Project.RefreshViews();
                NotificationMgr.PostNotification(new NotificationSelectionChanged());
                return;
            }

            if (anObject is NotificationTolerancesUpdated)
            {
                if (_Project != null)
                {
                    _Project.TolerancesUpdated();
                    _Project.RefreshViews();
                }
                return;
            }

            if (anObject is NotificationDisplayPolygon)
            {
                // The polygon and its colour are kept in fields that the
                // AfterRender_DisplayPolygon overlay reads. The immediate refresh draws it at
                // once.
                _DisplayPolygon = ((NotificationDisplayPolygon)anObject).Polygon;
                _DisplayPolygonColor = ((NotificationDisplayPolygon)anObject)._Color;
                glControl1.RefreshViewImmediate();
                return;
            }
            if (anObject is NotificationDisplaySurface)
            {
                // Stored for the AfterRender_DisplaySurface overlay, which is registered in
                // frmMainForm_Load.
                _DisplaySurface = ((NotificationDisplaySurface)anObject).Surface;
                _DisplaySurfaceColor = ((NotificationDisplaySurface)anObject)._Color;
                glControl1.RefreshViewImmediate();
                return;
            }
            if (anObject is NotificationDisplayEntity)
            {
                // Stored for the AfterRender_DisplayEntity overlay. Only one extra entity is held,
                // so a new notification replaces the previous one.
                _DisplayExtraEntity = ((NotificationDisplayEntity)anObject)._Entity;
                glControl1.RefreshViewImmediate();
                return;
            }
        }

        public void SetProgress(double progress)
        {
            // When called off the UI thread, the call is queued onto the UI thread with
            // BeginInvoke and re-enters this method there. The caller does not wait for the bar to
            // update.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetProgress(progress)));
                return;
            }

            barProgressBar.EditValue = progress;
        }

        public void SetStatus(string status)
        {
            if (InvokeRequired)
            {
                // Marshalled the same way as SetProgress, so worker threads may report status.
                BeginInvoke(new MethodInvoker(() => SetStatus(status)));
                return;
            }

            barStatusLabel.Caption = status;
            // Pumping messages lets the label repaint when the UI thread is busy with a long
            // operation. SetStatusSimple omits this step.
            Application.DoEvents();
        }

        public void SetStatusSimple(string status)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetStatusSimple(status)));
                return;
            }

            // Same as SetStatus but without DoEvents, so no other queued UI events run during the
            // call.
            barStatusLabel.Caption = status;
        }

        public string GetStatus()
        {
            // No thread marshalling is done here, so callers must already be on the UI thread.
            return barStatusLabel.Caption;
        }

        public void SetCoordinates(double x, double y, double z)
        {
            // Formats the coordinates through UIEditControlsMgr and pumps messages so the label
            // repaints during mouse tracking. No thread check is made.
            barLocationLabel.Caption = UIEditControlsMgr.ShowCoords(null, x, y, z);
            Application.DoEvents();
        }


        [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "<Pending>")]
        private static int CountProcesses()
        {
            // Counts every running process whose name contains this process's name, this process
            // included. For example, with this process named Galmevo.ShotPlus and another
            // Galmevo.ShotPlus3 running, the count is 2.
            int count = 0;
            var processName = Process.GetCurrentProcess().ProcessName;

            foreach (var p in System.Diagnostics.Process.GetProcesses())
            {
                // Need to match windows image name as process may be running as galmevo.shotplus3
                // and image name will not include the version number.
                try
                {
                    if (p.ProcessName.Contains(processName))
                    {
                        count++;
                    }
                }
                catch (InvalidOperationException)
                {
                    // The process exited while the list was read.
                }
            }
            return count;
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            // Skipped in the designer, where no startup work should run.
            if (DesignMode) { return; }
            AppUtils.HideSplashFormImmediate();

            RMXMLInterface resourceLoader = new RMXMLInterface(RMLibraryMgr.Instance.ResourceRegion);
            // Deck and column resources are loaded before the loader is installed as the library's
            // database interface.
            resourceLoader.EnsureResourcesLoaded(new Set<ResourceRead>(ResourceRead.DECK, ResourceRead.COLUMN, default(ResourceRead)));
            RMLibraryMgr.Instance.DatabaseInterface = resourceLoader;

            // Has the form's position and size in X and Y remembered through the UI preferences,
            // which are saved on closing.
            _UIPrefs.RememberForm(Adapa.WinForms.UIPrefsFormResize.rfsXandY);

            glControl1.TextureProvider = new SPHoleBitmaps(glControl1);
            glControl1.UniqueID = "MAIN_WINDOW";

            bool DoneFile = false;
            List<string> CmdLineParams = new List<string>();
            List<string> StartfileBits = new List<string>();

            // Arguments starting with / or - that are longer than one character are stored without
            // the prefix as switches. Every other non-empty argument is treated as part of the
            // start file. For example, -debug becomes debug, while a lone - goes to StartfileBits.
            foreach (var cmdStr in AppUtils.CmdLineParams)
            {
                if (cmdStr.Length > 1 && (cmdStr[0] == '/' || cmdStr[0] == '-'))
                {
                    CmdLineParams.Add(cmdStr.Substring(1));
                }
                else if (!string.IsNullOrEmpty(cmdStr))
                {
                    StartfileBits.Add(cmdStr);
                }
            }

            // Tools are created and their states set before the bar and dock managers are
            // initialised and their layouts restored.
            SetAllTools();
            _ToolManager.SetStates();

            // The temp file receives the bar layout saved after the dock layout is restored but
            // before the user's bar layout is applied. It is deleted in frmMain_FormClosing.
            _LayoutDefaultsRestore = Path.GetTempFileName();
            barManager1.ForceInitialize();
            dockManager1.ForceInitialize();

            HideUnwantedOptions();
            RestoreDockLayout();
            barManager1.SaveLayoutToXml(_LayoutDefaultsRestore);
            RestoreBarLayout();

            // ensure eula has been agreed before proceeding with anything else
            if (!frmEULA.Execute(this))
            {
                // Declining the EULA closes the form and returns, so telemetry, recovery, file
                // opening and the licence timer are all skipped.
                this.Close();
                return;
            }

            // determine telemetry opt-in/out state, and then transfer this to analytics service for later use
            var enableTelemetry = frmCEIP.Execute(this);
            // The dialog result sets both the service's enabled flag and its user ID before any
            // tracking calls are made.
            AnalyticsService.Instance.Enabled = enableTelemetry;
            AnalyticsService.Instance.UserID = Program.GetApplicationInsightsUserId();
            // begin an analytics session if opted in
            if (AnalyticsService.Instance.Enabled)
            {
                AppUtils.LogInfo("Begin Application Insights Session: " + AnalyticsService.Instance.SessionID +
                  ", User: " + AnalyticsService.Instance.UserID);
                AppUtils.LogSession("Begin Application Insights Session: " + AnalyticsService.Instance.SessionID +
                  ", User: " + AnalyticsService.Instance.UserID);
            }

            // track system info if opted in
            AnalyticsService.Instance.TrackSystemInfo();


            // track variant and version changes since last run
            var lastRun = DetailsOfLastRun.Get();
            // DetailsOfLastRun is read before Set overwrites it, so TrackUpdates compares the
            // previous run's version with the current one. A first run gives a null lastRun, and a
            // null previous version is passed.
            var version = new Version(Application.ProductVersion);
            var variant = SPFeatures.Variant.ToString();
            DetailsOfLastRun.Set(variant, version);
            TrackUpdates(lastRun?.Version, version);

            //restore bar and options bar position
            if (string.Equals(lastRun?.LicenseType, variant, StringComparison.OrdinalIgnoreCase))
            {
                // The bar layout is restored a second time only when the last run used the same
                // variant, compared case-insensitively. A null lastRun never matches.
                RestoreBarLayout();
            }

            // Check if SHOTPlus has been closed or has crashed
            if (CountProcesses() == 1)
            {
                // Recovery is offered only when CountProcesses finds just this process, so no
                // other running instance shares the recovery files.
                List<string> availableFiles;
                availableFiles = DataFileMgr.CheckForRecovery();

                // Yes opens the first file as an unsaved, dirty project with no file name, deletes
                // its recovery copy and stops. No deletes that copy and moves to the next one.
                // Cancel stops and keeps the rest. For example, with three files, answering No
                // then Yes deletes the first, opens the second and keeps the third.
                while (availableFiles.Count > 0)
                {
                    DialogResult DlgResult = XtraMessageBox.Show(this, string.Format(StrResources.stRecoverFile, Path.GetFileName(availableFiles[0])), StrResources.stRecoverCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (DlgResult == DialogResult.Yes)
                    {
                        // The file name and data file name are cleared after opening, so saving
                        // asks for a new name instead of writing over the recovery file.
                        this._FileName = availableFiles[0];
                        OpenFile();
                        _FileName = "";
                        _Project.DataFileMgr.Filename = "";
                        _Project.IsDirty = true;
                        SetModified();
                        DataFileMgr.RemoveRecoveryFile(availableFiles[0]);
                        DoneFile = true;
                        break;
                    }
                    else if (DlgResult == DialogResult.No)
                    {
                        DataFileMgr.RemoveRecoveryFile(availableFiles[0]);
                        availableFiles.RemoveAt(0);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (!DoneFile)
            {
                // With no start file, or the literal %1 as the first argument, the startup dialog
                // is shown unless the user has turned it off (it is on by default).
                if (StartfileBits.Count == 0 || StartfileBits[0] == "%1")
                {
                    if (AppUtils.UserData.asBool("General/ShowProgramStartup", true) == true)
                    {
                        this._FileName = frmProgramStartup.ExecuteDialog();
                        if (_FileName != "")
                        {
                            // An empty result does nothing. A result beginning with <new> creates
                            // a new project, and ignoreUserOverride in that text sets NewFile's
                            // second argument. Any other result is opened as a file.
                            if (_FileName != null && _FileName.StartsWith("<new>"))
                            {
                                NewFile(true, _FileName.Contains("ignoreUserOverride"));
                            }
                            else
                            {
                                this.OpenFile();
                            }
                        }
                    }
                }
                else
                {
                    // With one start argument it is used as the file. With two or more, the second
                    // is used. For example, a and b.sp2 give b.sp2.
                    if (StartfileBits.Count < 2)
                    {
                        this._FileName = StartfileBits[0];
                    }
                    else
                    {
                        this._FileName = StartfileBits[1];
                    }

                    // The extension is upper-cased, so matching is case-insensitive. Unknown
                    // extensions clear _FileName and nothing is opened.
                    switch (Path.GetExtension(_FileName).ToUpper())
                    {
                        case ".SP2":
                        case ".SPF":
                            this.OpenFile();
                            break;
                        case ".IKN":
                            // The IKN path is kept in a local before NewFile runs, so the import
                            // does not depend on what NewFile leaves in _FileName. If the import
                            // fails, the new project is closed.
                            string IKNFile = this._FileName;
                            NewFile(false, false);
                            if (ImportIKN(IKNFile) == false)
                            {
                                CloseFile();
                            }
                            break;
                        default:
                            this._FileName = string.Empty;
                            break;
                    }
                }
            }

            // The licence revocation timer starts only when startup gets this far, so it never
            // runs after the EULA is declined.
            timerLicenceRevocation.Start();
            UpdateEnableState();
        }

        private void frmMainForm_Load(object sender, EventArgs e)
        {
            if (DesignMode) { return; }

            // Force sound manager to be created
            SoundManager.Initialize();
            // Sounds are loaded from the Sounds folder beside the executable. The two bang sounds
            // pass true as the last argument and the tie and snap sounds pass false.
            SoundManager.RegisterSound("Snap.WAV", AppUtils.ExePath() + @"Sounds\Snap.WAV", false);
            SoundManager.RegisterSound("StartTie.WAV", AppUtils.ExePath() + @"Sounds\StartTie.WAV", false);
            SoundManager.RegisterSound("MultiTie.WAV", AppUtils.ExePath() + @"Sounds\MultiTie.WAV", false);
            SoundManager.RegisterSound("EndTie.WAV", AppUtils.ExePath() + @"Sounds\EndTie.WAV", false);
            SoundManager.RegisterSound("DetBang.WAV", AppUtils.ExePath() + @"Sounds\DetBang.WAV", true);
            SoundManager.RegisterSound("HoleBang.WAV", AppUtils.ExePath() + @"Sounds\HoleBang.WAV", true);

            // Force AviRecorder to be created
            AviRecorder.Initialize(false);

            // Force loading of resources if needed
            backgroundWorker1.RunWorkerAsync();

            // Start watching selection updates
            NotificationMgr.RegisterObserver(_ToolManager);
            // The tool manager is registered for notifications before being wired to the GL view
            // and bar manager.
            _ToolManager.EditView = glControl1;

            _ToolManager._BarManager = barManager1;

            glControl1.MinimumZoomSize = 50.0f;
            glControl1.BlackBackground = AppUtils.UserData.asBool("General/BlackBackground");
            // The overlay handlers are attached here and detached one for one in
            // frmMain_FormClosing. The two lists must be kept in step.
            glControl1.AfterRender += AfterRender_HoleLegend;
            glControl1.AfterRender += AfterRender_TieLegend;
            glControl1.AfterRender += AfterRender_SummaryBlock;
            glControl1.AfterRender += AfterRender_RowCheck;
            glControl1.AfterRender += AfterRender_HoleStateLegend;
            glControl1.AfterRender += AfterRender_HoleFlagLegend;
            glControl1.AfterRender += AfterRender_DisplayPolygon;
            glControl1.AfterRender += AfterRender_DisplaySurface;
            glControl1.AfterRender += AfterRender_DisplayEntity;
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A CheckSave result of zero or less cancels the close, and the method returns before
            // any shutdown steps run.
            e.Cancel = (CheckSave(null) <= 0);

            if (e.Cancel) { return; } // don't close if still need to save

            // remove after render event handlers for rendering primitives (important if glControl.Dispose is not called),
            // otherwise primitives are displayed on other forms
            glControl1.AfterRender -= AfterRender_HoleLegend;
            glControl1.AfterRender -= AfterRender_TieLegend;
            glControl1.AfterRender -= AfterRender_SummaryBlock;
            glControl1.AfterRender -= AfterRender_RowCheck;
            glControl1.AfterRender -= AfterRender_HoleStateLegend;
            glControl1.AfterRender -= AfterRender_HoleFlagLegend;
            glControl1.AfterRender -= AfterRender_DisplayPolygon;
            glControl1.AfterRender -= AfterRender_DisplaySurface;
            glControl1.AfterRender -= AfterRender_DisplayEntity;

            // Preferences and UI settings are saved and this form stops observing before the
            // notification manager shuts down.
            SaveUserPreferences();

            AppUtils.LogInfo("End session");

            _UIPrefs.Save();
            NotificationMgr.UnRegisterObserver(this);

            _RockClassMgr.UpdateLibrary(); // Libraries reference ShotPlus, so declare prior to NotificationMgr.ShutDown();

            NotificationMgr.ShutDown();

            OpenGLTestConsole.Finish();

            // Delete any temp files
            try
            {
                // The temp layout file is deleted only if a name was set and the file exists. Any
                // exception from the deletion is swallowed, so closing still completes.
                if (_LayoutDefaultsRestore != "")
                {
                    if (File.Exists(_LayoutDefaultsRestore))
                    {
                        File.Delete(_LayoutDefaultsRestore);
                    }
                }
            }
            catch
            {
                // Do nothing as if the file can't be deleted, then there must be another copy of the program open
            }

        }

        private void mnuHelpContents_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the help address with the system's default handler.
            System.Diagnostics.Process.Start(helpAddress);
        }

        private void mnuHelpRevisions_ItemClick(object sender, ItemClickEventArgs e)
        {
            System.Diagnostics.Process.Start(releaseNotesAddress);
        }

        private void mnuHelpAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool LicensingUpdated;
            // When licensing changed, the project reference is dropped, other instances are closed
            // and this form is closed. The options and caption are then refreshed in either case.
            frmAbout.Execute(out LicensingUpdated, this);
            if (LicensingUpdated)
            {
                _Project = null;
                CloseOtherInstances();
                this.Close();
            }

            HideUnwantedOptions();
            SetFormCaption();
        }

        private void mnuHelpFeatures_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only a CheckSave result of exactly 0 stops the key manager from opening here.
            // frmMain_FormClosing also treats negative results as a stop.
            if (CheckSave(null) == 0)
            {
                return;
            }

            bool LicensingUpdated;
            frmProductKeyMgr.Execute(this, out LicensingUpdated);
            if (LicensingUpdated)
            {
                _Project = null;
                this.CloseOtherInstances();
                this.Close();
            }
        }

        private void ForceClose()
        {
            // Prompts repeatedly with the force-close confirmation until CheckSave returns
            // nonzero. The project is then dropped and the form closes.
            do { } while (CheckSave(StrResources.stForceConfirm) == 0);
            _Project = null;
            this.Close();
        }
    }
}
