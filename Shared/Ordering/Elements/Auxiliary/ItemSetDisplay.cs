using System;
using System.Collections.Generic;

using Shared.Serializers;

using Convert = Shared.Legacy.Convert;

using SQLite;
using Newtonsoft.Json;

namespace Shared.Ordering.Elements.Auxiliary
{
	/// <summary>
	/// Legacy object.  Not be used by newer SPA Applications
	/// </summary>
    public class ItemSetDisplay
    {
		public ItemSetDisplay()
		{

		}

		public ItemSetDisplay(Dictionary<string, object> row)
		{
            Type = Convert.ToString(row, "type");
			Parameters = Convert.ToString(row, "parameters");
		}
        
        public string Type { get; set; }

        public string Parameters { get; set; }

		public class SetParameter
		{
			public int[] DisplayFields = new int[] { };
		}

		[SQLite.Ignore, JsonIgnore]
		public SetParameter SetParameters
		{
			get
			{
				if (!string.IsNullOrEmpty(Parameters))
				{
					SetParameter obj = null;
					// Any parse failure is swallowed and gives null, so callers must handle null
					// for unreadable Parameters as well as for empty ones.
					try
					{
						obj = Shared.Serializers.JSON.Deserialize<SetParameter>(Parameters);
						//Offset all displayfield indexes by -1 since 0 as a 'false' value is breaking JSON serializer
						for (int i = 0; i < obj.DisplayFields.Length; i++)
						{
							// Stored indexes start at 1 and are shifted to start at 0, so a stored
							// 1 picks display slot 0. A stored 0 becomes -1.
							obj.DisplayFields[i]--;
						}
					}
					catch
					{ }
					return obj;
				}
				return null;
			}
		}
    }
}
