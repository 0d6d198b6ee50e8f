/*
 * Code-behind for a list cell whose layout comes from XAML compiled at build time.
 */
using Shared.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParBuildItemViewCell : ViewCell
	{
		public ParBuildItemViewCell()
		{
			InitializeComponent();
		}
	}
}
