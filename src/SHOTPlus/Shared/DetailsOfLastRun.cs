// The program variant (licence type) and version of the previous run, kept in the user's preferences.
using System;
using Adapa.WinForms;

namespace SHOTPlus.Shared
{
    public class DetailsOfLastRun
    {
        public string LicenseType { get; private set; }
        public Version Version { get; private set; }

        // Null on the first run.
        public static DetailsOfLastRun Get()
        {
            Version version;
            return Version.TryParse(AppUtils.UserData.asString("LastRun/Version", ""), out version)
                ? new DetailsOfLastRun { LicenseType = AppUtils.UserData.asString("LastRun/LicenseType", ""), Version = version }
                : null;
        }

        public static void Set(string licenseType, Version version)
        {
            AppUtils.UserData.SetValue("LastRun/LicenseType", licenseType);
            AppUtils.UserData.SetValue("LastRun/Version", version);
        }
    }
}
