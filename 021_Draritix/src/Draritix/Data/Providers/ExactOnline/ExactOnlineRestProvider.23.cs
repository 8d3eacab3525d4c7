using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineRestProvider
  : ODataV2WithOAuthProviderBase
  , IDocumentManagement
  {
  #region Read

  /// <summary>
  /// Reads the rows of a single partition for a bulk table, mapped onto the bulk fields.
  /// </summary>
  /// 
  /// <param name="owner">Statement owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="regularDefinition">Query object construction.</param>
  /// 
  /// <returns>Rows</returns>
  /// 
  private async IAsyncEnumerable<ISparseArray> ReadRegularBulkRows
                                                                     (GlobalState          owner
                                                                    , ExecutionOptions     executionOptions
                                                                    , SqlExecutionStep     sqlExecutionStep
                                                                    , ODataObjectDefinition regularDefinition
                                                                    , QueryObject          queryObject
                                                                    , ParameterList        parameters
                                                                    , string               partitionCode
                                                                    , DatabaseColumnDefinitionCollection
                                                                                           bulkFields
                                                                    , SparseArrayPool      sparseArrayPool
                                                                    , [EnumeratorCancellation] CancellationToken
                                                                                           cancellationToken = default
                                                                     )
    {
    // Work on a clone so that the single partition set below lands there and not on the caller's
    // execution options.
    var lExecutionOptions = executionOptions.Clone(owner, executionOptions, "ReadRegularForBulkTable");

    // Restrict the read to the one partition this call streams.
    lExecutionOptions.Partitions = new[] {partitionCode};

    var dynamicFields      = new DynamicEntityFieldCollection(owner, lExecutionOptions, sqlExecutionStep, regularDefinition);
    
    // A bulk load is no cursor fetch and no row count, so those flags are off and paging steps is
    // zero. The first element of the returned tuple is not needed here.
    var (_, yieldedResultSet) = ReadRegularAsync(owner, lExecutionOptions, sqlExecutionStep, dynamicFields, queryObject, parameters, false, false, 0, false);

    // No result set means an empty stream rather than an error.
    if (yieldedResultSet == null)
      {
      yield break;
      }

    // A null index map means the records are yielded as read, without remapping onto the bulk
    // fields.
    var fieldIndexes = CalculateFieldIndexes(bulkFields, yieldedResultSet.Fields);
    var data         = yieldedResultSet.Data;

    // The result set holds a collection of partition data, even though only one partition was
    // requested above.
    foreach(var partitionData in data)
      {
      // The token is passed to the inner stream so a cancelled load stops between records.
      // ConfigureAwait(false) avoids resuming on a captured context.
      await foreach(var dataRecord in partitionData.Data.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
        // Remapped records take a sparse array from the pool handed in by the caller.
        yield return fieldIndexes == null ? dataRecord : TransformRecord(owner, executionOptions, dataRecord, fieldIndexes, sparseArrayPool);        
        }
      }
    }

  /// <summary>
  /// Reads (OData) data from the data source (from Exact Online) for a single partition.
  /// </summary>
  /// <param name="owner">Statement owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="entityFields">Object to read from.</param>
  /// <param name="queryObject">Query to apply.</param>
  /// <param name="parameters">Procedure parameters for stored stored procedure.</param>
  /// <param name="fetchSingle">Is this a next on a SQL cursor?</param>
  /// <param name="fetchCountFirst">Is this the 1st of two request for a SQL cursor?</param>
  /// <param name="pagingSteps">Maximum number of rows to fetch.</param>
  /// <param name="fetchCount">Is this a row count for the complete result set.</param>
  /// <param name="partitionCode">Partition to read.</param>
  /// 
  /// <returns>
  /// Raw data set, streaming.
  /// </returns>
  /// 
  private async IAsyncEnumerable<ISparseArray> ReadRegularSelectRows(GlobalState            owner
                                                                     , ExecutionOptions       executionOptions
                                                                     , SqlExecutionStep       sqlExecutionStep
                                                                     , EntityFieldCollection  entityFields
                                                                     , QueryObject?           queryObject
                                                                     , ParameterList          parameters
                                                                     , bool                   fetchSingle
                                                                     , bool                   fetchCountFirst
                                                                     , int                    pagingSteps
                                                                     , bool                   fetchCount
                                                                     , string                 partitionCode
                                                                     , [EnumeratorCancellation] CancellationToken
                                                                                              cancellationToken = default
                                                                      )
    {
    // Clone so that the partition override stays off the caller's options.
    var lExecutionOptions = executionOptions.Clone(owner, executionOptions, "ReadRegularForSelect");

    lExecutionOptions.Partitions = new[] {partitionCode};
    
    // The cursor, paging and count arguments are passed on unchanged, and records come back in the
    // entity field layout.
    var (_, yieldedResultSet) = ReadRegularAsync(owner, lExecutionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

    if (yieldedResultSet == null)
      {
      yield break;
      }

    var data = yieldedResultSet.Data;

    foreach(var partitionData in data)
      {
      // Records are yielded as they arrive; cancellation is honoured per record.
      await foreach(var dataRecord in partitionData.Data.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
        yield return dataRecord;
        }
      }
    }

  #endregion
  }
