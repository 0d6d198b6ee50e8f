/*
 * Provides an on-screen numeric keypad as a Grid that implements IKeyboard. Each click handler
 * plays a click sound through the IAudio service, then raises its matching event (value, delete,
 * dismiss or accept) if anyone subscribes. A toggle panel built from the allowed keyboard list
 * reports keypad switches, which are forwarded as OnKeypadChanged. The reported height includes
 * the toggle row only when more than one keyboard is allowed.
 */
using System;
using Shared.ServiceInterfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Keyboards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntegerKeypad : Grid, IKeyboard
    {
        IAudio audio;
        
        string[] keyboardsAllowed = new string[0];

        bool isFirstTap = false;
        bool allowDismiss = true;
        public IntegerKeypad(string[] keyboardsAllowed)
        {
            // Must not be null, since KeypadToggleVisible reads its Length.
            this.keyboardsAllowed = keyboardsAllowed;
            
            // Every click handler calls this without a null check, so an IAudio implementation has
            // to be registered with DependencyService.
            audio = DependencyService.Get<IAudio>();
            
            InitializeComponent();

            // togglePanel only exists after InitializeComponent, so this setup has to come after
            // that call.
            togglePanel.Construct(keyboardsAllowed, KeyboardTypes.Numeric);
            togglePanel.KeypadToggled += TogglePanel_KeypadToggled;
        }

        private void TogglePanel_KeypadToggled(string nextKeypad)
        {
            // Passes the allowed list on together with the requested keypad name.
            this.OnKeypadChanged?.Invoke(this.keyboardsAllowed, nextKeypad);
        }

        public event OnKeypadValueEnteredHandler OnKeypadValueEntered;
        public event OnKeypadDeleteHandler OnKeypadDelete;
        public event OnKeypadDismissedHandler OnKeypadDismissed;
        public event OnKeypadAcceptedHandler OnKeypadAccepted;
        public event OnKeypadChangedHandler OnKeypadChanged;

        public double KeypadHeight
        {
            // With two allowed keyboards this gives 240 + 40 = 280; with one, it gives 240.
            get { return 240.0 + this.KeypadToggleRowHeight; }
        }

        public double KeypadToggleRowHeight
        {
            get { return this.KeypadToggleVisible ? 40.0 : 0; }
        }

        public bool KeypadToggleVisible
        {
            // With zero or one allowed keyboard, the toggle row is hidden and takes no height.
            get { return this.keyboardsAllowed.Length > 1; }
        }

        public View View
        {
            get { return this; }
        }

        public bool AllowDismiss
        {
            get { return this.allowDismiss; }
            set
            {
                this.allowDismiss = value;
                // Keeps the dismiss button's visibility in step with the flag, which starts as
                // true.
                this.btnDismiss.IsVisible = this.allowDismiss;
            }
        }

        private void Value_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (this.OnKeypadValueEntered != null)
            {
                // The entered text comes from the tapped button itself, so the sender must be a
                // KeypadButton.
                string value = ((Buttons.KeypadButton)sender).Value;
                this.OnKeypadValueEntered(value);
            }
        }

        private void Delete_Clicked(object sender, EventArgs e)
        {   
            audio.KeyboardClick();
            if (this.OnKeypadDelete != null)
            {
                this.OnKeypadDelete();
            }
        }

        private void Alpha_Clicked(object sender, EventArgs e)
        {
        }

        private void Done_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (this.OnKeypadDismissed != null)
            {
                this.OnKeypadDismissed();
            }
        }

        private void Okay_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (this.OnKeypadAccepted != null)
            {
                this.OnKeypadAccepted();
            }
        }

        private void KeypadButton_Clicked(object sender, EventArgs e)
        {
            
        }
    }
}
