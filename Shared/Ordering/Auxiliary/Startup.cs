namespace Shared.Ordering.Auxiliary
{
    /// <summary>
    /// Something an order type does when its header is first opened.
    /// </summary>
    public class Startup
    {
        public string Action { get; set; }

        public string Parameters { get; set; }
    }
}
