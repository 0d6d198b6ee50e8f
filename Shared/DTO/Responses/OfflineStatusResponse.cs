using System;

namespace AirServices.DTO.Responses
{
    /// <summary>
    /// Whether offline data is prepared for the user, and when it was made.
    /// </summary>
    public class OfflineStatusResponse : Response
    {
        public bool Available { get; set; }

        public DateTime? DataDateTime { get; set; }
    }
}
