/*
 * Page for text input on one option of an item; the constructor builds and binds the view model
 * and relays its back and done callbacks to OnBack and OnDone, and appearing focuses the entry
 * after a delay.
 */
using Shared.Delegates;
using Shared.ViewModels.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shared.Ordering.Elements.Auxiliary;
using System.Threading.Tasks;
using Shared.Views.Options.Interfaces;
using Shared.Ordering.Elements;
using Shared.Controls.Pages;

namespace Shared.Views.Options
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OptionTextView : ELRANEXContentPage, IOptionView
	{
		public Delegates.Delegates.OnDoneDelegate OnDone { get; set; }
		public Delegates.Delegates.OnBackDelegate OnBack { get; set; }

		public new ContentPage Page
		{
			get { return this; }
		}

		public OptionTextView(Item item, Option option, bool keepAliveOnDone)
		{
			InitializeComponent();

            // hide nav bar that is still defaulted to existing
            NavigationPage.SetHasNavigationBar(this, false);

            var viewModel = new OptionTextViewModel(base.Navigation, item, option, keepAliveOnDone);
            gridItemTile.Children.Add(viewModel.CreateItemTile());

			BindingContext = viewModel;

			viewModel.OnBack = () =>
			{
				OnBack?.Invoke();
			};

			// The done callback passes the constructor's option and ignores the view model's
			// argument; a null OnDone does nothing.
			viewModel.OnDone = (object obj) =>
			{
				OnDone?.Invoke(option);
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			Device.BeginInvokeOnMainThread(async () =>
			{
				// Focus is set 250 ms later on the main thread, not directly in OnAppearing.
				await Task.Delay(250);
				entry.Focus();
			});
		}
	}
}
