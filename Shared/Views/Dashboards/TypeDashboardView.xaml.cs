/*
 * Dashboard page that hides its navigation bar, gives navigation, the button grid and its
 * constructor arguments to a view model, and routes carousel cell taps to the tapped cell model's
 * command.
 */
using Shared.TemplateSelectors.Headers;
using Shared.Controls.Pages;
using Shared.Extensions;
using Shared.Ordering.Headers.Architects;
using Shared.ViewCells.Dashboards;
using Shared.ViewCellModels.Dashboards;
using Shared.ViewModels.Dashboards;
using Shared.WebApi.Objects;
using Syncfusion.SfCarousel.XForms;
using Xamarin.Forms;
using Shared.Delegates;

namespace Shared.Views.Dashboards {
	public partial class TypeDashboardView : ELRANEXContentPage {
		public TypeDashboardView(HeaderArchitect architect, TypePrompt prompt, Delegates.Delegates.OnHeaderCreatedDelegate onHeaderCreated) {
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

	        // BL in ViewModel
			BindingContext = new TypeDashboardViewModel(Navigation, gridButtons, architect, prompt, onHeaderCreated);
		}

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e) {
            // A sender or binding context of another type makes a cast yield null, so the next
            // member access throws.
            var widgetCellModel = (sender as DashboardCarouselViewCell).BindingContext as DashboardTypeViewCellModel;
            // The cell model is the command parameter, so the command runs only if it allows that
            // cell.
            if (widgetCellModel.itemTappedCommand.CanExecute(widgetCellModel))
                widgetCellModel.itemTappedCommand.Execute(widgetCellModel);
        }
	}
}
