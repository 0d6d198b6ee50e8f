using Shared.Models;
using Shared.Services.Interfaces;
using Shared.Views;
using Shared.Views.WorkOrderScreens;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Items
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParBuildItemViewCell : ViewCell
	{
		/// <summary>
		/// Builds the layout from the compiled XAML; bindings resolve against whatever row item the
		/// list assigns.
		/// </summary>
		public ParBuildItemViewCell()
		{
			InitializeComponent();
		}
	}
}
