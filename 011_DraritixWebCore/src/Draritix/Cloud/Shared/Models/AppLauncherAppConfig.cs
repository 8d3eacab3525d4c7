/*
 * A single app launcher entry, kept as a plain model with settable properties so that
 * configuration binding, Newtonsoft.Json and System.Text.Json can each fill or write it. Every
 * settable property gives the same key to all three mechanisms, so renaming a key means changing
 * all three attributes together or one path stops finding the value. JsonDocumentation supplies
 * the schema text for each member.
 */
using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// One application of the app launcher menu: its address, text and icon.
/// </summary>
[JsonDocumentation(
    "One application in the app launcher menu of Draritix Cloud and Draritix Connect: its name, the " +
    "address it opens and its icon.",
    AvailableSince = "20.0",
    Title = "App Launcher Application")]
public class AppLauncherAppConfig
{
    [JsonDocumentation(
        "Name of the application in the app launcher; resource references in the notation {res:<code>} " +
        "are translated into the language of the user.",
        AvailableSince = "20.0")]
    [JsonProperty("Title")]
    [JsonPropertyName("Title")]
    [ConfigurationKeyName("Title")]
    public string Title { get; set; }

    [JsonDocumentation(
        "Description of the application. The app launcher does not show it.",
        AvailableSince = "20.0")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    [ConfigurationKeyName("Description")]
    public string Description { get; set; }

    [JsonDocumentation(
        "Address the application opens; resource references in the notation {res:<code>} are translated, " +
        "so the address can differ per language of the user.",
        Format = "uri",
        AvailableSince = "20.0")]
    [JsonProperty("ActionUrl")]
    [JsonPropertyName("ActionUrl")]
    [ConfigurationKeyName("ActionUrl")]
    public string ActionUrl { get; set; }

    [JsonDocumentation(
        "CSS class which gives the application its icon in the app launcher.",
        AvailableSince = "20.0")]
    [JsonProperty("IconClassName")]
    [JsonPropertyName("IconClassName")]
    [ConfigurationKeyName("IconClassName")]
    public string IconClassName { get; set; }

    /// <summary>
    /// No initializer, so this stays null when neither configuration nor JSON supplies a tag.
    /// </summary>
    [JsonDocumentation(
        "Tag which the Inspectlet session recording registers when a user clicks the application. " +
        "Empty for none.",
        AvailableSince = "24.0")]
    [JsonProperty("InspectletTag")]
    [JsonPropertyName("InspectletTag")]
    [ConfigurationKeyName("InspectletTag")]
    public string InspectletTag { get; set; }

    /// <summary>
    /// Has no setter and no configuration key, so it always holds the full type name; it is written
    /// out when serializing, but a value found in JSON or configuration cannot change it.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.AppLauncherAppConfig, " +
        "which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.AppLauncherAppConfig",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(AppLauncherAppConfig).FullName;

    /// <summary>
    /// The initializer runs before binding or deserialization, so an entry whose key is absent
    /// keeps "nofollow"; only a value that is present, including an empty one, replaces it.
    /// </summary>
    [JsonDocumentation(
        "Value of the HTML attribute rel on the link to the application, such as nofollow or noopener.",
        Default = "nofollow",
        AvailableSince = "22.0")]
    [JsonProperty("ActionUrlRel")]
    [JsonPropertyName("ActionUrlRel")]
    [ConfigurationKeyName("ActionUrlRel")]
    public string ActionUrlRel { get; set; } = "nofollow";
}
