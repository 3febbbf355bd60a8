// The printing preferences and their defaults (PrintPlanLandscape: plans print in landscape).
using Adapa.WinForms;

namespace Galmevo.SPCommon.Reporting
{
    public static class PrintOptions
    {
        public static void Initialize()
        {
            AppUtils.UserData.SetDefault("PrintPlanLandscape", "true");
        }
    }
}
