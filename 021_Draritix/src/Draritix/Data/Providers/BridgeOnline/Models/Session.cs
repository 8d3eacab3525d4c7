using System;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  /// <summary>
  /// A session of the monitoring answer (MonitoringData.Sessions), written from its reader (GetSessionRows), which
  /// hands its members on in the column order of the sessions table; the keys are the member names, as in the other
  /// monitoring models.
  /// </summary>
  public class Session
  {
    [JsonProperty("SessionId")]
    [JsonPropertyName("SessionId")]
    public string? SessionId
    {
      get;
      set;
    }

    [JsonProperty("StartDateUtc")]
    [JsonPropertyName("StartDateUtc")]
    public DateTime? StartDateUtc
    {
      get;
      set;
    }

    [JsonProperty("ExpirationDateUtc")]
    [JsonPropertyName("ExpirationDateUtc")]
    public DateTime? ExpirationDateUtc
    {
      get;
      set;
    }

    [JsonProperty("KeyCount")]
    [JsonPropertyName("KeyCount")]
    public int? KeyCount
    {
      get;
      set;
    }
  }
}
