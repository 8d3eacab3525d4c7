/*
 * Holds one in-memory table, meaning its object definition, its rows in a result set, a
 * primary-key counter and per-column value indexes, and answers filtered reads against it.
 * FilterData asks GetFilters for simple filters joined only by "and", grouped by column position.
 * For each filtered column it builds or reuses an InMemoryTableIndex through EnsureIndexValid,
 * then narrows a set of row positions by equality and inequality lookups. If a set results, only
 * those rows are yielded; otherwise every row is. Indexes store row positions, so they stay usable
 * only while the row order in Data is unchanged, or until InvalidateIndex or InvalidateIndexes
 * drops them.
 */
#region Using directives

using Draritix.Basics;

using Draritix.Data.Interfaces;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

#endregion

namespace Draritix.Data.Providers.InMemory;

[Obfuscation(Exclude = true, Feature = "Renaming")]
public class InMemoryTable
{
  /// <summary>
  /// Column name reserved for the generated primary key.
  /// </summary>
  public const string PrimaryKeyFieldName = "rowid$";

  /// <summary>
  /// Last key handed out by NextId; it starts from the value given to the constructor.
  /// </summary>
  private long lastUsedPrimaryKeyId;

  public ObjectDefinition ObjectDefinition { get; private set; }

  /// <summary>
  /// Position in every row array of indexed column value to mapping of column value to set of row array indexes.
  /// </summary>
  public InMemoryTableIndexes Indexes { get; } = [];

  /// <summary>
  /// Builds the definition from individual metadata values and always marks it as not an
  /// aggregation table; a null data argument becomes an empty result set.
  /// </summary>
  public InMemoryTable(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    IProviderManager               manager,
    string?                        catalog,
    string?                        schema,
    string                         tableName,
    ResultSet?                     data,
    string                         type,
    string?                        description,
    string?                        callSafeName,
    string?                        primaryKeyField,
    string?                        documentation,
    string?                        labelSingular,
    string?                        labelPlural,
    DateTime?                      creationDateUtc,
    DateTime?                      lastUpdateDateUtc,
    long?                          estimatedNumberOfRows,
    long?                          estimatedSizeBytes,
    bool                           canSelect,
    bool                           canInsert,
    bool                           canUpdate,
    bool                           canDelete,
    string?                        shortName,
    string?                        example,
    bool?                          valid,
    bool                           isPartitionSpecific,
    string?                        labelList,
    long?                          staticAverageAccessLatencyMs,
    int?                           staticAverageFullScanRowsPerMinute,
    int?                           staticAveragePointQueryRowsPerMinute,
    int?                           staticAverageWriteRowsPerMinute,
    long                           lastUsedPrimaryKeyId)
  {
    TableName = tableName;
    Data = data ?? new ResultSet(owner, executionOptions, manager);

    this.lastUsedPrimaryKeyId = lastUsedPrimaryKeyId;

    bool isAggregationTable = false;

    ObjectDefinition = new ObjectDefinition(owner, executionOptions, catalog, schema, tableName, type, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural, creationDateUtc, lastUpdateDateUtc, estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, null /* TableFunctionParameterList */, null /* DeleteSql */, isAggregationTable, null, null, null, null);
  }

