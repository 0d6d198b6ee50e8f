/*
 * The AR headers and invoices returned for a detail request, alongside Response's Status and
 * Message.
 */
using System.Collections.Generic;
using Shared.WebApi.Objects;

namespace AirServices.DTO.Responses
{
    public class ARDetailResponse : Response
    {
        public List<ARHeader> Headers { get; set; }

        public List<ARInvoice> Invoices { get; set; }
    }
}
