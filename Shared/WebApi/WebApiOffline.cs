using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Shared.WebApi.Base;
using Shared.WebApi.Offline;
using Shared.Setup.Config;
using AirServices.DTO;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    /// <summary>
    /// Offline data: whether it is prepared on the server, asking for it, and downloading it into
    /// the device's Offline folder. Failures give a response with Status 0.
    /// </summary>
    public class WebApiOffline : WebApiClient
    {
        private static double timeoutMillis = 60000;

        public WebApiOffline() : base(timeoutMillis, 0)
        {
        }

        public async Task<OfflineStatusResponse> Status(User user)
        {
            OfflineStatusResponse response = null;
            try
            {
                response = await Post<OfflineStatusResponse>(url + "/offline/status", new StatusRequest() { User = user });
            }
            catch (Exception)
            {
            }
            return response ?? new OfflineStatusResponse();
        }

        public async Task<Response> Request(User user, List<string> userNumbers)
        {
            Response response = null;
            try
            {
                response = await Post<Response>(url + "/offline/request", new OfflineRequest() { User = user, UserNumbers = userNumbers });
            }
            catch (Exception)
            {
            }
            return response ?? new Response();
        }

        /// <summary>
        /// Saves the downloaded tables when the server answers with Status 1; Tables is dropped
        /// from the returned response once saved.
        /// </summary>
        public async Task<OfflineDataResponse> Download(User user)
        {
            OfflineDataResponse response = null;
            try
            {
                response = await Post<OfflineDataResponse>(url + "/offline/download", new StatusRequest() { User = user });
                if (response != null && response.Status == 1 && response.Tables != null)
                {
                    OfflineData.Save(response.Tables);
                    response.Tables = null;
                }
            }
            catch (Exception)
            {
                response = null;
            }
            return response ?? new OfflineDataResponse();
        }
    }
}
