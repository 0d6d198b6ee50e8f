using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Shared.Ordering.Auxiliary;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// Answers a service request from table rows instead of the server: the device's offline
    /// data unless Tables is set to another source.
    /// </summary>
    public abstract class OfflineProcedure<TRequest, TResponse>
    {
        public IOfflineTables Tables { get; set; } = new OfflineData();

        public Task<TResponse> Execute(TRequest request)
        {
            return Task.Run(() => Run(request));
        }

        protected abstract TResponse Run(TRequest request);

        protected List<Dictionary<string, object>> Rows(string table)
        {
            return Tables.Get(table);
        }

        protected static string Text(Dictionary<string, object> row, string column)
        {
            object value;
            if (row.TryGetValue(column, out value) && value != null)
                return value.ToString();
            return "";
        }

        /// <summary>
        /// True for a row without a customer, or one for any of the given customers.
        /// </summary>
        protected static bool ForCustomers(Dictionary<string, object> row, List<Customer> customers)
        {
            string customer = Text(row, "customer");
            return customer == "" || (customers != null && customers.Any(x => x.Number == customer));
        }

        /// <summary>
        /// True for a row without a type, or one for any of the given order types.
        /// </summary>
        protected static bool ForTypes(Dictionary<string, object> row, List<Type> types, string column = "type")
        {
            string type = Text(row, column);
            return type == "" || (types != null && types.Any(x => x.Value == type));
        }

        /// <summary>
        /// Builds an object whose properties are named as the row's columns, in any case.
        /// </summary>
        protected static T As<T>(Dictionary<string, object> row)
        {
            return JObject.FromObject(row).ToObject<T>();
        }
    }
}
