/*
 * Code-behind for a XAML-defined AbsoluteLayout tile whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.ItemTiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StandardTileNoImage : AbsoluteLayout
    {
        public StandardTileNoImage()
		{
			// Builds the child elements declared in the XAML; named elements are unset until this
			// runs.
			InitializeComponent();
		}
	}
}
