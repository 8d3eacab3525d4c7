/*
 * One load sample: Time is a non-nullable DateTime, so a missing key yields DateTime.MinValue,
 * while absent CPU or memory values stay null and pass into the sparse array as such.
 */
using System;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  public class SystemLoad
  {
    /// <summary>
    /// Time of event.
    /// </summary>
    [JsonProperty("Time")]
    [JsonPropertyName("Time")]
    public DateTime Time
    {
      get;
      set;
    }

    [JsonProperty("CpuLoadPercentage")]
    [JsonPropertyName("CpuLoadPercentage")]
    public double? CpuLoadPercentage
    {
      get;
      set;
    }

    [JsonProperty("MemoryInUseBytes")]
    [JsonPropertyName("MemoryInUseBytes")]
    public long? MemoryInUseBytes
    {
      get;
      set;
    }

  }
}
