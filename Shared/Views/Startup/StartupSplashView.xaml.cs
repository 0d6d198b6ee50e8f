using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Pages;
using Shared.ViewModels.Startup;

namespace Shared.Views.Startup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartupSplashView : ELRANEXContentPage
    {
        /// <summary>
        /// Shows the brand while the view model migrates, brands and then replaces the main page
        /// with home, activation or safe mode.
        /// </summary>
        public StartupSplashView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new SplashViewModel(Navigation);
        }
    }
}
