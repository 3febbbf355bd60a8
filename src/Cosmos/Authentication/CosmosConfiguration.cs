// The BlastIQ environment (Cosmos/Environment in the preferences) and the address of its services.
using System;
using Adapa.WinForms;

namespace Cosmos.Authentication
{
    public enum CosmosEnvironment { Development, Local, Test, Production }

    public static class CosmosConfiguration
    {
        public static CosmosEnvironment Environment
        {
            get { return AppUtils.UserData == null ? CosmosEnvironment.Production : (CosmosEnvironment)AppUtils.UserData.asEnum("Cosmos/Environment", typeof(CosmosEnvironment), CosmosEnvironment.Production); }
        }

        // The session of the previous environment ends.
        public static void ChangeEnvironmentSetting(CosmosEnvironment environment)
        {
            AppUtils.UserData.SetValue("Cosmos/Environment", environment);
            CosmosAuthenticator.Instance.LogOff();
        }

        // The server of the environment: Cosmos/<environment>Server in the preferences, else the CosmosServer setting.
        public static Uri DesktopLicensingApiUri()
        {
            string server = Galmevo.ShotPlus.Properties.Settings.Default.CosmosServer;
            return new Uri(AppUtils.UserData == null ? server : AppUtils.UserData.asString("Cosmos/" + Environment + "Server", server));
        }
    }
}
