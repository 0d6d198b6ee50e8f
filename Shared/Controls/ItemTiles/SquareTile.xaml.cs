/*
 * Code-behind for an absolute-positioning layout whose child views are defined in its compiled
 * XAML.
 */
using Shared.Controls.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.ItemTiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SquareTile : AbsoluteLayout
    {
        public SquareTile()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
