using System.Collections.Generic;
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// Asks for offline data to be prepared for the users with these numbers.
    /// </summary>
    public class OfflineRequest
    {
        public User User { get; set; }

        public List<string> UserNumbers { get; set; }
    }
}
