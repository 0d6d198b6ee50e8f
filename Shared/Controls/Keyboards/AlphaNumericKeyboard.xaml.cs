/*
 * An on-screen alphanumeric keyboard built on a Grid, whose button handlers play a click sound
 * through the platform IAudio service and then report input to listeners through the IKeyboard
 * events. Letter keys are collected once after the XAML loads, so the case key can switch their
 * shown text and emitted value together. A toggle panel, set up from the list of allowed
 * keyboards, lets the user ask for another keyboard; that request is forwarded unchanged through
 * OnKeypadChanged.
 */
using System;
using System.Collections.Generic;
using Shared.Controls.Buttons;
using Shared.ServiceInterfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Keyboards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlphaNumericKeyboard : Grid, IKeyboard
    {
        private string[] keyboardsAllowed = new string[0];
        private List<KeypadButton> letterButtons = new List<KeypadButton>();
        private IAudio audio;
        private bool isFirstTap = false;

        public event OnKeypadValueEnteredHandler OnKeypadValueEntered;
        public event OnKeypadDeleteHandler OnKeypadDelete;
        public event OnKeypadDismissedHandler OnKeypadDismissed;
        public event OnKeypadAcceptedHandler OnKeypadAccepted;
        public event OnKeypadChangedHandler OnKeypadChanged;

        private bool allowDismiss = true;

        public View View => this;

        /// <summary>
        /// Base height is 251, plus a 40-high toggle row only when more than one keyboard is
        /// allowed, e.g. two allowed gives 291.
        /// </summary>
        public double KeypadHeight => 251 + KeypadToggleRowHeight;
        public double KeypadToggleRowHeight => KeypadToggleVisible ? 40 : 0;

        public bool KeypadToggleVisible => keyboardsAllowed.Length > 1;

        public bool AllowDismiss
        {
            get { return this.allowDismiss; }
            set
            {
                this.allowDismiss = value;
                // Hides or shows the dismiss button so it matches the flag.
                btnDismiss.IsVisible = this.allowDismiss;
            }

        }

        public AlphaNumericKeyboard(string[] keyboardsAllowed)
        {
            this.keyboardsAllowed = keyboardsAllowed;
            this.audio = DependencyService.Get<IAudio>();

            // Must run before constructLetterButtonList, which reads the row grids that the XAML
            // creates here.
            InitializeComponent();

            this.constructLetterButtonList();

            // The toggle panel gets the full allowed list and is told this keyboard is the
            // alphanumeric one.
            togglePanel.Construct(keyboardsAllowed, KeyboardTypes.AlphaNumeric);
            togglePanel.KeypadToggled += TogglePanel_KeypadToggled;
        }

        /// <summary>
        /// Gathers only exact KeypadButton instances whose Text is a single letter, e.g. "q" is
        /// kept while "1", "DEL" and "^" are not.
        /// </summary>
        private void constructLetterButtonList()
        {
            Grid[] grids = { this.gridRow0, this.gridRow1, this.gridRow2, this.gridRow3 };
            foreach (Grid grid in grids)
                foreach (View v in grid.Children)
                    if (v.GetType() == typeof(KeypadButton))
                    {
                        KeypadButton button = v as KeypadButton;
                        if (button.Text != "DEL" && button.Text != "^" && button.Text.Length == 1 && char.IsLetter(button.Text[0]))
                            this.letterButtons.Add(button);
                    }
        }

        /// <summary>
        /// The click sound plays even when nobody listens; the sent text is the button's Value,
        /// which case changes keep in step with Text.
        /// </summary>
        private void Value_Clicked(object sender, EventArgs e)
        {
            this.audio.KeyboardClick();
            if (OnKeypadValueEntered != null)
            {
                var button = sender as KeypadButton;
                string val = button.Value;

                OnKeypadValueEntered.Invoke(val);
            }
        }

        private void Delete_Clicked(object sender, EventArgs e)
        {
            this.audio.KeyboardClick();
            if (OnKeypadDelete != null)
                OnKeypadDelete.Invoke();
        }

        private void Case_Clicked(object sender, EventArgs e)
        {
            this.audio.KeyboardClick();
            // The first letter button stands for all of them, so at least one letter button is
            // needed; "A" equals its uppercase form, so the keys switch to lowercase.
            if (this.letterButtons[0].Text == this.letterButtons[0].Text.ToUpper())
                this.applyLowerCase();
            else
                this.applyUpperCase();
        }

        private void applyLowerCase()
        {
            // While letters are lowercase the key shows the uppercase image, and applyUpperCase
            // does the reverse.
            this.btnCase.IconImage = ImageSource.FromResource("Shared.Resources.Images.keypad_uppercase.png");
            foreach (KeypadButton button in this.letterButtons)
            {
                button.Text = button.Text.ToLower();
                // Value is changed too, so the typed character matches the shown letter.
                button.Value = button.Value.ToLower();
            }
        }

        private void applyUpperCase()
        {
            this.btnCase.IconImage = ImageSource.FromResource("Shared.Resources.Images.keypad_lowercase.png");
            foreach (KeypadButton button in this.letterButtons)
            {
                button.Text = button.Text.ToUpper();
                button.Value = button.Value.ToUpper();
            }
        }

        private void TogglePanel_KeypadToggled(string nextKeypad)
        {
            // Listeners get the allowed list together with the chosen keyboard so they can build
            // the next one.
            this.OnKeypadChanged?.Invoke(this.keyboardsAllowed, nextKeypad);
        }

        private void Numeric_Clicked(object sender, EventArgs e)
        {
        }

        private void Symbol_Clicked(object sender, EventArgs e)
        {
        }

        private void Space_Clicked(object sender, EventArgs e)
        {
            this.audio.KeyboardClick();
            if (OnKeypadValueEntered != null)
                OnKeypadValueEntered.Invoke(" ");
        }

        private void Done_Clicked(object sender, EventArgs e)
        {
            this.audio.KeyboardClick();
            if (OnKeypadDismissed != null)
                OnKeypadDismissed.Invoke();
        }

        private void Okay_Clicked(object sender, EventArgs e)
        {
            this.audio.KeyboardClick();
            if (OnKeypadAccepted != null)
                OnKeypadAccepted.Invoke();
        }
    }
}
