/*
 * Exposes a tinted button's look as bindable properties and turns a tap into a command call with
 * no parameter. Each property is plain bindable storage with a default: no text, font size 16, a
 * white tint, no image and the foreground shown. Nothing in this class reacts to those values, so
 * any use of them comes from the markup InitializeComponent loads. On a tap the button checks
 * IsEnabled first, then asks Command whether it can run with null, and runs it only if it can.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// A button drawn from BackImage tinted with BackColor, with Text (such as a quantity) over it
    /// and a border in front unless ForegroundVisible is false. A tap runs Command.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorizedButton : Grid
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ColorizedButton), null, BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ColorizedButton), null, BindingMode.OneWay);
        /// <summary>
        /// The default is cast to double because the property's type is double, and a plain 16
        /// would be an int that does not match it.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ColorizedButton), (double)16, BindingMode.OneWay);
        public static readonly BindableProperty BackColorProperty = BindableProperty.Create(nameof(BackColor), typeof(Color), typeof(ColorizedButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty BackImageProperty = BindableProperty.Create(nameof(BackImage), typeof(ImageSource), typeof(ColorizedButton), null, BindingMode.OneWay);
        public static readonly BindableProperty ForegroundVisibleProperty = BindableProperty.Create(nameof(ForegroundVisible), typeof(bool), typeof(ColorizedButton), true, BindingMode.OneWay);

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public Color BackColor { get { return (Color)GetValue(BackColorProperty); } set { SetValue(BackColorProperty, value); } }
        public ImageSource BackImage { get { return (ImageSource)GetValue(BackImageProperty); } set { SetValue(BackImageProperty, value); } }
        public bool ForegroundVisible { get { return (bool)GetValue(ForegroundVisibleProperty); } set { SetValue(ForegroundVisibleProperty, value); } }

        public ColorizedButton()
        {
            InitializeComponent();
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            // A disabled button ignores the tap completely, so Command is neither asked nor run.
            if (!IsEnabled)
                return;

            // CanExecute and Execute both receive null, so a command that needs a parameter gets
            // nothing from this button.
            if (Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }
    }
}
