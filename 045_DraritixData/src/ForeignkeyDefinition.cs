using Draritix.Basics;
using System.Collections.Generic;

namespace Draritix.Data
{
  /// <summary>
  /// Describes the actual or potential foreign key relation between a table and another table.
  /// </summary>
  public sealed class ForeignKeyDefinition
  {
    /// <summary>
    /// Shared owner used only for reporting constructor argument errors, since a constructor gets
    /// no caller state.
    /// </summary>
    private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(ForeignKeyDefinition), "ownerForConstructor");

    private static ExecutionOptions _executionOptionsForConstructor;
    /// <summary>
    /// The options are created on the first failed validation and then cached in the static field
    /// through the ref argument.
    /// </summary>
    private static ExecutionOptions ExecutionOptionsForConstructor => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref _executionOptionsForConstructor, nameof(_executionOptionsForConstructor));

    private readonly string _name;

    private readonly IReadOnlyList<string> _columnNames;

    private readonly string _referencedSchemaName;

    private readonly string _referencedTableName;

    private readonly IReadOnlyList<string> _referencedColumnNames;

    private readonly KeyGuarantee _guarantee;

    private readonly ForeignKeyKind _kind;

    private readonly string _description;

    /// <summary>
    /// Builds a data reference for a known (with an actual key or a candidate one) referenced table.
    /// </summary>
    /// <param name="name">Name of this key for reference purposes, if available/known otherwise <c>null</c>.</param>
    /// <param name="columnNames">Names of the columns in this table, that reference the other table. At least one is required as a set with more names to support multi-column keys.</param>
    /// <param name="referencedSchemaName">Name of the optional schema in which the referenced table is located. <c>null</c> when the referenced table is not in another schema.</param>
    /// <param name="referencedTableName">Name of the table that this table refers to. Table names are case-insensivite and can be quoted.</param>
    /// <param name="referencedColumnNames">Names of the columns in the referenced table, that the <paramref name="columnNames"/> reference. Specification requires that this length equals the number of names in <paramref name="columnNames"/> but the client can not rely on this being configured correctly.</param>
    /// <param name="guarantee">Which part of the reference the engine warrants.</param>
    public ForeignKeyDefinition(string name, IReadOnlyList<string> columnNames, string referencedSchemaName, string referencedTableName, IReadOnlyList<string> referencedColumnNames, KeyGuarantee guarantee)
        : this(name, columnNames, referencedSchemaName, referencedTableName, referencedColumnNames, guarantee, ForeignKeyKind.Key, null)
    {
    }

    /// <summary>
    /// Builds a data reference for a table of which the kind determines its guarantee: an actual key warrants the full reference, a textual key is declared only and says in <paramref name="description"/> when it holds, and a candidate key was unearthed without being declared.
    /// </summary>
    /// <param name="name">Name of this key for reference purposes, if available/known otherwise <c>null</c>.</param>
    /// <param name="columnNames">Names of the columns in this table, that reference the other table. At least one is required as a set with more names to support multi-column keys.</param>
    /// <param name="referencedSchemaName">Name of the optional schema in which the referenced table is located. <c>null</c> when the referenced table is not in another schema.</param>
    /// <param name="referencedTableName">Name of the table that this table refers to. Table names are case-insensivite and can be quoted.</param>
    /// <param name="referencedColumnNames">Names of the columns in the referenced table, that the <paramref name="columnNames"/> reference. Specification requires that this length equals the number of names in <paramref name="columnNames"/> but the client can not rely on this being configured correctly.</param>
    /// <param name="guarantee">Which part of the reference the engine warrants.</param>
    /// <param name="kind">The manner in which the reference is recorded, which determines its guarantee.</param>
    /// <param name="description">Describes when a textual key holds or on which property a candidate key was found.</param>
    public ForeignKeyDefinition(string name, IReadOnlyList<string> columnNames, string referencedSchemaName, string referencedTableName, IReadOnlyList<string> referencedColumnNames, KeyGuarantee guarantee, ForeignKeyKind kind, string description)
    {
      // This check must come first, because the count comparison below dereferences columnNames.
      if (columnNames == null || columnNames.Count == 0)
      {
        throw new DraritixSystemException(_owner, ExecutionOptionsForConstructor, "itgenodn019", $"A foreign key has at least one column.", parameter1: nameof(columnNames));
      }

      // Both lists must hold the same count, so position i pairs column i with referenced column
      // i. For example, (a, b) pairs with (x, y) as a→x and b→y.
      if (referencedColumnNames == null || referencedColumnNames.Count != columnNames.Count)
      {
        throw new DraritixSystemException(_owner, ExecutionOptionsForConstructor, "itgenodn020", $"A foreign key refers to as many columns as it has.", parameter1: nameof(referencedColumnNames));
      }

      // Null or empty table names are rejected, but a whitespace-only name passes.
      if (string.IsNullOrEmpty(referencedTableName))
      {
        throw new DraritixSystemException(_owner, ExecutionOptionsForConstructor, "itgenodn021", $"A foreign key refers to an object.", parameter1: nameof(referencedTableName));
      }

      // A textual or candidate key must carry guarantee Declared and a non-blank
      // description. A plain Key accepts any guarantee and any description, including null.
      if (kind != ForeignKeyKind.Key && (guarantee != KeyGuarantee.Declared || string.IsNullOrWhiteSpace(description)))
      {
        throw new DraritixSystemException(_owner, ExecutionOptionsForConstructor, "itgenodn022", $"A textual or candidate foreign key is declared only, and says in words when it holds or what it was found on.", parameter1: nameof(description));
      }

      _name = name;
      // The lists are stored as given, not copied, so changes the caller makes to them afterwards
      // show through here.
      _columnNames = columnNames;
      _referencedSchemaName = referencedSchemaName;
      _referencedTableName = referencedTableName;
      _referencedColumnNames = referencedColumnNames;
      _guarantee = guarantee;
      _kind = kind;
      _description = description;
    }

    /// <summary>
    /// Name of this key for reference purposes, if available/known otherwise <c>null</c>.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Names of the columns in this table, that reference the other table. At least one is required as a set with more names to support multi-column keys.
    /// </summary>
    public IReadOnlyList<string> ColumnNames => _columnNames;

    /// <summary>
    /// Name of the optional schema in which the referenced table is located. <c>null</c> when the referenced table is not in another schema.
    /// </summary>
    public string ReferencedSchemaName => _referencedSchemaName;

    /// <summary>
    /// Name of the table that this table refers to. Table names are case-insensivite and can be quoted.
    /// </summary>
    public string ReferencedTableName => _referencedTableName;

    /// <summary>
    /// Names of the columns in the referenced table, that the <see cref="ColumnNames"/> reference. Specification requires that this length equals the number of names in <see cref="ColumnNames"/> but the client can not rely on this being configured correctly.
    /// </summary>
    public IReadOnlyList<string> ReferencedColumnNames => _referencedColumnNames;

    /// <summary>
    /// Which part of the reference the engine warrants.
    /// </summary>
    public KeyGuarantee Guarantee => _guarantee;

    /// <summary>
    /// The manner in which the reference is recorded, which determines its guarantee.
    /// </summary>
    public ForeignKeyKind Kind => _kind;

    /// <summary>
    /// The plain-words statement of when a textual key holds or on which property a candidate key was found. Required on textual (declared only) and candidate keys.
    /// </summary>
    public string Description => _description;

    /// <inheritdoc/>
    public override string ToString()
    {
      // The schema and its dot appear only when the schema is non-null, so an empty schema prints
      // ".t". For example, the output reads "fk1 (a, b) references s.t (x, y) <guarantee> <kind>",
      // or "(unnamed) ..." when Name is null.
      return $"{Name ?? "(unnamed)"} ({string.Join(", ", ColumnNames)}) references {ReferencedSchemaName}{(ReferencedSchemaName == null ? "" : ".")}{ReferencedTableName} ({string.Join(", ", ReferencedColumnNames)}) {Guarantee} {Kind}";
    }
  }
}
