namespace Shared.WebApi.Objects
{
    /// <summary>
    /// An open invoice of a customer; Balance is what is left to pay.
    /// </summary>
    public class ARInvoice
    {
        public string Customer { get; set; }

        public string Number { get; set; }

        public string Date { get; set; }

        public string Description { get; set; }

        public double Amount { get; set; }

        public double Balance { get; set; }
    }
}
