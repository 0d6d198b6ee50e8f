/*
 * A list cell whose view comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class ComponentViewCell : ViewCell
    {
        public ComponentViewCell()
        {
            // Builds the XAML-declared view; named elements exist only afterward.
            InitializeComponent();
        }
    }
}
