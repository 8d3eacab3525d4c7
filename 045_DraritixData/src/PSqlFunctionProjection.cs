/*
 * Signature of a PSQL function body; it receives named arguments, the calling provider and a tag,
 * and returns a value that may be null.
 */
namespace Draritix.Data;


public delegate object?
  PSqlFunctionProjection
  ( GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , SparseArrayPool          sparseArrayPool
  , IQueryStatePerExecution  queryStatePerExecution
  , Dictionary <string,
                object?>     arguments,
    IDataProvider            callingProvider,
    object?                  tag
  );
