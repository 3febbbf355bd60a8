/*
 * Exposes four application settings, read once through a lazily built single instance. Each static
 * property goes through Instance, which returns the field held by the nested class; that field is
 * set in the nested static constructor, so the private constructor runs once, on the first use of
 * any property. Values are looked up by name in Settings.Default, and a missing or empty value
 * falls back to a default.
 */
using Galmevo.ShotPlus.Properties;

namespace Galmevo.Utils
{
    public class AppConfig
    {
        private string _AuthorizationServer2;
        private string _AuthorizationServer;
        private string _UpdateServer;
        private int _WebServiceTimeout;

        public static string AuthorizationServer
        {
            get { return Instance._AuthorizationServer; }
        }

        public static string AuthorizationServer2
        {
            get { return Instance._AuthorizationServer2; }
        }
        
        public static string UpdateServer
        {
            get { return Instance._UpdateServer; }
        }

        public static int WebServiceTimeout
        {
            get { return Instance._WebServiceTimeout; }
        }

        public static AppConfig Instance
        {
            get { return Nested.AppConfig; }
        }

        private AppConfig()
        {
            _AuthorizationServer = GetConfigString("AuthServer", "");
            _AuthorizationServer2 = GetConfigString("AuthServer2", "");
            _UpdateServer = GetConfigString("UpdateServer", "");
            // Falls back to 30000 when "Timeout" is missing, empty or not an integer, so "abc"
            // gives 30000 and "5000" gives 5000.
            _WebServiceTimeout = GetConfigInt("Timeout", 30000);
        }


        static string GetConfigString(string name, string defaultValue)
        {
            string returnValue = Settings.Default[name] as string;
            if (string.IsNullOrEmpty(returnValue))
            {
                return defaultValue;
            }
            return returnValue;
        }


        static int GetConfigInt(string name, int defaultValue)
        {
            // The `as string` cast makes a setting that is not a string count as null, so such a
            // setting also yields the default.
            string value = Settings.Default[name] as string;

            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            if (int.TryParse(value, out int result))
            {
                return result;
            }
            return defaultValue;
        }


        /// <summary>
        /// The static constructor here delays building AppConfig until Nested is first touched,
        /// which happens only through Instance.
        /// </summary>
        class Nested
        {
            internal static readonly AppConfig AppConfig;

            static Nested()
            {
                AppConfig = new AppConfig();
            }
        }
    }
}
