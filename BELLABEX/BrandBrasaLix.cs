/*
 * Supplies the BrasaLix client's brand settings through IBrand: fixed identity strings, feature
 * flags and image sources, plus colors and the client name written into the running application's
 * shared resources. ApplyResources reads Application.Current, so it can only run once a
 * Xamarin.Forms Application exists.
 */
using Shared;
using Shared.Customization;
using Xamarin.Forms;

namespace BELLABEX
{
    public class BrandBrasaLix : IBrand
    {
        public string ClientName { get { return "BRASALIX"; } }
        public string CustomSplashText { get { return ""; } }
        public string SupplierCode { get { return "sco3"; } }

        public string AppCenterKeyAndroid { get { return "YOUR-APPCENTER-ANDROID-APP-SECRET"; } }
        public string AppCenterKeyIOS { get { return "YOUR-APPCENTER-IOS-APP-SECRET"; } }

        public string AppCenterKeyUWP { get { return ""; } }

        public bool HasTapToStartText { get { return true; } }
        public string TapHereToStartText { get { return "TAP HERE TO START"; } }

        public bool AllowIOSPrinting => false;
        public string DefaultHelpURL { get { return ""; } }
        public string ServiceURL { get { return ""; } }
        public bool UseProcedureBackgroundColors { get { return true; } }
        public bool UseProcedureLogo { get { return true; } }

        public void ApplyResources()
        {
            // Each assignment writes to Application.Current.Resources by key, replacing any
            // earlier value stored under that key.
            Application.Current.Resources["clientName"] = ClientName;
            Application.Current.Resources["colorBackgroundLight"] = Color.FromHex("F58634");
            Application.Current.Resources["colorBackgroundDark"] = Color.FromHex("415a68");
            Application.Current.Resources["fontLight"] = Color.FromHex("ffffff");
            Application.Current.Resources["fontDark"] = Color.FromHex("000000");
        }

        public ImageSource GetLogo()
        {
            // Loads an embedded resource by its manifest name, which must match the assembly's
            // resource path exactly.
            return ImageSource.FromResource("BELLABEX.Resources.Images.logo.png");
        }

        public ImageSource GetTapToStartLogo()
        {
            // Gives callers no tap-to-start image.
            return null;
        }
    }
}
