/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from XAML compiled at build time.
 */
using Shared.Controls.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Headers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderSelectViewCell : ViewCell
    {
        public OrderSelectViewCell()
        {
            // Builds the cell's XAML content; without this call the cell has no view.
            InitializeComponent();
        }
    }
}
