using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// Asks for the customers of the last chosen group, or of all groups when none is given.
    /// </summary>
    public class CustomerRequest
    {
        public User User { get; set; }

        public List<Group> Groups { get; set; }
    }
}
