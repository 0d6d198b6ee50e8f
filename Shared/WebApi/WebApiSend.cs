using System;
using System.Threading.Tasks;

using Shared.WebApi.Base;
using Shared.Setup.Config;
using AirServices.DTO;
using AirServices.DTO.Requests;

namespace Shared.WebApi
{
    /// <summary>
    /// Sends one record the device keeps to the server: kind "order", "item", "ar", "payment" or
    /// "favorite". True only when the server answers Status 1, so a failed send stays queued.
    /// </summary>
    public class WebApiSend : WebApiClient
    {
        private static double timeoutMillis = 20000;

        public WebApiSend() : base(timeoutMillis, 0)
        {
        }

        public async Task<bool> Send<T>(User user, string kind, T record)
        {
            try
            {
                Response response = await Post<Response>(url + "/send/" + kind, new SendRequest<T>() { User = user, Record = record });
                return response != null && response.Status == 1;
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
