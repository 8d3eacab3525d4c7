namespace Draritix.Data;

/// <summary>
/// How the keys of two tables that may hold the same rows compare.
/// </summary>
public enum TableSynonymVerdict
{
    /// <summary>
    /// Not compared.
    /// </summary>
    NotCompared,

    /// <summary>
    /// Both hold the same keys.
    /// </summary>
    Equal,

    /// <summary>
    /// The keys of the first are part of those of the second.
    /// </summary>
    AIsPartOfB,

    /// <summary>
    /// The keys of the second are part of those of the first.
    /// </summary>
    BIsPartOfA,

    /// <summary>
    /// The keys overlap partly.
    /// </summary>
    Overlap,

    /// <summary>
    /// The tables share no key.
    /// </summary>
    Disjoint
}
