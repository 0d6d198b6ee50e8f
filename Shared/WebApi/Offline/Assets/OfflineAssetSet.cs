using System.Collections.Generic;
using System.Linq;

namespace Shared.WebApi.Offline.Assets
{
    /// <summary>
    /// A named group of asset files downloaded together.
    /// </summary>
    public class OfflineAssetSet
    {
        public string ID { get; set; }

        public string Description { get; set; }

        public List<OfflineAsset> Assets { get; set; } = new List<OfflineAsset>();

        public long FileSize
        {
            get { return Assets.Sum(x => x.Size); }
        }
    }
}
