/*
 * Offline customer list: the customersets row whose group matches the last requested group, and
 * the customers rows of that group.
 */
using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.Ordering.Auxiliary;
using Shared.WebApi.Objects;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The customers of the last requested group, or all customers when no group is given.
    /// </summary>
    public class OfflineProcedureCustomers : OfflineProcedure<CustomerRequest, CustomerResponseRev>
    {
        protected override CustomerResponseRev Run(CustomerRequest request)
        {
            // Null when no groups are requested. In that case the set for group "0" is used and
            // every customer row is returned; e.g. groups ending with ID 7 give "7".
            string group = request.Groups?.LastOrDefault()?.ID.ToString();
            // A missing set row gives an empty CustomerSet rather than null.
            var set = Rows("customersets").FirstOrDefault(x => Text(x, "group") == (group ?? "0"));
            return new CustomerResponseRev()
            {
                Status = 1,
                CustomerSet = set == null ? new CustomerSet() : As<CustomerSet>(set),
                Customers = Rows("customers").Where(x => group == null || Text(x, "group") == group).Select(x => new Customer(x)).ToList()
            };
        }
    }
}
