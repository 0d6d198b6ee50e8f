namespace AirServices.DTO.Responses
{
    /// <summary>
    /// The published version of the app and where to get it.
    /// </summary>
    public class VersionResponse : Response
    {
        public string Version { get; set; }

        public string Url { get; set; }
    }
}
