/*
 * A fixed-size OK/Cancel dialog that remembers where it was placed and supports the
 * translation-check interface. The UserInterfacePrefsMgr is built in the constructor, told on Load
 * to remember the form position, and saved on FormClosing; InitializeComponent wires those two
 * handlers. The explicit IFormTranslationCheck members forward Hide, Close and Location to the
 * base form.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using Adapa.WinForms;

namespace Galmevo.ShotPlus
{
	public class frmEmptyDialogTemplate : XtraForm, IFormTranslationCheck
	{
		UserInterfacePrefsMgr _UIPrefs;
		//-------------------------------------------------------------------
		public frmEmptyDialogTemplate()
		{
			InitializeComponent();
			// Built in the constructor so it exists before the Load and FormClosing handlers use
			// it.
			_UIPrefs = new UserInterfacePrefsMgr (this);
		}
		//-------------------------------------------------------------------
		public int GetNumTranslationViews() { return 1; }
		//-------------------------------------------------------------------
		//-------------------------------------------------------------------
		public void ShowTranslationView(int view)
		{
			// There is only one view, so the argument is ignored and the form is shown modelessly.
			Show();
		}

		#region System.Windows.Forms.Form Event Handlers
		private void frmEmptyDialogTemplate_Load (object sender, EventArgs e)
		{
			// Only the position is remembered, matching the fixed border that blocks resizing.
			_UIPrefs.RememberForm (UIPrefsFormResize.FormPosition);	 
		}

		private void frmEmptyDialogTemplate_FormClosing(object sender, FormClosingEventArgs e)
		{
			_UIPrefs.Save();
		}
		#endregion

		#region System.Windows.Form Members
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Galmevo.ShotPlus.frmEmptyDialogTemplate));
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// frmEmptyDialogTemplate
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmptyDialogTemplate";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmEmptyDialogTemplate_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEmptyDialogTemplate_FormClosing);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// These explicit members are reached only through an IFormTranslationCheck reference and
		/// call the base form directly.
		/// </summary>
		void IFormTranslationCheck.Hide()
		{
			base.Hide();
		}

		void IFormTranslationCheck.Close()
		{
			base.Close();
		}

		/// <summary>
		/// Location reads and writes the base form position with no extra logic.
		/// </summary>
		Point IFormTranslationCheck.Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}
	}
}
