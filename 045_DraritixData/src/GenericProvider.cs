using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Generic provider implementation.
/// </summary>
public abstract partial class GenericProvider : IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IPreemptiveLoadSource
{
  #region Passthrough
  /// <inheritdoc/>
  public virtual
    System.Threading.Tasks.Task<(ActionResultStatus, ResultSet)>
    PassthroughSqlActionTableAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      string actionSql, ParameterList parameters,
      string fullQualifiedNameOverrule = null,
      string originMethod = null, int? originLineNumber = null)
  {
    // Runs the synchronous call on the calling thread and wraps its result in a completed task, so
    // an override of the synchronous method also changes this one.
    return System.Threading.Tasks.Task.FromResult(PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, fullQualifiedNameOverrule, originMethod, originLineNumber));
  }

  /// <summary>
  /// Action to passthrough a SQL to the data source, yielding the results.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Execution step with the SQL in it.</param>
  /// <param name="actionSql">Identified action to execute.</param>
  /// <param name="parameters">Passthrough parameters.</param>
  /// <param name="fullQualifiedNameOverrule">Full qualified name overrule.</param>
  /// <returns>Action status as first item and the result as second item.</returns>
  public virtual
    (ActionResultStatus, YieldedResultSet)
    PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      string actionSql, ParameterList parameters,
      string fullQualifiedNameOverrule = null)
  {
    // Incapable with a null result set is the default for every connector that does not override
    // this, so callers must check the status before reading the second item.
    return (ActionResultStatus.Incapable, null);
  }

  public virtual System.Threading.Tasks.Task<(ActionResultStatus, YieldedResultSet)>
    PassthroughSqlActionTableYieldAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      string actionSql, ParameterList parameters,
      string fullQualifiedNameOverrule = null)
  {
    // Completes synchronously; nothing is awaited, so any blocking in the synchronous call blocks
    // the caller.
    return System.Threading.Tasks.Task.FromResult(PassthroughSqlActionTableYield(owner, executionOptions, sqlExecutionStep, actionSql, parameters, fullQualifiedNameOverrule));
  }
  #endregion

  #region Clever totals
  /// <inheritdoc/>
  public virtual string BuildPassthroughRowCountStatement(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement)
  {
    // Null means no row-count statement can be built for this source.
    return null;
  }

  /// <inheritdoc/>
  public virtual (string sqlStatement, ParameterList parameterList, string addPagingClauseDebugInfo)?
    BuildPassthroughPagedStatement(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, long startIndex, long maxRowCount)
  {
    // A null tuple, not a tuple of nulls, signals that no paged statement can be built.
    return null;
  }
  #endregion
}
