/*
 * Sets up calculation and tool menu items, their submenus, icons, shortcuts and click handlers.
 */
using Galmevo.ShotPlus.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm
    {
        void InitializeComponentPart4()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SPMainForm));
            mnuViewVolumeOverview.CategoryGuid = new System.Guid("634bdd7d-4d23-47e2-88e5-082109c6fcfa");
            mnuViewVolumeOverview.Id = 669;
            mnuViewVolumeOverview.ImageOptions.Image = (Image)resources.GetObject("mnuViewVolumeOverview.ImageOptions.Image");
            mnuViewVolumeOverview.Name = "mnuViewVolumeOverview";
            mnuViewVolumeOverview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuViewVolumeOverview_ItemClick);

            resources.ApplyResources(mnuCalculations, "mnuCalculations");
            mnuCalculations.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            mnuCalculations.Id = 201;
            mnuCalculations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsVisualize),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsAngleInitiation),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsFirstMovement),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsBurdenRelief),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsTimeEnvelope),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsQuantities),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsDashboard),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsProjectCosts),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsLoggers),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsFieldReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsFragmentationMap),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsEnvironmental)});
            mnuCalculations.Name = "mnuCalculations";
            mnuCalculations.Popup += new System.EventHandler(mnuCalculations_Popup);

            resources.ApplyResources(mnuCalculationsVisualize, "mnuCalculationsVisualize");
            mnuCalculationsVisualize.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsVisualize.Id = 202;
            mnuCalculationsVisualize.ImageOptions.DisabledImage = Resources.SP_Icon_Visualize_Timing_Disabled;
            mnuCalculationsVisualize.ImageOptions.Image = Resources.SP_Icon_Visualize_Timing;
            mnuCalculationsVisualize.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((Keys)((Keys.V | Keys.Shift | Keys.Control))));
            mnuCalculationsVisualize.Name = "mnuCalculationsVisualize";
            mnuCalculationsVisualize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsVisualize_ItemClick);

            resources.ApplyResources(mnuCalculationsAngleInitiation, "mnuCalculationsAngleInitiation");
            mnuCalculationsAngleInitiation.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsAngleInitiation.Id = 203;
            mnuCalculationsAngleInitiation.ImageOptions.DisabledImage = Resources.SP_Icon_Angle_Of_Initiation_Disabled;
            mnuCalculationsAngleInitiation.ImageOptions.Image = Resources.SP_Icon_Angle_Of_Initiation;
            mnuCalculationsAngleInitiation.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((Keys)((Keys.A | Keys.Shift | Keys.Control))));
            mnuCalculationsAngleInitiation.Name = "mnuCalculationsAngleInitiation";
            mnuCalculationsAngleInitiation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsAngleInitiation_ItemClick);

            resources.ApplyResources(mnuCalculationsFirstMovement, "mnuCalculationsFirstMovement");
            mnuCalculationsFirstMovement.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsFirstMovement.Id = 204;
            mnuCalculationsFirstMovement.ImageOptions.DisabledImage = Resources.SP_Icon_First_Movement_View_Disabled;
            mnuCalculationsFirstMovement.ImageOptions.Image = Resources.SP_Icon_First_Movement_View;
            mnuCalculationsFirstMovement.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((Keys)((Keys.F | Keys.Shift | Keys.Control))));
            mnuCalculationsFirstMovement.Name = "mnuCalculationsFirstMovement";
            mnuCalculationsFirstMovement.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsFirstMovement_ItemClick);

            resources.ApplyResources(mnuCalculationsBurdenRelief, "mnuCalculationsBurdenRelief");
            mnuCalculationsBurdenRelief.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsBurdenRelief.Id = 205;
            mnuCalculationsBurdenRelief.ImageOptions.DisabledImage = Resources.SP_Icon_Burden_Relief_View_Disabled;
            mnuCalculationsBurdenRelief.ImageOptions.Image = Resources.SP_Icon_Burden_Relief_View;
            mnuCalculationsBurdenRelief.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((Keys)((Keys.B | Keys.Shift | Keys.Control))));
            mnuCalculationsBurdenRelief.Name = "mnuCalculationsBurdenRelief";
            mnuCalculationsBurdenRelief.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsBurdenRelief_ItemClick);

            resources.ApplyResources(mnuCalculationsTimeEnvelope, "mnuCalculationsTimeEnvelope");
            mnuCalculationsTimeEnvelope.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsTimeEnvelope.Id = 207;
            mnuCalculationsTimeEnvelope.ImageOptions.DisabledImage = Resources.SP_Icon_Time_Envelope_Disabled;
            mnuCalculationsTimeEnvelope.ImageOptions.Image = Resources.SP_Icon_Time_Envelope;
            mnuCalculationsTimeEnvelope.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((Keys)((Keys.T | Keys.Shift | Keys.Control))));
            mnuCalculationsTimeEnvelope.Name = "mnuCalculationsTimeEnvelope";
            mnuCalculationsTimeEnvelope.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsTimeEnvelope_ItemClick);

            resources.ApplyResources(mnuCalculationsQuantities, "mnuCalculationsQuantities");
            mnuCalculationsQuantities.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsQuantities.Id = 208;
            mnuCalculationsQuantities.ImageOptions.DisabledImage = Resources.SP_Icon_Quantities_Disabled;
            mnuCalculationsQuantities.ImageOptions.Image = Resources.SP_Icon_Quantities;
            mnuCalculationsQuantities.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((Keys)((Keys.Q | Keys.Shift | Keys.Control))));
            mnuCalculationsQuantities.Name = "mnuCalculationsQuantities";
            mnuCalculationsQuantities.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsQuantities_ItemClick);

            resources.ApplyResources(mnuCalculationsDashboard, "mnuCalculationsDashboard");
            mnuCalculationsDashboard.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsDashboard.Id = 618;
            mnuCalculationsDashboard.ImageOptions.DisabledImage = (Image)resources.GetObject("mnuCalculationsDashboard.ImageOptions.DisabledImage");
            mnuCalculationsDashboard.ImageOptions.Image = (Image)resources.GetObject("mnuCalculationsDashboard.ImageOptions.Image");
            mnuCalculationsDashboard.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((Keys)((Keys.D | Keys.Shift | Keys.Control))));
            mnuCalculationsDashboard.Name = "mnuCalculationsDashboard";
            mnuCalculationsDashboard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsDashboard_ItemClick);

            resources.ApplyResources(mnuCalculationsProjectCosts, "mnuCalculationsProjectCosts");
            mnuCalculationsProjectCosts.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsProjectCosts.Id = 505;
            mnuCalculationsProjectCosts.ImageOptions.DisabledImage = Resources.SP_Icon_Project_Costs_Disabled;
            mnuCalculationsProjectCosts.ImageOptions.Image = Resources.SP_Icon_Project_Costs;
            mnuCalculationsProjectCosts.Name = "mnuCalculationsProjectCosts";
            mnuCalculationsProjectCosts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsProjectCosts_ItemClick);

            resources.ApplyResources(mnuCalculationsLoggers, "mnuCalculationsLoggers");
            mnuCalculationsLoggers.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsLoggers.Id = 353;
            mnuCalculationsLoggers.ImageOptions.DisabledImage = Resources.SP_Icon_EBS_Loggers_Disabled;
            mnuCalculationsLoggers.ImageOptions.Image = Resources.SP_Icon_EBS_Loggers;
            mnuCalculationsLoggers.Name = "mnuCalculationsLoggers";
            mnuCalculationsLoggers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsLoggers_ItemClick);

            resources.ApplyResources(mnuCalculationsFieldReport, "mnuCalculationsFieldReport");
            mnuCalculationsFieldReport.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsFieldReport.Id = 354;
            mnuCalculationsFieldReport.ImageOptions.DisabledImage = Resources.SP_Icon_EBS_Field_Report_Disabled;
            mnuCalculationsFieldReport.ImageOptions.Image = Resources.SP_Icon_EBS_Field_Report;
            mnuCalculationsFieldReport.Name = "mnuCalculationsFieldReport";
            mnuCalculationsFieldReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsFieldReport_ItemClick);

            resources.ApplyResources(mnuCalculationsFragmentationMap, "mnuCalculationsFragmentationMap");
            mnuCalculationsFragmentationMap.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsFragmentationMap.Id = 521;
            mnuCalculationsFragmentationMap.ImageOptions.DisabledImage = Resources.SP_Icon_Fragmentation_Prediction_Disabled;
            mnuCalculationsFragmentationMap.ImageOptions.Image = Resources.SP_Icon_Fragmentation_Prediction;
            mnuCalculationsFragmentationMap.Name = "mnuCalculationsFragmentationMap";
            mnuCalculationsFragmentationMap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuFragmentationMap_ItemClick);

            resources.ApplyResources(mnuCalculationsEnvironmental, "mnuCalculationsEnvironmental");
            mnuCalculationsEnvironmental.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsEnvironmental.Id = 209;
            mnuCalculationsEnvironmental.ImageOptions.DisabledImage = Resources.SP_Icon_Environmental_Prediction_Disabled;
            mnuCalculationsEnvironmental.ImageOptions.Image = Resources.SP_Icon_Environmental_Prediction;
            mnuCalculationsEnvironmental.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsEnvironmentalAirblastPrediction),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsEnvironmentalAirblastMap),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsEnvironmentalVibrationPrediction),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsEnvironmentalVibrationMap),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsMSWVibration)});
            mnuCalculationsEnvironmental.Name = "mnuCalculationsEnvironmental";

            resources.ApplyResources(mnuCalculationsEnvironmentalAirblastPrediction, "mnuCalculationsEnvironmentalAirblastPrediction");
            mnuCalculationsEnvironmentalAirblastPrediction.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsEnvironmentalAirblastPrediction.Id = 212;
            mnuCalculationsEnvironmentalAirblastPrediction.Name = "mnuCalculationsEnvironmentalAirblastPrediction";
            mnuCalculationsEnvironmentalAirblastPrediction.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsEnvironmentalAirblastPrediction_ItemClick);

            resources.ApplyResources(mnuCalculationsEnvironmentalAirblastMap, "mnuCalculationsEnvironmentalAirblastMap");
            mnuCalculationsEnvironmentalAirblastMap.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsEnvironmentalAirblastMap.Id = 213;
            mnuCalculationsEnvironmentalAirblastMap.Name = "mnuCalculationsEnvironmentalAirblastMap";
            mnuCalculationsEnvironmentalAirblastMap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsEnvironmentalAirblastMap_ItemClick);

            resources.ApplyResources(mnuCalculationsEnvironmentalVibrationPrediction, "mnuCalculationsEnvironmentalVibrationPrediction");
            mnuCalculationsEnvironmentalVibrationPrediction.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsEnvironmentalVibrationPrediction.Id = 210;
            mnuCalculationsEnvironmentalVibrationPrediction.Name = "mnuCalculationsEnvironmentalVibrationPrediction";
            mnuCalculationsEnvironmentalVibrationPrediction.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsEnvironmentalVibrationPrediction_ItemClick);

            resources.ApplyResources(mnuCalculationsEnvironmentalVibrationMap, "mnuCalculationsEnvironmentalVibrationMap");
            mnuCalculationsEnvironmentalVibrationMap.CategoryGuid = new System.Guid("d0117753-d39e-41f7-8ec9-c3833a79d31f");
            mnuCalculationsEnvironmentalVibrationMap.Id = 211;
            mnuCalculationsEnvironmentalVibrationMap.Name = "mnuCalculationsEnvironmentalVibrationMap";
            mnuCalculationsEnvironmentalVibrationMap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsEnvironmentalVibrationMap_ItemClick);

            resources.ApplyResources(mnuCalculationsMSWVibration, "mnuCalculationsMSWVibration");
            mnuCalculationsMSWVibration.CategoryGuid = new System.Guid("e0faf2bb-7c62-4aff-b5b6-b4b4cd7be177");
            mnuCalculationsMSWVibration.Id = 512;
            mnuCalculationsMSWVibration.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsMSWVibrationModel),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsMSWAutoVibrationModel),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCalculationsMSWScaleLawCalculator)});
            mnuCalculationsMSWVibration.Name = "mnuCalculationsMSWVibration";

            resources.ApplyResources(mnuCalculationsMSWVibrationModel, "mnuCalculationsMSWVibrationModel");
            mnuCalculationsMSWVibrationModel.CategoryGuid = new System.Guid("e0faf2bb-7c62-4aff-b5b6-b4b4cd7be177");
            mnuCalculationsMSWVibrationModel.Id = 513;
            mnuCalculationsMSWVibrationModel.Name = "mnuCalculationsMSWVibrationModel";
            mnuCalculationsMSWVibrationModel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsMSWVibrationModel_ItemClick);

            resources.ApplyResources(mnuCalculationsMSWAutoVibrationModel, "mnuCalculationsMSWAutoVibrationModel");
            mnuCalculationsMSWAutoVibrationModel.CategoryGuid = new System.Guid("e0faf2bb-7c62-4aff-b5b6-b4b4cd7be177");
            mnuCalculationsMSWAutoVibrationModel.Id = 514;
            mnuCalculationsMSWAutoVibrationModel.Name = "mnuCalculationsMSWAutoVibrationModel";
            mnuCalculationsMSWAutoVibrationModel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsMSWAutoVibrationModel_ItemClick);

            resources.ApplyResources(mnuCalculationsMSWScaleLawCalculator, "mnuCalculationsMSWScaleLawCalculator");
            mnuCalculationsMSWScaleLawCalculator.CategoryGuid = new System.Guid("e0faf2bb-7c62-4aff-b5b6-b4b4cd7be177");
            mnuCalculationsMSWScaleLawCalculator.Id = 515;
            mnuCalculationsMSWScaleLawCalculator.Name = "mnuCalculationsMSWScaleLawCalculator";
            mnuCalculationsMSWScaleLawCalculator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCalculationsMSWScaleLawCalculator_ItemClick);

            resources.ApplyResources(mnuTools, "mnuTools");
            mnuTools.CategoryGuid = new System.Guid("151a1566-112a-4a96-b0ed-a8842fc5fb53");
            mnuTools.Id = 36;
            mnuTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsAutoLoading, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvert),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsEBS),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHoles),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsProducts),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsRows),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsGeneralFunctions),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsSurfaces),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsTies),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsMeasureWhileDrilling),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsSurveyStations, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsSurveyAssessment),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsReportDesigner),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsVibrationAnalysis),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsRockManager)});
            mnuTools.Name = "mnuTools";

            resources.ApplyResources(mnuToolsAutoLoading, "mnuToolsAutoLoading");
            mnuToolsAutoLoading.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsAutoLoading.Id = 223;
            mnuToolsAutoLoading.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsAutoLoadingApply),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsApplyInitRules),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsAutoloadingEdit),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.mnuToolsAutoLoadingInitiationRules, false),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsAutoloadingClear),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.KeyTip, this.mnuToolsLoadingReapply, "", false, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard, "", "")});
            mnuToolsAutoLoading.Name = "mnuToolsAutoLoading";

            resources.ApplyResources(mnuToolsAutoLoadingApply, "mnuToolsAutoLoadingApply");
            mnuToolsAutoLoadingApply.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsAutoLoadingApply.Id = 291;
            mnuToolsAutoLoadingApply.Name = "mnuToolsAutoLoadingApply";
            mnuToolsAutoLoadingApply.Tag = "Tool";
            mnuToolsAutoLoadingApply.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsAutoLoadingApply_ItemClick);

            resources.ApplyResources(mnuToolsApplyInitRules, "mnuToolsApplyInitRules");
            mnuToolsApplyInitRules.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsApplyInitRules.Id = 607;
            mnuToolsApplyInitRules.Name = "mnuToolsApplyInitRules";
            mnuToolsApplyInitRules.Tag = "Tool";
            mnuToolsApplyInitRules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsApplyInitRules_ItemClick);

            resources.ApplyResources(mnuToolsAutoloadingEdit, "mnuToolsAutoloadingEdit");
            mnuToolsAutoloadingEdit.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsAutoloadingEdit.Id = 292;
            mnuToolsAutoloadingEdit.ImageOptions.DisabledImage = Resources.SP_Icon_Loading_Rules_Disabled;
            mnuToolsAutoloadingEdit.ImageOptions.Image = Resources.SP_Icon_Loading_Rules;
            mnuToolsAutoloadingEdit.Name = "mnuToolsAutoloadingEdit";
            mnuToolsAutoloadingEdit.Tag = "Tool";
            mnuToolsAutoloadingEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsAutoloadingEdit_ItemClick);

            resources.ApplyResources(mnuToolsAutoLoadingInitiationRules, "mnuToolsAutoLoadingInitiationRules");
            mnuToolsAutoLoadingInitiationRules.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsAutoLoadingInitiationRules.Id = 596;
            mnuToolsAutoLoadingInitiationRules.Name = "mnuToolsAutoLoadingInitiationRules";
            mnuToolsAutoLoadingInitiationRules.Tag = "Tool";
            mnuToolsAutoLoadingInitiationRules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsAutoLoadingInitiationRules_ItemClick);

            resources.ApplyResources(mnuToolsAutoloadingClear, "mnuToolsAutoloadingClear");
            mnuToolsAutoloadingClear.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsAutoloadingClear.Id = 293;
            mnuToolsAutoloadingClear.Name = "mnuToolsAutoloadingClear";
            mnuToolsAutoloadingClear.Tag = "Tool";
            mnuToolsAutoloadingClear.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
            mnuToolsAutoloadingClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsAutoloadingClear_ItemClick);

            resources.ApplyResources(mnuToolsLoadingReapply, "mnuToolsLoadingReapply");
            mnuToolsLoadingReapply.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsLoadingReapply.Id = 586;
            mnuToolsLoadingReapply.Name = "mnuToolsLoadingReapply";
            mnuToolsLoadingReapply.Tag = "Tool";
            mnuToolsLoadingReapply.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsLoadingReapply_ItemClick);

            resources.ApplyResources(mnuToolsConvert, "mnuToolsConvert");
            mnuToolsConvert.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvert.Id = 226;
            mnuToolsConvert.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertObjectToPoint),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertSelectedToGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertSelectedToPolyline),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertSelectedToPolygon),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertDummyHolesToHoles, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertHolesToDummyHoles),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertCirclesToPolygons, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertToPolylines),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsConvertToPolygons),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuConvertPtsMonitorPts)});
            mnuToolsConvert.Name = "mnuToolsConvert";

            resources.ApplyResources(mnuToolsConvertObjectToPoint, "mnuToolsConvertObjectToPoint");
            mnuToolsConvertObjectToPoint.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertObjectToPoint.Id = 356;
            mnuToolsConvertObjectToPoint.Name = "mnuToolsConvertObjectToPoint";
            mnuToolsConvertObjectToPoint.Tag = "Tool";
            mnuToolsConvertObjectToPoint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertObjectToPoint_ItemClick);

            resources.ApplyResources(mnuToolsConvertSelectedToGroup, "mnuToolsConvertSelectedToGroup");
            mnuToolsConvertSelectedToGroup.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertSelectedToGroup.Id = 357;
            mnuToolsConvertSelectedToGroup.Name = "mnuToolsConvertSelectedToGroup";
            mnuToolsConvertSelectedToGroup.Tag = "Tool";
            mnuToolsConvertSelectedToGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertSelectedToGroup_ItemClick);

            resources.ApplyResources(mnuToolsConvertSelectedToPolyline, "mnuToolsConvertSelectedToPolyline");
            mnuToolsConvertSelectedToPolyline.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertSelectedToPolyline.Id = 358;
            mnuToolsConvertSelectedToPolyline.Name = "mnuToolsConvertSelectedToPolyline";
            mnuToolsConvertSelectedToPolyline.Tag = "Tool";
            mnuToolsConvertSelectedToPolyline.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertSelectedToPolyline_ItemClick);

            resources.ApplyResources(mnuToolsConvertSelectedToPolygon, "mnuToolsConvertSelectedToPolygon");
            mnuToolsConvertSelectedToPolygon.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertSelectedToPolygon.Id = 359;
            mnuToolsConvertSelectedToPolygon.Name = "mnuToolsConvertSelectedToPolygon";
            mnuToolsConvertSelectedToPolygon.Tag = "Tool";
            mnuToolsConvertSelectedToPolygon.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertSelectedToPolygon_ItemClick);

            resources.ApplyResources(mnuToolsConvertDummyHolesToHoles, "mnuToolsConvertDummyHolesToHoles");
            mnuToolsConvertDummyHolesToHoles.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertDummyHolesToHoles.Id = 360;
            mnuToolsConvertDummyHolesToHoles.Name = "mnuToolsConvertDummyHolesToHoles";
            mnuToolsConvertDummyHolesToHoles.Tag = "Tool";
            mnuToolsConvertDummyHolesToHoles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertDummyHolesToHoles_ItemClick);

            resources.ApplyResources(mnuToolsConvertHolesToDummyHoles, "mnuToolsConvertHolesToDummyHoles");
            mnuToolsConvertHolesToDummyHoles.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertHolesToDummyHoles.Id = 361;
            mnuToolsConvertHolesToDummyHoles.Name = "mnuToolsConvertHolesToDummyHoles";
            mnuToolsConvertHolesToDummyHoles.Tag = "Tool";
            mnuToolsConvertHolesToDummyHoles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertHolesToDummyHoles_ItemClick);

            resources.ApplyResources(mnuToolsConvertCirclesToPolygons, "mnuToolsConvertCirclesToPolygons");
            mnuToolsConvertCirclesToPolygons.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertCirclesToPolygons.Id = 389;
            mnuToolsConvertCirclesToPolygons.Name = "mnuToolsConvertCirclesToPolygons";
            mnuToolsConvertCirclesToPolygons.Tag = "Tool";
            mnuToolsConvertCirclesToPolygons.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
            mnuToolsConvertCirclesToPolygons.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertCirclesToPolygons_ItemClick);

            resources.ApplyResources(mnuToolsConvertToPolylines, "mnuToolsConvertToPolylines");
            mnuToolsConvertToPolylines.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertToPolylines.Id = 441;
            mnuToolsConvertToPolylines.Name = "mnuToolsConvertToPolylines";
            mnuToolsConvertToPolylines.Tag = "Tool";
            mnuToolsConvertToPolylines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertToPolylines_ItemClick);

            resources.ApplyResources(mnuToolsConvertToPolygons, "mnuToolsConvertToPolygons");
            mnuToolsConvertToPolygons.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsConvertToPolygons.Id = 442;
            mnuToolsConvertToPolygons.Name = "mnuToolsConvertToPolygons";
            mnuToolsConvertToPolygons.Tag = "Tool";
            mnuToolsConvertToPolygons.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsConvertToPolygons_ItemClick);

            resources.ApplyResources(mnuConvertPtsMonitorPts, "mnuConvertPtsMonitorPts");
            mnuConvertPtsMonitorPts.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuConvertPtsMonitorPts.Id = 446;
            mnuConvertPtsMonitorPts.Name = "mnuConvertPtsMonitorPts";
            mnuConvertPtsMonitorPts.Tag = "Tool";
            mnuConvertPtsMonitorPts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuConvertPtsMonitorPts_ItemClick);

            resources.ApplyResources(mnuToolsEBS, "mnuToolsEBS");
            mnuToolsEBS.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsEBS.Id = 222;
            mnuToolsEBS.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsTiesAddSubtractTime),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsEBSAdjustIntervals),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsEBSEditIncrements),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsTiesCopyTimesBetweenHorizons),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsEBSDeprogramEBS),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsTiesDeprogramManuallySetHoles),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsTiesReprogramEBS),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsTiesConvertPyroToEBS, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsEBSCLearFlags),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsEBSOptions, true)});
            mnuToolsEBS.Name = "mnuToolsEBS";

            resources.ApplyResources(mnuToolsTiesAddSubtractTime, "mnuToolsTiesAddSubtractTime");
            mnuToolsTiesAddSubtractTime.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsTiesAddSubtractTime.Id = 287;
            mnuToolsTiesAddSubtractTime.Name = "mnuToolsTiesAddSubtractTime";
            mnuToolsTiesAddSubtractTime.Tag = "Tool";
            mnuToolsTiesAddSubtractTime.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsTiesAddSubtractTime_ItemClick);

            resources.ApplyResources(mnuToolsEBSAdjustIntervals, "mnuToolsEBSAdjustIntervals");
            mnuToolsEBSAdjustIntervals.Id = 387;
            mnuToolsEBSAdjustIntervals.Name = "mnuToolsEBSAdjustIntervals";
            mnuToolsEBSAdjustIntervals.Tag = "Tool";
            mnuToolsEBSAdjustIntervals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsEBSAdjustIntervals_ItemClick);

            resources.ApplyResources(mnuToolsEBSEditIncrements, "mnuToolsEBSEditIncrements");
            mnuToolsEBSEditIncrements.Id = 475;
            mnuToolsEBSEditIncrements.Name = "mnuToolsEBSEditIncrements";
            mnuToolsEBSEditIncrements.Tag = "Tool";
            mnuToolsEBSEditIncrements.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
            mnuToolsEBSEditIncrements.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsEBSEditIncrements_ItemClick);

            resources.ApplyResources(mnuToolsTiesCopyTimesBetweenHorizons, "mnuToolsTiesCopyTimesBetweenHorizons");
            mnuToolsTiesCopyTimesBetweenHorizons.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsTiesCopyTimesBetweenHorizons.Id = 290;
            mnuToolsTiesCopyTimesBetweenHorizons.Name = "mnuToolsTiesCopyTimesBetweenHorizons";
            mnuToolsTiesCopyTimesBetweenHorizons.Tag = "Tool";

            resources.ApplyResources(mnuToolsEBSDeprogramEBS, "mnuToolsEBSDeprogramEBS");
            mnuToolsEBSDeprogramEBS.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsEBSDeprogramEBS.Id = 284;
            mnuToolsEBSDeprogramEBS.Name = "mnuToolsEBSDeprogramEBS";
            mnuToolsEBSDeprogramEBS.Tag = "Tool";
            mnuToolsEBSDeprogramEBS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsEBSDeprogramEBS_ItemClick);

            resources.ApplyResources(mnuToolsTiesDeprogramManuallySetHoles, "mnuToolsTiesDeprogramManuallySetHoles");
            mnuToolsTiesDeprogramManuallySetHoles.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsTiesDeprogramManuallySetHoles.Id = 285;
            mnuToolsTiesDeprogramManuallySetHoles.Name = "mnuToolsTiesDeprogramManuallySetHoles";
            mnuToolsTiesDeprogramManuallySetHoles.Tag = "Tool";
            mnuToolsTiesDeprogramManuallySetHoles.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
            mnuToolsTiesDeprogramManuallySetHoles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsTiesDeprogramManuallySetHoles_ItemClick);

            resources.ApplyResources(mnuToolsTiesReprogramEBS, "mnuToolsTiesReprogramEBS");
            mnuToolsTiesReprogramEBS.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsTiesReprogramEBS.Id = 288;
            mnuToolsTiesReprogramEBS.Name = "mnuToolsTiesReprogramEBS";
            mnuToolsTiesReprogramEBS.Tag = "Tool";
            mnuToolsTiesReprogramEBS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsTiesReprogramEBS_ItemClick);

            resources.ApplyResources(mnuToolsTiesConvertPyroToEBS, "mnuToolsTiesConvertPyroToEBS");
            mnuToolsTiesConvertPyroToEBS.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsTiesConvertPyroToEBS.Id = 286;
            mnuToolsTiesConvertPyroToEBS.Name = "mnuToolsTiesConvertPyroToEBS";
            mnuToolsTiesConvertPyroToEBS.Tag = "Tool";
            mnuToolsTiesConvertPyroToEBS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsTiesConvertPyroToEBS_ItemClick);

            resources.ApplyResources(mnuToolsEBSCLearFlags, "mnuToolsEBSCLearFlags");
            mnuToolsEBSCLearFlags.Id = 501;
            mnuToolsEBSCLearFlags.Name = "mnuToolsEBSCLearFlags";
            mnuToolsEBSCLearFlags.Tag = "Tool";
            mnuToolsEBSCLearFlags.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsEBSCLearFlags_ItemClick);

            resources.ApplyResources(mnuToolsEBSOptions, "mnuToolsEBSOptions");
            mnuToolsEBSOptions.Id = 380;
            mnuToolsEBSOptions.Name = "mnuToolsEBSOptions";
            mnuToolsEBSOptions.Tag = "Tool";
            mnuToolsEBSOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsEBSOptions_ItemClick);

            resources.ApplyResources(mnuToolsHoles, "mnuToolsHoles");
            mnuToolsHoles.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsHoles.Id = 219;
            mnuToolsHoles.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesAddAtPoints),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesAddAlongPolyline),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsDrillBetweenLinesTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCreateFromLines),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesMoveToSelectedPoints),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesDeleteOutsidePolygon),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesGammaProfileLogging),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesClearProfileLogging),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCreatePointsAtGrade, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCreatePointsAtChargeToe),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCreatePointsAtGradeWithBoretrak),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCreatePointsAtToe),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCreatePolylineOfBoretrak),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesEmpty, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesEditLoading),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolHolesConcatenate),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesSetLoadingF),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsClearActuals, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesClearAllIntercepts),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesClearIntercepts),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesSetTopIntercept),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesResetDesignTrack, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCorrectSliceDirection),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesCheckForDuplicates, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHoleFindHoles),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsRelabelDuplicates),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesButtCheck)});
            mnuToolsHoles.Name = "mnuToolsHoles";

            resources.ApplyResources(mnuToolsHolesAddAtPoints, "mnuToolsHolesAddAtPoints");
            mnuToolsHolesAddAtPoints.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsHolesAddAtPoints.Id = 257;
            mnuToolsHolesAddAtPoints.Name = "mnuToolsHolesAddAtPoints";
            mnuToolsHolesAddAtPoints.Tag = "Tool";
            mnuToolsHolesAddAtPoints.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsHolesAddAtPoints_ItemClick);

            resources.ApplyResources(mnuToolsHolesAddAlongPolyline, "mnuToolsHolesAddAlongPolyline");
            mnuToolsHolesAddAlongPolyline.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsHolesAddAlongPolyline.Id = 258;
            mnuToolsHolesAddAlongPolyline.Name = "mnuToolsHolesAddAlongPolyline";
            mnuToolsHolesAddAlongPolyline.Tag = "Tool";
            mnuToolsHolesAddAlongPolyline.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsHolesAddOnlyPolyline_ItemClick);

            resources.ApplyResources(mnuToolsDrillBetweenLinesTool, "mnuToolsDrillBetweenLinesTool");
            mnuToolsDrillBetweenLinesTool.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsDrillBetweenLinesTool.Id = 488;
            mnuToolsDrillBetweenLinesTool.Name = "mnuToolsDrillBetweenLinesTool";
            mnuToolsDrillBetweenLinesTool.Tag = "Tool";

            resources.ApplyResources(mnuToolsHolesCreateFromLines, "mnuToolsHolesCreateFromLines");
            mnuToolsHolesCreateFromLines.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsHolesCreateFromLines.Id = 642;
            mnuToolsHolesCreateFromLines.Name = "mnuToolsHolesCreateFromLines";
            mnuToolsHolesCreateFromLines.Tag = "Tool";
            mnuToolsHolesCreateFromLines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsHolesCreateFromLines_ItemClick);

            resources.ApplyResources(mnuToolsHolesMoveToSelectedPoints, "mnuToolsHolesMoveToSelectedPoints");
            mnuToolsHolesMoveToSelectedPoints.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsHolesMoveToSelectedPoints.Id = 266;
            mnuToolsHolesMoveToSelectedPoints.Name = "mnuToolsHolesMoveToSelectedPoints";
            mnuToolsHolesMoveToSelectedPoints.Tag = "Tool";
            mnuToolsHolesMoveToSelectedPoints.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuToolsHolesMoveToSelectedPoints_ItemClick);

            resources.ApplyResources(mnuToolsHolesDeleteOutsidePolygon, "mnuToolsHolesDeleteOutsidePolygon");
            mnuToolsHolesDeleteOutsidePolygon.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            mnuToolsHolesDeleteOutsidePolygon.Id = 585;
            mnuToolsHolesDeleteOutsidePolygon.Name = "mnuToolsHolesDeleteOutsidePolygon";
            mnuToolsHolesDeleteOutsidePolygon.Tag = "Tool";
        }
    }
}
