/*
 * Maps a JSON object that reports request limits: the allowed threshold, the timeframe it applies
 * to and the count already used in the current timeframe.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.AutoTask.Models.ThresholdInformation;

public class Root
{
    /// <summary>
    /// All three values are long, so counts beyond the int range still deserialize.
    /// </summary>
    [JsonProperty(PropertyName = "externalRequestThreshold")]
    [JsonPropertyName("externalRequestThreshold")]
    public long ExternalRequestThreshold { get; set; }

    /// <summary>
    /// The property name carries a Min suffix that the JSON key does not have, and only these
    /// attributes link the two names.
    /// </summary>
    [JsonProperty(PropertyName = "requestThresholdTimeframe")]
    [JsonPropertyName("requestThresholdTimeframe")]
    public long RequestThresholdTimeframeMin { get; set; }

    [JsonProperty(PropertyName = "currentTimeframeRequestCount")]
    [JsonPropertyName("currentTimeframeRequestCount")]
    public long CurrentTimeframeRequestCount { get; set; }
}
