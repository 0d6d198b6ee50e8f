/*
 * Code-behind for a second list cell whose layout also comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Totals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TotalHeaderViewCell : ViewCell
    {
        public TotalHeaderViewCell()
        {
            // Builds the cell's XAML-declared controls.
            InitializeComponent();
        }
    }
}
