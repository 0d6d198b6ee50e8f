using System.Collections.Generic;
using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.Dashboard;
using Shared.Ordering.Auxiliary;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The parameters, totals, startups, shortcuts and dashboard items of the requested types
    /// (rows without a type apply to all).
    /// </summary>
    public class OfflineProcedureParameters : OfflineProcedure<OrderRequest, OrderParameterResponseRev>
    {
        protected override OrderParameterResponseRev Run(OrderRequest request)
        {
            return new OrderParameterResponseRev()
            {
                Status = 1,
                Parameters = select<Parameter>("parameters", request),
                Totals = select<Total>("totals", request),
                Startups = select<Startup>("startups", request),
                Shortcuts = select<Shortcut>("shortcuts", request),
                DashboardItems = select<DashboardItem>("dashboarditems", request)
            };
        }

        private List<T> select<T>(string table, OrderRequest request)
        {
            return Rows(table).Where(x => ForTypes(x, request.OrderTypes) && ForCustomers(x, request.Customers)).Select(As<T>).ToList();
        }
    }
}
