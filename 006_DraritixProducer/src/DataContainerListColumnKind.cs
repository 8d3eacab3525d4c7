namespace Draritix.Producer;

/// <summary>
/// How one column of a <see cref="DataContainerListView"/> renders its displayed form.
/// </summary>
public enum DataContainerListColumnKind
{
    /// <summary>
    /// Enum names are used as they stand; no values are set explicitly.
    /// </summary>
    Text,
    CheckBox,
    DateTime,
    Number,
}
