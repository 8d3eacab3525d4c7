namespace Draritix.Sql.V1;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Empty statement of the parser tree.
/// </summary>
internal class EmptyStatementTree :
    QueryTree<DraritixSQL.SqlEmptyStatementContext>
{
    /// <summary>
    /// Prepares or resolves the specification of an empty statement.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="manager">Object to retrieve the various providers from, used at the execution of the statement.</param>
    /// <param name="executionEnvironment">Environment for the execution work.</param>
    /// <param name="queryPlanState">State per query.</param>
    public EmptyStatementTree(
        GlobalState owner
    ,   ExecutionOptions executionOptions
    ,   SqlExecutionStep sqlExecutionStep
    ,   IProviderManager manager
    ,   ExecutionEnvironment executionEnvironment
    ,   QueryPlanState queryPlanState
    )
            : base(
                owner
            ,   executionOptions
            ,   sqlExecutionStep
            ,   manager
            ,   new ExecutionEnvironment(
                    owner
                ,   executionOptions
                ,   sqlExecutionStep
                ,   executionEnvironment,
                 QueryMode.PSQL)
            ,   queryPlanState)
    {
    }

    /// <summary>
    /// Prepares the specification of an empty statement.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="input">Data about the structure.</param>
    protected override QueryTree<DraritixSQL.SqlEmptyStatementContext> OnPrepare(
        GlobalState                                               owner
    ,   ExecutionOptions                  executionOptions
    ,   SqlExecutionStep                  sqlExecutionStep
    ,   DraritixSQL.SqlEmptyStatementContext input)
    {
        return this;
    }

    /// <summary>
    /// Executes the provision of a result set.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="sparseArrayPool">Pool of sparse arrays.</param>
    /// <param name="parameters">Global parameters available for substitution. All values in here have <see cref="ParameterObject{TValue}.AllReferences"/> equal to <code>true</code> so those are used for all parts.</param>
    /// <param name="additionalFilters">Objects of class <see cref="QueryObject"/> to be added by an enclosing query in order to push either filters or path fetches.</param>
    /// <param name="expressionParser">Parser for expressions to be used during execution, e.g. to implement macro's.</param>
    /// <param name="queryStatePerExecution">State per query execution.</param>
    protected override FirehoseResultSet OnExecute(
        GlobalState                 owner
    ,   ExecutionOptions            executionOptions
    ,   SqlExecutionStep            sqlExecutionStep
    ,   SparseArrayPool             sparseArrayPool
    ,   ParameterList               parameters
    ,   QueryObject?                additionalFilters
    ,   ExpressionParser            expressionParser
    ,   IQueryStatePerExecution?    queryStatePerExecution)

    {
        // One column describes the statement; its single row holds the number of affected rows,
        // always 0.
        var dscf
            = SqlEngine.CreateRowsAffectedColumn(
                owner
            ,   executionOptions,
                "null");

        var dscfs
            = new SqlColumnDefinitionCollection(
                owner
            ,   executionOptions,
                [dscf]
            );

        var result
            = new FirehoseResultSet(
                owner
                , executionOptions
                , Manager
                , null
                , dscfs
                , (
                    _owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    _queryStatePerExecution,
                    _outerRow,
                    _pSqlVariableRow,
                    _oldNewTriggerFields,
                    _oldTriggerRow,
                    _newTriggerRow,
                    _sourceTriggerFields,
                    _sourceTriggerRow) =>
                {
                    // Fetch runs lazily, so the affected rows are only set once the result set is
                    // enumerated.
                    return
                        Fetch(
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _sparseArrayPool,
                            _queryStatePerExecution!,
                            _outerRow,
                            _pSqlVariableRow!,
                            _oldNewTriggerFields!,
                            _oldTriggerRow!,
                            _newTriggerRow!,
                            _sourceTriggerFields!,
                            _sourceTriggerRow!).ToAsyncEnumerable();
                }
                ,   "Data container I/O on empty table"
                ,   false, null, null
            );

        return result;
    }

    private IEnumerable<ISparseArray> Fetch(
        GlobalState          owner
    ,   ExecutionOptions     executionOptions
    ,   SqlExecutionStep     sqlExecutionStep
    ,   SparseArrayPool  sparseArrayPool
    ,   IQueryStatePerExecution queryStatePerExecution
    ,   ISparseArray        outerRow
    ,   ISparseArray        pSqlVariableRow
    ,   SqlColumnDefinitionCollection           oldNewTriggerFields
    ,   ISparseArray        oldTriggerRow
    ,   ISparseArray        newTriggerRow
    ,   SqlColumnDefinitionCollection? sourceTriggerFields
    ,   ISparseArray?        sourceTriggerRow
    )
    {
        // An empty statement changes nothing, so the count of affected rows is always 0.
        const long resultNoRowUpdated = 0L;

        // The count is reset to 0, so an earlier statement's count is not read as the one of this
        // statement.
        queryStatePerExecution
            .SetLastRowsAffected(
                owner
            ,   executionOptions
            ,   resultNoRowUpdated
            );

        // Exactly one row is yielded, so the empty statement answers a result like other
        // statements that change data.
        yield
            return
                SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    1,
                    sparseArrayPool,
                    resultNoRowUpdated
                );
    }
}
