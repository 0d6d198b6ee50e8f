/*
 * Whether the sent activation answers succeeded, and the message that came with that result.
 */
namespace AirServices.DTO.Responses
{
    public class ActivateResult
    {
        public bool IsSuccessful { get; set; }

        public string Message { get; set; }
    }
}
