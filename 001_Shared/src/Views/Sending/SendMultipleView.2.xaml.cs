using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Sending;

namespace Shared.Views.Sending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendMultipleView
    {
        public SendMultipleView(List<Header> headers, Header callingHeader, Page callingView)
        {
            InitializeComponent();
            // The HeaderPanel row replaces the stock navigation bar, so it is hidden to avoid two
            // title bars.
            NavigationPage.SetHasNavigationBar(this, false);

            // BindingContext is set last; the XAML bindings resolve against this view model once
            // it is assigned.
            BindingContext = new SendMultipleViewModel(Navigation, headers, callingHeader, callingView);
        }
    }
}
