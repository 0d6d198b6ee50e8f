/*
 * Offline group list: the groups rows whose parent is the last requested group's ID, or 0 when
 * none is requested, with the description from that level's groupsets row.
 */
using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Shared.Ordering.Auxiliary;
using Shared.WebApi.Objects;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The groups below the last requested group ("parent" 0 is the top level).
    /// </summary>
    public class OfflineProcedureGroups : OfflineProcedure<GroupRequest, GroupResponseRev>
    {
        protected override GroupResponseRev Run(GroupRequest request)
        {
            // E.g. groups ending with ID 12 give "12", compared as text against each row's parent
            // column.
            string parent = (request.Groups?.LastOrDefault()?.ID ?? 0).ToString();
            var set = Rows("groupsets").FirstOrDefault(x => Text(x, "parent") == parent);
            // A missing groupsets row gives an empty description rather than null.
            return new GroupResponseRev()
            {
                Status = 1,
                GroupSet = new GroupSet() { Description = set == null ? "" : Text(set, "description") },
                Groups = Rows("groups").Where(x => Text(x, "parent") == parent).Select(x => new Group(x)).ToList()
            };
        }
    }
}
