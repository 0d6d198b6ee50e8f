/*
 * Asks for the help of the screen named by Screen, on behalf of User.
 */
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    public class HelpRequest
    {
        public User User { get; set; }

        public string Screen { get; set; }
    }
}
