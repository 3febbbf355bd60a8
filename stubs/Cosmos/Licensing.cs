// Stand-in for the BlastIQ cloud licence service: it is not provided, so every licence call is refused.
using System.Threading.Tasks;

namespace Cosmos.Licensing
{
    public class LicenceRefusedException : System.Exception
    {
        public LicenceRefusedException(string operation) : base("The licence service refused " + operation + ".")
        {
        }

        public int StatusCode { get { return 403; } }
    }

    public static class DesktopLicensingService
    {
        /// <summary>
        /// Every request (issue, renew, check, release a desktop licence) is refused.
        /// </summary>
        public static Task<string> SendAsync(string baseUri, string accessToken, string operation)
        {
            return Task.FromException<string>(new LicenceRefusedException(operation));
        }
    }
}
