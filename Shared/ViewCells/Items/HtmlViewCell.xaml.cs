/*
 * Code-behind for a list cell whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HtmlViewCell : ViewCell
    {
        public HtmlViewCell()
        {
            InitializeComponent();
        }
    }
}
