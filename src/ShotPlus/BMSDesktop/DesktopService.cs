// Stand-in SOAP client for the desktop licence web service: the licence servers are not provided; the settings point at this machine, where nothing answers.
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Galmevo.ShotPlus.BMSDesktop
{
    [WebServiceBinding(Name = "DesktopServiceSoap", Namespace = Ns)]
    public partial class DesktopService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Namespace shared by the binding and every operation; each operation's SOAP action is
        /// this namespace followed by the operation name.
        /// </summary>
        internal const string Ns = "http://tempuri.org/";

        /// <summary>
        /// The server host and port come from the application settings and are read when the client
        /// is constructed.
        /// </summary>
        public DesktopService()
        {
            // The service path is appended to the configured host and port, and the connection
            // uses plain HTTP.
            Url = "http://" + global::Galmevo.ShotPlus.Properties.Settings.Default.DesktopServer + "/BMSDesktop/DesktopService.asmx";
        }

        /// <summary>
        /// Invoke finds this attribute through the name of the calling method, so the string passed
        /// to Invoke must match the method's own name.
        /// </summary>
        [SoapDocumentMethod(Ns + "TestConnection", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string TestConnection(string machineName, string userName)
        {
            // Invoke sends the request synchronously and returns the response values in order.
            // Network and SOAP faults come back as exceptions from Invoke.
            return (string)Invoke("TestConnection", new object[] { machineName, userName })[0];
        }

        [SoapDocumentMethod(Ns + "Command", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int Command(string machineName, string email, string command, out string response)
        {
            // Element 0 of the response is the integer status and element 1 is the out text;
            // Answer unpacks both.
            return Answer(Invoke("Command", new object[] { machineName, email, command }), out response);
        }

        [SoapDocumentMethod(Ns + "CreateProductKey", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int CreateProductKey(string machineName, string email, string masterKey, string productID, out string productKey)
        {
            // The values in the array must be in the same order as the method's input parameters,
            // because Invoke sends them by position.
            return Answer(Invoke("CreateProductKey", new object[] { machineName, email, masterKey, productID }), out productKey);
        }

        [SoapDocumentMethod(Ns + "CreateMasterKey", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int CreateMasterKey(string machineName, string email, string productID, string token, out string productKey)
        {
            return Answer(Invoke("CreateMasterKey", new object[] { machineName, email, productID, token }), out productKey);
        }

        [SoapDocumentMethod(Ns + "ActivateKey", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int ActivateKey(string machineName, string email, string firstName, string lastName, string organisation, string regionCode, string productKey, string activationRequest, out string activationKey)
        {
            // Eight values are sent; the activation key comes back as the second element of the
            // response.
            return Answer(Invoke("ActivateKey", new object[] { machineName, email, firstName, lastName, organisation, regionCode, productKey, activationRequest }), out activationKey);
        }

        [SoapDocumentMethod(Ns + "ReleaseProductKey", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int ReleaseProductKey(string machineName, string email, string productKey, string installationID)
        {
            // This operation has no out value, so only the status at index 0 is read.
            return (int)Invoke("ReleaseProductKey", new object[] { machineName, email, productKey, installationID })[0];
        }

        [SoapDocumentMethod(Ns + "ValidateKeys2", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int ValidateKeys2(string machineName, string email, string[] productKeys, string[] requests, out string[] responses)
        {
            object[] results = Invoke("ValidateKeys2", new object[] { machineName, email, productKeys, requests });
            // The whole array is cast at once; if the service returns no array, responses is null.
            responses = (string[])results[1];
            return (int)results[0];
        }

        /// <summary>
        /// Shared unpacking for operations with one string out parameter. results[0] is the int
        /// status and results[1] is the text; if the response has any other shape, a cast throws.
        /// </summary>
        private static int Answer(object[] results, out string text)
        {
            text = (string)results[1];
            return (int)results[0];
        }
    }

    // The event argument types the service's delegates name; no call raises them.
    public class ServiceCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Always reports no error, not cancelled and no user state, so none of these types carries
        /// result data.
        /// </summary>
        public ServiceCompletedEventArgs()
            : base(null, false, null)
        {
        }
    }

    /// <summary>
    /// One empty subclass for each operation name; all of them share the empty state of the base
    /// class.
    /// </summary>
    public class TestConnectionCompletedEventArgs : ServiceCompletedEventArgs { }
    public class CommandCompletedEventArgs : ServiceCompletedEventArgs { }
    public class CreateProductKeyCompletedEventArgs : ServiceCompletedEventArgs { }
    public class CreateMasterKeyCompletedEventArgs : ServiceCompletedEventArgs { }
    public class ActivateKeyCompletedEventArgs : ServiceCompletedEventArgs { }
    public class ReleaseProductKeyCompletedEventArgs : ServiceCompletedEventArgs { }
    public class ValidateKeys2CompletedEventArgs : ServiceCompletedEventArgs { }
    public class DeleteMessageCompletedEventArgs : ServiceCompletedEventArgs { }
    public class DownloadFile2CompletedEventArgs : ServiceCompletedEventArgs { }
    public class GetLatestPatch2CompletedEventArgs : ServiceCompletedEventArgs { }
    public class GetMessageCompletedEventArgs : ServiceCompletedEventArgs { }
    public class GetMessageListCompletedEventArgs : ServiceCompletedEventArgs { }
    public class GetMessagesCompletedEventArgs : ServiceCompletedEventArgs { }
    public class GetPatchList2CompletedEventArgs : ServiceCompletedEventArgs { }
    public class GetRegionsCompletedEventArgs : ServiceCompletedEventArgs { }
    public class SetMessageCompletedEventArgs : ServiceCompletedEventArgs { }
    public class TestExceptionCompletedEventArgs : ServiceCompletedEventArgs { }
    public class UndeleteMessageCompletedEventArgs : ServiceCompletedEventArgs { }
    public class UpdateMessageCompletedEventArgs : ServiceCompletedEventArgs { }
    public class UpdateProfileCompletedEventArgs : ServiceCompletedEventArgs { }
}
