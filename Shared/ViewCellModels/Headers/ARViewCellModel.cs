using Shared.Ordering.Headers;

namespace Shared.ViewCellModels.Headers
{
    /// <summary>
    /// An AR in a header list, showing the payment taken.
    /// </summary>
    public class ARViewCellModel : HeaderViewCellModel
    {
        public AR AR { get; private set; }

        public ARViewCellModel(AR ar) : base(ar)
        {
            AR = ar;
        }

        public override string OrderType => "AR";

        /// <summary>
        /// The payment taken, cash plus check.
        /// </summary>
        public override string ExtraDisplay => "$" + (AR.Cash + AR.Check).ToString("F2");
    }
}
