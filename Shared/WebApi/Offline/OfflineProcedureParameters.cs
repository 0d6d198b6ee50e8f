using System.Collections.Generic;
using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.Dashboard;
using Shared.Ordering.Auxiliary;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The parameters, totals, startups, shortcuts, dashboard items and instructions of the requested types
    /// (rows without a type apply to all).
    /// </summary>
    public class OfflineProcedureParameters : OfflineProcedure<OrderRequest, OrderParameterResponseRev>
    {
        protected override OrderParameterResponseRev Run(OrderRequest request)
        {
            return new OrderParameterResponseRev()
            {
                Status = 1,
                // A type's own parameters come before those for all types, so readers find them first.
                Parameters = Rows("parameters").Where(x => ForTypes(x, request.OrderTypes) && ForCustomers(x, request.Customers)).OrderBy(x => Text(x, "type") == "").Select(As<Parameter>).ToList(),
                Totals = select<Total>("totals", request),
                Startups = select<Startup>("startups", request),
                Shortcuts = select<Shortcut>("shortcuts", request),
                DashboardItems = select<DashboardItem>("dashboarditems", request),
                Instructions = Rows("instructions").Where(x => ForTypes(x, request.OrderTypes, "ordertype") && ForCustomers(x, request.Customers)).Select(As<Instruction>).ToList()
            };
        }

        private List<T> select<T>(string table, OrderRequest request)
        {
            return Rows(table).Where(x => ForTypes(x, request.OrderTypes) && ForCustomers(x, request.Customers)).Select(As<T>).ToList();
        }
    }
}
