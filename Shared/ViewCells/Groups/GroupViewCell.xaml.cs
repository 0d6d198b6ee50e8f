/*
 * Xamarin.Forms list cell whose visual content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Groups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupViewCell : ViewCell
    {
        public GroupViewCell()
        {
            // Builds the XAML-declared views; without this call the cell's markup content is never
            // created.
            InitializeComponent();
        }
    }
}
