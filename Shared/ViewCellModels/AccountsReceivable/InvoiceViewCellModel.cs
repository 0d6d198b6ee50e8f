using Shared.Commands;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.Base;
using Xamarin.Forms;

namespace Shared.ViewCellModels.AccountsReceivable
{
    /// <summary>
    /// One open invoice of an AR with what has been applied to it. Selection is kept on the
    /// Payment itself, so it is saved with the AR.
    /// </summary>
    public class InvoiceViewCellModel : BaseViewCellModel
    {
        public Payment Payment { get; private set; }

        public TapCommand CheckboxTappedCommand { get; set; }

        public InvoiceViewCellModel(AR ar, Payment payment)
        {
            Payment = payment;
        }

        public string Number => Payment.Number;

        public string NumberDisplay => Payment.NumberDisplay;

        public string Date => Payment.Date;

        public string Description => Payment.Description;

        public string Amount => Payment.Total.ToString("F2");

        /// <summary>
        /// Blank until something is applied.
        /// </summary>
        public string PaidAmountString
        {
            get
            {
                if (Payment.Paid == 0)
                {
                    return "";
                }

                return Payment.Paid.ToString("F2");
            }
        }

        /// <summary>
        /// Green when the invoice is paid in full, orange when only part of it is.
        /// </summary>
        public Color PaidAmountColor
        {
            get
            {
                if (Payment.Paid >= Payment.Total)
                {
                    return Color.Green;
                }

                return Color.DarkOrange;
            }
        }

        public bool Selected
        {
            get { return Payment.Selected; }
            set
            {
                Payment.Selected = value;
                NotifyPropertyChanged(nameof(Selected));
                NotifyPropertyChanged(nameof(Unselected));
            }
        }

        public bool Unselected => !Payment.Selected;
    }
}
