using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Headers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARViewCell : ViewCell
    {
        /// <summary>
        /// An AR in the order list, laid out like OrderViewCell around the AR tile.
        /// </summary>
        public ARViewCell()
        {
            InitializeComponent();
        }
    }
}