  /// <summary>
  /// Copies the metadata of an existing definition into a new one, but uses the definition's fully
  /// qualified name, not its bare table name, as TableName.
  /// </summary>
  public InMemoryTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ObjectDefinition objectDefinition, ResultSet data, long lastUsedPrimaryKeyId)
  {
    TableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
    Data      = data ?? new ResultSet(owner, executionOptions, manager);

    this.lastUsedPrimaryKeyId = lastUsedPrimaryKeyId;

    bool isAggregationTable = false;

    ObjectDefinition = new ObjectDefinition(
      owner, executionOptions, objectDefinition.CatalogName, objectDefinition.SchemaName, objectDefinition.TableName, objectDefinition.TableType, objectDefinition.Description, objectDefinition.CallSafeName, objectDefinition.PrimaryKeyField, objectDefinition.Documentation, objectDefinition.LabelSingular, objectDefinition.LabelPlural, objectDefinition.CreationDateUtc, objectDefinition.LastUpdateDateUtc, objectDefinition.EstimatedNumberOfRows, objectDefinition.EstimatedSizeBytes, objectDefinition.CanSelect, objectDefinition.CanInsert, objectDefinition.CanUpdate, objectDefinition.CanDelete, objectDefinition.ShortName, objectDefinition.Example, objectDefinition.Valid, objectDefinition.IsPartitionSpecific, objectDefinition.LabelList, objectDefinition.StaticAverageAccessLatencyMs, objectDefinition.StaticAverageFullScanRowsPerMinute, objectDefinition.StaticAveragePointQueryRowsPerMinute, objectDefinition.StaticAverageWriteRowsPerMinute, null /* TableFunctionParameterList */, null /* DeleteSql */, isAggregationTable, null, null, null, null);
  }

  public string TableName { get; private set; }

  public ResultSet Data { get; private set; }

  public long LastUsedPrimaryKeyId
  {
    get
    {
      return lastUsedPrimaryKeyId;
    }
  }

  /// <summary>
  /// Stamped onto each index when it is created; changed only by IncrementTransactionId.
  /// </summary>
  public long TransactionId { get; private set; }

  /// <summary>
  /// Returns the cached index for a column, or builds one by scanning every row once. For example,
  /// with column values [5, 7, 5] the index maps 5 to {0, 2} and 7 to {1}. A cached index is
  /// returned as it is, even if rows changed after it was built, unless it was invalidated first.
  /// </summary>
  public InMemoryTableIndex EnsureIndexValid(int columnIndex)
  {
    if (!Indexes.TryGetValue(columnIndex, out InMemoryTableIndex? indexedColumnValues))
    {
      indexedColumnValues = new InMemoryTableIndex(TransactionId);

      // The index is registered before it is filled, so the loop below fills the same instance
      // that is cached.
      Indexes[columnIndex] = indexedColumnValues;

      // Initialize for all available rows.

      long rowIndex = 0;

      // Row positions count from zero in the enumeration order of Data.Data, and FilterData later
      // uses them to index that list.
      foreach (ISparseArray row in Data.Data)
      {
        object value = row[columnIndex];

        // A null value lands in the index's separate null set, which TryGetValue always reports as
        // present.
        if (!indexedColumnValues.TryGetValue(value, out HashSet<long>? _))
        {
          indexedColumnValues[value] = new HashSet<long>();
        }

        indexedColumnValues[value]!.Add(rowIndex);

        rowIndex++;
      }
    }

    return indexedColumnValues;
  }

  /// <summary>
  /// Drops one column's index so that the next EnsureIndexValid call rebuilds it from the current
  /// rows.
  /// </summary>
  public void InvalidateIndex(int columnIndex)
  {
    Indexes.Remove(columnIndex);
  }

  public void InvalidateIndexes()
  {
    Indexes.Clear();
  }

  public void IncrementTransactionId()
  {
    TransactionId += 1;
  }

  /// <summary>
  /// Atomic, so concurrent callers get distinct keys; with the counter at 41 this returns 42 and
  /// leaves 42 stored.
  /// </summary>
  public long NextId()
  {
    return Interlocked.Increment(ref lastUsedPrimaryKeyId);
  }

  /// <summary>
  /// An iterator, so nothing runs, and no index is built, until the caller enumerates it; each row
  /// goes out through Clone.
  /// </summary>
  public IEnumerable<ISparseArray> FilterData(
     GlobalState      owner
   , ExecutionOptions executionOptions
   , QueryObject?     queryObject
   )
  {
    if (queryObject is null) // null = *:
    {
      foreach (var row in Data.Data)
      {
        yield return row.Clone(owner, executionOptions);
      }
    }
    else
    {
      // Null when the query holds a filter group joined by something other than "and"; empty when
      // no usable simple filter was found.
      Dictionary<int, List<SimpleFilter>>? clientSideFilters = GetFilters(owner, executionOptions, queryObject, Data.Fields);

      // Filter not useful or applicable.

      if (clientSideFilters is null || !clientSideFilters.Any())
      {
        foreach (var row in Data.Data)
        {
          yield return row.Clone(owner, executionOptions);
        }

        yield break;
      }

      // We are able to filter in memory and mostly avoid full scanning of the table.
      // Just iterate. Can we apply an existing index?

      HashSet<long>? matchingRowIndexes = null;

      foreach (var pair in clientSideFilters)
      {
        int columnIndex   = pair.Key;
        var columnFilters = pair.Value;

        // Filters on a column that has no index yet make it build one here, so the first filtered
        // read on a column costs a full scan.
        InMemoryTableIndex index = EnsureIndexValid(columnIndex);

        // Combine all filters on the valid index: 

        foreach (SimpleFilter filter in columnFilters)
        {
          switch (filter.CompareOperator)
          {
            // A value that is missing from the index makes the result empty. For a null filter
            // value, the lookup always succeeds with the set of rows holding null.
            case CompareOperator.EqualTo:
              {
                object value = filter.Value;

                if (index.TryGetValue(value, out HashSet<long>? rowIndexes))
                {
                  // The index holds a single distinct key and the filter value is that key, so
                  // every row matches; an existing set is kept as it is.
                  if (index.Count == 1 && value != null)
                  {
                    matchingRowIndexes ??= new HashSet<long>(rowIndexes);
                  }
                  else if (matchingRowIndexes is null)
                  {
                    matchingRowIndexes = new HashSet<long>(rowIndexes);
                  }
                  else
                  {
                    // Filters are combined with "and", so each further equality narrows the set by
                    // intersection, e.g. {0, 2} intersected with {2, 3} gives {2}.
                    matchingRowIndexes = new HashSet<long>(matchingRowIndexes.Intersect(rowIndexes));
                  }
                }
                else
                {
                  matchingRowIndexes = new HashSet<long>();
                }

                break;
              }

            // A value that is missing from the index excludes nothing, so the set is left
            // unchanged.
            case CompareOperator.NotEqualTo:
              {
                object value = filter.Value;

                if (index.TryGetValue(value, out HashSet<long>? rowIndexes))
                {
                  // Every row holds the excluded value, so nothing remains.
                  if (index.Count == 1 && value != null)
                  {
                    matchingRowIndexes = new HashSet<long>();
                  }
                  else if (matchingRowIndexes is null)
                  {
                    // With no set yet, the start is every position from 0 to the row count minus
                    // one, without the rows holding the value; rows [5, 7, 5] with "not 5" give
                    // {1}.
                    matchingRowIndexes = new HashSet<long>(Enumerable.Range(0, Data.Data.Count).Select(x => (long) x).Except(rowIndexes));
                  }
                  else
                  {
                    matchingRowIndexes = new HashSet<long>(matchingRowIndexes.Except(rowIndexes));
                  }
                }

                break;
              }
          }

          // Once nothing matches, the remaining filters on this column are skipped.
          if (matchingRowIndexes is not null && matchingRowIndexes.Count == 0)
          {
            break;
          }
        }
      }

      if (matchingRowIndexes is not null)
      {
        // Index compensated a filter: yield just the matching rows.

        foreach (long matchingIndex in matchingRowIndexes)
        {
          // Positions are stored as long but indexed as int, so they must stay within the int
          // range.
          int rowIndex = (int) matchingIndex;

          yield return Data.Data[rowIndex].Clone(owner, executionOptions);
        }
      }
      else
      {
        // No index applied: full scan.

        foreach (var row in Data.Data)
        {
          yield return row.Clone(owner, executionOptions);
        }
      }
    }
  }

  /// <summary>
  /// Top-level groups must all be "and"; otherwise the whole query is refused and null comes back.
  /// The recursion below adds entries in place to the dictionary it returns.
  /// </summary>
  private Dictionary<int, List<SimpleFilter>>? GetFilters(
    GlobalState              owner,
    ExecutionOptions         executionOptions,
    QueryObject?             queryObject,
    DatabaseColumnDefinitionCollection fields)
  {
    if (queryObject?.FilterGroups != null)
    {
      Dictionary<int, List<SimpleFilter>> retval = new(1);

      if (!queryObject.FilterGroups.All(fg => fg.LogicalOperator == LogicalOperator.And))
      {
        return null;
      }

      foreach (FilterGroup fg in queryObject.FilterGroups)
      {
        GetServerSideFiltersRecursive(owner, executionOptions, fg, fields, retval);
      }

      return retval;
    } 

    return null;
  }

  /// <summary>
  /// Collects usable simple filters into clientSideFilters, keyed by column position. A group whose
  /// nested groups or simple filters use any other operator adds nothing and is not descended into.
  /// </summary>
  private void GetServerSideFiltersRecursive(
    GlobalState              owner,
    ExecutionOptions         executionOptions,
    FilterGroup              filterGroup,
    DatabaseColumnDefinitionCollection fields,
    Dictionary<int, List<SimpleFilter>> clientSideFilters)
  {
    if (filterGroup is null)
    {
      return;
    }

    // Determine if we can calculate this filter group with the information we have.
    // Right now, we don't support logical operators other than "and".

    if (!filterGroup.FilterGroups.All(fg => fg.LogicalOperator == LogicalOperator.And)
       || !filterGroup.SimpleFilters.All(sf => sf.LogicalOperator == LogicalOperator.And)
       )
    {
      return;
    }

    // Go deeper.

    if (filterGroup.FilterGroups is not null)
    {
      foreach (FilterGroup fg in filterGroup.FilterGroups)
      {
        GetServerSideFiltersRecursive(owner, executionOptions, fg, fields, clientSideFilters);
      }
    }

    if (filterGroup.SimpleFilters is not null)
    {
      foreach (SimpleFilter simpleFilter in filterGroup.SimpleFilters)
      {
        // A filter whose value is itself a column compares two columns, which the value index
        // cannot answer, so it is left out.
        if (simpleFilter.Field is not null && !(simpleFilter.Value is DatabaseColumn))
        {
          DatabaseColumn databaseColumnDefinition = fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, simpleFilter.Field.Name, true);

          // Several filters on one column share one list, and FilterData applies them in order.
          if (!clientSideFilters.TryGetValue(databaseColumnDefinition.Position, out List<SimpleFilter>? filters))
          {
            filters = new List<SimpleFilter>();

            clientSideFilters.AddSafe(owner, executionOptions, databaseColumnDefinition.Position, filters);
          }

          filters.Add(simpleFilter);
        }
      }
    }
  }
}

