// Stand-in SOAP client for the authentication web service: the licence servers are not provided; the settings point at this machine, where nothing answers.
using System.Web.Services;
using System.Web.Services.Protocols;
using Galmevo.ShotPlus.BMSDesktop;

namespace Galmevo.ShotPlus.BMSAuthenticate
{
    [WebServiceBinding(Name = "AuthServiceSoap", Namespace = DesktopService.Ns)]
    public partial class AuthService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Each client reads the AuthServer application setting once, when it is constructed. A
        /// changed setting therefore reaches only clients made afterwards.
        /// </summary>
        public AuthService()
        {
            // The setting supplies only the host and port. The scheme and the path to the service
            // are fixed here.
            Url = "http://" + global::Galmevo.ShotPlus.Properties.Settings.Default.AuthServer + "/BMSAuthenticate/AuthService.asmx";
        }

        /// <summary>
        /// The SOAP action is the service namespace followed by the method name, and the request
        /// and response elements are both written in that namespace.
        /// </summary>
        [SoapDocumentMethod(DesktopService.Ns + "CreatePassKey", RequestNamespace = DesktopService.Ns, ResponseNamespace = DesktopService.Ns)]
        public string CreatePassKey(string machineName, string email)
        {
            // Invoke sends the machine name and email, in this order, as the request parts. It
            // returns the response values, and the first of these is the method's result. A SOAP
            // fault or a failed connection raises an exception instead of returning a value.
            return (string)Invoke("CreatePassKey", new object[] { machineName, email })[0];
        }
    }

    public class CreatePassKeyCompletedEventArgs : ServiceCompletedEventArgs { }
    public class CommandCompletedEventArgs : ServiceCompletedEventArgs { }
    public class TestConnectionCompletedEventArgs : ServiceCompletedEventArgs { }
    public class TestExceptionCompletedEventArgs : ServiceCompletedEventArgs { }
}
