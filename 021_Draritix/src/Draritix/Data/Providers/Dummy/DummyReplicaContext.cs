/*
 * Reads Dummy replica tables through three delegates supplied by its creator: full table data,
 * header only, and the list of table names. Full tables are cached per context by case-insensitive
 * name, while header lookups call their delegate each time and load no rows. It also builds result
 * sets for the callers. NewResultSet turns .NET type names into column definitions, and Add
 * appends rows by column position. Translate routes texts through the shared translator unless
 * SkipTranslation is set.
 */
namespace Draritix.Data.Providers.Dummy;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

/// <summary>Access to the tables of the Dummy replica and construction of result sets.</summary>
public sealed class DummyReplicaContext
{
    readonly Func<string, DummyNdjsonTables.ReplicaTable?> _tables;
    readonly Func<string, DummyNdjsonTables.ReplicaTable?> _headers;
    readonly Func<IEnumerable<string>> _tableNames;
    readonly GlobalState _owner;
    readonly ExecutionOptions _executionOptions;
    IReadOnlyList<string>? _dataFolders;
    /// <summary>
    /// Also caches null for unknown tables, so each name is looked up through the delegate once per
    /// context. Under concurrent first access GetOrAdd may still run the loader more than once and
    /// keep one result.
    /// </summary>
    readonly ConcurrentDictionary<string, DummyNdjsonTables.ReplicaTable?> _loadedTables = new(StringComparer.OrdinalIgnoreCase);

    internal DummyReplicaContext(GlobalState owner, ExecutionOptions executionOptions, Func<string, DummyNdjsonTables.ReplicaTable?> tables, Func<string, DummyNdjsonTables.ReplicaTable?> headers, Func<IEnumerable<string>> tableNames)
    {
        _tableNames = tableNames;
        _owner = owner;
        _executionOptions = executionOptions;
        _tables = tables;
        _headers = headers;
    }

    public GlobalState Owner => _owner;

    public ExecutionOptions ExecutionOptions => _executionOptions;

    public string? UserLogOnCode { get; internal set; }

    public IReadOnlyList<string> DataFolders
    {
        // Until a list is set, every read falls back to the folders from the settings.
        get => _dataFolders ?? DummyReplicaSettings.GetDataFolders();
        internal set => _dataFolders = value;
    }

    internal Func<string, int>? RowCountResolver { get; set; }

    internal bool SkipTranslation { get; init; }

    /// <summary>The rows of the table: empty when the table is unknown.</summary>
    public IReadOnlyList<DummyReplicaRow> Rows(string? table)
    {
        // Loads or reuses the cached full table, so repeated calls on one context share the same
        // row views.
        DummyNdjsonTables.ReplicaTable? replica = GetTable(table);
        if (replica != null)
            return replica.RowViews;

        return Array.Empty<DummyReplicaRow>();
    }

    internal ResultSet? GetResultSet(string? table) => GetTable(table)?.ResultSet;

    DummyNdjsonTables.ReplicaTable? GetTable(string? table)
    {
        if (table == null)
            return null;

        // "Orders" and "orders" share one cache entry.
        return _loadedTables.GetOrAdd(table, LoadTable);
    }

    DummyNdjsonTables.ReplicaTable? LoadTable(string table) => _tables(table);

    /// <summary>
    /// Builds a fresh list sorted case-insensitively on each call.
    /// </summary>
    public IReadOnlyList<string> TableNames() => _tableNames().OrderBy(name => name, StringComparer.OrdinalIgnoreCase).ToList();

    /// <summary>
    /// Uses the header delegate, so checking existence does not load or cache the table's rows.
    /// </summary>
    public bool HasTable(string? table) => table != null && _headers(table) != null;

    /// <summary>The column names of the table: empty when the table is unknown.</summary>
    public IReadOnlyList<string> Columns(string? table)
    {
        // Column names come in field order of the header's result set.
        DummyNdjsonTables.ReplicaTable? replica = table == null ? null : _headers(table);
        if (replica != null)
            return Enumerable.Range(0, replica.ResultSet.Fields.Count).Select(index => replica.ResultSet.Fields[index].Name).ToList();

        return Array.Empty<string>();
    }

    /// <summary>
    /// Null for a null name, an unknown table, or a table without a primary key.
    /// </summary>
    public string? PrimaryKey(string? table) => table != null ? _headers(table)?.PrimaryKey : null;

    /// <summary>Translates the text: the text itself when no translation is found or translation is skipped.</summary>
    public string Translate(string text)
    {
        if (SkipTranslation)
            return text;

        // A null from the translator means no translation, so the original text is returned.
        return ((ITranslator)Helpers.Translations).GetTranslation(Owner, ExecutionOptions, text) ?? text;
    }

    /// <summary>Creates an empty result set with the columns given by name and .NET data type.</summary>
    public ResultSet NewResultSet(params (string Name, string DataType)[] columns)
    {
        DatabaseColumnDefinitionCollection definitions = new(columns.Length);
        int position = 0;
        // These out targets are overwritten by each column's conversion in the loop.
        string? databaseDataType = null;
        int? maximumLength = null;
        short? precision = null;
        short? scale = null;

        foreach ((string name, string dataType) in columns)
        {
            // Maps the .NET type name to the database type, length, precision and scale used just
            // below.
            DotnetDataType.DotnetDataTypeToDatabaseDataType(dataType, out databaseDataType, out maximumLength, out precision, out scale);

            // Positions run from 0 in the order given. A maximum length is kept only for types
            // that allow one, and precision and scale only for numeric types.
            definitions.Add(
                Owner,
                ExecutionOptions,
                new DatabaseColumn(
                    Owner,
                    ExecutionOptions,
                    position++,
                    name,
                    dataType,
                    databaseDataType,
                    DotnetDataType.AllowsMaximumLength(dataType) ? maximumLength : null,
                    false,
                    null,
                    null,
                    null,
                    DotnetDataType.IsNumericDataType(dataType) ? precision : null,
                    DotnetDataType.IsNumericDataType(dataType) ? scale : null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    true,
                    false,
                    false,
                    false,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    0,
                    TextPadding.None,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null));
        }

        // Starts with an empty data list, and rows are appended by Add.
        return new ResultSet(Owner, ExecutionOptions, null, "itgendmy071", null, definitions, new List<ISparseArray>(), null);
    }

    /// <summary>Adds a row with the values in column order to the result set.</summary>
    public void Add(ResultSet resultSet, params object?[] values)
    {
        // The row is sized to the field count of the result set, and only the first values.Length
        // positions are assigned.
        ISparseArray row = SparseArray.CreateWithPooling(Owner, ExecutionOptions, resultSet.Fields.Count, null, []);
        for (int index = 0; index < values.Length; index++)
            row[index] = values[index];

        // Rows keep the order in which Add is called.
        resultSet.Data.Add(row);
    }
}
