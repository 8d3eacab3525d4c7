using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Lane of every address that is no break-glass operator and no customer, and the bounds on the
/// validation by Draritix Customer Service it may still need.
/// </summary>
[JsonDocumentation("Lane of every address that is no break-glass operator and no customer, and the bounds on the validation by Draritix Customer Service it may still need.", AvailableSince = "27.1")]
public sealed class UnknownLaneLimits
  : LaneLimits
{
  /// <summary>
  /// Default 60 a minute is one validation a second on average before the degraded mode answers.
  /// </summary>
  private int _maxRemoteValidationsPerMinute = 60;
  /// <summary>
  /// Bounds the calls to Draritix Customer Service in flight together, apart from the rate a
  /// minute, so a slow service cannot gather unbounded waiting calls.
  /// </summary>
  private int _maxConcurrentRemoteValidations = 16;
  /// <summary>
  /// On by default, so public content stays reachable on the country alone while validations are
  /// exhausted; turned off, such requests get no fallback from the country.
  /// </summary>
  private bool _degradedPublicContentOnCountry = true;

  /// <summary>
  /// Number of validations by Draritix Customer Service the process sends a minute; above it a
  /// request is answered by the degraded mode.
  /// </summary>
  [JsonDocumentation("Number of validations by Draritix Customer Service the process sends a minute; above it a request is answered by the degraded mode.", AvailableSince = "27.1", Default = 60)]
  [JsonPropertyName(  "MaxRemoteValidationsPerMinute")]
  [JsonProperty(      "MaxRemoteValidationsPerMinute")]
  [ConfigurationKeyName("MaxRemoteValidationsPerMinute")]
  public int MaxRemoteValidationsPerMinute
  {
    // Unlike the lane limits, this comment names no value that switches the bound off.
    get => _maxRemoteValidationsPerMinute;
    set => _maxRemoteValidationsPerMinute = value;
  }

  /// <summary>
  /// Number of validations by Draritix Customer Service in flight at the same time; above it a
  /// request is answered by the degraded mode.
  /// </summary>
  [JsonDocumentation("Number of validations by Draritix Customer Service in flight at the same time; above it a request is answered by the degraded mode.", AvailableSince = "27.1", Default = 16)]
  [JsonPropertyName(  "MaxConcurrentRemoteValidations")]
  [JsonProperty(      "MaxConcurrentRemoteValidations")]
  [ConfigurationKeyName("MaxConcurrentRemoteValidations")]
  public int MaxConcurrentRemoteValidations
  {
    get => _maxConcurrentRemoteValidations;
    set => _maxConcurrentRemoteValidations = value;
  }

  /// <summary>
  /// Whether, when no validation by Draritix Customer Service is available, public content is
  /// admitted on the local country alone when the country is known and not blocked; other content
  /// is then refused.
  /// </summary>
  [JsonDocumentation("Whether, when no validation by Draritix Customer Service is available, public content is admitted on the local country alone when the country is known and not blocked; other content is then refused.", AvailableSince = "27.1", Default = true)]
  [JsonPropertyName(  "DegradedPublicContentOnCountry")]
  [JsonProperty(      "DegradedPublicContentOnCountry")]
  [ConfigurationKeyName("DegradedPublicContentOnCountry")]
  public bool DegradedPublicContentOnCountry
  {
    get => _degradedPublicContentOnCountry;
    set => _degradedPublicContentOnCountry = value;
  }
}
