/*
 * Runs the main window's Help, File, View and several Tools menu commands: layout reset, log-file
 * access, update and licence checks, project open, save, merge and template export, printing,
 * reports, OpenGL diagnostics and duplicate-hole detection. The file commands share form state in
 * _FileName, _LastFilePath, _MRUFiles and _Project. Open and save dialogs start in the folder of
 * the current file, or of the last path used when there is none. DoFileSave hands over to
 * DoFileSaveAs whenever no ".spf" name is set. A licence timer periodically calls
 * CheckLicenceNotRevoked, which on failure offers a save, releases the project, asks other
 * same-named processes to close and closes this form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;

using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;


using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

using DevExpress.XtraEditors;

using DevExpress.XtraPrinting;






using Adapa.Utils;
using Adapa.Utils.IO;
using Adapa.WinForms;

using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Forms;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Cosmos;
using Galmevo.SPCommon.Forms;


using System.Runtime.InteropServices;
using Galmevo.Utils.Forms;
using System.Web.Services.Description;
using System.Text.RegularExpressions;
using Galmevo.Utils;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        /// <summary>
        /// Asks every other copy of this program to shut down. It matches processes by the current
        /// process name and skips the one whose main window is this form's handle. PostMessage
        /// queues WMAPP_FORCECLOSE without waiting, so this method returns before the other copies
        /// have reacted.
        /// </summary>
        private void CloseOtherInstances()
        {
            var instanceName = Process.GetCurrentProcess().ProcessName;
            var sameNameProcesses = Process.GetProcessesByName(instanceName);
            var mainWindowHandles = sameNameProcesses
                .Where(x => x.MainWindowHandle != Handle)
                .Select(x => x.MainWindowHandle)
                .ToList();
            foreach (var handle in mainWindowHandles)
            {
                PostMessage(handle, WMAPP_FORCECLOSE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void mnuHelpRestoreLayout_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The order matters: the default toolbar layout is restored from
            // _LayoutDefaultsRestore first, then saved form positions are cleared, and only then
            // are menu states recomputed against the reset layout.
            barManager1.RestoreLayoutFromXml(_LayoutDefaultsRestore);
            UserInterfacePrefsMgr.ClearFormPositions();
            UpdateEnableState();
        }

        private void mnuHelpCheckTranslation_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmTranslationCheck.Execute(this);
        }

        private void mnuHelpSessionLog_ItemClick(object sender, ItemClickEventArgs e)
        {
            LogFile.Instance.OpenSessionFile();
        }

        private void mnuHelpOpenGLConsole_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenGLTestConsole.Connect(glControl1);
            OpenGLTestConsole.Show();
        }

        private void mnuHelpCheckForUpdates_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The updater starts only when CheckSave returns a positive result, so any save prompt
            // is settled before the update runs.
            if (CheckSave(StrResources.stWishToSaveBeforeCheckingUpdates) > 0)
            {
                Adapa.WinForms.AppUtils.LogDebug("End CheckSave()");
                try
                {
                    // The proxy port is made non-negative before the cast to uint?, so -8080
                    // becomes 8080, while a null port stays null and passes through unchanged.
                    Program.GetProxySettingsForUpdater(out string updateaddress, out int? updatePort, out string updateDomain, out string updateUsername);
                    bool hideCancelButton = false;
                    bool checkOnly = false;
                    Fis.Updater.UpdateHelper.RunUpdater(hideCancelButton, checkOnly, updateaddress, updatePort == null ? null : (uint?)Math.Abs(updatePort.Value), updateDomain, updateUsername, null);
                }
                catch { }
            }
        }

        private void mnuHelpRequestBlastiqLicence_ItemClick(object sender, ItemClickEventArgs e)
        {

            // Only a successful request switches off the legacy product key and verifies the new
            // licence. The expiry check then runs only for an Authorised result and receives the
            // verification message.
            if (CosmosLicenceMgr.RequestLicence())
            {
                CosmosLicenceMgr.UsingLegacyProductKey = false;
                CosmosLicenceResult result = CosmosLicenceMgr.VerifyLicence();
                if (result.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.Authorised)
                {
                    CheckLicenceExpiry(result.Message);
                }
            } 

            // These calls run whether or not the request succeeded, so the visible options and the
            // caption always follow the licence state as it is now.
            HideUnwantedOptions();
            SetFormCaption();

        }

        /// <summary>
        /// Warns about an approaching expiry by comparing whole UTC dates, so the time of day has
        /// no effect. For example, licence and site both 5 days away differ by 0, giving a plain
        /// notice and setting the flag. A licence 5 days away with a site licence 60 days away
        /// shows resultMessage with a Renew button instead. A licence 20 days away with a site
        /// licence 10 days away gives the site notice. With 20 and 40 days nothing is shown.
        /// </summary>
        private void CheckLicenceExpiry(string resultMessage)
        {
            var lic = CosmosLicenceMgr.GetCurrentLicence();

            double? siteLicenceExpiresInDays = (lic.LicenseDetails.SiteLicenseExpiryDate.Date - DateTime.UtcNow.Date).TotalDays;
            double? totalExpiresInDays = (lic.LicenseDetails.ExpiryDate.Date - DateTime.UtcNow.Date).TotalDays;

            if (totalExpiresInDays < 7)
            {
                // The Value reads cannot fail, because both nullables were just assigned from
                // non-null TimeSpan results.
                if (Math.Abs(siteLicenceExpiresInDays.Value - totalExpiresInDays.Value) < 1)
                {
                     XtraMessageBox.Show(string.Format(StrResources.stBlastIqLicenceSoonExpire, siteLicenceExpiresInDays), StrResources.stBlastIQAppExpiry, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    CosmosLicenceMgr.Instance.HasWarnedLicenceExpiry = true;
                    return;
                }
                // Renew returns 1, and only that choice calls RenewLicence. On this path
                // HasWarnedLicenceExpiry is left unchanged.
                int result = Adapa.WinForms.MessageBoxEnh.Show(resultMessage, StrResources.stBlastIQAppExpiry, true, null, MessageBoxIcon.Information,
                                                            new Adapa.WinForms.MessageBoxEnhButton(StrResources.stRenew, 1));
                if (result == 1)
                {
                    bool resultBoo;
                    CosmosLicenceMgr.RenewLicence(null, true, out resultBoo);
                }

            }
            else if (siteLicenceExpiresInDays < 30)
            {
                XtraMessageBox.Show(string.Format(StrResources.stBlastIqLicenceSoonExpire, siteLicenceExpiresInDays), StrResources.stBlastIQAppExpiry, MessageBoxButtons.OK, MessageBoxIcon.Information);
                CosmosLicenceMgr.Instance.HasWarnedLicenceExpiry = true;
            }

        }

        private void mnuHelpActivation_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The product IDs the status dialog searches for come from the compile configuration
            // and then from the "Variant" app setting. A missing or empty setting becomes
            // "SP6STD", and every variant other than "SP6PRM" takes the final branch.
            using (frmProtectionDlg dlgAboutBox = new frmProtectionDlg())
            {
                if (AppUtils.AppCompileConfiguration == AppUtils.CompileConfiguration.PD)
                {
                    dlgAboutBox.ProductID = "SPIPROB";
                    dlgAboutBox.SearchIDs = new string[] { "SPIPROB" };
                    dlgAboutBox.TrialProductID = "";
                }
                else
                {
                    string variant = ConfigurationManager.AppSettings["Variant"];
                    if (string.IsNullOrEmpty(variant))
                    {
                        variant = "SP6STD";
                    }

                    if (variant == "SP6PRM")
                    {
                        dlgAboutBox.ProductID = "SP6PRM";
                        dlgAboutBox.SearchIDs = new string[] { "SP6PRM" };
                        dlgAboutBox.TrialProductID = "";
                    }
                    else
                    {
                        dlgAboutBox.ProductID = "SP5STD";
                        dlgAboutBox.SearchIDs = new string[] { "SP6PRM", "SP6STD" };
                        dlgAboutBox.TrialProductID = "";
                    }
                }
                // Once the status display returns, the dialog's RequestBlastIqLicence flag decides
                // whether a new licence request follows.
                dlgAboutBox.ShowStatus();

                // test for forced renew from status dialog
                if (dlgAboutBox.RequestBlastIqLicence)
                {
                    // show request licence dialog
                    if (CosmosLicenceMgr.RequestLicence())
                    {
                        // Unlike the Help menu request, no verification or expiry check follows a
                        // successful request here.
                        CosmosLicenceMgr.UsingLegacyProductKey = false;
                    }
                }
            }
        }

        void mnuHelpLogfileOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            LogFile.Instance.OpenFile();
        }

        void mnuHelpLogfile_Popup(object sender, EventArgs e)
        {
            // Runs as the submenu opens, so the tick always matches the current diagnostic level.
            mnuHelpLogfileDebug.Checked = LogFile.Instance.DiagnosticLevel == LogLevel.Debug;
        }

        void mnuHelpLogfileFind_ItemClick(object sender, ItemClickEventArgs e)
        {
            LogFile.Instance.OpenFolder();
        }

        private void mnuHelpLogfileDebug_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Toggles between Debug and Verbose. Any level other than Debug, not only Verbose,
            // switches to Debug.
            if (LogFile.Instance.DiagnosticLevel == LogLevel.Debug)
                LogFile.Instance.DiagnosticLevel = LogLevel.Verbose;
            else
                LogFile.Instance.DiagnosticLevel = LogLevel.Debug;
        }

        private void mnuHelpTestException_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Raises an exception on purpose from a menu click, so it reaches whatever handles
            // exceptions thrown by UI events.
            throw new Exception("Test exception");
        }

        private void mnuHelpFindMissingObjects_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Does nothing when the view is empty or no project is loaded.
            if (glControl1.ViewObjects.Count == 0)
                return;

            if (_Project == null)
                return;

            if (!glControl1.DataExceedance)    // return immediately if no holes are outside data fence
            {
                return;
            }

            // The undo state, modified flag and controls are refreshed only when the dialog
            // reports that it changed the project.
            if (frmProcessIsolatedData.Execute(this, glControl1, _Project))
            {
                UndoStateChanged();
                SetModified();

                // Update controls
                UpdateEnableState();
            }
        }

        #region Respond to licence check tiemr
        private void timerLicenceRevocation_Tick(object sender, EventArgs e)
        {
            // The timer can tick more often than the check interval. A check runs only once more
            // than Licence_Check_Interval_Mins minutes have passed since
            // _LastLicenceRevocationCheck.
            if (DateTime.Now.Subtract(_LastLicenceRevocationCheck).TotalMinutes > Licence_Check_Interval_Mins)
            {
                CheckLicenceNotRevoked();
            }

        }

        /// <summary>
        /// Checks that the licence has not been revoked on licence server.
        /// </summary>
        private void CheckLicenceNotRevoked()
        {
            // Stopping the timer keeps ticks from re-entering while dialogs from this check are
            // open. The finally block restarts it on every path, including the shutdown path.
            timerLicenceRevocation.Stop();
            try
            {
                // The time is recorded before checking, so a failed or interrupted check still
                // waits a full interval before the next one.
                _LastLicenceRevocationCheck = DateTime.Now;

                // Non-legacy licences are checked by user accreditation, and a pass returns at
                // once. Legacy product keys are verified with the server. After a failure, the
                // user can choose Relicence (1) or Close (2), and only a successful relicence
                // returns. Any other outcome deletes the licence file. Both failure paths then
                // fall through to the shutdown steps below.
                if (!CosmosLicenceMgr.UsingLegacyProductKey)
                {
                    if (BDInterrogate.Interrogate(true) == true)
                    {
                        return;
                    }
                    else
                    {
                        XtraMessageBox.Show(StrResources.stFailedUserAccreditation);
                    }
                }
                else
                {
                    if (CosmosLicenceMgr.Instance.VerifyLicenceWithServer())
                        return;


                    int result = Adapa.WinForms.MessageBoxEnh.Show(
                                    string.Format(StrResources.stActivationRevoked, SPFeatures.AppDisplayName),
                                    StrResources.stBlastIQAppLicensing, null, MessageBoxIcon.Question,
                                    new MessageBoxEnhButton(StrResources.stRelicence, 1, StrResources.stRelicenceHint, true, false),
                                    new MessageBoxEnhButton(StrResources.stClose, 2, StrResources.stLicenceCloseHint, false, true));

                    if (result == 1 && CosmosLicenceMgr.RequestLicence())
                    {
                        return;
                    }

                    // remove licence file and reset licence status in application.
                    bool removed;
                    CosmosLicenceMgr.DeleteLicenceFile(out removed);
                }

                // Unsaved changes get one Yes/No chance to be saved before the project is
                // released.
                if (_Project != null && _Project.IsDirty)
                {
                    if (XtraMessageBox.Show(this, StrResources.stWishToSave, StrResources.stConfirmation,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        DoFileSave();
                    }
                }


                // The project is released first, then the other copies are asked to close, and
                // finally this form closes.
                ReleaseProject();

                // Kill off other running instances of the SP application
                CloseOtherInstances();

                Close();
            }
            finally
            {
                timerLicenceRevocation.Start();
            }
        }
        #endregion

        private void mnuFileExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        // -- Enable/disable items on menus prior to popup ----------------------------------
        private void mnuFile_Popup(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        // -- Enable/disable items on menus prior to popup ----------------------------------
        private void mnuWindow_Popup(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        /// <summary>
        /// Handle the File -> New page requests.
        /// </summary>
        private void mnuFileNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (BDInterrogate.Interrogate(true) == false)
            {
                XtraMessageBox.Show(StrResources.stFailedUserAccreditation);
                Close();
            }

            // The same handler serves both New commands, and the clicked item decides whether
            // NewFile starts from a template.
            if (CloseFile())
            {
                //Is this a template from new button click event or is from template button event?
                NewFile(true, e.Item == mnuFileNewFromTemplate);
            }
        }


        private void mnuFileOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CheckSave() > 0)
            {
                if (BDInterrogate.Interrogate(true) == false)
                {
                    XtraMessageBox.Show(StrResources.stFailedUserAccreditation);
                    Close();
                }

                using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
                {
                    openFileDialog1.DefaultExt = "spf";
                    openFileDialog1.Filter = StrResources.stShotplusfilter;
                    openFileDialog1.FilterIndex = 0;
                    // With no current file, the dialog opens in the folder of _LastFilePath, if
                    // there is one. Otherwise it opens in the current file's folder.
                    if (_FileName == "")
                    {
                        if (!string.IsNullOrEmpty(_LastFilePath))
                        {
                            openFileDialog1.InitialDirectory = Path.GetDirectoryName(_LastFilePath);
                        }
                    }
                    else
                    {
                        openFileDialog1.InitialDirectory = Path.GetDirectoryName(_FileName);
                    }

                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // _FileName must be set before OpenFile, which opens whatever path it
                        // holds.
                        _FileName = openFileDialog1.FileName;
                        OpenFile();
                    }
                }
            }
        }

        private void mnuFileSave_ItemClick(object sender, ItemClickEventArgs e)
        {

            DoFileSave();
        }

        private void mnuFileSaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            DoFileSaveAs();
        }



        /// <summary>
        /// Returns false when pending edits cannot be finished or the dialog is cancelled. It
        /// returns true after a confirmed save, and the return value lets DoFileSave report the
        /// same outcome.
        /// </summary>
        private bool DoFileSaveAs()
        {
            if (FinishAllEdits())
            {
                using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
                {

                    saveFileDialog1.Title = StrResources.stSP5SaveCaption;
                    saveFileDialog1.Filter = StrResources.stShotplusSaveFilter;
                    saveFileDialog1.DefaultExt = "spf";
                    saveFileDialog1.AddExtension = true;
                    saveFileDialog1.FilterIndex = 0;
                    // Suggests the current file's name. When DoFileSave has just swapped a wrong
                    // extension, that name is already the ".spf" form.
                    saveFileDialog1.FileName = Path.GetFileName(_FileName);

                    if (_FileName == "")
                    {
                        if (!string.IsNullOrEmpty(_LastFilePath))
                        {
                            saveFileDialog1.InitialDirectory = Path.GetDirectoryName(_LastFilePath);
                        }
                    }
                    else
                    {
                        saveFileDialog1.InitialDirectory = Path.GetDirectoryName(_FileName);
                    }

                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // Whatever extension the user types is replaced, so "plan.txt" is saved as
                        // "plan.spf".
                        _FileName = Path.ChangeExtension(saveFileDialog1.FileName, ".spf");
                        AddToMostRecentFiles(_FileName);

                        // Keeps the name as typed in the dialog. Open, merge and save dialogs use
                        // only its folder.
                        _LastFilePath = Path.GetFullPath(saveFileDialog1.FileName);

                        if (_FileName != "")
                        {
                            SaveFile();
                        }

                        SetFormCaption();

                        SetModified();

                        // Every completed save, by either path, is followed by a licence-renewal
                        // check using WARNING_DAYS.
                        CosmosLicenceMgr.CheckForRenewLicence(this, CosmosLicenceMgr.WARNING_DAYS);
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;

        }

        private bool DoFileSave()
        {
            if (FinishAllEdits())
            {
                // The extension test ignores case, so "job.SPF" is saved in place. "job.csv" is
                // renamed to "job.spf" and the Save As dialog opens with that name suggested.
                if (_FileName == "" || Path.GetExtension(_FileName).ToLower() != ".spf")
                {
                    if (Path.GetExtension(_FileName).ToLower() != ".spf") _FileName = Path.ChangeExtension(_FileName, ".spf");
                    return DoFileSaveAs();
                }
                else
                {
                    SaveFile();

                    CosmosLicenceMgr.CheckForRenewLicence(this, CosmosLicenceMgr.WARNING_DAYS);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handle the recent files menu buttons from File -> Recent Files
        /// </summary>
        private void mnuFileRecentFiles_ListItemClick(object sender, ListItemClickEventArgs e)
        {
            // Ignores clicks whose index falls outside the list.
            if (e.Index < 0 || e.Index >= _MRUFiles.Count)
                return;

            string selectedFile = _MRUFiles[e.Index];

            // The selected entry opens only when CheckSave returns a positive result.
            if (CheckSave() > 0)
            {
                _FileName = selectedFile;
                OpenFile();
            }
        }

        // Remove any non-existing mru files
        // this is performed when the list is redisplayed so that
        //    items are deleted but result is not seen until list is
        //    displayed again
        void mnuFileRecentFiles_GetItemData(object sender, EventArgs e)
        {
            // Walks backwards so each RemoveAt leaves the unvisited indices unchanged. Removing
            // from the menu strings and from _MRUFiles at the same index keeps the two lists
            // aligned, and the recent-files click handler depends on that alignment.
            for (int f = _MRUFiles.Count - 1; f >= 0; f--)
            {
                if (!File.Exists(_MRUFiles[f]))
                {
                    mnuFileRecentFiles.Strings.RemoveAt(f);
                    _MRUFiles.RemoveAt(f);
                }
            }
        }

        #region Event handlers

        void mnuFileMerge_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;

            // Merging needs a loaded project, and its dialog uses the save filter rather than the
            // open filter.
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.DefaultExt = "spf";
                openFileDialog1.Filter = StrResources.stShotplusSaveFilter;
                openFileDialog1.FilterIndex = 0;
                if (_FileName == "")
                {
                    if (!string.IsNullOrEmpty(_LastFilePath))
                    {
                        openFileDialog1.InitialDirectory = Path.GetDirectoryName(_LastFilePath);
                    }
                }
                else
                {
                    openFileDialog1.InitialDirectory = Path.GetDirectoryName(_FileName);
                }

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    MergeFile(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Copies the header fields to locals and passes them to the editor by ref, so cancelling
        /// leaves the project unchanged.
        /// </summary>
        void mnuFileSaveAsTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;

            string title = _Project.FileHeader.Title;
            string desc = _Project.FileHeader.Description;
            string author = _Project.FileHeader.Author;
            string Mine = _Project.BlastHeader.Mine;
            string site = _Project.BlastHeader.Location;
            string comment = _Project.BlastHeader.Comment;
            string customer = _Project.BlastHeader.Customer;
            if (!frmEditProjectHeader.Execute(this, ref title, ref desc, ref author, ref Mine, ref site, ref customer, ref comment, out _, true, true))
                return;

            //Put file header stuff into main project file
            _Project.FileHeader.Title = title;
            // The edited header stays on the project even if the later overwrite prompt is
            // declined.
            _Project.FileHeader.Author = author;
            _Project.FileHeader.Description = desc;
            _Project.BlastHeader.Customer = customer;
            _Project.BlastHeader.Mine = Mine;
            _Project.BlastHeader.Location = site;
            _Project.BlastHeader.Comment = comment;

            // The template name is the edited title run through MakeSafeFilename, plus
            // SPTemplateMgr.FILE_EXT, placed in the "Templates" app-data subfolder.
            string path = Path.Combine(AppUtils.GetAppDataSubfolder("Templates"), title.MakeSafeFilename(' ') + SPTemplateMgr.FILE_EXT);
            if (File.Exists(path))
            {
                // An existing template is overwritten only when the user answers Yes.
                if (XtraMessageBox.Show(string.Format(StrResources.stFileAlreadyExists, path), StrResources.stConfirmation, MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
            }
            _Project.SaveTemplate(path);
            AppUtils.LogSession("Saved as template " + path);
        }

        #endregion Event handlers

        private void mnuFileClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            CloseFile();
        }

        #region Print preview

        private void mnuFilePrintView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (BDInterrogate.Interrogate(true) == false)
            {
                XtraMessageBox.Show(StrResources.stFailedUserAccreditation);
                Close();
            }

            // Tool 1 uses the scaled plan printout. Any other choice clicks mnuPrintMgrTool
            // instead.
            int whichTool;
            // Pick print tools
            if (!frmPickPrintTool.Execute(this, out whichTool))
                return;

            if (whichTool == 1)
            {
                // The page orientation is read from user data before the dialog, with landscape as
                // the default, and written back afterwards, so the choice carries over to the next
                // print.
                printingSystem1.PageSettings.Landscape = AppUtils.UserData.asBool("PrintPlanLandscape", true);

                // This class manages the process of creating print documents and handles the paint notification event.
                _BlastPrintManager = new BlastPrintManager(printingSystem1, _Project, glControl1, new AfterBrickPaint(AfterPrintRender), StrResources.stPrintPlanTitle);
                frmScalePrintingDlg.Execute(this, _BlastPrintManager);

                AppUtils.UserData.SetValue("PrintPlanLandscape", printingSystem1.PageSettings.Landscape);
            }
            else
            {
                // Invoke old print tools
                mnuPrintMgrTool.PerformClick();
            }
        }



        #endregion Print preview

        private void mnuViewLayerManager_ItemClick(object sender, ItemClickEventArgs e)
        {
            dockLayerManager.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
            // A floating panel is also brought fully on screen. Docked panels only need to be made
            // visible.
            if (dockLayerManager.Dock == DockingStyle.Float)
                dockLayerManager.MakeFullyVisible();
        }

        private void mnuViewVisibilityManager_ItemClick(object sender, ItemClickEventArgs e)
        {
            dockViewDataMgr.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
        }
        private void mnuViewFilterAndSearch_ItemClick(object sender, ItemClickEventArgs e)
        {
            dockFilterAndSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
        }

        private void mnuViewWindowManager_ItemClick(object sender, ItemClickEventArgs e)
        {
            dockWindowManager.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
        }

        #region Respond to notification
        private void barButtonNotification_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Shows the stored caption and message of the last notification again.
            ShowNotification(_LastTaskbarNotifierCaption, _LastTaskbarNotifierMessage, null);
        }



        private void timerNotificationMsg_Tick(object sender, EventArgs e)
        {
            // Disables the replay button and stops this timer once the Seconds component of the
            // time since the last notification passes 20.
            if (DateTime.Now.Subtract(_LastTaskbarNotifierTime).Seconds > 20)
            {
                timerNotificationMsg.Enabled = false;
                barButtonNotification.Enabled = false;
            }
        }

        #endregion // Respond to notification

        // -- Loading rules
        private void mnuLoadingRules_ItemClick(object sender, ItemClickEventArgs e)
        {
            if ((_Project != null))
            {
                // The dialog edits the project's loading rules through its undo manager. Views are
                // refreshed and the project marked modified only when it returns true.
                if (Galmevo.CommonDesign.Forms.frmEditOldLoadingRules.Execute(this, _Project.LoadingRules, _Project.UndoManager, false, 0d, 0d, 0d))
                {
                    _Project.RefreshViews(false);
                    SetModified();
                }
            }
        }

        #region Respond to print paint

        int _BlockNum = 0;
        int _CurrentBlock = 0; // current block to paint
        int _CurrentSegment = 0;
        int _SequencePrintingStartSegment = 0;
        private int _LastBlockPaint = -1; // for quick detection in paint routine

        private void printingSystem1_StartPrint(object sender, PrintDocumentEventArgs e)
        {
            // PrinterSettings.Copies is a short, so _PrintCopies is narrowed before being applied
            // to each print job.
            e.PrintDocument.PrinterSettings.Copies = (short)_PrintCopies;
        }

        #endregion            

        #region  ISPaelette

        private void mnuTieTool_ItemClick(object sender, ItemClickEventArgs e)
        {
            dockISPalette.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
        }

        #endregion

        private void mnuPrintReports_ItemClick(object sender, ItemClickEventArgs e)
        {
            if ((_Project == null))
                return;

            if (BDInterrogate.Interrogate(true) == false)
            {
                XtraMessageBox.Show(StrResources.stFailedUserAccreditation);
                Close();
            }

            // The screen image goes to a temporary .jpg path. If writing it fails, the path
            // becomes empty, so the report runs without an image and the delete below has no file
            // to remove.
            string bmpFile = Path.ChangeExtension(Path.GetTempFileName(), "jpg");
            try
            {
                SaveScreenBitmapToFile(bmpFile);
                AppUtils.LogDebug("Saving screen bitmap: " + bmpFile);
            }
            catch (Exception ex)
            {
                AppUtils.LogError("Error saving screen bitmap: " + ex.Message);
                bmpFile = "";
            }

            try
            {
                _Project.MainWindowBitmapFilename = bmpFile;

                // The volume calculation is redone only when it is marked invalid, with a busy
                // cursor shown while it runs.
                if (_Project.VolumeCalc.Invalid)
                {
                    using (new Hourglass())  // Show hour-glass cursor on main window during long drilling times.
                    {
                        _Project.VolumeCalc.ForceCalculationIfRequired();
                    }
                }

                // Create and display the new report data.
                frmSelectReportDlg.Execute(this, _Project);
            }
            finally
            {
                // Runs even when the report throws, so the temporary image does not outlive the
                // report dialog.
                SafeDelete(bmpFile);
            }
        }
        private void mnuCalculationsBlis_Popup(object sender, EventArgs e)
        {
            // The logoff item is switched on each time this menu opens.
            mnuToolsBlisLogoff.Enabled = true;
        }

        // Send the opengl version details to the log file
        private void OutputOpenGLDetails()
        {
            string[] extensions;

            // Writes the GL version, the parsed major and minor numbers, the extension list and
            // the buffer depths to the session log. Any exception leaves a single failure line
            // instead.
            try
            {
                string version = OpenTK.Graphics.OpenGL.GL.GetString(OpenTK.Graphics.OpenGL.StringName.Version);
                AppUtils.LogSession("OpenGL version " + version);

                // parse major/minor version
                Regex regEx = new Regex(@"(\d+)\.(\d+)\.*(\d*)");
                // For a version string such as "3.3.0 build 27", group 1 is "3" and group 2 is
                // "3". These are stored in machine data under "OpenGL" as MajorVersion and
                // MinorVersion.
                Match match = regEx.Match(version);

                if (!match.Success || match.Groups.Count < 3)
                {
                    AppUtils.LogSession("Failed to parse OpenGL version");
                }
                else
                {
                    int major = Convert.ToInt32(match.Groups[1].Value);
                    int minor = Convert.ToInt32(match.Groups[2].Value);
                    AppUtils.MachineData.NavigatePath("OpenGL").SetInteger("MajorVersion", major);
                    AppUtils.MachineData.NavigatePath("OpenGL").SetInteger("MinorVersion", minor);
                    AppUtils.LogSession("Parsed OpenGL version " + major.ToString() + "." + minor.ToString());
                }

                string szExtensions = OpenTK.Graphics.OpenGL.GL.GetString(OpenTK.Graphics.OpenGL.StringName.Extensions);
                // Extensions arrive as one space-separated string, and each one is logged on its
                // own indented line.
                extensions = szExtensions.Split(" ".ToCharArray());
                AppUtils.LogSession("OpenGL extensions:");
                foreach (string szExt in extensions)
                {
                    AppUtils.LogSession("    " + szExt);
                }
                AppUtils.LogSession(string.Format("{0:d} bits per pixel, {1:d} depth bits, {2:d} stencil buffer bits",
                                                  glControl1.Context.GraphicsMode.ColorFormat.BitsPerPixel,
                                                  glControl1.Context.GraphicsMode.Depth,
                                                  glControl1.Context.GraphicsMode.Stencil));
            }
            catch (Exception)
            {
                AppUtils.LogSession("Failed to find OpenGL extensions");
            }
        }

        /// <summary>
        /// Collects every BaseHole node and sorts the holes by ID. It then compares each hole with
        /// its neighbour, trimmed and ignoring case, so "A1" and " a1" match. Each repeat after the
        /// first adds one entry, so three equal IDs give two entries. Only neighbours are compared,
        /// which relies on BaseHoleIDComparisonEx placing equal IDs side by side. Two null IDs also
        /// count as equal. Results stay in _Sorted and _Duplicates for later use.
        /// </summary>
        bool CheckForDuplicateIDs()
        {
            // Used to sort holes to identify duplicates.
            _Sorted = new List<BaseHole>();
            _Duplicates = new List<Galmevo.SPCommon.Forms.DuplicateItem>();

            foreach (var node in _Project.Nodes)
                if (node is BaseHole)
                    _Sorted.Add(node as BaseHole);

            _Sorted.Sort(BaseHole.BaseHoleIDComparisonEx);

            for (int n = 1; n < _Sorted.Count; n++)
            {
                if (string.Equals(_Sorted[n - 1].HoleID?.Trim(), _Sorted[n].HoleID?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    _Duplicates.Add(new Galmevo.SPCommon.Forms.DuplicateItem(_Sorted[n]));
                }
            }

            return (_Duplicates.Count > 0);
        }

        // Called after frame rendering to show hole view options legend.
        private void AfterRender_HoleLegend(EVOpenGLControl glControl)
        {
            // The legend is drawn only when a project is loaded and design values are visible.
            // _LeftTopLegendOffset is passed by ref, so each legend drawn in the same frame is
            // placed after the one before it.
            if ((_Project != null) && _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignValues))
            {
                SPHoleViewObj.DrawHoleLegend(_Project, glControl1, ref _LeftTopLegendOffset);
            }
        }

        // Called after frame rendering to show hole view state options legend.
        private void AfterRender_HoleStateLegend(EVOpenGLControl glControl)
        {
            // Draws the runtime-state legend under the same conditions and moves the shared offset
            // on, so this legend and the design-value legend do not overlap.
            if ((_Project != null) && _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleRuntimeState))
            {
                SPHoleViewObj.DrawHoleStateLegend(_Project, glControl1, ref _LeftTopLegendOffset);
            }
        }
    }

}
