using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Pages;
using Shared.Legacy.Objects;
using Shared.Setup;
using Shared.ViewModels.Activation;

namespace Shared.Views.Activation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateUserView : ELRANEXContentPage
    {
        /// <summary>
        /// "user" prompt: ids are added one at a time, each checked with the server for its
        /// description, and sent together on NEXT.
        /// </summary>
        public ActivateUserView(Settings activatingsettings, ActivatePrompt prompt)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new ActivationUserViewModel(activatingsettings, prompt, this.Navigation);
        }
    }
}
