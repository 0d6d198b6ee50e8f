/*
 * Handles entry of the amount applied to one invoice out of the AR record's collected cash and
 * check. The typed text is formatted as a price, and each text change recomputes the unpaid
 * balance. When the parameters restrict invoice payment, the entry is capped at the money still
 * unallocated to other invoices. Apply writes the amount to the invoice, saves it, closes the page
 * and then calls OnDone so the opener can refresh.
 */
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Helpers.Devices;
using Shared.Helpers.Entry;
using Shared.Controls.Panels;
using Shared.ViewModels.Base;

using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Factories;
using Shared.Ordering.Containers;
using Shared.Converters;
using Shared.Delegates;
using Shared.Extensions;

namespace Shared.ViewModels.AccountsReceivable
{
    public class ARPayInvoiceViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by the page that opens this one; Apply invokes it after popping.
        /// </summary>
        public Delegates.Delegates.OnDoneDelegate OnDone;

        AR ar;
        Payment payment;

        ParameterReader parameterReader;

        /// <summary>
        /// Backing text for the Paid and Unpaid bindings; both are empty until the user types or
        /// the invoice already carries a paid amount.
        /// </summary>
        string paid = "";
        string unpaid = "";

        public override string PrimaryHeaderDisplayString
        {
            get
            {
                if (ar.Customers.Count > 0)
                {
                    return ar.Customers[0].DisplayName;
                }

                return base.PrimaryHeaderDisplayString;
            }
        }

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "AR PAYMENT ENTRY";
            }
        }

        public string Number
        {
            get
            {
                return payment.Number;
            }
        }
        public string NumberDisplay
        {
            get
            {
                return payment.NumberDisplay;
            }
        }
        public string Date
        {
            get
            {
                return payment.Date;
            }
        }
        public float Amount
        {
            get
            {
                return payment.Total;
            }
        }
        public string Description
        {
            get
            {
                return payment.Description;
            }
        }

        public string Total
        {
            get
            {
                return payment.Total.ToString("F2");
            }
        }
        public string Remainder
        {
            get
            {
                // Money still free for this invoice: collected cash and check minus what every
                // other invoice already has applied. With cash 50, check 100 and 120 applied
                // elsewhere, it gives "30.00". Invoices with the same Number as this one are left
                // out of the sum.
                float paymenttotal = ar.Cash + ar.Check;

                float paymentpaidsum = ar.All().FindAll(x => x.Number != payment.Number).Sum(e => e.Paid);

                float remainder = paymenttotal - paymentpaidsum;

                return remainder.ToString("F2");
            }
        }
        public string Paid
        {
            get
            {
                return paid;
            }
            set
            {
                // Every assignment is reformatted as a price and notified, even when the value is
                // unchanged.
                string temp = EntryFormatters.AsPrice(value);
                paid = temp;
                NotifyPropertyChanged("Paid");
            }
        }
        public string Unpaid
        {
            get
            {
                return unpaid;
            }
            set
            {
                // Notifies only on a real change.
                if (unpaid != value)
                {
                    unpaid = value;
                    NotifyPropertyChanged("Unpaid");
                }
            }
        }

        public TapCommand ApplyCommand { get; set; }
        public TapCommand FullCommand { get; set; }

        public Command TextChangedCommand { get; set; }

        public ARPayInvoiceViewModel(INavigation navigation, AR ar, Payment payment) : base(navigation)
        {
            this.ar = ar;
            this.payment = payment;

            parameterReader = new ParameterReader(ar.Parameters);

            // An invoice that already has an amount applied opens with that amount.
            if (payment.Paid != 0)
                Paid = payment.Paid.ToString("F2");

            ApplyCommand = new TapCommand(applyMethod);
            FullCommand = new TapCommand(fullMethod);

            TextChangedCommand = new Command(textChangedMethod);
        }

        void textChangedMethod(object obj)
        {
            float paid = Change.ToFloat(Paid);
            float amount = Change.ToFloat(Amount);
            float remainder = Change.ToFloat(Remainder);

            // With the restriction on, an entry above the free amount is replaced by that amount
            // and the method returns without updating Unpaid. For example, with 30 free, typing 45
            // becomes "30.00".
            if (parameterReader.ARRestrictInvoicePayment)
            {
                if (paid > remainder)
                {
                    Paid = remainder.ToString("F2");
                    return;
                }
            }

            // Unpaid is the invoice total minus the entry: an 80.00 invoice with 30 entered shows
            // "50.00".
            float unpaid = amount - paid;

            Unpaid = unpaid.ToString("F2");

            NotifyPropertyChanged("Paid");
            NotifyPropertyChanged("Remaining");
        }

        void fullMethod()
        {
            // Fills in the full invoice total through the Paid setter, so it gets the same price
            // formatting.
            Paid = Amount.ToString("F2");
        }

        void applyMethod()
        {
            // The invoice is changed and saved only here; leaving the page another way leaves the
            // invoice as it was.
            payment.Paid = Change.ToFloat(Paid);
            payment.Save(true);
            navigation.PopAsync(false);

            OnDone?.Invoke(null);
        }

    }
}
