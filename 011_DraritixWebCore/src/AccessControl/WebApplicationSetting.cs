using Draritix.Data;

using Newtonsoft.Json;
using System.Data.Common;

using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;
using Draritix.Basics;

namespace Draritix.Web.Core.AccessControl;

/// <summary>
/// Website settings.
/// </summary>
[JsonDocumentation(Title = "Web Application Settings", AvailableSince = "25.0", Description = "Access control and rate limits of the web application, with default response headers and logging switches.")]
public class WebApplicationSetting: ISerializableQueryable
  {

  /// <summary>
  /// This starts as false, so a freshly constructed setting reports that it is not loaded until
  /// SetLoaded(true) is called.
  /// </summary>
  private bool _loaded;


  /// <summary>
  /// Access control configuration.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Rules which allow or deny a request on the log on code, the data container, the client IP address, the context and the URL. When absent, every request is allowed.")]
  [Newtonsoft.Json.JsonPropertyAttribute("AccessControl")]
  [System.Text.Json.Serialization.JsonPropertyName("AccessControl")]
  [ConfigurationKeyNameAttribute("AccessControl")]
  public AccessControl? AccessControl { get; set; } = null;
  /// <summary>
  /// Rate limits for management studio requests.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Limits on the number of requests per second, minute and hour. When absent, no limit applies.")]
  [Newtonsoft.Json.JsonPropertyAttribute("RateLimitControl")]
  [System.Text.Json.Serialization.JsonPropertyName("RateLimitControl")]
  [ConfigurationKeyNameAttribute("RateLimitControl")]
  public RateLimitControl? RateLimitControl { get; set; } = null;
  /// <summary>
  /// Default response headers for a request.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "HTTP headers, by name and value, meant to be added to every response of the web application.")]
  [Newtonsoft.Json.JsonPropertyAttribute("DefaultResponseHeaders")]
  [System.Text.Json.Serialization.JsonPropertyName("DefaultResponseHeaders")]
  [ConfigurationKeyNameAttribute("DefaultResponseHeaders")]
  public Dictionary<string, string>? DefaultResponseHeaders { get; set; } = null;
  /// <summary>
  /// Flag indicating whether trace should be emitted to a log file.
  /// </summary>
  [JsonDocumentation(Default = false, AvailableSince = "25.0", Description = "Whether a trace of the web application is written to a log file.")]
  [Newtonsoft.Json.JsonPropertyAttribute("LogTraceToFile")]
  [System.Text.Json.Serialization.JsonPropertyName("LogTraceToFile")]
  [ConfigurationKeyNameAttribute("LogTraceToFile")]
  public bool? LogTraceToFile { get; set; } = false;
  /// <summary>
  /// Flag indicating whether request progress should be logged to a log file.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Whether the progress of each request is written to a log file.")]
  [Newtonsoft.Json.JsonPropertyAttribute("LogRequestProgress")]
  [System.Text.Json.Serialization.JsonPropertyName("LogRequestProgress")]
  [ConfigurationKeyNameAttribute("LogRequestProgress")]
  public bool LogRequestProgress { get; set; } = false;

  /// <summary>
  /// Indicates whether the setting is really loaded.
  /// </summary>
  /// <returns>Boolean value indicating whether the setting is loaded.</returns>
  public bool IsLoaded()
    {
    // This only reports the flag last set through SetLoaded. It does not inspect AccessControl,
    // RateLimitControl or any other property.
    return _loaded;
    }

  /// <summary>
  /// Sets the boolean value indicating whether the settings are loaded or only selected.
  /// </summary>
  /// <param name="loaded">A boolean value indicating whether the settings are loaded or only selected.</param>
  public void SetLoaded(bool loaded)
    {
    // Passing false marks the settings as only selected, not loaded. No property values are
    // cleared or reset by this call.
    _loaded = loaded;
    }
  }
