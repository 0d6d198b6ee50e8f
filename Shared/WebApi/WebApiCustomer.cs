/*
 * Fetches customer groups and customers for a user, either from static local procedures or by
 * posting to the service, chosen on each call by the settings' IsOffline flag. Both methods wrap
 * the user and the given group list in a request, swallow any exception, and return a response
 * whose list is filled in when missing. The offline procedure objects are static, so every client
 * instance shares them.
 */
using System;
using System.Threading.Tasks;

using Shared.Setup;
using Shared.WebApi.Base;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.WebApi.Offline;

namespace Shared.WebApi
{
    /// <summary>
    /// Customer group and customer lookups that use local offline procedures when settings report
    /// offline.
    /// </summary>
    public class WebApiCustomer : WebApiClient
    {
        private static double timeoutMillis = 5000;
        private static OfflineProcedureGroups procedureGroups = new OfflineProcedureGroups();
        private static OfflineProcedureCustomers procedureCustomers = new OfflineProcedureCustomers();
        /// <summary>
        /// Read on every call rather than at construction, so a change to IsOffline applies to the
        /// next request; a null settings throws inside the try block and ends as an empty response.
        /// </summary>
        private Settings settings;

        public WebApiCustomer(Settings settings) : base(timeoutMillis, 60)
        {
            this.settings = settings;
        }

        public async Task<GroupResponseRev> Groups(User user, System.Collections.Generic.List<Group> groups)
        {
            GroupRequest request = null;
            GroupResponseRev response = null;
            try
            {
                request = new GroupRequest()
                {
                    User = user,
                    Groups = groups
                };
                // The offline branch never builds a URI or touches the network, so the same
                // request object goes either to the local procedure or to the service.
                if(settings.IsOffline)
                {
                    response = await procedureGroups.Execute(request);
                }
                else
                {
                    string uri = url + "/customer/groups";
                    response = await Post<GroupResponseRev>(uri, request);
                }
            }
            catch (Exception)
            {
            }
            // Failures collapse to an empty list, so no groups and a network error look the same
            // to the caller.
            if (response == null)
                response = new GroupResponseRev();
            // A response that arrived but carried no Groups list is patched here too, not only the
            // null case above.
            if (response.Groups == null)
                response.Groups = new System.Collections.Generic.List<Group>();
            return response;
        }

        public async Task<CustomerResponseRev> Customers(User user, System.Collections.Generic.List<Group> groups)
        {
            CustomerRequest request = null;
            CustomerResponseRev response = null;
            try
            {
                request = new CustomerRequest()
                {
                    User = user,
                    Groups = groups
                };
                // Chooses the source just as Groups does, so both lookups follow the same mode
                // during a call sequence.
                if(settings.IsOffline)
                {
                    response = await procedureCustomers.Execute(request);
                }
                else
                {
                    string uri = url + "/customer/all";
                    response = await Post<CustomerResponseRev>(uri, request);
                }
            }
            catch (Exception)
            {
            }
            // Customers is always non-null on return, even after an exception.
            if (response == null)
                response = new CustomerResponseRev();
            if (response.Customers == null)
                response.Customers = new System.Collections.Generic.List<Customer>();
            return response;
        }
    }
}
