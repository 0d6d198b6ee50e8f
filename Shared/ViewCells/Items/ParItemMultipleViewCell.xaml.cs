/*
 * List cell code-behind whose constructor loads its XAML layout, precompiled instead of parsed at
 * runtime.
 */
using Shared.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParItemMultipleViewCell : ViewCell
	{
		public ParItemMultipleViewCell()
		{
			InitializeComponent();
		}
	}
}
