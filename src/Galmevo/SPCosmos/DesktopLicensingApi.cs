/*
 * Wraps the desktop licensing service as four installation calls. Each public method passes a verb
 * and route to SendAsync, which joins them into one request line and forwards it with the base
 * path and access token from the shared Configuration. A refused licence becomes an ApiException
 * holding the service's status code.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galmevo.SPCosmos.Client
{
    public class Configuration
    {
        public string BasePath { get; set; }
        public string AccessToken { get; set; }
    }

    public class ApiException : Exception
    {
        public ApiException(int errorCode, string message, Exception inner = null) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}

namespace Galmevo.SPCosmos.Api
{
    using Galmevo.SPCosmos.Client;
    using global::Cosmos.Licensing;

    /// <summary>
    /// Client of the BlastIQ desktop licensing service.
    /// </summary>
    public class DesktopLicensingApi
    {
        public DesktopLicensingApi(string basePath)
        {
            // Trailing slashes are trimmed because every route starts with '/', so "host/api//" is
            // stored as "host/api". A null basePath throws here. AccessToken stays null until a
            // caller sets it on Configuration.
            Configuration = new Configuration { BasePath = basePath.TrimEnd('/') };
        }

        public Configuration Configuration { get; }

        private async Task<string> SendAsync(HttpMethod method, string path, string body = null)
        {
            try
            {
                // The verb and route travel as one string such as "GET
                // /sites/1/licenses/2/desktop-installations/3". ConfigureAwait(false) lets the
                // continuation run off the caller's synchronization context.
                return await DesktopLicensingService.SendAsync(Configuration.BasePath, Configuration.AccessToken, method + " " + path).ConfigureAwait(false);
            }
            catch (LicenceRefusedException e)
            {
                // The refusal is kept as InnerException, and the path is added to the message so
                // the failing call can be identified.
                throw new ApiException(e.StatusCode, "Error calling " + path + ": " + e.Message, e);
            }
        }

        /// <summary>
        /// Asks for a licence for this desktop installation; the answer is the licence file's text.
        /// </summary>
        public Task<string> CreateDesktopInstallationAsync(string machineName)
        {
            // Double quotes are removed from the machine name, not escaped, before it is placed
            // inside the JSON string.
            return SendAsync(HttpMethod.Post, "/desktop-installations", "{\"machineName\":\"" + machineName.Replace("\"", "") + "\"}");
        }

        public Task<string> RenewDesktopInstallationAsync(string siteId, string licenseId, string desktopInstallationId)
        {
            return SendAsync(HttpMethod.Post, $"/sites/{siteId}/licenses/{licenseId}/desktop-installations/{desktopInstallationId}/renew");
        }

        public Task<string> GetDesktopInstallationAsync(string siteId, string licenseId, string desktopInstallationId)
        {
            return SendAsync(HttpMethod.Get, $"/sites/{siteId}/licenses/{licenseId}/desktop-installations/{desktopInstallationId}");
        }

        public Task<string> DeleteDesktopInstallationAsync(string siteId, string licenseId, string desktopInstallationId)
        {
            return SendAsync(HttpMethod.Delete, $"/sites/{siteId}/licenses/{licenseId}/desktop-installations/{desktopInstallationId}");
        }
    }
}
