using System.Collections.Generic;
using Shared.Ordering.Elements;

namespace Shared.ViewModels.History
{
    /// <summary>
    /// The item's past orders, as the server sent them with its details.
    /// </summary>
    public class HistoryPopupViewModel : Base.BasePopupViewModel
    {
        public List<global::Shared.Ordering.Elements.Auxiliary.History> History { get; set; }

        public HistoryPopupViewModel(Item item)
        {
            History = item.Details?.HistoryList ?? new List<global::Shared.Ordering.Elements.Auxiliary.History>();
        }
    }
}
