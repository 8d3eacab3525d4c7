/*
 * Groups system-level monitoring data; the singular JSON key "SystemLoad" fills the list
 * SystemLoads, and a missing key leaves null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  public class SystemInformation
  {
    /// <summary>
    /// System loads.
    /// </summary>
    [JsonProperty("SystemLoad")]
    [JsonPropertyName("SystemLoad")]
    public List<SystemLoad>? SystemLoads
    {
      get;
      set;
    }

  }
}
