namespace Draritix.Data;

/// <summary>
/// Where a relation between two tables comes from.
/// </summary>
public enum RelationKind
{
    /// <summary>
    /// A foreign key enforced by the database.
    /// </summary>
    EnforcedKey,

    /// <summary>
    /// A relation the vendor of the platform documents.
    /// </summary>
    VendorKey,

    /// <summary>
    /// A table nested in its holder table.
    /// </summary>
    NestingKey,

    /// <summary>
    /// A child column holding the key of the parent as text.
    /// </summary>
    Textual,

    /// <summary>
    /// A relation guessed from the names and types of the columns.
    /// </summary>
    Candidate
}
