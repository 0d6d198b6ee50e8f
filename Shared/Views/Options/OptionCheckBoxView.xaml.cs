/*
 * Shows one option on a page: it builds the option's view model, adds that view model's item tile
 * to the grid, binds to it and relays its back and done callbacks.
 */
using Shared.Controls.Pages;
using static Shared.Delegates.Delegates;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.ViewModels.Options;
using Shared.Views.Options.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Options
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class OptionCheckBoxView : ELRANEXContentPage, IOptionView
    {
        #region Properties

        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }
        public ContentPage Page => this;

        #endregion

        public OptionCheckBoxView (Item item, Option option, bool keepAliveOnDone)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            var viewModel = new OptionCheckBoxViewModel(Navigation, item, option, keepAliveOnDone);

            gridItemTile.Children.Add(viewModel.CreateItemTile());

            BindingContext = viewModel;
            
            // OnBack is read when the callback fires, so a handler set after construction is still
            // used; if none is set, nothing happens.
            viewModel.OnBack = () => OnBack?.Invoke();

            // Drops the view model's argument and passes on the option given to the constructor.
            viewModel.OnDone = (obj) => OnDone?.Invoke(option);
        }
    }
}
