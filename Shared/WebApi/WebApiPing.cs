using System;
using System.Threading.Tasks;

using Shared.Setup;
using Shared.WebApi.Base;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    /// <summary>
    /// Asks the server whether this device is disabled. Without an answer the device's own
    /// IsDisabled flag is reported, marked LocallySet.
    /// </summary>
    public class WebApiPing : WebApiClient
    {
        private static double timeoutMillis = 5000;
        private Settings settings;

        public WebApiPing(Settings settings) : base(timeoutMillis, 0)
        {
            this.settings = settings;
        }

        public async Task<StatusResponse> Disabled(User user)
        {
            StatusResponse response = null;
            try
            {
                response = await Post<StatusResponse>(url + "/ping/disabled", new StatusRequest() { User = user });
            }
            catch (Exception)
            {
            }
            if (response == null || response.Status != 1)
                response = new StatusResponse() { Disabled = settings.IsDisabled, LocallySet = true };
            return response;
        }
    }
}
