using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Tree of a table named with at most a data container alias, such as a side of a synchronize.
/// Such a table specification is also a table specification with rotator, so the tree reads the
/// table through the tree of that specification.
/// </summary>
internal sealed class DataSourceTree : QueryTree<DraritixSQL.TableSpecContext>, IDataSourceTree
{
    private DataSourceWithRotatorTree table;

    public DataSourceTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Definition of the table; null until the execution.
    /// </summary>
    internal ObjectDefinition ObjectDefinition => table?.ObjectDefinition;

    /// <summary>
    /// Alias of the data container named with the table; null without one.
    /// </summary>
    internal string DataContainerAlias { get; private set; }

    /// <inheritdoc />
    protected override QueryTree<DraritixSQL.TableSpecContext> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.TableSpecContext input)
    {
        if (input == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendid901", "No table specification.");
        }

        DataContainerAlias = TransformToExpression.ParseDataContainerAlias(owner, executionOptions, sqlExecutionStep, input.distributedAliasDirective()?.dataContainerAlias());

        var text = input.GetOriginalText();

        var parser = SqlEngine.CreateParser(owner, executionOptions, text, out _);

        var tableSpecWithRotator = parser.tableSpecWithRotator();

        // The tree of the table visits the statement around its specification, as it does for a
        // specification parsed in place.
        tableSpecWithRotator.parent = input.parent;

        table = (DataSourceWithRotatorTree)new DataSourceWithRotatorTree(owner, executionOptions, sqlExecutionStep, Manager, ExecutionEnvironment, QueryPlanState)
                                             .Prepare(owner, executionOptions, sqlExecutionStep, tableSpecWithRotator);

        return this;
    }

    /// <inheritdoc />
    protected override FirehoseResultSet OnExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
        => table.Execute(owner, executionOptions, sqlExecutionStep, parameters, additionalFilters, expressionParser, queryStatePerExecution);

    /// <summary>
    /// Rows of the table which match the filters.
    /// </summary>
    internal IAsyncEnumerable<ISparseArray> GetDataEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, QueryObject queryObject, ParameterList parameters, long? maximumNumberOfRows = null, ChildExistsFilters childExistsFilters = null, System.DateTime? statementMomentUtc = null)
        => table.GetDataEnumerator(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryObject, parameters, maximumNumberOfRows, statementMomentUtc, childExistsFilters);

    private IDataSourceTree Table => table;

    string IDataSourceTree.Alias
    {
        get => Table.Alias;
        set => Table.Alias = value;
    }

    string IDataSourceTree.DataSourceName => Table.DataSourceName;

    bool IDataSourceTree.IsTableFunction => false;

    bool IDataSourceTree.ResultCache => false;

    ExecutionHints IDataSourceTree.ExecutionHints
    {
        get => Table.ExecutionHints;
        set => Table.ExecutionHints = value;
    }

    bool IDataSourceTree.IsLowCostFetch => Table.IsLowCostFetch;

    object[] IDataSourceTree.GetAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, AggregateRequest[] aggregateRequests)
        => Table.GetAggregates(owner, executionOptions, sqlExecutionStep, queryObject, aggregateRequests);

    IReadOnlyList<object[]> IDataSourceTree.GetGroupedAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
        => Table.GetGroupedAggregates(owner, executionOptions, sqlExecutionStep, queryObject, groupingColumns, aggregateRequests);
}
