/*
 * Code-behind for a Xamarin.Forms cell whose layout is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Customers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerHtmlViewCell : ViewCell
    {
        public CustomerHtmlViewCell()
        {
            // Builds the XAML-declared views; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
