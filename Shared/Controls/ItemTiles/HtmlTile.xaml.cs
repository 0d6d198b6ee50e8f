using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.ItemTiles
{
    /// <summary>
    /// Item tile for html tile settings: the item's whole html display, with the quantity plus
    /// and minus of the standard tile on the right.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HtmlTile : AbsoluteLayout
    {
        public HtmlTile()
        {
            InitializeComponent();
        }
    }
}
