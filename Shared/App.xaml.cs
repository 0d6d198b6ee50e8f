/*
 * Sets up the Xamarin.Forms application. The constructor stores the brand and the optional
 * customizer in static fields so any code can reach them. It then starts App Center analytics and
 * crash reporting with the brand's keys for each platform, initializes the Honeywell scanner and
 * passes control to ApplicationEntry. On start and on resume, it asks the platform IEnvironment
 * service for the operating system theme and sets the BackgroundColor setter of the shared
 * pageStyle to match.
 */
using System;
using System.Linq;

using Shared.Converters;
using Shared.Customization;
using Shared.Scanners;
using Shared.ServiceInterfaces;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Static so any code can read it through App.Brand; each new App instance overwrites it.
        /// </summary>
        private static IBrand _brand;

        public static IBrand Brand {
            get => _brand;
        }

        private static ICustomizer _customizer;

        public static ICustomizer Customizer {
            get => _customizer;
        }

        public static double ScreenWidth = 0;
        public static double ScreenHeight = 0;

        private IFileSystem FileSystem => DependencyService.Get<IFileSystem>();

        private HoneywellScanner scanner = new HoneywellScanner();

        public App(IBrand brand, ICustomizer customizer = null)
        {
            _brand = brand;
            // customizer defaults to null, so App.Customizer is null when the platform passes
            // none.
            _customizer = customizer;

            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            InitializeComponent();

            var android = brand.AppCenterKeyAndroid;
            var ios = brand.AppCenterKeyIOS;
            // Both platform keys go into one App Center connection string.
            Microsoft.AppCenter.AppCenter.Start($"android={android};ios={ios};",
                  typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

            scanner.Initialize();

            // Runs last, after the brand, analytics and scanner are set up, so the entry code can
            // rely on them.
            var entry = new ApplicationEntry();
            entry.Start(this);
        }

        protected override async void OnStart()
        {
            // Handle when your app starts
            var environment = DependencyService.Get<IEnvironment>();
            var theme = await environment.GetOperatingSystemTheme();
            this.setTheme(theme);
        }

        protected override void OnSleep()
        {
        }

        protected override async void OnResume()
        {
            // Handle when your app resumes
            var environment = DependencyService.Get<IEnvironment>();
            var theme = await environment.GetOperatingSystemTheme();
            this.setTheme(theme);
        }

        private void setTheme(Theme theme)
        {
            var pageStyle = Resources["pageStyle"] as Style;
            // Edits the setter inside the shared style rather than replacing the style.
            var pageBackgroundColor = pageStyle.Setters.FirstOrDefault(x => x.Property.PropertyName == "BackgroundColor");

            // Only Theme.Light gives white; every other theme value falls through to black.
            switch (theme) {
                case Theme.Light:
                    pageBackgroundColor.Value = Color.White;
                    break;
                default:
                    pageBackgroundColor.Value = Color.Black;
                    break;
            }
        }
    }
}
