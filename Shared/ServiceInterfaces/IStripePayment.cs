namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// Turns card details into a payment token.
    /// </summary>
    public interface IStripePayment
    {
        string CreateToken(string apiKey, string cardNumber, string expMonth, string expYear, string ccv, out string errorMessage);

        string CreateTestToken(string cardNumber, string expMonth, string expYear, string ccv);
    }
}
