namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// Downloads a URL into a file.
    /// </summary>
    public interface IDownloader
    {
        void Download(string url, string file);
    }
}
