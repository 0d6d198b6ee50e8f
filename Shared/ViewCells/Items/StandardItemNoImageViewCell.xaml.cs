using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StandardItemNoImageViewCell : ViewCell
    {
        /// <summary>
        /// The standard row with the tile that leaves out the thumbnail ("standard no image").
        /// </summary>
        public StandardItemNoImageViewCell()
        {
            InitializeComponent();
        }
    }
}
