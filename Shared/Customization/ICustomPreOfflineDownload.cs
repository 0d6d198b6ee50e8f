using System.Threading.Tasks;

namespace Shared.Customization
{
    /// <summary>
    /// A brand's step before offline data is downloaded; false stops the download.
    /// </summary>
    public interface ICustomPreOfflineDownload
    {
        Task<bool> Perform();
    }
}
