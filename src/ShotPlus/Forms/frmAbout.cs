/*
 * Shows an About dialog with the user and licence details, the region, language and units
 * settings, and a grid of feature flags, and lets the user renew or release the licence. Execute
 * creates the form, shows it modally and hands back _Terminate, which is set only by the renew and
 * delete handlers. The constructor fills every label through UpdateLabels, which takes either the
 * legacy product-key path or the current-licence path; a successful renew runs it again. Deleting
 * signs the user in, asks for confirmation, tells the licensing API to drop this desktop
 * installation, then removes the local licence file and closes with termination requested.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;
using Galmevo.RMLibrary;
using Adapa.WinForms;
using NotificationMgr = Adapa.WinForms.NotificationMgr;
using Galmevo.Utils;
using Galmevo.ShotPlus.Components;
using Galmevo.ShotPlus.Properties;
using DevExpress.XtraEditors;
using Cosmos.Authentication;
using Galmevo.SPCommon.Cosmos;
using Galmevo.SPCosmos.Client;

namespace Galmevo.ShotPlus.Forms
{
    public partial class frmAbout : DevExpress.XtraEditors.XtraForm, Adapa.WinForms.IFormTranslationCheck
    {
        /// <summary>
        /// Set by btnRenew_Click from the renew result and forced to true after a licence delete;
        /// Execute copies it to its out parameter once the dialog closes.
        /// </summary>
        private bool _Terminate;
        /// <summary>
        /// Created on the first logo hit and reused for later hits; frmAbout_FormClosed disposes it
        /// and sets it back to null.
        /// </summary>
        private System.Media.SoundPlayer sound;

        /// <summary>
        /// Counts logo hits for the life of this form; it starts at zero on every new dialog.
        /// </summary>
        private int daveCount;

        /// <summary>
        /// Display the form.
        /// </summary>
        /// <param name="owner">Owner window</param>
        public static void Execute(out bool terminate, IWin32Window owner = null)
        {
            // The using block disposes the form only after _Terminate has been read, so the value
            // set by the handlers is still there.
            using (frmAbout dlg = new frmAbout())
            {
                if (owner == null)
                {
                    // No parenting
                    dlg.ShowDialog();
                }
                else
                {
                    // Parent this dialog to the toolbar window.  This keeps it on top of the main window.
                    dlg.ShowDialog(owner);
                }

                // False unless a renew reported termination or a licence was deleted during this
                // showing.
                terminate = dlg._Terminate;
            }
        }

        /// <summary>
        /// Read-only row for the features grid; the designer binds its columns to the Name and
        /// Enabled property names, so renaming either property empties that column.
        /// </summary>
        private class Feature
        {
            public Feature(string name, bool enabled = false)
            {
                Name = name;
                Enabled = enabled;
            }

            public string Name { get; }

            public bool Enabled { get; }
        }

        public frmAbout()
        {
            InitializeComponent();
            // Labels are filled before the form is shown, so Load only has to set the release
            // notes text.
            UpdateLabels();
        }

        /// <summary>
        /// Update the user details and setting labels
        /// </summary>
        private void UpdateLabels()
        {
            // Legacy product keys have no online licence to renew or release, so both buttons are
            // hidden and the details come from the local user profile.
            if (CosmosLicenceMgr.UsingLegacyProductKey)
            {
                btnRenew.Visible = false;
                btnDeleteLicence.Visible = false;

                // Trim removes the single space when both names are empty, so an empty profile
                // shows the italic unknown-user text instead of a blank label.
                String name = (UserProfile.FirstName + " " + UserProfile.LastName).Trim();
                if (string.IsNullOrEmpty(name))
                {
                    lblUserName.Text = StrResources.stUnknownUser;
                    lblUserName.Font = new System.Drawing.Font(lblUserName.Font, System.Drawing.FontStyle.Italic);
                }
                else
                {
                    lblUserName.Text = name;
                }

                string email = UserProfile.Email?.Trim();
                if (string.IsNullOrEmpty(email))
                {
                    lblEmailAddress.Text = StrResources.stUnknownEmailAddress;
                    lblEmailAddress.Font = new System.Drawing.Font(lblEmailAddress.Font, System.Drawing.FontStyle.Italic);
                }
                else
                {
                    lblEmailAddress.Text = email;
                }

                string organization = UserProfile.Organisation?.Trim();
                if (string.IsNullOrEmpty(organization))
                {
                    lblOrganization.Text = StrResources.stUnknownOrganization;
                    lblOrganization.Font = new System.Drawing.Font(lblOrganization.Font, System.Drawing.FontStyle.Italic);
                }
                else
                {
                    lblOrganization.Text = organization;
                }


                // Stays null if the variant matches no case, the key has no expiry date, or
                // reading the key throws; all three show the unknown-expiry text.
                string expiry = null;
                try
                {
                    DateTime? dtExpire = null;
                    switch (SPFeatures.Variant)
                    {
                        case SPFeatures.SPVariant.Galmevo:
                            // Each variant reads its own install key code; any other variant
                            // leaves dtExpire null.
                            dtExpire = (new BDProductInstallKey("SP6ORI")).ExpiryDate;
                            break;
                        case SPFeatures.SPVariant.Premium:
                            dtExpire = (new BDProductInstallKey("SP6PRM")).ExpiryDate;
                            break;
                        case SPFeatures.SPVariant.Standard:
                            dtExpire = (new BDProductInstallKey("SP6STD")).ExpiryDate;
                            break;
                        default:
                            break;
                    }
                    if (dtExpire != null)
                    {
                        expiry = dtExpire.Value.ToShortDateString();

                        // Measured against UtcNow, so a key expiring in 10 days gives roughly
                        // 10.x, and the resource format receives both the date text and this
                        // fractional number.
                        double daysUntil = (dtExpire.Value - DateTime.UtcNow).TotalDays;
                        // An expired key (zero or fewer days left) shows only the short date, with
                        // no day count.
                        if (daysUntil > 0)
                        {
                            expiry = string.Format(Galmevo.ShotPlus.Properties.StrResources.stAboutLicExpiryDate, expiry, daysUntil);
                        }
                    }
                }
                catch
                {
                }

                if (string.IsNullOrEmpty(expiry))
                {
                    lblLicExpires.Text = Galmevo.ShotPlus.Properties.StrResources.stUnknownExpiryDate;
                    lblLicExpires.Font = new System.Drawing.Font(lblExpires.Font, System.Drawing.FontStyle.Italic);
                    // On the legacy path the second expiry label is always left empty.
                    lblExpires.Text = "";
                }
                else
                {
                    lblLicExpires.Text = expiry;
                    lblExpires.Text = "";
                }

            }
            else
            {
                var currentLic = CosmosLicenceMgr.GetCurrentLicence();
                // No current licence means nothing to show, so every detail label gets a question
                // mark.
                if (currentLic == null)
                {
                    lblUserName.Text = "?";
                    lblEmailAddress.Text = "?";
                    lblOrganization.Text = "?";
                    lblExpires.Text = "?";
                    lblLicExpires.Text = "?";
                }
                else
                {
                    lblUserName.Text = currentLic.LicenseDetails.IssuedTo;
                    // The email and organisation labels show the licence's site and application
                    // names on this path.
                    lblEmailAddress.Text = currentLic.LicenseDetails.SiteName;
                    lblOrganization.Text = currentLic.LicenseDetails.ApplicationName;

                    // Uses the date part of ExpiryDate minus UtcNow, so the count can come out
                    // negative once the licence has expired; it is formatted regardless.
                    double daysUntil = (currentLic.LicenseDetails.ExpiryDate.Date - DateTime.UtcNow).TotalDays;
                    lblExpires.Text = string.Format(Galmevo.ShotPlus.Properties.StrResources.stAboutExpiryDate, currentLic.LicenseDetails.ExpiryDate.ToString("d"), daysUntil);

                    // daysUntil is reused for the site licence expiry, which fills the second
                    // expiry label.
                    daysUntil = (currentLic.LicenseDetails.SiteLicenseExpiryDate.Date - DateTime.UtcNow).TotalDays;
                    lblLicExpires.Text = string.Format(Galmevo.ShotPlus.Properties.StrResources.stAboutLicExpiryDate, currentLic.LicenseDetails.SiteLicenseExpiryDate.ToString("d"), daysUntil);

                }
            }


            lblRegion.Text = RMLibraryMgr.TranslateRegion(RMLibraryMgr.Instance.ResourceRegion);
            lblLanguage.Text = LocalizationMgr.CurrentCultureDisplayName;
            lblUnits.Text = UnitsMgr.IsMetric ? StrResources.stMetricUnits : StrResources.stImperialUnits;

            // Decides whether the extra professional-features row comes first in the grid.
            bool isGalmevo = SPFeatures.Variant == SPFeatures.SPVariant.Galmevo;

            var features = new List<Feature>();
            // This row appears only in the Galmevo variant and is always shown as enabled.
            if (isGalmevo)
            {
                features.Add(new Feature(StrResources.stFeatureProfessionalFeatures, true));
            }
            features.Add(new Feature(StrResources.stFeatureStrataBlasting, SPFeatures.StrataBlasting));
            features.Add(new Feature(StrResources.stFeatureWebGen100Features, SPFeatures.AllowWebGen100));
            features.Add(new Feature(StrResources.stFeatureWebGen200Features, SPFeatures.AllowWebGen200));
            features.Add(new Feature(StrResources.stFeatureAllow24, SPFeatures.Allow24Intercepts));
            features.Add(new Feature(StrResources.stFeaturesAvm, SPFeatures.AllowAvmOnline));
            features.Add(new Feature(StrResources.stFeaturesMonte, SPFeatures.AllowMonteCarlo));
            // The DragonDet row is added only when that feature is on, so it never shows as
            // disabled.
            if (SPFeatures.AllowDragonDet)
            {
                features.Add(new Feature(StrResources.stFeaturesDragonDet, SPFeatures.AllowDragonDet));
            }

            // Replaces the whole data source, so a second call after renewing rebuilds the grid
            // rather than adding rows.
            grdFeatures.DataSource = features;
            
        }

        /// <summary>
        /// Track the form view and show the release notes link
        /// </summary>
        /// <param name="sender">Self</param>
        /// <param name="e">EventArgs</param>
        private void frmAbout_Load(object sender, System.EventArgs e)
        {
            // Records each time the dialog loads.
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
            string url = "https://support.product.example/hc/en-us/sections/360008032393-SHOTPlus";
            // The release notes resource is formatted with the support link; the label allows
            // HTML, and its link clicks go to labelReleaseNotes_HyperlinkClick.
            labelReleaseNotes.Text = string.Format(Galmevo.ShotPlus.Properties.StrResources.stAboutReleaseNotes, url);
        }

        /// <summary>
        /// Get the number of view the form implements
        /// </summary>
        /// <returns>Number of views</returns>
        public int GetNumTranslationViews()
        {
            // The form has a single layout for translation checking.
            return 1;
        }

        /// <summary>
        /// Make the form view visible
        /// </summary>
        /// <param name="view">The view to show</param>
        public void ShowTranslationView(int view)
        {
            // The view number is ignored and the form is shown modeless.
            this.Show();
        }

        /// <summary>
        /// Explicit interface members forward to the Form's own Hide, Close and Location.
        /// </summary>
        void Adapa.WinForms.IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void Adapa.WinForms.IFormTranslationCheck.Close()
        {
            Close();
        }

        Point Adapa.WinForms.IFormTranslationCheck.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = value;
            }
        }

        private void gvwFeatures_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // Only the Enabled column is drawn by hand; the Name column uses default drawing
            // because e.Handled stays false there.
            if (e.Column == colFeatureEnabled)
            {
                // A new check editor is built on every paint of an Enabled cell and draws the bool
                // cell value as a check box in the cell bounds.
                var check = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
                var painter = check.CreatePainter();
                using (var viewInfo = check.CreateViewInfo())
                {
                    viewInfo.Bounds = e.Bounds;
                    viewInfo.EditValue = e.CellValue;
                    viewInfo.CalcViewInfo(e.Graphics);
                    var info = new DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs(viewInfo, new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics), e.Bounds);
                    painter.Draw(info);
                    // The graphics cache wraps e.Graphics for this single draw and is disposed
                    // right after.
                    info.Cache.Dispose();
                }
                // Marks the cell as drawn so the grid does not also paint its default text over
                // the check box.
                e.Handled = true;
            }
        }

        private void ucLogoHeader_HitBullseye(object sender, EventArgs e)
        {
            try
            {
                if (sound == null)
                {
                    // The sound file is looked up in a Sounds folder beside the executable.
                    string path = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                    sound = new System.Media.SoundPlayer(System.IO.Path.Combine(path, @"Sounds", @"HOLEBANG.WAV"));
                }
                sound.Play();
                daveCount++;
                // Posts a notification on every fourth hit: hits 4, 8, 12 and so on.
                if ((daveCount % 4) == 0)
                {
                    NotificationMgr.PostNotification(new NotificationInformDave("You sank my battleship!"));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases the sound player when the dialog closes, as it is cached across hits.
        /// </summary>
        private void frmAbout_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (sound != null)
            {
                sound.Dispose();
                sound = null;
            }
        }

        private void btnRenew_Click(object sender, EventArgs e)
        {
            // The terminate result is kept even if no licence remains after renewing.
            CosmosLicenceMgr.RenewLicence(this, true, out bool terminate);
            var currentLic = CosmosLicenceMgr.GetCurrentLicence();
            // Labels are refreshed only when a licence exists after renewing; otherwise the old
            // text stays.
            if (currentLic != null)
            {
                UpdateLabels();
            }

            _Terminate = terminate;
            // When the renew asks the app to terminate, the dialog closes straight away and
            // Execute reports it.
            if (_Terminate)
            {
                Close();
            }
        }

        private async void btnDeleteLicence_Click(object sender, EventArgs e)
        {
            // Sign-in must succeed before the user is asked to confirm, because ReleaseLicence
            // uses the active login's access token.
            var loggedIn = await Login();
            if (loggedIn)
            {
                if (XtraMessageBox.Show(this, StrResources.stConfirmDeleteLicence, StrResources.stBlastIQAppLicensing, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }

                // The local licence file is deleted only after the server reports the installation
                // released.
                var deleted = await ReleaseLicence();
                if (deleted)
                {
                    CosmosLicenceMgr.DeleteLicenceFile(out bool signInRequested);
                    // After deleting, the dialog closes and Execute reports termination to its
                    // caller.
                    _Terminate = true;
                    Close();
                }
                else
                {
                    XtraMessageBox.Show(this, StrResources.stReleaseLicenceFailed, StrResources.stBlastIQAppLicensing);
                    _Terminate = false;
                }
            }
        }

        private void labelReleaseNotes_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
        {
            // Opens the clicked link with the shell's default handler.
            System.Diagnostics.Process.Start(e.Link);
        }


        private async Task<bool> Login()
        {
            try
            {
                var login = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(this);
                // Runs right after authentication returns, whatever the login status.
                CosmosLicenceMgr.SilentRenewActivation();
                switch (login.Status)
                {
                    case LoginResultStatus.Success:
                        return true;
                    case LoginResultStatus.Error:
                        // An error status shows the login's error text before returning false.
                        XtraMessageBox.Show(login.Error);
                        return false;
                    case LoginResultStatus.Cancelled:
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported through the shared handler and then rethrown to the
                // caller.
                CosmosHandleException.HandleException(ex, true, StrResources.stCosmosLoginFailed, this);
                throw;
            }
        }
        /// <summary>
        /// Returns true when the server deletes this desktop installation; exceptions are caught
        /// and turned into false rather than thrown.
        /// </summary>
        public async Task<bool> ReleaseLicence()
        {
            bool returnVal = false;
            var currentLic = CosmosLicenceMgr.GetCurrentLicence();
            // The API client is built for this call and authorised with the active login's access
            // token.
            var desktopApi = new global::Galmevo.SPCosmos.Api.DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);
            desktopApi.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;
            try
            {
                // Site, licence and installation ids together identify this desktop installation
                // on the server; a missing licence throws here and ends in the general catch.
                await desktopApi.DeleteDesktopInstallationAsync(currentLic.LicenseDetails.SiteId, currentLic.LicenseDetails.LicenseId, currentLic.LicenseDetails.DesktopInstallationId);
                returnVal = true;
            }
            catch (ApiException ex)
            {
                if (ex.ErrorCode == 401)
                {
                    // A 401 ApiException is also counted as released; any other ApiException
                    // returns false without logging.
                    returnVal = true;
                }
            }
            catch(Exception ex)
            {
                // Non-API failures are logged and the method returns false.
                AppUtils.LogException(ex);
            }
            return returnVal;
        }
    }
}
