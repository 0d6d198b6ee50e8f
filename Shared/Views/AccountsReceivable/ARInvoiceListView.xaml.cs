/*
 * Wraps an ARInvoiceListViewModel built for the given AR in a page with no navigation bar, and
 * passes the view model's completion result on through OnDone.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using Shared.Delegates;
using Shared.Ordering;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewModels;
using Shared.ViewModels.AccountsReceivable;
using Shared.Controls.Buttons;
using Shared.Controls.Pages;

namespace Shared.Views.AccountsReceivable {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARInvoiceListView : ELRANEXContentPage {
        public Delegates.Delegates.OnDoneDelegate OnDone;

        public ARInvoiceListView(AR ar) {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            ARInvoiceListViewModel vm = new ARInvoiceListViewModel(Navigation, ar);
            BindingContext = vm;
            // OnDone is read when the view model fires, so a handler set after construction still
            // runs; with none set, nothing happens.
            vm.OnDone = delegate (System.Object obj) { this.OnDone?.Invoke(obj); };
        }
    }
}
