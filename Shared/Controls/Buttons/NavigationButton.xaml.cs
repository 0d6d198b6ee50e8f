/*
 * A footer button with an icon and a caption. A tap runs Command with CommandParameter. Its
 * defaults are no text, white text, font size 14, a transparent background, zero paddings, centred
 * text and the icon at the start. Only IconAlignment has code behind it: its change callback moves
 * the icon between the end columns and resizes those columns. The other properties are plain
 * bindable storage for the markup InitializeComponent loads. A tap is ignored when the button is
 * disabled, and otherwise runs Command only if CanExecute allows it.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// The wide button of the page footers: an icon at one end and a caption beside it. A tap runs
    /// Command with CommandParameter.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationButton : Grid
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(NavigationButton), null, BindingMode.OneWay);
        /// <summary>
        /// This is typed as object, so any value can be bound and it reaches the command unchanged.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(NavigationButton), null, BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(NavigationButton), null, BindingMode.OneWay);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(NavigationButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(NavigationButton), (double)14, BindingMode.OneWay);
        public static readonly BindableProperty BackColorProperty = BindableProperty.Create(nameof(BackColor), typeof(Color), typeof(NavigationButton), Color.Transparent, BindingMode.OneWay);
        public static readonly BindableProperty ImageIconProperty = BindableProperty.Create(nameof(ImageIcon), typeof(ImageSource), typeof(NavigationButton), null, BindingMode.OneWay);
        public static readonly BindableProperty ImagePaddingProperty = BindableProperty.Create(nameof(ImagePadding), typeof(Thickness), typeof(NavigationButton), new Thickness(0), BindingMode.OneWay);
        public static readonly BindableProperty TextPaddingProperty = BindableProperty.Create(nameof(TextPadding), typeof(Thickness), typeof(NavigationButton), new Thickness(0), BindingMode.OneWay);
        /// <summary>
        /// This only stores a value; no code in this class applies it.
        /// </summary>
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(NavigationButton), TextAlignment.Center, BindingMode.OneWay);
        /// <summary>
        /// Start puts the icon left of the caption, End right of it.
        /// </summary>
        public static readonly BindableProperty IconAlignmentProperty = BindableProperty.Create(nameof(IconAlignment), typeof(TextAlignment), typeof(NavigationButton), TextAlignment.Start, BindingMode.OneWay, propertyChanged: OnIconAlignmentChanged);

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public Color BackColor { get { return (Color)GetValue(BackColorProperty); } set { SetValue(BackColorProperty, value); } }
        public ImageSource ImageIcon { get { return (ImageSource)GetValue(ImageIconProperty); } set { SetValue(ImageIconProperty, value); } }
        public Thickness ImagePadding { get { return (Thickness)GetValue(ImagePaddingProperty); } set { SetValue(ImagePaddingProperty, value); } }
        public Thickness TextPadding { get { return (Thickness)GetValue(TextPaddingProperty); } set { SetValue(TextPaddingProperty, value); } }
        public TextAlignment HorizontalTextAlignment { get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); } set { SetValue(HorizontalTextAlignmentProperty, value); } }
        public TextAlignment IconAlignment { get { return (TextAlignment)GetValue(IconAlignmentProperty); } set { SetValue(IconAlignmentProperty, value); } }

        public NavigationButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This runs only when IconAlignment actually changes. Left at its default of Start, it
        /// never runs, and the starting column layout is whatever the markup set.
        /// </summary>
        private static void OnIconAlignmentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (NavigationButton)bindable;
            // Only End counts as the end. Start and Center, and any other value, place the icon at
            // the start.
            bool atEnd = (TextAlignment)newValue == TextAlignment.End;
            // Widths are absolute units. For End this gives colStart 0 and colEnd 50; for Start it
            // gives colStart 50 and colEnd 0. Exactly one end column is 50 wide at a time.
            button.colStart.Width = atEnd ? 0 : 50;
            button.colEnd.Width = atEnd ? 50 : 0;
            // The icon moves to column 2 or column 0 to match the column that was just widened.
            // Resizing the columns without moving the icon would leave it in a column of width 0.
            Grid.SetColumn(button.imgIcon, atEnd ? 2 : 0);
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            if (!IsEnabled)
                return;

            // The same CommandParameter value goes to CanExecute and then to Execute.
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
