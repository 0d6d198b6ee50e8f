/*
 * Chooses the view cell that renders an order's items. If an app-wide customizer supplies a cell,
 * that cell is used. Otherwise the order's parameters decide, checking header type first, then
 * tile type, and falling back to the standard cell.
 */
using System;
using Xamarin.Forms;

using Shared.Ordering.Headers;
using Shared.Ordering.Enums;
using Shared.Ordering.Auxiliary;

namespace Shared.ViewCells.Items.Factories
{
    public class ItemViewCellFactory
    {
        private Order order;

        public ItemViewCellFactory(Order order)
        {
            this.order = order;
        }

        public ViewCell Create()
        {
            // If the customizer returns null, the method carries on to the parameter-based choice.
            if(App.Customizer != null)
            {
                ViewCell customCell = App.Customizer.GetItemViewCell();
                if(customCell != null)
                    return customCell;
            }
            var reader = new ParameterReader(order.Parameters);

            // Header type is checked before tile type, so an order with a par header gets a par
            // cell even when its tile type is html.
            if (reader.TypeOfHeader == TypeOfHeader.ParMultipleQty)
            {
                return new ParItemMultipleViewCell();
            }
            if (reader.TypeOfHeader == TypeOfHeader.MultipleQty)
            {
                return new MultipleQtyViewCell();
            }
            if (reader.TypeOfHeader == TypeOfHeader.Par)
            {
                return new ParItemViewCell();
            }
            if (reader.TypeOfHeader == TypeOfHeader.ParBuild)
            {
                return new ParBuildItemViewCell();
            }
            if (reader.TypeOfHeader == TypeOfHeader.ParPercent)
            {
                return new ParItemPercentViewCell();
            }
            // The tile type is lowercased before comparing, so "HTML" or "Html" also match.
            if (reader.TypeOfTile.ToLower() == "html")
            {
                return new HtmlViewCell();
            }
            else if (reader.TypeOfTile.ToLower() == "standard no image")
            {
                return new StandardItemNoImageViewCell();
            }

            // default case
            return new StandardItemViewCell();
        }
    }
}
