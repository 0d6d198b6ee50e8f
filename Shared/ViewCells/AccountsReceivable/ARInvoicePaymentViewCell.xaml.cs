using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.AccountsReceivable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARInvoicePaymentViewCell : ViewCell
    {
        /// <summary>
        /// One open invoice with its amount and what is applied to it; a tap anywhere on the row
        /// opens the invoice's payment page.
        /// </summary>
        public ARInvoicePaymentViewCell()
        {
            InitializeComponent();
        }
    }
}
