using Shared.Ordering.Headers;
using Shared.ViewCellModels.Headers;

namespace Shared.ViewCellModels.Sending
{
    /// <summary>
    /// An AR offered for sending; one with missing requirements can't be picked.
    /// </summary>
    public class SelectARViewCellModel : ARViewCellModel
    {
        public SelectARViewCellModel(AR ar) : base(ar)
        {
        }

        public override bool AllowSelect => !Incomplete;
    }
}
