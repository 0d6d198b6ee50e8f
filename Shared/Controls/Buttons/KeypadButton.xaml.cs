/*
 * One keypad key: bindable display properties and a Clicked event, with no Command. The defaults
 * are empty Value and Text, text size 20, a black foreground, no icon and a zero icon margin. A
 * tap on an enabled key raises Clicked with EventArgs.Empty and the key as sender. A listener must
 * read Value from that sender to learn which key was pressed. A disabled key raises nothing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// One key of a keypad. Text (or IconImage) is what shows; Value is what the keypad sends
    /// when Clicked is raised.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KeypadButton : Grid
    {
        /// <summary>
        /// Value is carried by the key but never read in this class; it reaches listeners only
        /// through the sender of Clicked.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(KeypadButton), "", BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(KeypadButton), "", BindingMode.OneWay);
        public static readonly BindableProperty TextSizeProperty = BindableProperty.Create(nameof(TextSize), typeof(double), typeof(KeypadButton), (double)20, BindingMode.OneWay);
        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.Create(nameof(ForegroundColor), typeof(Color), typeof(KeypadButton), Color.Black, BindingMode.OneWay);
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(nameof(IconImage), typeof(ImageSource), typeof(KeypadButton), null, BindingMode.OneWay);
        public static readonly BindableProperty IconMarginProperty = BindableProperty.Create(nameof(IconMargin), typeof(Thickness), typeof(KeypadButton), new Thickness(0), BindingMode.OneWay);

        public string Value { get { return (string)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public double TextSize { get { return (double)GetValue(TextSizeProperty); } set { SetValue(TextSizeProperty, value); } }
        public Color ForegroundColor { get { return (Color)GetValue(ForegroundColorProperty); } set { SetValue(ForegroundColorProperty, value); } }
        public ImageSource IconImage { get { return (ImageSource)GetValue(IconImageProperty); } set { SetValue(IconImageProperty, value); } }
        public Thickness IconMargin { get { return (Thickness)GetValue(IconMarginProperty); } set { SetValue(IconMarginProperty, value); } }

        /// <summary>
        /// The event has no payload of its own. The sender, which is this key, is the only way a
        /// listener can tell which key fired.
        /// </summary>
        public event EventHandler Clicked;

        public KeypadButton()
        {
            InitializeComponent();
        }

        void Key_Tapped(object sender, EventArgs e)
        {
            // A disabled key drops the tap, so listeners are never told about it.
            if (!IsEnabled)
                return;

            // The null-conditional call does nothing when no handler is attached.
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
