/*
 * Shows a read-only consent document for the customer experience program and records the user's
 * choice. Execute picks the RTF for the current culture, falling back to English, and compares a
 * CRC of its plain text with the CRC stored for that culture. On a match it returns the stored
 * choice silently; otherwise it shows the form, stores the new CRC and saves the choice through
 * SaveCEIPPreference. While the form is open, the checkbox keeps HasAcceptedCEIP in step, and
 * closing is refused unless DialogResult is OK.
 */
using Adapa.Utils;
using Adapa.WinForms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using Galmevo.Utils;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Galmevo.ShotPlus.Forms
{
    public partial class frmCEIP : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        /// <summary>
        /// Created in the constructor and saved in FormClosing, before the close can be cancelled.
        /// </summary>
        UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Read by both Execute overloads after ShowDialog returns.
        /// </summary>
        public bool HasAcceptedCEIP { get; set; }

        public frmCEIP()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        static public bool Execute(IWin32Window parent)
        {
            string file = AppUtils.ExePath() + "CEIP\\CEIP." + LocalizationMgr.CurrentCultureName + ".rtf";
            // The CRC key uses this culture, so it must switch to "en" together with the file.
            string culture = LocalizationMgr.CurrentCultureName;
            if (!File.Exists(file))
            {
                file = AppUtils.ExePath() + "CEIP\\CEIP.en.rtf";
                culture = "en";
                // Nothing is stored on this path, so the check runs again on the next call.
                if (!File.Exists(file))
                    return true; // no file, so return
            }

            // If the CRC of the file has remained the same as the previously answered one,
            // return the stored choice without displaying the form as the user is not asked again.
            using (frmCEIP form = new frmCEIP())
            {
                form.richEditControl1.LoadDocument(file);
                ASCIIEncoding encoding = new ASCIIEncoding();
                // The CRC covers only the document's plain text, so a change to formatting alone
                // does not prompt the user again.
                byte[] bytes = encoding.GetBytes(form.richEditControl1.Text);
                int newCrc = (int)Crc32.Compute(bytes);
                // The key is per culture, for example "CEIP/en/Crc" after the fallback. A stored
                // value of 0 or a missing value means the form is shown.
                if (newCrc == AppUtils.UserData.asInteger("CEIP/" + culture + "/Crc", 0))
                {
                    return AppUtils.UserData.asBool("AcceptedCEIP", false);
                }

                // Otherwise, show the form to the user for their consent.
                AppUtils.HideSplashFormImmediate(); // hide any visible splash form immediately
                // This returns only once btnOK closes the form, because FormClosing cancels any
                // other result.
                form.ShowDialog(parent);
                AppUtils.UserData.SetInteger("CEIP/" + culture + "/Crc", newCrc);
                SaveCEIPPreference(form.HasAcceptedCEIP, newCrc);
                return form.HasAcceptedCEIP;
            }
        }

        /// <summary>
        /// Shows the given culture's file on every call, with no English fallback, no CRC check and
        /// nothing stored.
        /// </summary>
        static public bool Execute(IWin32Window parent, string cultureName)
        {
            string file = AppUtils.ExePath() + "CEIP\\CEIP." + cultureName + ".rtf";
            if (!File.Exists(file))
            {
                return true; // no file, so return
            }

            using (frmCEIP form = new frmCEIP())
            {
                form.richEditControl1.LoadDocument(file);
                form.ShowDialog(parent);
                return form.HasAcceptedCEIP;
            }
        }

        /// <summary>
        /// Creates the user's GUID only on first use, then stores the choice before reporting it. A
        /// reporting failure is logged rather than thrown, so the stored choice stands.
        /// </summary>
        private static void SaveCEIPPreference(bool hasAcceptedCEIP, int crc)
        {
            // If the UniqueID has not been created for the user, create it for the first time.
            var Id = AppUtils.UserData.asString("AcceptedCEIPUniqueId", null);
            if (string.IsNullOrEmpty(Id))
            {
                Id = Guid.NewGuid().ToString();
                AppUtils.UserData.SetValue("AcceptedCEIPUniqueId", Id);
            }
            AppUtils.UserData.SetValue("AcceptedCEIP", hasAcceptedCEIP);

            // Track the CEIP agreement.
            try
            {
                SHOTPlus.Services.AnalyticsService.Instance.TrackCEIPAgreement(hasAcceptedCEIP, LocalizationMgr.CurrentCultureDisplayName, crc);
            }
            catch (Exception ex)
            {
                AppUtils.LogError(ex.ToString());
            }
        }

        private void frmCEIP_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UIPrefs.Save();

            // ControlBox is off, so closing by other means such as Alt+F4 reaches here with a
            // result other than OK and is cancelled.
            if (this.DialogResult != DialogResult.OK)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please click Continue to proceed!");
                chkAgree.Focus();
                e.Cancel = true;
            }
        }

        private void frmCEIP_Load(object sender, EventArgs e)
        {
            // Sets the initial value from the checkbox, because CheckedChanged only fires on later
            // changes.
            HasAcceptedCEIP = chkAgree.Checked;
        }

        #region Translation views
        /// <summary>
        /// There is only ever 1 view
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        /// <summary>
        /// Change the view
        /// </summary>
        public void ShowTranslationView(int view)
        {
            // The view number is ignored, since there is only one view.
            Show();
        }
        #endregion

        private void chkAgree_CheckedChanged(object sender, EventArgs e)
        {
            HasAcceptedCEIP = chkAgree.Checked;
        }

        private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }

        private void richEditControl1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Clears the context menu to avoid having options to edit the document.
            ((IList)((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items).Clear();
        }

        private void richEditControl1_SelectionChanged(object sender, EventArgs e)
        {
            // Reset selection to the start.
            if (richEditControl1.Document.Selection.Length > 0)
            {
                // Collapsing to an empty range raises SelectionChanged again, but the zero length
                // stops it from repeating.
                richEditControl1.Document.Selection = richEditControl1.Document.CreateRange(0, 0);
            }
        }

        #region IFormTranslationCheck Members

        /// <summary>
        /// These explicit members forward to the form's own Hide, Close and Location.
        /// </summary>
        void IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void IFormTranslationCheck.Close()
        {
            Close();
        }

        Point IFormTranslationCheck.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        #endregion
    }
}
