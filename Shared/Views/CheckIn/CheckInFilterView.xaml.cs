using Shared.Controls.Pages;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.ViewModels.CheckIn;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.CheckIn
{
    /// <summary>
    /// One level of a check-in's totes or packages, with search and scan.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInFilterView : ELRANEXContentPage
    {
        public CheckInFilterView(Order order, CheckInFilter filter)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new CheckInFilterViewModel(Navigation, order, filter);
        }
    }
}
