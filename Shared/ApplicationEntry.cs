using Xamarin.Forms;
using Shared.Setup;
using Shared.Views.Startup;
using Shared.Views.Status;

namespace Shared
{
    /// <summary>
    /// Sets the first page of a newly constructed App: the splash, which migrates, brands and then
    /// opens home or activation; a device the server has disabled opens on the disabled screen.
    /// </summary>
    public class ApplicationEntry
    {
        public void Start(Application app)
        {
            var settings = Settings.Instance;

            if (settings != null && settings.IsDisabled)
            {
                ViewModels.Startup.SplashViewModel.InitResources(settings);
                app.MainPage = new StatusDisabledView();
                return;
            }

            app.MainPage = new NavigationPage(new StartupSplashView());
        }
    }
}
