using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.Ordering.Auxiliary;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The categories below the last requested one ("parent" empty is the top level) for the
    /// order's customers.
    /// </summary>
    public class OfflineProcedureCategories : OfflineProcedure<CategoryRequest, CategoryResponseRev>
    {
        protected override CategoryResponseRev Run(CategoryRequest request)
        {
            string parent = request.Categories?.LastOrDefault()?.ID ?? "";
            var set = Rows("categorysets").FirstOrDefault(x => Text(x, "parent") == parent);
            return new CategoryResponseRev()
            {
                Status = 1,
                CategorySet = set == null ? new CategorySet() : new CategorySet(set),
                Categories = Rows("categories").Where(x => Text(x, "parent") == parent && ForCustomers(x, request.Customers)).Select(x => new Category(x)).ToList()
            };
        }
    }
}
