/*
 * Builds an AR detail request from a user, customers and order types. It answers it either from a
 * local offline procedure or by posting it to the server's /ar/get path, choosing by
 * settings.IsOffline on each call. Any exception is swallowed, and the result is padded so callers
 * always get a response with non-null Headers and Invoices lists.
 */
using System;
using System.Threading.Tasks;

using Shared.Setup;
using Shared.WebApi.Objects;
using Shared.WebApi.Base;
using Shared.WebApi.Offline;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    public class WebApiAR : WebApiClient
    {
        public delegate void OnARDetailCompleteHandler(ARDetailRequest request, ARDetailResponse response);
        public event OnARDetailCompleteHandler OnARDetailsComplete;

        private static double timeoutMillis = 5000;
        /// <summary>
        /// Static, so one offline procedure instance is shared by every WebApiAR.
        /// </summary>
        private static OfflineProcedureAR procedureAR = new OfflineProcedureAR();
        private Settings settings = null;

        public WebApiAR(Settings settings) : base(timeoutMillis, 0)
        {
            this.settings = settings;
        }

        public async Task<ARDetailResponse> Get(User user, System.Collections.Generic.List<Customer> customers, System.Collections.Generic.List<Shared.Ordering.Auxiliary.Type> types)
        {
            ARDetailRequest request = null;
            ARDetailResponse response = null;
            try
            {
                request = new ARDetailRequest()
                {
                    User = user,
                    Customers = customers,
                    OrderTypes = types
                };
                // Read on every call, so a change of offline mode applies to the next request
                // without creating a new client.
                if(settings.IsOffline)
                {
                    response = await procedureAR.Execute(request);
                }
                else
                {
                    string uri = url + "/ar/get";
                    response = await Post<ARDetailResponse>(uri, request);
                }
            }
            catch(Exception)
            {
            }
            // A failed call and an empty result look the same to the caller: both yield empty
            // lists.
            if (response == null)
                response = new ARDetailResponse();
            if (response.Headers == null)
                response.Headers = new System.Collections.Generic.List<ARHeader>();
            if (response.Invoices == null)
                response.Invoices = new System.Collections.Generic.List<ARInvoice>();
            return response;
        }
    }
}
