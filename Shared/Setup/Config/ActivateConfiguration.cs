using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Converters;
using Shared.ServiceInterfaces;
using Shared.Setup.Config.Properties;
using Xamarin.Forms;

namespace Shared.Setup.Config
{
    /// <summary>
    /// The supplier's configuration received at activation: named parameters, assets and values
    /// for the user. Keys are matched without regard to case.
    /// </summary>
    public class ActivateConfiguration
    {
        public List<Info> Parameters { get; set; } = new List<Info>();

        public List<Asset> Assets { get; set; } = new List<Asset>();

        public List<Info> UserInfo { get; set; } = new List<Info>();

        Info parameter(string key)
        {
            return Parameters.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        Asset asset(string key)
        {
            return Assets.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public bool HasParameter(string key)
        {
            return parameter(key) != null;
        }

        public string GetString(string key)
        {
            return parameter(key)?.Value ?? "";
        }

        public int GetInt32(string key)
        {
            return Change.ToInt32(GetString(key));
        }

        public bool GetBool(string key)
        {
            var row = new Dictionary<string, object>() { { key, GetString(key) } };
            return Change.ToBool(row, key);
        }

        public bool HasAsset(string key)
        {
            return asset(key) != null;
        }

        /// <summary>
        /// Where the asset's file is kept in the files folder.
        /// </summary>
        public string GetAssetPath(string key)
        {
            return DependencyService.Get<IFileSystem>().Path + "/" + asset(key).FileName;
        }
    }
}
