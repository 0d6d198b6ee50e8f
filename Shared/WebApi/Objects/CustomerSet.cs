namespace Shared.WebApi.Objects
{
    /// <summary>
    /// AlwaysShowList keeps the customer list on screen even when it holds one customer.
    /// </summary>
    public class CustomerSet
    {
        public string Description { get; set; }

        public bool AlwaysShowList { get; set; }
    }
}
