using Shared.Ordering.Headers;
using Shared.ViewCellModels.Headers;

namespace Shared.ViewModels.Headers
{
    /// <summary>
    /// Options of an AR in the list: send and delete.
    /// </summary>
    public class ARHeaderPopupViewModel : HeaderPopupViewModel
    {
        public ARViewCellModel ARModel { get; private set; }

        public ARHeaderPopupViewModel(AR ar) : base(ar)
        {
            ARModel = new ARViewCellModel(ar);
        }
    }
}
