using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A connection of the installing organisation which the application needs, bound to an alias its
/// modules use.
/// </summary>
[JsonDocumentation(
        Title = "Requirement",
        AvailableSince = VersionAttribute.Vs271)]
public class ApplicationPackageRequirement
{
    /// <summary>
    /// Alias under which the modules use the connection, unique within the application: a letter
    /// followed by at most 29 letters, digits and underscores.
    /// </summary>
    [JsonPropertyName("alias")]
    [JsonDocumentation(
            Required = true,
            Example = "eol",
            Pattern = "^[A-Za-z][A-Za-z0-9_]{0,29}$",
            AvailableSince = VersionAttribute.Vs271)]
    public string Alias { get; set; }

    /// <summary>
    /// Provider code of the platform of the connection.
    /// </summary>
    [JsonPropertyName("provider")]
    [JsonDocumentation(
            Required = true,
            Example = "ExactOnlineAll",
            MinLength = 1,
            MaxLength = 60,
            AvailableSince = VersionAttribute.Vs271)]
    public string Provider { get; set; }

    /// <summary>
    /// Whether the application cannot be opened without the connection.
    /// </summary>
    [JsonPropertyName("mandatory")]
    [JsonDocumentation(
            AvailableSince = VersionAttribute.Vs271)]
    public bool Mandatory { get; set; }

    /// <summary>
    /// Why the application needs the connection, shown when the user chooses it; at most 1,000
    /// characters.
    /// </summary>
    [JsonPropertyName("description")]
    [JsonDocumentation(
            Example = "The Exact Online companies whose exchange rates are loaded and reported on.",
            MaxLength = 1000,
            AvailableSince = VersionAttribute.Vs271)]
    public string Description { get; set; }

    /// <summary>
    /// Order of the requirement on the store page and the page of the connections, from low to
    /// high.
    /// </summary>
    [JsonPropertyName("sortingOrder")]
    [JsonDocumentation(
            Example = "10",
            Minimum = 0,
            AvailableSince = VersionAttribute.Vs271)]
    public long? SortingOrder { get; set; }

    /// <summary>
    /// Why the application needs the connection, per ISO 639-1 language code; a language left out
    /// shows the description.
    /// </summary>
    [JsonPropertyName("descriptions")]
    [JsonDocumentation(
            KeyPattern = "^[a-z]{2}$",
            MaxLength = 1000,
            AvailableSince = VersionAttribute.Vs271)]
    public Dictionary<string, string> Descriptions { get; set; }
}
