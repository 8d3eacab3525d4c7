/*
 * Runs a SQL SET statement that assigns the value of an expression to a named attribute of a data
 * provider. OnPrepare must run first: it stores the expression, the attribute name and an optional
 * data container alias on the instance. OnExecute then compiles the expression and picks a
 * provider, by that alias or else the active connection. It returns a result set whose deferred
 * source computes the value, writes the setting, records one affected row and yields that count as
 * a single row.
 */
using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    internal partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext>
    {
        private enum LeftJoinElimination
        {
            Keep = 0,
            LeaveOut = 1,
            KeepWithoutRightSide = 2,
            LeaveOutKeepingFilledForeignKey = 3
        }

        private enum WherePushDownSide
        {
            Left = 0,
            Right = 1
        }
    }

    internal class SetStatementTree : StatementTree<DraritixSQL.SetStatementContext>
    {
        /// <summary>
        /// Filled by OnPrepare from the statement's expression; stays null when OnPrepare received
        /// no input.
        /// </summary>
        private DraritixSQL.ExpressionContext? ExpressionValue;

        private string? DataContainerName { get; set; }

        private string? AttributeName { get; set; }

        public SetStatementTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
            : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
        {
        }

        protected override FirehoseResultSet OnExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
        {
            // A parser is built here only when the caller supplied none.
            expressionParser ??= ExpressionParser.CreateExpressionParser(owner, executionOptions, sqlExecutionStep, Manager, null, parameters, ExecutionEnvironment, QueryPlanState, null, null);

            // The expression is compiled once per execution, outside the data source, so the
            // deferred source below reuses this projection.
            ProjectionMeta compiledExpr = expressionParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, ExpressionValue);

            IDataProvider? provider;

            // An explicit alias selects that container's provider; without one the currently
            // active connection's provider is used.
            if (!string.IsNullOrEmpty(DataContainerName))
                provider = Manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, DataContainerName, true);
            else
                provider = Manager.ActiveConnectionProvider;

            // No value is computed and no setting is written here; all of that happens only when
            // the result set invokes this data source.
            return CreateResultSet(
                owner,
                executionOptions,
                "set",
                new DataSourceFunc((owner2, executionOptions2, sqlExecutionStep2, sparseArrayPool2, queryStatePerExecution2, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                {
                    // The outer row is passed as null, so the expression sees only variables and
                    // trigger rows.
                    object? value = compiledExpr.Projection(owner2, executionOptions2, sqlExecutionStep2, sparseArrayPool2, queryStatePerExecution2, null, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);

                    try
                    {
                        // When provider is null no setting is written, yet the code below still
                        // records one affected row.
                        provider?.ProviderAttributes.SetOneSetting(owner2, executionOptions2, sqlExecutionStep2, Manager, AttributeName, value, ProviderAttributeNewValueOrigin.SetStatement, true);
                    }
                    catch (Exception ex)
                    {
                        // Provider details are attached to the exception, and the bare throw
                        // rethrows it with its original stack trace.
                        provider?.AddProviderPropertiesToException(owner2, executionOptions2, sqlExecutionStep2, null, ex);

                        throw;
                    }

                    // The count is always one, since a single attribute is set.
                    long rowsAffected = 1L;

                    queryStatePerExecution2.SetLastRowsAffected(owner, executionOptions, rowsAffected);

                    // The result is one row with one column holding the affected-row count.
                    SparseArray[] rows =
                    [
                        SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, [rowsAffected])
                    ];

                    return rows.ToAsyncEnumerable();
                }));
        }

        protected override StatementTree<DraritixSQL.SetStatementContext> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.SetStatementContext input)
        {
            ExpressionValue = input?.expression();

            string? attributeName;

            // An escaped identifier arrives wrapped in its quote characters and needs them
            // removed.
            if (input?.setIdentifier().attributeIdentifier().identifierWithMinus()?.ESCAPED_IDENTIFIER() is { } attributeIdentifierWithMinus)
            {
                attributeName = attributeIdentifierWithMinus.GetText();

                // The Length > 1 check keeps Substring in range: a four-character token such as
                // "ab" in quotes becomes ab, while a one-character token is left as is.
                if (!string.IsNullOrEmpty(attributeName) && attributeName.Length > 1)
                {
                    /*
                    Remove border quotes.
                    */
                    attributeName = attributeName.Substring(1, attributeName.Length - 2);
                }
            }
            else
            {
                // A plain identifier is taken verbatim from the parse tree.
                attributeName = input?.setIdentifier().attributeIdentifier().GetText();
            }

            AttributeName = attributeName;
            DataContainerName = TransformToExpression.ParseDataContainerAlias(owner, executionOptions, sqlExecutionStep, input?.setIdentifier().distributedAliasDirective()?.dataContainerAlias());

            // A distributed database needs an explicit alias; the error lists the aliases of the
            // active containers in preference order, skipping empty ones.
            if (string.IsNullOrEmpty(DataContainerName) &&
                Manager.GetIsDistributedDatabase(owner, executionOptions))
            {
                string dataContainers = Basics.StringifyFormat.JoinNull(", ", Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).Select(x => x.Key).Where(x => !string.IsNullOrEmpty(x)));

                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendid206",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did112_user_message"),
                    Basics.StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did206_hint_par2"),
                        AttributeName,
                        dataContainers));
            }

            // Returning this means preparation configures this same instance, which OnExecute then
            // reads.
            return this;
        }
    }
}
