/*
 * Top-level shape of the monitoring response, with request, session and system sections each left
 * null when absent; the system-load reader throws on a null System.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  public class MonitoringData
  {
    [JsonProperty("Requests")]
    [JsonPropertyName("Requests")]
    public List<Request>? Requests
    {
      get;
      set;
    }
    [JsonProperty("Sessions")]
    [JsonPropertyName("Sessions")]
    public List<Session>? Sessions
    {
      get;
      set;
    }
    [JsonProperty("System")]
    [JsonPropertyName("System")]
    public SystemInformation? System
    {
      get;
      set;
    }
  }
}
