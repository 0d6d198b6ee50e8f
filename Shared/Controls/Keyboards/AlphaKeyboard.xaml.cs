/*
 * An on-screen letter keyboard that plays a click sound on each key press and passes taps up to
 * its host through its keypad events. The constructor stores the allowed keyboard names, builds
 * the XAML layout, collects the one-character letter buttons from the three letter rows, and wires
 * a toggle panel whose switch requests are forwarded as OnKeypadChanged. That collected letter
 * list is the state the case button flips between upper and lower case. The reported height grows
 * by the toggle row only when more than one keyboard is allowed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Buttons;
using Shared.ServiceInterfaces;

namespace Shared.Controls.Keyboards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlphaKeyboard : Grid, IKeyboard
    {
        /// <summary>
        /// With two allowed keyboards the toggle row adds 40, giving 241; with only one the height
        /// stays 201.
        /// </summary>
        public double KeypadHeight { get => 201 + KeypadToggleRowHeight; }
        public double KeypadToggleRowHeight { get => (KeypadToggleVisible) ? 40 : 0; }
        /// <summary>
        /// The toggle row is shown only when there is another keyboard to switch to.
        /// </summary>
        public bool KeypadToggleVisible { get => (keyboardsAllowed.Length > 1) ? true : false; }

        private string[] keyboardsAllowed = new string[] { };
        private List<KeypadButton> letterButtons = new List<KeypadButton>();
        private IAudio audio;
        private bool isFirstTap;

        // Handle tap from a top button and "Bubble Up"
        public event OnKeypadValueEnteredHandler OnKeypadValueEntered;
        public event OnKeypadDeleteHandler OnKeypadDelete;
        public event OnKeypadDismissedHandler OnKeypadDismissed;
        public event OnKeypadAcceptedHandler OnKeypadAccepted;
        public event OnKeypadChangedHandler OnKeypadChanged;

        public View View => this;

        // Backing flag for AllowDismiss, defaulting to true
        private bool allowDismiss = true;
        public bool AllowDismiss
        {
            get
            {
                return allowDismiss;
            }

            set
            {
                allowDismiss = value;
                btnDismiss.IsVisible = allowDismiss;
            }
        }

        public AlphaKeyboard(string[] keyboardsAllowed)
        {
            this.keyboardsAllowed = keyboardsAllowed;
            audio = DependencyService.Get<IAudio>();
            // InitializeComponent must run before constructLetterButtonList, which reads the named
            // row grids it creates.
            InitializeComponent();

            constructLetterButtonList();

            // Setup all buttons to bubble up Keypad events 
            togglePanel.Construct(keyboardsAllowed, KeyboardTypes.Alpha);
            togglePanel.KeypadToggled += TogglePanel_KeypadToggled;
            return;
        }

        // Assemble list all of the letter buttons based on button type and contents
        private void constructLetterButtonList()
        {
            foreach (var row in new Grid[] { gridRow1, gridRow2, gridRow3 })
            {
                foreach (var item in row.Children)
                {
                    // This is an exact type match, so controls of types derived from KeypadButton
                    // are not collected.
                    if (item.GetType() == typeof(KeypadButton))
                    {
                        KeypadButton btn = item as KeypadButton;
                        // Only one-character keys other than "^" are kept, so the case key and
                        // multi-character keys such as "DEL" are never changed by the case toggle.
                        if (btn.Text != "DEL" && btn.Text != "^" && btn.Text.Length == 1)
                        {
                            letterButtons.Add(btn);
                        }
                    }
                }
            }
        }

        //
        // Barrage of button event handlers that just "Bubble Up" to the next level - Keypad handler 
        //
        private void Value_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if(OnKeypadValueEntered != null)
            {
                // The entered text comes from the button's Value, not its label, and the case
                // methods update both.
                string value = (sender as KeypadButton).Value;
                OnKeypadValueEntered(value);
            }
            return;
        }
        private void Delete_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if(OnKeypadDelete != null)
            {
                OnKeypadDelete();
            }
        }
        private void Case_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            // The current case is read from the first collected letter button, so the list needs
            // at least one entry.
            if(letterButtons[0].Text == letterButtons[0].Text.ToUpper())
            {
                applyLowerCase();
            }
            else
            {
                applyUpperCase();
            }            
        }
        private void applyLowerCase()
        {
            // The icon shows the case the next tap will switch to: after lowering the letters, the
            // uppercase image appears.
            btnCase.IconImage = ImageSource.FromResource("Shared.Resources.Images.keypad_uppercase.png");
            foreach (KeypadButton btn in letterButtons)
            {
                btn.Text = btn.Text.ToLower();
                btn.Value = btn.Value.ToLower();

            }
        }
        private void applyUpperCase()
        {
            btnCase.IconImage = ImageSource.FromResource("Shared.Resources.Images.keypad_lowercase.png");
            foreach (KeypadButton btn in letterButtons)
            {
                btn.Text = btn.Text.ToUpper();
                btn.Value = btn.Value.ToUpper();

            }
        }

        // Pass the keypad switch request on to the host
        private void TogglePanel_KeypadToggled(string nextKeypad)
        {
            if (OnKeypadChanged != null)
            {
                // The whole allowed list is passed on along with the name of the chosen keypad.
                OnKeypadChanged(keyboardsAllowed, nextKeypad);
            }
        }
        /// <summary>
        /// Numeric and symbol taps do nothing here and do not play the click sound.
        /// </summary>
        private void Numeric_Clicked(object sender, EventArgs e){}
        private void Symbol_Clicked(object sender, EventArgs e){}
        private void Space_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (OnKeypadValueEntered != null)
            {
                // Space sends a single space through the same event that letter keys use.
                OnKeypadValueEntered(" ");
            }
        }
        private void Done_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (OnKeypadDismissed != null)
            {
                // If no handler is attached, Done only plays the click sound.
                OnKeypadDismissed();
            }
        }
        private void Okay_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (OnKeypadAccepted != null)
            {
                // Okay raises the accepted event, while Done raises the dismissed event.
                OnKeypadAccepted();
            }
        }
    }
}
