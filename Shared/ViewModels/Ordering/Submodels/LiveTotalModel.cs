using System.Collections.ObjectModel;
using System.ComponentModel;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.Ordering.Helpers;

namespace Shared.ViewModels.Ordering.Submodels
{
    /// <summary>
    /// The totals panel under an order's items (and on its tile in the order list): the order's
    /// "general" totals, filled with the figures of all its undeleted lines. Rebind recalculates;
    /// the order's OnItemModified does it too.
    /// </summary>
    public class LiveTotalModel : INotifyPropertyChanged
    {
        private Order order;
        private CheckInFilterItem filter;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<Total> Totals { get; } = new ObservableCollection<Total>();

        public LiveTotalModel(Order order) : this(order, null)
        {
        }

        /// <summary>
        /// With a filter other than "*", only the lines of that tote or package are added up.
        /// </summary>
        public LiveTotalModel(Order order, CheckInFilterItem filter)
        {
            this.order = order;
            this.filter = filter;

            order.OnItemModified += (item) => Rebind();

            Rebind();
        }

        public void Rebind()
        {
            var helper = new OrderTotalHelper(order, "general");
            helper.Calculate(filter);
            var calcs = helper.Calculations["*"];

            Totals.Clear();

            foreach (var total in order.Totals.FindAll(x => (x.Section ?? "").ToLower() == "general"))
            {
                var value = (total.Value ?? "")
                    .Replace("{items}", calcs.Items.ToString())
                    .Replace("{completed}", calcs.Completed.ToString())
                    .Replace("{righton}", calcs.RightOn.ToString())
                    .Replace("{over}", calcs.Over.ToString())
                    .Replace("{under}", calcs.Under.ToString())
                    .Replace("{shipped}", calcs.Shipped.ToString())
                    .Replace("{offlist}", calcs.Offlist.ToString())
                    .Replace("{quantity}", calcs.Quantity.ToString())
                    .Replace("{srp}", "$" + calcs.SRP.ToString("F2"))
                    .Replace("{cost}", "$" + calcs.Cost.ToString("F2"))
                    .Replace("{margin}", "$" + calcs.Margin.ToString("F2"));

                Totals.Add(new Total { Section = total.Section, Label = total.Label, Value = value });
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Totals)));
        }
    }
}
