/*
 * Fetches categories for a user and an optional active order, from a local offline procedure or
 * the server's /categories/get path depending on settings.IsOffline. The result is normalized to a
 * non-null CategorySet and Categories list. Delete posts to /categories/delete and reports success
 * as a bool. Errors in either method are swallowed.
 */
using System;
using System.Threading.Tasks;

using Shared.Setup;
using Shared.WebApi.Base;
using Shared.WebApi.Offline;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    public class WebApiCategory : WebApiClient
    {
        /// <summary>
        /// Longer than the 5000 used by the other clients here, and 5 is passed as the second base
        /// argument.
        /// </summary>
        private static double timeoutMillis = 20000;
        private static OfflineProcedureCategories procedureCategories = new OfflineProcedureCategories();
        private Settings settings = null;

        public WebApiCategory(Settings settings) : base(timeoutMillis, 5)
        {
            this.settings = settings;
        }

        public async Task<CategoryResponseRev> Get(User user, Order order, System.Collections.Generic.List<Category> categories)
        {
            CategoryRequest request = null;
            CategoryResponseRev response = null;
            try
            {
                // order may be null; the null-conditional reads then leave the active order key,
                // customers and order types null in the request.
                request = new CategoryRequest()
                {
                    User = user,
                    ActiveOrderKey = order?.Key,
                    Customers = order?.Customers,
                    OrderTypes = order?.Types,
                    Categories = categories
                };
                if(settings.IsOffline)
                {
                    response = await procedureCategories.Execute(request);
                }
                else
                {
                    string uri = url + "/categories/get";
                    response = await Post<CategoryResponseRev>(uri, request);
                }
            }
            catch (Exception)
            {
            }
            // Padded the same way after any failure, so callers can iterate Categories without a
            // null check.
            if (response == null)
                response = new CategoryResponseRev();
            if (response.CategorySet == null)
                response.CategorySet = new CategorySet();
            if (response.Categories == null)
                response.Categories = new System.Collections.Generic.List<Category>();
            return response;
        }

        public async Task<bool> Delete(User user, Order order, Category category)
        {
            CategoryRequest request = null;
            bool successful = false;
            try
            {
                System.Collections.Generic.List<Category> categories = new System.Collections.Generic.List<Category>();
                categories.Add(category);
                // Unlike Get, order is dereferenced directly, so a null order throws, is caught
                // and yields false.
                request = new CategoryRequest()
                {
                    User = user,
                    Customers = order.Customers,
                    OrderTypes = order.Types,
                    Categories = categories
                };
                // There is no offline branch: a delete goes to the server even when
                // settings.IsOffline is true.
                string uri = url + "/categories/delete";
                CategoryResponseRev response = await Post<CategoryResponseRev>(uri, request);
                // Only Status 1 counts as success. A null response throws on this read and is
                // caught, leaving false.
                if (response.Status == 1)
                    successful = true;
            }
            catch (Exception)
            {
            }
            return successful;
        }
    }
}
