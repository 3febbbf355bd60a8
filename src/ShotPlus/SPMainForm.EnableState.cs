/*
 * Sets the enabled, visible and pressed state of the main window's menu items, toolbar buttons and
 * bars from the open project held in _Project: whether there is one, its Readonly flag, its
 * selection, its holes, its blaster model, feature flags and user preferences. UpdateEnableState
 * makes one pass over the whole interface and calls UndoStateChanged near its end, so the undo and
 * redo items end up reflecting the project's undo manager. Bar visibility goes through
 * SetBarVisibility, which also reads the per-bar _BarVisibility table. Other helpers reapply
 * localized resources after a culture change and show a single, lazily created taskbar popup for
 * notifications.
 */
using Adapa.WinForms;
using DevExpress.XtraEditors;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Cosmos;
using Galmevo.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BarItem = DevExpress.XtraBars.BarItem;

namespace Galmevo.ShotPlus
{
    /// <summary>
    /// The main window form.
    /// </summary>
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        private void UpdateEnableState()
        {
            // Most conditions below start with blastLoaded, so the && short-circuits and _Project
            // is never dereferenced when no project is open.
            var blastLoaded = _Project != null;
            var blastFile = blastLoaded && !string.IsNullOrWhiteSpace(_FileName);
            var haveSelection = blastLoaded && _Project.SelectionCount > 0;
            // Count() enumerates the whole hole sequence just to learn whether it is empty.
            var haveHoles = blastLoaded && _Project.Holes().Count() > 0;

            // The template entry is shown only when the new-blast assistant preference is off; the
            // preference defaults to true, so the entry is hidden unless the user turns the
            // assistant off.
            mnuFileNewFromTemplate.Visibility = FromBool(!AppUtils.UserData.asBool("General/ShowNewBlastAssistant", true));

            // In a read-only project, items that would change the blast (save, import, most
            // exports) are disabled, while viewing, printing and some exports stay available.
            mnuFileSave.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileSaveAs.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileSaveAsTemplate.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileClose.Enabled = blastLoaded;
            mnuFileImport.Enabled = blastLoaded && !_Project.Readonly;
            mnuPrintSub.Enabled = blastLoaded;
            mnuPrintReports.Enabled = blastLoaded;
            mnuFilePrintView.Enabled = blastLoaded;
            mnuPrintMgrTool.Enabled = blastLoaded;
            mnuFilePrintView.Enabled = blastLoaded;
            mnuToolsSurveyAssessment.Enabled = blastLoaded;
            mnuFileImportGeoTif.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileImportIredesPlanFile.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileImportIredesQuality.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExport.Enabled = blastLoaded;
            mnuFileExportDeckTable.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportDXF.Enabled = blastLoaded;
            mnuFileExportEls.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportFiringDataCosines.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportFiringExtendedCosines.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportIredes.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportLeica.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportLoadSheet.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportMineSight3D.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileMineSight3D.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportQuantities.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportStrataDepths.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportStrataPositions.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportStrataIntercepts.Enabled = blastLoaded && !_Project.Readonly;
            barFileExportStrataIntercepts.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportSurpac.Enabled = blastLoaded && !_Project.Readonly;
            mnuFileExportText.Enabled = blastLoaded;
            mnuFileExportKml.Enabled = blastLoaded;
            mnuFileExportProfileLogs.Enabled = blastLoaded;
            mnuFileMerge.Enabled = blastLoaded && !_Project.Readonly;

            // Cut, copy, delete and edit also need at least one selected object; paste instead
            // depends on PasteAvailable, regardless of the selection.
            mnuEditCut.Enabled = blastLoaded && haveSelection && !_Project.Readonly;
            mnuEditCopy.Enabled = blastLoaded && haveSelection && !_Project.Readonly;
            mnuEditPaste.Enabled = blastLoaded && _Project.PasteAvailable() && !_Project.Readonly;
            mnuEditDelete.Enabled = blastLoaded && haveSelection && !_Project.Readonly;
            mnuEditEdit.Enabled = blastLoaded && haveSelection && !_Project.Readonly;
            mnuEditBlastOutcomes.Enabled = blastLoaded && !_Project.Readonly;
            mnuEditCopyImage.Enabled = blastLoaded;
            mnuEditDesignData.Enabled = blastLoaded && !_Project.Readonly;
            mnuEditEdit.Enabled = blastLoaded && !_Project.Readonly;
            mnuEditProperties.Enabled = blastLoaded && !_Project.Readonly;
            mnuEditRedo.Enabled = blastLoaded && !_Project.Readonly;
            mnuEditResourceAvailability.Enabled = blastLoaded;
            mnuEditResourceCostScheme.Enabled = blastLoaded && !_Project.Readonly;
            mnuCalculationsProjectCosts.Enabled = blastLoaded;
            mnuEditSelect.Enabled = blastLoaded;
            mnuEditSelectAll.Enabled = blastLoaded;
            mnuEditSelectInvert.Enabled = blastLoaded;
            mnuEditSelectExactly.Enabled = blastLoaded;
            mnuEditSelectLike.Enabled = blastLoaded;
            mnuEditSelectNone.Enabled = blastLoaded;
            mnuEditSelectReverseOrder.Enabled = blastLoaded;
            // Templates do not depend on a project, so this item is enabled even when nothing is
            // open.
            mnuEditTemplates.Enabled = true;
            mnuEditUndo.Enabled = blastLoaded && !_Project.Readonly;

            mnuView.Enabled = blastLoaded;
            mnuViewRowCheckView.Enabled = blastLoaded;
            // Fly-through stays disabled whatever the project state.
            mnuViewFlyThru.Enabled = false;
            mnuViewSectionView.Enabled = blastLoaded;
            mnuFrontRowTool.Enabled = blastLoaded;
            mnuViewSetBlastOrientation.Enabled = blastLoaded;
            mnuViewSummaryBlock.Enabled = blastLoaded;
            // Down is the pressed state of the toggle: the summary block counts as shown whenever
            // its position is anything other than None.
            mnuViewSummaryBlock.Down = _Project != null && _Project.UserSettings.SummaryBlockPosition != SummaryBlockPosition.None;

            mnuCalculations.Enabled = blastLoaded;
            mnuToolsVibrationAnalysis.Enabled = _Project != null && !_Project.Readonly;
            mnuToolsRockManager.Enabled = _Project != null && !_Project.Readonly;
            mnuToolsMeasureWhileDrilling.Enabled = _Project != null && !_Project.Readonly;
            mnuToolsAutoLoading.Enabled = blastLoaded;
            mnuToolsAutoLoadingApply.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsAutoloadingClear.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsAutoloadingEdit.Enabled = blastLoaded;
            mnuToolsAutoLoadingInitiationRules.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsLoadingReapply.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsApplyInitRules.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsConvert.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsCrossSection.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsEBS.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsHoles.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsProducts.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsRows.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsGeneralFunctions.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsSurfaces.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsTies.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsSurveyStations.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsEBSEditIncrements.Enabled = blastLoaded && !_Project.SPDesignData.EBSUseOffsets;
            // A blast boundary needs at least one hole; a loaded project with zero holes leaves
            // this item disabled.
            mnuToolsGeneralCreateBlastBounds.Enabled = blastLoaded && haveHoles;
            mnuCalculationsBlis.Enabled = blastLoaded && !_Project.Readonly;
            mnuToolsHoleFindHoles.Enabled = blastLoaded;
            mnuToolsHolesFindHolesByID.Enabled = blastLoaded;
            // Items tied to electronic initiation are disabled when the pyrotechnics-only feature
            // flag is set.
            mnuToolsHolesFindHolesByEBSInitID.Enabled = blastLoaded && !Galmevo.Utils.SPFeatures.PyrotechnicsOnly;
            mnuToolsHolesFindHolesEmpty.Enabled = blastLoaded;
            mnuToolsHolesFindHolesMisfires.Enabled = blastLoaded;
            mnuToolsHolesFindHolesUnprogrammedEBSInits.Enabled = blastLoaded && !Galmevo.Utils.SPFeatures.PyrotechnicsOnly;
            mnuToolsHolesFindHolesNext.Enabled = blastLoaded;
            mnuToolsHolesDeleteOutsidePolygon.Enabled = blastLoaded;

            // The tool manager is switched as a whole first; the lines that follow then set
            // individual tool items by blaster type and read-only state.
            _ToolManager.SetEnableAllTools(blastLoaded);
            // Only Encoder3 and Encoder4 count as encoder blasters; with no project,
            // isEncoderBlaster is false, so notEBSBlaster is true, but every use below also
            // requires blastLoaded.
            var isEncoderBlaster = blastLoaded && (_Project.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.Encoder3 || _Project.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.Encoder4);
            var notEBSBlaster = !isEncoderBlaster;

            mnuIkonLoggerTool.Enabled = !Galmevo.Utils.SPFeatures.PyrotechnicsOnly && blastLoaded && !_Project.Readonly && notEBSBlaster;
            mnuTieTool.Enabled = blastLoaded && !_Project.Readonly && notEBSBlaster;
            mnuDummyTool.Enabled = blastLoaded && !_Project.Readonly && notEBSBlaster;
            mnuTieTool.Visibility = FromBool(blastLoaded && notEBSBlaster);
            mnuDummyTool.Visibility = FromBool(blastLoaded && !_Project.Readonly && notEBSBlaster);
            // The encoding path tool is the counterpart of the tie, dummy and lead-in tools: it is
            // visible only for encoder blasters, and those tools only for other blasters.
            mnuEncodingPathTool.Visibility = FromBool(blastLoaded && !_Project.Readonly && !notEBSBlaster);
            mnuLeadinTool.Enabled = blastLoaded && !_Project.Readonly && notEBSBlaster;
            mnuLeadinTool.Visibility = FromBool(blastLoaded && notEBSBlaster);
            mnuInHoleDetLoadingTool.Visibility = FromBool(blastLoaded && !_Project.Readonly && notEBSBlaster);
            mnuTableView.Enabled = blastLoaded;
            // Hole locking also requires the BlastSurvey feature flag.
            mnuUnlockHoles.Enabled = blastLoaded && SPFeatures.BlastSurvey && !_Project.Readonly;
            mnuLockHolesTool.Enabled = blastLoaded && SPFeatures.BlastSurvey && !_Project.Readonly;
            barButtonTargetRadius.Enabled = blastLoaded;
            mnuVolumeCalculatorMode3.Enabled = blastLoaded;

            // With no project open, this block is skipped and these drawing tools keep whatever
            // visibility they had before.
            if (blastLoaded)
            {
                mnuPointTool.Visibility = FromBool(!_Project.Readonly);
                mnuTextTool.Visibility = FromBool(!_Project.Readonly);
                mnuArrowTool.Visibility = FromBool(!_Project.Readonly);
                mnuPolyLineTool.Visibility = FromBool(!_Project.Readonly);
                mnuPolyGonTool.Visibility = FromBool(!_Project.Readonly);
                mnuCircleTool.Visibility = FromBool(!_Project.Readonly);
                mnuNorthPointTool.Visibility = FromBool(!_Project.Readonly);
                mnuLoadingTool.Visibility = FromBool(!_Project.Readonly);
            }

            // The flag reads false only while the bars below are shown or hidden by code, and is
            // set back to true straight afterwards.
            _UserSetBarVisibility = false;

            SetBarVisibility(barDrawingTools, blastLoaded);
            SetBarVisibility(barViewTools, blastLoaded);
            // Survey, design and BlastIQ bars are hidden for read-only projects; the EBS bar is
            // also hidden under the pyrotechnics-only flag.
            SetBarVisibility(barSurveyTools, blastLoaded && !_Project.Readonly);
            SetBarVisibility(barBlastDesignTools, blastLoaded && !_Project.Readonly);
            SetBarVisibility(barLoadingTools, blastLoaded);
            SetBarVisibility(barEBSTools, blastLoaded && !_Project.Readonly && !Galmevo.Utils.SPFeatures.PyrotechnicsOnly);
            SetBarVisibility(barBlastManagement, blastLoaded);
            SetBarVisibility(barBlastIqTools, blastLoaded && !_Project.Readonly);

            _UserSetBarVisibility = true;

            // BLIS logoff is enabled whether or not a project is open.
            mnuToolsBlisLogoff.Enabled = true;

            mnuCosmosExportDrillPlan.Enabled = blastLoaded;
            mnuCosmosImportDrillPlan.Enabled = blastLoaded;
            mnuBlastiqMoveHoles.Enabled = blastLoaded;

            mnuBlastIQSetSiteAndResources.Enabled = blastLoaded;
            mnuBlastIQExportHoleHistories.Enabled = blastLoaded;
            mnuBlastIQExportDeckHistories.Enabled = blastLoaded;
            mnuBlastIQBlastProperties.Enabled = blastLoaded;
            mnuBlastIQImportFiredHolePositions.Enabled = blastLoaded;
            mnuBlastIqBlastReport.Enabled = blastLoaded;

            // The activation entry appears only when licensing uses a legacy product key.
            mnuHelpActivation.Visibility = FromBool(CosmosLicenceMgr.UsingLegacyProductKey);
            // Runs after the undo and redo assignments above and replaces them with the undo
            // manager's actual state.
            UndoStateChanged();
            DoLockBtnCheck();

            mnuSnapToObject.Enabled = blastLoaded && !_Project.Readonly;

            // When the user preference for snapping to objects is on, grid snapping is switched
            // off, so the two are never active together after this method runs.
            if (AppUtils.UserData.NavigatePath("").asBool("General/SnapObjects") && glControl1.SnapToGrid)
                glControl1.SnapToGrid = false;

            mnuViewLayerManager.Enabled = blastLoaded;
            mnuViewFilterAndSearch.Enabled = blastLoaded;
            // The grid toggle mirrors the control's current grid setting.
            mnuViewGrid.Down = glControl1.ShowGrid;
        }

