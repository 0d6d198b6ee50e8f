/*
 * Shows a help page with its navigation bar hidden and binds it to a view model that gets the
 * page's navigation plus an optional startup failure flag and error message.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using iOSPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

using Shared.Controls.Pages;
using Shared.ViewModels.Help;

namespace Shared.Views.Help
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageSafeView : ELRANEXContentPage
	{
		public PageSafeView(Boolean startupFailure = false, String startupError = "")
		{
			// Loads the XAML first so its elements exist before the binding context is assigned.
			this.InitializeComponent();

			// clear the navbar
			NavigationPage.SetHasNavigationBar(this, false);

			// create the view model
			this.BindingContext = new PageSafeViewModel(this.Navigation, startupFailure, startupError);
		}
	}
}
