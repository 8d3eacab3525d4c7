/*
 * Carries extra per-request details from the monitoring payload, including throttle readings and a
 * cache marker, all kept as raw strings for the caller to interpret.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  /// <summary>
  /// Every member is a nullable string, so a missing key stays null and nothing is parsed here;
  /// under default System.Text.Json options a JSON number or boolean in one of these fields fails
  /// to bind to a string, whereas Newtonsoft.Json converts it to text.
  /// </summary>
  public class RequestAdditionalPublicData
  {
    [JsonProperty("Referer")]
    [JsonPropertyName("Referer")]
    public string? Referer
    {
      get;
      set;
    }
    [JsonProperty("PreferAcceptEncodingKey")]
    [JsonPropertyName("PreferAcceptEncodingKey")]
    public string? PreferAcceptEncodingKey
    {
      get;
      set;
    }
    [JsonProperty("PreferCacheControlKey")]
    [JsonPropertyName("PreferCacheControlKey")]
    public string? PreferCacheControlKey
    {
      get;
      set;
    }
    /// <summary>
    /// Despite the unit in the name, the value stays text; convert it where it is used.
    /// </summary>
    [JsonProperty("DeviceMemoryGbKey")]
    [JsonPropertyName("DeviceMemoryGbKey")]
    public string? DeviceMemoryGbKey
    {
      get;
      set;
    }
    [JsonProperty("PreferAcceptLanguageKey")]
    [JsonPropertyName("PreferAcceptLanguageKey")]
    public string? PreferAcceptLanguageKey
    {
      get;
      set;
    }
    [JsonProperty("SecChUaModelKey")]
    [JsonPropertyName("SecChUaModelKey")]
    public string? SecChUaModelKey
    {
      get;
      set;
    }
    [JsonProperty("SecChUaKey")]
    [JsonPropertyName("SecChUaKey")]
    public string? SecChUaKey
    {
      get;
      set;
    }
    [JsonProperty("SecChUaPlatformKey")]
    [JsonPropertyName("SecChUaPlatformKey")]
    public string? SecChUaPlatformKey
    {
      get;
      set;
    }
    [JsonProperty("IpAddressOwner")]
    [JsonPropertyName("IpAddressOwner")]
    public string? IpAddressOwner
    {
      get;
      set;
    }
    [JsonProperty("CognitoUserId")]
    [JsonPropertyName("CognitoUserId")]
    public string? CognitoUserId
    {
      get;
      set;
    }
    [JsonProperty("CloudUserUrl")]
    [JsonPropertyName("CloudUserUrl")]
    public string? CloudUserUrl
    {
      get;
      set;
    }
    /// <summary>
    /// The JSON names keep their underscore while the property names drop it, so the attributes,
    /// not the property names, must match the payload.
    /// </summary>
    [JsonProperty("Throttle_IdenticalRequests")]
    [JsonPropertyName("Throttle_IdenticalRequests")]
    public string? ThrottleIdenticalRequests
    {
      get;
      set;
    }
    [JsonProperty("Throttle_GeneralRequests")]
    [JsonPropertyName("Throttle_GeneralRequests")]
    public string? ThrottleGeneralRequests
    {
      get;
      set;
    }
    [JsonProperty("Throttle_InstanceMaxActiveRequests")]
    [JsonPropertyName("Throttle_InstanceMaxActiveRequests")]
    public string? ThrottleInstanceMaxActiveRequests
    {
      get;
      set;
    }
    [JsonProperty("FromCache")]
    [JsonPropertyName("FromCache")]
    public string? FromCache
    {
      get;
      set;
    }
    /// <summary>
    /// Milliseconds arrive as a string too, so arithmetic needs an explicit parse that can fail on
    /// non-numeric text.
    /// </summary>
    [JsonProperty("Throttle_ProcessingTimeMs")]
    [JsonPropertyName("Throttle_ProcessingTimeMs")]
    public string? ThrottleProcessingTimeMs
    {
      get;
      set;
    }
  }
}
