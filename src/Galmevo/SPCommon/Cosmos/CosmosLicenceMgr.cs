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

namespace Galmevo.SPCommon.Cosmos
{
    /// <summary>
    /// The licence was changed.
    /// </summary>
    public class NotificationLicenceChanged : NotificationMessage
    {
    }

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

    /// <summary>
    /// A BlastIQ licence, as its file holds it.
    /// </summary>
    public class CosmosLicence
    {
        public CosmosLicenceDetails LicenseDetails { get; set; } = new CosmosLicenceDetails();
    }

    public class CosmosLicenceResult
    {
        public enum CosmosLicenceVerifyResult { NoLicence, Valid, ExpiresSoon, Expired, Error, CheckInFailure, NotLoggedIn, IndividualLicence, Authorised }

        public CosmosLicenceResult(CosmosLicenceVerifyResult result, string message)
        {
            VerificationResult = result;
            Message = message;
        }

        public CosmosLicenceVerifyResult VerificationResult { get; }
        public string Message { get; }
    }

    public static class CosmosConfiguration
    {
        public static Uri DesktopLicensingApiUri()
        {
            return new Uri(Galmevo.ShotPlus.Properties.Settings.Default.CosmosServer);
        }
    }

    public static class CosmosHandleException
    {
        public static void HandleException(Exception exception, bool show, string message, IWin32Window owner)
        {
            AppUtils.LogException(exception);
            if (show)
            {
                XtraMessageBox.Show(owner, message + Environment.NewLine + exception.Message, AppUtils.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// The BlastIQ licence of this installation: its file, and the licence service that issues, renews, checks and
    /// releases it.
    /// </summary>
    public class CosmosLicenceMgr
    {
        public const int EXPIRES_SOON_DAYS = 30;

        public static CosmosLicenceMgr Instance { get; } = new CosmosLicenceMgr();

        public static bool UsingLegacyProductKey { get; set; } = true;

        public bool HasWarnedLicenceExpiry { get; set; }

        public static string LicenceFile
        {
            get { return Path.Combine(AdapaWinUtils.AppDataFolder("Licence", true), "BlastIQ.lic"); }
        }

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

        private static DesktopLicensingApi CreateApi()
        {
            var api = new DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);
            api.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin?.AccessToken;
            return api;
        }

        private static T Call<T>(Func<DesktopLicensingApi, Task<T>> call)
        {
            return Task.Run(() => call(CreateApi())).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Asks the licence service whether the licence still stands.
        /// </summary>
        public bool VerifyLicenceWithServer()
        {
            CosmosLicence licence = GetCurrentLicence();
            if (licence == null)
            {
                return false;
            }
            try
            {
                CosmosLicenceDetails d = licence.LicenseDetails;
                Call(api => api.GetDesktopInstallationAsync(d.SiteId, d.LicenseId, d.DesktopInstallationId));
                return true;
            }
            catch (ApiException e)
            {
                AppUtils.LogError("Licence verification refused: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Signs in and asks the licence service for a licence for this installation; the licence file is written
        /// with what the service answers.
        /// </summary>
        public static bool RequestLicence()
        {
            LoginResult login = CosmosAuthenticator.Instance.AuthenticateWithUserLogin(AppUtils.MainForm).GetAwaiter().GetResult();
            if (login.Status != LoginResultStatus.Success)
            {
                if (login.Status == LoginResultStatus.Error)
                {
                    XtraMessageBox.Show(login.Error);
                }
                return false;
            }
            try
            {
                string licence = Call(api => api.CreateDesktopInstallationAsync(Environment.MachineName));
                Directory.CreateDirectory(Path.GetDirectoryName(LicenceFile));
                File.WriteAllText(LicenceFile, licence);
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

        /// <summary>
        /// Asks the licence service to renew the licence; terminate is set where no licence remains.
        /// </summary>
        public static void RenewLicence(IWin32Window owner, bool showMessages, out bool terminate)
        {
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

        /// <summary>
        /// Renews the licence without asking or telling the user.
        /// </summary>
        public static void SilentRenewActivation()
        {
            if (GetCurrentLicence() != null && CosmosAuthenticator.Instance.ActiveLogin != null)
            {
                RenewLicence(null, false, out bool terminate);
            }
        }

        public static void DeleteLicenceFile(out bool deleted)
        {
            deleted = File.Exists(LicenceFile);
            if (deleted)
            {
                File.Delete(LicenceFile);
            }
        }
    }
}
