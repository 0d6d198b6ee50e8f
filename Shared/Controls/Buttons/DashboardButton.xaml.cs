using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// A dashboard grid button showing its item's image and text. A tap runs Command with the
    /// button's binding context (the dashboard cell model).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardButton : Grid
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DashboardButton), null, BindingMode.OneWay);

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }

        public DashboardButton()
        {
            InitializeComponent();
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            if (!IsEnabled)
                return;

            if (Command != null && Command.CanExecute(BindingContext))
                Command.Execute(BindingContext);
        }
    }
}
