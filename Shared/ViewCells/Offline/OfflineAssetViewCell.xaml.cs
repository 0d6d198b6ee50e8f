/*
 * Code-behind for a Xamarin.Forms list cell whose layout is defined in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Offline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineAssetViewCell : ViewCell
    {
        public OfflineAssetViewCell()
        {
            // Loads the XAML-defined content into this cell.
            InitializeComponent();
        }
    }
}
