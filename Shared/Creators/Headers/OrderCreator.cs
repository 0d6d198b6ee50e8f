using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Shared.Controls.Pages;
using Shared.General;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Containers;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.Views.Categories;
using Shared.Views.CheckIn;
using Shared.Views.Dashboards;
using Shared.Views.Instructions;
using Shared.Views.Ordering.Factories;
using Shared.WebApi;

namespace Shared.Creators.Headers
{
    /// <summary>
    /// Takes an order to its screen: the order dashboard when the order has dashboard items, else
    /// the order screen. A new order is first saved and listed (a temporary one is neither), and
    /// its startups run one after another before the screen opens.
    /// </summary>
    public class OrderCreator
    {
        public Delegates.Delegates.OnHeaderCreatedDelegate HeaderCreated;

        private INavigation navigation;
        private Settings settings;
        private Order order;
        private bool started;
        private List<Startup> startups = new List<Startup>();

        public OrderCreator(INavigation navigation, Settings settings, Order order)
        {
            this.navigation = navigation;
            this.settings = settings;
            this.order = order;
        }

        /// <summary>
        /// Each call runs the next startup still to do, whose page calls Next again when done;
        /// with none left the order's screen opens.
        /// </summary>
        public async void Next()
        {
            if (!started)
            {
                started = true;

                // An order already listed is being reopened: no startups again.
                if (!HeaderContainer.All.Contains(order))
                {
                    if (!order.Temporary)
                    {
                        order.Save(true);
                        HeaderContainer.Add(order);
                    }
                    startups.AddRange(order.Startups);
                    HeaderCreated?.Invoke(order);
                }
            }

            while (startups.Count > 0)
            {
                var startup = startups[0];
                startups.RemoveAt(0);

                var page = await startupPage(startup);
                if (page != null)
                {
                    await navigation.PushAsync(page, false);
                    return;
                }
            }

            ELRANEXContentPage view;
            if (order.DashboardItems.Count > 0)
                view = new OrderDashboardView(order);
            else if (new ParameterReader(order.Parameters).IsCheckIn)
                view = await checkInView();
            else
                view = OrderViewFactory.Create(order);

            await navigation.PushAsync(view, false);
        }

        /// <summary>
        /// A check-in starts at the server's first level of totes or packages; with none, every
        /// item is checked in on the order screen.
        /// </summary>
        private async System.Threading.Tasks.Task<ELRANEXContentPage> checkInView()
        {
            await LoadingPage.Show("retrieving totes...");
            var response = await new WebApiOrder(settings).CheckInFilter(settings.User, order.Customers, order.Types, new CheckInFilter());
            await LoadingPage.Hide();

            if (response.Populated)
                return new CheckInFilterView(order, response.Filter);
            return OrderViewFactory.Create(order, new CheckInFilterItem() { Abbrev = "*" });
        }

        /// <summary>
        /// "instructions" asks the order's instructions; "list" opens the category tree, from the
        /// comma-separated categories in the startup's parameters or from the top. Any other
        /// action has no page.
        /// </summary>
        private async System.Threading.Tasks.Task<Page> startupPage(Startup startup)
        {
            switch ((startup.Action ?? "").ToLower())
            {
                case "instructions":
                    if (order.Instructions.Count == 0) { return null; }
                    var instructionView = new InstructionView(order);
                    instructionView.OnDone = obj => Next();
                    return instructionView;

                case "list":
                    var categories = (startup.Parameters ?? "").Split(',').Where(x => x.Trim() != "").Select(x => new Category(x.Trim())).ToList();

                    await LoadingPage.Show("retrieving categories...");
                    var response = await new WebApiCategory(settings).Get(settings.User, order, categories);
                    await LoadingPage.Hide();

                    var categoryView = new StartupCategoryView(startup, order, response.CategorySet, response.Categories, categories);
                    categoryView.OnDone = obj => Next();
                    return categoryView;
            }

            return null;
        }
    }
}
