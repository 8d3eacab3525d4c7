/*
 * Turns a parsed begin, commit or rollback statement into an executable step that reports one
 * affected row. OnPrepare reads which action the statement names and its optional data container
 * alias into fields. OnExecute builds a single-column result set whose rows come from Fetch. Fetch
 * runs only when that result set is enumerated. It then acts either on the one provider found by
 * alias or, with no alias, on the provider manager as a whole.
 */
#region Using directives

using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using DraritixSql=Draritix.Sql.DraritixSQL;

#endregion

namespace Draritix.Sql.V1;

/// <summary>
/// Execution tree to execute transaction statements.
/// </summary>
internal class TransactionStatementTree : QueryTree<DraritixSql.TransactionStatementContext>
{
  /// <summary>
  /// Set only by OnPrepare. Before that it holds the enum default, Begin, so OnPrepare must run
  /// before execution.
  /// </summary>
  private TransactionActionToTake action;
  /// <summary>
  /// Null or empty means the statement named no alias, which makes Fetch act on the manager rather
  /// than on one provider.
  /// </summary>
  private string dataContainerAlias;

  /// <summary>
  /// Initializes the <see cref="TransactionStatementTree" /> class.
  /// </summary>
  public TransactionStatementTree(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    ExecutionEnvironment executionEnvironment,
    QueryPlanState queryPlanState)
    : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
  {
  }

  /// <inheritdoc />
  protected override QueryTree<DraritixSql.TransactionStatementContext> OnPrepare(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    DraritixSql.TransactionStatementContext input)
  {
    // The branches are tested in order and the first matching sub-statement wins. A null input
    // matches none and falls through to the exception.
    if (input?.beginTransactionStatement() != null)
    {
      action             = TransactionActionToTake.Begin;
      // The alias constant from the parse tree is coerced to a string here, at prepare time, so
      // every execution of the prepared tree uses the same alias.
      dataContainerAlias = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, input.beginTransactionStatement().dataContainerAliasConstant);
    }
    else if (input?.commitTransactionStatement() != null)
    {
      action             = TransactionActionToTake.Commit;
      dataContainerAlias = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, input.commitTransactionStatement().dataContainerAliasConstant);
    }
    else if (input?.rollbackTransactionStatement() != null)
    {
      action             = TransactionActionToTake.Rollback;
      dataContainerAlias = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, input.rollbackTransactionStatement().dataContainerAliasConstant);
    }
    else
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentse001", "Unknown transaction action to take. First child is '" + input?.children.First()?.GetType().Name + "'.");
    }

    // The tree itself is the prepared plan; the two fields set above are the state that Fetch
    // later reads.
    return this;
  }

  /// <inheritdoc />
  protected override FirehoseResultSet OnExecute(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters,
    ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
  {
    // The one output column, named "transaction", carries the rows-affected count that Fetch
    // yields.
    var transactionColumn = SqlEngine.CreateRowsAffectedColumn(owner, executionOptions, "transaction");

    // This text is used only in the result set's description, for example "Transaction action
    // 'commit' (alias)".
    var actionVerbose = action switch
    {
      TransactionActionToTake.Rollback => "rollback",
      TransactionActionToTake.Commit   => "commit",
      TransactionActionToTake.Begin    => "begin",
      _                                => "(unknown)"
    };

    // Fetch is an iterator, so the transaction action is not performed here; it happens on the
    // first enumeration of the returned rows.
    return
      new(
        owner, executionOptions,
        Manager,
        "transactionScope",
        new(owner, executionOptions, new List<DatabaseColumn>
            {
              transactionColumn
            }),
        (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool,
         _queryStatePerExecution,
         _outerRow,
         _pSqlVariableRow,
         _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow,
         _sourceTriggerFields, _sourceTriggerRow)
          => Fetch(
            _owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool,
            _queryStatePerExecution,
            _outerRow,
            _pSqlVariableRow,
            _oldNewTriggerFields,
            _oldTriggerRow, _newTriggerRow,
            _sourceTriggerFields, _sourceTriggerRow)
            .ToAsyncEnumerable(),
        $"Transaction action '{actionVerbose}' ({dataContainerAlias})", 
        SqlExecutionStepKind.Statement,
        null,
        false,
        null,
        null
      );
  }

  /// <summary>
  /// Fetch ignores the outer, variable and trigger rows it receives. It needs only the prepared
  /// fields, the manager and the per-execution state.
  /// </summary>
  private IEnumerable<ISparseArray> Fetch(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    ISparseArray outerRow,
    ISparseArray pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
  {
    // Determine target provider.
    //
    IDataProvider dataContainer;

    if (!string.IsNullOrEmpty(dataContainerAlias))
    {
      // The provider is looked up again on every execution, so the alias is resolved against the
      // providers active at that moment.
      var newDataContainer = Manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true);

      if (newDataContainer is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentse282", "Missing data provider.");
      }
      
      dataContainer = newDataContainer;

      // Begin maps to BeginTransaction; commit and rollback both map to EndTransaction, differing
      // only in the TransactionCompletion value.
      var result  =
        action switch
        {
          TransactionActionToTake.Begin    => dataContainer.BeginTransaction(owner, executionOptions, sqlExecutionStep),
          TransactionActionToTake.Commit   => dataContainer.EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit),
          TransactionActionToTake.Rollback => dataContainer.EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback),
          _                                => throw new DraritixSystemException(owner, executionOptions, "itgentse003", $"Unknown transaction action to take. Action is '{action}'.")
        };

      // A failed result throws before the rows-affected count is set, so no row is produced.
      if (!result.IsSuccessState())
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentse004", $"Performing transaction action '{action}' was not successful.");
      }
    }
    else
    {
      // Without an alias, the manager handles the transaction. Its return values are not checked
      // here; each end call is passed its own error code.
      switch (action)
      {
        case TransactionActionToTake.Begin    : Manager.BeginTransaction(owner, executionOptions); break;
        case TransactionActionToTake.Commit   : Manager.EndTransaction(owner, executionOptions, TransactionCompletion.Commit, "itgentse067"); break;
        case TransactionActionToTake.Rollback : Manager.EndTransaction(owner, executionOptions, TransactionCompletion.Rollback, "itgentse068"); break;
        default               :
          throw new DraritixSystemException(owner, executionOptions, "itgentse002", $"Unknown transaction action to take. Action is '{action}'.");
      }
    }

    // The count is 1 for every action. For example, a rollback sets the last rows affected to 1
    // and yields one row holding 1.
    long totalRowsProcessed = 1;
    queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, totalRowsProcessed);

    // Builds a one-slot array from the pool, matching the single column declared in OnExecute.
    yield return SparseArray.CreateWithPooling(
      owner, executionOptions,
      1,
      sparseArrayPool,
      [totalRowsProcessed]);
  }

  /// <summary>
  /// Begin is the first member, so it is also the value of an unset field.
  /// </summary>
  private enum TransactionActionToTake
  {
    Begin,
    Commit,
    Rollback
  }
}
