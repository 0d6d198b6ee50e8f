/*
 * Chooses and builds the item tile view that an order's parameters call for. The header type is
 * checked first, in this order: ParMultipleQty, MultipleQty, Par, ParBuild, ParPercent. The tile
 * setting is consulted only when the header type matches none of these. Each call to Create
 * returns a new view.
 */
using Xamarin.Forms;

using Shared.Ordering.Headers;
using Shared.Ordering.Enums;
using Shared.Ordering.Auxiliary;

namespace Shared.Controls.ItemTiles.Factories
{
    /// <summary>
    /// Builds the item tile an order's parameters call for, the same choice ItemViewCellFactory
    /// makes for list cells: the par and multiple-quantity header types first, then the tile
    /// setting.
    /// </summary>
    public class ItemTileFactory
    {
        /// <summary>
        /// This is set once in the constructor and read on every call to Create.
        /// </summary>
        private ParameterReader reader;

        /// <summary>
        /// This wraps the order's Parameters in a ParameterReader and hands it to the other
        /// constructor.
        /// </summary>
        public ItemTileFactory(Order order) : this(new ParameterReader(order.Parameters))
        {
        }

        public ItemTileFactory(ParameterReader reader)
        {
            this.reader = reader;
        }

        public View Create()
        {
            if (reader.TypeOfHeader == TypeOfHeader.ParMultipleQty)
            {
                return new ParMultipleTile();
            }
            if (reader.TypeOfHeader == TypeOfHeader.MultipleQty)
            {
                return new MultipleQtyTile();
            }
            if (reader.TypeOfHeader == TypeOfHeader.Par)
            {
                return new ParTile();
            }
            if (reader.TypeOfHeader == TypeOfHeader.ParBuild)
            {
                return new ParBuildTile();
            }
            if (reader.TypeOfHeader == TypeOfHeader.ParPercent)
            {
                return new ParPercentTile();
            }
            // ToLower makes the match ignore case, so "HTML" and "Html" both give HtmlTile. A
            // header such as MultipleQty returns before this point, whatever the tile setting is.
            if (reader.TypeOfTile.ToLower() == "html")
            {
                return new HtmlTile();
            }
            else if (reader.TypeOfTile.ToLower() == "standard no image")
            {
                return new StandardTileNoImage();
            }

            // Any tile setting other than the two matched above gives the standard tile.
            return new StandardTile();
        }
    }
}
