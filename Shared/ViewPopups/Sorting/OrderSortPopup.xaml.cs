/*
 * Loads the popup's compiled XAML, then binds it to a view model seeded with the current sort
 * field and direction that holds the caller's sort-selected callback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewPopups.Sorting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderSortPopup
    {
        public OrderSortPopup(Enums.SortField currentSortField, Enums.SortDirection currentSortDirection,
            Delegates.SortDelegates.OnSortSelected onSortSelected)
        {
            InitializeComponent();

            var viewModel = new ViewModels.Prebooks.OrderSortPopupViewModel(currentSortField, currentSortDirection);
            viewModel.SortSelected = onSortSelected;
            // Assigned last, so the XAML bindings see a view model that already has its callback
            // set.
            BindingContext = viewModel;
        }
    }
}
