/*
 * Provides a Xamarin.Forms list cell whose content is defined entirely in compiled XAML markup.
 */
namespace Shared.ViewCells.Instructions
{
    using Shared.ViewModels.Instructions;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>Displays the instruction's information.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionViewCell : ViewCell
    {
        public InstructionViewCell()
        {
            // Builds the views declared in the markup; skipping this call leaves the cell empty.
            this.InitializeComponent();
        }
    }
}
