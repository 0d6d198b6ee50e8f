using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Pages;
using Shared.ViewModels.Help;

namespace Shared.Views.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageHelpView : ELRANEXContentPage
    {
        /// <summary>
        /// Shows the server's help text for the screen named by screen, e.g. "DASHBOARD".
        /// </summary>
        public PageHelpView(string screen)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new PageHelpViewModel(Navigation, screen);
        }
    }
}
