/*
 * A symbol keypad laid out on a Grid that reports key presses through the IKeyboard events. Each
 * button handler plays a click through the IAudio service, then raises its event if a listener is
 * attached. Keypad switching is handed to togglePanel, and the toggle row takes space only when
 * more than one keyboard is allowed.
 */
using Shared.Controls.Buttons;
using Shared.ServiceInterfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Keyboards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SymbolKeyboard : Grid, IKeyboard
    {
        string[] keyboardsAllowed = new string[] { };
        bool allowDismiss = true;
        IAudio audio;
        bool isFirstTap = false;
        /// <summary>
        /// With two allowed keyboards this gives 240 + 40 = 280; with one, 240.
        /// </summary>
        public double KeypadHeight { get { return 240 + KeypadToggleRowHeight; } }
        public double KeypadToggleRowHeight { get { if (KeypadToggleVisible == false) return 0; else return 40; } }
        public bool KeypadToggleVisible { get { if (keyboardsAllowed.Length > 1) return true; else return false; } }
        public event OnKeypadValueEnteredHandler OnKeypadValueEntered;
        public event OnKeypadDeleteHandler OnKeypadDelete;
        public event OnKeypadDismissedHandler OnKeypadDismissed;
        public event OnKeypadAcceptedHandler OnKeypadAccepted;
        public event OnKeypadChangedHandler OnKeypadChanged;

        public Xamarin.Forms.View View { get { return this; } }
        /// <summary>
        /// The setter also shows or hides btnDismiss, so it works only after InitializeComponent
        /// has created that button.
        /// </summary>
        public bool AllowDismiss { get { return allowDismiss; } set { allowDismiss = value; btnDismiss.IsVisible = allowDismiss;  } }

        public SymbolKeyboard(string[] keyboardsAllowed)
        {
            this.keyboardsAllowed = keyboardsAllowed;
            audio = DependencyService.Get<IAudio>();
            InitializeComponent();
            // Must follow InitializeComponent, which creates togglePanel.
            togglePanel.Construct(keyboardsAllowed, KeyboardTypes.Symbol);
            togglePanel.KeypadToggled += TogglePanel_KeypadToggled;
        }

        void TogglePanel_KeypadToggled(string nextKeypad)
        {
            // Passes the full allowed list along with the chosen keypad name.
            OnKeypadChanged?.Invoke(keyboardsAllowed, nextKeypad);
        }

        void Value_Clicked(object sender, EventArgs e)
        {
            // The click sounds even when no listener is attached.
            audio.KeyboardClick();
            if (OnKeypadValueEntered != null)
            {
                // The sender must be a KeypadButton, or this cast throws.
                string value = ((KeypadButton)sender).Value;
                OnKeypadValueEntered(value);
            }
        }

        void Delete_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (OnKeypadDelete != null)
            {
                OnKeypadDelete();
            }
        }

        void Alpha_Clicked(object sender, EventArgs e)
        { }

        void Done_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (OnKeypadDismissed != null)
            {
                OnKeypadDismissed();
            }
        }

        void Okay_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (OnKeypadAccepted != null)
            {
                OnKeypadAccepted();
            }
        }


        void KeypadButton_Clicked(object sender, EventArgs e)
        { }
    }
}
