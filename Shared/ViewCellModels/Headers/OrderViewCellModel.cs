/*
 * Wraps an order as a header list cell, adding a type caption worked out from the order on every
 * read and a live total model built only on first use.
 */
using Shared.Ordering.Headers;
using Shared.Ordering.Helpers;
using Shared.ViewModels.Ordering.Submodels;

namespace Shared.ViewCellModels.Headers
{
    /// <summary>
    /// An order in a header list, with its live total.
    /// </summary>
    public class OrderViewCellModel : HeaderViewCellModel
    {
        private LiveTotalModel totalModel;

        public Order Order { get; private set; }

        public OrderViewCellModel(Order order) : base(order)
        {
            Order = order;
        }

        public override string OrderType => new OrderHeaderHelper(Order).TypeHeader;

        public LiveTotalModel TotalModel
        {
            get
            {
                // Created once on first read and then reused, so every binding to TotalModel
                // shares one instance.
                if (totalModel == null)
                {
                    totalModel = new LiveTotalModel(Order);
                }

                return totalModel;
            }
        }
    }
}
