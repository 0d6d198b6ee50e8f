using Shared.Ordering.Elements.Enums;

namespace Shared.Ordering.Elements.Helpers
{
    /// <summary>
    /// Compares a checked-in line's counted quantity with what its details say was shipped.
    /// </summary>
    public class CheckInItemHelper
    {
        /// <summary>
        /// A line without details, or whose CheckInQty is negative (the default), was not on the
        /// shipment: OFFLIST. A quantity still at the default is SHIPPED, meaning not counted yet.
        /// </summary>
        public CheckInStatus GetStatus(Item item)
        {
            var detail = item.Details;

            if (detail == null || detail.CheckInQty < 0)
            {
                return CheckInStatus.OFFLIST;
            }

            if (item.Qty == detail.DefaultQty)
            {
                return CheckInStatus.SHIPPED;
            }

            if (item.Qty < detail.CheckInQty)
            {
                return CheckInStatus.UNDER;
            }

            if (item.Qty == detail.CheckInQty)
            {
                return CheckInStatus.RIGHTON;
            }

            return CheckInStatus.OVER;
        }
    }
}
