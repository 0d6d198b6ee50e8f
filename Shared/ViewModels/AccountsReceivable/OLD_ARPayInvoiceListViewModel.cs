/*
 * Variant of the invoice list where each invoice's paid amount is entered on its own page rather
 * than allocated automatically. Tapping a row opens that invoice's pay view, and on completion the
 * totals are summed from the stored Paid values. Editing the overall payment can first ask for
 * confirmation when the AR's parameters request it.
 */
using System;
using Shared.Ordering.Headers;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.ViewCellModels.AccountsReceivable;
using Xamarin.Forms;
using Shared.Delegates;
using Shared.Views.AccountsReceivable;

namespace Shared.ViewModels.AccountsReceivable
{
    public class OLD_ARPayInvoiceListViewModel : ARInvoiceListViewModel
    {
        /// <summary>
        /// Built from the AR's parameters in the constructor and read only to decide whether
        /// editing the payment needs confirmation.
        /// </summary>
        ParameterReader parameterReader;
        public override string EditPaymentText
        {
            get
            {
                return "EDIT PAYMENT";
            }
        }

        public OLD_ARPayInvoiceListViewModel(INavigation navigation, AR ar) : base(navigation, ar)
        {
            parameterReader = new ParameterReader(ar.Parameters);
        }

        /// <summary>
        /// Sums totals and the stored Paid amounts without changing them, and leaves partial null.
        /// The difference is applied minus cash, e.g. applied 120 against cash 150 gives "-30.00".
        /// </summary>
        protected override void applyPaymentsToInvoices()
        {
            float cash = ar.Cash + ar.Check;
            float total = 0;
            float applied = 0;
            float difference = cash;
            partial = null;
            foreach (InvoiceViewCellModel model in Invoices)
            {
                Payment p = model.Payment;
                total += p.Total;
                applied += p.Paid;
                model.NotifyPropertyChanged();
            }
            ar.Total = total;
            ar.Applied = applied;
            difference = applied - cash;
            TotalAmount = total.ToString("F2");
            TotalPaid = cash.ToString("F2");
            TotalApplied = applied.ToString("F2");
            TotalDifference = (difference).ToString("F2");
            NotifyPropertyChanged("TotalAmount");
            NotifyPropertyChanged("TotalPaid");
            NotifyPropertyChanged("TotalApplied");
            NotifyPropertyChanged("TotalDifference");
            NotifyPropertyChanged("HasPartialPayment");
            NotifyPropertyChanged("PartialPaymentInvoice");
            NotifyPropertyChanged("PartialUnpaidAmount");
        }

        protected override async void paymentMethod()
        {
            bool continueToPayment = true;
            // When the ARClearInvoicePaymentsOnEdit parameter is set, the user must confirm before
            // the payment page opens; answering "No" cancels it.
            if (parameterReader.ARClearInvoicePaymentsOnEdit) {
                continueToPayment = await DisplayAlert("Edit Payment?", "Are you sure you want to edit your payment?  All applied invoice amounts will be cleared.", "Yes", "No");
            }
            if(continueToPayment)
                base.paymentMethod();
        }

        protected override void handleInvoiceTapped(InvoiceViewCellModel invoiceViewCellModel)
        {
            // Opens a pay page for the tapped invoice instead of toggling its selection, and
            // recomputes totals when that page reports it is done.
            ARPayInvoiceView view = new ARPayInvoiceView(ar, invoiceViewCellModel.Payment);
            view.OnDone = OnPaymentComplete;
            navigation.PushAsync(view, false);
        }
        private void OnPaymentComplete(object obj = null)
        {
            applyPaymentsToInvoices();
        }
    }
}
