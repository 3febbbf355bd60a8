
/*
 * Finishes the form's designer setup by configuring the remaining bar items, editors, view
 * control, timers and dialogs, wiring their handlers, then ending initialization and resuming
 * layout.
 */
namespace Galmevo.ShotPlus
{
    using DevExpress.XtraEditors;
#pragma warning disable 108,114

    public partial class SPMainForm : DevExpress.XtraEditors.XtraForm, System.ComponentModel.ISynchronizeInvoke, Adapa.WinForms.INotifyObserver, Adapa.WinForms.IProgressStatusControl, Galmevo.SPCommon.Classes.IHasToolManager
    {
        private void InitializeComponentPart9()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Galmevo.ShotPlus.SPMainForm));
            this.mnuISPaletteAddProduct.CategoryGuid = new System.Guid("4c80b589-d2fb-4ac6-abb0-244ef0338da2");
            this.mnuISPaletteAddProduct.Id = 313;
            this.mnuISPaletteAddProduct.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuISPaletteAddProduct.ImageOptions.Image")));
            this.mnuISPaletteAddProduct.Name = "mnuISPaletteAddProduct";
            this.mnuISPaletteAddProduct.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            resources.ApplyResources(this.barPopupISPaletteSelect, "barPopupISPaletteSelect");
            this.barPopupISPaletteSelect.CategoryGuid = new System.Guid("4c80b589-d2fb-4ac6-abb0-244ef0338da2");
            this.barPopupISPaletteSelect.Id = 314;
            this.barPopupISPaletteSelect.Name = "barPopupISPaletteSelect";
            resources.ApplyResources(this.barPopupISPaletteClear, "barPopupISPaletteClear");
            this.barPopupISPaletteClear.CategoryGuid = new System.Guid("4c80b589-d2fb-4ac6-abb0-244ef0338da2");
            this.barPopupISPaletteClear.Id = 315;
            this.barPopupISPaletteClear.Name = "barPopupISPaletteClear";
            resources.ApplyResources(this.mnuToolsProductsNewSurfaceType, "mnuToolsProductsNewSurfaceType");
            this.mnuToolsProductsNewSurfaceType.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsProductsNewSurfaceType.Id = 362;
            this.mnuToolsProductsNewSurfaceType.Name = "mnuToolsProductsNewSurfaceType";
            resources.ApplyResources(this.mnuToolsProductsChangeSurfaceProductType, "mnuToolsProductsChangeSurfaceProductType");
            this.mnuToolsProductsChangeSurfaceProductType.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsProductsChangeSurfaceProductType.Id = 363;
            this.mnuToolsProductsChangeSurfaceProductType.Name = "mnuToolsProductsChangeSurfaceProductType";
            resources.ApplyResources(this.mnuToolsProductsDeleteSurfaceProductType, "mnuToolsProductsDeleteSurfaceProductType");
            this.mnuToolsProductsDeleteSurfaceProductType.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsProductsDeleteSurfaceProductType.Id = 364;
            this.mnuToolsProductsDeleteSurfaceProductType.Name = "mnuToolsProductsDeleteSurfaceProductType";
            resources.ApplyResources(this.mnuToolsSurfaceSectionXYExport, "mnuToolsSurfaceSectionXYExport");
            this.mnuToolsSurfaceSectionXYExport.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsSurfaceSectionXYExport.Id = 405;
            this.mnuToolsSurfaceSectionXYExport.Name = "mnuToolsSurfaceSectionXYExport";
            this.barDoNothing.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barDoNothing.Id = 462;
            this.barDoNothing.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Blank;
            this.barDoNothing.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Blank;
            this.barDoNothing.Name = "barDoNothing";
            this.barDoNothing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barDoNothing_ItemClick);
            resources.ApplyResources(this.mnuFileExportMineSight3D, "mnuFileExportMineSight3D");
            this.mnuFileExportMineSight3D.CategoryGuid = new System.Guid("3fce4c90-47de-4ab0-91a2-882bb9a1580f");
            this.mnuFileExportMineSight3D.Id = 480;
            this.mnuFileExportMineSight3D.Name = "mnuFileExportMineSight3D";
            resources.ApplyResources(this.mnuBlisGetAvmTemplates, "mnuBlisGetAvmTemplates");
            this.mnuBlisGetAvmTemplates.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlisGetAvmTemplates.Id = 486;
            this.mnuBlisGetAvmTemplates.Name = "mnuBlisGetAvmTemplates";
            this.mnuBlisGetAvmTemplates.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            resources.ApplyResources(this.mnuBlisPutAvmTemplate, "mnuBlisPutAvmTemplate");
            this.mnuBlisPutAvmTemplate.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlisPutAvmTemplate.Id = 487;
            this.mnuBlisPutAvmTemplate.Name = "mnuBlisPutAvmTemplate";
            this.mnuBlisPutAvmTemplate.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
            this.barButtonItem6.Id = 500;
            this.barButtonItem6.Name = "barButtonItem6";
            this.barButtonItem6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolRelabelDupl_ItemClick);
            resources.ApplyResources(this.mnuViewPlanView, "mnuViewPlanView");
            this.mnuViewPlanView.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            this.mnuViewPlanView.Id = 540;
            this.mnuViewPlanView.Name = "mnuViewPlanView";
            this.mnuViewPlanView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewPlanView_ItemClick);
            resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
            this.barStaticItem1.Id = 568;
            this.barStaticItem1.Name = "barStaticItem1";
            this.mnuFileExportStrataIntercepts.Id = 574;
            this.mnuFileExportStrataIntercepts.Name = "mnuFileExportStrataIntercepts";
            resources.ApplyResources(this.mnuFileImportMwdSingleFile, "mnuFileImportMwdSingleFile");
            this.mnuFileImportMwdSingleFile.CategoryGuid = new System.Guid("d6e84eba-86cd-4656-9860-f6b29b99ab85");
            this.mnuFileImportMwdSingleFile.Id = 611;
            this.mnuFileImportMwdSingleFile.Name = "mnuFileImportMwdSingleFile";
            this.mnuFileImportMwdSingleFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileImportMwdSingleFile_ItemClick);
            this.mnuViewSummaryBlock.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuViewSummaryBlock, "mnuViewSummaryBlock");
            this.mnuViewSummaryBlock.CategoryGuid = new System.Guid("634bdd7d-4d23-47e2-88e5-082109c6fcfa");
            this.mnuViewSummaryBlock.Id = 660;
            this.mnuViewSummaryBlock.Name = "mnuViewSummaryBlock";
            this.mnuViewSummaryBlock.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewSummaryBlock_ItemClick);
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            this.repositoryItemProgressBar2.Name = "repositoryItemProgressBar2";
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.DisplayFormat.FormatString = "F1";
            this.repositoryItemSpinEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.EditFormat.FormatString = "F1";
            this.repositoryItemSpinEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.repositoryItemSpinEdit1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            resources.ApplyResources(this.repositoryItemComboVibCurrentSite, "repositoryItemComboVibCurrentSite");
            this.repositoryItemComboVibCurrentSite.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboVibCurrentSite.Buttons"))))});
            this.repositoryItemComboVibCurrentSite.Name = "repositoryItemComboVibCurrentSite";
            this.repositoryItemProgressBar4.Name = "repositoryItemProgressBar4";
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            resources.ApplyResources(this.repositoryItemSpinEdit3, "repositoryItemSpinEdit3");
            this.repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
            resources.ApplyResources(this.repositoryItemComboVibrationSites, "repositoryItemComboVibrationSites");
            this.repositoryItemComboVibrationSites.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboVibrationSites.Buttons"))))});
            this.repositoryItemComboVibrationSites.Name = "repositoryItemComboVibrationSites";
            this.repositoryItemComboVibrationSites.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.toolTipController1.AutoPopDelay = 10000;
            this.toolTipController1.KeepWhileHovered = true;
            this.glControl1.AllowTabSelected = true;
            this.glControl1.BackColor = System.Drawing.Color.White;
            this.glControl1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.glControl1, "glControl1");
            this.glControl1.ForeColor = System.Drawing.Color.White;
            this.glControl1.GridMode = Galmevo.EVLibrary.EVGridMode.Lines;
            this.glControl1.Name = "glControl1";
            this.glControl1.Perspective = false;
            this.barManager1.SetPopupContextMenu(this.glControl1, this.popupMenuTools);
            this.glControl1.ShowAxes = true;
            this.glControl1.ViewCursor = System.Windows.Forms.Cursors.Default;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.evOpenGLControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.evOpenGLControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.evOpenGLControl1_Resize);
            this.popupMenuTools.Manager = this.barManager1;
            this.popupMenuTools.Name = "popupMenuTools";
            resources.ApplyResources(this.dockPanel2_Container, "dockPanel2_Container");
            this.dockPanel2_Container.Name = "dockPanel2_Container";
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.printingSystem1.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(this.printingSystem1_StartPrint);
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Office 2016 Colorful";
            resources.ApplyResources(this.listBoxScenarios, "listBoxScenarios");
            this.listBoxScenarios.Name = "listBoxScenarios";
            this.panelControl1.Controls.Add(this.btnRename);
            this.panelControl1.Controls.Add(this.btnHide);
            this.panelControl1.Controls.Add(this.btnDisplay);
            this.panelControl1.Controls.Add(this.btnDuplicateScenario);
            this.panelControl1.Controls.Add(this.btnDeleteScenario);
            this.panelControl1.Controls.Add(this.btnNewScenario);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            resources.ApplyResources(this.btnRename, "btnRename");
            this.btnRename.Name = "btnRename";
            resources.ApplyResources(this.btnHide, "btnHide");
            this.btnHide.Name = "btnHide";
            resources.ApplyResources(this.btnDisplay, "btnDisplay");
            this.btnDisplay.Name = "btnDisplay";
            resources.ApplyResources(this.btnDuplicateScenario, "btnDuplicateScenario");
            this.btnDuplicateScenario.Name = "btnDuplicateScenario";
            resources.ApplyResources(this.btnDeleteScenario, "btnDeleteScenario");
            this.btnDeleteScenario.Name = "btnDeleteScenario";
            resources.ApplyResources(this.btnNewScenario, "btnNewScenario");
            this.btnNewScenario.Name = "btnNewScenario";
            resources.ApplyResources(this.listBoxControl1, "listBoxControl1");
            this.listBoxControl1.Name = "listBoxControl1";
            this.panelControl2.Controls.Add(this.simpleButton1);
            this.panelControl2.Controls.Add(this.simpleButton2);
            this.panelControl2.Controls.Add(this.simpleButton3);
            this.panelControl2.Controls.Add(this.simpleButton4);
            this.panelControl2.Controls.Add(this.simpleButton5);
            this.panelControl2.Controls.Add(this.simpleButton6);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.Name = "simpleButton2";
            resources.ApplyResources(this.simpleButton3, "simpleButton3");
            this.simpleButton3.Name = "simpleButton3";
            resources.ApplyResources(this.simpleButton4, "simpleButton4");
            this.simpleButton4.Name = "simpleButton4";
            resources.ApplyResources(this.simpleButton5, "simpleButton5");
            this.simpleButton5.Name = "simpleButton5";
            resources.ApplyResources(this.simpleButton6, "simpleButton6");
            this.simpleButton6.Name = "simpleButton6";
            this.timerNotificationMsg.Interval = 1000;
            this.timerNotificationMsg.Tick += new System.EventHandler(this.timerNotificationMsg_Tick);
            this.timerHoleSearchRadius.Interval = 3000;
            this.timerHoleSearchRadius.Tick += new System.EventHandler(this.timerHoleSearchRadius_Tick);
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.saveBLISOverlayDialog.AddExtension = false;
            this.saveBLISOverlayDialog.DefaultExt = "xol";
            resources.ApplyResources(this.saveBLISOverlayDialog, "saveBLISOverlayDialog");
            this.saveBLISPOIDialog.AddExtension = false;
            this.saveBLISPOIDialog.DefaultExt = "oly";
            resources.ApplyResources(this.saveBLISPOIDialog, "saveBLISPOIDialog");
            this.timerLicenceRevocation.Interval = 60000;
            this.timerLicenceRevocation.Tick += new System.EventHandler(this.timerLicenceRevocation_Tick);
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupControlContainer2);
            this.Controls.Add(this.popupControlContainer3);
            this.Controls.Add(this.popupShowGrid);
            this.Controls.Add(this.popupControlContainer1);
            this.Controls.Add(this.popupControlTargetRadius);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.hideContainerLeft);
            this.Controls.Add(this.hideContainerRight);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("SPMainForm.IconOptions.Icon")));
            this.Name = "SPMainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMainForm_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmMainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmMainForm_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMainForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuUndoMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboLayers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboHorizons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer2)).EndInit();
            this.popupControlContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioVolumeCalculatorMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlTargetRadius)).EndInit();
            this.popupControlTargetRadius.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinTargetRadius.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer1)).EndInit();
            this.popupControlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer3)).EndInit();
            this.popupControlContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioSnapToOptions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupShowGrid)).EndInit();
            this.popupShowGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGridSpacing.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuLoadingTool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.hideContainerRight.ResumeLayout(false);
            this.dockFilterAndSearch.ResumeLayout(false);
            this.controlContainer1.ResumeLayout(false);
            this.dockViewDataMgr.ResumeLayout(false);
            this.conViewDataMgr.ResumeLayout(false);
            this.dockLayerManager.ResumeLayout(false);
            this.conLayerMgr.ResumeLayout(false);
            this.hideContainerLeft.ResumeLayout(false);
            this.dockWindowManager.ResumeLayout(false);
            this.conWindowMgr.ResumeLayout(false);
            this.dockEBSControls.ResumeLayout(false);
            this.conEBSToolbar.ResumeLayout(false);
            this.dockEBSHoleView.ResumeLayout(false);
            this.controlContainer2.ResumeLayout(false);
            this.dockISPalette.ResumeLayout(false);
            this.conISPalette.ResumeLayout(false);
            this.dockEncodingPath.ResumeLayout(false);
            this.controlContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboVibCurrentSite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboVibrationSites)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTools)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxScenarios)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
