using System;
using System.Collections.Generic;

namespace AirServices.DTO.Responses
{
    /// <summary>
    /// The offline data: rows of each table the offline procedures read.
    /// </summary>
    public class OfflineDataResponse : Response
    {
        public DateTime? DataDateTime { get; set; }

        public Dictionary<string, List<Dictionary<string, object>>> Tables { get; set; }
    }
}
