namespace Draritix.Sql.V1;

using System;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Node of the tree which the engine builds from the parse tree of a statement or a data source:
/// prepared once from its parse tree, then executed as often as needed, each execution giving a
/// result set. The node also visits its parse tree, so a subclass overrides the visits it handles.
/// </summary>
internal abstract partial class QueryTree : DraritixSQLBaseVisitor<QueryTree>
{
    /// <summary>
    /// Constructs a tree.
    /// </summary>
    /// <param name="owner">Owner of connection in which this query was first initiated.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="executionEnvironment">Object with context information.</param>
    /// <param name="queryPlanState">Object with state for query planning.</param>
    protected QueryTree(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IProviderManager     manager,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState       queryPlanState)
    {
        Manager              = manager;
        ExecutionEnvironment = executionEnvironment;
        QueryPlanState       = queryPlanState;
    }

    /// <summary>
    /// Provider manager used at the preparation and execution of the tree.
    /// </summary>
    public IProviderManager Manager { get; }

    /// <summary>
    /// Environment (mode, PSQL scope, calling provider) the tree is prepared in.
    /// </summary>
    public ExecutionEnvironment ExecutionEnvironment { get; }

    /// <summary>
    /// State of the planning of the query the tree belongs to.
    /// </summary>
    public QueryPlanState QueryPlanState { get; }

    /// <summary>
    /// Symbol table of the query around a subquery, through which its correlated names resolve;
    /// null outside a subquery.
    /// </summary>
    public SqlSymbolTable EnclosingSymbolTable { get; init; }

    /// <summary>
    /// SQL engine of the connection of the manager; null when the manager has none.
    /// </summary>
    internal SqlEngine SqlEngine => (Manager as ConnectionManager)?.SqlEngine;

    /// <summary>
    /// Executes the prepared tree.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="parameters">Parameters available for substitution.</param>
    /// <param name="additionalFilters">Filters pushed by an enclosing query.</param>
    /// <param name="expressionParser">Parser for expressions, null to create one.</param>
    /// <param name="queryStatePerExecution">State per query execution.</param>
    public FirehoseResultSet Execute(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        ParameterList           parameters,
        QueryObject             additionalFilters,
        ExpressionParser        expressionParser,
        IQueryStatePerExecution queryStatePerExecution)
    {
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        // Rows are only built when the result set is enumerated; the data source functions get
        // their own pool then, so the tree itself does not pool.
        return OnExecute(
            owner,
            executionOptions,
            sqlExecutionStep,
            SparseArrayPool.NoPooling,
            parameters,
            additionalFilters,
            expressionParser,
            queryStatePerExecution);
    }

    /// <summary>
    /// Executes the prepared tree, giving the result set.
    /// </summary>
    protected abstract FirehoseResultSet OnExecute(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        SparseArrayPool         sparseArrayPool,
        ParameterList           parameters,
        QueryObject             additionalFilters,
        ExpressionParser        expressionParser,
        IQueryStatePerExecution queryStatePerExecution);

    /// <summary>
    /// Result set of one column holding the number of rows affected by a statement, with its rows
    /// from the data source function.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="alias">Alias of the result set, for example the name of the table written.</param>
    /// <param name="dataSourceFunc">Function giving the row with the number of rows affected.</param>
    protected FirehoseResultSet CreateResultSet(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           alias,
        DataSourceFunc   dataSourceFunc)
    {
        var fields
            = new SqlColumnDefinitionCollection(
                owner,
                executionOptions,
                new[] { SqlEngine.CreateRowsAffectedColumn(owner, executionOptions, alias) });

        return new FirehoseResultSet(
            owner,
            executionOptions,
            Manager,
            alias,
            fields,
            dataSourceFunc,
            null,
            false,
            null,
            false);
    }

    /// <summary>
    /// Result set of one column holding the number of rows affected by a statement, with its rows
    /// from the data source function, which is profiled as a step of the given description, kind
    /// and object.
    /// </summary>
    protected FirehoseResultSet CreateResultSet(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        string               alias,
        DataSourceFunc       dataSourceFunc,
        string               stepDescription,
        SqlExecutionStepKind stepKind,
        string               stepObjectName)
    {
        var fields
            = new SqlColumnDefinitionCollection(
                owner,
                executionOptions,
                new[] { SqlEngine.CreateRowsAffectedColumn(owner, executionOptions, alias) });

        return new FirehoseResultSet(
            owner,
            executionOptions,
            Manager,
            alias,
            fields,
            dataSourceFunc,
            stepDescription,
            stepKind,
            stepObjectName,
            false,
            null,
            false);
    }

