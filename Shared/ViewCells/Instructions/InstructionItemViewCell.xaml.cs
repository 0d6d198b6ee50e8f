/*
 * A Xamarin.Forms cell whose content is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionItemViewCell : ViewCell
    {
        public InstructionItemViewCell()
        {
            // Builds the content declared in the XAML.
            InitializeComponent();
        }
    }
}
