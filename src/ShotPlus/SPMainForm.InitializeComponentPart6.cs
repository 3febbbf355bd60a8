/*
 * Configures DevExpress menu and status-bar items from localized resources, links submenus and
 * wires their event handlers.
 */
namespace Galmevo.ShotPlus {
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using System;
    using System.Windows.Forms;
    using Adapa.WinForms;
    using Galmevo.SPCommon.Classes;
    public partial class SPMainForm : DevExpress.XtraEditors.XtraForm, System.ComponentModel.ISynchronizeInvoke, Adapa.WinForms.INotifyObserver, Adapa.WinForms.IProgressStatusControl, Galmevo.SPCommon.Classes.IHasToolManager {
        /// <summary>
        /// The four environment check items share GroupIndex 601 and one CheckedChanged handler.
        /// </summary>
        private void InitializeComponentPart6() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Galmevo.ShotPlus.SPMainForm));
            resources.ApplyResources(this.mnuToolsTiesFlipTies, "mnuToolsTiesFlipTies");
            this.mnuToolsTiesFlipTies.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsTiesFlipTies.Id = 282;
            this.mnuToolsTiesFlipTies.Name = "mnuToolsTiesFlipTies";
            this.mnuToolsTiesFlipTies.Tag = "Tool";
            this.mnuToolsTiesFlipTies.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsTiesFlipTies_ItemClick);
            resources.ApplyResources(this.mnuToolsTiesDeleteTieUp, "mnuToolsTiesDeleteTieUp");
            this.mnuToolsTiesDeleteTieUp.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsTiesDeleteTieUp.Id = 283;
            this.mnuToolsTiesDeleteTieUp.Name = "mnuToolsTiesDeleteTieUp";
            this.mnuToolsTiesDeleteTieUp.Tag = "Tool";
            this.mnuToolsTiesDeleteTieUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsTiesDeleteTieUp_ItemClick);
            resources.ApplyResources(this.mnuToolsMeasureWhileDrilling, "mnuToolsMeasureWhileDrilling");
            this.mnuToolsMeasureWhileDrilling.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsMeasureWhileDrilling.Id = 544;
            this.mnuToolsMeasureWhileDrilling.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsMWDClearEnergy)});
            this.mnuToolsMeasureWhileDrilling.Name = "mnuToolsMeasureWhileDrilling";
            resources.ApplyResources(this.mnuToolsMWDClearEnergy, "mnuToolsMWDClearEnergy");
            this.mnuToolsMWDClearEnergy.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsMWDClearEnergy.Id = 545;
            this.mnuToolsMWDClearEnergy.Name = "mnuToolsMWDClearEnergy";
            this.mnuToolsMWDClearEnergy.Tag = "Tool";
            this.mnuToolsMWDClearEnergy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsMWDClearEnergy_ItemClick);
            resources.ApplyResources(this.mnuToolsSurveyStations, "mnuToolsSurveyStations");
            this.mnuToolsSurveyStations.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsSurveyStations.Id = 418;
            this.mnuToolsSurveyStations.Name = "mnuToolsSurveyStations";
            this.mnuToolsSurveyStations.Tag = "Tool";
            this.mnuToolsSurveyStations.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsSurveyStations_ItemClick);
            resources.ApplyResources(this.mnuToolsSurveyAssessment, "mnuToolsSurveyAssessment");
            this.mnuToolsSurveyAssessment.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsSurveyAssessment.Id = 674;
            this.mnuToolsSurveyAssessment.Name = "mnuToolsSurveyAssessment";
            this.mnuToolsSurveyAssessment.Tag = "Tool";
            resources.ApplyResources(this.mnuToolsReportDesigner, "mnuToolsReportDesigner");
            this.mnuToolsReportDesigner.Id = 409;
            this.mnuToolsReportDesigner.Name = "mnuToolsReportDesigner";
            this.mnuToolsReportDesigner.Tag = "Tool";
            this.mnuToolsReportDesigner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsReportDesigner_ItemClick);
            resources.ApplyResources(this.mnuToolsVibrationAnalysis, "mnuToolsVibrationAnalysis");
            this.mnuToolsVibrationAnalysis.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsVibrationAnalysis.Id = 503;
            this.mnuToolsVibrationAnalysis.Name = "mnuToolsVibrationAnalysis";
            this.mnuToolsVibrationAnalysis.Tag = "Tool";
            this.mnuToolsVibrationAnalysis.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsVibrationAnalysis_ItemClick);
            resources.ApplyResources(this.mnuToolsRockManager, "mnuToolsRockManager");
            this.mnuToolsRockManager.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsRockManager.Id = 522;
            this.mnuToolsRockManager.Name = "mnuToolsRockManager";
            this.mnuToolsRockManager.Tag = "Tool";
            this.mnuToolsRockManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsRockManager_ItemClick);
            resources.ApplyResources(this.mnuCalculationsBlis, "mnuCalculationsBlis");
            this.mnuCalculationsBlis.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            this.mnuCalculationsBlis.Id = 465;
            this.mnuCalculationsBlis.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarry, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQAvm, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCosmosEnvironment, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCosmosExportDrillPlan, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCosmosImportDrillPlan),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIqBlastReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQBlastProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQEditActualLoading),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQSetSiteAndResources),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastiqMoveHoles),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQExportHoleHistories),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQExportDeckHistories),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQImportFiredHolePositions),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnCosmosViewInBlastIQ),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsBlisLogoff, true)});
            this.mnuCalculationsBlis.Name = "mnuCalculationsBlis";
            this.mnuCalculationsBlis.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuCalculationsBlis.Popup += new System.EventHandler(this.mnuCalculationsBlis_Popup);
            resources.ApplyResources(this.mnuBlastIQQuarry, "mnuBlastIQQuarry");
            this.mnuBlastIQQuarry.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarry.Id = 597;
            this.mnuBlastIQQuarry.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarryUploadBlastFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarryDownloadBlastFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarryUploadOverlay, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarryExportPOI),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarrySelectDomain, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarrySubmitAvmJob),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarryAvmJobStatus),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQQuarryUploadDomainBoundary)});
            this.mnuBlastIQQuarry.Name = "mnuBlastIQQuarry";
            resources.ApplyResources(this.mnuBlastIQQuarryUploadBlastFile, "mnuBlastIQQuarryUploadBlastFile");
            this.mnuBlastIQQuarryUploadBlastFile.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarryUploadBlastFile.Id = 598;
            this.mnuBlastIQQuarryUploadBlastFile.Name = "mnuBlastIQQuarryUploadBlastFile";
            this.mnuBlastIQQuarryUploadBlastFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarryUploadBlastFile_ItemClick);
            resources.ApplyResources(this.mnuBlastIQQuarryDownloadBlastFile, "mnuBlastIQQuarryDownloadBlastFile");
            this.mnuBlastIQQuarryDownloadBlastFile.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarryDownloadBlastFile.Id = 599;
            this.mnuBlastIQQuarryDownloadBlastFile.Name = "mnuBlastIQQuarryDownloadBlastFile";
            this.mnuBlastIQQuarryDownloadBlastFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarryDownloadBlastFile_ItemClick);
            resources.ApplyResources(this.mnuBlastIQQuarryUploadOverlay, "mnuBlastIQQuarryUploadOverlay");
            this.mnuBlastIQQuarryUploadOverlay.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarryUploadOverlay.Id = 600;
            this.mnuBlastIQQuarryUploadOverlay.Name = "mnuBlastIQQuarryUploadOverlay";
            this.mnuBlastIQQuarryUploadOverlay.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarryUploadOverlay_ItemClick);
            resources.ApplyResources(this.mnuBlastIQQuarryExportPOI, "mnuBlastIQQuarryExportPOI");
            this.mnuBlastIQQuarryExportPOI.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarryExportPOI.Id = 601;
            this.mnuBlastIQQuarryExportPOI.Name = "mnuBlastIQQuarryExportPOI";
            this.mnuBlastIQQuarryExportPOI.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarryExportPOI_ItemClick);
            resources.ApplyResources(this.mnuBlastIQQuarrySelectDomain, "mnuBlastIQQuarrySelectDomain");
            this.mnuBlastIQQuarrySelectDomain.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarrySelectDomain.Id = 602;
            this.mnuBlastIQQuarrySelectDomain.Name = "mnuBlastIQQuarrySelectDomain";
            this.mnuBlastIQQuarrySelectDomain.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarrySelectDomain_ItemClick);
            resources.ApplyResources(this.mnuBlastIQQuarrySubmitAvmJob, "mnuBlastIQQuarrySubmitAvmJob");
            this.mnuBlastIQQuarrySubmitAvmJob.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarrySubmitAvmJob.Id = 603;
            this.mnuBlastIQQuarrySubmitAvmJob.Name = "mnuBlastIQQuarrySubmitAvmJob";
            this.mnuBlastIQQuarrySubmitAvmJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarrySubmitAvmJob_ItemClick);
            resources.ApplyResources(this.mnuBlastIQQuarryAvmJobStatus, "mnuBlastIQQuarryAvmJobStatus");
            this.mnuBlastIQQuarryAvmJobStatus.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarryAvmJobStatus.Id = 604;
            this.mnuBlastIQQuarryAvmJobStatus.Name = "mnuBlastIQQuarryAvmJobStatus";
            this.mnuBlastIQQuarryAvmJobStatus.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarryAvmJobStatus_ItemClick);
            resources.ApplyResources(this.mnuBlastIQQuarryUploadDomainBoundary, "mnuBlastIQQuarryUploadDomainBoundary");
            this.mnuBlastIQQuarryUploadDomainBoundary.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQQuarryUploadDomainBoundary.Id = 605;
            this.mnuBlastIQQuarryUploadDomainBoundary.Name = "mnuBlastIQQuarryUploadDomainBoundary";
            this.mnuBlastIQQuarryUploadDomainBoundary.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQQuarryUploadDomainBoundary_ItemClick);
            resources.ApplyResources(this.mnuBlastIQAvm, "mnuBlastIQAvm");
            this.mnuBlastIQAvm.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQAvm.Id = 630;
            this.mnuBlastIQAvm.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQAvmSelectDomain),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQAvmSubmitJob),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQAvmJobQueue)});
            this.mnuBlastIQAvm.Name = "mnuBlastIQAvm";
            resources.ApplyResources(this.mnuBlastIQAvmSelectDomain, "mnuBlastIQAvmSelectDomain");
            this.mnuBlastIQAvmSelectDomain.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQAvmSelectDomain.Id = 631;
            this.mnuBlastIQAvmSelectDomain.Name = "mnuBlastIQAvmSelectDomain";
            this.mnuBlastIQAvmSelectDomain.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQAvmSelectDomain_ItemClick);
            resources.ApplyResources(this.mnuBlastIQAvmSubmitJob, "mnuBlastIQAvmSubmitJob");
            this.mnuBlastIQAvmSubmitJob.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQAvmSubmitJob.Id = 632;
            this.mnuBlastIQAvmSubmitJob.Name = "mnuBlastIQAvmSubmitJob";
            this.mnuBlastIQAvmSubmitJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQAvmSubmitJob_ItemClick);
            resources.ApplyResources(this.mnuBlastIQAvmJobQueue, "mnuBlastIQAvmJobQueue");
            this.mnuBlastIQAvmJobQueue.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQAvmJobQueue.Id = 636;
            this.mnuBlastIQAvmJobQueue.Name = "mnuBlastIQAvmJobQueue";
            this.mnuBlastIQAvmJobQueue.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQAvmJobQueue_ItemClick);
            resources.ApplyResources(this.mnuCosmosEnvironment, "mnuCosmosEnvironment");
            this.mnuCosmosEnvironment.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuCosmosEnvironment.Id = 535;
            this.mnuCosmosEnvironment.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCheckCosmosProductionEnvironment),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCheckCosmosTestEnvironment),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCheckCosmosDevelopmentEnvironment),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCheckCosmosLocalEnvironment)});
            this.mnuCosmosEnvironment.Name = "mnuCosmosEnvironment";
            this.mnuCosmosEnvironment.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            resources.ApplyResources(this.mnuCheckCosmosProductionEnvironment, "mnuCheckCosmosProductionEnvironment");
            this.mnuCheckCosmosProductionEnvironment.CategoryGuid = new System.Guid("05d81ec6-c97a-4981-a171-fb20b2885afd");
            this.mnuCheckCosmosProductionEnvironment.GroupIndex = 601;
            this.mnuCheckCosmosProductionEnvironment.Id = 538;
            this.mnuCheckCosmosProductionEnvironment.Name = "mnuCheckCosmosProductionEnvironment";
            this.mnuCheckCosmosProductionEnvironment.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCosmosEnvironment_CheckedChanged);
            resources.ApplyResources(this.mnuCheckCosmosTestEnvironment, "mnuCheckCosmosTestEnvironment");
            this.mnuCheckCosmosTestEnvironment.CategoryGuid = new System.Guid("05d81ec6-c97a-4981-a171-fb20b2885afd");
            this.mnuCheckCosmosTestEnvironment.GroupIndex = 601;
            this.mnuCheckCosmosTestEnvironment.Id = 537;
            this.mnuCheckCosmosTestEnvironment.Name = "mnuCheckCosmosTestEnvironment";
            this.mnuCheckCosmosTestEnvironment.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCosmosEnvironment_CheckedChanged);
            resources.ApplyResources(this.mnuCheckCosmosDevelopmentEnvironment, "mnuCheckCosmosDevelopmentEnvironment");
            this.mnuCheckCosmosDevelopmentEnvironment.CategoryGuid = new System.Guid("05d81ec6-c97a-4981-a171-fb20b2885afd");
            this.mnuCheckCosmosDevelopmentEnvironment.GroupIndex = 601;
            this.mnuCheckCosmosDevelopmentEnvironment.Id = 536;
            this.mnuCheckCosmosDevelopmentEnvironment.Name = "mnuCheckCosmosDevelopmentEnvironment";
            this.mnuCheckCosmosDevelopmentEnvironment.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCosmosEnvironment_CheckedChanged);
            resources.ApplyResources(this.mnuCheckCosmosLocalEnvironment, "mnuCheckCosmosLocalEnvironment");
            this.mnuCheckCosmosLocalEnvironment.CategoryGuid = new System.Guid("05d81ec6-c97a-4981-a171-fb20b2885afd");
            this.mnuCheckCosmosLocalEnvironment.GroupIndex = 601;
            this.mnuCheckCosmosLocalEnvironment.Id = 539;
            this.mnuCheckCosmosLocalEnvironment.Name = "mnuCheckCosmosLocalEnvironment";
            this.mnuCheckCosmosLocalEnvironment.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCosmosEnvironment_CheckedChanged);
            resources.ApplyResources(this.mnuCosmosExportDrillPlan, "mnuCosmosExportDrillPlan");
            this.mnuCosmosExportDrillPlan.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuCosmosExportDrillPlan.Id = 527;
            this.mnuCosmosExportDrillPlan.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("mnuCosmosExportDrillPlan.ImageOptions.DisabledImage")));
            this.mnuCosmosExportDrillPlan.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuCosmosExportDrillPlan.ImageOptions.Image")));
            this.mnuCosmosExportDrillPlan.Name = "mnuCosmosExportDrillPlan";
            this.mnuCosmosExportDrillPlan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCosmosExportDrillPlan_ItemClick);
            resources.ApplyResources(this.mnuCosmosImportDrillPlan, "mnuCosmosImportDrillPlan");
            this.mnuCosmosImportDrillPlan.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuCosmosImportDrillPlan.Id = 528;
            this.mnuCosmosImportDrillPlan.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("mnuCosmosImportDrillPlan.ImageOptions.DisabledImage")));
            this.mnuCosmosImportDrillPlan.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuCosmosImportDrillPlan.ImageOptions.Image")));
            this.mnuCosmosImportDrillPlan.Name = "mnuCosmosImportDrillPlan";
            this.mnuCosmosImportDrillPlan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCosmosImportDrillPlan_ItemClick);
            resources.ApplyResources(this.mnuBlastIqBlastReport, "mnuBlastIqBlastReport");
            this.mnuBlastIqBlastReport.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIqBlastReport.Id = 663;
            this.mnuBlastIqBlastReport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuBlastIqBlastReport.ImageOptions.Image")));
            this.mnuBlastIqBlastReport.Name = "mnuBlastIqBlastReport";
            this.mnuBlastIqBlastReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIqBlastReport_ItemClick);
            resources.ApplyResources(this.mnuBlastIQBlastProperties, "mnuBlastIQBlastProperties");
            this.mnuBlastIQBlastProperties.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQBlastProperties.Id = 626;
            this.mnuBlastIQBlastProperties.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuBlastIQBlastProperties.ImageOptions.Image")));
            this.mnuBlastIQBlastProperties.Name = "mnuBlastIQBlastProperties";
            this.mnuBlastIQBlastProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQBlastProperties_ItemClick);
            resources.ApplyResources(this.mnuBlastIQEditActualLoading, "mnuBlastIQEditActualLoading");
            this.mnuBlastIQEditActualLoading.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQEditActualLoading.Id = 655;
            this.mnuBlastIQEditActualLoading.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuBlastIQEditActualLoading.ImageOptions.Image")));
            this.mnuBlastIQEditActualLoading.Name = "mnuBlastIQEditActualLoading";
            this.mnuBlastIQEditActualLoading.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQEditActualLoading_ItemClick);
            resources.ApplyResources(this.mnuBlastIQSetSiteAndResources, "mnuBlastIQSetSiteAndResources");
            this.mnuBlastIQSetSiteAndResources.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQSetSiteAndResources.Id = 625;
            this.mnuBlastIQSetSiteAndResources.Name = "mnuBlastIQSetSiteAndResources";
            this.mnuBlastIQSetSiteAndResources.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQSetSiteAndResources_ItemClick);
            resources.ApplyResources(this.mnuBlastiqMoveHoles, "mnuBlastiqMoveHoles");
            this.mnuBlastiqMoveHoles.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastiqMoveHoles.Id = 621;
            this.mnuBlastiqMoveHoles.Name = "mnuBlastiqMoveHoles";
            this.mnuBlastiqMoveHoles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastiqMoveHoles_ItemClick);
            resources.ApplyResources(this.mnuBlastIQExportHoleHistories, "mnuBlastIQExportHoleHistories");
            this.mnuBlastIQExportHoleHistories.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQExportHoleHistories.Id = 623;
            this.mnuBlastIQExportHoleHistories.Name = "mnuBlastIQExportHoleHistories";
            this.mnuBlastIQExportHoleHistories.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQExportHoleHistories_ItemClick);
            resources.ApplyResources(this.mnuBlastIQExportDeckHistories, "mnuBlastIQExportDeckHistories");
            this.mnuBlastIQExportDeckHistories.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQExportDeckHistories.Id = 624;
            this.mnuBlastIQExportDeckHistories.Name = "mnuBlastIQExportDeckHistories";
            this.mnuBlastIQExportDeckHistories.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQExportDeckHistories_ItemClick);
            resources.ApplyResources(this.mnuBlastIQImportFiredHolePositions, "mnuBlastIQImportFiredHolePositions");
            this.mnuBlastIQImportFiredHolePositions.CategoryGuid = new System.Guid("5c67b797-1f7e-499d-b388-a1c3bf517872");
            this.mnuBlastIQImportFiredHolePositions.Id = 648;
            this.mnuBlastIQImportFiredHolePositions.Name = "mnuBlastIQImportFiredHolePositions";
            this.mnuBlastIQImportFiredHolePositions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQImportFiredHolePositions_ItemClick);
            resources.ApplyResources(this.barbtnCosmosViewInBlastIQ, "barbtnCosmosViewInBlastIQ");
            this.barbtnCosmosViewInBlastIQ.Id = 680;
            this.barbtnCosmosViewInBlastIQ.Name = "barbtnCosmosViewInBlastIQ";
            this.barbtnCosmosViewInBlastIQ.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnCosmosViewInBlastIQ_ItemClick);
            resources.ApplyResources(this.mnuToolsBlisLogoff, "mnuToolsBlisLogoff");
            this.mnuToolsBlisLogoff.Id = 476;
            this.mnuToolsBlisLogoff.Name = "mnuToolsBlisLogoff";
            this.mnuToolsBlisLogoff.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuToolsBlisLogoff_ItemClick);
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            this.mnuHelp.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            this.mnuHelp.Id = 26;
            this.mnuHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpContents),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpAbout),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpRevisions, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpRequestBlastiqLicence),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpActivation),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpFetures),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpCheckForUpdates),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpLogfile, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpFindMissingObjects),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpTestException),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpOpenGLConsole),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpSelectVisualStyle),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTestReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTestEBSHoleView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTBTestMethod),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpRestoreLayout),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpCheckTranslation),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpTestIkonTiming)});
            this.mnuHelp.Name = "mnuHelp";
            resources.ApplyResources(this.mnuHelpContents, "mnuHelpContents");
            this.mnuHelpContents.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpContents.Id = 434;
            this.mnuHelpContents.Name = "mnuHelpContents";
            this.mnuHelpContents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpContents_ItemClick);
            resources.ApplyResources(this.mnuHelpAbout, "mnuHelpAbout");
            this.mnuHelpAbout.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpAbout.Id = 27;
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            this.mnuHelpAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpAbout_ItemClick);
            resources.ApplyResources(this.mnuHelpRevisions, "mnuHelpRevisions");
            this.mnuHelpRevisions.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpRevisions.Id = 153;
            this.mnuHelpRevisions.Name = "mnuHelpRevisions";
            this.mnuHelpRevisions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpRevisions_ItemClick);
            resources.ApplyResources(this.mnuHelpRequestBlastiqLicence, "mnuHelpRequestBlastiqLicence");
            this.mnuHelpRequestBlastiqLicence.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpRequestBlastiqLicence.Id = 670;
            this.mnuHelpRequestBlastiqLicence.Name = "mnuHelpRequestBlastiqLicence";
            this.mnuHelpRequestBlastiqLicence.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpRequestBlastiqLicence_ItemClick);
            resources.ApplyResources(this.mnuHelpActivation, "mnuHelpActivation");
            this.mnuHelpActivation.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpActivation.Id = 28;
            this.mnuHelpActivation.Name = "mnuHelpActivation";
            this.mnuHelpActivation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpActivation_ItemClick);
            resources.ApplyResources(this.mnuHelpFetures, "mnuHelpFetures");
            this.mnuHelpFetures.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpFetures.Id = 455;
            this.mnuHelpFetures.Name = "mnuHelpFetures";
            this.mnuHelpFetures.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpFeatures_ItemClick);
            resources.ApplyResources(this.mnuHelpCheckForUpdates, "mnuHelpCheckForUpdates");
            this.mnuHelpCheckForUpdates.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpCheckForUpdates.Id = 526;
            this.mnuHelpCheckForUpdates.Name = "mnuHelpCheckForUpdates";
            this.mnuHelpCheckForUpdates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpCheckForUpdates_ItemClick);
            resources.ApplyResources(this.mnuHelpLogfile, "mnuHelpLogfile");
            this.mnuHelpLogfile.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpLogfile.Id = 29;
            this.mnuHelpLogfile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpLogfileDebug),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpLogfileOpen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpLogfileFind),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelpSessionLog)});
            this.mnuHelpLogfile.Name = "mnuHelpLogfile";
            this.mnuHelpLogfile.Popup += new System.EventHandler(this.mnuHelpLogfile_Popup);
            resources.ApplyResources(this.mnuHelpLogfileDebug, "mnuHelpLogfileDebug");
            this.mnuHelpLogfileDebug.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpLogfileDebug.Id = 33;
            this.mnuHelpLogfileDebug.Name = "mnuHelpLogfileDebug";
            this.mnuHelpLogfileDebug.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpLogfileDebug_ItemClick);
            resources.ApplyResources(this.mnuHelpLogfileOpen, "mnuHelpLogfileOpen");
            this.mnuHelpLogfileOpen.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpLogfileOpen.Id = 34;
            this.mnuHelpLogfileOpen.Name = "mnuHelpLogfileOpen";
            this.mnuHelpLogfileOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpLogfileOpen_ItemClick);
            resources.ApplyResources(this.mnuHelpLogfileFind, "mnuHelpLogfileFind");
            this.mnuHelpLogfileFind.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpLogfileFind.Id = 35;
            this.mnuHelpLogfileFind.Name = "mnuHelpLogfileFind";
            this.mnuHelpLogfileFind.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpLogfileFind_ItemClick);
            resources.ApplyResources(this.mnuHelpSessionLog, "mnuHelpSessionLog");
            this.mnuHelpSessionLog.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpSessionLog.Id = 152;
            this.mnuHelpSessionLog.Name = "mnuHelpSessionLog";
            this.mnuHelpSessionLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpSessionLog_ItemClick);
            resources.ApplyResources(this.mnuHelpFindMissingObjects, "mnuHelpFindMissingObjects");
            this.mnuHelpFindMissingObjects.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpFindMissingObjects.Id = 471;
            this.mnuHelpFindMissingObjects.Name = "mnuHelpFindMissingObjects";
            this.mnuHelpFindMissingObjects.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpFindMissingObjects_ItemClick);
            resources.ApplyResources(this.mnuHelpTestException, "mnuHelpTestException");
            this.mnuHelpTestException.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpTestException.Id = 54;
            this.mnuHelpTestException.Name = "mnuHelpTestException";
            this.mnuHelpTestException.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpTestException_ItemClick);
            resources.ApplyResources(this.mnuHelpOpenGLConsole, "mnuHelpOpenGLConsole");
            this.mnuHelpOpenGLConsole.Id = 377;
            this.mnuHelpOpenGLConsole.Name = "mnuHelpOpenGLConsole";
            this.mnuHelpOpenGLConsole.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuHelpOpenGLConsole.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpOpenGLConsole_ItemClick);
            resources.ApplyResources(this.mnuHelpSelectVisualStyle, "mnuHelpSelectVisualStyle");
            this.mnuHelpSelectVisualStyle.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpSelectVisualStyle.Id = 658;
            this.mnuHelpSelectVisualStyle.Name = "mnuHelpSelectVisualStyle";
            this.mnuHelpSelectVisualStyle.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpSelectVisualStyle_ItemClick);
            resources.ApplyResources(this.mnuTestReport, "mnuTestReport");
            this.mnuTestReport.Id = 325;
            this.mnuTestReport.Name = "mnuTestReport";
            this.mnuTestReport.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuTestReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTestReport_ItemClick);
            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 375;
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
            resources.ApplyResources(this.mnuTestEBSHoleView, "mnuTestEBSHoleView");
            this.mnuTestEBSHoleView.CategoryGuid = new System.Guid("41c998cc-3623-4940-ac3c-adcc9bf583ba");
            this.mnuTestEBSHoleView.Id = 378;
            this.mnuTestEBSHoleView.Name = "mnuTestEBSHoleView";
            this.mnuTestEBSHoleView.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuTestEBSHoleView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTestEBSHoleView_ItemClick);
            resources.ApplyResources(this.mnuTBTestMethod, "mnuTBTestMethod");
            this.mnuTBTestMethod.CategoryGuid = new System.Guid("41c998cc-3623-4940-ac3c-adcc9bf583ba");
            this.mnuTBTestMethod.Id = 379;
            this.mnuTBTestMethod.Name = "mnuTBTestMethod";
            this.mnuTBTestMethod.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuTBTestMethod.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTBTestMethod_ItemClick);
            resources.ApplyResources(this.mnuHelpRestoreLayout, "mnuHelpRestoreLayout");
            this.mnuHelpRestoreLayout.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpRestoreLayout.Id = 408;
            this.mnuHelpRestoreLayout.Name = "mnuHelpRestoreLayout";
            this.mnuHelpRestoreLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpRestoreLayout_ItemClick);
            resources.ApplyResources(this.mnuHelpCheckTranslation, "mnuHelpCheckTranslation");
            this.mnuHelpCheckTranslation.CategoryGuid = new System.Guid("2bbe2dfd-419c-4333-99b2-113cb699c98d");
            this.mnuHelpCheckTranslation.Id = 410;
            this.mnuHelpCheckTranslation.Name = "mnuHelpCheckTranslation";
            this.mnuHelpCheckTranslation.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuHelpCheckTranslation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpCheckTranslation_ItemClick);
            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 474;
            this.barButtonItem5.Name = "barButtonItem5";
            this.barButtonItem5.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            resources.ApplyResources(this.mnuHelpTestIkonTiming, "mnuHelpTestIkonTiming");
            this.mnuHelpTestIkonTiming.Id = 647;
            this.mnuHelpTestIkonTiming.Name = "mnuHelpTestIkonTiming";
            this.mnuHelpTestIkonTiming.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuHelpTestIkonTiming_ItemClick);
            this.barStatus.BarName = "Status bar";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemModified),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLocationLabel),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barProgressBar, " ", false, true, true, 75),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barLayerCombo, " ", false, true, true, 150),
            new DevExpress.XtraBars.LinkPersistInfo(this.barNoStrataMode),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barHorizonSelect, " ", false, true, true, 170),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonNotification),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuVolumeCalculatorMode3, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonTargetRadius, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusEnd)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DisableCustomization = true;
            this.barStatus.OptionsBar.DrawDragBorder = false;
            this.barStatus.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barStatus, "barStatus");
            this.barStaticItemModified.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            resources.ApplyResources(this.barStaticItemModified, "barStaticItemModified");
            this.barStaticItemModified.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barStaticItemModified.Id = 0;
            this.barStaticItemModified.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("barStaticItemModified.ItemAppearance.Normal.Font")));
            this.barStaticItemModified.ItemAppearance.Normal.Options.UseFont = true;
            this.barStaticItemModified.Name = "barStaticItemModified";
            this.barStaticItemModified.TextAlignment = System.Drawing.StringAlignment.Center;
            this.barStaticItemModified.Width = 70;
            this.barLocationLabel.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            resources.ApplyResources(this.barLocationLabel, "barLocationLabel");
            this.barLocationLabel.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barLocationLabel.Id = 1;
            this.barLocationLabel.Name = "barLocationLabel";
            this.barLocationLabel.TextAlignment = System.Drawing.StringAlignment.Center;
            this.barLocationLabel.Width = 200;
            resources.ApplyResources(this.barProgressBar, "barProgressBar");
            this.barProgressBar.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barProgressBar.Edit = this.repositoryItemProgressBar3;
            this.barProgressBar.Id = 340;
            this.barProgressBar.Name = "barProgressBar";
            this.repositoryItemProgressBar3.Name = "repositoryItemProgressBar3";
            this.repositoryItemProgressBar3.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.repositoryItemProgressBar3.ShowTitle = true;
            resources.ApplyResources(this.barLayerCombo, "barLayerCombo");
            this.barLayerCombo.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barLayerCombo.Edit = this.repositoryItemComboLayers;
            this.barLayerCombo.Id = 295;
            this.barLayerCombo.Name = "barLayerCombo";
            this.barLayerCombo.EditValueChanged += new System.EventHandler(this.barLayerCombo_EditValueChanged);
            resources.ApplyResources(this.repositoryItemComboLayers, "repositoryItemComboLayers");
            this.repositoryItemComboLayers.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboLayers.Buttons"))))});
            this.repositoryItemComboLayers.Name = "repositoryItemComboLayers";
            this.repositoryItemComboLayers.Sorted = true;
            this.repositoryItemComboLayers.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            resources.ApplyResources(this.barNoStrataMode, "barNoStrataMode");
            this.barNoStrataMode.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barNoStrataMode.Id = 420;
            this.barNoStrataMode.Name = "barNoStrataMode";
            resources.ApplyResources(this.barHorizonSelect, "barHorizonSelect");
            this.barHorizonSelect.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barHorizonSelect.Edit = this.repositoryItemComboHorizons;
            this.barHorizonSelect.Id = 419;
            this.barHorizonSelect.Name = "barHorizonSelect";
            this.barHorizonSelect.EditValueChanged += new System.EventHandler(this.barHorizonSelect_EditValueChanged);
            resources.ApplyResources(this.repositoryItemComboHorizons, "repositoryItemComboHorizons");
            this.repositoryItemComboHorizons.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboHorizons.Buttons"))))});
            this.repositoryItemComboHorizons.Name = "repositoryItemComboHorizons";
            this.repositoryItemComboHorizons.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.barStatusLabel.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            resources.ApplyResources(this.barStatusLabel, "barStatusLabel");
            this.barStatusLabel.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barStatusLabel.Id = 3;
            this.barStatusLabel.Name = "barStatusLabel";
            this.barStatusLabel.Width = 32;
            this.barButtonNotification.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barButtonNotification.Enabled = false;
            resources.ApplyResources(this.barButtonNotification, "barButtonNotification");
            this.barButtonNotification.Id = 56;
            this.barButtonNotification.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Notification_Disabled;
            this.barButtonNotification.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Notification;
            this.barButtonNotification.Name = "barButtonNotification";
            this.barButtonNotification.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonNotification_ItemClick);
            this.mnuVolumeCalculatorMode3.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.mnuVolumeCalculatorMode3, "mnuVolumeCalculatorMode3");
            this.mnuVolumeCalculatorMode3.CategoryGuid = new System.Guid("ad7849b7-32e4-4a9a-b717-92608d69c8c4");
            this.mnuVolumeCalculatorMode3.DropDownControl = this.popupControlContainer2;
            this.mnuVolumeCalculatorMode3.Id = 679;
            this.mnuVolumeCalculatorMode3.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuVolumeCalculatorMode3.ImageOptions.Image")));
            this.mnuVolumeCalculatorMode3.Name = "mnuVolumeCalculatorMode3";
            this.mnuVolumeCalculatorMode3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuVolumeCalculatorMode3_ItemClick);
            this.popupControlContainer2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainer2.Controls.Add(this.radioVolumeCalculatorMode);
            resources.ApplyResources(this.popupControlContainer2, "popupControlContainer2");
        }
    }
}
