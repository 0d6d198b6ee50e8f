using System.Threading.Tasks;

using Shared.WebApi.Base;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    /// <summary>
    /// The published version of the app; a failure to reach the server throws.
    /// </summary>
    public class WebApiVersion : WebApiClient
    {
        private static double timeoutMillis = 5000;

        public WebApiVersion() : base(timeoutMillis, 0)
        {
        }

        public async Task<VersionResponse> Published(User user)
        {
            var response = await Post<VersionResponse>(url + "/version/get", new StatusRequest() { User = user });
            return response ?? new VersionResponse();
        }
    }
}
