/*
 * A customer answer: a CustomerSet and a list of customers, with Status 1 marking success as in
 * every Response.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.WebApi.Objects;

namespace AirServices.DTO.Responses
{
    public class CustomerResponseRev : Response
    {
        public CustomerSet CustomerSet { get; set; }

        public List<Customer> Customers { get; set; }
    }
}
