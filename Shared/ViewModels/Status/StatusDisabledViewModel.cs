/*
 * Polls every two seconds until the service reports that the user is no longer disabled. It then
 * clears the disabled flag, saves the settings and restarts at the splash view. The loop is
 * started from the constructor without being awaited.
 */
using Shared.Background.Factories;
using Shared.Setup;
using Shared.ViewModels.Base;
using Shared.Views.Startup;
using Shared.WebApi;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Shared.ViewModels.Status
{
    public class StatusDisabledViewModel : BaseViewModel
    {
        public StatusDisabledViewModel(INavigation navigation) : base(navigation)
        {
            this.navigation = navigation;

            checkDisabledStatus();
        }

        private async void checkDisabledStatus()
        {
            while (true)
            {
                await Task.Delay(2000);

                if (!string.IsNullOrEmpty(settings.User.SupplierCode))
                {
                    var api = new WebApiPing(settings);

                    var response = await api.Disabled(settings.User);

                    // No call is made while the supplier code is empty. A response marked
                    // LocallySet never ends the loop, whatever its Disabled value.
                    if (!response.LocallySet)
                    {
                        if (!response.Disabled)
                        {
                            break;
                        }
                    }
                }
            }

            Settings.Instance.IsDisabled = false;
            Settings.Instance.Save();

            Application.Current.MainPage = new StartupSplashView();
        }
    }
}
