namespace Draritix.Sql.V1;

/// <summary>
/// An atomic value.
/// </summary>
public enum PSqlAtomicKind
{
    /// <summary>
    /// Explicit values fix each kind's underlying number, so reordering members keeps it stable.
    /// </summary>
    Number = 0,
    Text = 1,
    ListOfText = 2
}
