/*
 * Base item list page. Its constructor loads the XAML and hides the navigation bar, and each
 * subclass constructor then calls bind once with its own view model, which becomes the binding
 * context.
 */
using Shared.Controls.Pages;
using Shared.Views.ItemSearch.ItemList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Items
{
    /// <summary>
    /// The page every item list shares; each list page binds it to its own view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemListView : ELRANEXContentPage
    {
        protected ItemListViewModel viewModel;

        /// <summary>
        /// OnDone and OnBack pass straight through to the view model. Before bind, viewModel is
        /// null and both accessors throw.
        /// </summary>
        public OnDoneDelegate OnDone
        {
            get { return viewModel.OnDone; }
            set { viewModel.OnDone = value; }
        }

        public OnBackDelegate OnBack
        {
            get { return viewModel.OnBack; }
            set { viewModel.OnBack = value; }
        }

        protected ItemListView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected void bind(ItemListViewModel viewModel)
        {
            this.viewModel = viewModel;
            BindingContext = viewModel;
        }
    }
}
