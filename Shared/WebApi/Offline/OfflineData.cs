using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.ServiceInterfaces;
using Xamarin.Forms;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// Rows of named tables, as the offline procedures read them.
    /// </summary>
    public interface IOfflineTables
    {
        List<Dictionary<string, object>> Get(string table);
    }

    /// <summary>
    /// The offline data kept on the device: one JSON array of rows per table in the Offline
    /// folder. A table never downloaded reads as empty.
    /// </summary>
    public class OfflineData : IOfflineTables
    {
        private static IFileSystem fileSystem
        {
            get { return DependencyService.Get<IFileSystem>(); }
        }

        public static string Folder
        {
            get { return fileSystem.Path + "/Offline"; }
        }

        public List<Dictionary<string, object>> Get(string table)
        {
            string path = Folder + "/" + table + ".json";
            if (!fileSystem.FileExists(path))
                return new List<Dictionary<string, object>>();
            return JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(fileSystem.ReadAllText(path)) ?? new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// Writes downloaded tables, replacing those of the same name.
        /// </summary>
        public static void Save(Dictionary<string, List<Dictionary<string, object>>> tables)
        {
            fileSystem.CreateFolder(Folder);
            foreach (var table in tables)
                fileSystem.WriteAllText(Folder + "/" + table.Key + ".json", JsonConvert.SerializeObject(table.Value));
        }
    }
}
