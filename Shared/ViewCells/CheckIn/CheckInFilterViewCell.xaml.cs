/*
 * Code-behind for a Xamarin.Forms list cell whose layout is defined in compiled XAML.
 */
namespace Shared.ViewCells.CheckIn {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInFilterViewCell : ViewCell {
        
        public CheckInFilterViewCell() {
            // Builds the XAML-declared view tree; without it the cell shows nothing.
            InitializeComponent();
        }
    }
}
