/*
 * The server's item search answer: the set's display settings plus each found item's details.
 */
using System.Collections.Generic;
using Shared.Ordering.Elements.Auxiliary;

namespace AirServices.DTO.Responses
{
    public class ItemResponseRev : Response
    {
        public ItemSetDisplay ItemSetDisplay { get; set; }

        public List<ItemDetail> ItemDetails { get; set; }
    }
}
