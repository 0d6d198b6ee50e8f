using Shared.Ordering.Headers;
using Shared.ViewCellModels.Headers;

namespace Shared.ViewCellModels.Sending
{
    /// <summary>
    /// An order offered for sending; one with missing requirements can't be picked.
    /// </summary>
    public class SelectOrderViewCellModel : OrderViewCellModel
    {
        public SelectOrderViewCellModel(Order order) : base(order)
        {
        }

        public override bool AllowSelect => !Incomplete;
    }
}
