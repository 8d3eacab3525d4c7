/*
 * Wraps a set of database records: the JSON key "Data" fills List, and NumberOfRows, being a plain
 * int, reads 0 when the key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  public class Databases
  {
    /// <summary>
    /// Database list.
    /// </summary>
    [JsonProperty("Data")]
    [JsonPropertyName("Data")]
    public List<Database>? List
    {
      get;
      set;
    }

    [JsonProperty("NumberOfRows")]
    [JsonPropertyName("NumberOfRows")]
    public int NumberOfRows
    {
      get;
      set;
    }

  }
}
