using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield.OAuth.Consent;

/// <summary>
/// Resource scope.
/// </summary>
public class ResourceScope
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
        // Same JSON shape as IdentityScope, but filled from the consent model's ResourceScopes
        // list.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the display name.
    /// </summary>
    /// <value>
    /// The display name.
    /// </value>
    [JsonProperty("DisplayName")]
    public string? DisplayName
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>
    /// The description.
    /// </value>
    [JsonProperty("Description")]
    public string? Description
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to emphasize.
    /// </summary>
    /// <value>
    /// <c>true</c> if to emphasize; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("Emphasize")]
    public bool Emphasize
    {
        // Emphasize, Required and Selected are plain bools: a missing key reads as false, and a
        // JSON null for any of them makes Newtonsoft.Json throw.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ResourceScope" /> is is required.
    /// </summary>
    /// <value>
    ///  <c>true</c> if required; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("Required")]
    public bool Required
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ResourceScope" /> is selected.
    /// </summary>
    /// <value>
    ///  <c>true</c> if selected; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("Selected")]
    public bool Selected
    {
        get;
        set;
    }
}
