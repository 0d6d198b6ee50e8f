/*
 * Shows quantity breaks for an item as a page: it builds a QuantityBreakViewModel from its
 * navigation and item, binds to it, and passes the view model's completion on to its own OnDone
 * handler.
 */
using Xamarin.Forms;
using Shared.ViewModels.Options;
using Xamarin.Forms.Xaml;
using static Shared.Delegates.Delegates;
using Shared.Controls.Pages;
using Shared.Ordering.Elements;
using Shared.Views.Options.Interfaces;

namespace Shared.Views.QuantityBreaks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuantityBreakView : ELRANEXContentPage, IOptionView
    {
        #region Properties

        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }

        public ContentPage Page
        {
            get
            {
                return this;
            }
        }
        #endregion
        #region Constructors

        public QuantityBreakView(Item item)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            QuantityBreakViewModel viewModel = new QuantityBreakViewModel(this.Navigation, item);
            BindingContext = viewModel;
            // The lambda reads OnDone only when it is invoked, so a handler assigned after
            // construction still receives the result; if no handler is set, nothing happens.
            viewModel.OnDone = (obj) => OnDone?.Invoke(obj);
        }
        #endregion
    }
}
