/*
 * Sets up an activation list page without a navigation bar, binding it to a view model built from
 * the activating settings, the prompt and this page's navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shared.Setup;
using Shared.Legacy.Objects;
using Shared.ViewModels.Activation;
using Shared.ViewModels;
using Shared.Controls.Pages;


namespace Shared.Views.Activation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateListView : ELRANEXContentPage
    {
        public ActivateListView(Settings activatingsettings, ActivatePrompt prompt)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model receives this page's own Navigation rather than a shared one.
            this.BindingContext = new ActivationListViewModel(activatingsettings, prompt, this.Navigation);
        }

    }
}
