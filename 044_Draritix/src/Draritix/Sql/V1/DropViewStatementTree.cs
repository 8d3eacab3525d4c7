namespace Draritix.Sql.V1;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Drop view statement of the parser tree.
/// </summary>
internal class DropViewStatementTree
    : QueryTree<DraritixSQL.DropViewStatementContext>
{
    private string? name;

    private bool dropOnlyIfExists;

    /// <summary>
    /// Prepares or resolves the specification of a drop view statement.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="manager">Object to retrieve the various providers from, used at the execution of the statement.</param>
    /// <param name="executionEnvironment">Environment for the execution work.</param>
    /// <param name="queryPlanState">State per query.</param>
    public DropViewStatementTree(
        GlobalState          owner
    ,   ExecutionOptions     executionOptions
    ,   SqlExecutionStep     sqlExecutionStep
    ,   IProviderManager     manager
    ,   ExecutionEnvironment executionEnvironment
    ,   QueryPlanState      queryPlanState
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
            ,   executionEnvironment
            ,   QueryMode.PSQL
            )
        ,   queryPlanState)
    {
    }

    /// <summary>
    /// Prepares the specification of a drop view statement.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="input">Data about the statement.</param>
    protected override QueryTree<DraritixSQL.DropViewStatementContext> OnPrepare(
        GlobalState                     owner
    ,   ExecutionOptions                executionOptions
    ,   SqlExecutionStep                sqlExecutionStep
    ,   DraritixSQL.DropViewStatementContext input)
    {
        //
        // Dropping a view requires the procedural SQL module to be licensed.
        //
        if (!LicenseUtility.IsModuleLicensed(
                owner
            ,   executionOptions
            ,   "DraritixSqlProcedural"))
        {
            // The licence is checked while preparing, so an unlicensed drop fails before any
            // execution step starts.
            throw new
                DraritixLicenceException(
                    owner
                ,   executionOptions
                ,   "itgenlic821"
                ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic821_user_message"));
        }

        ParseDropView(
            owner
        ,   executionOptions
        ,   sqlExecutionStep
        ,   input);
        return this;
    }

    /// <summary>
    /// Parses the specification of a drop view statement in order to prepare internals.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="input">Data about the statement.</param>
    private void ParseDropView(
        GlobalState                     owner
    ,   ExecutionOptions                executionOptions
    ,   SqlExecutionStep                sqlExecutionStep
    ,   DraritixSQL.DropViewStatementContext input)
    {
        // The view name is resolved once while preparing; the execution reads only this field.
        this.name
            = TransformToExpression.GetNameFromIdentifier(
                owner
            ,   executionOptions
            ,   sqlExecutionStep
            ,   input.viewName.identifier()
            ,   true);

        // With IF EXISTS the drop of a missing view does not fail; the data dictionary provider
        // then answers false and the row count is 0.
        this.dropOnlyIfExists
            = input.ifExists() is not null;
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
        // The result has one column describing the statement, holding the count of dropped views.
        var dbc
            = SqlEngine.CreateRowsAffectedColumn(
                owner
            ,   executionOptions
            ,   "drop view");

        var dscfs
            = new SqlColumnDefinitionCollection(
                owner
            ,   executionOptions
            ,   [dbc]);

        return
            new FirehoseResultSet(
                owner
                ,   executionOptions
                ,   Manager
                ,   alias: null
                ,   dscfs
                ,   (
                    _owner
                ,   _executionOptions
                ,   _sqlExecutionStep
                ,   _sparseArrayPool
                ,   _queryStatePerExecution
                ,   _outerRow
                ,   _pSqlVariableRow
                ,   _oldNewTriggerFields
                ,   _oldTriggerRow
                ,   _newTriggerRow
                ,   _sourceTriggerFields
                ,   _sourceTriggerRow) =>
                    {
                        // Fetch runs lazily, so the view is only dropped once the result set is
                        // enumerated; an unenumerated result drops nothing.
                        return
                            Fetch(
                                    _owner
                                ,   _executionOptions
                                ,   _sqlExecutionStep
                                ,   _sparseArrayPool
                                ,   _queryStatePerExecution!
                                ,   _outerRow
                                ,   _pSqlVariableRow!
                                ,   _oldNewTriggerFields!
                                ,   _oldTriggerRow!
                                ,   _newTriggerRow!
                                ,   _sourceTriggerFields!
                                ,   _sourceTriggerRow!
                            ).ToAsyncEnumerable();
                    }
                ,   $"Drop view '{name}'"
                ,   false, null, null
            );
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
    ,   ISparseArray?        sourceTriggerRow)
    {
        var ddp
            = Manager
                .GetActiveDataProviderByType<DataDictionaryProvider>(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

        // The data dictionary provider is looked up at execution and not at preparation, so its
        // absence only fails on enumeration.
        if (ddp == null)
        {
            throw new DraritixSystemException(
                owner
                ,   executionOptions
                ,   "itgenpse136"
                ,   "No data dictionary provider found.");
        }

        // An empty name is rejected before the provider is asked, so DropView never gets a null or
        // empty name.
        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(
                owner
                ,   executionOptions
                ,   "itgenpse261"
                ,   "No name specified.");

        }

        // The boolean answer becomes a row count: 1 where a view was dropped, 0 where none was.
        var dropped
            = ddp.DropView(
                owner
            ,   executionOptions
            ,   sqlExecutionStep
            ,   name
            ,   dropOnlyIfExists)
                ? 1L
                : 0L;

        // The row count is stored before the row is yielded, so a caller reading the last rows
        // affected sees it as soon as the single row arrives.
        queryStatePerExecution
            .SetLastRowsAffected(
                owner
            ,   executionOptions
            ,   dropped);

        yield
            return
                SparseArray.CreateWithPooling(
                    owner
                ,   executionOptions
                ,   1
                ,   sparseArrayPool
                ,   dropped
                );
    }
}
