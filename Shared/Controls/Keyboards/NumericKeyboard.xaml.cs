using Shared.Controls.Buttons;
using Shared.ServiceInterfaces;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Keyboards {
    /// <summary>
    /// Numeric only keyboard
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumericKeyboard : Grid {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericKeyboard"/> class.
        /// </summary>
        public NumericKeyboard() {
            // The audio service is fetched before InitializeComponent, so it is already set when
            // the XAML wires up the click handlers; a click handler that ran with it still null
            // would throw.
            audio = DependencyService.Get<IAudio>();
            InitializeComponent();
        }

        /// <summary>
        /// Height of the keyboard
        /// </summary>
        public double KeypadHeight {
            get {
                // The 200 matches the HeightRequest set in the XAML. The extra 40 is added on top,
                // so the result is 240. Change both numbers together.
                return 200 + 40;
            }
        }

        #region Bindable Properties
        // Using a bindable property to get the command back up the line
        /// <summary>
        /// The key pressed command property
        /// </summary>
        public static readonly BindableProperty KeyPressedCommandProperty =
            BindableProperty.Create("KeyPressedCommand", typeof(ICommand), typeof(NumericKeyboard), null, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the key pressed command.
        /// </summary>
        /// <value>
        /// The key pressed command.
        /// </value>
        public ICommand KeyPressedCommand {
            get { return (ICommand)GetValue(KeyPressedCommandProperty); }
            set { SetValue(KeyPressedCommandProperty, value); }
        }

        /// <summary>
        /// The delete command property
        /// </summary>
        public static readonly BindableProperty DeleteCommandProperty =
            BindableProperty.Create("DeleteCommand", typeof(ICommand), typeof(NumericKeyboard), null, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the delete command.
        /// </summary>
        /// <value>
        /// The delete command.
        /// </value>
        public ICommand DeleteCommand {
            get { return (ICommand)GetValue(DeleteCommandProperty); }
            set { SetValue(DeleteCommandProperty, value); }
        }

        /// <summary>
        /// The dismissed command property
        /// </summary>
        public static readonly BindableProperty DismissedCommandProperty =
            BindableProperty.Create("DismissedCommand", typeof(ICommand), typeof(NumericKeyboard), null, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the dismissed command.
        /// </summary>
        /// <value>
        /// The dismissed command.
        /// </value>
        public ICommand DismissedCommand {
            get { return (ICommand)GetValue(DismissedCommandProperty); }
            set { SetValue(DismissedCommandProperty, value); }
        }

        /// <summary>
        /// The accepted command property
        /// </summary>
        public static readonly BindableProperty AcceptedCommandProperty =
            BindableProperty.Create("AcceptedCommand", typeof(ICommand), typeof(NumericKeyboard), null, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the accepted command.
        /// </summary>
        /// <value>
        /// The accepted command.
        /// </value>
        public ICommand AcceptedCommand {
            get { return (ICommand)GetValue(AcceptedCommandProperty); }
            set { SetValue(AcceptedCommandProperty, value); }
        }
        #endregion

        /// <summary>
        /// The audio object to play sounds
        /// </summary>
        private IAudio audio;

        /// <summary>
        /// Gets the view object so it can be used by the parent container.
        /// </summary>
        /// <value>
        /// The view.
        /// </value>
        public View View {
            // This returns the keyboard itself, so a parent container can insert it as an ordinary
            // View.
            get { return this; }
        }

        /// <summary>
        /// The allowd dismisss property
        /// </summary>
        bool allowDismiss = true;

        /// <summary>
        /// Gets or sets a value indicating whether [allow dismiss].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow dismiss]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowDismiss {
            get {
                return allowDismiss;
            }

            set {
                allowDismiss = value;
                // btnDismiss only exists after InitializeComponent, so setting this property
                // before construction finishes would throw; setting allowDismiss alone would not
                // hide the key.
                btnDismiss.IsVisible = allowDismiss;
            }
        }

        /// <summary>
        /// Handle the event when the value button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Value_Clicked(object sender, EventArgs e) {
            // The sound plays before the command runs, so every tap gives feedback even when the
            // host ignores the press.
            audio.KeyboardClick();

            // The direct cast assumes only KeypadButton instances are wired to this handler; any
            // other sender throws InvalidCastException.
            KeypadButton button = (KeypadButton)sender;
            // The value is the button's Value string, for example "7", not its Text. The host
            // command receives this string.
            string value = button.Value;
            // A missing command, or one whose CanExecute is false, silently drops the press. The
            // click sound has already played by then.
            if (KeyPressedCommand != null && KeyPressedCommand.CanExecute(value)) {
                KeyPressedCommand.Execute(value);
            }
        }

        /// <summary>
        /// Handle the event when the delete button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Delete_Clicked(object sender, EventArgs e) {
            audio.KeyboardClick();

            // Delete passes null as its parameter, so the host's CanExecute and Execute must
            // accept null.
            if (DeleteCommand != null && DeleteCommand.CanExecute(null)) {
                DeleteCommand.Execute(null);
            }
        }

        /// <summary>
        /// Handle the event when the done button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Done_Clicked(object sender, EventArgs e) {
            audio.KeyboardClick();

            // Dismiss also passes null. Hiding the key through AllowDismiss is the only thing that
            // stops this command from firing.
            if (DismissedCommand != null && DismissedCommand.CanExecute(null)) {
                DismissedCommand.Execute(null);
            }
        }

        /// <summary>
        /// Handle the event when the okay button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Okay_Clicked(object sender, EventArgs e) {
            audio.KeyboardClick();

            // No key in the XAML is wired to this handler, so AcceptedCommand is never executed by
            // the keyboard as shown.
            if (AcceptedCommand != null && AcceptedCommand.CanExecute(null)) {
                AcceptedCommand.Execute(null);
            }
        }
        void KeypadButton_Clicked(object sender, EventArgs e) {

        }
    }
}
