using Shared.Ordering.Headers;
using Shared.Setup;
using Xamarin.Forms;

namespace Shared.Customization
{
    /// <summary>
    /// A brand's changes to the app's behaviour; a colour with no alpha keeps the app's own.
    /// </summary>
    public interface ICustomizer
    {
        Color HeaderBackColor { get; }

        Color HeaderFontColor { get; }

        Color HeaderForeColor { get; }

        string OfflineText { get; }

        ViewCell GetItemViewCell();

        /// <summary>
        /// A creator that takes over making the header, or null for the app's own.
        /// </summary>
        ICustomCreator GetCreator(INavigation navigation, Settings settings, Order order);

        ICustomPreOfflineDownload GetPreOfflineDownload();
    }
}
