/*
 * Collects one or more user IDs for a single activation prompt. Each ID typed into Text is checked
 * for duplicates, then looked up through the activation API, and on success is added to the top of
 * the list with its description and a delete command. Next is enabled only while the list holds at
 * least one ID. Submitting joins the IDs into one property on the new settings' user and hands off
 * to the base class's sendSubmission.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Shared.Commands;
using System.Windows.Input;
using Shared.Controls.Pages;
using Shared.Legacy.Objects;
using Shared.Setup;
using System.Linq;
using Shared.Setup.Config;
using Shared.Data;
using Shared.Helpers.Assets;
using Shared.ServiceInterfaces;
using Shared.Helpers.Connectivity;
using AirServices.DTO.Responses;
using Shared.WebApi.Cache;
using Shared.WebApi;
using Shared.Ordering.Containers;
using Shared.Setup.Config.Properties;

namespace Shared.ViewModels.Activation
{
    public class ActivationUserViewModel : ActivationViewModel
    {
        /// <summary>
        /// Supplies the Key under which the IDs are stored and the Description that Message
        /// returns.
        /// </summary>
        private ActivatePrompt prompt = null;
        private string text;
        private string message;
        /// <summary>
        /// Settings being built for this activation; lookups and submission use its User, while
        /// restoring reads the existing settings field.
        /// </summary>
        private Settings newSettings = null;

        public ObservableCollection<ActivationUser> Users { get; set; } = new ObservableCollection<ActivationUser>();

        public string Text { get { return text; } set { this.text = value; } }
        public string Message { get { return prompt.Description; } set { message = value; } }

        public TapCommand AddCommand { get; set; }
        public TapCommand BackCommand { get; set; }
        public TapCommand NextCommand { get; set; }


        public ActivationUserViewModel(Settings newSettings, ActivatePrompt prompt, INavigation navigation) : base(navigation)
        {
            this.newSettings = newSettings;
            this.prompt = prompt;
            this.AddCommand = new TapCommand(addMethod, addCanExecute);
            this.BackCommand = new TapCommand(backMethod, backCanExecute);
            // NextCommand can run only when Users has at least one entry.
            this.NextCommand = new TapCommand(nextMethod, nextCanExecute);
        }

        /// <summary>
        /// Restores IDs saved earlier under this prompt's key, with delete buttons rewired, when the
        /// page first shows; returning to the page keeps the list as it was left.
        /// </summary>
        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);

            if (settings != null && firstApperance)
            {
                UserProperty existingUserProperty = settings.User.Properties.FirstOrDefault(x => x.Key == prompt.Key);
                if (existingUserProperty != null)
                {
                    Users = new ObservableCollection<ActivationUser>(existingUserProperty.UserIds);

                    foreach (ActivationUser user in Users)
                        user.DeleteRowCommand = new TapCommand(deleteRowCommand);
                }

                NotifyPropertyChanged("Users");
            }
        }

        /// <summary>
        /// The delete command receives the row's own user object and removes it from the list.
        /// </summary>
        void deleteRowCommand(object obj)
        {
            if (obj == null)
                return;

            ActivationUser user = obj as ActivationUser;
            this.Users.Remove(user);
            NotifyPropertyChanged("Users");
        }

        async void addMethod()
        {
            string id = this.Text;
            // Exact, case-sensitive comparison against the IDs already listed.
            bool alreadyExists = Users.Any(x => x.Id == id);
            if (alreadyExists)
            {
                await DisplayAlert("Duplicate", "Sorry, but this ID has already been entered.", "Okay");
                return;
            }

            await ShowWaitScreen("getting user info...");

            ActivateResponseRev response = await api.GetIDDescription(newSettings.User, id);

            string userDescription = response.Description;
            // An empty description counts as failure: the server's message is shown, or a fallback
            // text, and the list and typed text stay as they were.
            if (string.IsNullOrEmpty(userDescription))
            {
                string message = response.Message;
                if (string.IsNullOrEmpty(message))
                    message = "We were unable to receive a response from the activation services.";

                await DisplayAlert("Error", message, "Okay");
                await HideWaitScreen();
                return;
            }

            // Inserted at index 0, so the newest ID appears first.
            Users.Insert(0, new ActivationUser() { Id = id, Description = userDescription, DeleteRowCommand = new TapCommand(deleteRowCommand) });
            NotifyPropertyChanged("Users");
            await HideWaitScreen();
            // Cleared for the next entry; the Text setter raises no change, so it is announced
            // explicitly.
            Text = "";
            NotifyPropertyChanged("Text");
        }

        bool addCanExecute() { return true; }

        void backMethod()
        {
            navigation.PopAsync(false);
        }

        private bool backCanExecute()
        {
            return true;
        }

        void nextMethod()
        {
            submit();
        }

        private bool nextCanExecute()
        {
            if (Users.Count > 0)
                return true;

            return false;
        }

        private async void submit()
        {
            string userIds = "";
            foreach (ActivationUser user in Users)
            {
                // Commas go only between IDs, so IDs "A", "B" and "C" become "A,B,C".
                if (!string.IsNullOrEmpty(userIds))
                    userIds += ",";
                userIds += user.Id;
            }

            // Stored under the prompt's key; the list copy on the returned property is what
            // ViewAppearing reads back as UserIds on a later first appearance.
            UserProperty userProperty = newSettings.User.SetProperty(prompt.Description, prompt.Key, userIds);
            userProperty.UserIds = new System.Collections.Generic.List<ActivationUser>(Users);
            await sendSubmission(newSettings);
        }
    }
}
