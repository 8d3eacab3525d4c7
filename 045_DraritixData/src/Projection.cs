/*
 * Signature of a value computation for a row. It reads the current row and the variable row, plus
 * trigger context given as old, new and source rows with their column definitions, and returns a
 * nullable value. The old and new trigger rows share one field collection, and the source row has
 * its own.
 */
namespace Draritix.Data;


public delegate object?
  Projection
  ( GlobalState              owner
  , ExecutionOptions         executionOptions
  , SqlExecutionStep         sqlExecutionStep
  , SparseArrayPool          sparseArrayPool
  , IQueryStatePerExecution  queryStatePerExecution
  , ISparseArray             row
  , ISparseArray             variableRow
                                        , SqlColumnDefinitionCollection oldNewTriggerFields
                                        , ISparseArray                  oldTriggerRow
                                        , ISparseArray                  newTriggerRow
                                        , SqlColumnDefinitionCollection sourceTriggerFields
                                        , ISparseArray                  sourceTriggerRow
  );
