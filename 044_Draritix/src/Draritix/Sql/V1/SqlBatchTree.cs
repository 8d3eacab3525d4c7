/*
 * Turns a parsed SQL batch into an ordered list of prepared statement trees and runs them as a
 * chain of result sets. OnPrepare visits the batch's statement nodes in order, builds a tree for
 * each recognized SQL or PSQL statement, prepares it and appends it to the shared statements list,
 * so OnExecute must come after OnPrepare. OnExecute runs only the first statement at once. It
 * links each result to a deferred callback that runs the next statement when the consumer asks for
 * the next result. Every statement in the batch is executed with the same options, parameters,
 * filters, parser and per-execution state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// Tree for a SQL batch statement.
/// </summary>
internal class SqlBatchTree : ExecutableTreeOfRuleType<SqlBatchContext>

    {
    #region Fields

    /// <summary>
    /// Prepared statement trees in batch order, appended by OnPrepare and read by OnExecute; the
    /// entry at index 0 is the statement whose result OnExecute returns directly.
    /// </summary>
    private readonly List<QueryTree> statements = new List<QueryTree>();

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor for a SQL batch tree.
    /// </summary>
    /// <param name="owner">Owner of connection in which this query was first initiated. Do not use global state within the driver!</param>
    /// <param name="executionOptions">Execution options. Can be refined for every sub(-sub)-expression.</param>
    /// <param name="sqlExecutionStep">SQL execution step, eg planning, execution or logging.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="executionEnvironment">Object with context information.</param>
    /// <param name="queryPlanState">Object with state for query planning.</param>
    public SqlBatchTree(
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

    #endregion

    #region Overrides of ExecutableExpressionTree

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
        // FirstOrDefault yields null for an empty list, which happens when OnPrepare has not run
        // or found no statement kind it recognizes.
        var firstStatement = statements.FirstOrDefault();

        // An empty batch is rejected with itgensql706 rather than returning a result set with
        // nothing in it.
        if (firstStatement == null)
            {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql706",
                "No statements."
            );
            }

        // The delegate is declared and assigned null first so the lambda below can refer to
        // itself; C# does not allow a local to be read inside its own initializer.
        Func<IEnumerable<QueryTree>, Func<FirehoseResultSet>> createNext = null;

        // createNext takes the statements still to run and returns a thunk, not a result, so
        // nothing executes until the thunk is invoked. For a batch A, B, C: A runs at once and
        // gets a thunk over [B, C]; invoking it runs B and gives B a thunk over [C]; invoking that
        // runs C and gives C a thunk over an empty sequence, which returns null.
        createNext = (IEnumerable<QueryTree> remaining) => () =>
            {
            // Closure containing the next statement.
            var firstOfRest = remaining.FirstOrDefault();

            // Returning null marks the end of the chain for whoever follows NextResultProp.
            if (firstOfRest == null) { return null; }

            // Interruption possible.

            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // Cancellation is checked above before each statement started through the chain,
            // because each one starts only when the consumer requests the next result.
            FirehoseResultSet result = firstOfRest.Execute(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                additionalFilters,
                expressionParser,
                queryStatePerExecution
            );

            // remaining.Skip(1) stacks another deferred Skip over the statements list, so the n-th
            // statement is found by enumerating the list from its start. The null-conditional
            // never finds null here, because createNext is assigned before any thunk can run.
            result.NextResultProp = createNext?.Invoke(remaining.Skip(1));

            // The caller receives this statement's result with the rest of the batch attached to
            // it.
            return result;
            };

        // The first statement executes eagerly so OnExecute can return a real result set; an
        // exception from it propagates before any later statement runs.
        FirehoseResultSet fullResult = firstStatement.Execute(
            owner,
            executionOptions,
            sqlExecutionStep,
            parameters,
            additionalFilters,
            expressionParser,
            queryStatePerExecution
        );

        // Skip(1) starts the chain at the second statement; for a one-statement batch the thunk
        // receives an empty sequence and returns null when invoked.
        fullResult.NextResultProp = createNext.Invoke(statements.Skip(1));
        // The returned object is the first statement's result; later statements' results can only
        // be reached through NextResultProp.
        return fullResult;
        }

    /// <inheritdoc />
    protected override ExecutableTreeOfRuleType<SqlBatchContext> OnPrepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SqlBatchContext input
    )
        {
        // Null parse input is rejected with itgensql907 before any tree is built.
        if (input == null)
            {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql907",
                "Missing parse tree of SQL batch."
            );
            }

        // Statement nodes are visited in parse order, so the statements list keeps the order in
        // which they appear in the batch text.
        foreach (SqlOrPSqlStatementContext sqlOrPSqlStatement in input.sqlOrPSqlStatement())
            {
            // Three node forms are accepted: a plain SQL statement, a PSQL statement, and a PSQL
            // block without batch separator.
            if (sqlOrPSqlStatement.sqlStatement() != null)
                {
                // For a plain SQL statement, each following block asks for one statement kind. A
                // kind whose accessor returns null adds nothing, and a statement that matches none
                // of them adds no tree and raises no error here.
                var sqlStatement = sqlOrPSqlStatement.sqlStatement();

                {
                // Each block follows the same steps: construct the kind's tree with this batch's
                // Manager, ExecutionEnvironment and QueryPlanState, prepare it against its parse
                // node, then append it.
                var input2 = sqlStatement.selectStatement();

                if (input2 != null)
                    {
                    // Every tree built in this method receives the same QueryPlanState instance as
                    // the batch, so all statements of one batch share that planning state.
                    var parsed = new SelectStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    // The constructed instance is what gets stored; the value returned by Prepare
                    // is not used here.
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    // Appending inside the loop keeps source order, which OnExecute relies on to
                    // run statements one after another.
                    statements.Add(parsed);
                    }
                }

                {
                // Insert, update and delete statements go into the same list as select statements,
                // so a batch can mix queries and modifications.
                var input2 = sqlStatement.insertStatement();

                if (input2 != null)
                    {
                    var parsed = new InsertStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.updateStatement();

                if (input2 != null)
                    {
                    var parsed = new UpdateStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }
                
                {
                var input2 = sqlStatement.deleteStatement();

                if (input2 != null)
                    {
                    var parsed = new DeleteStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                // DDL, set, use and transaction statements also become list entries, so each of
                // them produces its own result set in the chain OnExecute builds.
                var input2 = sqlStatement.ddlStatement();

                if (input2 != null)
                    {
                    var parsed = new DdlStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.setStatement();

                if (input2 != null)
                    {
                    var parsed = new SetStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.useStatement();

                if (input2 != null)
                    {
                    var parsed = new UseStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.transactionStatement();

                if (input2 != null)
                    {
                    var parsed = new TransactionStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.synchronizeStatement();

                if (input2 != null)
                    {
                    var parsed = new SynchronizeStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.createOrReplaceViewStatement();

                if (input2 != null)
                    {
                    var parsed = new CreateOrReplaceViewStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.dropViewStatement();

                if (input2 != null)
                    {
                    var parsed = new DropViewStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                // Explain and describe statements follow the same steps, and their trees are
                // executed in batch order like any other entry.
                var input2 = sqlStatement.explainStatement();

                if (input2 != null)
                    {
                    var parsed = new ExplainStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }

                {
                var input2 = sqlStatement.describeStatement();

                if (input2 != null)
                    {
                    var parsed = new DescribeStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                        );
                    
                    parsed.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        input2
                        );
                    
                    statements.Add(parsed);
                    }
                }
                } else if (sqlOrPSqlStatement.pSqlStatement() != null)
                    {
                    // A PSQL statement is wrapped in a PSqlStatementTree, which is prepared and
                    // appended like the SQL kinds.
                    var pSqlStatement = sqlOrPSqlStatement.pSqlStatement();

                    var pSqlStatementTree = new PSqlStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                    );

                    pSqlStatementTree.Prepare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        pSqlStatement
                    );
                    
                    statements.Add(pSqlStatementTree);
                } else if (sqlOrPSqlStatement.pSqlBlockNoBatchSeparator() != null)
                    {
                    var pSqlStatement = sqlOrPSqlStatement.pSqlBlockNoBatchSeparator();

                    // The block form uses the same PSqlStatementTree type as a single PSQL
                    // statement, so both are stored and executed through one tree type.
                    var pSqlStatementTree = new PSqlStatementTree(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExecutionEnvironment,
                        QueryPlanState
                    );

                    pSqlStatementTree.Prepare(
                        owner,
                        executionOptions,
                        pSqlStatement
                    );
                    
                    statements.Add(pSqlStatementTree);
                    }
                else
                    {
                    // Any other node form stops preparation; trees already appended for earlier
                    // nodes stay in the list.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql386",
                        "Unsupported SQL statement."
                    );
                    }
            }            

        // Returning this hands the caller the same batch object, now holding its prepared
        // statements, ready for OnExecute.
        return this;
        }

    #endregion
    }
