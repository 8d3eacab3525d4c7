using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Marks a method of a dummy provider class as a replica table action.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class DummyReplicaTableActionAttribute : Attribute
{
  public String Action { get; }

  public DummyReplicaTableActionAttribute(String action)
  {
    Action = action;
  }
}

/// <summary>
/// Marks a method of a dummy provider class as a view of the schema of that provider; the schema
/// defaults to "Vision".
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class DummyReplicaViewAttribute : Attribute
{
  public String  Name        { get; }
  /// <summary>
  /// A view declared without a schema belongs to "Vision".
  /// </summary>
  public String  Schema      { get; set; } = "Vision";
  /// <summary>
  /// Null means the view has no primary key.
  /// </summary>
  public String? PrimaryKey  { get; set; }

  public DummyReplicaViewAttribute(String name)
  {
    Name = name;
  }
}

/// <summary>
/// A row of a replica table, with its values accessible by column name.
/// </summary>
public readonly struct DummyReplicaRow
{
  private readonly ISparseArray                  values;
  private readonly Dictionary<String, Int32>     columnIndex;

  internal DummyReplicaRow(ISparseArray values, Dictionary<String, Int32> columnIndex)
  {
    this.values      = values;
    this.columnIndex = columnIndex;
  }

  /// <summary>
  /// An unknown column gives null, just like a stored null, so callers cannot tell a missing column
  /// from an empty value.
  /// </summary>
  public Object? this[String column]
  {
    get
    {
      if (!columnIndex.TryGetValue(column, out var index))
      {
        return null;
      }

      return values[index];
    }
  }

  internal Object? GetValue(Int32 index) => values[index];

  public String? Text(String column)
  {
    var value = this[column];

    return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
  }

  public Decimal? Number(String column)
  {
    var value = this[column];

    // Text is parsed with the invariant culture, so "1.5" gives 1.5; text that is not a number
    // throws instead of giving null.
    return value == null ? null : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
  }

  public DateTime? Date(String column)
  {
    var value = this[column];

    // There is no conversion here: only a stored DateTime comes back, and a date held as text
    // gives null.
    return value as DateTime?;
  }

  public Boolean Flag(String column)
  {
    var value = this[column];

    // A Boolean is used as it is; anything else is true only for "Y" in any case, so null, a
    // missing column, "Yes" and "1" are all false.
    return value is Boolean b
             ? b
             : String.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), "Y", StringComparison.OrdinalIgnoreCase);
  }
}

/// <summary>
/// The read functionality of a dummy provider: the replica tables, their schema and helpers to
/// create result sets.
/// </summary>
public sealed class DummyReplicaContext
{
  private IReadOnlyList<String>? dataFolders;

  public GlobalState   Owner                    { get; }
  public ExecutionOptions ExecutionOptions      { get; }
  public String?          UserLogOnCode         { get; internal set; }

  public IReadOnlyList<String> DataFolders
  {
    // Until a value is set, the settings are asked again on every read; nothing is cached.
    get => dataFolders ?? DummyReplicaSettings.GetDataFolders();
    internal set => dataFolders = value;
  }

  internal Func<String, Int32>?  ColumnIndexResolver { get; set; }

  internal Boolean SkipTranslation { get; init; }

  // Cache of the tables, by case-insensitive name.
  private readonly ConcurrentDictionary<String, DummyNdjsonTables.ReplicaTable> tablesByName = new(StringComparer.OrdinalIgnoreCase);
  private readonly Func<String, DummyNdjsonTables.ReplicaTable?> tableFactory;
  private readonly Func<String, DummyNdjsonTables.ReplicaTable?> schemaTableFactory;
  private readonly Func<IEnumerable<String>> tableNamesFactory;

  internal DummyReplicaContext(GlobalState owner, ExecutionOptions executionOptions,
    Func<String, DummyNdjsonTables.ReplicaTable?> tables, Func<String, DummyNdjsonTables.ReplicaTable?> headers,
    Func<IEnumerable<String>> tableNames)
  {
    Owner            = owner;
    ExecutionOptions = executionOptions;

    tableNamesFactory    = tableNames;
    tableFactory  = tables;
    schemaTableFactory = headers;
  }

