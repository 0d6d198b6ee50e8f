/*
 * Builds a page with its navigation bar hidden, hands the given AR and the page's Navigation to a
 * new ARPaymentViewModel as binding context, and forwards that view model's completion result to
 * the page's OnDone field.
 */
using Shared.Behaviors;
using Shared.Controls.Buttons;
using Shared.Controls.Pages;
using Shared.Delegates;
using Shared.Ordering.Headers;
using Shared.TemplateSelectors.Headers;
using Shared.ViewModels.AccountsReceivable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.AccountsReceivable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARPaymentView : ELRANEXContentPage
    {
        #region Properties

        /// <summary>
        /// Callers may leave this null; the forwarding below then drops the result.
        /// </summary>
        public Shared.Delegates.Delegates.OnDoneDelegate OnDone;

        #endregion
        
        #region Constructors

        public ARPaymentView(AR ar)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            
            ARPaymentViewModel viewModel = new ARPaymentViewModel(Navigation, ar);
            BindingContext = viewModel;

            // OnDone is read when the view model finishes, not here, so a handler assigned after
            // construction still receives the result.
            viewModel.OnDone = obj =>
            {
                OnDone?.Invoke(obj);
            };
        }

        #endregion
    }
}
