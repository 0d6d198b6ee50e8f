/*
 * Xamarin.Forms list cell whose layout is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Offline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineCustomerViewCell : ViewCell
    {
        public OfflineCustomerViewCell()
        {
            // Builds the XAML-declared views; without it the cell stays empty.
            InitializeComponent();

        }


    }
}
