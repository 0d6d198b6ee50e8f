/*
 * List cell whose content comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Prebooks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrebookViewCell : ViewCell
    {
        public PrebookViewCell()
        {
            // Builds the cell's view from the XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
