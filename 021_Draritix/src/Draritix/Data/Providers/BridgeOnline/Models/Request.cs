/*
 * Holds one request row of the monitoring answer as a flat record for JSON. Each property carries
 * both a Newtonsoft.Json and a System.Text.Json name attribute with the same key, so either
 * serializer reads and writes the same shape, and renaming a key means changing both attributes.
 * Every property is nullable, so a key that is absent or null in the JSON leaves the member null
 * instead of failing.
 */
using System;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  /// <summary>
  /// A request of the monitoring answer (MonitoringData.Requests), written from its reader (GetRequestRows), which
  /// hands its members on in the column order of the requests table; the keys are the member names, as in the other
  /// monitoring models.
  /// </summary>
  public class Request
  {
    /// <summary>
    /// Both attributes must stay identical. If only one changes, the two serializers disagree on
    /// this key, and a value written by one is not read back by the other.
    /// </summary>
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string? RequestId
    {
      get;
      set;
    }

    [JsonProperty("SessionId")]
    [JsonPropertyName("SessionId")]
    public string? SessionId
    {
      get;
      set;
    }

    [JsonProperty("Method")]
    [JsonPropertyName("Method")]
    public string? Method
    {
      get;
      set;
    }

    [JsonProperty("IpV6Address")]
    [JsonPropertyName("IpV6Address")]
    public string? IpV6Address
    {
      get;
      set;
    }

    [JsonProperty("LocalIpV6Address")]
    [JsonPropertyName("LocalIpV6Address")]
    public string? LocalIpV6Address
    {
      get;
      set;
    }

    [JsonProperty("ProtocolVersion")]
    [JsonPropertyName("ProtocolVersion")]
    public string? ProtocolVersion
    {
      get;
      set;
    }

    [JsonProperty("UserAgent")]
    [JsonPropertyName("UserAgent")]
    public string? UserAgent
    {
      get;
      set;
    }

    [JsonProperty("Path")]
    [JsonPropertyName("Path")]
    public string? Path
    {
      get;
      set;
    }

    [JsonProperty("RouteTemplate")]
    [JsonPropertyName("RouteTemplate")]
    public string? RouteTemplate
    {
      get;
      set;
    }

    /// <summary>
    /// Kept as int? so that a missing status stays distinct from a status of 0.
    /// </summary>
    [JsonProperty("StatusCode")]
    [JsonPropertyName("StatusCode")]
    public int? StatusCode
    {
      get;
      set;
    }

    /// <summary>
    /// The three lengths use long?, so sizes above Int32.MaxValue (2,147,483,647) still fit.
    /// </summary>
    [JsonProperty("UncompressedResponseLengthNetwork")]
    [JsonPropertyName("UncompressedResponseLengthNetwork")]
    public long? UncompressedResponseLengthNetwork
    {
      get;
      set;
    }

    [JsonProperty("CompressedResponseLengthNetwork")]
    [JsonPropertyName("CompressedResponseLengthNetwork")]
    public long? CompressedResponseLengthNetwork
    {
      get;
      set;
    }

    [JsonProperty("ResponseLengthNetwork")]
    [JsonPropertyName("ResponseLengthNetwork")]
    public long? ResponseLengthNetwork
    {
      get;
      set;
    }

    /// <summary>
    /// decimal? holds the ratio as a decimal number rather than a binary double.
    /// </summary>
    [JsonProperty("CompressionRatio")]
    [JsonPropertyName("CompressionRatio")]
    public decimal? CompressionRatio
    {
      get;
      set;
    }

    [JsonProperty("User")]
    [JsonPropertyName("User")]
    public string? User
    {
      get;
      set;
    }

    [JsonProperty("UserEmailAddress")]
    [JsonPropertyName("UserEmailAddress")]
    public string? UserEmailAddress
    {
      get;
      set;
    }

    /// <summary>
    /// The type does not enforce DateTimeKind.Utc. The Kind is whatever the serializer produces
    /// from the JSON text.
    /// </summary>
    [JsonProperty("StartUtc")]
    [JsonPropertyName("StartUtc")]
    public DateTime? StartUtc
    {
      get;
      set;
    }

    [JsonProperty("EndUtc")]
    [JsonPropertyName("EndUtc")]
    public DateTime? EndUtc
    {
      get;
      set;
    }

    [JsonProperty("DurationOnClockMs")]
    [JsonPropertyName("DurationOnClockMs")]
    public long? DurationOnClockMs
    {
      get;
      set;
    }

    [JsonProperty("DurationOnCpuMs")]
    [JsonPropertyName("DurationOnCpuMs")]
    public long? DurationOnCpuMs
    {
      get;
      set;
    }

    [JsonProperty("DurationOnIoMs")]
    [JsonPropertyName("DurationOnIoMs")]
    public long? DurationOnIoMs
    {
      get;
      set;
    }

    [JsonProperty("DurationOnSleepMs")]
    [JsonPropertyName("DurationOnSleepMs")]
    public long? DurationOnSleepMs
    {
      get;
      set;
    }

    /// <summary>
    /// bool? gives three states: true, false, and null when the key is missing.
    /// </summary>
    [JsonProperty("IsCompleted")]
    [JsonPropertyName("IsCompleted")]
    public bool? IsCompleted
    {
      get;
      set;
    }

    [JsonProperty("ExceptionMessageCode")]
    [JsonPropertyName("ExceptionMessageCode")]
    public string? ExceptionMessageCode
    {
      get;
      set;
    }

    /// <summary>
    /// A plain string, not a System.Exception object, so the error travels only as text.
    /// </summary>
    [JsonProperty("Exception")]
    [JsonPropertyName("Exception")]
    public string? Exception
    {
      get;
      set;
    }

    /// <summary>
    /// The only nested object. It is read under its own key and stays null when that key is absent.
    /// </summary>
    [JsonProperty("AdditionalPublicData")]
    [JsonPropertyName("AdditionalPublicData")]
    public RequestAdditionalPublicData? AdditionalPublicData
    {
      get;
      set;
    }
  }
}
