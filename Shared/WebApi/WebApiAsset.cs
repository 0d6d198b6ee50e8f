using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Shared.WebApi.Base;
using Shared.WebApi.Offline.Assets;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    /// <summary>
    /// The asset files to keep on the device; each asset names the address it downloads from.
    /// </summary>
    public class WebApiAsset : WebApiClient
    {
        private static double timeoutMillis = 10000;

        public WebApiAsset() : base(timeoutMillis, 0)
        {
        }

        /// <summary>
        /// Sets is never null, empty after a failure.
        /// </summary>
        public async Task<AssetResponse> Sets(User user)
        {
            AssetResponse response = null;
            try
            {
                response = await Post<AssetResponse>(url + "/assets/sets", new StatusRequest() { User = user });
            }
            catch (Exception)
            {
            }
            if (response == null)
                response = new AssetResponse();
            if (response.Sets == null)
                response.Sets = new List<OfflineAssetSet>();
            return response;
        }
    }
}
