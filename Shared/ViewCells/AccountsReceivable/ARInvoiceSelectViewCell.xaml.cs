/*
 * A Xamarin.Forms list cell whose content is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.AccountsReceivable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARInvoiceSelectViewCell : ViewCell
    {
        public ARInvoiceSelectViewCell()
        {
            // Builds the XAML-declared layout; its named controls are null before this call.
            InitializeComponent();
        }
    }
}
