using System.Linq;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Containers;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Base;
using Shared.Setup;
using Shared.Views.Dashboards;
using Shared.Views.Ordering.Factories;

namespace Shared.Ordering.Helpers
{
    /// <summary>
    /// Finds an open header (an order, survey or AR) of the same customer and type, for types that
    /// allow only one, so it is reopened instead of a second one being created.
    /// </summary>
    public class OrderTypeHelper
    {
        private Customer customer;
        private Type type;
        private Settings settings;
        private Header existing;

        public bool ShowAlertBeforeNavigating { get; set; } = true;

        /// <summary>
        /// Treats every type as allowing only one order per customer.
        /// </summary>
        public bool ForceUseOnlyOne { get; set; }

        public OrderTypeHelper(Customer customer, Type type, Settings settings)
        {
            this.customer = customer;
            this.type = type;
            this.settings = settings;
        }

        /// <summary>
        /// False until both a customer and a type are chosen. Only unsent, undeleted headers count.
        /// </summary>
        public bool UseExisting()
        {
            if (customer == null || type == null || (!type.AllowOnlyOne && !ForceUseOnlyOne))
            {
                return false;
            }

            HeaderContainer.Populate(settings);

            existing = HeaderContainer.All.FirstOrDefault(x => !x.Sent && !x.Deleted
                && x.Customers.Any(c => c.Number == customer.Number)
                && x.Types.Any(t => t.Key == type.Key && t.Value == type.Value));

            return existing != null;
        }

        /// <summary>
        /// Opens the header UseExisting found, on the dashboard when that is the home screen.
        /// </summary>
        public async void Navigate(INavigation navigation)
        {
            if (existing == null)
            {
                return;
            }

            if (ShowAlertBeforeNavigating)
            {
                await Application.Current.MainPage.DisplayAlert("Existing Order", "This customer already has an open order of this type, so it will be opened.", "Okay");
            }

            // An AR opens its menu and a survey its own screen, as their creators open them.
            if (existing is AR ar)
            {
                new Shared.Creators.Headers.ARCreator(navigation, settings, ar).Next();
                return;
            }
            if (new ParameterReader(existing.Parameters).TypeOfHeader == Enums.TypeOfHeader.Survey)
            {
                new Shared.Creators.Headers.SurveyCreator(navigation, settings, (Order)existing).Next();
                return;
            }

            Page page;

            if (new SettingsReader(settings).HomeScreen == "dashboard")
            {
                page = new OrderDashboardView((Order)existing);
            }
            else
            {
                page = OrderViewFactory.Create((Order)existing);
            }

            await navigation.PushAsync(page, false);
        }
    }
}
