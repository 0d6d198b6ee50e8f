using Shared.Dashboard;

namespace Shared.ViewCellModels.Dashboards
{
    /// <summary>
    /// A tile of the order-type dashboard; its tap starts an order of the tile's type.
    /// </summary>
    public class DashboardTypeViewCellModel : DashboardViewCellModel
    {
        public DashboardTypeViewCellModel(DashboardItem item) : base(item)
        {
        }
    }
}
