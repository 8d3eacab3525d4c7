namespace Draritix.Basics;

/// <summary>
/// Settings which are consulted when the operating system of a product is detected and when the start of a
/// product checks the system and the configuration. Every property has a fallback.
/// </summary>
[JsonDocumentation("Settings of the detection of the operating system and of the checks at the start of a "
                   + "product.",
                   Title          = "Os Platform Runtime Settings",
                   AvailableSince = "27.1")]
public class OsPlatformRuntimeSettings
{
    /// <summary>
    /// The operating system, in place of the detection of .NET. Fallback: the platform which .NET reports;
    /// an unknown name stops the product with an error.
    /// </summary>
    [JsonDocumentation("Overrules the automatic detection of the operating system platform: windows, macos "
                       + "or linux. Works around errors of .NET in the detection. When absent the platform "
                       + "is detected; another value stops the product with an error.",
                       Example        = "linux",
                       AvailableSince = "27.1")]
    public string? ForcedPlatform { get; set; }

    /// <summary>
    /// Whether the compatibility of the system is validated when a product starts. Fallback: each product
    /// applies its own default.
    /// </summary>
    [JsonDocumentation("Whether the compatibility of the system is validated when a product starts. When "
                       + "absent each product applies its own default.",
                       Example        = "true",
                       AvailableSince = "27.1")]
    public bool? SystemCompatibilityCheckEnabled { get; set; }

    /// <summary>
    /// Whether the configuration of the Draritix VSTO add-ins is validated at the start of an application and
    /// the add-ins are activated again when Office disabled them. Fallback: each product applies its own
    /// default.
    /// </summary>
    [JsonDocumentation("Whether the configuration of the Draritix VSTO add-ins is validated at the start of "
                       + "an application and the add-ins are activated again when Office disabled them. "
                       + "When absent each product applies its own default.",
                       Example        = "true",
                       AvailableSince = "27.1")]
    public bool? VstoMaintenanceEnabled { get; set; }
}
