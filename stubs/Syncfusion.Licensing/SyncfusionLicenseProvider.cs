// Stand-in for Syncfusion.Licensing: keeps the key the app registers. It checks no key and takes none
// as valid, so IsLicenseValid stays false: no valid licence is registered.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static string RegisteredKey { get; private set; }

        public static bool IsLicenseValid => false;

        public static void RegisterLicense(string licenseKey)
        {
            RegisteredKey = licenseKey;
        }
    }
}
