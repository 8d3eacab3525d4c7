namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Definition of a unique key (candidate key) on a database table.
/// </summary>
public sealed class UniqueKeyDefinition
{
    /// <summary>
    /// Initialize a <see cref="UniqueKeyDefinition" />.
    /// </summary>
    /// <param name="name">Name of the key, or <c>null</c> for an unnamed one.</param>
    /// <param name="columnNames">Technical names of the columns making up the key.</param>
    /// <param name="isPrimaryKey">Whether the key is the primary key of the table.</param>
    /// <param name="guarantee">Degree of certainty backing it.</param>
    public UniqueKeyDefinition(string name, IReadOnlyList<string> columnNames, bool isPrimaryKey, KeyGuarantee guarantee)
        : this(name, columnNames, isPrimaryKey, guarantee, UniqueKeyKind.Key, null)
    {
    }

    /// <summary>
    /// Initialize a <see cref="UniqueKeyDefinition" />, including the
    /// <see cref="Kind">kind</see> and a <see cref="Description">description</see>.
    /// </summary>
    public UniqueKeyDefinition(
        string name,
        IReadOnlyList<string> columnNames,
        bool isPrimaryKey,
        KeyGuarantee guarantee,
        UniqueKeyKind kind,
        string description)
    {
        // An empty key would identify no row, so a null or empty column list is rejected before
        // anything is stored.
        if (columnNames == null || columnNames.Count == 0)
        {
            throw new DraritixSystemException(
                ownerForConstructor,
                executionOptionsForConstructor,
                "itgenodn023",
                "A key has at least one column.",
                parameter1 : "columnNames");
        }

        // Any kind other than a plain key is allowed only when it is declared and comes with a
        // non-blank description of what it was found on. A plain key may carry any guarantee and
        // no description.
        if (kind != UniqueKeyKind.Key &&
            (guarantee != KeyGuarantee.Declared ||
             string.IsNullOrWhiteSpace(description)))
        {
            throw new DraritixSystemException(
                ownerForConstructor,
                executionOptionsForConstructor,
                "itgenodn024",
                "A candidate key is declared only, and says in words what it was found on.",
                parameter1 : "description");
        }

        // All assignments happen after both checks, so a constructed instance always has at least
        // one column and meets the kind rule.
        Name = name;
        ColumnNames = columnNames;
        IsPrimaryKey = isPrimaryKey;
        Guarantee = guarantee;
        Kind = kind;
        Description = description;
    }

    /// <summary>
    /// Name of the key, or <c>null</c> for an unnamed one.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Technical names of the columns making up the key, in order.
    /// </summary>
    public IReadOnlyList<string> ColumnNames { get; }

    /// <summary>
    /// Whether the key is the primary key of the table.
    /// </summary>
    public bool IsPrimaryKey { get; }

    /// <summary>
    /// Degree of certainty backing the key.
    /// </summary>
    public KeyGuarantee Guarantee { get; }

    /// <summary>
    /// Kind of the key.
    /// </summary>
    public UniqueKeyKind Kind { get; }

    /// <summary>
    /// Human-readable description, of what the key was found on.
    /// </summary>
    /// <remarks>
    /// Required for keys of another kind than a plain key, such as a candidate key.
    /// </remarks>
    public string Description { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        // Example: an unnamed, declared primary key on columns "Id" and "Tenant" prints as
        // "(unnamed) (Id, Tenant) primary key Declared Key".
        return $"{Name ?? "(unnamed)"} ({string.Join(", ", ColumnNames)})"
            + $"{(IsPrimaryKey ? " primary key" : "")} {Guarantee} {Kind}";
    }

    /// <summary>
    /// The constructor throws before any instance exists, so its exceptions use this static owner
    /// instead of a per-instance one.
    /// </summary>
    private static readonly GlobalState ownerForConstructor
        = GlobalState
            .ForAuto(nameof(UniqueKeyDefinition), "ownerForConstructor");

    /// <summary>
    /// The options are built on first use and kept in the cache field below. Only the two throwing
    /// paths in the constructor read them.
    /// </summary>
    private static ExecutionOptions executionOptionsForConstructor
        => ExecutionOptions
            .GetDefaultExecutionOptionsWithoutWaiting(
                ownerForConstructor,
                ref executionOptionsForConstructorCache,
                "executionOptionsForConstructor");

    /// <summary>
    /// Backing cache passed by reference to GetDefaultExecutionOptionsWithoutWaiting. It stays null
    /// until a constructor check first fails.
    /// </summary>
    private static ExecutionOptions executionOptionsForConstructorCache;
}
