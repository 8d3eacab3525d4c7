using System;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// State that the visitor <see cref="TransformToExpression"/> compiles the expressions of one
/// statement with: the owner, the provider manager and the parameters, the environment and the
/// plan state of the statement, and the questions about symbols, variables and parameters that
/// the expression parser answers. Compiled expressions hold it as a constant.
/// </summary>
public sealed class QueryState
{
    internal QueryState(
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
        Owner                      = owner;
        Parser                     = parser;
        Manager                    = manager;
        Parameters                 = parameters;
        MakeSymbolQualified        = makeSymbolQualified;
        MakeSymbolUnqualified      = makeSymbolUnqualified;
        LookupSymbol               = lookupSymbol;
        IsSymbol                   = isSymbol;
        IsPSqlVariable             = isPSqlVariable;
        GetParameterByName         = getParameterByName;
        LookupVariable             = lookupVariable;
        LookupTriggerVariable      = lookupTriggerVariable;
        TryGetTriggerVariableValue = tryGetTriggerVariableValue;
        ExecutionEnvironment       = executionEnvironment;
        // Without a statement-wide plan state the numbers are only unique within this transform.
        QueryPlanState             = queryPlanState ?? new QueryPlanState();
        UtcNow                     = DateTime.UtcNow;
    }

    public GlobalState Owner { get; }

    /// <summary>
    /// Options of the statement; the default options of the owner when no environment gives them.
    /// </summary>
    public ExecutionOptions ExecutionOptions => ExecutionEnvironment?.ExecutionOptions ?? ExecutionOptions.GetDefaultExecutionOptions(Owner, null);

    public IProviderManager Manager { get; }

    public ParameterList Parameters { get; }

    /// <summary>
    /// Mode, PSQL scope and calling provider of the statement; null outside a statement.
    /// </summary>
    public ExecutionEnvironment ExecutionEnvironment { get; }

    public QueryPlanState QueryPlanState { get; }

    internal ExpressionParser Parser { get; }

    /// <summary>
    /// Symbol table of the query the expressions belong to; null when the names are no columns of
    /// a query.
    /// </summary>
    internal SqlSymbolTable SymbolTable => Parser?.SymbolTable;

    /// <summary>
    /// SQL engine of the connection of the manager; null when the manager has none.
    /// </summary>
    internal SqlEngine SqlEngine => (Manager as ConnectionManager)?.SqlEngine;

    /// <summary>
    /// Whether LIKE tells upper and lower case apart: as the comparison of text values does.
    /// </summary>
    internal bool LikeIsCaseSensitive => SqlUtility.ValueComparer.CaseSensitive;

    /// <summary>
    /// The moment the transform started, the time SYSDATE stands for when no per-execution state
    /// fixes it.
    /// </summary>
    public DateTime UtcNow { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, ParserRuleContext, string, string, string> MakeSymbolQualified { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, string> MakeSymbolUnqualified { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, (Type type, int position, DatabaseColumn field, int depth)> LookupSymbol { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, bool> IsSymbol { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, bool> IsPSqlVariable { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, bool, Parameter> GetParameterByName { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, string, PSqlVariable> LookupVariable { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, TriggerVariableType, PSqlTriggerVariable> LookupTriggerVariable { get; }

    internal Func<GlobalState, ExecutionOptions, SqlExecutionStep, string, TriggerVariableType, (bool, object)> TryGetTriggerVariableValue { get; }

    /// <summary>
    /// Next number for a local variable of a compiled expression, unique within the statement.
    /// </summary>
    internal int NextQueryId() => QueryPlanState.NextQueryId();

    /// <summary>
    /// Next memo slot of a non-correlated subquery, unique within the statement.
    /// </summary>
    internal int NextNonCorrelatedSubqueryMemoId() => QueryPlanState.NextNonCorrelatedSubqueryMemoId();
}
