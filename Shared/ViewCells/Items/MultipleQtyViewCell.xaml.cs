/*
 * Code-behind for a list cell; its constructor builds the child views declared in the matching
 * XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultipleQtyViewCell : ViewCell
    {
        public MultipleQtyViewCell()
        {
            InitializeComponent();
        }
    }
}
