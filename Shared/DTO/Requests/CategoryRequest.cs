using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// The category path chosen so far for an order's customers and types.
    /// </summary>
    public class CategoryRequest
    {
        public User User { get; set; }

        public string ActiveOrderKey { get; set; }

        public List<Customer> Customers { get; set; }

        public List<Type> OrderTypes { get; set; }

        public List<Category> Categories { get; set; }
    }
}