        /// <summary>
        /// Change the visibility of a bar, only if the visibility was not specified by user
        /// </summary>
        private void SetBarVisibility(DevExpress.XtraBars.Bar bar, bool condition)
        {
            // All three conditions must hold: for example, with a project loaded but no visible
            // links on the bar, the bar stays hidden; an entry of false in _BarVisibility hides it
            // too.
            bar.Visible = condition && bar.VisibleLinks.Count > 0 && _BarVisibility[bar];
        }

        void UndoStateChanged()
        {
            // Both items are disabled first, so with no project they stay disabled and their hints
            // are left unchanged.
            mnuEditUndo.Enabled = false;
            mnuEditRedo.Enabled = false;
            if (_Project == null)
                return;
            mnuEditUndo.Enabled = _Project.UndoManager.CanUndo();
            // The hint joins the localized verb and the description of the next undoable step,
            // separated by a space.
            mnuEditUndo.Hint = Properties.StrResources.stUndo + " " + _Project.UndoManager.NextUndoDescription();
            mnuEditRedo.Enabled = _Project.UndoManager.CanRedo();
            mnuEditRedo.Hint = Properties.StrResources.stRedo + " " + _Project.UndoManager.NextRedoDescription();
            // Called last, after the undo and redo state has been refreshed.
            SetModified();
        }
        void AfterChangeLanguage()
        {
            // UI preferences are saved before any resources are reapplied, so the current window
            // state is stored before resource values overwrite form properties.
            _UIPrefs.Save();
            SuspendLayout();
            // The resource manager is built from the runtime form type, and the form, the bars and
            // the bar items are refreshed from the newly selected culture.
            var resources = new ComponentResourceManager(GetType());
            resources.ApplyResources(this, "$this");
            SetFormCaption();
            LocalizationMgr.RefreshControlResources(resources, this);
            foreach (DevExpress.XtraBars.Bar bar in barManager1.Bars)
            {
                // Bars are looked up in the resources by their BarName.
                resources.ApplyResources(bar, bar.BarName);
            }
            foreach (var item in barManager1.Items)
            {
                // Bar items are looked up by their Name, via a cast to BarItem.
                resources.ApplyResources(item, (item as BarItem).Name);
            }
            // The error-report address comes from the string resources, so it is read again in the
            // new culture.
            AppUtils.ErrorEmail = Properties.StrResources.stErrorEmail;
            ResumeLayout();
            _UIPrefs.RememberForm(false);
            // Posts a culture-changed notification after this form has been relocalized.
            NotificationMgr.PostNotification(new Utils.NotificationCultureChanged());
        }

