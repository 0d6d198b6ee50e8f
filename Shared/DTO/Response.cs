namespace AirServices.DTO
{
    /// <summary>
    /// What every service answer carries: Status 1 is success, anything else a failure described
    /// by Message.
    /// </summary>
    public class Response
    {
        public int Status { get; set; }

        public string Message { get; set; }
    }
}
