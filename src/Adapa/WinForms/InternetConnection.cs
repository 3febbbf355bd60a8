/*
 * Keeps the internet and proxy settings in the Internet node of the user preference store and
 * applies them to web service clients. Before the store is read, every getter returns its default:
 * internet use on, a 30-second timeout, and the system proxy without login. SetConnection builds
 * the client's URL from server and location, sets the timeout and calls SetProxy, which turns the
 * stored proxy type into the client's Proxy. CheckServiceException tells connection and service
 * failures apart from other errors, so callers can show a connection message.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Web.Services.Protocols;

namespace Adapa.WinForms
{
    /// <summary>
    /// In SetProxy, None removes the proxy, Default and Custom both use ProxyHost and ProxyPort,
    /// and System leaves the client's proxy as it was.
    /// </summary>
    public enum ProxyCredentialType { System, Default, Custom, None }

    /// <summary>
    /// The proxy login: None sends no credentials, Default sends the current user's, and Custom
    /// sends ProxyUser and ProxyPassword.
    /// </summary>
    public enum ProxyCredentialType2 { None, Default, Custom }

    // The proxy that web service calls go through, as the user set it in the settings.
    public class ProxyCredentials
    {
        /// <summary>
        /// These defaults match the ones the ProxyCredentials getter falls back to.
        /// </summary>
        public ProxyCredentialType ProxyAccessType { get; set; } = ProxyCredentialType.System;
        public ProxyCredentialType2 ProxyAccessType2 { get; set; } = ProxyCredentialType2.None;
        public string ProxyHost { get; set; } = "";
        public int ProxyPort { get; set; } = 8080;
        public string ProxyUser { get; set; } = "";
        public string ProxyPassword { get; set; } = "";

        public override string ToString()
        {
            // The password is left out of this text.
            return string.Format("{0} {1}:{2} {3} {4}", ProxyAccessType, ProxyHost, ProxyPort, ProxyAccessType2, ProxyUser);
        }
    }

    // Whether the program may use the internet, and how it reaches its web services.
    public class InternetConnection
    {
        private static readonly InternetConnection _Instance = new InternetConnection();

        public static InternetConnection Instance { get { return _Instance; } }

        /// <summary>
        /// Looked up on each access, so it follows a store that ReadPreferences replaced.
        /// </summary>
        private PreferenceStore Prefs { get { return AppUtils.UserData.NavigatePath("Internet"); } }

        public bool UseInternet
        {
            get { return AppUtils.UserData == null || Prefs.asBool("UseInternet", true); }
            set { Prefs.SetValue("UseInternet", value); }
        }

        /// <summary>
        /// No setter: the value comes only from a stored Timeout in milliseconds, with 30000 as the
        /// default.
        /// </summary>
        public int TimeoutMilliSecs
        {
            get { return AppUtils.UserData == null ? 30000 : Prefs.asInteger("Timeout", 30000); }
        }

        public ProxyCredentials ProxyCredentials
        {
            get
            {
                // A new object on every call; changing it stores nothing until it is assigned
                // back.
                var credentials = new ProxyCredentials();
                if (AppUtils.UserData != null)
                {
                    PreferenceStore prefs = Prefs;
                    // The stored type names must match the enum names exactly; other text makes
                    // Enum.Parse throw.
                    credentials.ProxyAccessType = (ProxyCredentialType)Enum.Parse(typeof(ProxyCredentialType), prefs.asString("ProxyAccessType", "System"));
                    credentials.ProxyAccessType2 = (ProxyCredentialType2)Enum.Parse(typeof(ProxyCredentialType2), prefs.asString("ProxyAccessType2", "None"));
                    credentials.ProxyHost = prefs.asString("ProxyHost", "");
                    credentials.ProxyPort = prefs.asInteger("ProxyPort", 8080);
                    credentials.ProxyUser = prefs.asString("ProxyUser", "");
                    credentials.ProxyPassword = prefs.asString("ProxyPassword", "");
                }
                return credentials;
            }
            set
            {
                // Needs the user store to have been read.
                PreferenceStore prefs = Prefs;
                prefs.SetValue("ProxyAccessType", value.ProxyAccessType);
                prefs.SetValue("ProxyAccessType2", value.ProxyAccessType2);
                prefs.SetValue("ProxyHost", value.ProxyHost);
                prefs.SetValue("ProxyPort", value.ProxyPort);
                prefs.SetValue("ProxyUser", value.ProxyUser);
                prefs.SetValue("ProxyPassword", value.ProxyPassword);
            }
        }

        // Gives a web service client the proxy of the settings.
        public static void SetProxy(HttpWebClientProtocol service)
        {
            ProxyCredentials credentials = Instance.ProxyCredentials;
            // ProxyCredentialType.System has no case here, so the client keeps the proxy it
            // already has.
            switch (credentials.ProxyAccessType)
            {
                case ProxyCredentialType.None:
                    service.Proxy = null;
                    break;
                case ProxyCredentialType.Default:
                case ProxyCredentialType.Custom:
                    var proxy = new WebProxy(credentials.ProxyHost, credentials.ProxyPort);
                    if (credentials.ProxyAccessType2 == ProxyCredentialType2.Custom)
                    {
                        proxy.Credentials = new NetworkCredential(credentials.ProxyUser, credentials.ProxyPassword);
                    }
                    else if (credentials.ProxyAccessType2 == ProxyCredentialType2.Default)
                    {
                        proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                    service.Proxy = proxy;
                    break;
            }
        }

        // Points a web service client at location on server, with the proxy and timeout of the settings.
        public static void SetConnection(HttpWebClientProtocol service, string server, string location, bool useHttps)
        {
            // The URL is the scheme, the server, a slash and the location. Nothing is trimmed, so
            // a location that starts with a slash gives a double slash; server may carry a port.
            service.Url = (useHttps ? "https://" : "http://") + server + "/" + location;
            service.Timeout = Instance.TimeoutMilliSecs;
            SetProxy(service);
        }

        // True, with a message for the user, where the exception says that the service could not be reached or answered with a fault.
        public static bool CheckServiceException(Exception exception, out string message)
        {
            // The exception and its inner exceptions are searched from the outside in, and the
            // first match gives the message. An InvalidOperationException counts only when its
            // direct inner exception is a WebException, and then its own message is used.
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (e is WebException || e is SocketException || e is SoapException || e is InvalidOperationException && e.InnerException is WebException)
                {
                    message = "Unable to connect to the server: " + e.Message;
                    return true;
                }
            }
            // With no match, the outer exception's message is returned together with false.
            message = exception.Message;
            return false;
        }
    }
}
