using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// The customers and order types chosen so far; asks for the next type level or, once the
    /// types are complete, for the order's parameters.
    /// </summary>
    public class OrderRequest
    {
        public User User { get; set; }

        public List<Customer> Customers { get; set; }

        public List<Type> OrderTypes { get; set; }
    }
}
