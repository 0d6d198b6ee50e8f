/*
 * Code-behind for a ViewCell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionItemViewCell : ViewCell
    {
        public OptionItemViewCell()
        {
            InitializeComponent();
        }
    }
}
