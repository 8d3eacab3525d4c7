#nullable enable

namespace Draritix.Basics;

/// <summary>
/// What kind of check a configuration value has to pass.
/// </summary>
public enum ConfigurationRequirementKind
{
    /// <summary>
    /// The value just has to be there, non-empty.
    /// </summary>
    Present,

    /// <summary>
    /// A integer value has to be larger than a boundary.
    /// </summary>
    MoreThan,

    /// <summary>
    /// A integer value has to be smaller than a boundary.
    /// </summary>
    LessThan,

    /// <summary>
    /// A integer value has to be at least a boundary.
    /// </summary>
    AtLeast,

    /// <summary>
    /// A integer value has to be at most a boundary.
    /// </summary>
    AtMost,

    /// <summary>
    /// A integer value has to be between a minimum and a maximum.
    /// </summary>
    Range,

    /// <summary>
    /// The text value has to be one out of a list.
    /// </summary>
    OneOf,

    /// <summary>
    /// The text value has to match a regular expression.
    /// </summary>
    Match,

    /// <summary>
    /// The value is a folder path which has to exist.
    /// </summary>
    ExistingFolder,

    /// <summary>
    /// The value is a folder path into which a file can be written.
    /// </summary>
    WritableFolder,

    /// <summary>
    /// The value has to refer to another configuration setting, of which the current value passes
    /// the referenced check.
    /// </summary>
    ValueOf
}
