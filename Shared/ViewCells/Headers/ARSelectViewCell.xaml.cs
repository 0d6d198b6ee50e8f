/*
 * Xamarin.Forms list cell whose layout comes from its XAML, compiled at build time.
 */
using Shared;
using Shared.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Headers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARSelectViewCell : ViewCell
    {
        public ARSelectViewCell()
        {
            // Builds the XAML-declared views; without it the cell stays empty.
            InitializeComponent();
        }
    }




  
}
