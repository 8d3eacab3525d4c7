/*
 * Groups an asynchronous stream of rows by their group-by column values and yields one aggregated
 * row per group. The stream is read to the end first: each row is recorded in the input collector,
 * mapped to its group entry, and fed to that entry's aggregation states. Only after that are
 * result rows produced, in the order in which each group was first seen. When a read-through
 * projection and source positions are both supplied, group-by positions are translated through
 * sourcePositions, and so are aggregation positions that opt in. An empty input with no group-by
 * columns and at least one aggregation still yields a single result row.
 */
using System.Collections.Concurrent;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

// ReSharper disable SuggestBaseTypeForParameter

namespace Draritix.Sql.V1;

/// <summary>
/// Iterator performing the GROUP BY SQL step.
/// </summary>
public partial class GroupByIterator: FirehoseResultSet
{
  /// <summary>
  /// Groups the rows of the input and returns one aggregated row per group.
  /// </summary>
  /// <param name="owner">Owner of the read.</param>
  /// <param name="executionOptions">Associated execution options.</param>
  /// <param name="sqlExecutionStep">Execution step which is parent to this step.</param>
  /// <param name="sparseArrayPool">SparseArray pool for getting uninitialized arrays.</param>
  /// <param name="data">The rows to group.</param>
  /// <param name="hasGroupByColumns">Whether the GROUP BY clause holds columns.</param>
  /// <param name="computeConstants">Computes the constant values used in the result rows.</param>
  /// <param name="pSqlVariableRow"></param>
  /// <param name="oldNewTriggerFields"></param>
  /// <param name="oldTriggerRow"></param>
  /// <param name="newTriggerRow"></param>
  /// <param name="sourceTriggerFields"></param>
  /// <param name="sourceTriggerRow"></param>
  /// <param name="queryStatePerExecution">Query state of the execution.</param>
  /// <param name="input">Collects the rows read.</param>
  /// <param name="readThrough">Optional projection applied to the first row of each group.</param>
  /// <param name="sourcePositions">Optional mapping to the source positions.</param>
  private async IAsyncEnumerable<ISparseArray> AggregateRows(GlobalState                    owner,
                                                             ExecutionOptions               executionOptions,
                                                             SqlExecutionStep?              sqlExecutionStep,
                                                             SparseArrayPool                sparseArrayPool,
                                                             IAsyncEnumerable<ISparseArray> data,
                                                             bool                           hasGroupByColumns,
                                                             Func<Dictionary<int, object>>  computeConstants,
                                                             ISparseArray?                  pSqlVariableRow,
                                                             SqlColumnDefinitionCollection? oldNewTriggerFields,
                                                             ISparseArray?                  oldTriggerRow,
                                                             ISparseArray?                  newTriggerRow,
                                                             SqlColumnDefinitionCollection? sourceTriggerFields,
                                                             ISparseArray?                  sourceTriggerRow,
                                                             IQueryStatePerExecution        queryStatePerExecution,
                                                             RowCollector                   input,
                                                             ProjectionIterator?            readThrough,
                                                             int[]?                         sourcePositions)
  {
    // One context is built and shared by the aggregation states of every group for the whole read.
    var context = new AggregationContext(owner,
                                         executionOptions,
                                         sqlExecutionStep,
                                         sparseArrayPool,
                                         pSqlVariableRow,
                                         oldNewTriggerFields,
                                         oldTriggerRow,
                                         newTriggerRow,
                                         sourceTriggerFields,
                                         sourceTriggerRow);

    // Item2 of each factory pair is invoked once per new group, so every group gets its own fresh
    // aggregation states.
    var                                     aggregationsArray = aggregationFactories.ToArray();
    int[]?                                  groupByArray      = groupByPositions;

    // Positions are translated only when all three are present; otherwise groupByPositions is used
    // as it stands, and a null array is passed on unchanged.
    if (readThrough != null && sourcePositions != null && groupByArray != null)
    {
      var partGroupByArray = new int[groupByArray.Length];

      for (int i = 0; i < partGroupByArray.Length; i++)
      {
        // Each group-by position must be a valid index into sourcePositions: with groupByArray {2,
        // 0} and sourcePositions {5, 7, 9}, the result is {9, 5}.
        partGroupByArray[i] = sourcePositions[groupByArray[i]];
      }

      groupByArray = partGroupByArray;
    }

    // The list keeps groups in first-seen order, which becomes the output order, while the
    // dictionary finds a group by its key.
    var                                     entries           = new List<GroupEntry>();
    var                                     lookup            = new Dictionary<object, GroupEntry>();
    // A Dictionary cannot hold a null key, so the group for a null key is kept in this separate
    // variable.
    GroupEntry?                             nullKeyEntry      = null;

    await
      foreach (var row in data.WithCancellation(executionOptions.CancellationToken)
                              .ConfigureAwait(false))
      {
        // Cancellation is checked for each row in addition to being passed to the enumerator.
        executionOptions.
          CancellationToken.
          ThrowIfCancellationRequested();

        // Every row is collected here before grouping, including rows that fall into a group that
        // already exists.
        input.
          Add(owner,
              executionOptions,
              row);

        // Without group-by columns the key is null for every row, so all rows land in the single
        // null-key group.
        object? key = hasGroupByColumns
                        ? ExpressionUtility.
                          CreateGroupKey(row,
                                         groupByArray)
                        : null;

        // A null key goes to the null-key group; any other key is looked up with the dictionary's
        // default equality, so equal keys share one entry.
        GroupEntry? entry = key == null
                              ? nullKeyEntry
                              : lookup.TryGetValue(key, out var existing)
                                ? existing
                                : null;

        // No group exists yet for this key, so a new one is started with this row as its first
        // row.
        if (entry == null)
        {
          var initialAggregations = new AggregationState[aggregationsArray.Length];

          for (int i = 0; i < aggregationsArray.Length; i++)
          {
            var item = aggregationsArray[i].Item2.Invoke();
            // Only states that report UsesSourcePosition are remapped: a SourcePosition of 1 with
            // sourcePositions {5, 7, 9} becomes 7.
            if (sourcePositions != null && item.UsesSourcePosition) {
              item.SourcePosition = sourcePositions[item.SourcePosition];
            }
            initialAggregations[i] = item;
          }

          // The group keeps its first row, passed through the read-through projection when one is
          // supplied, and the raw row otherwise.
          entry = new GroupEntry(readThrough != null
                                   ? readThrough.ProjectRow(owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            queryStatePerExecution,
                                                            sparseArrayPool,
                                                            row,
                                                            pSqlVariableRow,
                                                            oldNewTriggerFields,
                                                            oldTriggerRow,
                                                            newTriggerRow,
                                                            sourceTriggerFields,
                                                            sourceTriggerRow)
                                   : row,
                                 initialAggregations);

          // The new entry is registered under its key, so later rows with the same key reuse it.
          entries.Add(entry);

          if (key == null)
          {
            nullKeyEntry = entry;
          }
          else
          {
            lookup.Add(key,
                       entry);
          }
        }

        // This also runs for the row that created the entry, so the first row of a group is
        // accumulated like all later ones.
        foreach (var metadata in entry.Aggregations)
        {
          metadata.Accumulate(context,
                              row);
        }
      }

    // Constants are computed once, after the whole input has been consumed, and the same
    // dictionary is passed to every result row.
    var constants = computeConstants.Invoke();

    // Without GROUP BY columns, aggregations always return a single row, also when there are no input rows.
    if (entries.Count == 0)
    {
      // With group-by columns an empty input yields no rows at all, and without any aggregations
      // nothing is yielded either.
      if (!hasGroupByColumns && aggregations.Count > 0)
      {
        // The grouping holds a single pooled sparse array sized to the result field count,
        // standing in for the missing input rows.
        IGrouping<object, ISparseArray> nullGrouping = new Grouping<object,
          ISparseArray>(new[]
                        {
                          SparseArray.CreateWithPooling(owner,
                                                        executionOptions,
                                                        0,
                                                        resultFieldDefinitions.FieldCount,
                                                        sparseArrayPool)
                        });

        // This call goes to the overload that takes an IGrouping, unlike the per-entry overload
        // used for non-empty input.
        yield return CreateResultRow(owner,
                                     executionOptions,
                                     sqlExecutionStep,
                                     sparseArrayPool,
                                     nullGrouping,
                                     pSqlVariableRow,
                                     oldNewTriggerFields,
                                     oldTriggerRow,
                                     newTriggerRow,
                                     sourceTriggerFields,
                                     sourceTriggerRow,
                                     constants,
                                     true);
      }

      yield break;
    }

    // Result rows are yielded one per consumer pull, and cancellation is checked again before each
    // group.
    for (int entryIndex = 0; entryIndex < entries.Count; entryIndex++)
    {
      executionOptions.
        CancellationToken.
        ThrowIfCancellationRequested();

      var entry = entries[entryIndex];

      // Release the entry once it has been handed out.
      entries[entryIndex] = null!;

      // Each result row is built from the group's first row and its accumulated states, together
      // with the shared context and constants.
      yield return CreateResultRow(owner,
                                   executionOptions,
                                   sparseArrayPool,
                                   context,
                                   entry,
                                   aggregationsArray,
                                   constants);
    }
  }
}
