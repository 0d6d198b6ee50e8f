/*
 * Carries the user together with the chosen customers and order types for an AR detail request.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    public class ARDetailRequest
    {
        public User User { get; set; }

        public List<Customer> Customers { get; set; }

        public List<Type> OrderTypes { get; set; }
    }
}
