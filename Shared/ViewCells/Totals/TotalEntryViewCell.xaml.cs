/*
 * Code-behind for a list cell whose layout is built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Totals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TotalEntryViewCell : ViewCell
    {
        public TotalEntryViewCell()
        {
            // Creates the controls declared in XAML.
            InitializeComponent();
        }
    }
}
