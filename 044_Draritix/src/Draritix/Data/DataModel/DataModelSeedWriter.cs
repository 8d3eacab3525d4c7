using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
///     Writes the rows of the seeds of a data model into their tables through a driver: inserts, updates and deletes.
/// </summary>
/// <remarks>
///     <para>
///         A row and a key are <c>Dictionary&lt;string, object&gt;</c> of plain .NET values, which are converted into the column's type with
///         <see cref="DataUtility.ConvertTo" />.
///     </para>
/// </remarks>
public sealed class DataModelSeedWriter
{
    #region fields

    private readonly GlobalState         _globalState;
    private readonly ExecutionOptions    _executionOptions;
    private readonly SqlExecutionStep    _sqlExecutionStep;
    private readonly IDataProvider       _provider;
    /// <summary>
    /// Keyed on "schema.table", compared case-insensitively, so "Dbo.T" and "dbo.T" share one
    /// lookup for the life of this writer.
    /// </summary>
    private readonly Dictionary<string, (ObjectDefinition definition, string fullName, List<DatabaseColumn> columns)> _cache = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Makes sure the driver's metadata is forgotten only once for each writer, not once per table.
    /// </summary>
    private bool _metadataForgotten;

    #endregion

    public DataModelSeedWriter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider provider)
    {
        _globalState      = owner;
        _executionOptions = executionOptions;
        _sqlExecutionStep = sqlExecutionStep;
        _provider         = provider;
    }

    /// <summary>
    ///     Writes the rows of one seed; the number of rows the driver says it inserted or changed.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         An insert goes as one bulk insert; an update or a delete goes one row at a time, identified by its key.
    ///     </para>
    /// </remarks>
    public long Write(DataModelSeed seed)
    {
        (ObjectDefinition _, string fullName, List<DatabaseColumn> allColumns) = ResolveTable(seed);

        // The kind is compared with exact, case-sensitive text; "Insert" falls through to the
        // error.
        switch (seed.Kind)
        {
            case "insert":
                return InsertSeed(seed, fullName, allColumns);

            case "update":
                return UpdateSeed(seed, fullName, allColumns);

            case "delete":
                return DeleteSeed(seed, fullName, allColumns);

            default:
                throw new ValidationException(
                    _globalState
                  , _executionOptions
                  , "itgendmj077"
                  , StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(_globalState, _executionOptions, "fenladex_dmj077b_msg_par2", "The kind '{0}' of a seed of '{1}' is not insert, update or delete."), seed.Kind, fullName));
        }
    }

    /// <summary>
    ///     Inserts the rows of a seed as one bulk insert, of which the driver reports the number of rows it inserted.
    /// </summary>
    private long InsertSeed(DataModelSeed seed, string fullName, List<DatabaseColumn> allColumns)
    {
        // Each seed column must exist in the table, or the whole seed fails before any row is
        // sent.
        DatabaseColumn[] columns = seed.Columns.Select(c => ResolveColumn(seed, allColumns, c)).ToArray();

        // The shared dictionary of columns carries the column positions of the whole table, so the clones are renumbered to their position in this list.
        List<DatabaseColumn> renumbered = columns.Select((c, p) => c.Clone(_globalState, _executionOptions, p)).ToList();

        DatabaseColumnDefinitionCollection columnDefinitions = new(_globalState, _executionOptions, renumbered);
        DynamicEntityFieldCollection       fields            = new(_globalState, _executionOptions, fullName, renumbered);

        List<ISparseArray> rows = new(seed.Rows.Count);

        foreach (Dictionary<string, object> row in seed.Rows)
        {
            // The values follow the order of seed.Columns. A column the row leaves out is written
            // as null, not as the column's default.
            object[] values = new object[columns.Length];

            for (int position = 0; position < columns.Length; position++)
            {
                values[position] = ConvertValue(seed, columns[position], row.TryGetValue(seed.Columns[position], out object value) ? value : null);
            }

            // One sparse array per row, sized to the seed columns, not to the table.
            rows.Add(SparseArray.CreateWithPooling(_globalState, _executionOptions, null, values));
        }

        ResultSet data = new(
              _globalState
            , _executionOptions
            , _provider.Manager
            , "itgendmj077"
            , QueryTreeType.INSERT_SPECIFIC_COLUMNS
            , columnDefinitions
            , rows
            , null)
        {
            PositionsInUse = Enumerable.Range(0, columns.Length).ToArray()
        };

        (ActionResultStatus status, InsertResponse response) = _provider.InsertBulk(
              _globalState
            , _executionOptions
            , _sqlExecutionStep
            , fields
            , data
            , rows.Count
            , null
            , 0
            , 0
            , 0L);

        // The bulk insert is all or nothing from this method's view; there is no partial count on
        // failure.
        if (!status.IsSuccessState())
        {
            throw new ValidationException(
                _globalState
              , _executionOptions
              , "itgendmj077"
              , StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(_globalState, _executionOptions, "fenladex_dmj077c_msg_par4", "The driver '{0}' did not insert the {1:N0} rows of the seed of '{2}' ({3})."), _provider.Name, rows.Count, fullName, status));
        }

        // A driver that reports no inserted rows is taken to have inserted all of them.
        return response?.RowsInserted > 0 ? response.RowsInserted : rows.Count;
    }

    /// <summary>
    ///     Updates the non-key columns of the rows of a seed, one row at a time, for the row identified by its key.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         A key that identifies no rows is not an error.
    ///     </para>
    /// </remarks>
    private long UpdateSeed(DataModelSeed seed, string fullName, List<DatabaseColumn> allColumns)
    {
        DynamicEntityFieldCollection fields = new(_globalState, _executionOptions, fullName, allColumns);
        // The key columns are found by name without regard to case, so a row's "ID" is treated as
        // key column "id".
        HashSet<string>              key    = new(seed.Key, StringComparer.OrdinalIgnoreCase);

        long rowsChanged = 0;

        foreach (Dictionary<string, object> row in seed.Rows)
        {
            ParameterList parameters = new();

            // Every non-key entry in the row becomes a SET assignment, so a row that lists only
            // key columns has nothing to update.
            foreach (KeyValuePair<string, object> assignment in row.Where(c => !key.Contains(c.Key)))
            {
                DatabaseColumn column = ResolveColumn(seed, allColumns, assignment.Key);
                parameters.Add(_globalState, _executionOptions, column.Name, column.DotnetDataType, ConvertValue(seed, column, assignment.Value));
            }

            // Skips such rows without asking the driver, and they add nothing to the count.
            if (parameters.Count == 0)
            {
                continue;
            }

            (ActionResultStatus status, long changed) = _provider.Update(
                  _globalState
                , _executionOptions
                , _sqlExecutionStep
                , fields
                , KeyQuery(seed, allColumns, row)
                , parameters
                , null);

            if (!status.IsSuccessState())
            {
                throw new ValidationException(
                    _globalState
                  , _executionOptions
                  , "itgendmj077"
                  , StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(_globalState, _executionOptions, "fenladex_dmj077d_msg_par3", "The driver '{0}' did not update a row of the seed of '{1}' ({2})."), _provider.Name, fullName, status));
            }

            // A negative count from the driver, used for "unknown", is counted as zero, so the
            // total never goes down.
            rowsChanged += Math.Max(changed, 0L);
        }

        return rowsChanged;
    }

    /// <summary>
    ///     Deletes the rows of a seed, one row at a time, for the row identified by its key.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         A key that identifies no rows is not an error.
    ///     </para>
    /// </remarks>
    private long DeleteSeed(DataModelSeed seed, string fullName, List<DatabaseColumn> allColumns)
    {
        DynamicEntityFieldCollection fields = new(_globalState, _executionOptions, fullName, allColumns);

        long rowsChanged = 0;

        foreach (Dictionary<string, object> row in seed.Rows)
        {
            (ActionResultStatus status, long changed) = _provider.Delete(
                  _globalState
                , _executionOptions
                , _sqlExecutionStep
                , fields
                , KeyQuery(seed, allColumns, row));

            if (!status.IsSuccessState())
            {
                throw new ValidationException(
                    _globalState
                  , _executionOptions
                  , "itgendmj077"
                  , StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(_globalState, _executionOptions, "fenladex_dmj077e_msg_par3", "The driver '{0}' did not delete a row of the seed of '{1}' ({2})."), _provider.Name, fullName, status));
            }

            // As with updates, a negative count counts as zero.
            rowsChanged += Math.Max(changed, 0L);
        }

        return rowsChanged;
    }

    /// <summary>
    ///     The query of the rows of a seed that a row's key identifies: the table's key columns are matched to the values of the key.
    /// </summary>
    private QueryObject KeyQuery(DataModelSeed seed, List<DatabaseColumn> allColumns, Dictionary<string, object> row)
    {
        // Without a key, every row would match everything, so an update or delete without one is
        // refused.
        if (seed.Key.Count == 0)
        {
            throw new ValidationException(
                _globalState
              , _executionOptions
              , "itgendmj077"
              , StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(_globalState, _executionOptions, "fenladex_dmj077f_msg_par1", "The seed of '{0}' has no key, so its rows cannot be updated or deleted one by one."), seed.Table));
        }

        QueryObject query = new();

        foreach (string keyColumn in seed.Key)
        {
            DatabaseColumn column = ResolveColumn(seed, allColumns, keyColumn);

            // A key column the row leaves out filters on null; whether that matches depends on how
            // the driver handles equality with null.
            query.AddFilter(
                  _globalState
                , _executionOptions
                , column
                , CompareOperator.Equals
                , ConvertValue(seed, column, row.TryGetValue(keyColumn, out object value) ? value : row.FirstOrDefault(c => string.Equals(c.Key, keyColumn, StringComparison.OrdinalIgnoreCase)).Value)
                , null);
        }

        return query;
    }

    /// <summary>
    ///     The target table of a seed, its full name and its columns, cached per schema and table.
    /// </summary>
    private (ObjectDefinition definition, string fullName, List<DatabaseColumn> columns) ResolveTable(DataModelSeed seed)
    {
        // Used both as the cache key and in the error text; a null schema gives ".Table".
        string qualified = seed.Schema + "." + seed.Table;

        if (_cache.TryGetValue(qualified, out (ObjectDefinition definition, string fullName, List<DatabaseColumn> columns) cached))
        {
            return cached;
        }

        // The metadata the driver cached may predate the tables of the seeds, so it is forgotten once, before the first table is looked up.
        if (!_metadataForgotten)
        {
            (_provider as GenericProvider)?.ForgetDataContainerMetadata(_globalState, _executionOptions, _sqlExecutionStep);

            _metadataForgotten = true;
        }

        (ActionResultStatus status, DataContainerColumnMetadata objectNameColumns, _, string message, _) =
            _provider.GetObjectMetadata(_globalState, _executionOptions, _sqlExecutionStep, new ObjectSpecification(null, seed.Schema, seed.Table), true);

        // Only the first definition the driver returns is used.
        ObjectDefinition definition = objectNameColumns?.Values.FirstOrDefault();

        if (!status.IsSuccessState() || definition == null)
        {
            // The driver's message is added after the translated text; Trim drops the trailing
            // space when the message is empty.
            throw new ValidationException(
                _globalState
              , _executionOptions
              , "itgendmj077"
              , (StringifyFormat.FormatSafe(
                     TranslationsUtility.GetTranslationOfKeyWithDefault(_globalState, _executionOptions, "fenladex_dmj077g_msg_par2", "The driver '{0}' does not know the table '{1}' of a seed."), _provider.Name, qualified) + " " + message).Trim());
        }

        // The full name and the column list are worked out once and reused for every later seed of
        // the same table.
        cached = (definition, definition.GetFullQualifiedName(_globalState, _executionOptions, _sqlExecutionStep), definition.GetFields(_globalState, _executionOptions, _sqlExecutionStep).ToList());

        _cache[qualified] = cached;

        return cached;
    }

    private DatabaseColumn ResolveColumn(DataModelSeed seed, List<DatabaseColumn> allColumns, string name)
    {
        // The lookup ignores case; when names differ only in case, the first column in the table's
        // order wins.
        DatabaseColumn column = allColumns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        if (column == null)
        {
            throw new ValidationException(
                _globalState
              , _executionOptions
              , "itgendmj077"
              , StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(_globalState, _executionOptions, "fenladex_dmj077h_msg_par2", "The table '{0}' has no column '{1}' for its seed."), seed.Table, name));
        }

        return column;
    }

    /// <summary>
    ///     The value of a column of a seed, converted into the column's .NET type; the text of a binary column is base64 decoded.
    /// </summary>
    private object ConvertValue(DataModelSeed seed, DatabaseColumn column, object value)
    {
        // Null stays null for every column type and is never converted.
        if (value == null)
        {
            return null;
        }

        // A binary column arrives as base64 encoded text.
        if (value is string text && seed.BinaryColumns.Contains(column.Name))
        {
            return Convert.FromBase64String(text);
        }

        // A column without a .NET type passes the value through unchanged.
        return column.DotnetDataType != null ? DataUtility.ConvertTo(_globalState, _executionOptions, column.DotnetDataType, value) : value;
    }
}
