namespace Draritix.Producer;

/// <summary>
/// How the value of one row of a <see cref="DataContainerPropertyView"/> renders.
/// </summary>
public enum DataContainerPropertyKind
{
    /// <summary>
    /// A heading row groups the value rows that follow it.
    /// </summary>
    Heading,
    Text,
    Boolean,
    Number,
    MomentUtc,
}
