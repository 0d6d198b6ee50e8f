/*
 * Code-behind for a compiled XAML view cell: the constructor only calls InitializeComponent to
 * build the cell's layout.
 */
using Shared.Ordering.Elements;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Unit Tests")]
namespace Shared.ViewCells.Types
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TypeViewCell : ViewCell
    {
        public TypeViewCell()
        {
            InitializeComponent();
        }
    }
}
