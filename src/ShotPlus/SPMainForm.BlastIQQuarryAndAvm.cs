/*
 * Menu and event handlers on the main form that connect the open blast project to BlastIQ and its
 * AVM vibration services, plus viewport, docking, view and tool menu handlers. Most BlastIQ
 * handlers share one pattern: SPBlisInterfaceMgr.LoginAsync runs, a continuation reads the task's
 * outcome, and BeginInvoke moves the remaining work back onto the form's thread, where either an
 * error box or the action runs. The AVM handlers read state kept in _AvmServerMgr across calls, so
 * the domain chosen in SelectDomain is the one later checked and used when a job is submitted. The
 * newer Cosmos handlers check _Project.BlastHeader.CosmosSettings identifiers before opening their
 * dialogs. Actual-loading editing authenticates, then rejects the project if any explosive or hole
 * lacks a Cosmos identifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Adapa.WinForms;
using Galmevo.ShotPlus.Properties;
using Galmevo.EVLibrary;
using Galmevo.CommonDesign;
using static Galmevo.CommonDesign.BlastContext;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Blis;

using DevExpress.XtraEditors;

using Galmevo.SPCommon.Cosmos;
using Cosmos.Authentication;
using Galmevo.SPCommon.Forms;
using Winforms = Galmevo.WinForms.Classes;

#pragma warning disable IDE1006 // Naming Styles

namespace Galmevo.ShotPlus
{
    #region SpMainForm

    /// <summary>
    /// The main form for the SHOTPlus software.
    /// </summary>
    public partial class SPMainForm : DevExpress.XtraEditors.XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, Galmevo.SPCommon.Classes.IHasToolManager
    {
        /// <summary>
        /// Uploads the open project to BlastIQ after login. CheckSave must return a positive value
        /// first, so nothing is sent while the user's save prompt ends any other way.
        /// </summary>
        private async void mnuBlastIQQuarryUploadBlastFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // in case data has not been saved
            if (CheckSave(null) > 0)
            {
                // ContinueWith, without a scheduler argument, does not promise to run on the
                // form's thread, so every UI step inside is wrapped in BeginInvoke below.
                await SPBlisInterfaceMgr.LoginAsync(this).ContinueWith((t) =>
                {
                    // If we had an exception during login, then the user was not signed in.
                    // Alert the user and then return from function.
                    bool loginFailed = t.Exception != null || t.Result == false;
                    string message = GetCosmosLoginErrorMessage(t.Exception);

                    // BeginInvoke queues the message box or upload on the form's thread and
                    // returns without waiting, so the continuation ends before that work runs.
                    BeginInvoke(new Action(() =>
                    {
                        if (loginFailed)
                        {
                            XtraMessageBox.Show(this, message, StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // Export the blast file to BlastIQ
                            _BlisInterfaceMgr.UploadBlastFile(_Project);
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// Unlike the other login handlers this one is not async and does not await, so the click
        /// returns as soon as the login starts and the download runs later in the continuation.
        /// </summary>
        private void mnuBlastIQQuarryDownloadBlastFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (CheckSave(null) > 0)
            {
                AppUtils.LogInfo("Begin download BlastIQ blast");
                // The download, save dialog and reopen all happen inside the BeginInvoke callback,
                // after a successful login.
                SPBlisInterfaceMgr.LoginAsync(this).ContinueWith((t) =>
                {
                    // If we had an exception during login, then the user was not signed in.
                    // Alert the user and then return from function.
                    bool loginFailed = t.Exception != null || t.Result == false;
                    string message = GetCosmosLoginErrorMessage(t.Exception);

                    BeginInvoke(new Action(() =>
                    {
                        if (loginFailed)
                        {
                            XtraMessageBox.Show(this, message, StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // import a BlastFile from BlastIQ
                            byte[] bytes = _BlisInterfaceMgr.DownloadBlastFile(out string fileName);
                            // A null byte array or an empty file name means there is nothing to
                            // save, and the handler does nothing more, with no message.
                            if (bytes != null && !string.IsNullOrEmpty(fileName))
                            {
                                // The server's file name is the dialog's starting name; the user
                                // may rename it or cancel, and cancelling leaves the downloaded
                                // bytes unsaved.
                                using (SaveFileDialog saveDialog = new())
                                {
                                    saveDialog.Title = StrResources.stSP5SaveBlisCaption;
                                    saveDialog.Filter = StrResources.stShotplusSaveFilter;
                                    saveDialog.DefaultExt = "spf";
                                    saveDialog.AddExtension = true;
                                    saveDialog.FilterIndex = 0;
                                    saveDialog.FileName = fileName;

                                    if (saveDialog.ShowDialog() == DialogResult.OK)
                                    {
                                        System.IO.File.WriteAllBytes(saveDialog.FileName, bytes);
                                        // _FileName is assigned before OpenFile, which takes no
                                        // argument, so the freshly written file is the one
                                        // recorded when it runs.
                                        _FileName = saveDialog.FileName;
                                        OpenFile();
                                    }
                                }
                            }
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// Exports the selected polylines, points, text and circles as a BlastIQ overlay file. Any
        /// other selected entity produces a warning, but the export still goes ahead with the
        /// supported ones.
        /// </summary>
        private void mnuBlastIQQuarryUploadOverlay_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            int numExportable = 0;
            int numOther = 0;
            // Only the last unsupported entity is kept; the warning names that one even when
            // several are selected.
            BaseEntity lastUnsupported = null;
            foreach (BaseEntity entity in _Project.Selected())
            {
                if (entity is PolylineClass || entity is PointClass || entity is TextClass || entity is CircleClass)
                {
                    ++numExportable;
                }
                else
                {
                    ++numOther;
                    lastUnsupported = entity;
                }
            }
            // With nothing exportable selected the handler stops here, whether or not unsupported
            // entities were selected.
            if (numExportable == 0)
            {
                XtraMessageBox.Show(this, StrResources.stOverlayNoneSelected, StrResources.stOverlayExport,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // This warning does not return. For example, 3 polylines and 1 unsupported entity give
            // numExportable 3 and numOther 1, so the user sees a warning and then the save dialog.
            if (numOther > 0)
            {
                XtraMessageBox.Show(this, string.Format(StrResources.stOverlayBadExport, lastUnsupported.GetStatusString()), StrResources.stOverlayExport,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (saveBLISOverlayDialog.ShowDialog(this) == DialogResult.OK)
            {
                _Project.ExportBlisOverlay(saveBLISOverlayDialog.FileName);
            }
        }

        /// <summary>
        /// Exports selected monitor points, points and survey stations as a BlastIQ POI file.
        /// Unlike the overlay export, the selection must contain only these types.
        /// </summary>
        private void mnuBlastIQQuarryExportPOI_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            int numExportable = 0;
            int numOther = 0;
            foreach (BaseEntity entity in _Project.Selected())
            {
                if (entity is SPMonitorPointClass || entity is PointClass || entity is SPSurveyStationClass)
                {
                    ++numExportable;
                }
                else
                {
                    ++numOther;
                }
            }
            if (numExportable == 0)
            {
                XtraMessageBox.Show(this, StrResources.stPOINoneSelected, StrResources.stPOIExport,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Any unsupported entity stops the export: 2 points plus 1 polyline gives numOther 1,
            // so a warning appears and no file is written.
            if (numOther > 0)
            {
                XtraMessageBox.Show(this, StrResources.stPOIBadExport, StrResources.stPOIExport,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (saveBLISPOIDialog.ShowDialog(this) == DialogResult.OK)
            {
                _Project.ExportBlisPOI(saveBLISPOIDialog.FileName);
            }
        }

        /// <summary>
        /// Lets the user pick an AVM domain after login; the picking and applying happen in
        /// SelectDomain on the form's thread.
        /// </summary>
        private async void mnuBlastIQQuarrySelectDomain_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await SPBlisInterfaceMgr.LoginAsync(this).ContinueWith((t) =>
            {
                // If we had an exception during login, then the user was not signed in.
                // Alert the user and then return from function.
                bool loginFailed = t.Exception != null || t.Result == false;
                string message = GetCosmosLoginErrorMessage(t.Exception);

                BeginInvoke(new Action(() =>
                {
                    if (loginFailed)
                    {
                        XtraMessageBox.Show(this, message, StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        SelectDomain();
                    }
                }));
            });
        }

        /// <summary>
        /// Runs on the form's thread and makes blocking server calls. The domain detail it fetches
        /// stays in _AvmServerMgr.Domain, which the submit-job handler then compares with the
        /// project.
        /// </summary>
        private void SelectDomain()
        {
            // These fixed flags go to GetDomainDetail: withdrawn domains are included and the
            // domain's boundary polygon is not downloaded.
            bool showWithdrawnDomains = true;
            bool downloadDomainBoundaryPolygon = false;
            try
            {
                AVMDomainsListItem item = _AvmServerMgr.SelectDomain();
                // A null item means the user picked no domain; the finally block still clears the
                // status text.
                if (item == null) return;
                SetStatus(StrResources.stAvmRetrievingDomain);
                // The hourglass stays only for the duration of the detail request; disposing it at
                // the end of the using block ends the wait cursor.
                using (Hourglass h = new Hourglass())
                {
                    _AvmServerMgr.GetDomainDetail(item, showWithdrawnDomains, downloadDomainBoundaryPolygon);
                }
                // If the detail request leaves no domain, nothing is added to the project.
                if (_AvmServerMgr.Domain == null) return;
                SetStatus(StrResources.stAvmApplyingDomain);
                _Project.AddVibrationDomain(_AvmServerMgr.Domain);
            }
            finally
            {
                // The finally block runs on every path, including the early returns and any
                // exception, so no retrieving or applying message is left on the status bar.
                SetStatus("");
            }
        }

        /// <summary>
        /// Submits the project as an AVM job after login. If no domain is held, or the held one
        /// does not match the project's vibration template, the user must pick one first.
        /// </summary>
        private async void mnuBlastIQQuarrySubmitAvmJob_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await SPBlisInterfaceMgr.LoginAsync(this).ContinueWith((t) =>
            {
                // If we had an exception during login, then the user was not signed in.
                // Alert the user and then return from function.
                bool loginFailed = t.Exception != null || t.Result == false;
                string message = GetCosmosLoginErrorMessage(t.Exception);

                BeginInvoke(new Action(() =>
                {
                    if (loginFailed)
                    {
                        XtraMessageBox.Show(this, message, StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // new Guid(string) throws when GlobalID is not in a GUID format; the check
                        // passes only when the project's VibTemplateGuid equals the held domain's
                        // GUID.
                        if (_AvmServerMgr.Domain == null
                            || !_Project.BlastHeader.VibTemplateGuid.Equals(new Guid(_AvmServerMgr.Domain.GlobalID)))
                        {
                            XtraMessageBox.Show(this, StrResources.stAvmYouMustSelectDomain);
                            // SelectDomain shows its own picker, and the return below stops the
                            // submit if it leaves no domain loaded.
                            SelectDomain();
                            if (_AvmServerMgr.Domain == null) return;
                        }
                        // The project is passed with its data file name, a short saved form of the
                        // project and a snapshot of the current screen.
                        _AvmServerMgr.SubmitJob(_Project, _Project.DataFileMgr.Filename, _Project.SaveFileShort(), GetScreenSnapShot());
                    }
                }));
            });
        }

        /// <summary>
        /// After login, asks the user for a site and opens the job status window for that site's
        /// GlobalID; a null site means the pick was cancelled.
        /// </summary>
        private async void mnuBlastIQQuarryAvmJobStatus_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await SPBlisInterfaceMgr.LoginAsync(this).ContinueWith((t) =>
            {
                // If we had an exception during login, then the user was not signed in.
                // Alert the user and then return from function.
                bool loginFailed = t.Exception != null || t.Result == false;
                string message = GetCosmosLoginErrorMessage(t.Exception);

                BeginInvoke(new Action(() =>
                {
                    if (loginFailed)
                    {
                        XtraMessageBox.Show(this, message, StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        _AvmServerMgr.SelectSite(out SiteData site);
                        if (site == null) return;
                        frmAvmJobStatus.Execute(this, _AvmServerMgr, site.GlobalID);
                    }
                }));
            });
        }

        /// <summary>
        /// Uploads the project's vibration boundary polyline to a domain the user picks.
        /// </summary>
        private async void mnuBlastIQQuarryUploadDomainBoundary_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The boundary is looked up before login, so a project without a usable boundary shows
            // the returned reason and never prompts for a login.
            PolylineClass poly = _Project.FindVibrationBoundary(out string reason);
            if (poly == null)
            {
                XtraMessageBox.Show(this, reason);
                return;
            }
            // poly is captured by the lambda, so the continuation uploads the same polyline found
            // above.
            await SPBlisInterfaceMgr.LoginAsync(this).ContinueWith((t) =>
            {
                // If we had an exception during login, then the user was not signed in.
                // Alert the user and then return from function.
                bool loginFailed = t.Exception != null || t.Result == false;
                string message = GetCosmosLoginErrorMessage(t.Exception);

                BeginInvoke(new Action(() =>
                {
                    if (loginFailed)
                    {
                        XtraMessageBox.Show(this, message, StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // The domain picked here is the target for PutBoundary. A null item means
                        // the user cancelled the pick, so nothing is uploaded.
                        AVMDomainsListItem item = _AvmServerMgr.SelectDomain();
                        if (item == null) return;
                        _AvmServerMgr.PutBoundary(poly);
                    }
                }));
            });
        }

        /// <summary>
        /// A notification carrying the button's Down state is posted only while _ManualSet is
        /// false.
        /// </summary>
        private void btnFilterSelected_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!_ManualSet)
                NotificationMgr.PostNotification(new NotificationFilterSelected(btnFilterSelected.Down));
        }

        /// <summary>
        /// Newer Cosmos path: checks the licence, then opens the domain picker for the project. The
        /// undo state is refreshed only when the dialog's task ends without an exception and
        /// reports true.
        /// </summary>
        private async void mnuBlastIQAvmSelectDomain_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            CheckLicenceNotRevoked();

            // UndoStateChanged is queued through BeginInvoke because the continuation may run off
            // the form's thread.
            await frmCosmosAvmSelectDomain.ExecuteAsync(this, _Project).ContinueWith((t) =>
            {
                if (t.Exception == null && t.Result)
                    BeginInvoke((Action)UndoStateChanged);
            });
        }

        /// <summary>
        /// Submits an AVM job through the Cosmos dialog once the project holds a site, an AVM
        /// domain and passes its AVM validity check.
        /// </summary>
        private async void mnuBlastIQAvmSubmitJob_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            CheckLicenceNotRevoked();

            // All three identifiers are needed: CosmosSettings present, a non-empty SiteID and an
            // AvmDomainID with a value; missing any one shows the same message.
            if (_Project.BlastHeader.CosmosSettings == null || _Project.BlastHeader.CosmosSettings.SiteID == Guid.Empty || !_Project.BlastHeader.CosmosSettings.AvmDomainID.HasValue)
            {
                XtraMessageBox.Show(StrResources.stBlastIQAvmMissingIdentifiers);
                return;
            }

            // CheckAvmValidity returns the reason through vreason; the joined array has one
            // element, so the message text is that reason alone.
            if (!_Project.CheckAvmValidity(out string vreason))
            {
                XtraMessageBox.Show(string.Join(Environment.NewLine, new string[] {
                    vreason
                }), StrResources.stBlastIqAvmFailedValidityCheck, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The snapshot and the short save are both taken on the form's thread before the
            // dialog opens, so they reflect the project as it is at the click.
            await frmCosmosAvmSubmitJob.ExecuteAsync(this, _Project, GetScreenSnapShot(), _Project.SaveFileShort()).ContinueWith((t) =>
            {
                if (t.Exception == null && t.Result)
                    BeginInvoke((MethodInvoker)delegate ()
                    {
                        if (t.Result) UndoStateChanged();
                    });
            });
        }

        /// <summary>
        /// Opens the Cosmos AVM job queue; unlike job submission, only the site identifier is
        /// needed, not an AVM domain.
        /// </summary>
        private async void mnuBlastIQAvmJobQueue_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            CheckLicenceNotRevoked();

            if (_Project.BlastHeader.CosmosSettings == null || _Project.BlastHeader.CosmosSettings.SiteID == Guid.Empty)
            {
                XtraMessageBox.Show(StrResources.stBlastIQAvmMissingIdentifiers);
                return;
            }
            await frmCosmosAvmJobStatus.ExecuteAsync(this, _Project).ContinueWith((t) =>
            {
                if (t.Exception == null && t.Result)
                    BeginInvoke((Action)UndoStateChanged);
            });
        }

        #region Paint Event
        private void evOpenGLControl1_Paint(object sender, PaintEventArgs e)
        {
            // Painting is skipped until the control's Load handler has set _FormLoaded, and again
            // once the form is closing.
            if (!_FormLoaded || _FormClosing) return;
            // The legend offset is reset to 50 before every paint, so each DoPaint starts from the
            // same value.
            _LeftTopLegendOffset = 50;
            glControl1.DoPaint();
        }

        private void evOpenGLControl1_Resize(object sender, EventArgs e)
        {
            // Uses the same guard as painting; after the viewport is resized, Invalidate asks for
            // a repaint at the new size.
            if (!_FormLoaded || _FormClosing) return;
            glControl1.ResizeWindow();
            glControl1.Invalidate();
        }

        /// <summary>
        /// Setting _FormLoaded here is what lets the Paint and Resize handlers do anything;
        /// perspective is set before SetupViewport builds the viewport.
        /// </summary>
        private void evOpenGLControl1_Load(object sender, EventArgs e)
        {
            _FormLoaded = true;
            glControl1.Perspective = START_IN_PERSPECTIVE;
            glControl1.SetupViewport();
            OutputOpenGLDetails();
        }
        #endregion

        #region Dockable Events
        /// <summary>
        /// When the encoding path panel is closed, the encoding path tool is closed too, but only
        /// while a project and the tool both exist.
        /// </summary>
        private void dockEncodingPath_ClosedPanel(object sender, DevExpress.XtraBars.Docking.DockPanelEventArgs e)
        {
            if (_Project != null && _EncodingPathTool != null)
                _EncodingPathTool.Close();
        }

        private void dockEncodingPath_DockChanged(object sender, EventArgs e)
        {
        }

        private void dockEncodingPath_VisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
        {
        }
        #endregion


        private void mnuHelpTestIkonTiming_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Returns at once with no project open; otherwise it calls
            // EVGeometricAlgor.Is2DPtInside on a fixed boundary list and point with tolerance
            // 1e-5.
            if (_Project == null) return;
            List<T3DVector> boundary = new();
            boundary.Add(new T3DVector( 294424.17, 6426070.78, 150.00));
            boundary.Add(new T3DVector( 295354.67, 6427110.00, 150.00));
            boundary.Add(new T3DVector( 296646.80, 6428584.16, 150.00));
            boundary.Add(new T3DVector( 294128.31, 6429037.94, 150.00));
            boundary.Add(new T3DVector( 293675.12, 6426276.83, 150.00));
            boundary.Add(new T3DVector( 293547.29, 6426199.08, 150.00));
            boundary.Add(new T3DVector( 292972.53, 6425722.77, 150.00));
            boundary.Add(new T3DVector( 293049.62, 6425470.23, 150.00));
            boundary.Add(new T3DVector( 293820.53, 6425544.67, 150.00));
            boundary.Add(new T3DVector( 293892.31, 6425734.74, 150.00));
            boundary.Add(new T3DVector( 294050.48, 6425811.83, 150.00));
            boundary.Add(new T3DVector( 294186.16, 6425782.88, 150.00));
            T3DVector pt = new T3DVector () {X = 294322.62, Y =  6426276.84, Z = 117.90};
            bool isInside = EVGeometricAlgor.Is2DPtInside(boundary, pt, 1e-5);
        }

        #region Repository

        /// <summary>
        /// Opens the hole loading table for editing actual loading against BlastIQ. It
        /// authenticates with Cosmos directly, checks the project's site and plan, warns the user,
        /// then refuses to open while any deck's explosive or any hole has no Cosmos identifier.
        /// </summary>
        private async void mnuBlastIQEditActualLoading_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            CheckLicenceNotRevoked();

            LoginResult loginResult;
            try
            {
                /**
                 * Authentication and authorization
                 **/
                loginResult = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(this);
                // Activation renewal runs only after authentication returns; an exception from
                // either call goes to the catch below.
                CosmosLicenceMgr.SilentRenewActivation();
            }
            catch (Exception ex)
            {
                // The site and plan names use ?., so a project without CosmosSettings reports null
                // names instead of throwing inside the handler.
                CosmosHandleException.HandleException(ex, true, "EditActualLoading", this, null,
                                    _Project.BlastHeader.CosmosSettings?.SiteName, null,
                                    _Project.BlastHeader.CosmosSettings?.PlanName);
                XtraMessageBox.Show(this, StrResources.stUnableToLogin, StrResources.stBlastIQEditLoading,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            /**
             * Guards
             **/
            if (loginResult.Status == LoginResultStatus.Cancelled)
            {
                // A cancelled login returns quietly with no message; any other non-success status
                // shows the error text from the result.
                return;
            }

            if (loginResult.Status != LoginResultStatus.Success)
            {
                XtraMessageBox.Show(this, loginResult.Error, StrResources.stBlastIQEditLoading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            /**
             * Guards
             * */
            bool hasData = !(_Project.BlastHeader.CosmosSettings == null
                || _Project.BlastHeader.CosmosSettings.SiteID == Guid.Empty
                || _Project.BlastHeader.CosmosSettings.PlanID == Guid.Empty);

            // Both SiteID and PlanID must be non-empty and CosmosSettings present; any gap stops
            // here with the missing-identifiers error.
            if (!hasData)
            {
                XtraMessageBox.Show(this, StrResources.stBlastIQMissingIdentifiers, StrResources.stBlastIQEditLoading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // This warning has only an OK button, so it informs the user and the method always
            // goes on.
            XtraMessageBox.Show(this, StrResources.stBlastIQEditLoadingWarning, StrResources.stBlastIQEditLoading, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // Products are fetched for the project's site and handed to
            // CosmosProductLookup.SetCosmosId; the scan below reads each deck explosive's CosmosID
            // after that call.
            var products = await SPCosmos.Services.ProductService.GetProducts(_Project.BlastHeader.CosmosSettings.SiteID);
            CosmosProductLookup.SetCosmosId(products);

            // Two lists are built in one pass: explosives with no CosmosID keyed by RID, and IDs
            // of holes with no CosmosGuid. Only holes of type SPHole are examined.
            List<string> l_holeIDs = new List<string>();
            Dictionary<string, string> l_ridNames = new Dictionary<string, string>();
            foreach (SPHole hole in _Project.Holes().OfType<SPHole>().ToArray())
            {
                foreach (HoleLoadingDeck deck in hole.Loading.Decks)
                {
                    if (!deck.Explosive.CosmosID.HasValue)
                    {
                        // Keyed by RID, so an explosive used in many decks is listed once, under
                        // the name from its first deck found.
                        if (!l_ridNames.ContainsKey(deck.Explosive.GetRID()))
                            l_ridNames.Add(deck.Explosive.GetRID(), deck.Explosive.Name);
                    }
                }
                if (!hole.CosmosGuid.HasValue)
                {
                    l_holeIDs.Add(hole.HoleID);
                }
            }
            // Explosive problems are reported first and return, so hole problems are shown only
            // once every explosive has a Cosmos identifier.
            if (l_ridNames.Count > 0)
            {
                string l_msg = StrResources.stDesignProductProblem1 + Environment.NewLine;
                foreach (KeyValuePair<string, string> l_ridName in l_ridNames)
                {
                    l_msg += Environment.NewLine + l_ridName.Value;
                }
                l_msg += Environment.NewLine + Environment.NewLine + StrResources.stDesignProductProblem2;
                XtraMessageBox.Show(this, l_msg, StrResources.stBlastIQEditLoading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (l_holeIDs.Count > 0)
            {
                string l_msg = StrResources.stHoleNotExported1 + Environment.NewLine;
                foreach (string l_holeID in l_holeIDs)
                {
                    // Each hole ID is followed by a comma and space; holes A1 and A2 give "A1, A2,
                    // " in the message.
                    l_msg += l_holeID + ", ";
                }
                l_msg += Environment.NewLine + Environment.NewLine + StrResources.stHoleNotExported2;
                XtraMessageBox.Show(this, l_msg, StrResources.stBlastIQEditLoading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // After the table closes, quantities are invalidated and views refreshed, so values
            // derived from any edited loading are recalculated and redrawn.
            Galmevo.SPCommon.Cosmos.XApi.frmHoleLoadingTable.Execute(this, _Project);
            _Project.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            _Project.RefreshViews(false);
        }
        #endregion

        #region Help
        private void mnuHelpSelectVisualStyle_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            frmSelectStyle.Execute(this, defaultLookAndFeel1);
        }
        #endregion

        #region View
        /// <summary>
        /// Hides or shows the summary block through the project's SummaryBlockPosition, where 0
        /// means hidden. The position in use at hiding is kept in _SavedSummaryBlockPosition and
        /// restored when shown again.
        /// </summary>
        private void mnuViewSummaryBlock_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            if (mnuViewSummaryBlock.Down)
            {
                // A saved value of 0 means no earlier position was kept, so top left (1) is used;
                // a saved 3 would be restored as 3.
                if (_SavedSummaryBlockPosition == 0)
                {
                    _Project.UserSettings.SummaryBlockPosition = 1;  // 1 - Top Left
                }
                else
                {
                    _Project.UserSettings.SummaryBlockPosition = _SavedSummaryBlockPosition;
                }
            }
            else
            {
                // The current position is saved before it is cleared to 0, or the restore above
                // would have nothing to return to.
                _SavedSummaryBlockPosition = _Project.UserSettings.SummaryBlockPosition;
                _Project.UserSettings.SummaryBlockPosition = 0;
            }
            glControl1.Invalidate();
        }

        #endregion

        #region Standard WinForms code

        // XtraMessageBox related function
        private XtraMessageBoxArgs GetXtraMessageBoxArgsInformation(string text, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // Overloads without a caption use the information caption, and all default to an OK
            // button; the shared helper receives this form as owner.
            return Winforms.XtraMessageBoxHelpers.GetXtraMessageBoxArgsInformation(this, text, StrResources.stInformation, buttons);
        }
        private XtraMessageBoxArgs GetXtraMessageBoxArgsInformation(string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return Winforms.XtraMessageBoxHelpers.GetXtraMessageBoxArgsInformation(this, text, caption, buttons);
        }
        private XtraMessageBoxArgs GetXtraMessageBoxArgsWarning(string text, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // Warning counterparts of the helpers above, with the warning caption as the default.
            return Winforms.XtraMessageBoxHelpers.GetXtraMessageBoxArgsWarning(this, text, StrResources.stWarning, buttons);
        }
        private XtraMessageBoxArgs GetXtraMessageBoxArgsWarning(string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return Winforms.XtraMessageBoxHelpers.GetXtraMessageBoxArgsWarning(this, text, caption, buttons);
        }
        #endregion

        private void mnuToolsClearActuals_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null) return;
            // The dialog is created on first use and kept in _ClearActualsDlg, so later clicks
            // show the same instance with the project it was built with; Show(this) opens it
            // modelessly.
            if (_ClearActualsDlg == null)
                _ClearActualsDlg = new frmClearActualOptionsDlg(this, _Project);

            _ClearActualsDlg.Show(this);
        }

        /// <summary>
        /// The field report item is enabled only when the default values are neither wireless nor
        /// DragonDet, and the check runs each time the menu pops up.
        /// </summary>
        private void mnuCalculations_Popup(object sender, EventArgs e)
        {
            mnuCalculationsFieldReport.Enabled = !Context.SPDefaultValues.IsWireless() && !Context.SPDefaultValues.IsDragonDet();
        }

        private void mnuVolumeCalculatorMode3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }
    }
    #endregion

}
