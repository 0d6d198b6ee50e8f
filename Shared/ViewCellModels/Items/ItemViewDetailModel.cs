using System;
using Shared.Controls.Buttons;
using Shared.Ordering.Elements;

namespace Shared.ViewCellModels.Items
{
    /// <summary>
    /// The item tile at the top of the detail page. The page swaps in its own plus command, which
    /// opens the keypad.
    /// </summary>
    public class ItemViewDetailModel : ItemViewCellModel
    {
        public ItemViewDetailModel(Item item, Action<Item, TileFlagButtonModel> onFlagClicked) : base(item, onFlagClicked)
        {
        }
    }
}