/// <summary>
/// Maps a column position to that column's value index.
/// </summary>
public class InMemoryTableIndexes
  : Dictionary<long, InMemoryTableIndex>
{
}

/// <summary>
/// A column index.
/// </summary>
public class InMemoryTableIndex
{
  /// <summary>
  /// Transaction ids recorded at creation and at the latest Insert or Update; neither affects
  /// lookups in this class.
  /// </summary>
  private readonly long _transactionIdCreated;
  private          long _transactionIdLastUpdated;

  /// <summary>
  /// All non-null values.
  /// </summary>
  private readonly Dictionary<object, HashSet<long>> _nonNullIndex = new Dictionary<object, HashSet<long>>(SqlUtility.ValueComparer);

  /// <summary>
  /// All null values.
  /// </summary>
  private HashSet<long> _nullIndex = new HashSet<long>();

  public InMemoryTableIndex(long transactionIdCreated)
  {
    TransactionIdLastUpdated = _transactionIdCreated = transactionIdCreated;
  }

  public long TransactionIdCreated
  {
    get
    {
      return _transactionIdCreated;
    }
  }

  public long TransactionIdLastUpdated
  {
    get
    {
      return _transactionIdLastUpdated;
    }
    private set
    {
      _transactionIdLastUpdated = value;
    }
  }

