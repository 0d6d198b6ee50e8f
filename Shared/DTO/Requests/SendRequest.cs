using Shared.Setup.Config;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// One record the device sends: an order, an order item, an AR, a payment or a favourite.
    /// </summary>
    public class SendRequest<T>
    {
        public User User { get; set; }

        public T Record { get; set; }
    }
}
