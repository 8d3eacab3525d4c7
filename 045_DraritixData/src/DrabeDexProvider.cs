/*
 * Declares DrabeDexProvider, a contract for running caller-written SQL text with a ParameterList
 * and returning an ActionResultStatus beside each result. The methods come in sync and
 * Task-returning pairs with the same parameters. The pairs differ by result shape: affected row
 * count, a single scalar, a ResultSet, or a YieldedResultSet. Two builder methods turn a statement
 * into a row-count or paged form without running it.
 */
namespace Draritix.Data;


/// <summary>
/// Extends IBasicProviderInfo, so every implementer also supplies that interface's members.
/// </summary>
public interface
  DrabeDexProvider : IBasicProviderInfo
{
  (ActionResultStatus resultStatus, long lastRowCount) PassthroughSqlAction
  ( GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , string                   actionSql
  , ParameterList            parameters
  , string?                  callSafeNameOverrule
  );
  

  /// <summary>
  /// Async counterpart of PassthroughSqlAction. In both, callSafeNameOverrule has no default,
  /// unlike the scalar and table variants, so callers must pass it explicitly, even when it is
  /// null.
  /// </summary>
  Task<(ActionResultStatus resultStatus, long lastRowCount)> PassthroughSqlActionAsync(
    GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , string                   actionSql
  , ParameterList            parameters
  , string?                  callSafeNameOverrule
  );
  

  (ActionResultStatus resultStatus, object? lastResult) PassthroughSqlActionScalar(
    GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , string                   actionSql
  , ParameterList            parameters
  , string?                  callSafeNameOverrule = null
  );
  

  /// <summary>
  /// Async counterpart of PassthroughSqlActionScalar; lastResult is declared nullable, so a null
  /// value is a legal outcome callers must handle.
  /// </summary>
  Task<(ActionResultStatus resultStatus, object? lastResult)> PassthroughSqlActionScalarAsync(
    GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , string                   actionSql
  , ParameterList            parameters
  , string?                  callSafeNameOverrule = null
  );

  (ActionResultStatus resultStatus, ResultSet lastResult) PassthroughSqlActionTable(
    GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , string                   actionSql
  , ParameterList           parameters,
    string?                 callSafeNameOverrule = null,
    string?                 originMethod = null,
    int?                    originLineNumber = null);

  /// <summary>
  /// Async counterpart of PassthroughSqlActionTable; originMethod and originLineNumber are optional
  /// and default to null in both signatures.
  /// </summary>
  Task<(ActionResultStatus resultStatus, ResultSet lastResult)> PassthroughSqlActionTableAsync(
    GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , string                   actionSql
  , ParameterList           parameters,
    string?                 callSafeNameOverrule = null,
    string?                 originMethod = null,
    int?                    originLineNumber = null);

  (ActionResultStatus resultStatus, YieldedResultSet)
      PassthroughSqlActionTableYield(GlobalState              owner
        , ExecutionOptions         executionOptions
        , SqlExecutionStep         sqlExecutionStep
        , string                   actionSql
        , ParameterList            parameters
        , string?                  callSafeNameOverrule = null);

  /// <summary>
  /// The yielding variants return a YieldedResultSet rather than a ResultSet, and its tuple element
  /// has no name, so callers read it as Item2.
  /// </summary>
  Task<(ActionResultStatus resultStatus, YieldedResultSet)>
      PassthroughSqlActionTableYieldAsync(GlobalState              owner
        , ExecutionOptions         executionOptions
        , SqlExecutionStep         sqlExecutionStep
        , string                   actionSql
        , ParameterList            parameters
        , string?                  callSafeNameOverrule = null);


  /// <summary>
  /// Both builders return statements instead of running them. The paged builder's whole tuple is
  /// nullable, so callers must handle a null result before using sqlStatement or parameterList;
  /// startIndex and maxRowCount are long.
  /// </summary>
  string
    BuildPassthroughRowCountStatement
    ( GlobalState              owner
    , ExecutionOptions         executionOptions
    , string sqlStatement);

  (string sqlStatement
  , ParameterList parameterList
  , string addPagingClauseDebugInfo
  )? BuildPassthroughPagedStatement(
    GlobalState              owner
    , ExecutionOptions         executionOptions
    , string                   sqlStatement
      , long                     startIndex
      , long                     maxRowCount);
}
