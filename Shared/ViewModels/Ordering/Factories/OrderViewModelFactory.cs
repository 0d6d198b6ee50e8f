using System.Linq;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Enums;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;

namespace Shared.ViewModels.Ordering.Factories
{
    /// <summary>
    /// Picks the order screen's view model: check-in when a check-in filter is among the
    /// parameters, multiple quantity for the multiple-quantity header types, the plain order
    /// screen for every other type (its tiles and cells follow the header type by themselves).
    /// </summary>
    public class OrderViewModelFactory
    {
        private Order order;
        private object[] parameters;

        public OrderViewModelFactory(Order order, params object[] parameters)
        {
            this.order = order;
            this.parameters = parameters ?? new object[0];
        }

        public OrderViewModel Create(INavigation navigation)
        {
            var filter = parameters.OfType<CheckInFilterItem>().FirstOrDefault();

            if (filter != null)
            {
                return new CheckInViewModel(navigation, order, filter);
            }

            switch (new ParameterReader(order.Parameters).TypeOfHeader)
            {
                case TypeOfHeader.MultipleQty:
                case TypeOfHeader.ParMultipleQty:
                    return new MultipleQtyOrderViewModel(navigation, order);
                default:
                    return new OrderViewModel(navigation, order);
            }
        }
    }
}
