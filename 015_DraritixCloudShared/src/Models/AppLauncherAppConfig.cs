using System.Text.Json.Serialization;

using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An application in the app launcher menu.
/// </summary>
[JsonDocumentation("One application in the app launcher menu of Draritix Cloud and Draritix Connect: its name, the address it opens and its icon.", Title = "App Launcher Application", AvailableSince = "20.0")]
public class AppLauncherAppConfig
{
    /// <summary>
    /// Name of the application in the launcher;
    /// resource references in the format {res:code} are translated into
    /// the language of the user.
    /// </summary>
    [JsonProperty("Title")]
    [JsonPropertyName("Title")]
    [ConfigurationKeyName("Title")]
    [JsonDocumentation("Name of the application in the app launcher; resource references in the notation {res:<code>} are translated into the language of the user.", AvailableSince = "20.0")]
    public string? Title { get; set; }

    /// <summary>
    /// Description of the application, is not shown in the launcher.
    /// </summary>
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    [ConfigurationKeyName("Description")]
    [JsonDocumentation("Description of the application. The app launcher does not show it.", AvailableSince = "20.0")]
    public string? Description { get; set; }

    /// <summary>
    /// Address the application opens;
    /// resource references in the format {res:code} are translated into
    /// the language of the user.
    /// </summary>
    [JsonProperty("ActionUrl")]
    [JsonPropertyName("ActionUrl")]
    [ConfigurationKeyName("ActionUrl")]
    [JsonDocumentation("Address the application opens; resource references in the notation {res:<code>} are translated, so the address can differ per language of the user.", AvailableSince = "20.0", Format = "uri")]
    public string? ActionUrl { get; set; }

    /// <summary>
    /// CSS class providing the icon of the application in the launcher.
    /// </summary>
    [JsonProperty("IconClassName")]
    [JsonPropertyName("IconClassName")]
    [ConfigurationKeyName("IconClassName")]
    [JsonDocumentation("CSS class which gives the application its icon in the app launcher.", AvailableSince = "20.0")]
    public string? IconClassName { get; set; }

    /// <summary>
    /// Tag to register in Inspectlet session recording when a user clicks this application in the app launcher.
    /// </summary>
    [JsonProperty("InspectletTag")]
    [JsonPropertyName("InspectletTag")]
    [ConfigurationKeyName("InspectletTag")]
    [JsonDocumentation("Tag which the Inspectlet session recording registers when a user clicks the application. Empty for none.", AvailableSince = "24.0")]
    public string? InspectletTag { get; set; }

    /// <summary>
    /// Full name of the type, telling a reader the shape of the JSON.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.AppLauncherAppConfig, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Cloud.Shared.Models.AppLauncherAppConfig")]
    public string MetadataType { get; } = typeof(AppLauncherAppConfig).FullName!;

    /// <summary>
    /// Value of attribute 'rel' of a link in HTML to the web address of the application.
    /// </summary>
    [JsonProperty("ActionUrlRel")]
    [JsonPropertyName("ActionUrlRel")]
    [ConfigurationKeyName("ActionUrlRel")]
    [JsonDocumentation("Value of the HTML attribute rel on the link to the application, such as nofollow or noopener.", AvailableSince = "22.0", Default = "nofollow")]
    public string? ActionUrlRel { get; set; } = "nofollow";
}
