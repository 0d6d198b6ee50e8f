/*
 * Gives a popup the component list from an item's details, keeping a reference to the same list
 * object rather than a copy.
 */
using System.Collections.Generic;
using Shared.Commands;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.ViewModels.Components
{
    public class ComponentPopupViewModel : Base.BasePopupViewModel
    {
        public List<Component> Components { get; set; }

        public ComponentPopupViewModel(Item item)
        {
            this.Components = item.Details.ComponentList;
        }
    }
}
