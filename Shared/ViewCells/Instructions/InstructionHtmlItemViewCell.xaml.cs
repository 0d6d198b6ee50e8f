/*
 * Code-behind for a compiled XAML view cell; its constructor only loads the markup's visual tree.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionHtmlItemViewCell : ViewCell
    {
        public InstructionHtmlItemViewCell()
        {
            InitializeComponent();
        }
    }
}