  public IReadOnlyList<DummyReplicaRow> Rows(String? table)
  {
    var replicaTable = GetTable(table);

    if (replicaTable != null)
    {
      return replicaTable.RowViews;
    }

    return Array.Empty<DummyReplicaRow>();
  }

  internal ResultSet? ResultSet(String? table)
  {
    return GetTable(table)?.ResultSet;
  }

  private DummyNdjsonTables.ReplicaTable? GetTable(String? table)
  {
    if (table == null)
    {
      return null;
    }

    // Names are matched case-insensitively, so "Orders" and "ORDERS" share one entry. A null from
    // the factory is cached as well, so a missing table stays missing for the life of this
    // context.
    return tablesByName.GetOrAdd(table, tableFactory);
  }

  /// <summary>
  /// The table names, in the invariant case-insensitive order.
  /// </summary>
  public IReadOnlyList<String> TableNames()
  {
    return tableNamesFactory()
          .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
          .ToList();
  }

  /// <summary>
  /// True if there is a table with the name.
  /// </summary>
  public Boolean HasTable(String? table)
  {
    // This asks the header factory on every call and does not go through the row cache.
    return table != null && schemaTableFactory(table) != null;
  }

  /// <summary>
  /// The column names of a table, in the result set order (empty when there is no such table).
  /// </summary>
  public IReadOnlyList<String> Columns(String? table)
  {
    var replicaTable = table == null ? null : schemaTableFactory(table);

    return replicaTable is null
             ? Array.Empty<String>()
             : Enumerable
              .Range(0, replicaTable.ResultSet.Fields.Count)
              .Select(index => replicaTable.ResultSet.Fields[index].Name)
              .ToList();
  }

  /// <summary>
  /// The primary key of a table (NULL when there is no primary key / no such table).
  /// </summary>
  public String? PrimaryKey(String? table)
  {
    return table == null ? null : schemaTableFactory(table)?.PrimaryKey;
  }

  /// <summary>
  /// Translates the text, unless translation is skipped.
  /// </summary>
  public String Translate(String text)
  {
    if (SkipTranslation)
    {
      return text;
    }

    // When the translator gives null, the original text is returned.
    return
      ((ITranslator)Helpers.Translations).GetTranslation(Owner, ExecutionOptions, text)
      ?? text;
  }

  /// <summary>
  /// Creates an empty result set with the given columns.
  /// </summary>
  public ResultSet NewResultSet(params (String Name, String DotnetType)[] columns)
  {
    DatabaseColumnDefinitionCollection columnDefinitions = new(columns.Length);
    Int32 columnIndex = 0;

    foreach (var column in columns)
    {
      DotnetDataType.DotnetDataTypeToDatabaseDataType(column.DotnetType,
        out var databaseDataType, out var lengthNullable, out var numericPrecisionNullable,
        out var numericScaleNullable);

      // A length is kept only for types that allow one, and precision and scale only for numeric
      // types; everything else stays null.
      columnDefinitions.Add(Owner, ExecutionOptions,
        new DatabaseColumn(
          Owner,
          ExecutionOptions,
          columnIndex++,
          column.Name,
          column.DotnetType,
          databaseDataType,
          DotnetDataType.AllowsMaximumLength(column.DotnetType) ? lengthNullable : null,
          false,
          null,
          null,
          null,
          DotnetDataType.IsNumericDataType(column.DotnetType) ? numericPrecisionNullable : null,
          DotnetDataType.IsNumericDataType(column.DotnetType) ? numericScaleNullable : null,
          null,
          null,
          null,
          null,
          null,
          null,
          true));
    }

    return new ResultSet(Owner, ExecutionOptions, null, "itgendmy071", null, columnDefinitions, new List<ISparseArray>(), null);
  }

  /// <summary>
  /// Adds a row to a result set (the values correspond to the column ordering; use 'null' for empty
  /// columns).
  /// </summary>
  public void Add(ResultSet resultSet, params Object?[] values)
  {
    // The row is sized to the column count. Values are placed by position, so columns after the
    // last value given stay unset.
    ISparseArray row = SparseArray.CreateWithPooling(Owner, ExecutionOptions, resultSet.Fields.Count);

    for (var i = 0; i < values.Length; i++)
    {
      row[i] = values[i];
    }

    resultSet.Data.Add(row);
  }
}
