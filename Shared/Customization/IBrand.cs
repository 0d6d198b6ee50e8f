using Xamarin.Forms;

namespace Shared.Customization
{
    /// <summary>
    /// One customer's brand of the app: names, logos, keys, the server and its colours.
    /// </summary>
    public interface IBrand
    {
        string ClientName { get; }

        string CustomSplashText { get; }

        string SupplierCode { get; }

        string AppCenterKeyAndroid { get; }

        string AppCenterKeyIOS { get; }

        bool HasTapToStartText { get; }

        string TapHereToStartText { get; }

        /// <summary>
        /// The supplier's server; empty means the SERVICE_URL environment variable.
        /// </summary>
        string ServiceURL { get; }

        /// <summary>
        /// The configuration's colours replace the brand's.
        /// </summary>
        bool UseProcedureBackgroundColors { get; }

        /// <summary>
        /// The configuration's logo replaces the brand's.
        /// </summary>
        bool UseProcedureLogo { get; }

        /// <summary>
        /// Writes the brand's name and colours into the app's resources.
        /// </summary>
        void ApplyResources();

        ImageSource GetLogo();

        ImageSource GetTapToStartLogo();
    }
}
