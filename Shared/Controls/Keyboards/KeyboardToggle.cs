/*
 * Builds a row of equal-width captions, one for each allowed keypad name, and reports taps through
 * KeypadToggled. Construct clears its children and columns before building, so it can be called
 * again whenever the current keypad changes. The current keypad gets the light background and no
 * tap handler. Every other keypad gets the dark background and raises the event with its own name.
 */
using System;
using Xamarin.Forms;

namespace Shared.Controls.Keyboards
{
    /// <summary>
    /// The row above a keypad with one key per allowed keypad. The keypad showing is marked; a
    /// tap on another raises KeypadToggled with its name.
    /// </summary>
    public class KeyboardToggle : Grid
    {
        public delegate void OnKeypadToggledHandler(string nextKeypad);
        public event OnKeypadToggledHandler KeypadToggled;

        public KeyboardToggle()
        {
            ColumnSpacing = 1;
            RowSpacing = 0;
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
        }

        /// <summary>
        /// If currentKeyboard is not in the array, every caption can be tapped. An empty array
        /// leaves the row empty.
        /// </summary>
        public void Construct(string[] keyboardsAllowed, string currentKeyboard)
        {
            Children.Clear();
            ColumnDefinitions.Clear();

            for (int i = 0; i < keyboardsAllowed.Length; i++)
            {
                var keyboard = keyboardsAllowed[i];
                var current = keyboard == currentKeyboard;
                // Each column has a star width of 1, so with three keypads each caption takes a
                // third of the width.
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var label = new Label
                {
                    Text = KeyboardTypes.Caption(keyboard),
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // SetDynamicResource keeps the colour tied to the resource key, so changing that
                // app resource later recolours the caption.
                label.SetDynamicResource(BackgroundColorProperty, current ? "colorBackgroundLight" : "colorBackgroundDark");
                label.SetDynamicResource(Label.TextColorProperty, "fontLight");

                if (!current)
                {
                    var tap = new TapGestureRecognizer();
                    // The lambda captures the keyboard variable declared inside the loop, so each
                    // caption reports its own name and not the last one.
                    tap.Tapped += (sender, e) => KeypadToggled?.Invoke(keyboard);
                    label.GestureRecognizers.Add(tap);
                }

                // Caption i goes in column i of row 0. No row definitions are added, so the grid
                // has a single row.
                Children.Add(label, i, 0);
            }
        }
    }
}
