/*
 * Defines a Xamarin.Forms cell whose layout is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Headers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderViewCell : ViewCell
    {
        public OrderViewCell()
        {
            // Builds the XAML-declared child views; they are unset until this runs.
            InitializeComponent();
        }
    }
}
