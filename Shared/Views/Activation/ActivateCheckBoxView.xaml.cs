/*
 * Builds the page for a checkbox activation prompt, hides its navigation bar and binds it to an
 * ActivationCheckBoxViewModel that uses this page's Navigation to go back.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Setup;
using Shared.Legacy.Objects;
using Shared.ViewModels.Activation;

namespace Shared.Views.Activation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateCheckBoxView : Controls.Pages.ELRANEXContentPage
    {
        public ActivateCheckBoxView (Settings activatingsettings, ActivatePrompt prompt)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			this.BindingContext = new ActivationCheckBoxViewModel(activatingsettings, prompt, this.Navigation);
        }
    }
}
