namespace AirServices.DTO.Responses
{
    /// <summary>
    /// Whether the device is disabled; LocallySet marks an answer made on the device because the
    /// server gave none.
    /// </summary>
    public class StatusResponse : Response
    {
        public bool Disabled { get; set; }

        public bool LocallySet { get; set; }
    }
}
