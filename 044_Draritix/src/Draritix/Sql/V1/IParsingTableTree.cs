using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;



namespace Draritix.Sql.V1
{
  /// <summary>
  /// Enumerator as data source in a SQL query.
  /// </summary>
  internal interface IParsingTableTree
  {
    ///<summary>
    /// Returns an enumerator for all the rows this data source has. They are sparse and have equal width
    /// and column indexes as the database itself for sources in the statement that match fully.
    ///
    /// Do not use ISparseArray instances from the async enumerator as those can be recycled. Use a method
    /// which does not return an enumeration.
    ///
    /// Note to ensure a row can NOT be found, proof that NULLs can not be used.
    ///</summary>
    IAsyncEnumerable<ISparseArray> GetDataEnumerator(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      ISparseArray outerRow,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow);
  }
}
