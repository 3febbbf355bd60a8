/*
 * Sets up the main form's view, survey and blast-design toolbars, with their dropdown popups and
 * click handlers.
 */
namespace Galmevo.ShotPlus
{
    using System;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;



    public partial class SPMainForm
    {
        /// <summary>
        /// The target-radius spinner's minimum decimal parts {1,0,0,65536} mean 1 with scale 1, so
        /// its values run from 0.1 to 20.
        /// </summary>
        private void InitializeComponentPart7()
        {
            #region popupControlContainer2
            System.ComponentModel.ComponentResourceManager lclComponentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(SPMainForm));
            this.popupControlContainer2.Manager = this.barManager1;
            this.popupControlContainer2.Name = "popupControlContainer2";
            #endregion
            #region radioVolumeCalculatorMode
            lclComponentResourceManager.ApplyResources(this.radioVolumeCalculatorMode, "radioVolumeCalculatorMode");
            this.radioVolumeCalculatorMode.MenuManager = this.barManager1;
            this.radioVolumeCalculatorMode.Name = "radioVolumeCalculatorMode";
            this.radioVolumeCalculatorMode.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioVolumeCalculatorMode.Properties.Appearance.Options.UseBackColor = true;
            this.radioVolumeCalculatorMode.Properties.Columns = 1;
            this.radioVolumeCalculatorMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioVolumeCalculatorMode.Properties.Items"), lclComponentResourceManager.GetString("radioVolumeCalculatorMode.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioVolumeCalculatorMode.Properties.Items2"), lclComponentResourceManager.GetString("radioVolumeCalculatorMode.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioVolumeCalculatorMode.Properties.Items4"), lclComponentResourceManager.GetString("radioVolumeCalculatorMode.Properties.Items5"))});
            this.radioVolumeCalculatorMode.SelectedIndexChanged += new System.EventHandler(this.radioVolumeCalculatorMode_SelectedIndexChanged);
            #endregion
            #region barButtonTargetRadius
            this.barButtonTargetRadius.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            lclComponentResourceManager.ApplyResources(this.barButtonTargetRadius, "barButtonTargetRadius");
            this.barButtonTargetRadius.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barButtonTargetRadius.DropDownControl = this.popupControlTargetRadius;
            this.barButtonTargetRadius.Id = 310;
            this.barButtonTargetRadius.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Target_Radius_Disabled;
            this.barButtonTargetRadius.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Target_Radius;
            this.barButtonTargetRadius.Name = "barButtonTargetRadius";
            this.barButtonTargetRadius.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTargetRadius_ItemClick);
            #endregion
            #region popupControlTargetRadius
            this.popupControlTargetRadius.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlTargetRadius.Controls.Add(this.spinTargetRadius);
            lclComponentResourceManager.ApplyResources(this.popupControlTargetRadius, "popupControlTargetRadius");
            this.popupControlTargetRadius.Manager = this.barManager1;
            this.popupControlTargetRadius.Name = "popupControlTargetRadius";
            #endregion
            #region spinTargetRadius
            lclComponentResourceManager.ApplyResources(this.spinTargetRadius, "spinTargetRadius");
            this.spinTargetRadius.MenuManager = this.barManager1;
            this.spinTargetRadius.Name = "spinTargetRadius";
            this.spinTargetRadius.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinTargetRadius.Properties.DisplayFormat.FormatString = "f1";
            this.spinTargetRadius.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinTargetRadius.Properties.EditFormat.FormatString = "f1";
            this.spinTargetRadius.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinTargetRadius.Properties.MaxValue = new decimal(new int[] { 20, 0, 0, 0 });
            this.spinTargetRadius.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 65536 });
            this.spinTargetRadius.EditValueChanged += new System.EventHandler(this.spinTargetRadius_EditValueChanged);
            #endregion
            #region barStatusEnd
            this.barStatusEnd.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStatusEnd.CategoryGuid = new System.Guid("0dcf7878-43ea-46a7-bfa6-d79a78f53b22");
            this.barStatusEnd.Enabled = false;
            this.barStatusEnd.Id = 550;
            this.barStatusEnd.Name = "barStatusEnd";
            lclComponentResourceManager.ApplyResources(this.barStatusEnd, "barStatusEnd");
            this.barStatusEnd.Width = 28;
            #endregion
            #region barViewTools
            this.barViewTools.BarName = "barViewTools";
            this.barViewTools.DockCol = 1;
            this.barViewTools.DockRow = 1;
            this.barViewTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barViewTools.FloatLocation = new System.Drawing.Point(28, 273);
            this.barViewTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEVSelectTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomInTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomOutTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuUndoZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuRotateViewsTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPanTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomAllTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuNorthTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnu3DRotateTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewLayerManager),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLegendEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuUnlockHoles, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuLockHolesTool, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnFilterSelected, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSnapToObject, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewGrid)});
            this.barViewTools.Offset = 379;
            this.barViewTools.OptionsBar.AllowQuickCustomization = false;
            this.barViewTools.OptionsBar.DisableCustomization = true;
            lclComponentResourceManager.ApplyResources(this.barViewTools, "barViewTools");
            this.barViewTools.Visible = false;
            this.barViewTools.VisibleChanged += new System.EventHandler(this.barStandardButtons_VisibleChanged);
            #endregion
            #region mnuEVSelectTool
            this.mnuEVSelectTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuEVSelectTool, "mnuEVSelectTool");
            this.mnuEVSelectTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuEVSelectTool.GroupIndex = 2;
            this.mnuEVSelectTool.Id = 89;
            this.mnuEVSelectTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Select_Disabled;
            this.mnuEVSelectTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Select;
            this.mnuEVSelectTool.Name = "mnuEVSelectTool";
            this.mnuEVSelectTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuZoomTool
            this.mnuZoomTool.AllowAllUp = true;
            this.mnuZoomTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuZoomTool, "mnuZoomTool");
            this.mnuZoomTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuZoomTool.GroupIndex = 1;
            this.mnuZoomTool.Id = 91;
            this.mnuZoomTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_Selected_Disabled;
            this.mnuZoomTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_Selected;
            this.mnuZoomTool.Name = "mnuZoomTool";
            this.mnuZoomTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuZoomInTool
            lclComponentResourceManager.ApplyResources(this.mnuZoomInTool, "mnuZoomInTool");
            this.mnuZoomInTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuZoomInTool.Id = 92;
            this.mnuZoomInTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_In_Disabled;
            this.mnuZoomInTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_In;
            this.mnuZoomInTool.Name = "mnuZoomInTool";
            this.mnuZoomInTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuZoomOutTool
            lclComponentResourceManager.ApplyResources(this.mnuZoomOutTool, "mnuZoomOutTool");
            this.mnuZoomOutTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuZoomOutTool.Id = 93;
            this.mnuZoomOutTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_Out_Disabled;
            this.mnuZoomOutTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_Out;
            this.mnuZoomOutTool.Name = "mnuZoomOutTool";
            this.mnuZoomOutTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuUndoZoomTool
            lclComponentResourceManager.ApplyResources(this.mnuUndoZoomTool, "mnuUndoZoomTool");
            this.mnuUndoZoomTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuUndoZoomTool.Id = 94;
            this.mnuUndoZoomTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_Undo_Disabled;
            this.mnuUndoZoomTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_Undo;
            this.mnuUndoZoomTool.Name = "mnuUndoZoomTool";
            this.mnuUndoZoomTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuRotateViewsTool
            lclComponentResourceManager.ApplyResources(this.mnuRotateViewsTool, "mnuRotateViewsTool");
            this.mnuRotateViewsTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuRotateViewsTool.Id = 95;
            this.mnuRotateViewsTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_Orthoganal_View_Disabled;
            this.mnuRotateViewsTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_Orthoganal_View;
            this.mnuRotateViewsTool.Name = "mnuRotateViewsTool";
            this.mnuRotateViewsTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuPanTool
            this.mnuPanTool.AllowAllUp = true;
            this.mnuPanTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuPanTool, "mnuPanTool");
            this.mnuPanTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuPanTool.GroupIndex = 1;
            this.mnuPanTool.Id = 97;
            this.mnuPanTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Pan_Disabled;
            this.mnuPanTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Pan;
            this.mnuPanTool.Name = "mnuPanTool";
            this.mnuPanTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuZoomAllTool
            lclComponentResourceManager.ApplyResources(this.mnuZoomAllTool, "mnuZoomAllTool");
            this.mnuZoomAllTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuZoomAllTool.Id = 98;
            this.mnuZoomAllTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_All_Disabled;
            this.mnuZoomAllTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Zoom_All;
            this.mnuZoomAllTool.Name = "mnuZoomAllTool";
            #endregion
            #region mnuNorthTool
            this.mnuNorthTool.AllowAllUp = true;
            this.mnuNorthTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuNorthTool, "mnuNorthTool");
            this.mnuNorthTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuNorthTool.GroupIndex = 1;
            this.mnuNorthTool.Id = 99;
            this.mnuNorthTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_North_Disabled;
            this.mnuNorthTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_North;
            this.mnuNorthTool.Name = "mnuNorthTool";
            this.mnuNorthTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnu3DRotateTool
            this.mnu3DRotateTool.AllowAllUp = true;
            this.mnu3DRotateTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnu3DRotateTool, "mnu3DRotateTool");
            this.mnu3DRotateTool.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnu3DRotateTool.GroupIndex = 1;
            this.mnu3DRotateTool.Id = 90;
            this.mnu3DRotateTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_3D_Disabled;
            this.mnu3DRotateTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_3D;
            this.mnu3DRotateTool.Name = "mnu3DRotateTool";
            this.mnu3DRotateTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region barLegendEdit
            this.barLegendEdit.ActAsDropDown = true;
            this.barLegendEdit.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            lclComponentResourceManager.ApplyResources(this.barLegendEdit, "barLegendEdit");
            this.barLegendEdit.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.barLegendEdit.DropDownControl = this.popupControlContainer1;
            this.barLegendEdit.Id = 463;
            this.barLegendEdit.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Legend_Configuration_Disabled;
            this.barLegendEdit.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Legend_Configuration;
            this.barLegendEdit.Name = "barLegendEdit";
            #endregion
            #region popupControlContainer1
            this.popupControlContainer1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainer1.Controls.Add(this.btnTextCWise);
            this.popupControlContainer1.Controls.Add(this.btnTextDown);
            this.popupControlContainer1.Controls.Add(this.btnTextAntiCWise);
            this.popupControlContainer1.Controls.Add(this.btnTextRight);
            this.popupControlContainer1.Controls.Add(this.btnTextReset);
            this.popupControlContainer1.Controls.Add(this.btnTextLeft);
            this.popupControlContainer1.Controls.Add(this.btnTextLarger);
            this.popupControlContainer1.Controls.Add(this.btnTextUp);
            this.popupControlContainer1.Controls.Add(this.btnTextSmaller);
            lclComponentResourceManager.ApplyResources(this.popupControlContainer1, "popupControlContainer1");
            this.popupControlContainer1.Manager = this.barManager1;
            this.popupControlContainer1.Name = "popupControlContainer1";
            #endregion
            #region btnTextCWise
            this.btnTextCWise.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_Text_Clockwise;
            this.btnTextCWise.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextCWise, "btnTextCWise");
            this.btnTextCWise.Name = "btnTextCWise";
            this.btnTextCWise.Click += new System.EventHandler(this.btnTextCWise_Click);
            #endregion
            #region btnTextDown
            this.btnTextDown.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Move_Text_Down;
            this.btnTextDown.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextDown, "btnTextDown");
            this.btnTextDown.Name = "btnTextDown";
            this.btnTextDown.Click += new System.EventHandler(this.btnTextDown_Click);
            #endregion
            #region btnTextAntiCWise
            this.btnTextAntiCWise.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Rotate_Text_Anticlockwise;
            this.btnTextAntiCWise.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextAntiCWise, "btnTextAntiCWise");
            this.btnTextAntiCWise.Name = "btnTextAntiCWise";
            this.btnTextAntiCWise.Click += new System.EventHandler(this.btnTextAntiCWise_Click);
            #endregion
            #region btnTextRight
            this.btnTextRight.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Move_Text_Away;
            this.btnTextRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextRight, "btnTextRight");
            this.btnTextRight.Name = "btnTextRight";
            this.btnTextRight.Click += new System.EventHandler(this.btnTextRight_Click);
            #endregion
            #region btnTextReset
            this.btnTextReset.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Reset_Text;
            this.btnTextReset.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextReset, "btnTextReset");
            this.btnTextReset.Name = "btnTextReset";
            this.btnTextReset.Click += new System.EventHandler(this.btnTextReset_Click);
            #endregion
            #region btnTextLeft
            this.btnTextLeft.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Move_Text_Towards;
            this.btnTextLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextLeft, "btnTextLeft");
            this.btnTextLeft.Name = "btnTextLeft";
            this.btnTextLeft.Click += new System.EventHandler(this.btnTextLeft_Click);
            #endregion
            #region btnTextLarger
            this.btnTextLarger.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Increase_Text_Size;
            this.btnTextLarger.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextLarger, "btnTextLarger");
            this.btnTextLarger.Name = "btnTextLarger";
            this.btnTextLarger.Click += new System.EventHandler(this.btnTextLarger_Click);
            #endregion
            #region btnTextUp
            this.btnTextUp.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Move_Text_Up;
            this.btnTextUp.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextUp, "btnTextUp");
            this.btnTextUp.Name = "btnTextUp";
            this.btnTextUp.Click += new System.EventHandler(this.btnTextUp_Click);
            #endregion
            #region btnTextSmaller
            this.btnTextSmaller.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Decrease_Text_Size;
            this.btnTextSmaller.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            lclComponentResourceManager.ApplyResources(this.btnTextSmaller, "btnTextSmaller");
            this.btnTextSmaller.Name = "btnTextSmaller";
            this.btnTextSmaller.Click += new System.EventHandler(this.btnTextSmaller_Click);
            #endregion
            #region mnuUnlockHoles
            lclComponentResourceManager.ApplyResources(this.mnuUnlockHoles, "mnuUnlockHoles");
            this.mnuUnlockHoles.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuUnlockHoles.Id = 101;
            this.mnuUnlockHoles.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Unlock_Disabled;
            this.mnuUnlockHoles.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Unlock;
            this.mnuUnlockHoles.Name = "mnuUnlockHoles";
            this.mnuUnlockHoles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuUnlockHoles_ItemClick);
            #endregion
            #region mnuLockHolesTool
            lclComponentResourceManager.ApplyResources(this.mnuLockHolesTool, "mnuLockHolesTool");
            this.mnuLockHolesTool.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuLockHolesTool.Id = 308;
            this.mnuLockHolesTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Lock_Disabled;
            this.mnuLockHolesTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Lock;
            this.mnuLockHolesTool.Name = "mnuLockHolesTool";
            this.mnuLockHolesTool.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuUnlockHoles_ItemClick);
            #endregion
            #region btnFilterSelected
            this.btnFilterSelected.AllowAllUp = true;
            this.btnFilterSelected.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.btnFilterSelected, "btnFilterSelected");
            this.btnFilterSelected.CategoryGuid = new System.Guid("634bdd7d-4d23-47e2-88e5-082109c6fcfa");
            this.btnFilterSelected.Id = 613;
            this.btnFilterSelected.ImageOptions.Image = ((System.Drawing.Image)(lclComponentResourceManager.GetObject("btnFilterSelected.ImageOptions.Image")));
            this.btnFilterSelected.ImageOptions.LargeImage = ((System.Drawing.Image)(lclComponentResourceManager.GetObject("btnFilterSelected.ImageOptions.LargeImage")));
            this.btnFilterSelected.Name = "btnFilterSelected";
            this.btnFilterSelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFilterSelected_CheckedChanged);
            #endregion
            #region mnuSnapToObject
            this.mnuSnapToObject.ActAsDropDown = true;
            this.mnuSnapToObject.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            lclComponentResourceManager.ApplyResources(this.mnuSnapToObject, "mnuSnapToObject");
            this.mnuSnapToObject.CategoryGuid = new System.Guid("aafebc16-5a03-43eb-9950-56fcf90bc5de");
            this.mnuSnapToObject.DropDownControl = this.popupControlContainer3;
            this.mnuSnapToObject.Id = 453;
            this.mnuSnapToObject.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Snap_To_Objects_Disabled;
            this.mnuSnapToObject.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Snap_To_Objects;
            this.mnuSnapToObject.Name = "mnuSnapToObject";
            this.mnuSnapToObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuSnapToObject_ItemClick);
            #endregion
            #region popupControlContainer3
            this.popupControlContainer3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainer3.Controls.Add(this.radioSnapToOptions);
            lclComponentResourceManager.ApplyResources(this.popupControlContainer3, "popupControlContainer3");
            this.popupControlContainer3.Manager = this.barManager1;
            this.popupControlContainer3.Name = "popupControlContainer3";
            this.popupControlContainer3.Popup += new System.EventHandler(this.popupControlContainer3_Popup);
            #endregion
            #region radioSnapToOptions
            lclComponentResourceManager.ApplyResources(this.radioSnapToOptions, "radioSnapToOptions");
            this.radioSnapToOptions.MenuManager = this.barManager1;
            this.radioSnapToOptions.Name = "radioSnapToOptions";
            this.radioSnapToOptions.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioSnapToOptions.Properties.Appearance.Options.UseBackColor = true;
            this.radioSnapToOptions.Properties.Columns = 1;
            this.radioSnapToOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioSnapToOptions.Properties.Items"), lclComponentResourceManager.GetString("radioSnapToOptions.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioSnapToOptions.Properties.Items2"), lclComponentResourceManager.GetString("radioSnapToOptions.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioSnapToOptions.Properties.Items4"), lclComponentResourceManager.GetString("radioSnapToOptions.Properties.Items5"))});
            this.radioSnapToOptions.SelectedIndexChanged += new System.EventHandler(this.radioSnapToOptions_SelectedIndexChanged);
            #endregion
            #region mnuViewGrid
            this.mnuViewGrid.ActAsDropDown = true;
            this.mnuViewGrid.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.CheckDropDown;
            lclComponentResourceManager.ApplyResources(this.mnuViewGrid, "mnuViewGrid");
            this.mnuViewGrid.CategoryGuid = new System.Guid("634bdd7d-4d23-47e2-88e5-082109c6fcfa");
            this.mnuViewGrid.DropDownControl = this.popupShowGrid;
            this.mnuViewGrid.Id = 588;
            this.mnuViewGrid.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.OR2746_Icons_Grid_disabled;
            this.mnuViewGrid.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.OR2746_Icons_Grid;
            this.mnuViewGrid.Name = "mnuViewGrid";
            this.mnuViewGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewGrid_ItemClick);
            #endregion
            #region popupShowGrid
            this.popupShowGrid.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupShowGrid.Controls.Add(this.radioGridSpacing);
            lclComponentResourceManager.ApplyResources(this.popupShowGrid, "popupShowGrid");
            this.popupShowGrid.Manager = this.barManager1;
            this.popupShowGrid.Name = "popupShowGrid";
            this.popupShowGrid.Popup += new System.EventHandler(this.popupShowGrid_Popup);
            #endregion
            #region radioGridSpacing
            lclComponentResourceManager.ApplyResources(this.radioGridSpacing, "radioGridSpacing");
            this.radioGridSpacing.MenuManager = this.barManager1;
            this.radioGridSpacing.Name = "radioGridSpacing";
            this.radioGridSpacing.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGridSpacing.Properties.Appearance.Options.UseBackColor = true;
            this.radioGridSpacing.Properties.Columns = 1;
            this.radioGridSpacing.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioGridSpacing.Properties.Items"), lclComponentResourceManager.GetString("radioGridSpacing.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioGridSpacing.Properties.Items2"), lclComponentResourceManager.GetString("radioGridSpacing.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioGridSpacing.Properties.Items4"), lclComponentResourceManager.GetString("radioGridSpacing.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioGridSpacing.Properties.Items6"), lclComponentResourceManager.GetString("radioGridSpacing.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioGridSpacing.Properties.Items8"), lclComponentResourceManager.GetString("radioGridSpacing.Properties.Items9")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(lclComponentResourceManager.GetObject("radioGridSpacing.Properties.Items10"), lclComponentResourceManager.GetString("radioGridSpacing.Properties.Items11"))});
            this.radioGridSpacing.SelectedIndexChanged += new System.EventHandler(this.radioGridSpacing_SelectedIndexChanged);
            #endregion
            #region barSurveyTools
            this.barSurveyTools.BarName = "Survey Tools";
            this.barSurveyTools.DockCol = 0;
            this.barSurveyTools.DockRow = 3;
            this.barSurveyTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barSurveyTools.FloatLocation = new System.Drawing.Point(29, 250);
            this.barSurveyTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuLaserWizard),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSurveyPtTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSurfaceManager),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuGradePegTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMonitorPtTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBoreTrackTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuGammaProfileTool)});
            this.barSurveyTools.OptionsBar.AllowQuickCustomization = false;
            this.barSurveyTools.OptionsBar.DisableCustomization = true;
            lclComponentResourceManager.ApplyResources(this.barSurveyTools, "barSurveyTools");
            this.barSurveyTools.Visible = false;
            this.barSurveyTools.VisibleChanged += new System.EventHandler(this.barStandardButtons_VisibleChanged);
            #endregion
            #region mnuLaserWizard
            this.mnuLaserWizard.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuLaserWizard, "mnuLaserWizard");
            this.mnuLaserWizard.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuLaserWizard.GroupIndex = 2;
            this.mnuLaserWizard.Id = 107;
            this.mnuLaserWizard.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Laser_Wizard_Disabled;
            this.mnuLaserWizard.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Laser_Wizard;
            this.mnuLaserWizard.Name = "mnuLaserWizard";
            #endregion
            #region mnuSurveyPtTool
            this.mnuSurveyPtTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuSurveyPtTool, "mnuSurveyPtTool");
            this.mnuSurveyPtTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuSurveyPtTool.GroupIndex = 2;
            this.mnuSurveyPtTool.Id = 108;
            this.mnuSurveyPtTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Survey_Point_Disabled;
            this.mnuSurveyPtTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Survey_Point;
            this.mnuSurveyPtTool.Name = "mnuSurveyPtTool";
            #endregion
            #region mnuSurfaceManager
            this.mnuSurfaceManager.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuSurfaceManager, "mnuSurfaceManager");
            this.mnuSurfaceManager.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuSurfaceManager.GroupIndex = 2;
            this.mnuSurfaceManager.Id = 109;
            this.mnuSurfaceManager.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Surface_Manager_Disabled;
            this.mnuSurfaceManager.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Surface_Manager;
            this.mnuSurfaceManager.Name = "mnuSurfaceManager";
            #endregion
            #region mnuGradePegTool
            this.mnuGradePegTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuGradePegTool, "mnuGradePegTool");
            this.mnuGradePegTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuGradePegTool.GroupIndex = 2;
            this.mnuGradePegTool.Id = 113;
            this.mnuGradePegTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Grade_Peg_Disabled;
            this.mnuGradePegTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Grade_Peg;
            this.mnuGradePegTool.Name = "mnuGradePegTool";
            #endregion
            #region mnuMonitorPtTool
            this.mnuMonitorPtTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuMonitorPtTool, "mnuMonitorPtTool");
            this.mnuMonitorPtTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuMonitorPtTool.GroupIndex = 2;
            this.mnuMonitorPtTool.Id = 138;
            this.mnuMonitorPtTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Monitoring_Point_Disabled;
            this.mnuMonitorPtTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Monitoring_Point;
            this.mnuMonitorPtTool.Name = "mnuMonitorPtTool";
            #endregion
            #region mnuBoreTrackTool
            this.mnuBoreTrackTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuBoreTrackTool, "mnuBoreTrackTool");
            this.mnuBoreTrackTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuBoreTrackTool.GroupIndex = 2;
            this.mnuBoreTrackTool.Id = 130;
            this.mnuBoreTrackTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Deviation_Disabled;
            this.mnuBoreTrackTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Deviation;
            this.mnuBoreTrackTool.Name = "mnuBoreTrackTool";
            #endregion
            #region mnuGammaProfileTool
            this.mnuGammaProfileTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuGammaProfileTool, "mnuGammaProfileTool");
            this.mnuGammaProfileTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuGammaProfileTool.GroupIndex = 2;
            this.mnuGammaProfileTool.Id = 610;
            this.mnuGammaProfileTool.ImageOptions.DisabledImage = ((System.Drawing.Image)(lclComponentResourceManager.GetObject("mnuGammaProfileTool.ImageOptions.DisabledImage")));
            this.mnuGammaProfileTool.ImageOptions.Image = ((System.Drawing.Image)(lclComponentResourceManager.GetObject("mnuGammaProfileTool.ImageOptions.Image")));
            this.mnuGammaProfileTool.Name = "mnuGammaProfileTool";
            #endregion
            #region barBlastDesignTools
            this.barBlastDesignTools.BarName = "Blast Tools";
            this.barBlastDesignTools.DockCol = 2;
            this.barBlastDesignTools.DockRow = 2;
            this.barBlastDesignTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barBlastDesignTools.FloatLocation = new System.Drawing.Point(30, 383);
            this.barBlastDesignTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBaselineTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHoleTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuRowTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPatternTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFillPolygonWizard),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuProfileTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPackRowsTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuOptimizeTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMarkOutTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHoleMeasureTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuVolumeTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHoleLabelTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsSurfacesBatterTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuToolsCrossSection),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuVolumeOverviewTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFlyrockCalculatorTool)});
            this.barBlastDesignTools.Offset = 561;
            this.barBlastDesignTools.OptionsBar.AllowQuickCustomization = false;
            this.barBlastDesignTools.OptionsBar.DisableCustomization = true;
            lclComponentResourceManager.ApplyResources(this.barBlastDesignTools, "barBlastDesignTools");
            this.barBlastDesignTools.Visible = false;
            this.barBlastDesignTools.VisibleChanged += new System.EventHandler(this.barStandardButtons_VisibleChanged);
            #endregion
            #region mnuBaselineTool
            this.mnuBaselineTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuBaselineTool, "mnuBaselineTool");
            this.mnuBaselineTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuBaselineTool.GroupIndex = 2;
            this.mnuBaselineTool.Id = 112;
            this.mnuBaselineTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Baseline_Disabled;
            this.mnuBaselineTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Baseline;
            this.mnuBaselineTool.Name = "mnuBaselineTool";
            this.mnuBaselineTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuHoleTool
            this.mnuHoleTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuHoleTool, "mnuHoleTool");
            this.mnuHoleTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuHoleTool.GroupIndex = 2;
            this.mnuHoleTool.Id = 115;
            this.mnuHoleTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Hole_Disabled;
            this.mnuHoleTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Hole;
            this.mnuHoleTool.Name = "mnuHoleTool";
            this.mnuHoleTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuRowTool
            this.mnuRowTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuRowTool, "mnuRowTool");
            this.mnuRowTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuRowTool.GroupIndex = 2;
            this.mnuRowTool.Id = 116;
            this.mnuRowTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Holes_Row_Disabled;
            this.mnuRowTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Holes_Row;
            this.mnuRowTool.Name = "mnuRowTool";
            this.mnuRowTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuPatternTool
            this.mnuPatternTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuPatternTool, "mnuPatternTool");
            this.mnuPatternTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuPatternTool.GroupIndex = 2;
            this.mnuPatternTool.Id = 126;
            this.mnuPatternTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Holes_Pattern_Disabled;
            this.mnuPatternTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Holes_Pattern;
            this.mnuPatternTool.Name = "mnuPatternTool";
            this.mnuPatternTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            #endregion
            #region mnuFillPolygonWizard
            lclComponentResourceManager.ApplyResources(this.mnuFillPolygonWizard, "mnuFillPolygonWizard");
            this.mnuFillPolygonWizard.CategoryGuid = new System.Guid("f3e72eda-c8de-4225-aa61-896995fe94f6");
            this.mnuFillPolygonWizard.Id = 484;
            this.mnuFillPolygonWizard.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Holes_Fill_Polygon_Disabled;
            this.mnuFillPolygonWizard.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Add_Holes_Fill_Polygon;
            this.mnuFillPolygonWizard.Name = "mnuFillPolygonWizard";
            #endregion
            #region mnuProfileTool
            this.mnuProfileTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuProfileTool, "mnuProfileTool");
            this.mnuProfileTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuProfileTool.GroupIndex = 2;
            this.mnuProfileTool.Id = 117;
            this.mnuProfileTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Profile_Wizard_Disabled;
            this.mnuProfileTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Profile_Wizard;
            this.mnuProfileTool.Name = "mnuProfileTool";
            #endregion
            #region mnuPackRowsTool
            this.mnuPackRowsTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuPackRowsTool, "mnuPackRowsTool");
            this.mnuPackRowsTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuPackRowsTool.GroupIndex = 2;
            this.mnuPackRowsTool.Id = 127;
            this.mnuPackRowsTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Pack_Rows_Wizard_Disabled;
            this.mnuPackRowsTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Pack_Rows_Wizard;
            this.mnuPackRowsTool.Name = "mnuPackRowsTool";
            #endregion
            #region mnuOptimizeTool
            this.mnuOptimizeTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuOptimizeTool, "mnuOptimizeTool");
            this.mnuOptimizeTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuOptimizeTool.GroupIndex = 2;
            this.mnuOptimizeTool.Id = 118;
            this.mnuOptimizeTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Blast_Optimizer_Disabled;
            this.mnuOptimizeTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Blast_Optimizer;
            this.mnuOptimizeTool.Name = "mnuOptimizeTool";
            #endregion
            #region mnuMarkOutTool
            this.mnuMarkOutTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuMarkOutTool, "mnuMarkOutTool");
            this.mnuMarkOutTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuMarkOutTool.GroupIndex = 2;
            this.mnuMarkOutTool.Id = 128;
            this.mnuMarkOutTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Markout_Wizard_Disabled;
            this.mnuMarkOutTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Markout_Wizard;
            this.mnuMarkOutTool.Name = "mnuMarkOutTool";
            #endregion
            #region mnuHoleMeasureTool
            this.mnuHoleMeasureTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuHoleMeasureTool, "mnuHoleMeasureTool");
            this.mnuHoleMeasureTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuHoleMeasureTool.GroupIndex = 2;
            this.mnuHoleMeasureTool.Id = 119;
            this.mnuHoleMeasureTool.ImageOptions.DisabledImage = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Measure_Disabled;
            this.mnuHoleMeasureTool.ImageOptions.Image = global::Galmevo.ShotPlus.Properties.Resources.SP_Icon_Hole_Measure;
            this.mnuHoleMeasureTool.Name = "mnuHoleMeasureTool";
            #endregion
            #region mnuVolumeTool
            this.mnuVolumeTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            lclComponentResourceManager.ApplyResources(this.mnuVolumeTool, "mnuVolumeTool");
            this.mnuVolumeTool.CategoryGuid = new System.Guid("d170e1af-4238-489e-84c4-4527405a949e");
            this.mnuVolumeTool.GroupIndex = 2;
            this.mnuVolumeTool.Id = 120;
            #endregion
        }
    }
}
