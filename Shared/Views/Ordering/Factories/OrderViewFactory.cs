using Shared.Controls.Pages;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;

namespace Shared.Views.Ordering.Factories
{
    /// <summary>
    /// Builds the order screen for an order; with a check-in filter, the check-in screen for the
    /// lines of that tote or package.
    /// </summary>
    public static class OrderViewFactory
    {
        public static ELRANEXContentPage Create(Order order)
        {
            return new OrderView(order);
        }

        public static ELRANEXContentPage Create(Order order, CheckInFilterItem filter)
        {
            return new OrderView(order, filter);
        }
    }
}
