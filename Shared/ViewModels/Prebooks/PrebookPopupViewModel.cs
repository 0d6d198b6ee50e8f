using System.Collections.Generic;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.ViewModels.Prebooks
{
    /// <summary>
    /// The item's prebooked or reserved quantities, each with its date.
    /// </summary>
    public class PrebookPopupViewModel : Base.BasePopupViewModel
    {
        public List<ForceOut> Prebooks { get; set; }

        public PrebookPopupViewModel(Item item)
        {
            Prebooks = item.Details?.ForceOutList ?? new List<ForceOut>();
        }
    }
}
