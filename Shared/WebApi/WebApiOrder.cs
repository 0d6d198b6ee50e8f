/*
 * Fetches order type prompts, order parameters and check-in filters by POSTing a request built
 * from the user, customers and types to an order endpoint. Types and Parameters go to the static
 * offline procedures instead when the injected Settings report offline, while CheckInFilter always
 * posts. All three methods swallow exceptions and never return null. Parameters also replaces each
 * null list with an empty one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Shared.Setup;
using Shared.WebApi.Base;
using Shared.WebApi.Objects;
using Shared.WebApi.Offline;
using Shared.Dashboard;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Filters;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    /// <summary>
    /// Order type prompts, order parameters and check-in filters; types and parameters come from
    /// the offline data when settings report offline.
    /// </summary>
    public class WebApiOrder : WebApiClient
    {
        private static double timeoutMillis = 10000;
        /// <summary>
        /// These are shared by every WebApiOrder. When offline, Types lists the rows whose parent
        /// is the Value of the last entry in types, or the top level when types is null or empty.
        /// </summary>
        private static OfflineProcedureTypes procedureTypes = new OfflineProcedureTypes();
        private static OfflineProcedureParameters procedureParameters = new OfflineProcedureParameters();
        private Settings settings;

        public WebApiOrder(Settings settings) : base(timeoutMillis, 0)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Failures give a response without a prompt.
        /// </summary>
        public async Task<OrderTypeResponseRev> Types(User user, List<Customer> customers, List<Shared.Ordering.Auxiliary.Type> types)
        {
            OrderTypeResponseRev response = null;
            try
            {
                var request = new OrderRequest() { User = user, Customers = customers, OrderTypes = types };
                // IsOffline is read on each call, so the same instance follows the current mode.
                if (settings.IsOffline)
                    response = await procedureTypes.Execute(request);
                else
                    response = await Post<OrderTypeResponseRev>(url + "/order/types", request);
            }
            catch (Exception)
            {
            }
            // A thrown exception and a null answer both end here as a newly constructed response.
            return response ?? new OrderTypeResponseRev();
        }

        /// <summary>
        /// Every list of the response is non-null, empty after a failure.
        /// </summary>
        public async Task<OrderParameterResponseRev> Parameters(User user, List<Customer> customers, List<Shared.Ordering.Auxiliary.Type> types)
        {
            OrderParameterResponseRev response = null;
            try
            {
                var request = new OrderRequest() { User = user, Customers = customers, OrderTypes = types };
                // When offline, rows are filtered by the requested types and customers, and
                // parameters with a type of their own sort ahead of those for all types.
                if (settings.IsOffline)
                    response = await procedureParameters.Execute(request);
                else
                    response = await Post<OrderParameterResponseRev>(url + "/order/parameters", request);
            }
            catch (Exception)
            {
            }
            // Each list is checked separately, so a server answer that lacks only some lists keeps
            // the ones it sent and gets empty ones for the rest.
            if (response == null)
                response = new OrderParameterResponseRev();
            if (response.Parameters == null)
                response.Parameters = new List<Parameter>();
            if (response.Totals == null)
                response.Totals = new List<Total>();
            if (response.Startups == null)
                response.Startups = new List<Startup>();
            if (response.Shortcuts == null)
                response.Shortcuts = new List<Shortcut>();
            if (response.DashboardItems == null)
                response.DashboardItems = new List<DashboardItem>();
            if (response.Instructions == null)
                response.Instructions = new List<Instruction>();
            return response;
        }

        /// <summary>
        /// Always online. Failures give an unpopulated response, so the caller opens the order.
        /// </summary>
        public async Task<CheckInFilterResponse> CheckInFilter(User user, List<Customer> customers, List<Shared.Ordering.Auxiliary.Type> types, CheckInFilter filter)
        {
            CheckInFilterResponse response = null;
            try
            {
                var request = new CheckInFilterRequest() { User = user, Customers = customers, OrderTypes = types, Filter = filter };
                // There is no offline branch here, so in offline mode this still posts and, on
                // failure, returns the empty response.
                response = await Post<CheckInFilterResponse>(url + "/order/checkinfilter", request);
            }
            catch (Exception)
            {
            }
            return response ?? new CheckInFilterResponse();
        }
    }
}
