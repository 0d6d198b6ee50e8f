/*
 * Base for the activation pages: it owns the activation API client, chooses the page for the next
 * server prompt, and runs each submission. Subclasses write their answers onto newSettings.User
 * and call sendSubmission, which posts them and either pushes the next prompt page or, when none
 * remains, fetches the configuration, rebuilds local state and then disables the device or
 * restarts the app.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AirServices.DTO.Responses;
using Shared.Commands;
using Shared.Data;
using Shared.Helpers.Assets;
using Shared.Helpers.Connectivity;
using Shared.Legacy.Objects;
using Shared.Ordering.Containers;
using Shared.ServiceInterfaces;
using Shared.Setup;
using Shared.Setup.Config;
using Shared.ViewModels.Base;
using Shared.Views;
using Shared.Views.Activation;
using Shared.WebApi;
using Shared.WebApi.Cache;
using Xamarin.Forms;
using Shared.Setup.Config.Properties;

namespace Shared.ViewModels.Activation
{
    public class ActivationViewModel : BaseViewModel
    {
        protected WebApiActivate api = new WebApiActivate();

        public override string SecondaryHeaderDisplayString { get { return "ACTIVATION"; } }


        public ActivationViewModel(INavigation navigation) : base(navigation)
        {

        }

        /// <summary>
        /// Shows the Result's message under "Sorry!" when a Result came back, and otherwise the
        /// response's own message under "Error".
        /// </summary>
        protected async Task displayErrorMessage(ActivateResponseRev response)
        {
            if (response.Result != null)
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Sorry!", response.Result.Message, "Okay");
            else
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", response.Message, "Okay");
        }

        protected Controls.Pages.ELRANEXContentPage getNextActivationPage(ActivateResponseRev response, Settings settings)
        {
            ActivatePrompt prompt = response.Prompt;
            // A null return means no prompts remain; sendSubmission then moves on to
            // configuration.
            if (prompt == null)
                return null;

            Controls.Pages.ELRANEXContentPage nextActivationPage = null;
            // The type is compared in lower case; any type other than list, checkbox or user gets
            // a text page.
            switch (prompt.Type.ToLower())
            {
                case "list":
                    nextActivationPage = new ActivateListView(settings, prompt);
                    break;
                case "checkbox":
                    nextActivationPage = new ActivateCheckBoxView(settings, prompt);
                    break;
                case "user":
                    nextActivationPage = new ActivateUserView(settings, prompt);
                    break;
                default:
                    nextActivationPage = new ActivateTextView(settings, prompt);
                    break;
            }

            return nextActivationPage;
        }
        protected async Task sendSubmission(Settings newSettings)
        {
            await ShowWaitScreen("submitting...");

            ActivateResponseRev response = await api.Activate(newSettings.User);
            ActivateResult result = response.Result;
            bool isSuccessful = false;
            if (result != null)
                isSuccessful = result.IsSuccessful;

            // Success needs both a true IsSuccessful and Status 1; a missing Result counts as
            // failure.
            if (!isSuccessful || response.Status != 1)
            {
                await HideWaitScreen();
                await displayErrorMessage(response);
                return;
            }

            Controls.Pages.ELRANEXContentPage nextActivationPage = getNextActivationPage(response, newSettings);

            // The wait screen is hidden before the next page is pushed and before the
            // configuration phase starts.
            await HideWaitScreen();

            if (nextActivationPage != null)
            {
                await navigation.PushAsync(nextActivationPage, false);
            }
            else
            {
                // From here on there are no more prompts. Once the new configuration has come,
                // cached data, the local database file and the saved settings are removed, so
                // nothing from a previous activation is carried over; a failed request keeps them.
                await ShowWaitScreen("configuring...");

                // A null response is replaced by NullResponse, so the Status read below always has
                // an object.
                response = await api.Configuration(newSettings.User) ?? ActivateResponseRev.NullResponse();
                if (response.Status == 1)
                {
                    HeaderContainer.Clear();
                    ServiceCacheContainer.Clear();

                    string dbPath = DependencyService.Get<IFileSystem>().Path + "/mobiair.db";
                    DependencyService.Get<IFileSystem>().Delete(dbPath);

                    string settingsPath = DependencyService.Get<IFileSystem>().Path + "/settings.xml";
                    DependencyService.Get<IFileSystem>().Delete(settingsPath);

                    // User info from the configuration overwrites properties with the same key and
                    // adds the rest.
                    foreach (Info userInfo in response.Configuration.UserInfo)
                    {
                        UserProperty existingUserProperty = newSettings.User.Properties.FirstOrDefault(x => x.Key == userInfo.Key);
                        if (existingUserProperty != null)
                            existingUserProperty.Value = userInfo.Value;
                        else
                            newSettings.User.Properties.Add(new UserProperty() { Key = userInfo.Key, Value = userInfo.Value });
                    }

                    newSettings.Configuration = response.Configuration;

                    // Assigned before the asset download, so the AssetHelper works from the new
                    // settings.
                    settings = newSettings;
                    Database.Kill();

                    AssetHelper assetHelper = new AssetHelper(settings);
                    await assetHelper.Download();

                    // Saved after the assets download, writing a fresh settings.xml in place of
                    // the one deleted above.
                    settings.Save();

                    // The Offline folder is emptied and recreated; any error here is swallowed so
                    // it cannot stop activation.
                    try
                    {
                        var fileSystem = DependencyService.Get<IFileSystem>();

                        string path = fileSystem.Path + "/Offline";
                        foreach (string file in fileSystem.GetFiles(path))
                            fileSystem.Delete(file);
                        fileSystem.DeleteFolder(path);
                        fileSystem.CreateFolder(path);
                    }
                    catch
                    {

                    }

                    WebApiPing pingApi = new WebApiPing(settings);
                    StatusResponse statusResponse = await pingApi.Disabled(settings.User);

                    await HideWaitScreen();

                    // The device is disabled only when the server reports it disabled and not set
                    // locally; returning here skips the restart.
                    if (statusResponse.LocallySet == false && statusResponse.Disabled == true)
                    {
                        DisableHelper disableHelper = new DisableHelper();
                        disableHelper.DisableDevice();
                        return;
                    }

                    RestartApplication();
                }
                else
                {
                    await HideWaitScreen();
                    await displayErrorMessage(response);
                }
            }
        }
    }
}
