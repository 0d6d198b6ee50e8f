/*
 * Shows an order dashboard page without a navigation bar, with a view model built from the page's
 * navigation, button grid and order as its binding context; taps on carousel cells run their cell
 * model's command.
 */
using System;
using Xamarin.Forms;

namespace Shared.Views.Dashboards
{
	public partial class OrderDashboardView : global::Shared.Controls.Pages.ELRANEXContentPage
	{
		public OrderDashboardView (Shared.Ordering.Headers.Order order)
		{
			InitializeComponent ();
			
			NavigationPage.SetHasNavigationBar(this, false);
			// Lets the cart image take touches itself.
			imageCart.InputTransparent = false;
			this.BindingContext = new Shared.ViewModels.Dashboards.OrderDashboardViewModel(this.Navigation, this.gridButtons, order);
		}

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var model = (sender as Shared.ViewCells.Dashboards.DashboardCarouselViewCell).BindingContext as Shared.ViewCellModels.Dashboards.DashboardViewCellModel;

            // The cell model is both the command's owner and its parameter; it runs only if the
            // command allows it.
            if (model.itemTappedCommand.CanExecute(model))
            {
                model.itemTappedCommand.Execute(model);
            }
        }
	}
}
