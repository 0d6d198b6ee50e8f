using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// The groups chosen so far; the answer is the level below the last one.
    /// </summary>
    public class GroupRequest
    {
        public User User { get; set; }

        public List<Group> Groups { get; set; }
    }
}
