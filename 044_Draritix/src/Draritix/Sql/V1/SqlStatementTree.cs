using System;

using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// Tree for a SQL statement.
/// </summary>
internal class SqlStatementTree : ExecutableTreeOfRuleType<SqlStatementContext>
    {
    /// <summary>
    /// Set only by OnPrepare; it holds whatever SelectStatementTree.Prepare returns, which need not
    /// be the tree that was constructed.
    /// </summary>
    private ExecutableTreeOfRuleType<SelectStatementContext> selectStatement;

    /// <summary>
    /// Constructor for a SQL statement tree.
    /// </summary>
    /// <param name="owner">Owner of connection in which this query was first initiated. Do not use global state within the driver!</param>
    /// <param name="executionOptions">Execution options. Can be refined for every sub(-sub)-expression.</param>
    /// <param name="sqlExecutionStep">SQL execution step, eg planning, execution or logging.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="executionEnvironment">Object with context information.</param>
    /// <param name="queryPlanState">Object with state for query planning.</param>
    public SqlStatementTree(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        IProviderManager          manager,
        ExecutionEnvironment      executionEnvironment,
        QueryPlanState queryPlanState
        )
        : base(
            owner,
            executionOptions,
            sqlExecutionStep,
            manager,
            executionEnvironment,
            queryPlanState
            )
        {
        }

    /// <inheritdoc />
    protected override FirehoseResultSet OnExecute(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        SparseArrayPool         sparseArrayPool,
        ParameterList           parameters,
        QueryObject             additionalFilters,
        ExpressionParser        expressionParser,
        IQueryStatePerExecution queryStatePerExecution
        )
        {
        // Guards against Execute being called before a successful OnPrepare.
        if (selectStatement == null)
            {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql742",
                "Missing select statement."
            );
            }

        // This tree only delegates, so the result set and any next-result supplier come entirely
        // from the select statement.
        return selectStatement.Execute(
            owner,
            executionOptions,
            sqlExecutionStep,
            parameters,
            additionalFilters,
            expressionParser,
            queryStatePerExecution
        );
        }

    /// <inheritdoc />
    protected override ExecutableTreeOfRuleType<SqlStatementContext> OnPrepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SqlStatementContext input
        )
        {
        // Only a select statement is accepted. A null input and a statement of another kind are
        // both rejected with the same error.
        if (input?.selectStatement() == null)
            {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql628",
                "Invalid parse input."
            );
            }

        var treeSelectStatement = new SelectStatementTree(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            ExecutionEnvironment,
            QueryPlanState
        );
        
        // The result of Prepare is kept rather than the constructed tree, so Prepare may
        // substitute another tree.
        selectStatement = treeSelectStatement.Prepare(
            owner,
            executionOptions,
            sqlExecutionStep,
            input.selectStatement()
        );
        
        return this;
        }
    }
