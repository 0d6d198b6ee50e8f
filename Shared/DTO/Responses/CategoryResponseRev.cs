/*
 * A category answer: a CategorySet and a list of categories, alongside Response's Status and
 * Message.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;

namespace AirServices.DTO.Responses
{
    public class CategoryResponseRev : Response
    {
        public CategorySet CategorySet { get; set; }

        public List<Category> Categories { get; set; }
    }
}
