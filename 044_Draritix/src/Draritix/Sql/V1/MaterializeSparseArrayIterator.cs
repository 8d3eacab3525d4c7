/*
 * Passes through the rows of a wrapped source result set. Each row that is a MultiSparseArray is
 * replaced by a sparse array built from it with the pool, and the MultiSparseArray is then handed
 * back to that pool. Answers about proxying and field qualification come from the wrapped source.
 */
namespace Draritix.Sql.V1;

internal class MaterializeSparseArrayIterator: FirehoseResultSet
{
  public MaterializeSparseArrayIterator(
    GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, FirehoseResultSet sourceFirehoseResultSet
  ) :
    base(owner, executionOptions, manager, sourceFirehoseResultSet.Alias, sourceFirehoseResultSet, false)
  {
  }

  /// <summary>
  /// Returns the source only when the source itself reports being a proxy target; otherwise it
  /// returns null.
  /// </summary>
  internal override FirehoseResultSet? ProxyTargetNonNull => sourceResultSet?.IsProxyTarget == true ? sourceResultSet : null;

  internal override bool IsProxyTarget => true;

  internal override bool QualifiesFields => sourceResultSet?.QualifiesFields == true;

  protected override async IAsyncEnumerable<ISparseArray?> Iterator(GlobalState owner,
    ExecutionOptions executionOptions,
    IQueryStatePerExecution? queryStatePerExecution,
    SparseArrayPool? sparseArrayPool,
    SqlExecutionStep? parentStep,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection? oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection? sourceTriggerFields,
    ISparseArray? sourceTriggerRow
  )
  {
    // The source enumeration observes the execution options' cancellation token.
    await foreach (ISparseArray? sourceRow in base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow).WithCancellation(executionOptions.CancellationToken)
                             .ConfigureAwait(false))
    {
      if (sourceRow is MultiSparseArray multiSparseArray)
      {
        yield return SparseArray.CreateWithPooling(
          owner,
          executionOptions,
          multiSparseArray,
          sparseArrayPool);

        // This runs only when the consumer requests the next row, so it is skipped if enumeration
        // stops early. It is also skipped when no pool is given.
        sparseArrayPool?.Return(
          owner,
          executionOptions,
          multiSparseArray);
      }
      else
      {
        // Any other row, including null, is yielded unchanged.
        yield return sourceRow;
      }
    }
  }
}
