// The name of the test or development build that runs, for the window caption.
using Adapa.WinForms;

namespace Adapa.Utils
{
    public static class CommonUtils
    {
        // The test configuration of this build (Alpha, Beta, ...), or "" for a release to users.
        public static string GetDevelopmentEnvironmentName()
        {
            switch (AppUtils.AppTestConfiguration)
            {
                case AppUtils.TestConfiguration.None:
                case AppUtils.TestConfiguration.Official:
                case AppUtils.TestConfiguration.Production:
                    return "";
                default:
                    return AppUtils.AppTestConfiguration.ToString();
            }
        }
    }
}
