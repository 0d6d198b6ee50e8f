/*
 * Builds the totals list for one order. It adds a header row and one row per configured template
 * for all items, then, when group templates exist, a header and the same set of rows for each
 * group. OrderTotalHelper computes the figures, narrowed by the check-in filter, into
 * Calculations: the "*" key holds the whole order and every other key holds one group. Each row
 * takes its template from the order's Totals entry, with the placeholders replaced by those
 * figures.
 */
using AirServices.DTO.Enums;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.Ordering.Helpers;
using Shared.ViewCellModels.Totals;
using Shared.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Shared.ViewModels.Totals
{
    public class OrderTotalViewModel : BaseViewModel
    {
        private Order order;
        private CheckInFilterItem filter;

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "TOTALS";
            }
        }

        public ObservableCollection<TotalViewCellModel> Totals { get; set; } = new ObservableCollection<TotalViewCellModel>();

        public OrderTotalViewModel(INavigation navigation, Order order, CheckInFilterItem filter) 
            : base(navigation) 
        { 
            this.order = order;
            this.filter = filter;

            populate();
        }

        /// <summary>
        /// Declared async but contains no await, so it runs to completion inside the constructor.
        /// </summary>
        private async void populate()
        {
            // An order with no items leaves the list empty; Totals is only cleared after this
            // check.
            if (order.All().Count == 0) { return; }

            Totals.Clear();

            var helper = new OrderTotalHelper(order, "general");
            helper.Calculate(filter);

            // Templates are chosen by section name, ignoring case.
            var general = order.Totals.FindAll(x => x.Section.ToLower() == "general");

            Totals.Add(new TotalHeaderViewCellModel("ALL ITEMS"));

            foreach (var t in general)
            {
                var value = t.Value;
                var calcs = helper.Calculations["*"];

                // Placeholders are replaced case-sensitively, and any placeholder not listed here
                // stays in the text as written. For example, "{completed} of {items}" with
                // Completed 3 and Items 10 becomes "3 of 10". A Cost of 12.5 gives "$12.50"
                // through F2 with a fixed dollar sign.
                value = value.Replace("{items}", calcs.Items.ToString());
                value = value.Replace("{completed}", calcs.Completed.ToString());
                value = value.Replace("{righton}", calcs.RightOn.ToString());
                value = value.Replace("{over}", calcs.Over.ToString());
                value = value.Replace("{under}", calcs.Under.ToString());
                value = value.Replace("{shipped}", calcs.Shipped.ToString());
                value = value.Replace("{offlist}", calcs.Offlist.ToString());
                value = value.Replace("{quantity}", calcs.Quantity.ToString());
                value = value.Replace("{srp}", "$" + calcs.SRP.ToString("F2"));
                value = value.Replace("{cost}", "$" + calcs.Cost.ToString("F2"));
                value = value.Replace("{margin}", "$" + calcs.Margin.ToString("F2"));

                var model = new TotalEntryViewCellModel(t.Label, value);

                Totals.Add(model);
            }

            var group = order.Totals.FindAll(x => x.Section.ToLower() == "group");

            // Group sections appear only when at least one group template exists. They follow the
            // dictionary's key order, skip the "*" totals and are headed by the group description
            // in upper case.
            if (group.Count > 0)
            {
                foreach (var g in helper.Calculations.Keys)
                {
                    if (g == "*") { continue; }

                    var calcs = helper.Calculations[g];

                    var header = new TotalHeaderViewCellModel(calcs.Description.ToUpper());

                    Totals.Add(header);

                    foreach (var t in group)
                    {
                        var value = t.Value;

                        value = value.Replace("{items}", calcs.Items.ToString());
                        value = value.Replace("{completed}", calcs.Completed.ToString());
                        value = value.Replace("{righton}", calcs.RightOn.ToString());
                        value = value.Replace("{over}", calcs.Over.ToString());
                        value = value.Replace("{under}", calcs.Under.ToString());
                        value = value.Replace("{shipped}", calcs.Shipped.ToString());
                        value = value.Replace("{offlist}", calcs.Offlist.ToString());
                        value = value.Replace("{quantity}", calcs.Quantity.ToString());
                        value = value.Replace("{srp}", "$" + calcs.SRP.ToString("F2"));
                        value = value.Replace("{cost}", "$" + calcs.Cost.ToString("F2"));
                        value = value.Replace("{margin}", "$" + calcs.Margin.ToString("F2"));

                        var model = new TotalEntryViewCellModel(t.Label, value);

                        Totals.Add(model);
                    }
                }
            }
        }
    }
}