        /// <summary>
        /// The notifier window is created on the first call and then reused; backgroundImage is
        /// applied only at that creation, so later calls do not change the background.
        /// </summary>
        private void SetNotificationWindow(Bitmap backgroundImage= null)
        {
            if (frmTaskbarNotifier == null)
            {                
                frmTaskbarNotifier = new TaskbarNotifier();
                frmTaskbarNotifier.SetBackgroundBitmap(backgroundImage, null);
                // These fixed coordinates place the close button, title and text areas on the
                // popup's background image.
                frmTaskbarNotifier.SetCloseBitmap(Color.FromArgb(255, 0, 255), new Point(306, 40));
                frmTaskbarNotifier.TitleRectangle = new Rectangle(176, 34, 125, 28);
                frmTaskbarNotifier.ContentRectangle = new Rectangle(120, 63, 183, 50);
                frmTaskbarNotifier.CloseClickable = true;
            }
        }

        private void ShowNotification(string title, string msg, Bitmap backgroundImage = null)
        {
            // Makes sure the popup exists before its Visible state is read.
            SetNotificationWindow(backgroundImage);            
            // While a popup is already showing, the call does nothing: the new message is not
            // shown, is not recorded and does not reach the status bar.
            if (!frmTaskbarNotifier.Visible)
            {
                // By default the popup is anchored at the bottom-right corner of the form's client
                // area, in screen coordinates.
                Point showPos = PointToScreen(new Point(ClientRectangle.Right, ClientRectangle.Bottom));

                foreach (Control c in Controls)
                {
                    // If an MDI client area is present, the first one found replaces that anchor
                    // with its own bottom-right corner, one pixel above the bottom edge.
                    if (c is MdiClient)
                    {
                        showPos = c.PointToScreen(new Point(c.ClientRectangle.Right, c.ClientRectangle.Bottom - 1));
                        break;
                    }
                }

                // The last caption, message and time are recorded before deciding how to display
                // them, so they are kept even when popups are turned off.
                _LastTaskbarNotifierCaption = title;
                _LastTaskbarNotifierMessage = msg;
                _LastTaskbarNotifierTime = DateTime.Now;

                // Popups are on by default; when the user turns them off, the message goes to the
                // status bar instead.
                if (AppUtils.UserData.asBool("General/ShowAlerts", true))
                    frmTaskbarNotifier.Show(title,
                       msg,
                       100, // move up 
                       30000, // pause
                       500, // move down
                       showPos);
                else
                    SetStatus(msg);

                // The notification button and the message timer are switched on whichever way the
                // message was shown.
                barButtonNotification.Enabled = true;
                timerNotificationMsg.Enabled = true;
            }
        }
    }

}
