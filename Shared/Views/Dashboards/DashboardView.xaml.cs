using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Pages;
using Shared.ViewModels.Dashboards;

namespace Shared.Views.Dashboards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardView : ELRANEXContentPage
    {
        /// <summary>
        /// Home screen when the configuration asks for the dashboard. It stays at the bottom of
        /// the stack; each time it shows, the view model starts header creation over it.
        /// </summary>
        public DashboardView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new DashboardViewModel(Navigation);
        }
    }
}
