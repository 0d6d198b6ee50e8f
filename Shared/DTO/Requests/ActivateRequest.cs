using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// The activating user; Id is the staff ID asked about by the iddescription call.
    /// </summary>
    public class ActivateRequest
    {
        public User User { get; set; }

        public string Id { get; set; }
    }
}
