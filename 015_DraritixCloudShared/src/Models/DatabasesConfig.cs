using System.Collections.Generic;
using System.Text.Json.Serialization;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Application settings for databases. </summary>
[JsonDocumentation("Settings applied to the data containers of a database when a user connects to it.", Title = "Database Log On Actions", AvailableSince = "26.0")]
public class DatabasesConfig
{
    /// <summary>   Get or set the connection string settings to apply after log on, per driver name. </summary>
    [JsonDocumentation("Connection string settings applied after log on to every connected data container " +
                       "of a driver, keyed by the name of the driver; the value holds one or more settings " +
                       "in the notation name=value, separated by a semicolon. " +
                       "No settings are applied when absent.", AvailableSince = "26.0")]
    [JsonProperty(nameof(AfterLogin))]
    [JsonPropertyName(nameof(AfterLogin))]
    [ConfigurationKeyName("AfterLogin")]
    public Dictionary<string, string>? AfterLogin { get; set; }
}
