/*
 * A Xamarin.Forms cell whose visual content is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionMultiValueItemCell : ViewCell
    {
        public InstructionMultiValueItemCell()
        {
            // Loads the content declared in the XAML.
            InitializeComponent();
        }
    }
}
