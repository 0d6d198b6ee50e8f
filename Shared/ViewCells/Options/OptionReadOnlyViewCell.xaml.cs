/*
 * Code-behind for another ViewCell; its constructor loads the cell's views from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionReadOnlyViewCell : ViewCell
    {
        public OptionReadOnlyViewCell()
        {
            InitializeComponent();
        }
    }
}
