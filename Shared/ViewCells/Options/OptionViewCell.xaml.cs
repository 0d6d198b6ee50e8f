/*
 * Xamarin.Forms list cell whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OptionViewCell : ViewCell
	{
		public OptionViewCell ()
		{
			// Builds the XAML view tree; named elements stay unset before this call.
			InitializeComponent ();
		}
	}
}
