using System.Linq;
using System.Threading.Tasks;
using Shared.Data;
using Shared.Ordering.Elements;

namespace Shared.Mapping
{
    /// <summary>
    /// Brings a mobiair.db written by the earlier app to the current form: its item lines
    /// (Legacy.Objects.Item) name their order in OrderId, the current ones in ParentID.
    /// </summary>
    public class DatabaseUpdateMapper
    {
        private const string unmapped = "ParentID = 0 and OrderId <> 0";

        /// <summary>
        /// Opening the Item table adds the current columns to an earlier one.
        /// </summary>
        public bool Required
        {
            get
            {
                var connection = Database.Instance.Connection(typeof(Item));

                if (!connection.GetTableInfo("Item").Any(x => x.Name == "OrderId"))
                {
                    return false;
                }

                return connection.ExecuteScalar<int>("select count(*) from Item where " + unmapped) > 0;
            }
        }

        public async Task Update()
        {
            await Task.Run(() =>
            {
                Database.Instance.Connection(typeof(Item)).Execute("update Item set ParentID = OrderId where " + unmapped);
            });
        }
    }
}
