using System.Collections.Generic;
using Shared.WebApi.Offline.Assets;

namespace AirServices.DTO.Responses
{
    /// <summary>
    /// The files the device keeps (logos, sounds, documents), grouped in sets.
    /// </summary>
    public class AssetResponse : Response
    {
        public List<OfflineAssetSet> Sets { get; set; }
    }
}
