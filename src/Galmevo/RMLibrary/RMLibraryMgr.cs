using System.Globalization;
using Adapa.WinForms;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// The resource library: products and their region.
    /// </summary>
    public class RMLibraryMgr
    {
        public static RMLibraryMgr Instance { get; } = new RMLibraryMgr();

        /// <summary>
        /// The region (two-letter country code) whose resources the library holds.
        /// </summary>
        public string ResourceRegion
        {
            get { return AppUtils.UserData == null ? "AU" : AppUtils.UserData.asString("Resources/Region", "AU"); }
        }

        public static string TranslateRegion(string region)
        {
            try
            {
                return new RegionInfo(region).EnglishName;
            }
            catch (System.ArgumentException)
            {
                return region;
            }
        }
    }
}
