/*
 * Collects a supplier code, checks it with api.Supplier, activates the device with api.Activate,
 * then pushes whatever page getNextActivationPage picks. A wait screen covers both calls. If
 * either call fails, the error is shown and the flow stops. When the brand defines a supplier
 * code, the text box is replaced by a label and the first appearance submits automatically. In
 * every case submit is the single path to the server.
 */
using System;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Controls.Pages;
using Shared.Setup;
using Shared.Setup.Config;

namespace Shared.ViewModels.Activation
{
    public class ActivationSupplierViewModel : ActivationViewModel
    {
        private string supplierCode;
        private bool advanceAsBranded;

        public string SupplierCode
        {
            get { return supplierCode; }
            set { supplierCode = value; }
        }

        public TapCommand NextCommand { get; set; }
        public bool TextBoxVisible { get; set; } = true;
        public bool CodeLabelVisible { get; set; }

        public ActivationSupplierViewModel(INavigation navigation) : base(navigation)
        {
            // The stored code is only a starting value. A non-empty brand code below overwrites
            // it.
            supplierCode = settings.User.SupplierCode;
            NextCommand = new TapCommand(nextMethod, nextCanExecute, 1000);

            // pre-load supplier-code from the brand (brand-level settings)
            var brandCode = App.Brand.SupplierCode;
            if (!String.IsNullOrEmpty(brandCode))
            {
                supplierCode = brandCode;
                advanceAsBranded = true;
                SupplierCode = supplierCode;
                CodeLabelVisible = true;
                TextBoxVisible = false;
            }
        }

        public override async void ViewAppearing(bool firstApperance)
        {
            // The automatic submit runs only on the first appearance, so returning to this page
            // does not resubmit. submit is async void, so base.ViewAppearing runs while the server
            // calls are still pending.
            if (firstApperance && advanceAsBranded)
            {
                nextMethod();
            }
            base.ViewAppearing(firstApperance);
        }

        public override bool BackCanExecute()
        {
            return base.BackCanExecute();
        }

        private void nextMethod()
        {
            submit();
        }

        private bool nextCanExecute()
        {
            // Next stays disabled while the code is null or empty.
            return !String.IsNullOrEmpty(SupplierCode);
        }

        private async void submit()
        {
            await ShowWaitScreen("checking supplier code...");
            // If there are no settings or user, deviceId stays empty and the new User keeps
            // whatever DeviceId it is created with.
            var deviceId = "";
            if (settings != null && settings.User != null)
            {
                deviceId = settings.User.DeviceId;
            }
            var user = new User();
            if (!String.IsNullOrEmpty(deviceId))
            {
                user.DeviceId = deviceId;
            }
            user.SupplierCode = SupplierCode;
            var supplierResponse = await api.Supplier(user);
            // Only Status 1 counts as success. Any other value hides the wait screen before the
            // error is shown, then stops.
            if (supplierResponse.Status != 1)
            {
                await HideWaitScreen();
                await displayErrorMessage(supplierResponse);
                return;
            }
            // newSettings is not stored globally here. It is handed to getNextActivationPage
            // together with the activation response.
            var newSettings = new Settings();
            newSettings.User = user;
            newSettings.Supplier = supplierResponse.Supplier;
            var activationResponse = await api.Activate(user);
            if (activationResponse.Status != 1)
            {
                await HideWaitScreen();
                await displayErrorMessage(activationResponse);
                return;
            }
            var loadNextPage = getNextActivationPage(activationResponse, newSettings);
            await HideWaitScreen();
            // A null page means nothing is pushed. The wait screen is already hidden at this
            // point.
            if (loadNextPage != null)
            {
                await navigation.PushAsync(loadNextPage, false);
            }
        }
    }
}
