using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// Default presentation of a provider.
/// </summary>
[JsonDocumentation("Default presentation of a provider on its card on the page for a new database: name, description and icon.", Title = "ProviderCardInfo", AvailableSince = "28.0")]
public sealed class ProviderCardInfo
{
    /// <summary>
    /// The constructor stores each argument as given and checks none of them, so a null name,
    /// description or icon file name passes through to the serialized card unchanged.
    /// </summary>
    public ProviderCardInfo(string name, string description, string iconFileName)
    {
        // The private setters leave the constructor as the only place in this class where a value
        // is assigned, so a card keeps the values it was built with.
        Name            = name;
        Description = description;
        // A null icon file name is the normal case for a platform without a drawn icon; callers
        // that render the card decide on the generic icon.
        IconFileName = iconFileName;
    }

    /// <summary>
    /// Provider name as on its card.
    /// </summary>
    [JsonDocumentation("Name of the platform on its card on the page for a new database.", AvailableSince = "28.0")]
    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string Name { get; private set; }

    /// <summary>
    /// Description per its provider. Can include references in the form {res:&lt;code&gt;} which will be replaced with the matching string in the language of the user.
    /// </summary>
    [JsonDocumentation("Description of the platform on its card on the page for a new database; resource references in the notation {res:<code>} are translated into the language of the user.", AvailableSince = "28.0")]
    [JsonProperty("description")]
    [JsonPropertyName("description")]
    public string Description { get; private set; }

    /// <summary>
    /// Name of the icon file. If not present, the generic icon will be used. Either name &lt;name&gt;.svg or =&lt;name&gt;=.svg.
    /// </summary>
    [JsonDocumentation("File name of the icon of the platform on its card, relative to the folder css of the web application; absent as long as no icon has been drawn for the platform.", AvailableSince = "28.0")]
    [JsonProperty("iconFileName")]
    [JsonPropertyName("iconFileName")]
    public string IconFileName { get; private set; }
}
