/*
 * Code-behind for a ViewCell laid out entirely in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParItemPercentViewCell : ViewCell
	{
		public ParItemPercentViewCell ()
		{
			// Loads the compiled XAML view tree.
			InitializeComponent ();
		}
	}
}