  /// <summary>
  /// Adds a row position under its value's set, creating the set on first use, then records the
  /// given transaction id.
  /// </summary>
  public void Insert(long rowIndex, object? newValue, long newTransactionId)
  {
    if (newValue != null)
    {
      if (!_nonNullIndex.TryGetValue(newValue, out HashSet<long>? _) || _nonNullIndex[newValue] == null)
      {
        _nonNullIndex[newValue] = new HashSet<long>();
      }

      _nonNullIndex[newValue].Add(rowIndex);
    }
    else
    {
      _nullIndex.Add(rowIndex);
    }

    TransactionIdLastUpdated = newTransactionId;
  }

  /// <summary>
  /// Moves a row position from the old value's set to the new one. A set emptied this way stays as
  /// a key and is still counted by Count.
  /// </summary>
  public void Update(long rowIndex, object? oldValue, object? newValue, long newTransactionId)
  {
    if (oldValue != null)
    {
      if (_nonNullIndex.TryGetValue(oldValue, out HashSet<long>? _) && _nonNullIndex[oldValue] != null!)
      {
        _nonNullIndex[oldValue].Remove(rowIndex);
      }
    }
    else
    {
      _nullIndex.Remove(rowIndex);
    }

    if (newValue != null)
    {
      if (!_nonNullIndex.TryGetValue(newValue, out HashSet<long>? _) || _nonNullIndex[newValue] == null)
      {
        _nonNullIndex[newValue] = new HashSet<long>();
      }

      _nonNullIndex[newValue].Add(rowIndex);
    }
    else
    {
      _nullIndex.Add(rowIndex);
    }

    TransactionIdLastUpdated = newTransactionId;
  }

  /// <summary>
  /// A null value always succeeds, even when no row holds null; the returned set is then empty.
  /// </summary>
  public bool TryGetValue(object? value, [NotNullWhen(true)] out HashSet<long>? indexedRows)
  {
    if (value != null)
    {
      return _nonNullIndex.TryGetValue(value, out indexedRows);
    }
    else
    {
      indexedRows = _nullIndex;
      return true;
    }
  }

  /// <summary>
  /// The getter throws for a non-null value that has no entry, as a dictionary indexer does;
  /// setting with a null key replaces the whole null set.
  /// </summary>
  public HashSet<long>? this[object? index]
  {
    get
    {
      if (index != null)
      {
        return _nonNullIndex[index];
      }
      else
      {
        return _nullIndex;
      }
    }
    set
    {
      if (index != null)
      {
        _nonNullIndex[index] = value!;
      }
      else
      {
        _nullIndex = value!;
      }
    }
  }

  /// <summary>
  /// Distinct non-null keys plus one if any row is null; for example, keys 5 and 7 plus a null row
  /// give 3.
  /// </summary>
  public long Count
  {
    get
    {
      return _nonNullIndex.Count + (_nullIndex.Count > 0 ? 1 : 0);
    }
  }
}
