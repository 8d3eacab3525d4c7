#nullable enable

namespace Draritix.Basics;

/// <summary>
/// State of a configuration setting at the moment of inspection.
/// </summary>
public enum ConfigurationSettingState
{
    /// <summary>
    /// The setting has a valid value, provided in the configuration.
    /// </summary>
    Set,

    /// <summary>
    /// The setting is missing from the configuration, but it has a default to fall back to.
    /// </summary>
    Defaulted,

    /// <summary>
    /// The setting is missing from the configuration and is required.
    /// </summary>
    Missing,

    /// <summary>
    /// The setting is present in the configuration but does not have a valid value.
    /// </summary>
    Invalid
}
