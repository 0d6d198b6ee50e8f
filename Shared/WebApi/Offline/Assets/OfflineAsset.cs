namespace Shared.WebApi.Offline.Assets
{
    /// <summary>
    /// One asset file: its name in the app's files folder, its size in bytes and the address it
    /// is downloaded from.
    /// </summary>
    public class OfflineAsset
    {
        public string FileName { get; set; }

        public long Size { get; set; }

        public string Url { get; set; }
    }
}
