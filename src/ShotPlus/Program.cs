using Adapa.Utils.IO;
using Adapa.WinForms;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using Fis.Updater;
using Galmevo.RMLibrary.Classes;
using Galmevo.ShotPlus.Forms;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon.Cosmos;
using Galmevo.SPReporting;
using Galmevo.Utils;
using SHOTPlus;
using SHOTPlus.Services;
using SHOTPlus.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Galmevo.ShotPlus
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            DevExpress.UserSkins.BonusSkins.Register();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "Office 2016 Colorful";

            try
            {
                Launch(args);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.ToString(), Adapa.WinForms.Properties.StrResources.stUnhandledException);
            }
        }



        private static void Launch(string[] args)
        {
            AppUtils.UseAppVersion = false;
            AppUtils.UserDocFolderFormat = "{0}";

            const AppUtils.CompileConfiguration configuration
#if DEBUG
                = AppUtils.CompileConfiguration.Debug;
#else
                = AppUtils.CompileConfiguration.Release;
#endif

            const AppUtils.TestConfiguration testConfiguration
#if NOTEST
				= AppUtils.TestConfiguration.Official;
#else
#if ALPHATEST
                = AppUtils.TestConfiguration.Alpha;
#else
#if BETATEST
                = AppUtils.TestConfiguration.Beta;
#else
				= AppUtils.TestConfiguration.None;
#endif
#endif
#endif


            AppUtils.Start(args, "SHOTPlus6",
                              configuration, testConfiguration);
            AppUtils.ShowSplashScreen(new frmSPSplash()); // must be called before any other code resulting in logging!

            ErrorReporting.Initialize(Path.GetFileName(System.Windows.Forms.Application.ExecutablePath),
                new Version(Application.ProductVersion).ToString(3));

            string newLine = Environment.NewLine;
            AppUtils.LogSession(newLine + "System Info" + newLine
                                        + "-----------" + newLine
                                        + SystemInfo.Get());


            AppUtils.LogInfo(("Checking AppData subfolders..."));

            // ensure the read/write folders the app needs exist, so it won't throw security errors later
            AppUtils.GetAppDataSubfolder("Templates");
            AppUtils.GetAppDataSubfolder("Reports"); // (new format) needed by RMClasses
            AppUtils.CheckMachineAppDataFolder(RMRockClassMgr.ROCKS_FOLDER);
            AppUtils.CheckMachineAppDataFolder("Resources");
            AppUtils.CheckMachineAppDataFolder("Protection");

            RMRockClassMgr.MigrateToCommonAppFolder();


            SPFeatures.Variant = SPFeatures.SPVariant.SPFull;


            XtraMessageBox.Icons[MessageBoxIcon.Error] = Resources.BlastIQ_Error;
            XtraMessageBox.Icons[MessageBoxIcon.Warning] = Resources.BlastIQ_Warning;
            XtraMessageBox.Icons[MessageBoxIcon.Question] = Resources.BlastIQ_Confirmation;
            XtraMessageBox.Icons[MessageBoxIcon.Information] = Resources.BlastIQ_Information;

            PreferenceMgr.ReadStore();

            LocalizationMgr.Initialize("SHOTPlus6");
            LocalizationMgr.SetLanguage(); // set the UI language (used only for Help for now)


            // Setup SHOTPlus shared static AnalyticsService singleton and disable/unset/set uniqueID based on CEIP option. NOTE: IT MUST SEND ANY UNSENT TELMETRY BEFORE CHANGING A UNIQUE ID!!
            AnalyticsService.Instance.UserID = GetApplicationInsightsUserId();
            // Ensure we flush the application insights telemetry when the app exits
            AppDomain.CurrentDomain.ProcessExit += (s, e) => AnalyticsService.Instance.FlushAndSleep();


            UnitsMgr.Initialize();
            GeneralOptions.Initialize();
            Reporting.Initialize();

            AppUtils.ErrorEmail = StrResources.stErrorEmail;

            AppUtils.ReShowSplashForm();


            // Check the userdocs prefix and folder

            try
            {
                // NOTE: ResourceString contains '{0}' instead of '{{0}}' because it's also used in nsis installer
                AppUtils.UserDocFolderFormat = StrResources.stUserDocFormatStr; // It has to be set like this because resource strings require a static prefix
                AppUtils.MakeUserDocFolder();
                AppUtils.CopyExampleFiles();
            }
            catch
            {
                // Fail silently
            }

            AppUtils.LogInfo("Running web service initialise...");

            Task<UpdateCheckResult> checkUpdateTask = CreateCheckForUpdatesTask(!InternetConnection.Instance.UseInternet);
            while (!CheckProtectionIsValid(out bool retry))
                if (!retry)
                    return;
            if (checkUpdateTask != null && checkUpdateTask.Result.UpdateAvailable && CheckReadinessForUpdate())
                RunUpdater();

            try
            {
                AppUtils.MainForm = new SPMainForm();

                System.Windows.Forms.Application.Run(AppUtils.MainForm);
            }
            catch (Exception x)
            {
                AppUtils.LogException(x);
            }
        }

        internal static void GetProxySettingsForUpdater(out string server, out int? port, out string username,
            out string password)
        {
            server = null;
            port = null;
            username = null;
            password = null;

            // Should never be in system mode for proxyAccessType1 (Downloading), it makes no sense as it is in system mode by default anyway.
            switch (InternetConnection.Instance.ProxyCredentials.ProxyAccessType)
            {
                case ProxyCredentialType.Default:
                case ProxyCredentialType.Custom:
                {
                    server = InternetConnection.Instance.ProxyCredentials.ProxyHost;
                    port = InternetConnection.Instance.ProxyCredentials.ProxyPort;

                    if (InternetConnection.Instance.ProxyCredentials.ProxyAccessType2 == ProxyCredentialType2.Custom)
                    {
                        username = InternetConnection.Instance.ProxyCredentials.ProxyUser;
                        password = InternetConnection.Instance.ProxyCredentials.ProxyPassword;
                    }
                    else if (InternetConnection.Instance.ProxyCredentials.ProxyAccessType2 ==
                             ProxyCredentialType2.Default)
                    {
                        username = CredentialCache.DefaultNetworkCredentials.UserName;
                        password = CredentialCache.DefaultNetworkCredentials.Password;
                    }

                    break;
                }
            }
        }

        private static Task<UpdateCheckResult> CreateCheckForUpdatesTask(bool noInternet,  string path = null)
        {
            Task<UpdateCheckResult> checkUpdateTask = null;
            if (!noInternet && !Debugger.IsAttached && UpdateHelper.IsUpdaterPresent(path)) 
            {
                GetProxySettingsForUpdater(out string proxySvr, out int? proxyPort, out string proxyUsr,
                    out string proxyPassword);

                //Runs the AutoUpdater to check for update in an async task.
                //-uj waits 30 secs for updater to return, include proxy parameters if they exist
                checkUpdateTask = UpdateHelper.CheckForUpdatesNewAsync(30000, proxySvr, proxyPort.HasValue ? (uint)Math.Abs(proxyPort.Value) : (uint?)null, proxyUsr, proxyPassword, path);
            }

            return checkUpdateTask;
        }

        private static void RunUpdater(bool runAsynchronously = true, string path = null)
        {
            if (UpdateHelper.IsUpdaterPresent(path))
            {
                GetProxySettingsForUpdater(out var proxySvr, out var proxyPort, out var proxyUsr, out var proxyPassword);

                if (runAsynchronously)
                    UpdateHelper.RunUpdaterAsync(false, false, proxySvr, proxyPort.HasValue ? (uint)Math.Abs(proxyPort.Value) : (uint?)null, proxyUsr,
                        proxyPassword, path);
                else
                    UpdateHelper.RunUpdater(false, false, proxySvr, proxyPort.HasValue ? (uint)Math.Abs(proxyPort.Value) : (uint?)null, proxyUsr, proxyPassword, path);
            }
        }

        private enum NextVersionReadiness
        {
            Ready,
            Requires48,
            RequiresWindows,
            UnableToDetermine
        }

        private static bool CheckReadinessForUpdate()
        {
            switch (CheckRequiresUpdate())
            {
                case NextVersionReadiness.Ready:
                    AppUtils.LogDebug("Ready for update: ready");
                    return true;

                case NextVersionReadiness.Requires48:
                    XtraMessageBox.Show(StrResources.stUpdateReadinessRequires48,
                        StrResources.stWarning);
                    return false;

                case NextVersionReadiness.RequiresWindows:
                    XtraMessageBox.Show(StrResources.stUpdateReadinessRequiresWindows,
                        StrResources.stWarning);
                    return false;

                case NextVersionReadiness.UnableToDetermine:
                    XtraMessageBox.Show(StrResources.stUpdateReadinessUnableToDetermine,
                        StrResources.stWarning);
                    return true;

                default:
                    AppUtils.LogDebug("Ready for update: not ready");
                    return false;
            }
        }

        private static NextVersionReadiness CheckRequiresUpdate()
        {
            Version netVersion = GetNETVersion();
            if (netVersion == null)
                return NextVersionReadiness.UnableToDetermine;

            // .NET framework 4.8 is the early alert. It will be pushed out to Windows desktops in Sep 2020.
            if (netVersion >= new Version(4, 8))
                return NextVersionReadiness.Ready;

            Version osVersion = GetOSVersion();
            if (osVersion == null)
                return NextVersionReadiness.UnableToDetermine;

            if (osVersion < new Version(10, 0, 14393))
                return NextVersionReadiness.RequiresWindows;

            return NextVersionReadiness.Requires48;
        }

        private static Version GetOSVersion()
        {
            try
            {
                using (ManagementObjectSearcher windowsSearcher =
                    new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                using (ManagementObjectCollection windowsResults = windowsSearcher.Get())
                {
                    ManagementObject windowsVersion = windowsResults.OfType<ManagementObject>().FirstOrDefault();
                    return windowsVersion == null
                        ? null
                        : new Version((string)windowsVersion["Version"]);
                }
            }
            catch { return null; }
        }

        private static Version GetNETVersion()
        {
            string[] descriptionWords = System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription.Split(
                new[] { ' ' },
                StringSplitOptions.RemoveEmptyEntries);
            return descriptionWords.Length < 2 ? null : new Version(descriptionWords[descriptionWords.Length - 1]);
        }

        private static bool CheckProtectionIsValid(out bool retry)
        {
            AppUtils.LogDebug("Running protection system...");

            AppUtils.SplashStatus = StrResources.stCheckActivationStatus;
            retry = false;

            // Confirm the licence.
            CosmosLicenceResult licenceResult = CosmosLicenceMgr.VerifyLicence();
            switch (licenceResult.VerificationResult)
            {
                case CosmosLicenceResult.CosmosLicenceVerifyResult.Expired:
                {
                    XtraMessageBox.Show(licenceResult.Message, StrResources.stBlastIQAppLicensing,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CosmosLicenceMgr.UsingLegacyProductKey = false;
                    CosmosLicenceMgr.DeleteLicenceFile(out bool deleted);
                    if (BDInterrogate.SelectLicencingSystem())
                    {
                        retry = true;
                        return false;
                    }

                    return false;
                }

                case CosmosLicenceResult.CosmosLicenceVerifyResult.Valid:
                case CosmosLicenceResult.CosmosLicenceVerifyResult.ExpiresSoon:
                {
                    CosmosLicenceMgr.UsingLegacyProductKey = false;
                    CheckLicenceExpiry(licenceResult.Message);
                    if (!CosmosLicenceMgr.Instance.VerifyLicenceWithServer())
                    {
                        XtraMessageBox.Show(StrResources.stYourLicRevoked, StrResources.stBlastIQAppLicensing,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        CosmosLicenceMgr.DeleteLicenceFile(out bool deleted);
                        retry = true;
                        return false;
                    }

                    AppUtils.LogInfo("Cosmos licence confirmed for " + SPFeatures.AppDisplayName
                                     + " variant=" + SPFeatures.Variant.ToString()
                                     + " addons=" + SPFeatures.CosmosFeatures);
                    return true;
                }
            }

            if (licenceResult.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.Error)
            {
                XtraMessageBox.Show(licenceResult.Message, StrResources.stBlastIQAppLicensing,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (!BDInterrogate.CheckForProductKey(true, out bool hasCosmosLicence))
            {
                if (!SPFeatures.UseBlastIQLicence)
                {
                    CosmosLicenceMgr.UsingLegacyProductKey = true;
                    if (BDProtection.Authenticate() != "" && !SPFeatures.UseBlastIQLicence)
                        new BDProtection().AutoActivateProduct("SP6ORI");

                    if (!BDInterrogate.Interrogate(false))
                        return false;

                    CosmosLicenceMgr.UsingLegacyProductKey = true;
                }
                else
                {
                    CosmosLicenceMgr.DeleteLicenceFile(out bool deleted);
                    if (!BDInterrogate.SelectLicencingSystem())
                        return false;

                    if (!CosmosLicenceMgr.UsingLegacyProductKey)
                    {
                        licenceResult = CosmosLicenceMgr.VerifyLicence();
                        if (licenceResult.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.Valid)
                            CheckLicenceExpiry(licenceResult.Message);
                    }
                }
            }
            else if (!hasCosmosLicence)
            {
                CosmosLicenceMgr.UsingLegacyProductKey = true;
            }

            return true;
        }

        private static void CheckLicenceExpiry(string resultMessage)
        {
            CosmosLicence licence = CosmosLicenceMgr.GetCurrentLicence();
            double siteDaysLeft = licence.LicenseDetails.SiteLicenseExpiryDate.Date
                .Subtract(DateTime.UtcNow.Date).TotalDays;
            double daysLeft = licence.LicenseDetails.ExpiryDate.Date
                .Subtract(DateTime.UtcNow.Date).TotalDays;

            if (daysLeft < 7d)
            {
                if (Math.Abs(siteDaysLeft - daysLeft) < 1d)
                {
                    XtraMessageBox.Show(string.Format(StrResources.stBlastIqLicenceSoonExpire, siteDaysLeft),
                        StrResources.stBlastIQAppExpiry, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    CosmosLicenceMgr.Instance.HasWarnedLicenceExpiry = true;
                    return;
                }

                int choice = MessageBoxEnh.Show(resultMessage, StrResources.stBlastIQAppExpiry, true, null,
                    MessageBoxIcon.Information,
                    new MessageBoxEnhButton[] { new MessageBoxEnhButton(StrResources.stRenew, 1, "", true, false) });
                if (choice == 1)
                    CosmosLicenceMgr.RenewLicence(null, true, out bool renewed);
            }
            else if (siteDaysLeft < 30d)
            {
                XtraMessageBox.Show(string.Format(StrResources.stBlastIqLicenceSoonExpire, siteDaysLeft),
                    StrResources.stBlastIQAppExpiry, MessageBoxButtons.OK, MessageBoxIcon.Information);
                CosmosLicenceMgr.Instance.HasWarnedLicenceExpiry = true;
            }
        }

        public static void ReportException(Exception ex)
        {
            var contextProperties = new Dictionary<string, string>
                                        {
                                            { "First name", UserProfile.FirstName },
                                            { "Last name", UserProfile.LastName },
                                            { "Email", UserProfile.Email },
                                            { "Organisation", UserProfile.Organisation }
                                        };

            try
            {
                AnalyticsService.Instance.TrackException(ex, contextProperties);
            }
            catch (Exception e)
            {
                AppUtils.LogError("Failed to send error report to Application Insights: " + e);
            }
        }
        /// <summary>
        /// Assigns a unique ID as required for AppInsights - documented as being for a phone number, but apparently since we do not supply one, it must be assigned
        /// </summary>
        internal static string GetApplicationInsightsUserId()
        {
            try
            {
                return AppUtils.UserData.asString("AcceptedCEIPUniqueId");
            }
            catch (Exception)
            {
                // No GUID=> create one.
                var guidValue = Guid.NewGuid().ToString();
                AppUtils.UserData.SetValue("AcceptedCEIPUniqueId", guidValue);
                return guidValue;
            }
        }
    }
}
