namespace Shared.WebApi.Objects
{
    /// <summary>
    /// A label and value shown above a customer's invoices, such as the balance.
    /// </summary>
    public class ARHeader
    {
        public string Customer { get; set; }

        public string Label { get; set; }

        public string Value { get; set; }
    }
}
