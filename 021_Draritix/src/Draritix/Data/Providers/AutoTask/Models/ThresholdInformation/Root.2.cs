/*
 * Reads three 64-bit counters from JSON by their JsonProperty keys; a missing key leaves zero, and
 * a JSON null makes Newtonsoft.Json throw.
 */
using System;
using DRABEDEX;
using Newtonsoft.Json;


namespace Draritix.Data.Providers.AutoTask.Models.ThresholdInformation
{
  public class Root
  {
    [JsonProperty("externalRequestThreshold")]
    public Int64 ExternalRequestThreshold { get; set; }
    [JsonProperty("requestThresholdTimeframe")]
    public Int64 RequestThresholdTimeframe { get; set; }
    [JsonProperty("currentTimeframeRequestCount")]
    public Int64 CurrentTimeframeRequestCount { get; set; }
  }
}
