/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionItemQtyViewCell : ViewCell
    {
        public OptionItemQtyViewCell()
        {
            // Builds the XAML-defined view; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
