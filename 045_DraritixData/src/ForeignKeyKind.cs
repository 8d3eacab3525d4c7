namespace Draritix.Data;

/// <summary>
/// What a foreign key was declared as, to let a reader tell a declared relationship from one
/// derived by name.
/// </summary>
public enum ForeignKeyKind
{
    /// <summary>
    /// Declared as a foreign key.
    /// </summary>
    Key,

    /// <summary>
    /// Declared to reference another table's textual key, whose values may differ in case or
    /// surrounding space.
    /// </summary>
    Textual,

    /// <summary>
    /// Derived from a column carrying its referenced table's name on another table, recorded
    /// while the source asserts nothing yet, and confirmed or contradicted once it does.
    /// </summary>
    Candidate,
}
