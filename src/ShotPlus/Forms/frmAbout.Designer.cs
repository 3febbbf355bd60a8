using Galmevo.ShotPlus.Components;

namespace Galmevo.ShotPlus.Forms
{
    partial class frmAbout
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.pnlBottom = new DevExpress.XtraEditors.PanelControl();
            this.btnComponentLicenses = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.pnlMiddle = new DevExpress.XtraEditors.PanelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelReleaseNotes = new DevExpress.XtraEditors.LabelControl();
            this.ucLogoHeader = new ucLogoHeader();
            this.grpSettings = new DevExpress.XtraEditors.GroupControl();
            this.lblSettings4 = new DevExpress.XtraEditors.LabelControl();
            this.lblLanguage = new DevExpress.XtraEditors.LabelControl();
            this.lblUnits = new DevExpress.XtraEditors.LabelControl();
            this.lblRegion = new DevExpress.XtraEditors.LabelControl();
            this.grpUserDetails = new DevExpress.XtraEditors.GroupControl();
            this.lblLicExpires = new DevExpress.XtraEditors.LabelControl();
            this.btnDeleteLicence = new DevExpress.XtraEditors.SimpleButton();
            this.btnRenew = new DevExpress.XtraEditors.SimpleButton();
            this.lblExpires = new DevExpress.XtraEditors.LabelControl();
            this.lblOrganization = new DevExpress.XtraEditors.LabelControl();
            this.lblEmailAddress = new DevExpress.XtraEditors.LabelControl();
            this.lblUserName = new DevExpress.XtraEditors.LabelControl();
            this.grdFeatures = new DevExpress.XtraGrid.GridControl();
            this.gvwFeatures = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFeatureName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFeatureEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repEnabled = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.lblCopyright = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).BeginInit();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMiddle)).BeginInit();
            this.pnlMiddle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSettings)).BeginInit();
            this.grpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpUserDetails)).BeginInit();
            this.grpUserDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFeatures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvwFeatures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEnabled)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlBottom.Controls.Add(this.btnComponentLicenses);
            this.pnlBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnComponentLicenses
            // 
            resources.ApplyResources(this.btnComponentLicenses, "btnComponentLicenses");
            this.btnComponentLicenses.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnComponentLicenses.Name = "btnComponentLicenses";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // pnlMiddle
            // 
            this.pnlMiddle.Controls.Add(this.groupControl1);
            this.pnlMiddle.Controls.Add(this.ucLogoHeader);
            this.pnlMiddle.Controls.Add(this.grpSettings);
            this.pnlMiddle.Controls.Add(this.grpUserDetails);
            this.pnlMiddle.Controls.Add(this.grdFeatures);
            this.pnlMiddle.Controls.Add(this.lblCopyright);
            resources.ApplyResources(this.pnlMiddle, "pnlMiddle");
            this.pnlMiddle.Name = "pnlMiddle";
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.labelReleaseNotes);
            this.groupControl1.Name = "groupControl1";
            // 
            // labelReleaseNotes
            // 
            this.labelReleaseNotes.AllowHtmlString = true;
            this.labelReleaseNotes.Appearance.Options.UseTextOptions = true;
            this.labelReleaseNotes.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelReleaseNotes.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.labelReleaseNotes, "labelReleaseNotes");
            this.labelReleaseNotes.Name = "labelReleaseNotes";
            this.labelReleaseNotes.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.labelReleaseNotes_HyperlinkClick);
            // 
            // ucLogoHeader
            // 
            resources.ApplyResources(this.ucLogoHeader, "ucLogoHeader");
            this.ucLogoHeader.Name = "ucLogoHeader";
            this.ucLogoHeader.ShowEdition = true;
            this.ucLogoHeader.ShowVersion = true;
            this.ucLogoHeader.HitBullseye += new System.EventHandler(this.ucLogoHeader_HitBullseye);
            // 
            // grpSettings
            // 
            resources.ApplyResources(this.grpSettings, "grpSettings");
            this.grpSettings.Controls.Add(this.lblSettings4);
            this.grpSettings.Controls.Add(this.lblLanguage);
            this.grpSettings.Controls.Add(this.lblUnits);
            this.grpSettings.Controls.Add(this.lblRegion);
            this.grpSettings.Name = "grpSettings";
            // 
            // lblSettings4
            // 
            resources.ApplyResources(this.lblSettings4, "lblSettings4");
            this.lblSettings4.AutoEllipsis = true;
            this.lblSettings4.Name = "lblSettings4";
            // 
            // lblLanguage
            // 
            resources.ApplyResources(this.lblLanguage, "lblLanguage");
            this.lblLanguage.AutoEllipsis = true;
            this.lblLanguage.Name = "lblLanguage";
            // 
            // lblUnits
            // 
            resources.ApplyResources(this.lblUnits, "lblUnits");
            this.lblUnits.AutoEllipsis = true;
            this.lblUnits.Name = "lblUnits";
            // 
            // lblRegion
            // 
            resources.ApplyResources(this.lblRegion, "lblRegion");
            this.lblRegion.AutoEllipsis = true;
            this.lblRegion.Name = "lblRegion";
            // 
            // grpUserDetails
            // 
            resources.ApplyResources(this.grpUserDetails, "grpUserDetails");
            this.grpUserDetails.Controls.Add(this.lblLicExpires);
            this.grpUserDetails.Controls.Add(this.btnDeleteLicence);
            this.grpUserDetails.Controls.Add(this.btnRenew);
            this.grpUserDetails.Controls.Add(this.lblExpires);
            this.grpUserDetails.Controls.Add(this.lblOrganization);
            this.grpUserDetails.Controls.Add(this.lblEmailAddress);
            this.grpUserDetails.Controls.Add(this.lblUserName);
            this.grpUserDetails.Name = "grpUserDetails";
            // 
            // lblLicExpires
            // 
            resources.ApplyResources(this.lblLicExpires, "lblLicExpires");
            this.lblLicExpires.AutoEllipsis = true;
            this.lblLicExpires.Name = "lblLicExpires";
            // 
            // btnDeleteLicence
            // 
            resources.ApplyResources(this.btnDeleteLicence, "btnDeleteLicence");
            this.btnDeleteLicence.Name = "btnDeleteLicence";
            this.btnDeleteLicence.Click += new System.EventHandler(this.btnDeleteLicence_Click);
            // 
            // btnRenew
            // 
            resources.ApplyResources(this.btnRenew, "btnRenew");
            this.btnRenew.Name = "btnRenew";
            this.btnRenew.Click += new System.EventHandler(this.btnRenew_Click);
            // 
            // lblExpires
            // 
            resources.ApplyResources(this.lblExpires, "lblExpires");
            this.lblExpires.AutoEllipsis = true;
            this.lblExpires.Name = "lblExpires";
            // 
            // lblOrganization
            // 
            resources.ApplyResources(this.lblOrganization, "lblOrganization");
            this.lblOrganization.AutoEllipsis = true;
            this.lblOrganization.Name = "lblOrganization";
            // 
            // lblEmailAddress
            // 
            resources.ApplyResources(this.lblEmailAddress, "lblEmailAddress");
            this.lblEmailAddress.AutoEllipsis = true;
            this.lblEmailAddress.Name = "lblEmailAddress";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.AutoEllipsis = true;
            this.lblUserName.Name = "lblUserName";
            // 
            // grdFeatures
            // 
            resources.ApplyResources(this.grdFeatures, "grdFeatures");
            this.grdFeatures.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("grdFeatures.EmbeddedNavigator.Margin")));
            this.grdFeatures.MainView = this.gvwFeatures;
            this.grdFeatures.Name = "grdFeatures";
            this.grdFeatures.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repEnabled});
            this.grdFeatures.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvwFeatures});
            // 
            // gvwFeatures
            // 
            this.gvwFeatures.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFeatureName,
            this.colFeatureEnabled});
            this.gvwFeatures.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gvwFeatures.GridControl = this.grdFeatures;
            this.gvwFeatures.Name = "gvwFeatures";
            this.gvwFeatures.OptionsBehavior.Editable = false;
            this.gvwFeatures.OptionsCustomization.AllowColumnMoving = false;
            this.gvwFeatures.OptionsCustomization.AllowColumnResizing = false;
            this.gvwFeatures.OptionsCustomization.AllowFilter = false;
            this.gvwFeatures.OptionsCustomization.AllowSort = false;
            this.gvwFeatures.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvwFeatures.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gvwFeatures.OptionsView.ShowGroupPanel = false;
            this.gvwFeatures.OptionsView.ShowIndicator = false;
            this.gvwFeatures.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gvwFeatures_CustomDrawCell);
            // 
            // colFeatureName
            // 
            resources.ApplyResources(this.colFeatureName, "colFeatureName");
            this.colFeatureName.FieldName = "Name";
            this.colFeatureName.Name = "colFeatureName";
            // 
            // colFeatureEnabled
            // 
            resources.ApplyResources(this.colFeatureEnabled, "colFeatureEnabled");
            this.colFeatureEnabled.FieldName = "Enabled";
            this.colFeatureEnabled.Name = "colFeatureEnabled";
            // 
            // repEnabled
            // 
            resources.ApplyResources(this.repEnabled, "repEnabled");
            this.repEnabled.Name = "repEnabled";
            // 
            // lblCopyright
            // 
            resources.ApplyResources(this.lblCopyright, "lblCopyright");
            this.lblCopyright.Appearance.Options.UseTextOptions = true;
            this.lblCopyright.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblCopyright.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblCopyright.AutoEllipsis = true;
            this.lblCopyright.Name = "lblCopyright";
            // 
            // frmAbout
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.Controls.Add(this.pnlMiddle);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAbout_FormClosed);
            this.Load += new System.EventHandler(this.frmAbout_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMiddle)).EndInit();
            this.pnlMiddle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSettings)).EndInit();
            this.grpSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpUserDetails)).EndInit();
            this.grpUserDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdFeatures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvwFeatures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEnabled)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.PanelControl pnlBottom;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.PanelControl pnlMiddle;
        private DevExpress.XtraGrid.GridControl grdFeatures;
        private DevExpress.XtraGrid.Views.Grid.GridView gvwFeatures;
        private DevExpress.XtraGrid.Columns.GridColumn colFeatureName;
        private DevExpress.XtraGrid.Columns.GridColumn colFeatureEnabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repEnabled;
        private DevExpress.XtraEditors.SimpleButton btnComponentLicenses;
        private DevExpress.XtraEditors.LabelControl lblCopyright;
        private DevExpress.XtraEditors.GroupControl grpUserDetails;
        private DevExpress.XtraEditors.LabelControl lblExpires;
        private DevExpress.XtraEditors.LabelControl lblOrganization;
        private DevExpress.XtraEditors.LabelControl lblEmailAddress;
        private DevExpress.XtraEditors.LabelControl lblUserName;
        private DevExpress.XtraEditors.GroupControl grpSettings;
        private DevExpress.XtraEditors.LabelControl lblSettings4;
        private DevExpress.XtraEditors.LabelControl lblLanguage;
        private DevExpress.XtraEditors.LabelControl lblUnits;
        private DevExpress.XtraEditors.LabelControl lblRegion;
        private ucLogoHeader ucLogoHeader;
        private DevExpress.XtraEditors.SimpleButton btnRenew;
        private DevExpress.XtraEditors.SimpleButton btnDeleteLicence;
        private DevExpress.XtraEditors.LabelControl lblLicExpires;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelReleaseNotes;
    }
}
