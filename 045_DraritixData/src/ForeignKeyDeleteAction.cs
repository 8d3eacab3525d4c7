namespace Draritix.Data;

/// <summary>
/// What the referencing table does when the row a foreign key points at is deleted.
/// </summary>
public enum ForeignKeyDeleteAction
{
    /// <summary>
    /// Deleting the referenced row is refused while a referencing row exists.
    /// </summary>
    NoAction,

    /// <summary>
    /// Deleting the referenced row deletes its referencing rows as well.
    /// </summary>
    Cascade,

    /// <summary>
    /// Deleting the referenced row sets its referencing columns to null.
    /// </summary>
    SetNull,

    /// <summary>
    /// Deleting a referenced row is refused at once, before the end of the statement.
    /// </summary>
    Restrict,
}
