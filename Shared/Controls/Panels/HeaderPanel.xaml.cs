/*
 * Backs the header bar with bindable properties and two tap handlers. The hamburger handler builds
 * a HamburgerMenuPopup from HamburgerHeader and MenuOptions. It also passes the popup a callback
 * that forwards the chosen action to SlideoutCommand, so the popup never holds the command itself.
 * The help handler pushes a help page for ScreenTag onto the panel's own Navigation.
 * VersionEnabled fills the version label as soon as it turns on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Shared.Controls.Popups;
using Shared.Views.Help;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Panels
{
    /// <summary>
    /// The bar at the top of every page: the page's top and bottom lines, the offline notice and
    /// the page view model's header colours. SettingsEnabled shows the hamburger that slides out
    /// MenuOptions; a chosen line runs SlideoutCommand with its action. HelpEnabled shows a help
    /// key that opens the help for ScreenTag; VersionEnabled shows the app version.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderPanel : Grid
    {
        public static readonly BindableProperty TopLineProperty = BindableProperty.Create(nameof(TopLine), typeof(string), typeof(HeaderPanel), null, BindingMode.OneWay);
        public static readonly BindableProperty BottomLineProperty = BindableProperty.Create(nameof(BottomLine), typeof(string), typeof(HeaderPanel), null, BindingMode.OneWay);
        /// <summary>
        /// Defaults to OPTIONS, so a page that enables the menu without naming a heading still gets
        /// one.
        /// </summary>
        public static readonly BindableProperty HamburgerHeaderProperty = BindableProperty.Create(nameof(HamburgerHeader), typeof(string), typeof(HeaderPanel), "OPTIONS", BindingMode.OneWay);
        /// <summary>
        /// Null is allowed here; Hamburger_Tapped replaces it with an empty array, so the popup
        /// then shows only its heading.
        /// </summary>
        public static readonly BindableProperty MenuOptionsProperty = BindableProperty.Create(nameof(MenuOptions), typeof(IEnumerable<HamburgerMenuItem>), typeof(HeaderPanel), null, BindingMode.OneWay);
        public static readonly BindableProperty SlideoutCommandProperty = BindableProperty.Create(nameof(SlideoutCommand), typeof(ICommand), typeof(HeaderPanel), null, BindingMode.OneWay);
        public static readonly BindableProperty SettingsEnabledProperty = BindableProperty.Create(nameof(SettingsEnabled), typeof(bool), typeof(HeaderPanel), false, BindingMode.OneWay);
        public static readonly BindableProperty HelpEnabledProperty = BindableProperty.Create(nameof(HelpEnabled), typeof(bool), typeof(HeaderPanel), false, BindingMode.OneWay);
        /// <summary>
        /// Only a change to true writes the label, e.g. version 2.1 gives v2.1. Turning it back to
        /// false leaves the text in place, and the default false never runs this callback.
        /// </summary>
        public static readonly BindableProperty VersionEnabledProperty = BindableProperty.Create(nameof(VersionEnabled), typeof(bool), typeof(HeaderPanel), false, BindingMode.OneWay,
                propertyChanged: (b, o, n) => { if ((bool)n) ((HeaderPanel)b).lblVersion.Text = "v" + AppInfo.VersionString; });
        public static readonly BindableProperty ScreenTagProperty = BindableProperty.Create(nameof(ScreenTag), typeof(string), typeof(HeaderPanel), null, BindingMode.OneWay);

        public string TopLine { get { return (string)GetValue(TopLineProperty); } set { SetValue(TopLineProperty, value); } }
        public string BottomLine { get { return (string)GetValue(BottomLineProperty); } set { SetValue(BottomLineProperty, value); } }
        public string HamburgerHeader { get { return (string)GetValue(HamburgerHeaderProperty); } set { SetValue(HamburgerHeaderProperty, value); } }
        public IEnumerable<HamburgerMenuItem> MenuOptions { get { return (IEnumerable<HamburgerMenuItem>)GetValue(MenuOptionsProperty); } set { SetValue(MenuOptionsProperty, value); } }
        public ICommand SlideoutCommand { get { return (ICommand)GetValue(SlideoutCommandProperty); } set { SetValue(SlideoutCommandProperty, value); } }
        public bool SettingsEnabled { get { return (bool)GetValue(SettingsEnabledProperty); } set { SetValue(SettingsEnabledProperty, value); } }
        public bool HelpEnabled { get { return (bool)GetValue(HelpEnabledProperty); } set { SetValue(HelpEnabledProperty, value); } }
        public bool VersionEnabled { get { return (bool)GetValue(VersionEnabledProperty); } set { SetValue(VersionEnabledProperty, value); } }
        public string ScreenTag { get { return (string)GetValue(ScreenTagProperty); } set { SetValue(ScreenTagProperty, value); } }

        public HeaderPanel()
        {
            // InitializeComponent loads the markup, which supplies the lblVersion label that the
            // VersionEnabled callback writes to.
            InitializeComponent();
        }

        /// <summary>
        /// Builds a fresh popup on every tap, so MenuOptions and HamburgerHeader are read as they
        /// are at that moment. The callback checks CanExecute with the chosen action, and a null
        /// SlideoutCommand makes a choice do nothing.
        /// </summary>
        async void Hamburger_Tapped(object sender, EventArgs e)
        {
            var menu = new HamburgerMenuPopup(HamburgerHeader, MenuOptions ?? new HamburgerMenuItem[0], action =>
            {
                if (SlideoutCommand != null && SlideoutCommand.CanExecute(action))
                    SlideoutCommand.Execute(action);
            });
            // Goes on the popup stack rather than the page stack, so the current page stays
            // beneath the dimmed overlay.
            await PopupNavigation.PushAsync(menu, true);
        }

        async void Help_Tapped(object sender, EventArgs e)
        {
            // Pushed without animation; ScreenTag is passed on as is, including null when a page
            // leaves it unset.
            await Navigation.PushAsync(new PageHelpView(ScreenTag), false);
        }
    }
}
