namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Delegate for a data source callback that is required to keep the Draritix connection open, unless another SQL statement is called by the client or
/// the outermost SQL statement finishes (i.e. closing all its result sets).
/// </summary>
public delegate IAsyncEnumerable<ISparseArray> DataSourceFunc(GlobalState owner,
                                                              ExecutionOptions executionOptions,
                                                              SqlExecutionStep sqlExecutionStep,
                                                              SparseArrayPool sparseArrayPool,
                                                              IQueryStatePerExecution queryStatePerExecution,
                                                              ISparseArray? outerRow,
                                                              ISparseArray? pSqlVariableRow,
                                                              SqlColumnDefinitionCollection? oldNewTriggerFields,
                                                              ISparseArray? oldTriggerRow,
                                                              ISparseArray? newTriggerRow,
                                                              SqlColumnDefinitionCollection? sourceTriggerFields,
                                                              ISparseArray? sourceTriggerRow);
