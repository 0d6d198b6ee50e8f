using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.WebApi.Objects;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The order types below the last requested type ("parent" empty is the top level); no prompt
    /// when there are none.
    /// </summary>
    public class OfflineProcedureTypes : OfflineProcedure<OrderRequest, OrderTypeResponseRev>
    {
        protected override OrderTypeResponseRev Run(OrderRequest request)
        {
            string parent = request.OrderTypes?.LastOrDefault()?.Value ?? "";
            var items = Rows("types").Where(x => Text(x, "parent") == parent && ForCustomers(x, request.Customers)).Select(As<TypePromptItem>).ToList();
            var response = new OrderTypeResponseRev() { Status = 1 };
            if (items.Count > 0)
            {
                var prompt = Rows("typeprompts").FirstOrDefault(x => Text(x, "parent") == parent);
                response.OrderPrompt = prompt == null ? new TypePrompt() : As<TypePrompt>(prompt);
                response.OrderPrompt.Items = items;
            }
            return response;
        }
    }
}
