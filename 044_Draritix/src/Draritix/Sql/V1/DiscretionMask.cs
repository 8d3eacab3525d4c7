namespace Draritix.Sql.V1;

using System;
using System.Collections.Generic;

/// <summary>
/// Discretion mask of the columns of one data source.
/// </summary>
/// <remarks>
/// A column of a provider is masked where the discretion level of its discretion type reaches further than the maximum discretion level of the provider.
/// </remarks>
internal sealed class DiscretionMask
{
    /// <summary>
    /// Names of the masked columns, compared with the column name comparer of the engine; a filter,
    /// grouping or aggregate on any of them is denied.
    /// </summary>
    private readonly HashSet<string> columnNames;

    private DiscretionMask(
        Dictionary<int, object?> valuesByPosition
    ,   HashSet<string>          columnNames)
    {
        ValuesByPosition = valuesByPosition;
        this.columnNames = columnNames;
    }

    /// <summary>
    /// Values put instead of the actual data of a masked column, accounted by the column position.
    /// </summary>
    internal Dictionary<int, object?> ValuesByPosition { get; }

    /// <summary>
    /// Whether a grouping or an aggregate of the result reads the actual data of a masked column.
    /// </summary>
    /// <remarks>
    /// Filtering a masked column is denied by <see cref="CheckFilters"/>.
    ///
    /// An aggregate of a masked column is its data in a new form, and is denied as well.
    /// </remarks>
    internal bool IsReadBy(
        DatabaseColumn[]?   groupingColumns
    ,   AggregateRequest[]  aggregateRequests
    )
    {
        // The aggregates are checked before the grouping columns; a null grouping means no
        // grouping, so then only the aggregates can read a masked column.
        return
            Array.Exists(
                aggregateRequests
            ,   _request =>
                    _request.Column is not null
                &&  columnNames.Contains(_request.Column.Name)
                )
        ||  (
                groupingColumns is not null
            &&  Array.Exists(
                    groupingColumns
                ,   _column => columnNames.Contains(_column.Name))
                );
    }

    /// <summary>
    /// Checks that the filters of the query object do not read the actual data of a masked column.
    /// </summary>
    internal void CheckFilters(
        GlobalState         owner
    ,   ExecutionOptions    executionOptions
    ,   QueryObject?        queryObject
    )
    {
        // Without a query object there are no filters, so nothing is denied.
        if (queryObject is null)
        {
            return;
        }

        foreach (var filter in queryObject.GetAllFilters())
        {
            // A filter without a field reads no column and passes; a filter on a masked column
            // would reveal its actual data through the rows it keeps.
            if (filter.Field is not null
            &&  columnNames.Contains(filter.Field.Name))
            {
                throw
                    DiscretionGuard.CreateConditionException(
                        owner
                    ,   executionOptions
                    ,   filter.Field.Name);
            }
        }
    }

    /// <summary>
    /// Checks that no column written holds a discretion level above the maximum discretion level of the provider.
    /// </summary>
    internal static void CheckWrite(
        GlobalState                 owner
    ,   ExecutionOptions            executionOptions
    ,   IDataProvider?              provider
    ,   string?                     tableName
    ,   IEnumerable<DatabaseColumn> columns
    )
    {
        // The same early exit as in Create: where nothing is masked, no write is denied either.
        if (provider is null
        ||  provider.GetMaximumDiscretionLevel(executionOptions) == DiscretionLevel.Secret)
        {
            //
            // The case without discretion or with the highest discretion level: nothing is masked, so nothing is denied.
            //
            return;
        }

        foreach (var column in columns)
        {
            var columnType
                = DiscretionUtility.GetType(
                    owner
                ,   executionOptions
                ,   provider
                ,   tableName!
                ,   column);

            // A column is denied on writing by the same rule that masks it on reading: its level
            // lies above the maximum level of the provider.
            if (DiscretionUtility.GetLevel(
                    owner
                ,   executionOptions
                ,   provider!
                ,   columnType) > provider.GetMaximumDiscretionLevel(executionOptions))
            {
                throw
                    DiscretionGuard.CreateWriteException(
                        owner
                    ,   executionOptions
                    ,   column.Name);
            }
        }
    }

