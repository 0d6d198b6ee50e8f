/*
 * Works out an item's per-unit-of-measure figures from its ItemDetail: UOM 1, 2 or 3 picks the
 * matching numbered column, and any other UOM leaves the neutral default. Savings, SRP and Cost
 * are totals for the item's quantity; DefaultCost is a single unit's cost at the detail's default
 * UOM. With no detail every figure is 0, and RetailCount is 1.
 */
using System.Linq;

namespace Shared.Ordering.Elements.Auxiliary
{
    public class Price
    {
        /// <summary>
        /// Details are read through the item on each access, so the figures follow any change to
        /// the item's UOM, Qty or Details.
        /// </summary>
        Item item;

        ItemDetail detail
        {
            get { return item.Details; }
        }

        public Price(Item item)
        {
            this.item = item;
        }

        public int RetailCount
        {
            get
            {
                if (detail == null)
                {
                    return 1;
                }
                else
                {
                    int uom = item.UOM;
                    int retailCount = 1;
                    if (uom == 1)
                    {
                        retailCount = detail.RetailCount1;
                    }
                    else if (uom == 2)
                    {
                        retailCount = detail.RetailCount2;
                    }
                    else if (uom == 3)
                    {
                        retailCount = detail.RetailCount3;
                    }
                    return retailCount;
                }
            }
        }

        public float Savings
        {
            get
            {
                if (detail == null)
                {
                    return 0F;
                }
                else
                {
                    int uom = item.UOM;
                    float savings = 0F;
                    if (uom == detail.DefaultUOM && detail.QuantityBreakList != null)
                    {
                        // Takes the first break in list order whose Qty is at most the item's
                        // quantity; with breaks listed as 12 then 6 and a quantity of 8, the 6
                        // break applies. Breaks are used only when the item is in its default UOM.
                        QuantityBreak _break = detail.QuantityBreakList.FirstOrDefault(x => item.Qty >= x.Qty);
                        if (_break != null)
                        {
                            if (uom == 1)
                            {
                                savings = _break.Savings1;
                            }
                            else if (uom == 2)
                            {
                                savings = _break.Savings2;
                            }
                            else if (uom == 3)
                            {
                                savings = _break.Savings3;
                            }
                        }
                    }
                    // A break with zero savings for this UOM, or no matching break, falls back to
                    // the detail's plain per-UOM savings.
                    if (savings == 0)
                    {
                        if (uom == 1)
                        {
                            savings = detail.Savings1;
                        }
                        else if (uom == 2)
                        {
                            savings = detail.Savings2;
                        }
                        else if (uom == 3)
                        {
                            savings = detail.Savings3;
                        }
                    }
                    return savings * item.Qty;
                }
            }
        }

        public float SRP
        {
            get
            {
                if (detail == null)
                {
                    return 0F;
                }
                else
                { 
                    int uom = item.UOM;
                    float srp = 0F;
                    if (uom == 1)
                    {
                        srp = detail.SRP1;
                    }
                    else if (uom == 2)
                    {
                        srp = detail.SRP2;
                    }
                    else if (uom == 3)
                    {
                        srp = detail.SRP3;
                    }
                    // SRP1 of 4.00 with quantity 3 in UOM 1 gives 12.00.
                    return srp * item.Qty;
                }
            }
        }

        public float Cost
        {
            get
            {
                if (detail == null)
                {
                    return 0F;
                }
                else
                {
                    float cost = 0F;
                    float uom = item.UOM;
                    int priceUOM = -1;
                    float priceCost = 0;

                    //Check Quantity Breaks if Matching
                    if (uom == detail.DefaultUOM && detail.QuantityBreakList != null)
                    {
                        QuantityBreak _break = detail.QuantityBreakList.FirstOrDefault(x => item.Qty >= x.Qty);
                        if (_break != null)
                        {
                            // A break's flat Price takes precedence over its per-UOM costs;
                            // quantity 10 with a break of Qty 6 and Price 2.50 gives a cost of
                            // 25.00.
                            if (_break.Price > 0)
                            {
                                cost = _break.Price;
                            }
                            else if (uom == 1)
                            {
                                cost = _break.Cost1;
                            }
                            else if (uom == 2)
                            {
                                cost = _break.Cost2;
                            }
                            else if (uom == 3)
                            {
                                cost = _break.Cost3;
                            }
                        }
                    }

                    //Neither Checked, Use Default
                    if (cost == 0)
                    {
                        if (priceUOM == uom)
                        {
                            cost = priceCost;
                        }
                        else if (uom == 1)
                        {
                            cost = detail.Cost1;
                        }
                        else if (uom == 2)
                        {
                            cost = detail.Cost2;
                        }
                        else if (uom == 3)
                        {
                            cost = detail.Cost3;
                        }
                    }

                    return cost * item.Qty;
                }
            }
        }

        /// <summary>
        /// Ignores the item's UOM, quantity and breaks: it is one unit's cost in the detail's
        /// DefaultUOM.
        /// </summary>
        public float DefaultCost
        {
            get
            {
                if (detail == null)
                {
                    return 0F;
                }
                else
                {
                    float cost = 0F;
                    float uom = detail.DefaultUOM;
                    int priceUOM = -1;
                    float priceCost = 0;

                    //Neither Checked, Use Default
                    if (cost == 0)
                    {
                        if (priceUOM == uom)
                        {
                            cost = priceCost;
                        }
                        else if (uom == 1)
                        {
                            cost = detail.Cost1;
                        }
                        else if (uom == 2)
                        {
                            cost = detail.Cost2;
                        }
                        else if (uom == 3)
                        {
                            cost = detail.Cost3;
                        }
                    }

                    return cost;
                }
            }
        }

        /// <summary>
        /// Both operands are totals over the quantity: SRP1 4.00 and Cost1 2.50 at quantity 3 give
        /// 12.00 - 7.50 = 4.50.
        /// </summary>
        public float Margin
        {
            get
            {
                return SRP - Cost;
            }
        }
    }
}
