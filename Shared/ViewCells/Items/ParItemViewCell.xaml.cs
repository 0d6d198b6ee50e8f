/*
 * Code-behind for a list cell defined wholly in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParItemViewCell : ViewCell
	{
		public ParItemViewCell ()
		{
			// Builds the cell's views from its compiled XAML.
			InitializeComponent ();
		}
	}
}
