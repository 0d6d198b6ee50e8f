/*
 * Shows a full-screen page for paying an accounts-receivable invoice, binding it to a view model
 * built from the AR record and payment and passing the view model's completion result on to this
 * page's OnDone.
 */
using System;

using Xamarin.Forms;
using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Controls.Pages;
using Shared.Delegates;
using Shared.ViewModels.AccountsReceivable;

namespace Shared.Views.AccountsReceivable
{
    public partial class ARPayInvoiceView : ELRANEXContentPage
    {

        #region CONSTRUCTOR

        public ARPayInvoiceView(AR ar, Payment payment)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            var payInvoiceVM = new ARPayInvoiceViewModel(Navigation, ar, payment);
            BindingContext = payInvoiceVM;
            // OnDone is read when the view model finishes, not here, so a handler set after
            // construction still runs; if none is set, the result is dropped.
            payInvoiceVM.OnDone = obj => { OnDone?.Invoke(obj); };
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Delegate to be fired when the user completes functionality.
        /// </summary>
        public Shared.Delegates.Delegates.OnDoneDelegate OnDone;

        #endregion
    }
}
