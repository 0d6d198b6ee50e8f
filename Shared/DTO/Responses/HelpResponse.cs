namespace AirServices.DTO.Responses
{
    /// <summary>
    /// The help text for one screen.
    /// </summary>
    public class HelpResponse : Response
    {
        public string Text { get; set; }
    }
}
