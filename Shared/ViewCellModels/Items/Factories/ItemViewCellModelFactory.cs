/*
 * Chooses the item cell model from the header type read out of the order's parameters, so every
 * item of one order gets the same kind of cell model.
 */
using System;
using Shared.Controls.Buttons;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Enums;
using Shared.Ordering.Headers;

namespace Shared.ViewCellModels.Items.Factories
{
    /// <summary>
    /// Builds the cell model that matches the cell ItemViewCellFactory picks for the same order.
    /// </summary>
    public class ItemViewCellModelFactory
    {
        private Order order;

        public ItemViewCellModelFactory(Order order)
        {
            this.order = order;
        }

        public ItemViewCellModel Create(Item item, Action<Item, TileFlagButtonModel> onFlagClicked)
        {
            // The parameters are read again on each call, so a change to the order's parameters
            // shows in cells created afterwards.
            var reader = new ParameterReader(order.Parameters);

            switch (reader.TypeOfHeader)
            {
                case TypeOfHeader.MultipleQty:
                case TypeOfHeader.ParMultipleQty:
                    return new MultipleQtyViewCellModel(item, onFlagClicked);
                case TypeOfHeader.Par:
                case TypeOfHeader.ParBuild:
                    return new ParItemViewCellModel(item, onFlagClicked);
                case TypeOfHeader.ParPercent:
                    return new ParPercentItemViewCellModel(item, onFlagClicked);
                // Any other header type, including ones not listed above, gets the plain item cell
                // model.
                default:
                    return new ItemViewCellModel(item, onFlagClicked);
            }
        }
    }
}
