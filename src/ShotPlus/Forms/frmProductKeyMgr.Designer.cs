namespace Galmevo.ShotPlus.Forms
{
    partial class frmProductKeyMgr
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProductKeyMgr));
            this.repExpiryDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.panelKeys = new DevExpress.XtraEditors.PanelControl();
            this.btnProxy = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddKey = new DevExpress.XtraEditors.SimpleButton();
            this.editNewKey = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.gridKeys = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSoftware = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProductID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLicenseKey = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLicenseStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExpiryDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colActivateOrReleaseLicense = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeleteLicense = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCopyLicenceKey = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repExpiryDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repExpiryDate.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelKeys)).BeginInit();
            this.panelKeys.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editNewKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // repExpiryDate
            // 
            resources.ApplyResources(this.repExpiryDate, "repExpiryDate");
            this.repExpiryDate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repExpiryDate.Buttons"))))});
            this.repExpiryDate.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repExpiryDate.CalendarTimeProperties.Buttons"))))});
            this.repExpiryDate.Name = "repExpiryDate";
            // 
            // panelKeys
            // 
            this.panelKeys.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.panelKeys.Appearance.Options.UseBackColor = true;
            this.panelKeys.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelKeys.Controls.Add(this.btnProxy);
            this.panelKeys.Controls.Add(this.btnAddKey);
            this.panelKeys.Controls.Add(this.editNewKey);
            this.panelKeys.Controls.Add(this.labelControl1);
            this.panelKeys.Controls.Add(this.gridKeys);
            resources.ApplyResources(this.panelKeys, "panelKeys");
            this.panelKeys.Name = "panelKeys";
            // 
            // btnProxy
            // 
            resources.ApplyResources(this.btnProxy, "btnProxy");
            this.btnProxy.Name = "btnProxy";
            this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
            // 
            // btnAddKey
            // 
            resources.ApplyResources(this.btnAddKey, "btnAddKey");
            this.btnAddKey.Name = "btnAddKey";
            this.btnAddKey.Click += new System.EventHandler(this.btnAddKey_Click);
            // 
            // editNewKey
            // 
            resources.ApplyResources(this.editNewKey, "editNewKey");
            this.editNewKey.Name = "editNewKey";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // gridKeys
            // 
            resources.ApplyResources(this.gridKeys, "gridKeys");
            this.gridKeys.MainView = this.gridView1;
            this.gridKeys.Name = "gridKeys";
            this.gridKeys.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSoftware,
            this.colProductID,
            this.colLicenseKey,
            this.colLicenseStatus,
            this.colExpiryDate,
            this.colActivateOrReleaseLicense,
            this.colDeleteLicense,
            this.colCopyLicenceKey});
            this.gridView1.DetailHeight = 284;
            this.gridView1.GridControl = this.gridKeys;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.RowAutoHeight = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseDown);
            this.gridView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseUp);
            this.gridView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseMove);
            this.gridView1.MouseLeave += new System.EventHandler(this.gridView1_MouseLeave);
            // 
            // colSoftware
            // 
            resources.ApplyResources(this.colSoftware, "colSoftware");
            this.colSoftware.FieldName = "Name";
            this.colSoftware.MinWidth = 17;
            this.colSoftware.Name = "colSoftware";
            this.colSoftware.OptionsColumn.FixedWidth = true;
            // 
            // colProductID
            // 
            resources.ApplyResources(this.colProductID, "colProductID");
            this.colProductID.FieldName = "ProductID";
            this.colProductID.MinWidth = 17;
            this.colProductID.Name = "colProductID";
            this.colProductID.OptionsColumn.FixedWidth = true;
            // 
            // colLicenseKey
            // 
            resources.ApplyResources(this.colLicenseKey, "colLicenseKey");
            this.colLicenseKey.FieldName = "Key";
            this.colLicenseKey.MinWidth = 17;
            this.colLicenseKey.Name = "colLicenseKey";
            // 
            // colLicenseStatus
            // 
            resources.ApplyResources(this.colLicenseStatus, "colLicenseStatus");
            this.colLicenseStatus.FieldName = "StatusStr";
            this.colLicenseStatus.MinWidth = 17;
            this.colLicenseStatus.Name = "colLicenseStatus";
            this.colLicenseStatus.OptionsColumn.FixedWidth = true;
            // 
            // colExpiryDate
            // 
            resources.ApplyResources(this.colExpiryDate, "colExpiryDate");
            this.colExpiryDate.ColumnEdit = this.repExpiryDate;
            this.colExpiryDate.DisplayFormat.FormatString = "d";
            this.colExpiryDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colExpiryDate.FieldName = "ExpiryDate";
            this.colExpiryDate.MinWidth = 17;
            this.colExpiryDate.Name = "colExpiryDate";
            this.colExpiryDate.OptionsColumn.AllowEdit = false;
            this.colExpiryDate.OptionsColumn.FixedWidth = true;
            // 
            // colActivateOrReleaseLicense
            // 
            this.colActivateOrReleaseLicense.AppearanceCell.Options.UseTextOptions = true;
            this.colActivateOrReleaseLicense.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colActivateOrReleaseLicense, "colActivateOrReleaseLicense");
            this.colActivateOrReleaseLicense.MinWidth = 17;
            this.colActivateOrReleaseLicense.Name = "colActivateOrReleaseLicense";
            this.colActivateOrReleaseLicense.OptionsColumn.AllowEdit = false;
            this.colActivateOrReleaseLicense.OptionsColumn.FixedWidth = true;
            // 
            // colDeleteLicense
            // 
            this.colDeleteLicense.AppearanceCell.Options.UseTextOptions = true;
            this.colDeleteLicense.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colDeleteLicense, "colDeleteLicense");
            this.colDeleteLicense.MinWidth = 17;
            this.colDeleteLicense.Name = "colDeleteLicense";
            this.colDeleteLicense.OptionsColumn.AllowEdit = false;
            this.colDeleteLicense.OptionsColumn.FixedWidth = true;
            // 
            // colCopyLicenceKey
            // 
            this.colCopyLicenceKey.AppearanceCell.Options.UseTextOptions = true;
            this.colCopyLicenceKey.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCopyLicenceKey.MinWidth = 17;
            this.colCopyLicenceKey.Name = "colCopyLicenceKey";
            this.colCopyLicenceKey.OptionsColumn.AllowEdit = false;
            this.colCopyLicenceKey.OptionsColumn.FixedWidth = true;
            resources.ApplyResources(this.colCopyLicenceKey, "colCopyLicenceKey");
            // 
            // frmProductKeyMgr
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelKeys);
            this.IconOptions.ShowIcon = false;
            this.MinimizeBox = false;
            this.Name = "frmProductKeyMgr";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmProductKeyMgr_FormClosing);
            this.Load += new System.EventHandler(this.frmProductKeyMgr_Load);
            this.Shown += new System.EventHandler(this.frmProductKeyMgr_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.repExpiryDate.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repExpiryDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelKeys)).EndInit();
            this.panelKeys.ResumeLayout(false);
            this.panelKeys.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editNewKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelKeys;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraGrid.GridControl gridKeys;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colSoftware;
        private DevExpress.XtraGrid.Columns.GridColumn colProductID;
        private DevExpress.XtraGrid.Columns.GridColumn colLicenseKey;
        private DevExpress.XtraGrid.Columns.GridColumn colLicenseStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colActivateOrReleaseLicense;
        private DevExpress.XtraGrid.Columns.GridColumn colDeleteLicense;
        private DevExpress.XtraGrid.Columns.GridColumn colExpiryDate;
        private DevExpress.XtraEditors.SimpleButton btnAddKey;
        private DevExpress.XtraEditors.TextEdit editNewKey;
        private DevExpress.XtraEditors.SimpleButton btnProxy;
        private DevExpress.XtraGrid.Columns.GridColumn colCopyLicenceKey;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repExpiryDate;
    }
}
