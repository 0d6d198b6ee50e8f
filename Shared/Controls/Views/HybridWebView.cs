using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Controls.Views
{
    /// <summary>
    /// A web view whose page can call back into the app: a "cmd://" link and the page script's
    /// invokeAction both run Command with the text they carry.
    /// </summary>
    public class HybridWebView : WebView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(HybridWebView), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public void InvokeCommand(string command)
        {
            if (Command != null && Command.CanExecute(command))
                Command.Execute(command);
        }

        public void InvokeAction(string data)
        {
            InvokeCommand(data);
        }
    }
}
