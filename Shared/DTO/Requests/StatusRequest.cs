/*
 * Carries only the requesting user; the request has no other content.
 */
using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    public class StatusRequest
    {
        public User User { get; set; }
    }
}
