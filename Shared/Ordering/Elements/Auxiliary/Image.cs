/*
 * Names one image file for an item; ItemDetail keeps a list of these in ImageBlob and uses the
 * first one's FileName as ImageLink.
 */
using System;
using Shared.Serializers;
using Shared.Converters;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Shared.ServiceInterfaces;
using Xamarin.Forms;

namespace Shared.Ordering.Elements.Auxiliary
{
    public class Image
    { 
        public Image()
        {
        }

        public Image(Dictionary<String, object> row)
        {
            FileName = Change.ToString(row, "filename");
        }

        public String FileName { get; set; }
    }
}
