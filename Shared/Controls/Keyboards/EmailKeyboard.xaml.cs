/*
 * Shows an XAML-built email keypad and turns its button taps into events for entered values,
 * deletes, dismiss, accept and keypad switches. Each tap handler first plays a click through the
 * IAudio service resolved from DependencyService. The constructor stores the allowed keyboard
 * list, builds the XAML, collects the single-letter buttons and then sets up the toggle panel,
 * whose toggles are forwarded with that list. The case key rewrites those collected buttons' text
 * and value together.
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
    public partial class EmailKeyboard : Grid, IKeyboard
    {
        /// <summary>
        /// Adds the toggle row height, giving 241 when several keyboards are allowed and 201 when
        /// one or none is.
        /// </summary>
        public double KeypadHeight { get { return 201 + KeypadToggleRowHeight; } }
        public double KeypadToggleRowHeight { get { return KeypadToggleVisible ? 40 : 0; } }
        /// <summary>
        /// The toggle row only appears when there is another keyboard to switch to, i.e. more than
        /// one allowed entry.
        /// </summary>
        public bool KeypadToggleVisible { get { return keyboardsAllowed.Length > 1 ? true : false; } }

        public event OnKeypadValueEnteredHandler OnKeypadValueEntered;
        public event OnKeypadDeleteHandler OnKeypadDelete;
        public event OnKeypadDismissedHandler OnKeypadDismissed;
        public event OnKeypadAcceptedHandler OnKeypadAccepted;
        public event OnKeypadChangedHandler OnKeypadChanged;
        public View View { get { return this; } }

        private string[] keyboardsAllowed = new string[0];
        private List<KeypadButton> letterButtons = new List<KeypadButton>();

        private IAudio audio;
        private bool isFirstTap;

        public EmailKeyboard(string[] keyboardsAllowed)
        {
            this.keyboardsAllowed = keyboardsAllowed;
            audio = DependencyService.Get<IAudio>();

            // InitializeComponent must run first because the grid rows and buttons scanned next,
            // and togglePanel, are created by the XAML.
            InitializeComponent();
            constructLetterButtonList();

            togglePanel.Construct(keyboardsAllowed, KeyboardTypes.Email);
            togglePanel.KeypadToggled += TogglePanel_KeypadToggled;
        }

        /// <summary>
        /// Collects only views whose exact type is KeypadButton with one-character text other than
        /// "^", so labelled keys like "DEL" and "^" are left out of case changes.
        /// </summary>
        private void constructLetterButtonList()
        {
            Grid[] letterRows = new Grid[3] { gridRow1, gridRow2, gridRow3 };

            foreach(Grid grid in letterRows)
            {
                foreach (View view in grid.Children)
                {
                    if (view.GetType() != typeof(KeypadButton))
                        continue;

                    KeypadButton child = (KeypadButton)view;
                    if (child.Text == "DEL" || child.Text == "^" || child.Text.Length != 1)
                        continue;

                    letterButtons.Add(child);
                }
            }
        }

        private void Value_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();

            if(OnKeypadValueEntered != null)
            {
                string value = ((KeypadButton)sender).Value;
                OnKeypadValueEntered(value);
            }
        }

        private void Delete_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();

            if(OnKeypadDelete != null)
            {
                OnKeypadDelete();
            }
        }

        /// <summary>
        /// The first collected letter decides the current case: "A" equals its upper form, so
        /// everything goes lower; "a" does not, so everything goes upper.
        /// </summary>
        private void Case_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();
            if (letterButtons[0].Text == letterButtons[0].Text.ToUpper())
                applyLowerCase();
            else
                applyUpperCase();
        }

        private void applyLowerCase()
        {
            // The icon shows the case the next tap will switch to, so lower-case letters get the
            // upper-case icon.
            btnCase.IconImage = ImageSource.FromResource("Shared.Resources.Images.keypad_uppercase.png");
            foreach(KeypadButton letter in letterButtons)
            {
                letter.Text = letter.Text.ToLower();
                // Value is changed with Text so the character raised by Value_Clicked matches the
                // label the user sees.
                letter.Value = letter.Value.ToLower();
            }
        }

        private void applyUpperCase()
        {
            btnCase.IconImage = ImageSource.FromResource("Shared.Resources.Images.keypad_lowercase.png");
            foreach (KeypadButton letter in letterButtons)
            {
                letter.Text = letter.Text.ToUpper();
                letter.Value = letter.Value.ToUpper();
            }
        }

        /// <summary>
        /// Passes the full allowed list along with the chosen keypad so the listener can build the
        /// next keyboard with the same choices.
        /// </summary>
        private void TogglePanel_KeypadToggled(string nextKeypad)
        {
            OnKeypadChanged?.Invoke(keyboardsAllowed, nextKeypad);
        }

        private void Numeric_Clicked(object sender, EventArgs e)
        {

        }

        private void Symbol_Clicked(object sender, EventArgs e)
        {

        }

        private void Space_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();

            if (OnKeypadValueEntered != null)
            {
                OnKeypadValueEntered(" ");
            }
        }

        private void Done_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();

            if(OnKeypadDismissed != null)
            {
                OnKeypadDismissed();
            }
        }

        private void Okay_Clicked(object sender, EventArgs e)
        {
            audio.KeyboardClick();

            if (OnKeypadAccepted != null)
            {
                OnKeypadAccepted();
            }
        }

        public bool AllowDismiss
        {
            get { return this.allowDismiss; }
            // Keeps the dismiss button's visibility in step with the flag; until this setter runs,
            // the button's visibility comes from the XAML and not from the default of true.
            set
            {
                this.allowDismiss = value;
                this.btnDismiss.IsVisible = this.allowDismiss;
            }
        }

        bool allowDismiss = true;
    }
}
