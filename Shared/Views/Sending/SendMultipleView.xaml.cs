using System.Collections.Generic;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Sending;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Sending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendMultipleView
    {
        /// <summary>
        /// Code-behind for the multi-order sending page; the XAML binds the title bar, order list
        /// and DONE button to the view model.
        /// </summary>
        public SendMultipleView(List<Header> headers, Header callingHeader, Page callingView)
        {
            InitializeComponent();
            // The HeaderPanel row replaces the stock navigation bar, so it is hidden to avoid two
            // title bars.
            NavigationPage.SetHasNavigationBar(this, false);

            // Navigation is passed here, after InitializeComponent, so the view model can push and
            // pop pages from this page.
            // BindingContext is set last; the XAML bindings resolve against this view model once
            // it is assigned.
            BindingContext = new SendMultipleViewModel(Navigation, headers, callingHeader, callingView);
        }
    }
}
