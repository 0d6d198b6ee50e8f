/*
 * Code-behind for a Grid-based button that holds bindable text, colour and state properties and
 * turns a tap into a command call. The tap handler checks the framework IsEnabled flag and the
 * control's own Enabled property, then converts the control's ClassId to an integer and passes it
 * to Command. The colour and Selected values are only stored here; this code-behind does not read
 * them.
 */
using Shared.Converters;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UOMButton : Grid
    {
        /// <summary>
        /// Command defaults to null, and with no command a tap does nothing after the id is
        /// computed.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UOMButton), null, BindingMode.OneWay);
        public static readonly BindableProperty UnitTextProperty = BindableProperty.Create(nameof(UnitText), typeof(string), typeof(UOMButton), null, BindingMode.OneWay);
        public static readonly BindableProperty CountTextProperty = BindableProperty.Create(nameof(CountText), typeof(string), typeof(UOMButton), null, BindingMode.OneWay);
        /// <summary>
        /// Every colour property defaults to Color.White, so any state colour left unset shows as
        /// white.
        /// </summary>
        public static readonly BindableProperty EnabledTextColorProperty = BindableProperty.Create(nameof(EnabledTextColor), typeof(Color), typeof(NavigationButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(NavigationButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty SelectedTextColorProperty = BindableProperty.Create(nameof(SelectedTextColor), typeof(Color), typeof(NavigationButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty EnabledBackColorProperty = BindableProperty.Create(nameof(EnabledBackColor), typeof(Color), typeof(NavigationButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty DisabledBackColorProperty = BindableProperty.Create(nameof(DisabledBackColor), typeof(Color), typeof(NavigationButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty SelectedBackColorProperty = BindableProperty.Create(nameof(SelectedBackColor), typeof(Color), typeof(NavigationButton), Color.White, BindingMode.OneWay);
        /// <summary>
        /// Enabled defaults to false, so a new button ignores taps until Enabled is set to true,
        /// whatever IsEnabled says.
        /// </summary>
        public static readonly BindableProperty EnabledProperty = BindableProperty.Create(nameof(Enabled), typeof(bool), typeof(UOMButton), false, BindingMode.OneWay);
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(nameof(Selected), typeof(bool), typeof(UOMButton), false, BindingMode.OneWay);

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public string UnitText { get { return (string)GetValue(UnitTextProperty); } set { SetValue(UnitTextProperty, value); } }
        public string CountText { get { return (string)GetValue(CountTextProperty); } set { SetValue(CountTextProperty, value); } }
        public Color EnabledTextColor { get { return (Color)GetValue(EnabledTextColorProperty); } set { SetValue(EnabledTextColorProperty, value); } }
        public Color DisabledTextColor { get { return (Color)GetValue(DisabledTextColorProperty); } set { SetValue(DisabledTextColorProperty, value); } }
        public Color SelectedTextColor { get { return (Color)GetValue(SelectedTextColorProperty); } set { SetValue(SelectedTextColorProperty, value); } }
        public Color EnabledBackColor { get { return (Color)GetValue(EnabledBackColorProperty); } set { SetValue(EnabledBackColorProperty, value); } }
        public Color DisabledBackColor { get { return (Color)GetValue(DisabledBackColorProperty); } set { SetValue(DisabledBackColorProperty, value); } }
        public Color SelectedBackColor { get { return (Color)GetValue(SelectedBackColorProperty); } set { SetValue(SelectedBackColorProperty, value); } }
        public bool Enabled { get { return (bool)GetValue(EnabledProperty); } set { SetValue(EnabledProperty, value); } }
        public bool Selected { get { return (bool)GetValue(SelectedProperty); } set { SetValue(SelectedProperty, value); } }

        public UOMButton()
        {
            // Builds the child views from the compiled XAML; it has to run before any named child
            // element is used.
            InitializeComponent();
        }

        void TapImage_Tapped(object sender, EventArgs e)
        {
            // IsEnabled and Enabled are separate flags, and a tap is acted on only when both are
            // true.
            if (!this.IsEnabled)
                return;

            if (!Enabled)
                return;

            // ClassId tells apart several buttons sharing one command; for example, ClassId "3"
            // gives id 3. The conversion runs before the Command null check, so it happens even
            // when no command is set.
            int id = Change.ToInt32(this.ClassId);

            if (Command == null) return;
            // The same id goes to CanExecute and Execute, so the command can refuse particular
            // buttons by their id.
            if (Command != null && Command.CanExecute(id)) Command.Execute(id);
        }
    }
}
