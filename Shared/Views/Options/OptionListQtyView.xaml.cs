/*
 * Option page for quantities per option item. It builds an OptionListQtyViewModel for the item and
 * option, places that view model's item tile in gridItemTile and binds it. It then relays the view
 * model's back, done and modified callbacks to this page's own delegates.
 */
using Shared.Controls.Pages;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.ViewModels.Options;
using Shared.Views.Options.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionListQtyView : ELRANEXContentPage, IOptionView
    {
        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }

        /// <summary>
        /// Raised with the item once the quantities are stored and the item's quantity is their sum.
        /// </summary>
        public OnItemModifiedDelegate OnModified { get; set; }

        public ContentPage Page => this;

        public OptionListQtyView(Item item, Option option)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            var viewModel = new OptionListQtyViewModel(Navigation, item, option);

            gridItemTile.Children.Add(viewModel.CreateItemTile());

            BindingContext = viewModel;

            // The lambdas read this page's delegates when invoked, so they may be assigned after
            // construction; a null one is skipped.
            viewModel.OnBack = () => OnBack?.Invoke();
            // The view model's done argument is ignored; listeners get the option this page was
            // built with.
            viewModel.OnDone = (obj) => OnDone?.Invoke(option);
            viewModel.OnModified = (_item) => OnModified?.Invoke(_item);
        }
    }
}
