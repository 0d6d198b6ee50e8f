using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Controls.Keyboards
{
    /// <summary>
    /// Binding context of SampleKeypad: each key appends its digit to the receiver label.
    /// </summary>
    public class KeypadViewModel
    {
        public Label receiver;

        public ICommand KeyboardCommand { get; }

        public KeypadViewModel()
        {
            KeyboardCommand = new Command<string>(value =>
            {
                if (receiver != null)
                    receiver.Text += value;
            });
        }
    }
}
