using System.Linq;
using Shared.Ordering.Elements.Enums;
using Shared.Ordering.Elements.Helpers;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.Base;
using Xamarin.Forms;

namespace Shared.ViewCellModels.CheckIn
{
    /// <summary>
    /// One tote or package of a check-in order, with the count of its items and how many of them
    /// are checked in right on. The abbreviation "*" covers every item.
    /// </summary>
    public class CheckInFilterViewCellModel : BaseViewCellModel
    {
        private Order order;
        private bool calculated;

        private int items;
        private int rightOn;
        private int over;
        private int counted;

        public CheckInFilterItem Filter { get; private set; }

        public CheckInFilterViewCellModel(Order order, CheckInFilterItem filter)
        {
            this.order = order;
            Filter = filter;
        }

        /// <summary>
        /// Counts the filter's items by check-in status. The counts are kept until force asks for
        /// them again, as after returning from the check-in screen.
        /// </summary>
        public void CalculateStatistics(bool force)
        {
            if (calculated && !force)
            {
                return;
            }

            var helper = new CheckInItemHelper();
            var list = order.All().FindAll(x => !x.Deleted && x.Details != null && (Filter.Abbrev == "*" || x.Details.CheckInFilter == Filter.Abbrev));

            items = list.Count;
            rightOn = list.Count(x => helper.GetStatus(x) == CheckInStatus.RIGHTON);
            over = list.Count(x => helper.GetStatus(x) == CheckInStatus.OVER);
            counted = list.Count(x => helper.GetStatus(x) != CheckInStatus.SHIPPED);

            calculated = true;

            if (force)
            {
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The filter's name with its progress, e.g. "TOTE 12 (3/10)".
        /// </summary>
        public string Description
        {
            get
            {
                CalculateStatistics(false);
                return $"{Filter.Description} ({rightOn}/{items})";
            }
        }

        /// <summary>
        /// Green when every item is right on, red when any is over, yellow once counting has
        /// started, white before.
        /// </summary>
        public Color BackColor
        {
            get
            {
                CalculateStatistics(false);

                if (items > 0 && rightOn == items)
                {
                    return Color.FromHex("#ADD950");
                }
                if (over > 0)
                {
                    return Color.FromHex("#F28B82");
                }
                if (counted > 0)
                {
                    return Color.FromHex("#F2D95C");
                }

                return Color.White;
            }
        }
    }
}
