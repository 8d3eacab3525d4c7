namespace Draritix.Producer;

/// <summary>
/// The way typed search text is matched against column values.
/// </summary>
public enum ChooseValueSearchMode
{
    /// <summary>Matches when the value contains the search text.</summary>
    Contains,

    /// <summary>Matches when the value starts with the search text.</summary>
    StartsWith,
}
