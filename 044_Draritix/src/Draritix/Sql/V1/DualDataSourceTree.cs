namespace Draritix.Sql.V1;

using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Table or function data source specification with rotator of the parser tree used for a single data source that returns no rows nor columns.
/// </summary>
internal class DualDataSourceTree :
    QueryTree<DraritixSQL.TableOrFunctionSpecWithRotatorContext>
,   IDataSourceTree
{
    /// <summary>
    /// Full name of the table.
    /// </summary>
    private string? FullTableName { get; set; }

    /// <summary>
    /// The full table name is never set in this class, so this can answer null despite the declared
    /// non-null type.
    /// </summary>
    string IDataSourceTree.DataSourceName => FullTableName!;

    string? IDataSourceTree.Alias
    {
        get => Alias;
        set => Alias = value;
    }

    /// <summary>
    /// Alias for the table.
    /// </summary>
    private string? Alias { get; set; }

    /// <summary>
    /// Hints for the execution of this data source.
    /// </summary>
    private ExecutionHints ExecutionHints { get; set; }

    /// <summary>
    /// The hints are only stored and handed back; this class itself does not act on them.
    /// </summary>
    ExecutionHints IDataSourceTree.ExecutionHints
    {
        get=> this.ExecutionHints;
        set => this.ExecutionHints = value;
    }

    public bool IsTableFunction => false;

    /// <summary>
    /// No result caching.
    /// </summary>
    public bool ResultCache => false;

    /// <summary>
    /// Fetching costs nothing, since the only row is the empty array.
    /// </summary>
    public bool IsLowCostFetch => true;

    /// <summary>
    /// Prepares or resolves the specification of a table or function data source.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="manager">Object to retrieve the various providers from, used at the execution of the statement.</param>
    /// <param name="executionEnvironment">Environment for the execution work.</param>
    /// <param name="queryPlanState">State per query.</param>
    public DualDataSourceTree(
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
        ,   executionEnvironment
        ,   queryPlanState
        )
    {
    }

    /// <summary>
    /// Executes the provision of a result set.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="sparseArrayPool">Pool of sparse arrays.</param>
    /// <param name="parameters">Global parameters available for substitution. All values in here have <see cref="ParameterObject.AllReferences"/> equal to <code>true</code> so those are used for all parts.</param>
    /// <param name="additionalFilters">Objects of class <see cref="QueryObject"/> to be added by an enclosing query in order to push either filters or path fetches.</param>
    /// <param name="expressionParser">Parser for expressions to be used during execution, e.g. to implement macro's.</param>
    /// <param name="queryStatePerExecution">State per query execution.</param>
    protected override FirehoseResultSet OnExecute(
        GlobalState          owner
    ,   ExecutionOptions     executionOptions
    ,   SqlExecutionStep     sqlExecutionStep
    ,   SparseArrayPool  sparseArrayPool
    ,   ParameterList    parameters
    ,   QueryObject?     additionalFilters
    ,   ExpressionParser expressionParser
    ,   IQueryStatePerExecution? queryStatePerExecution
    )
    {
        // The result set has no columns and is built over this tree itself instead of a fetch
        // delegate.
        var result
            = new FirehoseResultSet(
                owner
            ,   executionOptions
            ,   Manager
                    ,   alias: Alias
            ,   new SqlColumnDefinitionCollection()
            ,   this
            ,   true, null);

        return result;
    }

    /// <summary>
    /// Prepares the specification of a table or function data source.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="input">Data about the structure.</param>
    protected override QueryTree<DraritixSQL.TableOrFunctionSpecWithRotatorContext> OnPrepare(
        GlobalState                                       owner
    ,   ExecutionOptions          executionOptions
    ,   SqlExecutionStep          sqlExecutionStep
    ,   DraritixSQL.TableOrFunctionSpecWithRotatorContext input)
    {
        // There is nothing to resolve: the source has no table, no columns and no parameters.
        return this;
    }

    /// <summary>
    /// Visits the children of the specified node.
    /// </summary>
    /// <param name="context">The type of node to visit.</param>
    /// <returns>Prepared query tree.</returns>
    public override QueryTree VisitSelectPart(DraritixSQL.SelectPartContext context)
    {
        // Returning this tree stops the visit, so no child of the select part is prepared for this
        // source.
        return this;
    }

    /// <summary>
    /// Visits the children of the specified node.
    /// </summary>
    /// <param name="context">The type of node to visit.</param>
    /// <returns>Prepared query tree.</returns>
    public override QueryTree VisitJoinConditions(DraritixSQL.JoinConditionsContext context)
    {
        return this;
    }


    /// <summary>
    /// Returns the executed data.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sparseArrayPool">Pool of sparse arrays.</param>
    internal IEnumerable<ISparseArray> GetData(
        GlobalState      owner
    ,   ExecutionOptions executionOptions
    ,   SparseArrayPool sparseArrayPool
    )
    {
        // Exactly one row is yielded, with no values, so a select over this source answers one row
        // for each of its expressions.
        yield
            return
                SparseArray.Empty;
    }

    /// <summary>
    /// Aggregates over the columns accessed with no grouping over the object, if the object supports an aggregated request directly at the data store.
    /// </summary>
    public object?[]? GetAggregates(
        GlobalState          owner
    ,   ExecutionOptions     executionOptions
    ,   SqlExecutionStep     sqlExecutionStep
    ,   QueryObject      queryObject
    ,   AggregateRequest[] aggregateRequests)
    {
        // Null means the aggregate is not computed at the source, so the engine aggregates over
        // the single empty row itself.
        return null;
    }

    /// <summary>
    /// Aggregates over the columns accessed with a grouping by selected columns, if the object supports an aggregated request directly at the data store.
    /// </summary>
    public IReadOnlyList<object?[]>? GetGroupedAggregates(
        GlobalState          owner
    ,   ExecutionOptions     executionOptions
    ,   SqlExecutionStep     sqlExecutionStep
    ,   QueryObject      queryObject
    ,   DatabaseColumn[]? groupingColumns
    ,   AggregateRequest[] aggregateRequests)
    {
        // As with the ungrouped aggregates, null leaves the grouping and aggregating to the
        // engine.
        return null;
    }
}
