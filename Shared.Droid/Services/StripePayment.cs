/*
 * Implements IStripePayment; both methods ignore their arguments and return an empty string, and
 * CreateToken also sets errorMessage to empty.
 */
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	public class StripePayment : IStripePayment
	{
		public string CreateToken(string apiKey, string cardNumber, string expMonth, string expYear, string ccv, out string errorMessage)
		{
			errorMessage = "";
			return "";
		}

		public string CreateTestToken(string cardNumber, string expMonth, string expYear, string ccv)
		{
            return "";
		}
	}
}
