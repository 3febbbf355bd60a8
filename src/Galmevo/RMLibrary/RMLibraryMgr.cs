using System.Globalization;
using Adapa.WinForms;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// The resource library: products and their region.
    /// </summary>
    public class RMLibraryMgr
    {
        public const string PREF_NODENAME = "RMLibrary";

        public static RMLibraryMgr Instance { get; } = new RMLibraryMgr();

        /// <summary>
        /// Opens the region's product library.
        /// </summary>
        public static void Initialize()
        {
            Instance.DatabaseInterface = new RMXMLInterface(Instance.ResourceRegion);
            Instance.DatabaseInterface.RefreshCache();
        }

        /// <summary>
        /// The region (two-letter country code) whose resources the library holds.
        /// </summary>
        public string ResourceRegion
        {
            get { return AppUtils.UserData == null ? "AU" : AppUtils.UserData.asString("Resources/Region", "AU"); }
        }

        /// <summary>
        /// The product library being used (set when the main window opens).
        /// </summary>
        public RMXMLInterface DatabaseInterface { get; set; }

        /// <summary>
        /// The product library being used; the region's library is opened when none is set.
        /// </summary>
        public static RMXMLInterface GetDataInterface()
        {
            return Instance.DatabaseInterface ?? (Instance.DatabaseInterface = new RMXMLInterface(Instance.ResourceRegion));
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
