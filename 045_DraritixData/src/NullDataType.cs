using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
///     An object with the sole purpose of being type-less. Whoot.
/// </summary>
public sealed class NullDataType
{
}