    /// <summary>
    /// Checks that no masked column is copied.
    /// </summary>
    internal static void CheckCopy(
        GlobalState                 owner
    ,   ExecutionOptions            executionOptions
    ,   IEnumerable<DatabaseColumn>? columns
    )
    {
        if (columns is null)
        {
            return;
        }

        foreach (var column in columns)
        {
            // The mark is the one set by Create on the masked copy of a column, so only columns
            // passed through Create can be denied here.
            if (column.IsDiscretionMasked)
            {
                throw
                    DiscretionGuard.CreateCopyException(
                        owner
                    ,   executionOptions
                    ,   column.Name);
            }
        }
    }

    /// <summary>
    /// Accounts the columns that are masked for the current user and the values that are put instead of their actual data.
    /// </summary>
    /// <returns>
    /// The columns are exchanged by a masked copy and <code>null</code> is answered where no column is masked.
    /// </returns>
    internal static DiscretionMask? Create(
        GlobalState                 owner
    ,   ExecutionOptions            executionOptions
    ,   IDataProvider?              provider
    ,   string?                     tableName
    ,   List<DatabaseColumn>        columns
    )
    {
        // Derived discretion types are set on shallow copies, so the column objects the caller
        // handed over keep their own type; the list itself is changed in place.
        if (provider is not null
        &&  executionOptions.DerivesDiscretionTypes)
        {
            for (var i = 0; i < columns.Count; i++)
            {
                var column = columns[i].ShallowCopy();

                column.DiscretionType
                    = DiscretionUtility.GetTypeToDerive(
                        owner
                    ,   executionOptions
                    ,   provider
                    ,   tableName!
                    ,   columns[i]);

                columns[i] = column;
            }
        }

        // Deriving the types happens before this exit, so the list holds the derived types even
        // where nothing ends up masked.
        if (provider is null
        ||  provider.GetMaximumDiscretionLevel(executionOptions) == DiscretionLevel.Secret)
        {
            //
            // The case without discretion or with the highest discretion level: nothing is masked, every user sees the actual data.
            //
            return null;
        }

        // The alias is compared with the column name comparer, so a difference that comparer
        // ignores still counts as the same provider.
        if (!string.IsNullOrEmpty(executionOptions.CallingProviderAlias)
        &&  SqlUtility.ColumnNameComparer.Equals(executionOptions.CallingProviderAlias, provider.DataContainerAlias))
        {
            //
            // A provider that reads its own data does not mask it.
            //
            return null;
        }

        Dictionary<int, object?>?   valuesByPosition    = null;
        HashSet<string>             columnNames         = new(SqlUtility.ColumnNameComparer);

        for (var i = 0; i < columns.Count; i++)
        {
            var column = columns[i];

            if (provider is DataDictionaryProvider
            &&  !DataDictionaryProvider.IsDiscretionColumn(
                    tableName
                ,   column.Name))
            {
                //
                // A metadata column of the data dictionary is never masked.
                //
                continue;
            }

            var columnType
                = DiscretionUtility.GetType(
                    owner
                ,   executionOptions
                ,   provider
                ,   tableName!
                ,   column);
            var columnLevel
                = DiscretionUtility.GetLevel(
                    owner
                ,   executionOptions
                ,   provider
                ,   columnType);

            // A level equal to the maximum is still shown; only a level strictly above it is
            // masked.
            if (columnLevel <= provider.GetMaximumDiscretionLevel(executionOptions))
            {
                //
                // The case without mask for the column: the actual data is returned.
                //
                continue;
            }

            // The masked mark goes on a copy put into the list, leaving the original column
            // unchanged for other users of it.
            var maskedDatabaseColumn
                = column.ShallowCopy();

            maskedDatabaseColumn.IsDiscretionMasked = true;

            columns[i] = maskedDatabaseColumn;

            columnNames.Add(column.Name);

            // The dictionary is only made once a first column is masked, so a null dictionary
            // afterwards means no column is masked.
            valuesByPosition
                ??= new Dictionary<int, object?>();

            // The masked value is keyed by the column position and not by the index in the list,
            // so the two need not match.
            valuesByPosition[column.Position] = DiscretionUtility.GetMaskedValue(column);
        }

        if (valuesByPosition is not null)
        {
            return new DiscretionMask(
                valuesByPosition
            ,   columnNames);
        }

        return null;
    }
}
