/*
 * Holds the per-instance state of the expression visitor. The constructor packs its arguments into
 * one QueryState, which the QueryState property then hands out. The correlated-subquery term map
 * stays null until SetDecorrelatedTerms is called. The static trigger parameters point at the
 * shared ExpressionParameters instances, so every projection that uses them binds to the same
 * parameters.
 */
using System;
using System.Collections.Generic;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// State the expressions of the statement are compiled with.
    /// </summary>
    private readonly QueryState queryState;

    /// <summary>
    /// Terms that the correlated subquery rewrite replaced by a column of the decorrelated join,
    /// with the position of that column.
    /// </summary>
    private Dictionary<DraritixSQL.ExpressionContext, int> decorrelatedTerms;

    /// <summary>
    /// Every lookup delegate and the plan state go unchanged into a single QueryState. The
    /// constructor does nothing else, so decorrelatedTerms starts out null.
    /// </summary>
    internal TransformToExpression(
        GlobalState                                                                               owner,
        ExpressionParser                                                                          parser,
        IProviderManager                                                                          manager,
        ParameterList                                                                             parameters,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, ParserRuleContext, string, string, string> makeSymbolQualified,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, string>            makeSymbolUnqualified,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, (Type type, int position, DatabaseColumn field, int depth)> lookupSymbol,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, bool>              isSymbol,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, bool>              isPSqlVariable,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, bool, Parameter>   getParameterByName,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, PSqlVariable>      lookupVariable,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, TriggerVariableType, PSqlTriggerVariable> lookupTriggerVariable,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, TriggerVariableType, (bool, object)> tryGetTriggerVariableValue,
        ExecutionEnvironment                                                                      executionEnvironment,
        QueryPlanState                                                                            queryPlanState)
    {
        queryState = new QueryState(owner, parser, manager, parameters, makeSymbolQualified, makeSymbolUnqualified, lookupSymbol, isSymbol, isPSqlVariable, getParameterByName, lookupVariable, lookupTriggerVariable, tryGetTriggerVariableValue, executionEnvironment, queryPlanState);
    }

    /// <summary>
    /// The backing field is readonly, so this returns the same QueryState instance for the whole
    /// life of the visitor.
    /// </summary>
    internal QueryState QueryState => queryState;

    /// <summary>
    /// The parameters of a compiled projection that hold the trigger records and their fields,
    /// by the record they stand for.
    /// </summary>
    internal static readonly System.Linq.Expressions.ParameterExpression OldVariable = ExpressionParameters.OldTriggerRow;

    /// <summary>
    /// Expression trees bind parameters by reference, so this and the three fields below reuse the
    /// ExpressionParameters instances instead of creating new ones; a fresh parameter with the same
    /// name would be left unbound when compiled.
    /// </summary>
    internal static readonly System.Linq.Expressions.ParameterExpression NewVariable = ExpressionParameters.NewTriggerRow;

    internal static readonly System.Linq.Expressions.ParameterExpression OldFieldsVariable = ExpressionParameters.OldNewTriggerFields;

    internal static readonly System.Linq.Expressions.ParameterExpression SourceVariable = ExpressionParameters.SourceTriggerRow;

    internal static readonly System.Linq.Expressions.ParameterExpression SourceFieldsVariable = ExpressionParameters.SourceTriggerFields;

    /// <summary>
    /// Sets the terms that the correlated subquery rewrite replaced; null or empty for none.
    /// </summary>
    internal void SetDecorrelatedTerms(GlobalState owner, ExecutionOptions executionOptions, Dictionary<DraritixSQL.ExpressionContext, int> terms)
    {
        // The caller's dictionary is stored by reference, so later changes the caller makes to it
        // are seen here. The owner and executionOptions arguments are not used in this method.
        decorrelatedTerms = terms;
    }
}
