/*
 * Puts an AR's menu page on the navigation stack, building the AR first when HeaderContainer does
 * not list it yet. The server's header lines become detail lines, and the invoice balances add up
 * into the total. Each invoice is then saved as a payment that points at the AR, and Initialize
 * receives the payments. HeaderCreated fires, and the same menu page opens for a new AR and for
 * one that is reopened.
 */
using Xamarin.Forms;
using Shared.General;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Containers;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.Views.AccountsReceivable;
using Shared.WebApi;

namespace Shared.Creators.Headers
{
    /// <summary>
    /// Takes an AR to its menu. A new AR first gets its customer's balance details and open
    /// invoices from the server, one payment line per invoice, and is saved and listed.
    /// </summary>
    public class ARCreator
    {
        public Delegates.Delegates.OnHeaderCreatedDelegate HeaderCreated;

        private INavigation navigation;
        private Settings settings;
        private AR ar;

        public ARCreator(INavigation navigation, Settings settings, AR ar)
        {
            this.navigation = navigation;
            this.settings = settings;
            this.ar = ar;
        }

        public async void Next()
        {
            // An AR that is already listed skips all server work and only opens its menu again.
            if (!HeaderContainer.All.Contains(ar))
            {
                await LoadingPage.Show("retrieving invoices...");
                var response = await new WebApiAR(settings).Get(settings.User, ar.Customers, ar.Types);

                foreach (var header in response.Headers)
                {
                    ar.Details.Add(new Detail(header.Label, header.Value));
                }

                foreach (var invoice in response.Invoices)
                {
                    // Balances are cast to float and added to the AR's existing Total; for
                    // example, balances 10.5 and 4.5 add 15.
                    ar.Total += (float)invoice.Balance;
                }

                // Saved first, so the payments can point at the AR's id.
                ar.Save(true);

                var payments = new System.Collections.Generic.List<Payment>();
                foreach (var invoice in response.Invoices)
                {
                    var payment = new Payment
                    {
                        ParentID = ar.ID,
                        Number = invoice.Number,
                        Date = invoice.Date,
                        Description = invoice.Description,
                        Total = (float)invoice.Balance
                    };
                    payment.Save(true);
                    payments.Add(payment);
                }
                ar.Initialize(payments);

                HeaderContainer.Add(ar);
                // The loading page stays up while listeners handle the new AR; with no listener,
                // the call is skipped.
                HeaderCreated?.Invoke(ar);
                await LoadingPage.Hide();
            }

            await navigation.PushAsync(new ARMenuView(ar), false);
        }
    }
}
