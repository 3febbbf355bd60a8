/*
 * Handles the main form's View menu, drag-and-drop and hole tool commands, passing the work to the
 * loaded project (_Project) or to floating view windows. Each floating view is created on the
 * first click and kept in its own field. It is tied to glControl1, registered with
 * FloatingWindowManager and, for most views, attached to the project so project refreshes reach
 * it. Later clicks only show it again. Many handlers return early when _Project is null.
 * GetItemSelection supplies the default all/visible/selected scope for rule and hole dialogs, and
 * UndoStateChanged is called after rule edits so the undo state is updated.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Forms;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : DevExpress.XtraEditors.XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        /// <summary>
        /// Handler for View/All command.
        /// </summary>
        private void mnuViewAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Without a loaded project the command does nothing.
            if (_Project != null)
            {
                // Layer visibility and hole visibility are held by two separate managers, so both
                // are reset. Otherwise holes hidden by the hole filter would stay hidden even with
                // every layer shown. RefreshViews then redraws with the new state.
                _Project.LayerManager.ShowAll();
                _Project.HoleVisibilityMgr.ShowAllHoles();
                _Project.RefreshViews();
            }
        }

        /// <summary>
        /// Handler for Reverse Draw Order command
        /// </summary>
        private void mnuReverseDrawOrder_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The menu check mark is copied from the control's flag rather than toggled on its
            // own, so the two cannot drift apart. Invalidate forces a repaint in the new order.
            glControl1.ReverseDrawOrder = !glControl1.ReverseDrawOrder;
            mnuReverseDrawOrder.Checked = glControl1.ReverseDrawOrder;
            glControl1.Invalidate();
        }

        /// <summary>
        /// Handler for View/Horizontal Section command.
        /// </summary>
        private void mnuViewHorizontalSlice_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            // The field holds the one slice window. It is built on the first click and only shown
            // again later. Owner, parent GL control and DataOwner are set before Show. The viewer
            // is attached to the project before InitialiseView, and layer properties are
            // invalidated and views refreshed before ZoomAll, so the zoom runs against content
            // already drawn with the current layers.
            if (_HorizontalSliceView == null)
            {
                _HorizontalSliceView = new frmHorizontalSliceView();
                _HorizontalSliceView.Owner = this;
                _HorizontalSliceView._ParentWindow = glControl1;
                _HorizontalSliceView.DataOwner = _Project;
                _HorizontalSliceView.Show(this);
                FloatingWindowManager.AddWindow(_HorizontalSliceView);
                // The window's Viewer is attached rather than the form itself, as in the row
                // check, section and overview windows.
                _Project.AttachView(_HorizontalSliceView.Viewer);
                _HorizontalSliceView.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
                _Project.RefreshViews();
                _HorizontalSliceView.ZoomAll();
                // Asks for an immediate repaint of the new GL viewer. The viewer is cast with as,
                // so it is passed as null when it is not an EVOpenGLControl.
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(_HorizontalSliceView.Viewer as EVOpenGLControl));
            }
            else
            {
                // An already visible window is left as it is, so clicking again never hides it.
                // The loading window and volume overview toggle instead.
                if (!_HorizontalSliceView.Visible)
                {
                    _HorizontalSliceView.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for View/Front Row command.
        /// </summary>
        private void mnuFrontRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_RowView == null)
            {
                // The row view gets no DataOwner, InitialiseView or ZoomAll. Its data comes
                // through the Blast property, set after the form is attached to the project.
                _RowView = new frmRowView();
                _RowView.Owner = this;
                _RowView._ParentWindow = glControl1;
                _RowView.Show(this);
                FloatingWindowManager.AddWindow(_RowView);
                _Project.AttachView(_RowView);
                _RowView.Blast = _Project;
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
                _Project.RefreshViews();
            }
            else
            {
                if (!_RowView.Visible)
                {
                    _RowView.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for View/Fly Through command.
        /// </summary>
        private void mnuViewFlyThru_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_FlyThroughView == null)
            {
                // Same creation sequence as the slice view, except the form itself is attached to
                // the project and no immediate refresh notification is posted.
                _FlyThroughView = new frmFlyThroughView();
                _FlyThroughView.Owner = this;
                _FlyThroughView._ParentWindow = glControl1;
                _FlyThroughView.DataOwner = _Project;
                _FlyThroughView.Show(this);
                FloatingWindowManager.AddWindow(_FlyThroughView);
                _Project.AttachView(_FlyThroughView);
                _FlyThroughView.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
                _Project.RefreshViews();
                _FlyThroughView.ZoomAll();
            }
            else
            {
                if (!_FlyThroughView.Visible)
                {
                    _FlyThroughView.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for Calculations/Exceptions command.
        /// </summary>
        private void mnuCalculationsExceptions_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_AnalyticsView == null)
            {
                // The Calculations/Exceptions view uses the full sequence: DataOwner, attach,
                // InitialiseView, layer invalidation, refresh, ZoomAll, then an immediate GL
                // refresh of its Viewer.
                _AnalyticsView = new frmAnalyticsView();
                _AnalyticsView.Owner = this;
                _AnalyticsView._ParentWindow = glControl1;
                _AnalyticsView.DataOwner = _Project;
                _AnalyticsView.Show(this);
                FloatingWindowManager.AddWindow(_AnalyticsView);
                _Project.AttachView(_AnalyticsView);
                _AnalyticsView.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
                _Project.RefreshViews();
                _AnalyticsView.ZoomAll();
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(_AnalyticsView.Viewer as EVOpenGLControl));
            }
            else
            {
                if (!_AnalyticsView.Visible)
                {
                    _AnalyticsView.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for View/Bullseye command.
        /// </summary>
        private void mnuViewBullseye_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_BullseyeView == null)
            {
                // The bullseye window is neither given the parent GL control nor attached to the
                // project here. It receives the project through Blast and is repainted with its
                // own Invalidate.
                _BullseyeView = new frmBullseyeView();
                _BullseyeView.Owner = this;
                _BullseyeView.Show(this);
                FloatingWindowManager.AddWindow(_BullseyeView);
                _BullseyeView.Blast = _Project;
                _BullseyeView.Invalidate();
            }
            else
            {
                if (!_BullseyeView.Visible)
                {
                    _BullseyeView.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for View/Row Check command.
        /// </summary>
        private void mnuViewRowCheckView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_RowCheckView == null)
            {
                // Same sequence as the slice view but without the immediate refresh notification.
                _RowCheckView = new frmRowCheckView();
                _RowCheckView.Owner = this;
                _RowCheckView._ParentWindow = glControl1;
                _RowCheckView.DataOwner = _Project;
                _RowCheckView.Show(this);
                FloatingWindowManager.AddWindow(_RowCheckView);
                _Project.AttachView(_RowCheckView.Viewer);
                _RowCheckView.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
                _Project.RefreshViews();
                _RowCheckView.ZoomAll();
            }
            else
            {
                if (!_RowCheckView.Visible)
                {
                    _RowCheckView.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for View/Section command.
        /// </summary>
        private void mnuViewSectionView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_SectionView == null)
            {
                // The section view is initialised and refreshed like the slice view but gets no
                // ZoomAll call.
                _SectionView = new frmSectionView();
                _SectionView.Owner = this;
                _SectionView._ParentWindow = glControl1;
                _SectionView.DataOwner = _Project;
                _SectionView.Show(this);
                FloatingWindowManager.AddWindow(_SectionView);
                _Project.AttachView(_SectionView.Viewer);
                _SectionView.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
                _Project.RefreshViews();
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(_SectionView.Viewer as EVOpenGLControl));
            }
            else
            {
                if (!_SectionView.Visible)
                {
                    _SectionView.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for View/Overview Window command.
        /// </summary>
        private void mnuViewOverviewWindow_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_OverviewWindow == null)
            {
                // The overview window subscribes to glControl1's _ViewportChanged so it follows
                // the main view's viewport. Because the window is created once, the handler is
                // added once.
                _OverviewWindow = new frmOverviewWindow();
                _OverviewWindow.Owner = this;
                _OverviewWindow._ParentWindow = glControl1;
                _OverviewWindow.Show(this);
                glControl1._ViewportChanged += _OverviewWindow.SetViewportProperties;
                FloatingWindowManager.AddWindow(_OverviewWindow);
                _Project.AttachView(_OverviewWindow.Viewer);
                _OverviewWindow.InvalidateView();
                // The first viewport sync is done by hand, since no viewport change event has
                // fired yet for the new window.
                _OverviewWindow.SetViewportProperties(glControl1);
                // Pending window messages are processed so the newly shown window has handled them
                // before the final Invalidate.
                Application.DoEvents();
                _OverviewWindow.Invalidate();
            }
            else
            {
                // Show is called on every later click, whether or not the window is already
                // visible.
                _OverviewWindow.Show(this);
            }
        }

        /// <summary>
        /// Handler for View/Collar and Initiation Diagram command.
        /// </summary>
        private void mnuViewLoading_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // The loading window toggles. The first click creates and attaches it, and later
            // clicks close it when visible or show it when hidden. Its DataViewer is attached to
            // the project before DataOwner is set.
            if (_Project == null)
            {
                return;
            }
            if (_LoadingWindow == null)
            {
                _LoadingWindow = new frmSingleHoleView();
                _LoadingWindow.Owner = this;
                _LoadingWindow.Show(this);
                FloatingWindowManager.AddWindow(_LoadingWindow);
                _Project.AttachView(_LoadingWindow.DataViewer);
                _LoadingWindow.DataOwner = _Project;
                _LoadingWindow.Invalidate();
            }
            else
            {
                if (_LoadingWindow.Visible)
                {
                    _LoadingWindow.Close();
                }
                else
                {
                    _LoadingWindow.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for View/Volume Overview command.
        /// </summary>
        private void mnuViewVolumeOverview_ItemClick(object sender, ItemClickEventArgs e)
        {
            // For the volume overview, _ParentWindow is set after Show, unlike the other views. If
            // the project has holes and the viewer is an EVOpenGLControl, the zoom uses a
            // T3DRectPrism built from every hole's Coords. Otherwise plain ZoomAll is used, as it
            // is when there are no holes.
            if (_Project == null)
            {
                return;
            }
            if (_VolumeOverview == null)
            {
                _VolumeOverview = new frmVolumeOverview();
                _VolumeOverview.Owner = this;
                _VolumeOverview.DataOwner = _Project;
                _VolumeOverview.Show(this);
                _VolumeOverview._ParentWindow = glControl1;
                FloatingWindowManager.AddWindow(_VolumeOverview);
                _Project.AttachView(_VolumeOverview);
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
                _Project.RefreshViews();
                if (_Project.Holes().Any())
                {
                    var view = _VolumeOverview.Viewer as EVOpenGLControl;
                    if (view != null)
                        view.ZoomAll(new T3DRectPrism(_Project.Holes().Select(x => x.Coords)));
                    else
                        _VolumeOverview.ZoomAll();
                }
                else
                    _VolumeOverview.ZoomAll();
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(_VolumeOverview.Viewer as EVOpenGLControl));
            }
            else
            {
                // Like the loading window, a second click closes the visible window or shows it
                // again.
                if (_VolumeOverview.Visible)
                {
                    _VolumeOverview.Close();
                }
                else
                {
                    _VolumeOverview.Show(this);
                }
            }
        }

        /// <summary>
        /// Handler for Volume Overview Bar Button Item. Just chains to the this.mnuViewVolumeOverview_ItemClick() handler.
        /// </summary>
        private void mnuVolumeOverviewTool_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The toolbar button shares the menu's create-or-toggle behaviour by calling the same
            // handler.
            this.mnuViewVolumeOverview_ItemClick(sender, e);
        }

        /// <summary>
        /// Handler for View/Collars Only command.
        /// </summary>
        private void mnuViewCollarsOnly_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            // All hole data visibility is cleared first, so CollarsOnly is the only hole
            // visibility set when views refresh.
            _Project.HoleVisibilityMgr.ClearAllHoleData();
            _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.CollarsOnly, true);
            _Project.RefreshViews();
        }

        /// <summary>
        /// Handler for DragEnter event of the application.
        /// Used to check wether the files dropped in the application are valid.
        /// </summary>
        private void frmMainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag is accepted as a copy. File checks happen only on drop.
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Handler for DragDrop event of the application.
        /// Used to import dragged and dropped file.
        /// </summary>
        private void frmMainForm_DragDrop(object sender, DragEventArgs e)
        {
            // Only a drop of exactly one existing file is handled. Multiple files, a missing file
            // or non-file data (GetData gives null) are ignored without a message. The extension
            // is upper-cased, so ".sp2" and ".SP2" match alike.
            var files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if ((files != null) && (files.Length == 1) && File.Exists(files[0]))
            {
                var ext = Path.GetExtension(files[0]).ToUpper();
                // Project files can be opened with or without a loaded project, but only when
                // CheckSave(null) returns a positive value. Every other format needs a project,
                // and extensions not listed are ignored.
                if (ext == ".SPF" || ext == ".SP2")
                {
                    if (CheckSave(null) > 0)
                    {
                        // OpenFile takes no argument and reads _FileName, so the path must be
                        // stored first.
                        _FileName = files[0];
                        OpenFile();
                    }
                }
                else if (_Project != null)
                {
                    if (ext == ".DXF")
                    {
                        ImportDXF(files[0]);
                    }
                    else if (ext == ".IKN")
                    {
                        ImportIKN(files[0]);
                    }
                    else if (ext == ".XML" && VersionIsProOrPrem())
                    {
                        ImportRhinoData(files[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Handler for Tools/Autoloading/Edit Rules command.
        /// </summary>
        private void mnuToolsAutoloadingEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                // Rule edits can change undoable project state, so UndoStateChanged follows each
                // rule command.
                _Project.EditRules();
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Handler for Tools/Autoloading/Edit Initiation Rules command.
        /// </summary>
        private void mnuToolsAutoLoadingInitiationRules_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Handler for Tools/Autoloading/Clear Rules command.
        /// </summary>
        private void mnuToolsAutoloadingClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.ClearRules();
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Handler for Tools/Autoloading/Apply Rules command.
        /// </summary>
        private void mnuToolsAutoLoadingApply_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                // The Apply Holes button reaches this handler through btnApplyHoles_ItemClick and
                // is told apart by the clicked item's name. It applies rules over the
                // GetItemSelection scope. Any other link applies rules through ApplyRules with no
                // scope argument.
                if (((BarButtonItemLink)e.Link).Item.Name == "btnApplyHoles")
                    _Project.ApplyRulesEx(GetItemSelection());
                else
                    _Project.ApplyRules();
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Handler for Tools/Autoloading/Apply Init Rules command.
        /// </summary>
        private void mnuToolsApplyInitRules_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.ApplyInitRules();
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Handler for Tools/Reapply Loading command.
        /// </summary>
        private void mnuToolsLoadingReapply_ItemClick(object sender, ItemClickEventArgs e)
        {
            ItemSelection sel;
            bool adjust;

            if (_Project == null)
                return;
            // The dialog starts on the GetItemSelection scope and returns the chosen scope in sel
            // plus the adjust flag, which sits under the include-manual-holes label. Nothing runs
            // if it is cancelled.
            if (frmAllOrVisibleOrSelectedDlg.Execute(this, out sel, out adjust, Properties.StrResources.stReapplyLoadingRules, Properties.StrResources.stHoles, Properties.StrResources.stIncludeManuallyHoles, GetItemSelection(), true))
            {
                int holesLoaded;
                int holesUnloaded;
                int holesLeftOut;
                int holesLeftUnprogrammed;
                // ReapplyRules reports four counts. If any hole is left unprogrammed, a warning
                // lists all four. Otherwise an information box lists three. In both messages the
                // unloaded count is formatted before the loaded count. Example: 3 unloaded, 10
                // loaded, 2 left out and 0 unprogrammed gives the information message with "3",
                // "10" and 2.
                _Project.ReapplyRules(sel, adjust, out holesLoaded, out holesUnloaded, out holesLeftOut, out holesLeftUnprogrammed);
                if (holesLeftUnprogrammed > 0)
                {
                    XtraMessageBox.Show(string.Format(Properties.StrResources.stApplyRulesResultWithUnprogrammedEBSInitiators, holesUnloaded.ToString(), holesLoaded.ToString(),
                        holesLeftUnprogrammed, holesLeftOut), Properties.StrResources.stResults, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else {
                    XtraMessageBox.Show(string.Format(Properties.StrResources.stApplyRulesResult, holesUnloaded.ToString(), holesLoaded.ToString(), holesLeftOut), Properties.StrResources.stResults, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Reapplying loading changes charge amounts, so quantities are invalidated before
                // the refresh.
                _Project.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
                _Project.RefreshViews();
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Handle's the clicking of the Apply Autoloading Rules:Single command on the program chooser.
        /// </summary>
        private void btnApplyHoles_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.mnuToolsAutoLoadingApply_ItemClick(sender, e);
        }

        /// <summary>
        /// Checks the currently selected holes and visible hole types to determine whether the rule will be applied:
        /// a) to all of the selected holes, or
        /// b) to all visible holes
        /// </summary>
        private ItemSelection GetItemSelection()
        {
            // Scope is chosen in priority order. Any selected hole gives Selected. With no
            // selection, a hidden hole type gives Visible, and only when every type is visible is
            // All returned. Example: after Collars Only with nothing selected, the result is
            // Visible.
            if (_Project.Selected<SPHole>().Any())
                return ItemSelection.Selected;

            // No selected holes, are all types visible?
            if (!_Project.HoleVisibilityMgr.AllHoleTypesVisible())
                return ItemSelection.Visible;  // Apply to visible holes only

            return ItemSelection.All;   // Apply to all holes in the pattern
        }

        /// <summary>
        /// Shows either the lock or the unlock holes button, depending on the state of the holes layer.
        /// </summary>
        private void  DoLockBtnCheck()
        {
            // The buttons are updated only while the lock tool is enabled, and then exactly one of
            // the two is shown, via FromBool. Locked holes show mnuLockHolesTool and hide
            // mnuUnlockHoles. With no project the holes count as unlocked, so the reverse applies.
            if (mnuLockHolesTool.Enabled)
            {
                bool holesLocked = _Project != null && _Project.LayerManager.LayerByID(SPBaseBlast.LAYER_HOLES).Locked;
                mnuUnlockHoles.Visibility = FromBool(!holesLocked);
                mnuLockHolesTool.Visibility = FromBool(holesLocked);
            }
        }

        /// <summary>
        /// Handler for Tools/Unlock command.
        /// </summary>
        private void mnuUnlockHoles_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                ILayer layer = _Project.LayerManager.LayerByID(SPBaseBlast.LAYER_HOLES);
                // The click flips the holes layer's lock whatever its current value. The selection
                // is invalidated and views refreshed, and then the buttons are switched to match
                // the new state.
                layer.Locked = !layer.Locked;
                _Project.Invalidate(SPInvalidationSet.INVLD_SELECTION);
                _Project.RefreshViews();
                DoLockBtnCheck();
            }
        }

        /// <summary>
        /// Process the click on the Holes Add At Points tool
        /// </summary>
        private void mnuToolsHolesAddAtPoints_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The project adds the holes itself, and RefreshViews redraws the result.
            _Project.AddHolesAtSelectedPoints();
            _Project.RefreshViews();
        }

        /// <summary>
        /// Process the click on the Add Only At Polyline(s) tool
        /// </summary>
        private void mnuToolsHolesAddOnlyPolyline_ItemClick(object sender, ItemClickEventArgs e)
        {
            // As with adding at points, the project does the work and the views are then
            // refreshed.
            _Project.AddHolesAlongSelectedLines();
            _Project.RefreshViews();
        }

        /// <summary>
        /// Process the click on the Create From Lines tool
        /// </summary>
        private void mnuToolsHolesCreateFromLines_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Hole creation is left to the project, followed by a redraw.
            _Project.CreateHolesFromLines();
            _Project.RefreshViews();
        }

        /// <summary>
        /// Clears all selected holes that are outside the current Project Boundary/BCM.
        /// </summary>
        private void mnuToolsHolesDeleteOutsidePolygon_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Deletion is done by the project, and the refresh that follows is explained on the
            // next line.
            _Project.DeleteHolesOutsidePolygon();
            _Project.RefreshViews(); //trigger another "invalidate" and unselect/select tools.
        }

        /// <summary>
        /// Process the click on the Gamma Profile Logging tool
        /// </summary>
        private void mnuToolsHolesGammaProfileLogging_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only the first selected hole is logged. Other selected holes are ignored, and
            // nothing happens when no hole is selected.
            SPHole hole = _Project.Selected().OfType<SPHole>().FirstOrDefault();
            if (hole == null)
                return;

            // The transaction is opened and the hole marked for undo before the dialog runs, so a
            // Cancel can roll its edits back with AbortTransaction.
            _Project.UndoManager.BeginTransaction(Properties.StrResources.stEditIntercepts);
            _Project.UndoManager.MarkForEditUndo(hole);
            DialogResult dlgResult = frmGammaLogDlg.Execute(this, _Project, hole, true);
            switch (dlgResult)
            {
                // OK also invalidates the hole's display before committing. Yes commits without
                // doing so.
                case DialogResult.OK:
                    hole.InvalidateDisplay();
                    _Project.UndoManager.CommitTransaction();
                    _Project.IsDirty = true;                    //force setting of state as profile edits are not recorded in the undo manager
                    _Project.RefreshViews();                    //update graphics
                    break;

                case DialogResult.Yes:
                    _Project.UndoManager.CommitTransaction();
                    _Project.IsDirty = true;                    //force setting of state as profile edits are not recorded in the undo manager
                    _Project.RefreshViews();                    //update graphics
                    break;

                case DialogResult.Cancel:
                    _Project.UndoManager.AbortTransaction();
                    break;
            }
        }

        /// <summary>
        /// Process the click on the Clear Profile Logging tool
        /// </summary>
        private void mnuToolsHolesClearProfileLogging_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;

            // The dialog is shown modeless, so UndoStateChanged and SetModified run as soon as it
            // opens, not after the user finishes in it.
            frmClearProfileLogsDlg form = new frmClearProfileLogsDlg(_Project);
            form.Show(this);
            UndoStateChanged();
            SetModified();
        }

        /// <summary>
        /// Handler for Holes/Concatenate command.
        /// </summary>
        private void mnuToolHolesConcatenate_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool all;
            // The dialog returns whether to act on all holes or only selected ones. On confirm the
            // project concatenates, and the status bar and views are updated.
            if (frmAllOrSelectedDlg.Execute(this, out all, Properties.StrResources.stConcatenateHoles, Properties.StrResources.stHoles, false))
            {
                _Project.ConcatenateHoles(all);
                SetStatus(Properties.StrResources.stAfterConcatenate);
                _Project.RefreshViews();
            }
        }

        /// <summary>
        /// Handler for Holes/Empty command.
        /// </summary>
        private void mnuToolsHolesEmpty_ItemClick(object sender, ItemClickEventArgs e)
        {
            ItemSelection sel;
            bool adjust;
            // Emptying uses the same three-way scope dialog as Reapply Loading, defaulting to
            // GetItemSelection. The adjust flag is passed to EmptyHoles unchanged.
            if (frmAllOrVisibleOrSelectedDlg.Execute(this, out sel, out adjust, Properties.StrResources.stEmptyHoles, Properties.StrResources.stHoles, Properties.StrResources.stIncludeManuallyHoles, GetItemSelection(), true))
            {
                _Project.EmptyHoles(sel, adjust);
                SetStatus(Properties.StrResources.stAfterEmpty);
                _Project.RefreshViews();
            }
        }

        /// <summary>
        /// Handler for Holes/Reset Design Track command.
        /// </summary>
        private void mnuToolsHolesResetDesignTrack_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool all;
            // The design track is reset for all or selected holes as the dialog returns, followed
            // by a redraw.
            if (frmAllOrSelectedDlg.Execute(this, out all, Properties.StrResources.stEmptyHoles, Properties.StrResources.stHoles, false))
            {
                _Project.ResetDesign(all);
                _Project.RefreshViews();
            }
        }

        /// <summary>
        /// Handler for Holes/Edit Loading tool.
        /// </summary>
        private void mnuToolsHolesEditLoading_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool all;
            // Only the dialog's all/selected answer is passed on. This handler itself neither
            // refreshes views nor updates the undo state.
            if (frmAllOrSelectedDlg.Execute(this, out all, Properties.StrResources.stEditLoading, Properties.StrResources.stHoles, false))
                _Project.EditLoading(all);
        }

        /// <summary>
        /// Handler for Holes/Set Loading Factor tool.
        /// </summary>
        private void mnuToolHolesSetLoadingF_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool all;
            // Works like Edit Loading: the dialog picks the scope and SetLoadingFactor receives
            // it, with no refresh here.
            if (frmAllOrSelectedDlg.Execute(this, out all, Properties.StrResources.stEditLoading, Properties.StrResources.stHoles, false))
                _Project.SetLoadingFactor(all);
        }

        /// <summary>
        /// Handler for Holes/Check for duplicates command.
        /// </summary>
        private void mnuToolsHolesCheckForDuplicates_ItemClick(object sender, ItemClickEventArgs e)
        {
            double distance;
            bool checkLength;
            // The dialog returns a distance tolerance and whether hole length is also compared.
            // Duplicates are marked by selecting them, and the status shows SelectionCount read
            // after that call. For example, 4 selected holes give a message formatted with 4.
            if (frmSelectDuplicateHolesDlg.Execute(this, out distance, out checkLength))
            {
                _Project.SelectDuplicateHoles(distance, checkLength);
                SetStatus(string.Format(Properties.StrResources.stAfterCheckDuplicateHoles, _Project.SelectionCount));
                _Project.RefreshViews();
            }
        }
    }
}
