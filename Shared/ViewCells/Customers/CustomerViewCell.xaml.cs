/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Customers
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CustomerViewCell : ViewCell
  {
    /// <summary>
    /// InitializeComponent builds the XAML-defined content; without it the cell has no view.
    /// </summary>
    public CustomerViewCell() => this.InitializeComponent();
  }
}
