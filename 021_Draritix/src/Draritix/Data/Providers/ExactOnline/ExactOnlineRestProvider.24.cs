/*
 * Lets filters on derived code columns in a partitioned select be answered through key lookups.
 * FetchResultSetWithPartitions runs the regular select and swaps each partition's row stream for a
 * CreateKeyQuery iterator that still holds the original stream. That iterator looks up keys for
 * each filtered column in one division. It then rewrites the query into In or NotIn filters on the
 * key column, runs it again for that division, and maps its columns back onto the original result
 * fields. If no filter could be rewritten, it yields the original rows.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// REST provider for Exact Online.
/// </summary>
public partial class ExactOnlineRestProvider
  : ODataV2WithOAuthProviderBase
  , IDocumentManagement
  , IDataProvider
  , DrabeDexProvider
  , IBasicProviderInfo
  , IDmlProvider
{
  private (ActionResultStatus, YieldedResultSet?) FetchResultSetWithPartitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters, bool allowDecimalDataTypes, int rowLimit, bool includeSchema, string dataObject)
  {
    var (item, yieldedResultSet2) = this.ReadRegularSelectRows(owner, executionOptions, sqlExecutionStep, fields, queryObject, parameters, false, allowDecimalDataTypes, rowLimit, includeSchema);
    // A null result set has no partitions to wrap, so the status is passed back unchanged.
    if (yieldedResultSet2 == null)
    {
      return (item, yieldedResultSet2);
    }

    DatabaseColumnDefinitionCollection fields2 = yieldedResultSet2.Fields;
    SparseArrayPool sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();
    // CreateKeyQuery is an async iterator, so no lookup or second select runs here. Each one
    // starts only when the consumer begins reading that partition's rows.
    foreach (PartitionData datum in yieldedResultSet2.Data)
    {
      // A default token is passed here, but a token the consumer gives through WithCancellation
      // still reaches the iterator because of EnumeratorCancellation.
      datum.Data = this.CreateKeyQuery(owner, executionOptions, sqlExecutionStep, fields, queryObject, parameters, allowDecimalDataTypes, rowLimit, includeSchema, dataObject, datum.PartitionCode, fields2, datum.Data, sparseArrayObjectPool, default(CancellationToken));
    }

    return (item, yieldedResultSet2);
  }

  /// <summary>
  /// Reads the rows of one division, replacing filters on derived code columns by filters on
  /// the keys looked up in the referenced table. When no filter could be replaced, the rows as
  /// asked are returned. When a lookup yields no key for an 'in' filter, no row is returned.
  /// </summary>
  private async IAsyncEnumerable<ISparseArray> CreateKeyQuery(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchCountFirst, int pagingSteps, bool fetchCount, string fullQualifiedName, string partitionCode, DatabaseColumnDefinitionCollection resultFields, IAsyncEnumerable<ISparseArray> rowsAsAsked, SparseArrayPool sparseArrayPool, [EnumeratorCancellation] CancellationToken cancellationToken = default)
  {
    var lookupExecutionOptions = executionOptions.Clone(owner, executionOptions, "ReadWithDerivedCodeLookup");
    // The clone is narrowed to this one partition, so the lookups and the rewritten select touch
    // only this division.
    lookupExecutionOptions.Partitions = new string[] { partitionCode };

    var keyQueryObject = CloneQueryWithFields(owner, executionOptions, queryObject);

    // A null list counts as no replaceable filter, which ends in the original rows being returned.
    var columnDescriptors = BuildServerSideFilters(owner, lookupExecutionOptions, sqlExecutionStep, fullQualifiedName, keyQueryObject) ?? new List<ColumnDescriptor>();

    var keyFilterGroups = new List<FilterGroup>(columnDescriptors.Count);
    var filterDescriptions = new List<string>(columnDescriptors.Count);
    bool noRowQualifies = false;

    foreach (var currentLookup in columnDescriptors)
    {
      object[] keys;

      try
      {
        // Any failure other than cancellation leaves this filter unreplaced and only logs a
        // warning. Cancellation still propagates.
        keys = await FetchPartitionDataAsync(owner, lookupExecutionOptions, sqlExecutionStep, fullQualifiedName, currentLookup, parameters, partitionCode, cancellationToken).ConfigureAwait(false);
      }
      catch (Exception ex) when (ex is not OperationCanceledException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Filter on '{currentLookup.Descriptor.ColumnName}' of '{fullQualifiedName}' in division {partitionCode} sent as asked, since the lookup of its keys in '{currentLookup.Descriptor.LookupTableName}' failed: {ex.Message.CutOutWithEllipsis(200)}", "itgeneor941", LoggingLevel.Warning, null, currentLookup.Descriptor.ColumnName, null, null, null, Name, fullQualifiedName, partitionCode);

        keys = null;
      }

      if (keys == null)
      {
        continue;
      }

      // For an In filter, an empty key set proves no row can match, and the break skips the
      // remaining lookups. With AlternateName the filter becomes NotIn, where an empty set
      // excludes nothing, so it falls through.
      if (!currentLookup.AlternateName && keys.Length == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No row of '{fullQualifiedName}' in division {partitionCode} qualifies: no row of '{currentLookup.Descriptor.LookupTableName}' has a {currentLookup.Descriptor.LookupColumnName} that the filter on '{currentLookup.Descriptor.ColumnName}' asks for.", "itgeneor940", LoggingLevel.Info, null, currentLookup.Descriptor.ColumnName, null, null, null, Name, fullQualifiedName, partitionCode);

        noRowQualifies = true;
        break;
      }

      foreach (var filter in currentLookup.Filters)
      {
        // Marks each original filter of this lookup in excludedFilters. This happens even when a
        // NotIn lookup returned no keys.
        excludedFilters.GetValue(filter, _ => true);
      }

      // A NotIn lookup with no keys adds no group but still adds a description below, for example
      // "code as key not in 0 key(s)".
      if (keys.Length != 0)
      {
        var keyFilterGroup = new FilterGroup(owner, executionOptions, LogicalOperator.And);
        keyFilterGroup.Add(owner, executionOptions, new SimpleFilter(owner, executionOptions, currentLookup.Column, currentLookup.AlternateName ? CompareOperator.NotIn : CompareOperator.In, keys, null, LogicalOperator.And, null, EquationOperation.None, null));
        keyFilterGroups.Add(keyFilterGroup);
      }

      filterDescriptions.Add($"{currentLookup.Descriptor.ColumnName} as {currentLookup.Descriptor.KeyColumnName} {(currentLookup.AlternateName ? "not in" : "in")} {keys.Length:N0} key(s)");
    }

    if (noRowQualifies)
    {
      yield break;
    }

    // Descriptions, not key groups, decide this branch, so a NotIn lookup with 0 keys still forces
    // the rewritten select. rowsAsAsked is read only on this path.
    if (filterDescriptions.Count == 0)
    {
      await foreach (var row in rowsAsAsked.WithCancellation(cancellationToken).ConfigureAwait(false))
      {
        yield return row;
      }

      yield break;
    }

    // Each group is ANDed onto the cloned query, so with two lookups a row must satisfy both key
    // filters.
    foreach (var keyFilterGroup in keyFilterGroups)
    {
      keyQueryObject.AddFilterGroup(keyFilterGroup, LogicalOperator.And);
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"Filter on '{fullQualifiedName}' in division {partitionCode} sent on the key columns: {string.Join("; ", filterDescriptions)}.", "itgeneor940", LoggingLevel.Info, null, null, null, null, null, Name, fullQualifiedName, partitionCode);

    // Only the result set is used, and the status in Item1 is dropped.
    var resultSet = ExecuteSelect(owner, lookupExecutionOptions, sqlExecutionStep, entityFields, keyQueryObject, parameters, false, fetchCountFirst, pagingSteps, fetchCount).Item2;

    if (resultSet == null)
    {
      yield break;
    }

    // A null mapping means rows are yielded as read. Otherwise each row is remapped onto
    // resultFields using the pool.
    var columnMapping = GetColumnMapping(resultFields, resultSet.Fields);

    foreach (var partitionData in resultSet.Data)
    {
      await foreach (var row in partitionData.Data.WithCancellation(cancellationToken).ConfigureAwait(false))
      {
        yield return columnMapping == null ? row : RemapRow(owner, executionOptions, row, columnMapping, sparseArrayPool);
      }
    }
  }
}
