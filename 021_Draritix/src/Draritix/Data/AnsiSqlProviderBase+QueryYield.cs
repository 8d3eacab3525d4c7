/*
 * Fetches a query's partitions. When the compiled query's source entity has an object definition,
 * it also rewrites every row so each used column's value is converted between the column's type
 * and the matching entity field's type. In both branches the fetch itself is delegated to
 * FetchQueryYieldAfterChecks with the same arguments; only the entity branch wraps the result.
 * Converters are built once per used column and matched to row positions by that column's index in
 * usedColumns. The rewrite is lazy: it runs as partitions and rows are enumerated, cloning the
 * execution options per partition and taking one pooled sparse array per row.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Threading;
using Draritix.Basics;
using Draritix.Data.Operations;
using System.Data;
using System.Linq;
using System.Buffers;
using System.Runtime.CompilerServices;

namespace Draritix.Data
{
  public partial class AnsiSqlProviderBase
  {
    /// <summary>
    /// Fetches the result of the query with the provided specification and yields partitions asynchronously.
    /// </summary>
    /// <param name="owner">Who owns the process.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="parentSourceOperation">Parent source operation that controls execution.</param>
    /// <param name="sqlExecutionStep">Statistics on the execution.</param>
    /// <param name="compileMetadata">The compile metadata of the query.</param>
    /// <param name="originalColumnIdentifierPositions">Original positions of the non-dependency columns.</param>
    /// <param name="querySql">Sql to execute.</param>
    /// <param name="parameters">Associated parameters.</param>
    /// <param name="compiledQuery">Query obtained from IQL.</param>
    /// <param name="usedColumns">Columns for which values are requested.</param>
    /// <param name="lockParameters">Lock parameters applies for all connection pool locks.</param>
    /// <param name="ct">Cancellation token.</param>
    public async Task<YieldedResultSet> FetchQueryYield(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionObject parentSourceOperation,
      SqlExecutionStep? sqlExecutionStep,
      CompileMetadata compileMetadata,
      Dictionary<int, int> originalColumnIdentifierPositions,
      string querySql,
      ParameterList? parameters,
      CompiledQuery compiledQuery,
      DatabaseColumn[] usedColumns,
      ConnectionLockParameters? lockParameters,
      CancellationToken ct)
    {
      var entityFieldObjectDefinition = compiledQuery.FromEntity?.ObjectDefinition;

      if (entityFieldObjectDefinition != null)
      {
        var result = await FetchQueryYieldAfterChecks(
          owner,
          executionOptions,
          parentSourceOperation,
          sqlExecutionStep,
          compileMetadata,
          originalColumnIdentifierPositions,
          querySql,
          parameters,
          compiledQuery,
          usedColumns,
          lockParameters,
          ct);

        // The dictionary key is the column's index in usedColumns. The field lookup by name may
        // return null, in which case the nullable flag defaults to true and GetTypeConverter
        // receives a null definition; a null converter later means the value is copied as is.
        var convertsRequired = usedColumns
          .Select(column => (column, definition: entityFieldObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, column.Name, true)))
          .Select(pair => TypeUtility.GetTypeConverter(owner,
            executionOptions,
            pair.definition,
            DotnetDataType.GetType(owner, executionOptions, pair.definition?.DotnetDataType, pair.definition?.NullableDefaulted ?? true),
            pair.column,
            DotnetDataType.GetType(owner, executionOptions, pair.column?.DotnetDataType, pair.column?.NullableDefaulted ?? true)))
          .Select((converter, i) => new { i, converter })
          .ToDictionary(w => w.i, w => w.converter);

        // The pool is fetched once and shared by all rows of all partitions.
        var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

        var originalColumns = usedColumns
          .Select((w, i) => entityFieldObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, w.Name, true)?.Clone(owner, executionOptions, i) ?? w).ToList();

        // Rewrite the columns to the original values.
        //
        result = new YieldedResultSet(
          owner,
          executionOptions,
          result.Data
            .Select(w =>
            {
              // This runs when a partition is enumerated, so each partition gets its own cloned
              // options.
              var fetchQueryYieldQueryExecutionOptions = executionOptions.Clone(owner, executionOptions, "FetchQueryYield");

              return new PartitionData(
                owner,
                fetchQueryYieldQueryExecutionOptions,
                w.DataContainerId,
                w.ProviderAbbreviation,
                w.PartitionCode,
                w.OriginatingProvider,
                w.Data.Select(row =>
                {
                  // Each row gets a new array with the source row's capacity and length, and only
                  // the source's used positions are written into it.
                  ISparseArray sparseArray = SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    row.Capacity,
                    row.Length,
                    sparseArrayPool);

                  foreach (var position in row.GetUsedPositions())
                  {
                    // Positions without a converter entry are copied unchanged, as are columns
                    // whose converter is null. With two used columns, for example, positions 0 and
                    // 1 may be converted while position 2 is copied.
                    if (convertsRequired.TryGetValue(position, out var converter))
                    {
                      if (converter != null)
                      {
                        sparseArray[position] = converter(row[position]);
                      }
                      else
                      {
                        sparseArray[position] = row[position];
                      }
                    }
                    else
                    {
                      sparseArray[position] = row[position];
                    }
                  }

                  return sparseArray;
                }));
            }),
          result.QueryContext);

        return result;
      }
      else
      {
        // Without an entity definition there is nothing to convert against, so the fetched result
        // is returned untouched.
        return await FetchQueryYieldAfterChecks(
          owner,
          executionOptions,
          parentSourceOperation,
          sqlExecutionStep,
          compileMetadata,
          originalColumnIdentifierPositions,
          querySql,
          parameters,
          compiledQuery,
          usedColumns,
          lockParameters,
          ct);
      }
    }
  }
}
