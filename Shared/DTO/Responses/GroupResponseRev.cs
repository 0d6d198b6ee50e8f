/*
 * The groups answered for a GroupRequest, together with their GroupSet; Status 1 marks success.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.WebApi.Objects;

namespace AirServices.DTO.Responses
{
    public class GroupResponseRev : Response
    {
        public GroupSet GroupSet { get; set; }

        public List<Group> Groups { get; set; }
    }
}
