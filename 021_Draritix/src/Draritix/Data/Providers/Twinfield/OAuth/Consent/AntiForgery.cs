using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield.OAuth.Consent;

/// <summary>
/// Anti forgery parameters.
/// </summary>
public class AntiForgery
{
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    [JsonProperty("Name")]
    public string? Name
    {
        // Name and Value stay null when the JSON omits them; neither is checked here.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    [JsonProperty("Value")]
    public string? Value
    {
        get;
        set;
    }
}
