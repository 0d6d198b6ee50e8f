/*
 * A square footer button with an icon and a caption. A tap runs Command with CommandParameter. It
 * has the same tap handling as the wide footer button, but no alignment logic: every property here
 * is plain bindable storage for the markup InitializeComponent loads. The defaults are no text,
 * white text, font size 10, a transparent background, no icon and zero image padding. When the
 * button is disabled a tap does nothing. Otherwise CanExecute is asked with the current
 * CommandParameter, and Execute runs with that same value only if the answer is true. A null
 * Command also makes the tap do nothing, so the button is safe to leave unbound.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// A square footer button with its icon above a small caption. A tap runs Command with
    /// CommandParameter (the shortcut it stands for).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShortcutButton : Grid
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ShortcutButton), null, BindingMode.OneWay);
        /// <summary>
        /// This is an untyped object and defaults to null. Whatever is bound here goes to the
        /// command as it is.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ShortcutButton), null, BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ShortcutButton), null, BindingMode.OneWay);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ShortcutButton), Color.White, BindingMode.OneWay);
        /// <summary>
        /// The default is cast to double so that it matches the property's declared type.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ShortcutButton), (double)10, BindingMode.OneWay);
        public static readonly BindableProperty BackColorProperty = BindableProperty.Create(nameof(BackColor), typeof(Color), typeof(ShortcutButton), Color.Transparent, BindingMode.OneWay);
        public static readonly BindableProperty ImageIconProperty = BindableProperty.Create(nameof(ImageIcon), typeof(ImageSource), typeof(ShortcutButton), null, BindingMode.OneWay);
        public static readonly BindableProperty ImagePaddingProperty = BindableProperty.Create(nameof(ImagePadding), typeof(Thickness), typeof(ShortcutButton), new Thickness(0), BindingMode.OneWay);

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        /// <summary>
        /// There is no cast, because the value is stored and returned as object.
        /// </summary>
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public Color BackColor { get { return (Color)GetValue(BackColorProperty); } set { SetValue(BackColorProperty, value); } }
        public ImageSource ImageIcon { get { return (ImageSource)GetValue(ImageIconProperty); } set { SetValue(ImageIconProperty, value); } }
        public Thickness ImagePadding { get { return (Thickness)GetValue(ImagePaddingProperty); } set { SetValue(ImagePaddingProperty, value); } }

        public ShortcutButton()
        {
            InitializeComponent();
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            // A disabled button drops the tap before Command is looked at.
            if (!IsEnabled)
                return;

            // CommandParameter is read twice, once for CanExecute and once for Execute. Both reads
            // take place in the same tap, on the same button.
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
