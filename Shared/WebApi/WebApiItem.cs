/*
 * Runs one item search for an order, either by POSTing an ItemRequest to the server's items/search
 * endpoint or, when the injected Settings report offline, through a static OfflineProcedureItems.
 * Both paths go into the same try block, so an exception from either is swallowed. Search never
 * returns null and never returns a null ItemDetails list: a missing response or list is replaced
 * by an empty one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Shared.Setup;
using Shared.WebApi.Base;
using Shared.WebApi.Objects;
using Shared.WebApi.Offline;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    /// <summary>
    /// Item searches by category path, item numbers or text; from the offline data when settings
    /// report offline.
    /// </summary>
    public class WebApiItem : WebApiClient
    {
        private static double timeoutMillis = 20000;
        /// <summary>
        /// Static, so every WebApiItem shares one offline procedure instance.
        /// </summary>
        private static OfflineProcedureItems procedureItems = new OfflineProcedureItems();
        private Settings settings;

        public WebApiItem(Settings settings) : base(timeoutMillis, 0)
        {
            this.settings = settings;
        }

        /// <summary>
        /// ItemDetails is never null, empty after a failure.
        /// </summary>
        public async Task<ItemResponseRev> Search(User user, Order order, Filter filter, string search)
        {
            ItemResponseRev response = null;
            try
            {
                // A null order leaves the order key, customers and types null instead of throwing.
                var request = new ItemRequest()
                {
                    User = user,
                    ActiveOrderKey = order?.Key,
                    Customers = order?.Customers,
                    OrderTypes = order?.Types,
                    Filter = filter,
                    Search = search
                };
                // IsOffline is read on each call, so switching modes takes effect from the next
                // search.
                if (settings.IsOffline)
                    response = await procedureItems.Execute(request);
                else
                    response = await Post<ItemResponseRev>(url + "/items/search", request);
            }
            catch (Exception)
            {
            }
            if (response == null)
                response = new ItemResponseRev();
            if (response.ItemDetails == null)
                response.ItemDetails = new List<ItemDetail>();
            return response;
        }
    }
}
