/*
 * Part of the main form: it draws overlays on top of the 3D view, reacts to the layer and horizon
 * pickers, runs the Edit menu and its settings dialogs, and paints legends onto printed pages.
 * Each AfterRender handler draws one overlay, and only when a project is loaded and its visibility
 * switch or display field is set. Edit commands act on _Project, then call RefreshViews and
 * usually UpdateEnableState so the views and menu states follow the change. Delete and Cut go
 * through RemoveItems, which first asks RemoveConfirmed and may reshape the selection before the
 * removal action runs. Preference changes are broadcast as NotifyPreferencesUpdated through
 * NotificationMgr.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Adapa.WinForms;

using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Forms;
using Galmevo.Utils;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, Adapa.WinForms.INotifyObserver, Adapa.WinForms.IProgressStatusControl, Galmevo.SPCommon.Classes.IHasToolManager
    {
        /// <summary>
        /// Draws the hole flag legend only when hole flags are visible. _LeftTopLegendOffset is
        /// passed by reference, so the legend drawer can update the shared top-left offset for
        /// anything drawn after it.
        /// </summary>
        private void AfterRender_HoleFlagLegend(EVOpenGLControl glControl)
        {
            if (_Project != null && _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eView_HoleFlags))
            {
                SPHoleViewObj.DrawHoleFlagsLegend(_Project, glControl1, ref _LeftTopLegendOffset);
            }
        }

        private void AfterRender_TieLegend(EVOpenGLControl glControl)
        {
            if (_Project != null && _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eShow_TieLegend))
            {
                SPTieLegend.DrawTieLegend(_Project, glControl1);
            }
        }

        /// <summary>
        /// A new SPSummaryBlock is built from the project on each render pass, so nothing is kept
        /// between frames.
        /// </summary>
        private void AfterRender_SummaryBlock(EVOpenGLControl glControl)
        {
            if (_Project != null)
            {
                new SPSummaryBlock(_Project).Draw(glControl1);
            }
        }

        private void AfterRender_RowCheck(EVOpenGLControl glControl)
        {
            // Add this drawing to the rendering process.
            if (_Project != null && _RowCheckView != null && _RowCheckView.Visible)
            {
                _RowCheckView.DrawSection(glControl);
            }
        }

        /// <summary>
        /// Each polyline in _DisplayPolygon is drawn solid, with width 2, in _DisplayPolygonColor.
        /// A null collection draws nothing, and an empty one loops zero times.
        /// </summary>
        private void AfterRender_DisplayPolygon(EVOpenGLControl glControl)
        {
            if (_Project != null && _DisplayPolygon != null)
            {
                foreach (EVPolyline polyline in _DisplayPolygon)
                {
                    glControl.DrawPolyline(polyline.CoordsList, 2, _DisplayPolygonColor, BaseLayer.LayerLineStyle.Solid);
                }
            }
        }

        /// <summary>
        /// Wraps _DisplaySurface in a new SimpleMesh on each pass and renders it in
        /// _DisplaySurfaceColor.
        /// </summary>
        private void AfterRender_DisplaySurface(EVOpenGLControl glControl)
        {
            if (_Project != null && _DisplaySurface != null)
            {
                new SimpleMesh(_DisplaySurface).Render(glControl, _DisplaySurfaceColor);
            }
        }

        /// <summary>
        /// The extra entity supplies its own view object for this control. When that object is null
        /// nothing is drawn; otherwise it is drawn in Normal mode only.
        /// </summary>
        private void AfterRender_DisplayEntity(EVOpenGLControl glControl)
        {
            if (_Project != null && _DisplayExtraEntity != null)
            {
                IViewObject obj = _DisplayExtraEntity.GetViewObject(glControl);
                if (obj != null)
                {
                    obj.Draw(new Set<ViewObjectMode>(ViewObjectMode.Normal));
                }
            }
        }

        /// <summary>
        /// _PopulatingLayers is set while the combo is being filled, so this handler ignores those
        /// programmatic changes. The edit value is expected to be a ListItemHelper whose Payload is
        /// the chosen layer.
        /// </summary>
        private void barLayerCombo_EditValueChanged(object sender, EventArgs e)
        {
            if (_Project == null || _PopulatingLayers)
            {
                return;
            }

            // Switch to selected layer
            _Project.LayerManager.DefaultLayer = (barLayerCombo.EditValue as ListItemHelper<ILayer>).Payload;

            // Redraw the window
            _Project.RefreshViews();
        }

        /// <summary>
        /// With strata timing on, the chosen horizon and its mask from SPBlast.GetHorizonMask
        /// become active. With it off, the horizon resets to 0 and a fixed mask is used, whatever
        /// was picked. Changes made while the combo is populated are ignored through
        /// _PopulatingHorizons.
        /// </summary>
        private void barHorizonSelect_EditValueChanged(object sender, EventArgs e)
        {
            if (_Project == null || _PopulatingHorizons)
            {
                return;
            }
            if (_Project.SPDesignData.EBSStrataTiming)
            {
                // Save the current horizon
                _Project.ActiveHorizon = (barHorizonSelect.EditValue as ListItemHelper<int>).Payload;
                _Project.HorizonCalculationMask = SPBlast.GetHorizonMask(_Project.ActiveHorizon);
            }
            else
            {
                _Project.ActiveHorizon = 0;
                //blank strata
                _Project.HorizonCalculationMask = 0x1FFFFFF;
            }
            

            // Invalidate the layers and redraw the window
            _Project.Invalidate(SPInvalidationSet.INVLD_LAYERS);
            // Timing is invalidated as well as layers because HorizonCalculationMask has just
            // changed. Both are marked before RefreshViews so that the redraw works from
            // recalculated data.
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        /// <summary>
        /// Maps the radio group's selected index straight onto the enum, so the radio items must
        /// stay in the enum's numeric order. For example, index 2 yields the member with value 2.
        /// With nothing selected (index -1), it returns the enum's zero value.
        /// </summary>
        private SPVolumeInstance.VolumeCalculationDepthType GetVolumeCalculatorMode()
        {
            int selectedIndex = radioVolumeCalculatorMode.SelectedIndex;
            if(selectedIndex!= -1)
                return (SPVolumeInstance.VolumeCalculationDepthType)selectedIndex;
            else
                return 0;
        }

        /// <summary>
        /// Inverse of GetVolumeCalculatorMode, and it relies on the same index-to-value ordering.
        /// </summary>
        private void SetVolumeCalculatorMode(SPVolumeInstance.VolumeCalculationDepthType mode)
        {
            radioVolumeCalculatorMode.SelectedIndex = (int)mode;
        }

        /// <summary>
        /// Recomputes the item enable states each time the Edit menu opens, so they are current
        /// when shown.
        /// </summary>
        private void mnuEdit_Popup(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        /// <summary>
        /// Does nothing when no project is open. After pasting, the views are redrawn before the
        /// Edit item states are recomputed.
        /// </summary>
        private void mnuEditPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.Paste();
                _Project.RefreshViews();
                UpdateEnableState();
            }
        }

        /// <summary>
        /// Copy changes no geometry, so there is no view refresh; only the enable states are
        /// recomputed once the clipboard has changed.
        /// </summary>
        private void mnuEditCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.Copy();
                UpdateEnableState();
            }
        }

        /// <summary>
        /// Delete runs inside RemoveItems, so it happens only after confirmation, and only after
        /// the holes of baseline rows have been added to the selection.
        /// </summary>
        private void mnuEditDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemoveItems(() => _Project.Delete(true));
        }

        private void mnuEditCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Copy then delete, inside the confirmed removal, so the clipboard holds what is deleted.
            RemoveItems(() =>
            {
                _Project.Copy();
                _Project.Delete(true);
            });
        }

        /// <summary>
        /// The item's Tag holds its position in the undo list, and the loop undoes Tag + 1 steps.
        /// For Tag 2 it runs for index 0, 1 and 2, which is three undos. The views are refreshed
        /// once, after all the steps.
        /// </summary>
        private void popupMenuUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            for (int index = 0; index <= (int)e.Item.Tag; index++)
            {
                _Project.UndoManager.Undo();
            }
            _Project.RefreshViews();
        }

        /// <summary>
        /// Clears the old links, then rebuilds the drop-down on every opening from
        /// Last20UndoDescriptions. Entries are tagged 0, 1, 2 and so on in the order returned, and
        /// popupMenuUndo_ItemClick reads that tag as the number of extra undo steps.
        /// </summary>
        private void popupMenuUndoMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            popupMenuUndoMenu.ClearLinks();
            int tagValue = 0;
            foreach (string description in _Project.UndoManager.Last20UndoDescriptions())
            {
                BarItem barButton = new BarButtonItem(barManager1, description);
                barButton.ItemClick += new ItemClickEventHandler(popupMenuUndo_ItemClick);
                barButton.Tag = tagValue++;
                popupMenuUndoMenu.AddItem(barButton);
            }
        }

        /// <summary>
        /// Snapshots the language and unit settings before the dialog, so that after OK only what
        /// actually changed is re-applied. NotifyPreferencesUpdated goes out on any OK, and Cancel
        /// does nothing. With no project open, the dialog edits the default settings.
        /// </summary>
        private void mnuEditProgramSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            string prevLanguage = LocalizationMgr.CurrentCultureName;
            bool prevMetric = UnitsMgr.IsMetric;
            bool prevImperialFeetAndInches = UnitsMgr.ImperialFeetAndInches;

            DialogResult dr = AppSettingsMgr.EditSettings(ShotPlus.Properties.StrResources.stEditProgramSettings, isDefaultSettings: _Project == null);
            if (dr == DialogResult.OK)
            {
                if (LocalizationMgr.CurrentCultureName != prevLanguage)
                {
                    AfterChangeLanguage();
                    UpdateSelectedLanguage();
                }
                if (UnitsMgr.IsMetric != prevMetric || UnitsMgr.ImperialFeetAndInches != prevImperialFeetAndInches)
                {
                    UpdateSelectedDisplayUnits();
                }
                NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
            }
        }

        /// <summary>
        /// This handler also fires for items being unchecked; only the newly checked item acts. A
        /// missing tag falls back to "en", and a case-insensitive match with the current culture
        /// skips the reload.
        /// </summary>
        private void mnuLanguage_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if ((e.Item as BarCheckItem)?.Checked ?? false)
            {
                string language = e.Item.Tag as string ?? "en";
                if (!String.Equals(language, LocalizationMgr.CurrentCultureName, StringComparison.OrdinalIgnoreCase))
                {
                    LocalizationMgr.CurrentCultureName = language;
                    AfterChangeLanguage();
                    // Invalidate followed by Refresh makes the GL view repaint at once with the
                    // new language.
                    glControl1.Invalidate();
                    glControl1.Refresh();
                }
            }
        }

        /// <summary>
        /// Any checked item other than mnuDisplayUnitsMetric counts as imperial. Feet-and-inches is
        /// enabled only in imperial mode. Nothing happens if the chosen system is already active.
        /// </summary>
        private void mnuDisplayUnits_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if ((e.Item as BarCheckItem)?.Checked ?? false)
            {
                bool metric = e.Item == mnuDisplayUnitsMetric;
                if (metric != UnitsMgr.IsMetric)
                {
                    mnuDisplayUnitsImperialFeetAndInches.Enabled = !metric;
                    UnitsMgr.SetUnits(metric);
                    NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
                }
            }
        }

        /// <summary>
        /// Applies the item's current check state, then broadcasts the change in the same way as
        /// the other unit handlers.
        /// </summary>
        private void mnuDisplayUnitsImperialFeetAndInches_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            UnitsMgr.SetImperialFeetAndInches(mnuDisplayUnitsImperialFeetAndInches.Checked);
            NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
        }

        /// <summary>
        /// Order matters here. Confirmation comes first because RemoveConfirmed may narrow the
        /// selection; next, rows with a baseline get their holes selected too; only then does the
        /// action run. The _Project check comes before RemoveConfirmed, which dereferences
        /// _Project. Afterwards the selection layer is invalidated, the views are redrawn and the
        /// menu states are recomputed. A refused confirmation changes nothing.
        /// </summary>
        private void RemoveItems(Action removeItemAction)
        {
            if (_Project != null && removeItemAction != null && RemoveConfirmed())
            {
                // Only rows attached to a baseline have their holes added; rows with a null
                // Baseline stay selected as they are.
                List<SPRow> rows = _Project.Selected<SPRow>().Where(x => x.Baseline != null)
                    .ToList();
                if (rows.Any())
                {
                    List<BaseNode> holes = rows.SelectMany(x => x.Holes).ToList();
                    _Project.SelectRange(holes, false, false);
                }
                removeItemAction();
                _Project.LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
                _Project.RefreshViews();

                UpdateEnableState();
            }
        }

        /// <summary>
        /// Returns true to go ahead with removal. If any selected baseline contains a partially
        /// loaded hole, the user gets a plain OK/Cancel for the whole selection, and no narrowing
        /// is offered. Otherwise loaded holes are gathered from the selected holes and from inside
        /// the selected rows. The user may then remove them (Yes), keep them (No) or cancel.
        /// </summary>
        private bool RemoveConfirmed()
        {
            List<BaseEntity> targets = _Project.Selected().ToList();
            if (targets.OfType<SPBaseline>().SelectMany(x => x.Rows).SelectMany(y => y.Holes.OfType<SPHole>()).Any(z => z.IsPartiallyLoaded()))
            {
                DialogResult dr = XtraMessageBox.Show(this, ShotPlus.Properties.StrResources.stConfirmRemoveBaselinesWithLoadedHoles, 
                    ShotPlus.Properties.StrResources.stConfirmation, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                return (dr == DialogResult.OK);
            }
            else
            {
                // Example: a selected loaded hole plus a selected row of four holes, one of them
                // loaded. nLoadedHoles goes from 1 to 2. removeHoles holds both loaded holes and
                // the row, and retainHoles holds the row's three unloaded holes.
                List<SPHole> loadedHoles = targets.OfType<SPHole>().Where(o => o.IsPartiallyLoaded()).ToList();
                int nLoadedHoles = loadedHoles.Count();

                List<BaseEntity> removeHoles = new List<BaseEntity>(loadedHoles);
                // Collects the unloaded holes of every selected row, whether or not that row also
                // has loaded holes.
                List<BaseEntity> retainHoles = new List<BaseEntity>(); // rows w/o loaded holes
                foreach (SPRow row in targets.OfType<SPRow>())
                {
                    bool hasLoadedHoles = false;
                    foreach (SPHole hole in row.Holes.OfType<SPHole>())
                    {
                        if (hole.IsPartiallyLoaded())
                        {
                            hasLoadedHoles = true;
                            removeHoles.Add(hole);
                            ++nLoadedHoles;
                        }
                        else
                        {
                            retainHoles.Add(hole);
                        }
                    }
                    // A row holding any loaded hole is itself marked for deselection. On No, that
                    // row is therefore not removed, but its unloaded holes are.
                    if (hasLoadedHoles)
                    {
                        removeHoles.Add(row);
                    }
                }
                // When the selection contains no loaded holes, removal goes ahead without asking.
                if (removeHoles.Any())
                {
                    DialogResult dr = XtraMessageBox.Show(this, String.Format(ShotPlus.Properties.StrResources.stConfirmRemoveWithLoadedHoles, nLoadedHoles),
                        ShotPlus.Properties.StrResources.stConfirmation, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Yes keeps the selection as it is. No deselects the loaded holes and their
                    // rows, selects the retained holes instead, and then proceeds. Cancel, or
                    // closing the box, returns false.
                    switch (dr)
                    {
                        case DialogResult.Yes:
                            return true;
                        case DialogResult.No:
                            _Project.DeselectRange(removeHoles);
                            _Project.SelectRange(retainHoles, false);
                            return true;
                        default:
                            return false;
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Copies the GL control's rendered image to the clipboard; there is no project check.
        /// </summary>
        private void mnuEditCopyImage_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl1.CopyToClipboard();
        }

        /// <summary>
        /// Each selection command below works only with a project loaded, and redraws so the
        /// changed highlighting shows.
        /// </summary>
        private void mnuEditSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.SelectAll();
                _Project.RefreshViews();
            }
        }

        private void mnuEditSelectInvert_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.SelectInvert();
                _Project.RefreshViews();
            }
        }

        private void mnuEditSelectNone_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.SelectNone();
                _Project.RefreshViews();
            }
        }

        private void mnuEditSelectLike_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.SelectLike();
                _Project.RefreshViews();
            }
        }

        private void mnuEditSelectExactly_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.SelectExact();
                _Project.RefreshViews();
            }
        }

        /// <summary>
        /// Passes the tool manager to the project's Edit together with null and -1, then redraws
        /// the views.
        /// </summary>
        private void mnuEditEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.Edit(_ToolManager, null, -1);
                _Project.RefreshViews();
            }
        }

        /// <summary>
        /// After OK, reloads form-held state from the project's user settings: the summary block
        /// position and the volume radio mode. NotifyPreferencesUpdated is posted even when no
        /// project is open.
        /// </summary>
        private void mnuEditProperties_ItemClick(object sender, ItemClickEventArgs e)
        {
            DialogResult dr = AppSettingsMgr.EditDataCaption(ShotPlus.Properties.StrResources.stEditBlastProperties);
            if (dr == DialogResult.OK)
            {
                if (_Project != null)
                {
                    _SavedSummaryBlockPosition = _Project.UserSettings.SummaryBlockPosition;
                    this.SetVolumeCalculatorMode((SPVolumeInstance.VolumeCalculationDepthType)_Project.UserSettings.VolumesCalculationMode);
                    IInvalidationSet invs = SPInvalidationSet.INVLD_ALL;
                    invs.Clear(SPInvalidationSet.INVLD_STRATA_SURF);   // as well as recalc, do not yet refresh stratablock position
                    _Project.Invalidate(invs);
                    _Project.RefreshViews();
                }
                NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
            }
        }

        private void mnuEditSiteCoordinateSystem_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Builds the usage categories the product dialog shows as a union of bit flags; product
        /// timing is added only in pyrotechnics-only mode. The project is marked dirty only when
        /// the dialog reports a change, but SetModified runs either way.
        /// </summary>
        private void mnuEditResourceAvailability_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmNewProductAvailableDlg.ShowTypes showTypes =
                    frmNewProductAvailableDlg.ShowTypes.Usage_NewHoleParameters
                  | frmNewProductAvailableDlg.ShowTypes.Usage_UseInEmulsionTransfer
                  | frmNewProductAvailableDlg.ShowTypes.Usage_LimitPrimLength
                  | frmNewProductAvailableDlg.ShowTypes.Usage_FiringSystem;
            if (SPFeatures.PyrotechnicsOnly)
            {
                showTypes |= frmNewProductAvailableDlg.ShowTypes.Usage_ProductTiming;
            }
            if (frmNewProductAvailableDlg.Execute(this, _Project.PickLists, showTypes))
            {
                NotificationMgr.PostNotification(new NotifyProductLengthsUpdate());
                _Project.IsDirty = true;
            }
            SetModified();
        }

        /// <summary>
        /// Opens the template list for the "spf" kind with the current project, and writes to the
        /// session log whatever the outcome.
        /// </summary>
        private void mnuEditTemplates_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmTemplateList.Execute(this, "spf", _Project);
            AppUtils.LogSession("Completed edit templates");
        }

        /// <summary>
        /// On OK, the project is marked dirty, the resource palette is resynced if it is shown and
        /// the undo state is reset. Everything is invalidated and redrawn even after Cancel.
        /// </summary>
        private void mnuEditDesignData_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                if (frmDesignData.Execute(this, _Project))
                {
                    // Update the resource list panel
                    _Project.IsDirty = true;
                    if (dockISPalette.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                    {
                        ucISPalette1.Sync(_Project.Resources);
                    }
                    // For this particular design data it changes the id of the blast, need to reset everything in undo manager. 
                    this.UndoStateChanged();
                }
                _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
                _Project.RefreshViews();
            }
        }

        /// <summary>
        /// Clears the selection before undoing, then redraws with RefreshViews(true). The resource
        /// palette is resynced and the encoding path bar reset, each only when visible. The two
        /// notifications let observers re-read baselines, monitors and entity lists after the undo.
        /// </summary>
        private void mnuEditUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.SelectNone();
            _Project.UndoManager.Undo();
            _Project.RefreshViews(true);
            if (dockISPalette.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
            {
                ucISPalette1.Sync(_Project.Resources);
            }
            if (dockEncodingPath.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
            {
                ucEncodingPathBar1.Reset();
            }
            NotificationMgr.PostNotification(new NotifyBaselineOrMonitorChanged());
            NotificationMgr.PostNotification(new NotificationAddDeleteEntity());
            SetModified();
        }

        /// <summary>
        /// Follows the undo sequence, but redraws with plain RefreshViews and leaves the palette
        /// and the encoding path bar as they are.
        /// </summary>
        private void mnuEditRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.SelectNone();
            _Project.UndoManager.Redo();
            _Project.RefreshViews();
            NotificationMgr.PostNotification(new NotifyBaselineOrMonitorChanged());
            NotificationMgr.PostNotification(new NotificationAddDeleteEntity());
            SetModified();
        }

        /// <summary>
        /// Lays the palette out vertically when it is docked left or right. When floating, the
        /// window is sized to the palette's needed width plus 5, and to its needed height plus
        /// DOCK_PANEL_HEADER_HEIGHT to leave room for the panel header.
        /// </summary>
        private void dockISPalette_DockChanged(object sender, EventArgs e)
        {
            ucISPalette1.VerticalMode = dockISPalette.Dock == DevExpress.XtraBars.Docking.DockingStyle.Left || dockISPalette.Dock == DevExpress.XtraBars.Docking.DockingStyle.Right;

            if (dockISPalette.Dock == DevExpress.XtraBars.Docking.DockingStyle.Float)
            {
                dockISPalette.FloatSize = new Size(ucISPalette1.NecessaryWidth() + 5,
                    ucISPalette1.NecessaryHeight() + DOCK_PANEL_HEADER_HEIGHT);
            }
        }

        private void dockManager1_Sizing(object sender, DevExpress.XtraBars.Docking.SizingEventArgs e)
        {
        }

        /// <summary>
        /// Paints the print overlays onto a GDI+ page in a fixed order: grid, hole state legend,
        /// hole flags legend, tie legend, axes, then the summary block. The summary block is always
        /// drawn; visibility switches decide each of the others. startY is passed by reference into
        /// both hole legends, so the flags legend starts where the state legend left off. All
        /// styling comes from the parameters.
        /// </summary>
        public void AfterPrintRenderBeta(Graphics gr, RectangleF rect, bool blackAndWhite, float textSize, int logoHeight, bool screenPrint, int startY)
        {
            // Grid
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eView_Grid))
            {
                glControl1.PrintGrid(gr, rect, glControl1);
            }

            // Hole state legend
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eView_HoleStates))
            {
                SPHoleViewObj.PrintRenderHoleStateLegend(gr, rect, blackAndWhite, textSize, screenPrint, ref startY);
            }
            // Hole flags legend
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eView_HoleFlags))
            {
                SPHoleViewObj.PrintRenderHoleFlagsLegend(gr, rect, _Project, blackAndWhite, textSize, screenPrint, ref startY);
            }
            // Tie legend
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eShow_TieLegend))
            {
                // The line weight defaults to 1, and is replaced by the weight of layer ID 8 when
                // that layer exists.
                float weight = 1.0F;
                if (_Project != null && _Project.LayerManager != null)
                {
                    // Get the LineWeight for the Hole layer.
                    ILayer holeLayer = _Project.LayerManager.LayerByID(8);
                    if (holeLayer != null)
                    {
                        weight = holeLayer.LineWeight;
                    }
                }
                SPTieLegend.PrintTieLegend(_Project, gr, rect, blackAndWhite, weight, textSize, screenPrint);
            }

            // Compass
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eShow_Axes))
            {
                glControl1.PrintAxes(gr, rect, blackAndWhite, logoHeight, true);
            }

            // Strata Measures
            SPSummaryBlock summaryBlock = new SPSummaryBlock(_Project);
            summaryBlock.Draw(gr, rect, screenPrint);
        }

        /// <summary>
        /// Follows the same sequence as AfterPrintRenderBeta, but the colour mode, text size and
        /// logo height come from _BlastPrintManager. startY begins at 0, and the screen-print flag
        /// is false.
        /// </summary>
        public void AfterPrintRender(Graphics gr, RectangleF rect, object data)
        {
            // Grid
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eView_Grid))
            {
                glControl1.PrintGrid(gr, rect, glControl1);
            }

            int startY = 0;
            // Hole state legend
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eView_HoleStates))
            {
                SPHoleViewObj.PrintRenderHoleStateLegend(gr, rect, _BlastPrintManager.BlackAndWhite, (float)_BlastPrintManager.TextSize, false, ref startY);
            }

            // Hole flags legend
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eView_HoleFlags))
            {
                SPHoleViewObj.PrintRenderHoleFlagsLegend(gr, rect, _Project, _BlastPrintManager.BlackAndWhite, (float)_BlastPrintManager.TextSize, false, ref startY);
            }

            // Tie legend
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eShow_TieLegend))
            {
                float weight = 1.0F;
                if (_Project != null && _Project.LayerManager != null)
                {
                    // Get the LineWeight for the Hole layer.
                    ILayer holeLayer = _Project.LayerManager.LayerByID(8);
                    if (holeLayer != null)
                    {
                        weight = holeLayer.LineWeight;
                    }
                }

                SPTieLegend.PrintTieLegend(_Project, gr, rect, _BlastPrintManager.BlackAndWhite, weight, (float)_BlastPrintManager.TextSize, false);
            }

            // Compass
            if (_Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.eShow_Axes))
            {
                glControl1.PrintAxes(gr, rect, _BlastPrintManager.BlackAndWhite, _BlastPrintManager.LogoHeight, true);
            }

            // Strata Measures
            SPSummaryBlock summaryBlock = new SPSummaryBlock(_Project);
            summaryBlock.Draw(gr, rect, false);
        }

        /// <summary>
        /// Syncs the reverse draw order check mark with the GL control each time the View menu
        /// opens.
        /// </summary>
        private void mnuView_Popup(object sender, EventArgs e)
        {
            mnuReverseDrawOrder.Checked = glControl1.ReverseDrawOrder;
        }
    }
}
