/*
 * Keypad grid that loads its XAML layout, binds itself to a new KeypadViewModel, and lets callers
 * point that view model at a label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Keyboards {

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SampleKeypad : Grid {

    public SampleKeypad() {
      InitializeComponent();
      BindingContext = new KeypadViewModel();
    }

    /// <summary>
    /// Throws InvalidCastException if BindingContext was later replaced with something other than a
    /// KeypadViewModel.
    /// </summary>
    public void SetReceiver(Label receiver) {
      ((KeypadViewModel)BindingContext).receiver = receiver;
    }
  }
}
