/*
 * Code-behind for a compiled-XAML grid used as a round button. It exposes Command,
 * CommandParameter and ForeImage as bindable properties for the markup to bind to, and
 * Button_Tapped passes a tap on to Command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// A round icon button: ForeImage drawn in the light colour on a dark disc. A tap runs
    /// Command with CommandParameter.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleButton : Grid
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CircleButton), null, BindingMode.OneWay);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CircleButton), null, BindingMode.OneWay);
        public static readonly BindableProperty ForeImageProperty = BindableProperty.Create(nameof(ForeImage), typeof(ImageSource), typeof(CircleButton), null, BindingMode.OneWay);

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public ImageSource ForeImage { get { return (ImageSource)GetValue(ForeImageProperty); } set { SetValue(ForeImageProperty, value); } }

        public CircleButton()
        {
            InitializeComponent();
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            // When the grid is disabled a tap is dropped and the command is never asked.
            if (!IsEnabled)
                return;

            // CanExecute gets the same parameter that Execute will get, so a TapCommand still
            // inside its delay refuses the tap.
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
