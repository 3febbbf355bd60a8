/*
 * Keeps the desktop licence as an XML file in the application data folder and uses the licensing
 * service to obtain, check, renew and drop it. GetCurrentLicence deserializes that file, and every
 * other step starts from it. VerifyLicence judges the expiry date locally. The server calls go
 * through Call, which builds a fresh API client with the signed-in user's token and blocks until
 * the request ends. RequestLicence and RenewLicence write what the service returns straight into
 * the file, so the next read sees the new licence, while the instance only carries the once-only
 * expiry warning flag.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Adapa.WinForms;
using Cosmos.Authentication;
using DevExpress.XtraEditors;
using Galmevo.SPCosmos.Api;
using Galmevo.SPCosmos.Client;
using Galmevo.Utils;

namespace Galmevo.SPCommon.Cosmos
{
    public class CosmosLicenceDetails
    {
        public string IssuedTo { get; set; }
        public string SiteName { get; set; }
        public string ApplicationName { get; set; }
        public string SiteId { get; set; }
        public string LicenseId { get; set; }
        public string DesktopInstallationId { get; set; }
        public DateTime ExpiryDate { get; set; }
        public DateTime SiteLicenseExpiryDate { get; set; }
    }

    // A BlastIQ licence, as its file holds it.
    public class CosmosLicence
    {
        /// <summary>
        /// Initialized so that a file whose XML lacks this element still yields details rather than
        /// null; its ExpiryDate is then DateTime.MinValue, which VerifyLicence reports as Expired.
        /// </summary>
        public CosmosLicenceDetails LicenseDetails { get; set; } = new CosmosLicenceDetails();
    }

    public class CosmosLicenceResult
    {
        /// <summary>
        /// Of these, VerifyLicence returns only NoLicence, Valid, ExpiresSoon, Expired and Error.
        /// </summary>
        public enum CosmosLicenceVerifyResult { NoLicence, Valid, ExpiresSoon, Expired, Error, CheckInFailure, NotLoggedIn, IndividualLicence, Authorised }

        public CosmosLicenceResult(CosmosLicenceVerifyResult result, string message)
        {
            VerificationResult = result;
            Message = message;
        }

        public CosmosLicenceVerifyResult VerificationResult { get; }
        public string Message { get; }
    }

    public static class CosmosHandleException
    {
        // Logs the exception of a BlastIQ operation (with the site and plan it concerned, where given) and, with show, tells the user.
        public static void HandleException(Exception exception, bool show, string message, IWin32Window owner,
            string siteId = null, string siteName = null, string planId = null, string planName = null)
        {
            // The context line is logged when any of the four is non-null, empty strings included;
            // the exception itself is always logged.
            if (siteId != null || siteName != null || planId != null || planName != null)
            {
                AppUtils.LogError(string.Format("{0}: site {1} {2}, plan {3} {4}", message, siteId, siteName, planId, planName));
            }
            AppUtils.LogException(exception);
            if (show)
            {
                XtraMessageBox.Show(owner, message + Environment.NewLine + exception.Message, AppUtils.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    // The BlastIQ licence of this installation: its file, and the licence service that issues, renews, checks and releases it.
    public class CosmosLicenceMgr
    {
        public const int EXPIRES_SOON_DAYS = 30;

        // Days before its expiry from which the user is offered to renew the licence.
        public const int WARNING_DAYS = 7;

        public static CosmosLicenceMgr Instance { get; } = new CosmosLicenceMgr();

        /// <summary>
        /// While this is true, CheckForRenewLicence never prompts, and a missing licence file
        /// doesn't make RenewLicence ask its caller to terminate.
        /// </summary>
        public static bool UsingLegacyProductKey { get; set; } = true;

        public bool HasWarnedLicenceExpiry { get; set; }

        public static string LicenceFile
        {
            get { return Path.Combine(AdapaWinUtils.AppDataFolder("Licence", true), "BlastIQ.lic"); }
        }

        /// <summary>
        /// Returns null only when no file exists; a file that can't be deserialized throws, and of
        /// the methods here only VerifyLicence catches that.
        /// </summary>
        public static CosmosLicence GetCurrentLicence()
        {
            if (!File.Exists(LicenceFile))
            {
                return null;
            }
            using (var stream = File.OpenRead(LicenceFile))
            {
                return (CosmosLicence)new XmlSerializer(typeof(CosmosLicence)).Deserialize(stream);
            }
        }

        public static CosmosLicenceResult VerifyLicence()
        {
            CosmosLicence licence;
            try
            {
                licence = GetCurrentLicence();
            }
            catch (Exception e)
            {
                AppUtils.LogException(e);
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.Error, "The licence file cannot be read: " + e.Message);
            }
            if (licence == null)
            {
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.NoLicence, "");
            }
            // Compares calendar dates only, so the time of day doesn't matter: expiry nine days
            // ahead gives 9, expiry today gives 0 and is not yet expired, expiry yesterday gives
            // -1.
            double daysLeft = (licence.LicenseDetails.ExpiryDate.Date - DateTime.UtcNow.Date).TotalDays;
            if (daysLeft < 0)
            {
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.Expired,
                    string.Format("The licence expired on {0:d}.", licence.LicenseDetails.ExpiryDate));
            }
            if (daysLeft < EXPIRES_SOON_DAYS)
            {
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.ExpiresSoon,
                    string.Format("The licence expires on {0:d}, in {1} days.", licence.LicenseDetails.ExpiryDate, daysLeft));
            }
            return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.Valid, "");
        }

        /// <summary>
        /// Builds a new client for each call, pointed at the configured licensing endpoint, with
        /// the current login's access token, or null when no one is signed in.
        /// </summary>
        private static DesktopLicensingApi CreateApi()
        {
            var api = new DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);
            api.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin?.AccessToken;
            return api;
        }

        /// <summary>
        /// Runs the request on the thread pool and blocks the caller until it ends. Starting it off
        /// the UI thread keeps its continuations from waiting on a blocked UI thread. GetResult
        /// rethrows the original exception, so callers can catch ApiException directly instead of
        /// an AggregateException.
        /// </summary>
        private static T Call<T>(Func<DesktopLicensingApi, Task<T>> call)
        {
            return Task.Run(() => call(CreateApi())).GetAwaiter().GetResult();
        }

        // Asks the licence service whether the licence still stands.
        public bool VerifyLicenceWithServer()
        {
            // Read outside the try, so a malformed file throws to the caller instead of returning
            // false.
            CosmosLicence licence = GetCurrentLicence();
            if (licence == null)
            {
                return false;
            }
            try
            {
                CosmosLicenceDetails d = licence.LicenseDetails;
                // Only success matters and the result is discarded; an ApiException counts as a
                // refusal, and other exceptions are not caught here.
                Call(api => api.GetDesktopInstallationAsync(d.SiteId, d.LicenseId, d.DesktopInstallationId));
                return true;
            }
            catch (ApiException e)
            {
                AppUtils.LogError("Licence verification refused: " + e.Message);
                return false;
            }
        }

        // Signs in and asks the licence service for a licence for this installation; the licence file is written with what the service answers.
        public static bool RequestLicence()
        {
            LoginResult login = CosmosAuthenticator.Instance.AuthenticateWithUserLogin(AppUtils.MainForm).GetAwaiter().GetResult();
            if (login.Status != LoginResultStatus.Success)
            {
                // Only an error status is shown to the user; any other unsuccessful status returns
                // false quietly.
                if (login.Status == LoginResultStatus.Error)
                {
                    XtraMessageBox.Show(login.Error);
                }
                return false;
            }
            try
            {
                // The service's answer for this machine name is stored verbatim, so
                // GetCurrentLicence must be able to deserialize it as a licence.
                string licence = Call(api => api.CreateDesktopInstallationAsync(Environment.MachineName));
                Directory.CreateDirectory(Path.GetDirectoryName(LicenceFile));
                File.WriteAllText(LicenceFile, licence);
                // Posted after the write, so anything reacting to the change reads the new file.
                NotificationMgr.PostNotification(new NotificationLicenceChanged());
                return true;
            }
            catch (ApiException e)
            {
                AppUtils.LogError("Licence request refused: " + e.Message);
                XtraMessageBox.Show("The licence request was refused: " + e.Message, AppUtils.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        // Asks the licence service to renew the licence; terminate is set where no licence remains.
        public static void RenewLicence(IWin32Window owner, bool showMessages, out bool terminate)
        {
            // Stays false on every path except a missing file without the legacy product key; a
            // refused renewal also leaves it false.
            terminate = false;
            CosmosLicence licence = GetCurrentLicence();
            if (licence == null)
            {
                terminate = !UsingLegacyProductKey;
                return;
            }
            try
            {
                CosmosLicenceDetails d = licence.LicenseDetails;
                // The service call is evaluated before the file is opened, so a refused renewal
                // leaves the existing licence file untouched.
                File.WriteAllText(LicenceFile, Call(api => api.RenewDesktopInstallationAsync(d.SiteId, d.LicenseId, d.DesktopInstallationId)));
            }
            catch (ApiException e)
            {
                AppUtils.LogError("Licence renewal refused: " + e.Message);
                if (showMessages)
                {
                    XtraMessageBox.Show(owner, "The licence could not be renewed: " + e.Message, AppUtils.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        // Where the BlastIQ licence expires within days days, offers the user (once a session) to renew it.
        public static void CheckForRenewLicence(IWin32Window owner, int days)
        {
            CosmosLicence licence = UsingLegacyProductKey || Instance.HasWarnedLicenceExpiry ? null : GetCurrentLicence();
            if (licence == null)
            {
                return;
            }
            DateTime expiry = licence.LicenseDetails.ExpiryDate;
            // With days of 7, expiry seven days ahead gives 7 and no prompt, and six days ahead
            // gives 6 and a prompt; an expired licence gives a negative count and prompts too.
            if ((expiry.Date - DateTime.UtcNow.Date).TotalDays >= days)
            {
                return;
            }
            // Set before asking, so an answer of No also counts as the one warning.
            Instance.HasWarnedLicenceExpiry = true;
            if (XtraMessageBox.Show(owner, string.Format("The licence expires on {0:d}. Renew it now?", expiry), AppUtils.ApplicationName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RenewLicence(owner, true, out bool terminate);
            }
        }

        // Renews the licence without asking or telling the user.
        public static void SilentRenewActivation()
        {
            // Needs both a licence file and a signed-in user, because the renewal call carries the
            // login's token; with no owner and messages off, a refusal is only logged.
            if (GetCurrentLicence() != null && CosmosAuthenticator.Instance.ActiveLogin != null)
            {
                RenewLicence(null, false, out bool terminate);
            }
        }

        public static void DeleteLicenceFile(out bool deleted)
        {
            // Set to whether a file was there; an error while deleting throws to the caller.
            deleted = File.Exists(LicenceFile);
            if (deleted)
            {
                File.Delete(LicenceFile);
            }
        }
    }
}
