/*
 * Builds the totals in Calculations afresh on each call to Calculate: an "*" entry that every
 * counted line adds to, and one entry per total group, keyed by the group id. Each counted line
 * gets its check-in status from CheckInItemHelper and its SRP, cost and margin from Price. add
 * puts the line into both its group and "*". Read Calculations only after Calculate, since it
 * starts empty and is cleared at every call.
 */
using System.Collections.Generic;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Elements.Enums;
using Shared.Ordering.Elements.Helpers;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;

namespace Shared.Ordering.Helpers
{
    /// <summary>
    /// Adds up an order's lines for the totals screen: "*" for all lines, and one entry per total
    /// group of the items' details.
    /// </summary>
    public class OrderTotalHelper
    {
        /// <summary>
        /// After Calculate, Completed counts the lines that are RIGHTON or OVER, so it equals
        /// RightOn plus Over.
        /// </summary>
        public class Totals
        {
            public string Description { get; set; }
            public int Items { get; set; }
            public double Quantity { get; set; }
            public float SRP { get; set; }
            public float Cost { get; set; }
            public float Margin { get; set; }
            public int Completed { get; set; }
            public int RightOn { get; set; }
            public int Over { get; set; }
            public int Under { get; set; }
            public int Shipped { get; set; }
            public int Offlist { get; set; }
        }

        private Order order;
        private string defaultGroup;

        public Dictionary<string, Totals> Calculations { get; } = new Dictionary<string, Totals>();

        /// <summary>
        /// Lines whose details name no total group are added up under defaultGroup.
        /// </summary>
        public OrderTotalHelper(Order order, string defaultGroup)
        {
            this.order = order;
            this.defaultGroup = defaultGroup;
        }

        /// <summary>
        /// Deleted lines are left out; with a filter other than "*" only the lines of that tote or
        /// package count. Groups keep the order their first line comes in.
        /// </summary>
        public void Calculate(CheckInFilterItem filter)
        {
            Calculations.Clear();
            // "*" is made before the loop, so it exists as a zero-filled ALL ITEMS entry even when
            // no line is counted.
            Calculations["*"] = new Totals { Description = "ALL ITEMS" };

            var helper = new CheckInItemHelper();

            foreach (var item in order.All())
            {
                if (item.Deleted)
                {
                    continue;
                }

                // With a null filter or "*", every line passes. Otherwise a line without details
                // has a null CheckInFilter and is skipped, unless the filter's Abbrev is null too.
                if (filter != null && filter.Abbrev != "*" && item.Details?.CheckInFilter != filter.Abbrev)
                {
                    continue;
                }

                var group = item.Details?.TotalGroupId;
                var description = item.Details?.TotalGroupDescription;

                // For example, with defaultGroup "OTHER", a line with no TotalGroupId goes under
                // key "OTHER" and is described "OTHER".
                if (string.IsNullOrEmpty(group))
                {
                    group = defaultGroup;
                    description = defaultGroup;
                }

                if (!Calculations.TryGetValue(group, out var totals))
                {
                    // The description comes from the group's first counted line; when it has none,
                    // the id is shown, e.g. "12".
                    totals = new Totals { Description = string.IsNullOrEmpty(description) ? group : description };
                    Calculations[group] = totals;
                }

                // Worked out once per line and used for both entries.
                var status = helper.GetStatus(item);

                add(Calculations["*"], item, status);
                add(totals, item, status);
            }
        }

        private void add(Totals totals, Elements.Item item, CheckInStatus status)
        {
            var price = new Price(item);

            totals.Items++;
            totals.Quantity += item.Qty;
            totals.SRP += price.SRP;
            totals.Cost += price.Cost;
            totals.Margin += price.Margin;

            // A status other than these five adds only to the line and price sums, not to any
            // status counter.
            switch (status)
            {
                case CheckInStatus.RIGHTON:
                    totals.RightOn++;
                    totals.Completed++;
                    break;
                case CheckInStatus.OVER:
                    totals.Over++;
                    totals.Completed++;
                    break;
                case CheckInStatus.UNDER:
                    totals.Under++;
                    break;
                case CheckInStatus.SHIPPED:
                    totals.Shipped++;
                    break;
                case CheckInStatus.OFFLIST:
                    totals.Offlist++;
                    break;
            }
        }
    }
}
