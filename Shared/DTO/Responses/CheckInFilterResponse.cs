using Shared.Ordering.Filters;

namespace AirServices.DTO.Responses
{
    /// <summary>
    /// Populated when a deeper filter level exists; Filter then holds it.
    /// </summary>
    public class CheckInFilterResponse : Response
    {
        public bool Populated { get; set; }

        public CheckInFilter Filter { get; set; }
    }
}
