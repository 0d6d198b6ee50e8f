using System.Linq;
using Shared.Ordering.Headers;

namespace Shared.Ordering.Helpers
{
    /// <summary>
    /// The second header line of an order's screens.
    /// </summary>
    public class OrderHeaderHelper
    {
        private Order order;

        public OrderHeaderHelper(Order order)
        {
            this.order = order;
        }

        /// <summary>
        /// The chosen order types from the top level down, e.g. "ORDER - STANDARD".
        /// </summary>
        public string TypeHeader
        {
            get
            {
                return string.Join(" - ", order.Types.Select(x => x.Description).Where(x => !string.IsNullOrEmpty(x))).ToUpper();
            }
        }

        /// <summary>
        /// The supplier's labelled extra values of the order's customer, e.g. "ROUTE 12 - TUESDAY";
        /// the type header when the customer has none.
        /// </summary>
        public string CustomHeader
        {
            get
            {
                var customer = order.Customers.FirstOrDefault();

                if (customer == null)
                {
                    return TypeHeader;
                }

                var extras = new[] { customer.Extra1Display, customer.Extra2Display, customer.Extra3Display }.Where(x => !string.IsNullOrEmpty(x)).ToList();

                return extras.Count > 0 ? string.Join(" - ", extras).ToUpper() : TypeHeader;
            }
        }
    }
}
