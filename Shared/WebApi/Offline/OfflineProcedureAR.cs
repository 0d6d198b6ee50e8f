/*
 * Offline receivables answer: arheaders and arinvoices rows with no customer or one of the
 * requested customers, mapped to ARHeader and ARInvoice. Invoices whose Balance is exactly 0 are
 * dropped.
 */
using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.WebApi.Objects;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The balance lines and open invoices of the requested customers.
    /// </summary>
    public class OfflineProcedureAR : OfflineProcedure<ARDetailRequest, ARDetailResponse>
    {
        protected override ARDetailResponse Run(ARDetailRequest request)
        {
            return new ARDetailResponse()
            {
                Status = 1,
                Headers = Rows("arheaders").Where(x => ForCustomers(x, request.Customers)).Select(As<ARHeader>).ToList(),
                Invoices = Rows("arinvoices").Where(x => ForCustomers(x, request.Customers)).Select(As<ARInvoice>).Where(x => x.Balance != 0).ToList()
            };
        }
    }
}
