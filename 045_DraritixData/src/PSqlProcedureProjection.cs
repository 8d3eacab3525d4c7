/*
 * Takes the same inputs as PSqlFunctionProjection but returns nothing, so it fits procedures
 * rather than functions.
 */
namespace Draritix.Data;


public delegate void
  PSqlProcedureProjection
  ( GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , SparseArrayPool          sparseArrayPool
  , IQueryStatePerExecution  queryStatePerExecution
  , Dictionary <string,
                        object?>  arguments,
    IDataProvider       callingProvider,
    object?             tag
  );
