using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;
using Shared.WebApi.Objects;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// Asks for the items of the filter's last category and its listed item numbers, or for the
    /// items matching Search.
    /// </summary>
    public class ItemRequest
    {
        public User User { get; set; }

        public string ActiveOrderKey { get; set; }

        public List<Customer> Customers { get; set; }

        public List<Type> OrderTypes { get; set; }

        public Filter Filter { get; set; }

        public string Search { get; set; }
    }
}
