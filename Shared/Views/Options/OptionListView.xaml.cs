/*
 * Option page listing an option's items. It builds an OptionListViewModel, adds its item tile to
 * gridItemTile and binds it, and relays the back and done callbacks to this page's delegates.
 * keepAliveOnDone goes to the view model unchanged.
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
    public partial class OptionListView : ELRANEXContentPage, IOptionView
    {
        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }
        public ContentPage Page => this;

        /// <summary>
        /// Lists the option's items; the one tapped becomes the answer.
        /// </summary>
        public OptionListView(Item item, Option option, bool keepAliveOnDone)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            var viewModel = new OptionListViewModel(Navigation, item, option, keepAliveOnDone);

            gridItemTile.Children.Add(viewModel.CreateItemTile());

            BindingContext = viewModel;

            viewModel.OnBack = () => OnBack?.Invoke();
            // Done reports the option passed in, not what the view model hands back; the lambda
            // reads OnDone at call time, so it can be set later.
            viewModel.OnDone = (obj) => OnDone?.Invoke(option);
        }
    }
}
