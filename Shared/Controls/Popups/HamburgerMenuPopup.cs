/*
 * Builds the whole menu in the constructor: a dimmed overlay, a heading, then one 48-high label
 * per item, stacked in a scroll view pinned to the left. Taps are attached only to lines with
 * text. A tap closes the popup and then calls onSelected with the item's ToString, which is its
 * Action, or its Text when Action is empty.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Shared.Controls.Panels;
using Xamarin.Forms;

namespace Shared.Controls.Popups
{
    /// <summary>
    /// The header's slide-out menu: a panel down the left side with a heading and one line per
    /// menu item. Choosing a line closes the menu and hands its action on; blank lines only
    /// separate; a tap beside the panel closes it.
    /// </summary>
    public class HamburgerMenuPopup : PopupPage
    {
        public HamburgerMenuPopup(string header, IEnumerable<HamburgerMenuItem> items, Action<string> onSelected)
        {
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.4);

            var lines = new StackLayout { Spacing = 0 };

            var heading = new Label { Text = header, FontSize = 16, FontAttributes = FontAttributes.Bold, Padding = new Thickness(12, 16), VerticalTextAlignment = TextAlignment.Center };
            heading.SetDynamicResource(Label.TextColorProperty, "fontLight");
            heading.SetDynamicResource(BackgroundColorProperty, "colorBackgroundDark");
            lines.Children.Add(heading);

            // items must not be null; HeaderPanel passes an empty array in that case.
            foreach (var item in items)
            {
                var line = new Label { Text = item.Text, FontSize = 16, FontAttributes = FontAttributes.Bold, Padding = new Thickness(12, 0), HeightRequest = 48, VerticalTextAlignment = TextAlignment.Center };
                line.SetDynamicResource(Label.TextColorProperty, "fontDark");
                // Alert is tested first, so an item marked both Alert and Warning shows red.
                if (item.Alert)
                    line.BackgroundColor = Color.FromHex("#F00000");
                else if (item.Warning)
                    line.BackgroundColor = Color.FromHex("#F2D95C");

                // Blank lines get no tap, so a separator can never send an empty action.
                if (!string.IsNullOrEmpty(item.Text))
                {
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += async (sender, e) =>
                    {
                        // The popup is removed before onSelected runs, so the action starts with
                        // the menu already gone.
                        await PopupNavigation.PopAsync(false);
                        onSelected(item.ToString());
                    };
                    line.GestureRecognizers.Add(tap);
                }
                lines.Children.Add(line);
            }

            // The scroll view lets the lines scroll when they outgrow the screen height.
            Content = new ScrollView
            {
                Content = lines,
                WidthRequest = 260,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };
        }
    }
}
