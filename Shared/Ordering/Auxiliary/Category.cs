using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Shared;

namespace Shared.Ordering.Auxiliary {
  public class Category {
    public Category() { }
    public Category(string id) {
      ID = id;
    }
    /// <summary>
    /// Fills every property from a row keyed by lowercase column names, converting each value
    /// through Converters.Change.
    /// </summary>
    public Category(Dictionary<string, object> row) {
      ID = Converters.Change.ToString(row, "id");
      Description = Converters.Change.ToString(row, "description");
      // Turns literal backslash sequences stored in the row, such as the two characters \n, into
      // real carriage return, newline and tab characters.
      Description = Description.Replace(@"\r", "\r").Replace(@"\n", "\n").Replace(@"\t", "\t");
      Color = Converters.Change.ToString(row, "color");
      IsDeletable = Converters.Change.ToBool(row, "isdeletable");
      IsSelectable = Converters.Change.ToBool(row, "isselectable");
      ExtraValue1 = Converters.Change.ToString(row, "extravalue1");
    }
    public string ID { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Json.NET checks this method by naming convention; returning false leaves Description out of
    /// serialized JSON.
    /// </summary>
    public bool ShouldSerializeDescription() {
      return false;
    }
    public string Color { get; set; }
    public bool IsDeletable { get; set; }
    public bool IsSelectable { get; set; }
    public string ExtraValue1 { get; set; }
  }
}
