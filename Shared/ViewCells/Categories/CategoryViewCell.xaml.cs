/*
 * Code-behind for a list cell whose layout is defined in compiled companion XAML.
 */
using Shared.Controls.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryViewCell : ViewCell
    {
        public CategoryViewCell()
        {
            // Builds the XAML-defined content; constructor code using named elements must follow
            // this call.
            InitializeComponent();
        }
    }
}
