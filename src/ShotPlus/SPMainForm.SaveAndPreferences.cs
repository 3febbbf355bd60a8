/*
 * Merges another project file into the open one, saves the current project, and writes and reads
 * the main form's user preferences. MergeFile loads a separate SPBlast and merges it into _Project
 * as one undo step. It then refreshes the views and hands hole lists taken before the merge to a
 * duplicate-relabel dialog. SaveFile copies view state into the project before writing it.
 * SaveUserPreferences and LoadUserPreferences use the same UserData keys, and BarByName maps
 * stored bar names back to live bars.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Text;
using System.Linq;
using Galmevo.Utils;
using Galmevo.EVLibrary;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Adapa.Utils.IO;
using Adapa.WinForms;
using DevExpress.XtraBars;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Forms;
using System.Reflection;
using System.Diagnostics;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm: XtraForm, IHasToolManager
    {        
        #region Private

        /// <summary>
        /// Reads fileName into a separate project first, so a load failure leaves _Project
        /// untouched.
        /// </summary>
        void MergeFile(string fileName) {
            AppUtils.LogInfo("Begin MergeFile() file name: " + fileName);
            AppUtils.LogSession("Begin MergeFile() file name: " + fileName);
            var project = new SPBlast(false);
            project.DataFileMgr.Filename = fileName;
            try {
                project.ReadFile(false, false);
            }
            catch (ReflectionTypeLoadException ex) {
                // Type-load failure: each loader message is collected, plus the fusion log for
                // file-not-found cases. The text is logged, a message box is shown and the method
                // returns before any merge.
                StringBuilder loaderMessages = new StringBuilder();
                foreach (Exception exLoader in ex.LoaderExceptions) {
                    loaderMessages.AppendLine(exLoader.Message);
                    FileNotFoundException exFileNotFound = exLoader as FileNotFoundException;
                    if (exFileNotFound != null) {
                        if (!string.IsNullOrEmpty(exFileNotFound.FusionLog)) {
                            loaderMessages.AppendLine("Fusion Log:");
                            loaderMessages.AppendLine(exFileNotFound.FusionLog);
                        }
                    }
                    loaderMessages.AppendLine();
                }
                AppUtils.LogError(loaderMessages.ToString());
                MessageBox.Show(StrResources.stLoaderExceptionErrorMergeFile);
                return;
            }
            // Hole lists are captured before Merge changes _Project.Nodes, so the relabel dialog
            // can tell existing holes from incoming ones.
            List<SPHole> holesCurrentProject = _Project.Nodes.OfType<SPHole>().ToList();
            List<SPHole> holesMergingProject = project.Nodes.OfType<SPHole>().ToList();
            // Wrapping Merge in a transaction lets a single undo reverse the whole merge.
            _Project.UndoManager.BeginTransaction(StrResources.stMergeFile);
            _Project.Merge(project);
            _Project.UndoManager.CommitTransaction();

            AppUtils.LogInfo($"Merged project Guid: {project.BlastHeader.Guid} Author: {project.FileHeader.Author} Title: {project.FileHeader.Title}");
            glControl1.ZoomAll();
            PopulateLayerCombo();
            PopulateHorizonCombo();
            _Project.RefreshViews(false);
            // The target radius spinner is reset from the default auto-connect distance, passed
            // through UnitsMgr.Convert with UnitType.Metric.
            spinTargetRadius.Value = (decimal)UnitsMgr.Convert(Galmevo.CommonDesign.BlastContext.Context.SPDefaultValues.AutoConnectDist, UnitType.Metric);
            // Views are refreshed again after this dialog returns, so its result is drawn.
            frmRelabelSpecificDuplicatesDlg.Execute(this, _Project, holesCurrentProject, holesMergingProject);
            _Project.RefreshViews(false);
        }

        void SaveFile() {
            AppUtils.LogInfo("Begin SaveFile() file name: " + _FileName);
            AppUtils.LogSession("Begin SaveFile() file name: " + _FileName);
            // Thumbnail, viewport and hole visibility are copied into the project before SaveFile,
            // so they are written with the file.
            _Project.DataFileMgr.Filename = _FileName;
            _LeftTopLegendOffset = 50;
            _Project.DataFileMgr.Thumbnail = glControl1.GetThumbnail();
            _Project.UIDefaults.MainWindowState = glControl1.Viewport;
            _Project.UIDefaults.HoleVisibility = _Project.HoleVisibilityMgr;
            // The finally block restores the cursor even if the save throws. In that case IsDirty
            // stays set and the status, enable-state and analytics steps are skipped.
            Cursor.Current = Cursors.WaitCursor;
            try {
                _Project.SaveFile();
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
            _Project.IsDirty = false;
            SetModified();
            SetStatus(StrResources.stFileSaved);
            UpdateEnableState();
            AppUtils.LogInfo("End SaveFile() file name: " + _FileName);
            AppUtils.LogSession("End SaveFile() file name: " + _FileName);

            //Track using analytics
            SHOTPlus.Services.AnalyticsService.Instance.TrackEvent("FileSaved", GetFileInfoForAnalytics(_FileName), null);
        }

        void SaveUserPreferences() {
            // The active tool is reset to the default before preferences are stored.
            _ToolManager.CurrentTool = _ToolManager.DefaultTool;
            AppUtils.LogSession("Begin SaveUserPreferences()");
            AppUtils.UserData.SetValue("Files/LastFilePath", _LastFilePath);
            // The log level is stored only without a debugger, because LoadUserPreferences forces
            // Debug under one and that level must not be persisted.
            if (!Debugger.IsAttached) {
                AppUtils.UserData.SetValue("LogLevel", LogFile.Instance.DiagnosticLevel);
            }
            SaveBarLayout();
            // The array is sized to the menu's slot count and filled in reverse. Load replays
            // entries in order through AddToMostRecentFiles, so _MRUFiles[0] is added last.
            // Example: 4 slots and _MRUFiles [a,b] give [null,null,b,a].
            string[] mru = new string[mnuFileRecentFiles.Strings.Count];
            for (int i = 0; i < _MRUFiles.Count; i++) {
                mru[mnuFileRecentFiles.Strings.Count - 1 - i] = _MRUFiles[i];                
            }
            AppUtils.UserData.SetValue("Files/MainFileMRU", mru);

            AppUtils.UserData.SetValue("General/EditValueChangedFiringDelay", DevExpress.XtraEditors.Repository.RepositoryItem.EditValueChangedFiringDelay);

            // The bar visibility dictionary is flattened into two parallel arrays that share index
            // order, which LoadUserPreferences relies on.
            string[] names = new string[_BarVisibility.Count];
            bool[] visibility = new bool[_BarVisibility.Count];
            int j = 0;
            foreach (KeyValuePair<Bar, bool> kvp in _BarVisibility) {
                names[j] = kvp.Key.BarName;
                visibility[j] = kvp.Value;
                j++;
            }
            AppUtils.UserData.SetValue("BarVisibility/Names", names);
            AppUtils.UserData.SetValue("BarVisibility/Visible", visibility);

            AppUtils.UserData.SetValue("ucFilterAndSearch/Layout", ucFilterAndSearch1.GetLayoutString());
            AppUtils.UserData.SetValue("ucViewCustomData/Layout", ucViewCustomData2.GetLayoutString());

            // Writes out every value set above.
            AppUtils.SavePreferences();
        }        

        /// <summary>
        /// With afterEdit true, the one-time startup items are skipped: last path, skin, log level
        /// and MRU list. The delay, bar visibility and layouts are reapplied.
        /// </summary>
        void LoadUserPreferences(bool afterEdit) {
            AppUtils.LogInfo("Begin LoadUserPreferences(" + afterEdit.ToString() + ")");

            if (!afterEdit) {
                _LastFilePath = AppUtils.UserData.asString("Files/LastFilePath", "");

                //Set a style for consistency
                DevExpress.LookAndFeel.UserLookAndFeel.Default.Style = this.defaultLookAndFeel1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = this.defaultLookAndFeel1.LookAndFeel.SkinName = "Office 2016 Colorful";

                if (Debugger.IsAttached) {
                    LogFile.Instance.DiagnosticLevel = LogLevel.Debug;
                }
                else {
                    LogFile.Instance.DiagnosticLevel = (LogLevel)AppUtils.UserData.asEnum("LogLevel", typeof(LogLevel), LogLevel.Info);
                }
                var mru = AppUtils.UserData.asStringArray("Files/MainFileMRU");
                // Null entries (empty MRU slots) and files that no longer exist are dropped.
                foreach (var fileName in mru) {
                    if (fileName != null && File.Exists(fileName)) {
                        AddToMostRecentFiles(fileName);
                    }
                }
            }

            // The current delay is the default, so a missing key leaves it unchanged.
            DevExpress.XtraEditors.Repository.RepositoryItem.EditValueChangedFiringDelay = AppUtils.UserData.asInteger("General/EditValueChangedFiringDelay", DevExpress.XtraEditors.Repository.RepositoryItem.EditValueChangedFiringDelay);

            string[] barNames = AppUtils.UserData.asStringArray("BarVisibility/Names");
            bool[] barVisibility = (bool[])AppUtils.UserData.asObject("BarVisibility/Visible", typeof(bool[]));
            // Every bar starts visible, and saved entries then override bars found by name. Names
            // with no matching bar are ignored, and bars absent from the saved list stay visible.
            _BarVisibility.Clear();
            foreach (DevExpress.XtraBars.Bar b in barManager1.Bars) {
                _BarVisibility.Add(b, true);
            }
            if (barNames.Length > 0) {
                for (int i = 0; i < barNames.Length; i++) {
                    Bar b = BarByName(barNames[i]);
                    if (b != null && _BarVisibility.ContainsKey(b)) {
                        _BarVisibility[b] = barVisibility[i];
                    }
                }
            }
            else { //First time run
                // Only when nothing was saved: the EBS tools bar is hidden in pyrotechnics-only
                // mode.
                _BarVisibility[barEBSTools] = !SPFeatures.PyrotechnicsOnly;
            }

            ucFilterAndSearch1.SetLayoutString(AppUtils.UserData.asString("ucFilterAndSearch/Layout", ""));
            ucViewCustomData2.SetLayoutString(AppUtils.UserData.asString("ucViewCustomData/Layout", ""));
        }

        /// <summary>
        /// Matches case-insensitively by lowercasing both names. It returns the first match, or
        /// null when none matches.
        /// </summary>
        Bar BarByName(string name) {
            foreach (DevExpress.XtraBars.Bar b in barManager1.Bars.Cast<DevExpress.XtraBars.Bar>()) {
                if (b.BarName.ToLower().Equals(name.ToLower()))
                    return b;
            }
            return null;
        }

        #endregion
    }
}