    /// <summary>
    /// Creates the tree for the parse tree and prepares it.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="context">Parse tree of a statement or data source.</param>
    /// <param name="executionEnvironment">Environment to prepare the tree in.</param>
    /// <param name="queryPlanState">State of the query planning.</param>
    /// <param name="enclosingSymbolTable">Symbol table of the query around a subquery, through which its correlated names resolve; null outside a subquery.</param>
    public static QueryTree CreateFrom(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        SqlExecutionStep       sqlExecutionStep,
        IProviderManager       manager,
        ParserRuleContext      context,
        ExecutionEnvironment   executionEnvironment,
        QueryPlanState         queryPlanState,
        SqlSymbolTable         enclosingSymbolTable = null)
    {
        switch (context)
        {
            case null:
                throw new DraritixSystemException(owner, executionOptions, "itgensql901", "Missing parse tree to create a tree from.");

            case DraritixSQL.SelectStatementContext selectStatement:
                return new SelectStatementTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                       {
                           EnclosingSymbolTable = enclosingSymbolTable
                       }
                       .Prepare(owner, executionOptions, sqlExecutionStep, selectStatement);

            case DraritixSQL.SqlStatementContext sqlStatement:
                return CreateFrom(owner, executionOptions, sqlExecutionStep, manager, (ParserRuleContext)sqlStatement.GetChild(0), executionEnvironment, queryPlanState, enclosingSymbolTable);

            case DraritixSQL.EmbeddedSelectContext embeddedSelect:
                return CreateFrom(owner, executionOptions, sqlExecutionStep, manager, embeddedSelect.selectStatement(), executionEnvironment, queryPlanState, enclosingSymbolTable);

            case DraritixSQL.TableOrFunctionSpecWithRotatorContext tableOrFunctionSpecWithRotator:
                return new DataSourceOrFunctionWithRotatorTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, tableOrFunctionSpecWithRotator);

            case DraritixSQL.TableSpecWithRotatorContext tableSpecWithRotator:
                return new DataSourceWithRotatorTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, tableSpecWithRotator);

            case DraritixSQL.TableSpecContext tableSpec:
                return new DataSourceTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, tableSpec);

            case DraritixSQL.ValuesTableSpecContext valuesTableSpec:
                return new ValuesTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, valuesTableSpec);

            case DraritixSQL.StringSplitSpecContext stringSplitSpec:
                return new StringSplitTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, stringSplitSpec);

            case DraritixSQL.NgramTableSpecContext ngramTableSpec:
                return new NgramTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, ngramTableSpec);

            case DraritixSQL.XmlTableSpecContext xmlTableSpec:
                return new XmlTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, xmlTableSpec);

            case DraritixSQL.JsonTableSpecContext jsonTableSpec:
                return new JsonTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, jsonTableSpec);

            case DraritixSQL.NdjsonTableSpecContext ndjsonTableSpec:
                return new NdjsonTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, ndjsonTableSpec);

            case DraritixSQL.CsvTableSpecContext csvTableSpec:
                return new CsvTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, csvTableSpec);

            case DraritixSQL.ExcelTableSpecContext excelTableSpec:
                return new ExcelTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, excelTableSpec);

            case DraritixSQL.HtmlTableSpecContext htmlTableSpec:
                return new HtmlTableTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, htmlTableSpec);

            case DraritixSQL.SynchronizeStatementContext synchronizeStatement:
                return new SynchronizeStatementTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, synchronizeStatement);

            case DraritixSQL.InsertStatementContext insertStatement:
                return new InsertStatementTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, insertStatement);

            case DraritixSQL.UpdateStatementContext updateStatement:
                return new UpdateStatementTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, updateStatement);

            case DraritixSQL.DeleteStatementContext deleteStatement:
                return new DeleteStatementTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, deleteStatement);

            case DraritixSQL.DdlStatementContext ddlStatement:
                return new DdlStatementTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
                    .Prepare(owner, executionOptions, sqlExecutionStep, ddlStatement);

            default:
                throw new DraritixSystemException(owner, executionOptions, "itgensql902", $"No tree can be created from a parse tree of type '{context.GetType().Name}'.");
        }
    }
}

/// <summary>
/// Tree prepared from a parse tree of the rule <typeparamref name="T"/>.
/// </summary>
/// <typeparam name="T">Type of the parse tree context.</typeparam>
internal abstract class ExecutableTreeOfRuleType<T> : QueryTree
    where T : ParserRuleContext
{
    /// <inheritdoc />
    protected ExecutableTreeOfRuleType(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IProviderManager     manager,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState       queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Parse tree the tree was prepared from.
    /// </summary>
    protected T Context { get; set; }

    /// <summary>
    /// Prepares the tree from its parse tree.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="input">Parse tree.</param>
    /// <returns>The prepared tree, in general the tree itself.</returns>
    public virtual ExecutableTreeOfRuleType<T> Prepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        T                input)
    {
        Context = input;

        return OnPrepare(owner, executionOptions, sqlExecutionStep, input);
    }

    /// <summary>
    /// Prepares the tree from its parse tree.
    /// </summary>
    protected abstract ExecutableTreeOfRuleType<T> OnPrepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        T                input);
}

#if NETFRAMEWORK
// .NET Framework has no covariant return types. There QueryTree<T> and StatementTree<T> narrow the return type of
// Prepare and OnPrepare by hiding the base's (new), and the two classes below seal the base's overrides and hand
// them on to the narrowed ones, so a call through any base type still reaches the subclass's OnPrepare.

