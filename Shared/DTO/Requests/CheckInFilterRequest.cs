using Shared.Ordering.Filters;

namespace AirServices.DTO.Requests
{
    /// <summary>
    /// The check-in filter with the value chosen in it; asks for the next filter level.
    /// </summary>
    public class CheckInFilterRequest : OrderRequest
    {
        public CheckInFilter Filter { get; set; }
    }
}
