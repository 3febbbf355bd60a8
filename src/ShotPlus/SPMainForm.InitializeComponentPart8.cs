namespace Galmevo.ShotPlus
{
    public partial class SPMainForm: DevExpress.XtraEditors.XtraForm, global::System.ComponentModel.ISynchronizeInvoke, global::Adapa.WinForms.INotifyObserver, global::Adapa.WinForms.IProgressStatusControl, global::Galmevo.SPCommon.Classes.IHasToolManager
    {
        private void InitializeComponentPart8()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Galmevo.ShotPlus.SPMainForm));
            // 
            // mnuVolumeTool
            // 
            this.mnuVolumeTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Volume_Calculator_Disabled;
            this.mnuVolumeTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Volume_Calculator;
            this.mnuVolumeTool.Name = "mnuVolumeTool";
            // 
            // mnuHoleLabelTool
            // 
            this.mnuHoleLabelTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuHoleLabelTool, "mnuHoleLabelTool");
            this.mnuHoleLabelTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuHoleLabelTool.GroupIndex = 2;
            this.mnuHoleLabelTool.Id = 136;
            this.mnuHoleLabelTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rename_Hole_Disabled;
            this.mnuHoleLabelTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rename_Hole;
            this.mnuHoleLabelTool.Name = "mnuHoleLabelTool";
            // 
            // mnuToolsSurfacesBatterTool
            // 
            this.mnuToolsSurfacesBatterTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuToolsSurfacesBatterTool, "mnuToolsSurfacesBatterTool");
            this.mnuToolsSurfacesBatterTool.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsSurfacesBatterTool.GroupIndex = 2;
            this.mnuToolsSurfacesBatterTool.Id = 319;
            this.mnuToolsSurfacesBatterTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Batter_Wizard_Disabled;
            this.mnuToolsSurfacesBatterTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Batter_Wizard;
            this.mnuToolsSurfacesBatterTool.Name = "mnuToolsSurfacesBatterTool";
            // 
            // mnuToolsCrossSection
            // 
            this.mnuToolsCrossSection.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuToolsCrossSection, "mnuToolsCrossSection");
            this.mnuToolsCrossSection.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuToolsCrossSection.GroupIndex = 2;
            this.mnuToolsCrossSection.Id = 324;
            this.mnuToolsCrossSection.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Section_Disabled;
            this.mnuToolsCrossSection.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Section;
            this.mnuToolsCrossSection.Name = "mnuToolsCrossSection";
            // 
            // mnuVolumeOverviewTool
            // 
            resources.ApplyResources(this.mnuVolumeOverviewTool, "mnuVolumeOverviewTool");
            this.mnuVolumeOverviewTool.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuVolumeOverviewTool.Id = 629;
            this.mnuVolumeOverviewTool.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuVolumeOverviewTool.ImageOptions.Image")));
            this.mnuVolumeOverviewTool.Name = "mnuVolumeOverviewTool";
            this.mnuVolumeOverviewTool.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuVolumeOverviewTool_ItemClick);
            // 
            // mnuFlyrockCalculatorTool
            // 
            this.mnuFlyrockCalculatorTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuFlyrockCalculatorTool, "mnuFlyrockCalculatorTool");
            this.mnuFlyrockCalculatorTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuFlyrockCalculatorTool.GroupIndex = 2;
            this.mnuFlyrockCalculatorTool.Id = 650;
            this.mnuFlyrockCalculatorTool.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuFlyrockCalculatorTool.ImageOptions.Image")));
            this.mnuFlyrockCalculatorTool.Name = "mnuFlyrockCalculatorTool";
            // 
            // barLoadingTools
            // 
            this.barLoadingTools.BarName = "Loading Tools";
            this.barLoadingTools.DockCol = 1;
            this.barLoadingTools.DockRow = 2;
            this.barLoadingTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barLoadingTools.FloatLocation = new System.Drawing.Point(16, 355);
            this.barLoadingTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEncodingPathTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuLeadinTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTieTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuDummyTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuInHoleDetLoadingTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsAutoloadingEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuLoadingTool)});
            this.barLoadingTools.OptionsBar.AllowQuickCustomization = false;
            this.barLoadingTools.OptionsBar.DisableCustomization = true;
            resources.ApplyResources(this.barLoadingTools, "barLoadingTools");
            this.barLoadingTools.Visible = false;
            this.barLoadingTools.VisibleChanged += new System.EventHandler(this.barStandardButtons_VisibleChanged);
            // 
            // mnuEncodingPathTool
            // 
            this.mnuEncodingPathTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEncodingPathTool, "mnuEncodingPathTool");
            this.mnuEncodingPathTool.GroupIndex = 2;
            this.mnuEncodingPathTool.Id = 634;
            this.mnuEncodingPathTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Tie_Up_Disabled;
            this.mnuEncodingPathTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Tie_Up;
            this.mnuEncodingPathTool.Name = "mnuEncodingPathTool";
            // 
            // mnuLeadinTool
            // 
            this.mnuLeadinTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuLeadinTool, "mnuLeadinTool");
            this.mnuLeadinTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuLeadinTool.GroupIndex = 2;
            this.mnuLeadinTool.Id = 134;
            this.mnuLeadinTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Lead_In_Disabled;
            this.mnuLeadinTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Lead_In;
            this.mnuLeadinTool.Name = "mnuLeadinTool";
            this.mnuLeadinTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuTieTool
            // 
            this.mnuTieTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuTieTool, "mnuTieTool");
            this.mnuTieTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuTieTool.GroupIndex = 2;
            this.mnuTieTool.Id = 133;
            this.mnuTieTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Tie_Up_Disabled;
            this.mnuTieTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Tie_Up;
            this.mnuTieTool.Name = "mnuTieTool";
            this.mnuTieTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnuTieTool.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTieTool_ItemClick);
            // 
            // mnuDummyTool
            // 
            this.mnuDummyTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuDummyTool, "mnuDummyTool");
            this.mnuDummyTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuDummyTool.GroupIndex = 2;
            this.mnuDummyTool.Id = 125;
            this.mnuDummyTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Dummy_Hole_Disabled;
            this.mnuDummyTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Dummy_Hole;
            this.mnuDummyTool.Name = "mnuDummyTool";
            // 
            // mnuInHoleDetLoadingTool
            // 
            this.mnuInHoleDetLoadingTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuInHoleDetLoadingTool, "mnuInHoleDetLoadingTool");
            this.mnuInHoleDetLoadingTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuInHoleDetLoadingTool.GroupIndex = 2;
            this.mnuInHoleDetLoadingTool.Id = 135;
            this.mnuInHoleDetLoadingTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_In_Hole_Delay_Disabled;
            this.mnuInHoleDetLoadingTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_In_Hole_Delay;
            this.mnuInHoleDetLoadingTool.Name = "mnuInHoleDetLoadingTool";
            this.mnuInHoleDetLoadingTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuLoadingTool
            // 
            this.mnuLoadingTool.ActAsDropDown = true;
            this.mnuLoadingTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.mnuLoadingTool, "mnuLoadingTool");
            this.mnuLoadingTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuLoadingTool.DropDownControl = this.popupMenuLoadingTool;
            this.mnuLoadingTool.GroupIndex = 2;
            this.mnuLoadingTool.Id = 132;
            this.mnuLoadingTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Loading_Disabled;
            this.mnuLoadingTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Loading;
            this.mnuLoadingTool.Name = "mnuLoadingTool";
            this.mnuLoadingTool.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuLoadingTool_ItemClick);
            // 
            // popupMenuLoadingTool
            // 
            this.popupMenuLoadingTool.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsHolesEmpty),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnApplyHoles),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsLoadingReapply)});
            this.popupMenuLoadingTool.Manager = this.barManager1;
            this.popupMenuLoadingTool.Name = "popupMenuLoadingTool";
            // 
            // btnApplyHoles
            // 
            resources.ApplyResources(this.btnApplyHoles, "btnApplyHoles");
            this.btnApplyHoles.Id = 582;
            this.btnApplyHoles.Name = "btnApplyHoles";
            this.btnApplyHoles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnApplyHoles_ItemClick);
            // 
            // barEBSTools
            // 
            this.barEBSTools.BarName = "EBS Tools";
            this.barEBSTools.DockCol = 2;
            this.barEBSTools.DockRow = 3;
            this.barEBSTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barEBSTools.FloatLocation = new System.Drawing.Point(182, 326);
            this.barEBSTools.FloatSize = new System.Drawing.Size(76, 52);
            this.barEBSTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuIkonLoggerTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSRowSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSVeeSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSTimeSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSOpeningPtTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSAdvTimingLineTool)});
            this.barEBSTools.OptionsBar.AllowQuickCustomization = false;
            this.barEBSTools.OptionsBar.DisableCustomization = true;
            resources.ApplyResources(this.barEBSTools, "barEBSTools");
            this.barEBSTools.Visible = false;
            this.barEBSTools.VisibleChanged += new System.EventHandler(this.barStandardButtons_VisibleChanged);
            // 
            // mnuIkonLoggerTool
            // 
            this.mnuIkonLoggerTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuIkonLoggerTool, "mnuIkonLoggerTool");
            this.mnuIkonLoggerTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuIkonLoggerTool.GroupIndex = 2;
            this.mnuIkonLoggerTool.Id = 137;
            this.mnuIkonLoggerTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_EBS_Lead_In_Disabled;
            this.mnuIkonLoggerTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_EBS_Lead_In;
            this.mnuIkonLoggerTool.Name = "mnuIkonLoggerTool";
            // 
            // mnuEBSSetTool
            // 
            this.mnuEBSSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEBSSetTool, "mnuEBSSetTool");
            this.mnuEBSSetTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuEBSSetTool.GroupIndex = 2;
            this.mnuEBSSetTool.Id = 139;
            this.mnuEBSSetTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Set_EBS_Timing_Disabled;
            this.mnuEBSSetTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Set_EBS_Timing;
            this.mnuEBSSetTool.Name = "mnuEBSSetTool";
            // 
            // mnuEBSRowSetTool
            // 
            this.mnuEBSRowSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEBSRowSetTool, "mnuEBSRowSetTool");
            this.mnuEBSRowSetTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuEBSRowSetTool.GroupIndex = 2;
            this.mnuEBSRowSetTool.Id = 142;
            this.mnuEBSRowSetTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Set_EBS_Timing_For_Row_Disabled;
            this.mnuEBSRowSetTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Set_EBS_Timing_For_Row;
            this.mnuEBSRowSetTool.Name = "mnuEBSRowSetTool";
            this.mnuEBSRowSetTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuEBSVeeSetTool
            // 
            this.mnuEBSVeeSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEBSVeeSetTool, "mnuEBSVeeSetTool");
            this.mnuEBSVeeSetTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuEBSVeeSetTool.GroupIndex = 2;
            this.mnuEBSVeeSetTool.Id = 140;
            this.mnuEBSVeeSetTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_EBS_Timeline_Disabled;
            this.mnuEBSVeeSetTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_EBS_Timeline;
            this.mnuEBSVeeSetTool.Name = "mnuEBSVeeSetTool";
            // 
            // mnuEBSTimeSetTool
            // 
            this.mnuEBSTimeSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEBSTimeSetTool, "mnuEBSTimeSetTool");
            this.mnuEBSTimeSetTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuEBSTimeSetTool.GroupIndex = 2;
            this.mnuEBSTimeSetTool.Id = 141;
            this.mnuEBSTimeSetTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Adjust_EBS_Timing_Disabled;
            this.mnuEBSTimeSetTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Adjust_EBS_Timing;
            this.mnuEBSTimeSetTool.Name = "mnuEBSTimeSetTool";
            // 
            // mnuEBSOpeningPtTool
            // 
            this.mnuEBSOpeningPtTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEBSOpeningPtTool, "mnuEBSOpeningPtTool");
            this.mnuEBSOpeningPtTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuEBSOpeningPtTool.GroupIndex = 2;
            this.mnuEBSOpeningPtTool.Id = 143;
            this.mnuEBSOpeningPtTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_EBS_Opening_Point_Disabled;
            this.mnuEBSOpeningPtTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_EBS_Opening_Point;
            this.mnuEBSOpeningPtTool.Name = "mnuEBSOpeningPtTool";
            this.mnuEBSOpeningPtTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuEBSAdvTimingLineTool
            // 
            resources.ApplyResources(this.mnuEBSAdvTimingLineTool, "mnuEBSAdvTimingLineTool");
            this.mnuEBSAdvTimingLineTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuEBSAdvTimingLineTool.Id = 652;
            this.mnuEBSAdvTimingLineTool.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuEBSAdvTimingLineTool.ImageOptions.Image")));
            this.mnuEBSAdvTimingLineTool.Name = "mnuEBSAdvTimingLineTool";
            // 
            // barDrawingTools
            // 
            this.barDrawingTools.BarName = "barDrawingTools";
            this.barDrawingTools.DockCol = 0;
            this.barDrawingTools.DockRow = 2;
            this.barDrawingTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barDrawingTools.FloatLocation = new System.Drawing.Point(80, 306);
            this.barDrawingTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPointTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTextTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuArrowTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPolyLineTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPolyGonTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMeasureTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuDimensionTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCircleTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuNorthPointTool)});
            this.barDrawingTools.OptionsBar.AllowQuickCustomization = false;
            this.barDrawingTools.OptionsBar.DisableCustomization = true;
            resources.ApplyResources(this.barDrawingTools, "barDrawingTools");
            this.barDrawingTools.Visible = false;
            this.barDrawingTools.VisibleChanged += new System.EventHandler(this.barStandardButtons_VisibleChanged);
            // 
            // mnuPointTool
            // 
            this.mnuPointTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuPointTool, "mnuPointTool");
            this.mnuPointTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuPointTool.GroupIndex = 2;
            this.mnuPointTool.Id = 104;
            this.mnuPointTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Point_Disabled;
            this.mnuPointTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Point;
            this.mnuPointTool.Name = "mnuPointTool";
            this.mnuPointTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuTextTool
            // 
            this.mnuTextTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuTextTool, "mnuTextTool");
            this.mnuTextTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuTextTool.GroupIndex = 2;
            this.mnuTextTool.Id = 105;
            this.mnuTextTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Label_Disabled;
            this.mnuTextTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Label;
            this.mnuTextTool.Name = "mnuTextTool";
            this.mnuTextTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuArrowTool
            // 
            this.mnuArrowTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuArrowTool, "mnuArrowTool");
            this.mnuArrowTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuArrowTool.GroupIndex = 2;
            this.mnuArrowTool.Id = 106;
            this.mnuArrowTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Arrow_Disabled;
            this.mnuArrowTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Arrow;
            this.mnuArrowTool.Name = "mnuArrowTool";
            // 
            // mnuPolyLineTool
            // 
            this.mnuPolyLineTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuPolyLineTool, "mnuPolyLineTool");
            this.mnuPolyLineTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuPolyLineTool.GroupIndex = 2;
            this.mnuPolyLineTool.Id = 110;
            this.mnuPolyLineTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Polyline_Disabled;
            this.mnuPolyLineTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Polyline;
            this.mnuPolyLineTool.Name = "mnuPolyLineTool";
            this.mnuPolyLineTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuPolyGonTool
            // 
            this.mnuPolyGonTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuPolyGonTool, "mnuPolyGonTool");
            this.mnuPolyGonTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuPolyGonTool.GroupIndex = 2;
            this.mnuPolyGonTool.Id = 111;
            this.mnuPolyGonTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Polygon_Disabled;
            this.mnuPolyGonTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Polygon;
            this.mnuPolyGonTool.Name = "mnuPolyGonTool";
            this.mnuPolyGonTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mnuMeasureTool
            // 
            this.mnuMeasureTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuMeasureTool, "mnuMeasureTool");
            this.mnuMeasureTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuMeasureTool.GroupIndex = 2;
            this.mnuMeasureTool.Id = 96;
            this.mnuMeasureTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Measure_Disabled;
            this.mnuMeasureTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Measure;
            this.mnuMeasureTool.Name = "mnuMeasureTool";
            // 
            // mnuDimensionTool
            // 
            this.mnuDimensionTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuDimensionTool, "mnuDimensionTool");
            this.mnuDimensionTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuDimensionTool.GroupIndex = 2;
            this.mnuDimensionTool.Id = 294;
            this.mnuDimensionTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Dimensions_Disabled;
            this.mnuDimensionTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Dimensions;
            this.mnuDimensionTool.Name = "mnuDimensionTool";
            // 
            // mnuCircleTool
            // 
            this.mnuCircleTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuCircleTool, "mnuCircleTool");
            this.mnuCircleTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuCircleTool.GroupIndex = 2;
            this.mnuCircleTool.Id = 114;
            this.mnuCircleTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Circle_Disabled;
            this.mnuCircleTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Circle;
            this.mnuCircleTool.Name = "mnuCircleTool";
            // 
            // mnuNorthPointTool
            // 
            this.mnuNorthPointTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuNorthPointTool, "mnuNorthPointTool");
            this.mnuNorthPointTool.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuNorthPointTool.GroupIndex = 2;
            this.mnuNorthPointTool.Id = 309;
            this.mnuNorthPointTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_North_Legend_Disabled;
            this.mnuNorthPointTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_North_Legend;
            this.mnuNorthPointTool.Name = "mnuNorthPointTool";
            // 
            // barBlastManagement
            // 
            this.barBlastManagement.BarName = "Blast management tools";
            this.barBlastManagement.DockCol = 1;
            this.barBlastManagement.DockRow = 3;
            this.barBlastManagement.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barBlastManagement.FloatLocation = new System.Drawing.Point(36, 247);
            this.barBlastManagement.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTableView)});
            this.barBlastManagement.OptionsBar.AllowQuickCustomization = false;
            this.barBlastManagement.OptionsBar.DisableCustomization = true;
            resources.ApplyResources(this.barBlastManagement, "barBlastManagement");
            this.barBlastManagement.Visible = false;
            this.barBlastManagement.VisibleChanged += new System.EventHandler(this.barStandardButtons_VisibleChanged);
            // 
            // mnuTableView
            // 
            resources.ApplyResources(this.mnuTableView, "mnuTableView");
            this.mnuTableView.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuTableView.Id = 121;
            this.mnuTableView.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Table_Disabled;
            this.mnuTableView.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Table;
            this.mnuTableView.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T));
            this.mnuTableView.Name = "mnuTableView";
            this.mnuTableView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTableView_ItemClick);
            // 
            // barBlastIqTools
            // 
            this.barBlastIqTools.BarName = "BlastIQ tools";
            this.barBlastIqTools.DockCol = 3;
            this.barBlastIqTools.DockRow = 3;
            this.barBlastIqTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barBlastIqTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCosmosImportDrillPlan),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCosmosExportDrillPlan)});
            this.barBlastIqTools.Offset = 589;
            this.barBlastIqTools.OptionsBar.AllowQuickCustomization = false;
            this.barBlastIqTools.OptionsBar.DisableCustomization = true;
            resources.ApplyResources(this.barBlastIqTools, "barBlastIqTools");
            this.barBlastIqTools.Visible = false;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // dockManager1
            // 
            this.dockManager1.AutoHideContainers.AddRange(new DevExpress.XtraBars.Docking.AutoHideContainer[] {
            this.hideContainerRight,
            this.hideContainerLeft});
            this.dockManager1.AutoHideSpeed = 5;
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.DockingOptions.HidePanelsImmediately = DevExpress.XtraBars.Docking.Helpers.HidePanelsImmediatelyMode.Always;
            this.dockManager1.Form = this;
            this.dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockEBSControls,
            this.dockEBSHoleView,
            this.dockISPalette,
            this.dockEncodingPath});
            this.dockManager1.LayoutVersion = "2";
            this.dockManager1.MenuManager = this.barManager1;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            this.dockManager1.Sizing += new DevExpress.XtraBars.Docking.SizingEventHandler(this.dockManager1_Sizing);
            // 
            // hideContainerRight
            // 
            this.hideContainerRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.hideContainerRight.Controls.Add(this.dockFilterAndSearch);
            this.hideContainerRight.Controls.Add(this.dockViewDataMgr);
            this.hideContainerRight.Controls.Add(this.dockLayerManager);
            resources.ApplyResources(this.hideContainerRight, "hideContainerRight");
            this.hideContainerRight.Name = "hideContainerRight";
            // 
            // dockFilterAndSearch
            // 
            this.dockFilterAndSearch.Controls.Add(this.controlContainer1);
            this.dockFilterAndSearch.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockFilterAndSearch.ID = new System.Guid("95a8eb16-158e-45c0-a827-5feb830b4032");
            resources.ApplyResources(this.dockFilterAndSearch, "dockFilterAndSearch");
            this.dockFilterAndSearch.Name = "dockFilterAndSearch";
            this.dockFilterAndSearch.Options.AllowDockBottom = false;
            this.dockFilterAndSearch.Options.AllowDockTop = false;
            this.dockFilterAndSearch.OriginalSize = new System.Drawing.Size(250, 200);
            this.dockFilterAndSearch.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockFilterAndSearch.SavedIndex = 1;
            this.dockFilterAndSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // controlContainer1
            // 
            this.controlContainer1.Controls.Add(this.ucFilterAndSearch1);
            resources.ApplyResources(this.controlContainer1, "controlContainer1");
            this.controlContainer1.Name = "controlContainer1";
            // 
            // ucFilterAndSearch1
            // 
            resources.ApplyResources(this.ucFilterAndSearch1, "ucFilterAndSearch1");
            this.ucFilterAndSearch1.Name = "ucFilterAndSearch1";
            // 
            // dockViewDataMgr
            // 
            this.dockViewDataMgr.Controls.Add(this.conViewDataMgr);
            this.dockViewDataMgr.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockViewDataMgr.ID = new System.Guid("b001554b-4a16-4080-8161-13aed9442eed");
            resources.ApplyResources(this.dockViewDataMgr, "dockViewDataMgr");
            this.dockViewDataMgr.Name = "dockViewDataMgr";
            this.dockViewDataMgr.Options.AllowDockBottom = false;
            this.dockViewDataMgr.Options.AllowDockTop = false;
            this.dockViewDataMgr.OriginalSize = new System.Drawing.Size(250, 200);
            this.dockViewDataMgr.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockViewDataMgr.SavedIndex = 0;
            this.dockViewDataMgr.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // conViewDataMgr
            // 
            this.conViewDataMgr.Controls.Add(this.ucViewCustomData2);
            resources.ApplyResources(this.conViewDataMgr, "conViewDataMgr");
            this.conViewDataMgr.Name = "conViewDataMgr";
            // 
            // ucViewCustomData2
            // 
            resources.ApplyResources(this.ucViewCustomData2, "ucViewCustomData2");
            this.ucViewCustomData2.Name = "ucViewCustomData2";
            // 
            // dockLayerManager
            // 
            this.dockLayerManager.Controls.Add(this.conLayerMgr);
            this.dockLayerManager.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockLayerManager.ID = new System.Guid("4d428b06-a5c9-4a1c-96b9-63876428465c");
            resources.ApplyResources(this.dockLayerManager, "dockLayerManager");
            this.dockLayerManager.Name = "dockLayerManager";
            this.dockLayerManager.OriginalSize = new System.Drawing.Size(188, 144);
            this.dockLayerManager.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockLayerManager.SavedIndex = 0;
            this.dockLayerManager.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // conLayerMgr
            // 
            this.conLayerMgr.Controls.Add(this.frmLayerManager1);
            resources.ApplyResources(this.conLayerMgr, "conLayerMgr");
            this.conLayerMgr.Name = "conLayerMgr";
            // 
            // frmLayerManager1
            // 
            this.frmLayerManager1.DataOwner = null;
            resources.ApplyResources(this.frmLayerManager1, "frmLayerManager1");
            this.frmLayerManager1.Name = "frmLayerManager1";
            this.frmLayerManager1.ToolManager = null;
            this.frmLayerManager1.UniqueID = "LAYER_MANAGER";
            // 
            // hideContainerLeft
            // 
            this.hideContainerLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.hideContainerLeft.Controls.Add(this.dockWindowManager);
            resources.ApplyResources(this.hideContainerLeft, "hideContainerLeft");
            this.hideContainerLeft.Name = "hideContainerLeft";
            // 
            // dockWindowManager
            // 
            this.dockWindowManager.Controls.Add(this.conWindowMgr);
            this.dockWindowManager.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockWindowManager.ID = new System.Guid("01926b18-770d-4612-9e5a-f55f81109373");
            resources.ApplyResources(this.dockWindowManager, "dockWindowManager");
            this.dockWindowManager.Name = "dockWindowManager";
            this.dockWindowManager.OriginalSize = new System.Drawing.Size(200, 200);
            this.dockWindowManager.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockWindowManager.SavedIndex = 1;
            this.dockWindowManager.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // conWindowMgr
            // 
            this.conWindowMgr.Controls.Add(this.ucFloatingWindowManager1);
            resources.ApplyResources(this.conWindowMgr, "conWindowMgr");
            this.conWindowMgr.Name = "conWindowMgr";
            // 
            // ucFloatingWindowManager1
            // 
            resources.ApplyResources(this.ucFloatingWindowManager1, "ucFloatingWindowManager1");
            this.ucFloatingWindowManager1.Name = "ucFloatingWindowManager1";
            // 
            // dockEBSControls
            // 
            this.dockEBSControls.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.dockEBSControls.Appearance.Options.UseBackColor = true;
            this.dockEBSControls.Controls.Add(this.conEBSToolbar);
            this.dockEBSControls.Dock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockEBSControls.FloatSize = new System.Drawing.Size(798, 100);
            this.dockEBSControls.ID = new System.Guid("a6ae99b9-fd32-4b3e-8975-1038d491784d");
            resources.ApplyResources(this.dockEBSControls, "dockEBSControls");
            this.dockEBSControls.Name = "dockEBSControls";
            this.dockEBSControls.Options.AllowDockLeft = false;
            this.dockEBSControls.Options.AllowDockRight = false;
            this.dockEBSControls.OriginalSize = new System.Drawing.Size(200, 100);
            this.dockEBSControls.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockEBSControls.SavedIndex = 0;
            this.dockEBSControls.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // conEBSToolbar
            // 
            this.conEBSToolbar.Controls.Add(this.ucEBSTool1);
            resources.ApplyResources(this.conEBSToolbar, "conEBSToolbar");
            this.conEBSToolbar.Name = "conEBSToolbar";
            // 
            // ucEBSTool1
            // 
            this.ucEBSTool1.DisplayHoleView = false;
            resources.ApplyResources(this.ucEBSTool1, "ucEBSTool1");
            this.ucEBSTool1.Name = "ucEBSTool1";
            // 
            // dockEBSHoleView
            // 
            this.dockEBSHoleView.Controls.Add(this.controlContainer2);
            this.dockEBSHoleView.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockEBSHoleView.FloatSize = new System.Drawing.Size(308, 404);
            this.dockEBSHoleView.ID = new System.Guid("e478d8fd-92e3-4cb3-88a2-981855e45c5c");
            resources.ApplyResources(this.dockEBSHoleView, "dockEBSHoleView");
            this.dockEBSHoleView.Name = "dockEBSHoleView";
            this.dockEBSHoleView.Options.AllowDockBottom = false;
            this.dockEBSHoleView.Options.AllowDockFill = false;
            this.dockEBSHoleView.Options.AllowDockTop = false;
            this.dockEBSHoleView.Options.ShowMaximizeButton = false;
            this.dockEBSHoleView.OriginalSize = new System.Drawing.Size(308, 404);
            this.dockEBSHoleView.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockEBSHoleView.SavedIndex = 0;
            this.dockEBSHoleView.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockEBSHoleView.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.dockEBSHoleView_ClosedPanel);
            // 
            // controlContainer2
            // 
            this.controlContainer2.Controls.Add(this.loadingChart1);
            resources.ApplyResources(this.controlContainer2, "controlContainer2");
            this.controlContainer2.Name = "controlContainer2";
            // 
            // loadingChart1
            // 
            this.loadingChart1.ActualInitiators = null;
            this.loadingChart1.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.LHS;
            resources.ApplyResources(this.loadingChart1, "loadingChart1");
            this.loadingChart1.DrawCollar = true;
            this.loadingChart1.DrawToe = true;
            this.loadingChart1.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Stem;
            this.loadingChart1.ExternalLength = 0D;
            this.loadingChart1.HoleID = null;
            this.loadingChart1.InterceptPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Stem;
            this.loadingChart1.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.LHS;
            this.loadingChart1.Loading = null;
            this.loadingChart1.Name = "loadingChart1";
            this.loadingChart1.Printing = false;
            this.loadingChart1.Reporting = false;
            this.loadingChart1.RLPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Stem;
            this.loadingChart1.SelectedHorizon = 0;
            this.loadingChart1.ShowActual = false;
            this.loadingChart1.ShowDiameter = false;
            this.loadingChart1.ShowExpl = true;
            this.loadingChart1.ShowGrade = false;
            this.loadingChart1.ShowHoleID = true;
            this.loadingChart1.ShowInferredValues = false;
            this.loadingChart1.ShowIS = true;
            this.loadingChart1.ShowPF = true;
            this.loadingChart1.ShowWater = false;
            this.loadingChart1.WaterAmt = 0D;
            this.loadingChart1.WetSides = 0D;
            // 
            // dockISPalette
            // 
            this.dockISPalette.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.dockISPalette.Appearance.Options.UseBackColor = true;
            this.dockISPalette.Controls.Add(this.conISPalette);
            this.dockISPalette.Dock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockISPalette.FloatSize = new System.Drawing.Size(60, 60);
            this.dockISPalette.ID = new System.Guid("346b2cf5-c373-4f18-ad19-9f2118b1835a");
            resources.ApplyResources(this.dockISPalette, "dockISPalette");
            this.dockISPalette.Name = "dockISPalette";
            this.dockISPalette.OriginalSize = new System.Drawing.Size(86, 125);
            this.dockISPalette.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockISPalette.SavedIndex = 0;
            this.dockISPalette.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockISPalette.DockChanged += new System.EventHandler(this.dockISPalette_DockChanged);
            // 
            // conISPalette
            // 
            this.conISPalette.Controls.Add(this.ucISPalette1);
            resources.ApplyResources(this.conISPalette, "conISPalette");
            this.conISPalette.Name = "conISPalette";
            // 
            // ucISPalette1
            // 
            this.ucISPalette1.AutoConnect = false;
            resources.ApplyResources(this.ucISPalette1, "ucISPalette1");
            this.ucISPalette1.MultiConnect = false;
            this.ucISPalette1.Name = "ucISPalette1";
            this.ucISPalette1.SwipeMode = false;
            this.ucISPalette1.VerticalMode = false;
            // 
            // dockEncodingPath
            // 
            this.dockEncodingPath.Controls.Add(this.controlContainer3);
            this.dockEncodingPath.Dock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockEncodingPath.ID = new System.Guid("4e252e31-f7fb-4901-80a8-4532dc9f5750");
            resources.ApplyResources(this.dockEncodingPath, "dockEncodingPath");
            this.dockEncodingPath.Name = "dockEncodingPath";
            this.dockEncodingPath.OriginalSize = new System.Drawing.Size(200, 100);
            this.dockEncodingPath.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockEncodingPath.SavedIndex = 0;
            this.dockEncodingPath.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockEncodingPath.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.dockEncodingPath_VisibilityChanged);
            this.dockEncodingPath.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.dockEncodingPath_ClosedPanel);
            // 
            // controlContainer3
            // 
            this.controlContainer3.Controls.Add(this.ucEncodingPathBar1);
            resources.ApplyResources(this.controlContainer3, "controlContainer3");
            this.controlContainer3.Name = "controlContainer3";
            // 
            // ucEncodingPathBar1
            // 
            this.ucEncodingPathBar1.ChargeNum = 0;
            resources.ApplyResources(this.ucEncodingPathBar1, "ucEncodingPathBar1");
            this.ucEncodingPathBar1.Encoder = 0;
            this.ucEncodingPathBar1.HideMessages = false;
            this.ucEncodingPathBar1.Horizon = 0;
            this.ucEncodingPathBar1.MultiConnect = false;
            this.ucEncodingPathBar1.Name = "ucEncodingPathBar1";
            this.ucEncodingPathBar1.SwipeMode = false;
            // 
            // mnuFileProperties
            // 
            resources.ApplyResources(this.mnuFileProperties, "mnuFileProperties");
            this.mnuFileProperties.CategoryGuid = new System.Guid("f88205d0-0d2d-4c3a-ba46-c8adce332118");
            this.mnuFileProperties.Id = 15;
            this.mnuFileProperties.Name = "mnuFileProperties";
            // 
            // mnuLoadingRules
            // 
            resources.ApplyResources(this.mnuLoadingRules, "mnuLoadingRules");
            this.mnuLoadingRules.Id = 68;
            this.mnuLoadingRules.Name = "mnuLoadingRules";
            this.mnuLoadingRules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuLoadingRules_ItemClick);
            // 
            // mnuTestCreatePoints
            // 
            resources.ApplyResources(this.mnuTestCreatePoints, "mnuTestCreatePoints");
            this.mnuTestCreatePoints.CategoryGuid = new System.Guid("41c998cc-3623-4940-ac3c-adcc9bf583ba");
            this.mnuTestCreatePoints.Id = 86;
            this.mnuTestCreatePoints.Name = "mnuTestCreatePoints";
            // 
            // mnuTestCreateSurface
            // 
            resources.ApplyResources(this.mnuTestCreateSurface, "mnuTestCreateSurface");
            this.mnuTestCreateSurface.CategoryGuid = new System.Guid("41c998cc-3623-4940-ac3c-adcc9bf583ba");
            this.mnuTestCreateSurface.Id = 87;
            this.mnuTestCreateSurface.Name = "mnuTestCreateSurface";
            // 
            // mnuEditSelectReverseOrder
            // 
            resources.ApplyResources(this.mnuEditSelectReverseOrder, "mnuEditSelectReverseOrder");
            this.mnuEditSelectReverseOrder.CategoryGuid = new System.Guid("fb02598f-bf06-45b4-9b78-4ec9e0722226");
            this.mnuEditSelectReverseOrder.Id = 168;
            this.mnuEditSelectReverseOrder.Name = "mnuEditSelectReverseOrder";
            // 
            // barSubItem1
            // 
            resources.ApplyResources(this.barSubItem1, "barSubItem1");
            this.barSubItem1.Id = 296;
            this.barSubItem1.Name = "barSubItem1";
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 297;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // mnuISPaletteAddProduct
            // 
            resources.ApplyResources(this.mnuISPaletteAddProduct, "mnuISPaletteAddProduct");
        }
    }
}
