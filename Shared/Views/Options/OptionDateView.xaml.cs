/*
 * Shows a date option editor as a page with no navigation bar. The constructor builds an
 * OptionDateViewModel for the item and option, adds its item tile to the grid and binds it. It
 * then forwards the view model's back and done callbacks to this page's OnBack and OnDone, which
 * callers may set after construction.
 */
using Shared.Controls.Pages;
using Shared.ViewModels.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionDateView : ELRANEXContentPage, Interfaces.IOptionView
    {
        #region Public Properties

        public Delegates.Delegates.OnDoneDelegate OnDone { get; set; }
        public Delegates.Delegates.OnBackDelegate OnBack { get; set; }
        public ContentPage Page => this;

        #endregion

        #region Constructor

        public OptionDateView(Shared.Ordering.Elements.Item item, Shared.Ordering.Elements.Auxiliary.Option option, bool keepAliveOnDone)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            var viewModel = new OptionDateViewModel(Navigation, item, option, keepAliveOnDone);
            gridItemTile.Children.Add(viewModel.CreateItemTile());
            BindingContext = viewModel;
            viewModel.OnBack = () =>
            {
                OnBack?.Invoke();
            };
            // The view model's callback argument is ignored, so OnDone listeners always get the
            // option passed to the constructor.
            viewModel.OnDone = (obj) =>
            {
                OnDone?.Invoke(option);
            };
        }

        #endregion
    }
}