/// <summary>
/// Hands the base's Prepare and OnPrepare on to the ones of <see cref="QueryTree{T}"/>.
/// </summary>
internal abstract class QueryTreeOfRuleType<T> : ExecutableTreeOfRuleType<T>
    where T : ParserRuleContext
{
    /// <inheritdoc />
    protected QueryTreeOfRuleType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <inheritdoc />
    public sealed override ExecutableTreeOfRuleType<T> Prepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => PrepareQuery(owner, executionOptions, sqlExecutionStep, input);

    /// <inheritdoc />
    protected sealed override ExecutableTreeOfRuleType<T> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => OnPrepareQuery(owner, executionOptions, sqlExecutionStep, input);

    private protected abstract QueryTree<T> PrepareQuery(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input);

    private protected abstract QueryTree<T> OnPrepareQuery(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input);
}

/// <summary>
/// Tree of a query or a data source, prepared from a parse tree of the rule <typeparamref name="T"/>.
/// </summary>
/// <typeparam name="T">Type of the parse tree context.</typeparam>
internal abstract class QueryTree<T> : QueryTreeOfRuleType<T>
    where T : ParserRuleContext
{
    /// <inheritdoc />
    protected QueryTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <inheritdoc />
    public new virtual QueryTree<T> Prepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input)
    {
        Context = input;

        return OnPrepare(owner, executionOptions, sqlExecutionStep, input);
    }

    /// <inheritdoc />
    protected new abstract QueryTree<T> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input);

    private protected sealed override QueryTree<T> PrepareQuery(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => Prepare(owner, executionOptions, sqlExecutionStep, input);

    private protected sealed override QueryTree<T> OnPrepareQuery(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => OnPrepare(owner, executionOptions, sqlExecutionStep, input);
}

/// <summary>
/// Hands the Prepare and OnPrepare of <see cref="QueryTree{T}"/> on to the ones of <see cref="StatementTree{T}"/>.
/// </summary>
internal abstract class StatementTreeOfRuleType<T> : QueryTree<T>
    where T : ParserRuleContext
{
    /// <inheritdoc />
    protected StatementTreeOfRuleType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <inheritdoc />
    public sealed override QueryTree<T> Prepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => PrepareStatement(owner, executionOptions, sqlExecutionStep, input);

    /// <inheritdoc />
    protected sealed override QueryTree<T> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => OnPrepareStatement(owner, executionOptions, sqlExecutionStep, input);

    private protected abstract StatementTree<T> PrepareStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input);

    private protected abstract StatementTree<T> OnPrepareStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input);
}

/// <summary>
/// Tree of a statement, prepared from a parse tree of the rule <typeparamref name="T"/>.
/// </summary>
/// <typeparam name="T">Type of the parse tree context.</typeparam>
internal abstract class StatementTree<T> : StatementTreeOfRuleType<T>
    where T : ParserRuleContext
{
    /// <inheritdoc />
    protected StatementTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <inheritdoc />
    public new virtual StatementTree<T> Prepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input)
    {
        Context = input;

        return OnPrepare(owner, executionOptions, sqlExecutionStep, input);
    }

    /// <inheritdoc />
    protected new abstract StatementTree<T> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input);

    private protected sealed override StatementTree<T> PrepareStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => Prepare(owner, executionOptions, sqlExecutionStep, input);

    private protected sealed override StatementTree<T> OnPrepareStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, T input) => OnPrepare(owner, executionOptions, sqlExecutionStep, input);
}
#else
/// <summary>
/// Tree of a query or a data source, prepared from a parse tree of the rule <typeparamref name="T"/>.
/// </summary>
/// <typeparam name="T">Type of the parse tree context.</typeparam>
internal abstract class QueryTree<T> : ExecutableTreeOfRuleType<T>
    where T : ParserRuleContext
{
    /// <inheritdoc />
    protected QueryTree(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IProviderManager     manager,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState       queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <inheritdoc />
    public override QueryTree<T> Prepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        T                input)
    {
        Context = input;

        return OnPrepare(owner, executionOptions, sqlExecutionStep, input);
    }

    /// <inheritdoc />
    protected abstract override QueryTree<T> OnPrepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        T                input);
}

/// <summary>
/// Tree of a statement, prepared from a parse tree of the rule <typeparamref name="T"/>.
/// </summary>
/// <typeparam name="T">Type of the parse tree context.</typeparam>
internal abstract class StatementTree<T> : QueryTree<T>
    where T : ParserRuleContext
{
    /// <inheritdoc />
    protected StatementTree(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IProviderManager     manager,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState       queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <inheritdoc />
    public override StatementTree<T> Prepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        T                input)
    {
        Context = input;

        return OnPrepare(owner, executionOptions, sqlExecutionStep, input);
    }

    /// <inheritdoc />
    protected abstract override StatementTree<T> OnPrepare(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        T                input);
}
#endif
