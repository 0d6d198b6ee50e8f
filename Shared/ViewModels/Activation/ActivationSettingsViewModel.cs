/*
 * Shows the current user's stored properties, followed by the device and install identifiers, on a
 * read-only setup page. After the user confirms, it starts activation again from the supplier code
 * page.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Extensions;
using Shared.Setup;
using Shared.Setup.Config;
using Shared.ViewModels.Base;
using Shared.Controls.Pages;
using Shared.ViewModels.Activation;
using Shared.Legacy.Objects;
using Shared.Views.Activation;
using Shared.Views.Categories;

namespace Shared.ViewModels.Activation
{
    public class ActivationSettingsViewModel : BaseViewModel
    {
        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "CURRENT SETUP";
            }
        }

        public TapCommand ReactivateCommand { get; set; }

        public ObservableCollection<UserProperty> Settings { get; set; } = new ObservableCollection<UserProperty>();

        public ActivationSettingsViewModel(INavigation navigation) : base(navigation)
        {
            // The list is filled once, here: stored properties come first, and DeviceId and
            // InstallId are appended as extra entries so they show last. Later changes to
            // settings.User do not reach this collection.
            Settings.AddRange(settings.User.Properties);
            var deviceId = new UserProperty();
            deviceId.Key = "DeviceId";
            deviceId.Value = settings.User.DeviceId;
            Settings.Add(deviceId);
            var installId = new UserProperty();
            installId.Key = "InstallId";
            installId.Value = settings.User.InstallId;
            Settings.Add(installId);
            ReactivateCommand = new TapCommand(reactivateMethod, 1000);
        }

        private async void reactivateMethod()
        {
            var displayAlert = await DisplayAlert("Proceed?", "Reactivating will result in your local data being reset.  Are you sure you want to proceed?", "Yes", "No");
            // The page is pushed only when the user taps "Yes". No local data is reset in this
            // method itself.
            if (displayAlert)
            {
                var activateSupplierView = new ActivateSupplierView();
                navigation.PushAsync(activateSupplierView, false);
            }
        }
    }
}
