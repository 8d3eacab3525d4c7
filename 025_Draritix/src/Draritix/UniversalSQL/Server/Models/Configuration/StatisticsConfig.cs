/*
 * Carries six whole-number limits for the connection statistics as a settable object that both the
 * configuration binder and System.Text.Json fill. Each property pins its key by
 * ConfigurationKeyName and JsonPropertyName, so renaming a property keeps stored settings
 * readable, and a key that is absent keeps the initializer value.
 */
using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using System.Text.Json.Serialization;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// Bounds of the statistics kept for the connections of
/// Draritix UniversalSQL Server: how ended connections go, how many do,
/// and how many items a connection and a minute may hold.
/// </summary>
[JsonDocumentation($"Bounds of the statistics of the connections that the monitor shows: how long and how many ended connections stay, and how many statements, errors and kinds of client are kept.", Title = "Statistics Settings", AvailableSince = "27.0")]
public sealed class StatisticsConfig
{
    /// <summary>
    /// The default of 15 comes from the initializer. The Default in the attribute is a separate
    /// literal, so the two are changed together.
    /// </summary>
    [JsonDocumentation("Minutes an ended connection stays visible in the statistics of the monitor and the admin pages.", Example = "15", Default = 15, AvailableSince = "27.0")]
    [JsonPropertyName("EndedConnectionMinutes")]
    [ConfigurationKeyName("EndedConnectionMinutes")]
    public int EndedConnectionMinutes { get; set; } = 15;

    /// <summary>
    /// This is a count limit on the same ended connections that EndedConnectionMinutes limits by
    /// time. Its initializer default is 1000.
    /// </summary>
    [JsonDocumentation("Most ended connections kept in the statistics; the ones that ended first are removed first.", Example = "1000", Default = 1000, AvailableSince = "27.0")]
    [JsonPropertyName("EndedConnectionsKept")]
    [ConfigurationKeyName("EndedConnectionsKept")]
    public int EndedConnectionsKept { get; set; } = 1000;

    /// <summary>
    /// This limit applies to each connection, not to the whole server, and its initializer default
    /// is 100.
    /// </summary>
    [JsonDocumentation("Most statements kept per connection; the oldest is dropped first and counted.", Example = "100", Default = 100, AvailableSince = "27.0")]
    [JsonPropertyName("StatementsPerConnection")]
    [ConfigurationKeyName("StatementsPerConnection")]
    public int StatementsPerConnection { get; set; } = 100;

    /// <summary>
    /// It mirrors StatementsPerConnection for errors, with its own key and the same default of 100,
    /// so the two limits can be set apart.
    /// </summary>
    [JsonDocumentation("Most errors kept per connection; the oldest is dropped first and counted.", Example = "100", Default = 100, AvailableSince = "27.0")]
    [JsonPropertyName("ErrorsPerConnection")]
    [ConfigurationKeyName("ErrorsPerConnection")]
    public int ErrorsPerConnection { get; set; } = 100;

    /// <summary>
    /// This limit is per minute rather than per connection, with a default of 2000. A configuration
    /// value that does not parse as an int makes binding fail.
    /// </summary>
    [JsonDocumentation("Most combinations of client tool, application, library, TDS version and encryption counted per minute; the rest is counted as other.", Example = "2000", Default = 2000, AvailableSince = "27.0")]
    [JsonPropertyName("ClientKeysPerMinute")]
    [ConfigurationKeyName("ClientKeysPerMinute")]
    public int ClientKeysPerMinute { get; set; } = 2000;

    /// <summary>
    /// This is a second per-minute limit, default 500, set independently of ClientKeysPerMinute.
    /// </summary>
    [JsonDocumentation("Most shapes of statements the pre-processor did not recognise and the engine refused, kept per minute with one masked example.", Example = "500", Default = 500, AvailableSince = "27.0")]
    [JsonPropertyName("UnrecognisedShapesPerMinute")]
    [ConfigurationKeyName("UnrecognisedShapesPerMinute")]
    public int UnrecognisedShapesPerMinute { get; set; } = 500;
}
