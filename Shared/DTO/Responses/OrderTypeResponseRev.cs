using Shared.WebApi.Objects;

namespace AirServices.DTO.Responses
{
    /// <summary>
    /// The next order type prompt; null when there is no further type level.
    /// </summary>
    public class OrderTypeResponseRev : Response
    {
        public TypePrompt OrderPrompt { get; set; }
    }
}
