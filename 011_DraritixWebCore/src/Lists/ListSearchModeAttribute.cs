namespace Draritix.Web.Core.Lists;

/// <summary>
/// How the search text of a list is matched against the column of this property, one of <see cref="ListSearchModes"/>.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class ListSearchModeAttribute(string mode) : Attribute
{
    /// <summary>
    /// The search mode, one of <see cref="ListSearchModes"/>.
    /// </summary>
    public string Mode { get; } = mode;
}
