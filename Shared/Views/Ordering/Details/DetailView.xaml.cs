using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Shared.TemplateSelectors.Options;
using Shared.ViewModels.Ordering;
using Shared.ViewModels.Ordering.Factories;
using Xamarin.Forms;

namespace Shared.Views.Ordering.Details
{
    public partial class DetailView
    {
        /// <summary>
        /// Raised through the view model's OnDone; may stay null.
        /// </summary>
        public Shared.Delegates.Delegates.OnDoneDelegate OnDone { get; set; }

        public Shared.Delegates.Delegates.OnItemDeletedDelegate OnItemDeleted { get; set; }

        public Shared.Delegates.Delegates.OnItemModifiedDelegate OnItemModified { get; set; }
            

        /// <summary>
        /// Constructor for Ordering Details View
        /// </summary>
        /// <param name="order">Order that item will be contained within (or an empty new order depending on configuration)</param>
        /// <param name="item">The item to create a detail view for</param>
        /// <param name="postLookupPopUp">Indicates if this detail view should trigger the post lookup pop up</param>
        public DetailView(Order order, Item item, bool postLookupPopUp = false)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            DetailViewModelFactory factory = new DetailViewModelFactory(order);
            DetailViewModel vm = factory.Create(Navigation, item, postLookupPopUp);
            // The tile is added to the XAML grid whose BindingContext binds to ItemModel, so it
            // binds once the page's BindingContext is set.
            gridItemTile.Children.Add(vm.CreateItemTile());
            BindingContext = vm;
            // The page's delegates are read when invoked, not when the lambda is built, so OnDone
            // and the others may be assigned after construction; if none is set, the event is
            // dropped.
            vm.OnDone = (obj => OnDone?.Invoke(obj));
            vm.OnItemDeleted = (_item => OnItemDeleted?.Invoke(_item));
            vm.OnItemModified = (_item => OnItemModified?.Invoke(_item));
        }


        private void focusRequested()
        {
            
        }

        private void focusDismissed()
        {
            
        }
    }
}
