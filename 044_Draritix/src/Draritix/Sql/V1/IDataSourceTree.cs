using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;



namespace Draritix.Sql.V1
{
  /// <summary>
  /// Interface for data source tree instances.
  /// </summary>
  internal interface IDataSourceTree
  {
    /// <summary>
    /// Tables are aliased to be used in joins.
    /// </summary>
    string Alias { get; set; }

    /// <summary>
    /// Datasource without alias name.
    /// </summary>
    string DataSourceName { get; }

    /// <summary>
    /// Indicator if the datasource is a table function.
    /// </summary>
    bool IsTableFunction { get; }

    /// <summary>
    /// Indicator if the datasource is cached.
    /// </summary>
    bool ResultCache { get; }

    /// <summary>
    /// Hints provided for query optimization.
    /// </summary>
    ExecutionHints ExecutionHints { get; set; }

    /// <summary>
    /// Indicator if data is cheap to fetch (in memory).
    /// </summary>
    bool IsLowCostFetch { get; }

    /// <summary>
    /// Execute the data source and return its rows as a firehose result set. The caller passes in
    /// additional filters, parameter values, an expression parser and per-execution query state. As
    /// with the aggregate methods, counters are added to the given SQL execution step.
    /// </summary>
    FirehoseResultSet Execute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution);

    /// <summary>
    /// Get an array of aggregated values in the order constructed. Only supported by tables at the moment.
    /// </summary>
    /// <param name="owner">Executor</param>
    /// <param name="executionOptions">Execution options to apply.</param>
    /// <param name="sqlExecutionStep">SQL execution tree where to add counters.</param>
    /// <param name="queryObject">Filters</param>
    /// <param name="aggregateRequests">Aggregates</param>
    /// <returns>Aggregated values.</returns>
    object [] GetAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, AggregateRequest [] aggregateRequests);

    /// <summary>
    /// Get an ordered set of aggregate rows having grouped values in the order as requested and aggregates in the order constructed. Only supported by tables at the moment.
    /// </summary>
    /// <param name="owner">Executor</param>
    /// <param name="executionOptions">Execution options to apply.</param>
    /// <param name="sqlExecutionStep">SQL execution tree where to add counters.</param>
    /// <param name="queryObject">Filters</param>
    /// <param name="groupingColumns">Columns by which to group.</param>
    /// <param name="aggregateRequests">Aggregates</param>
    /// <returns>Aggregated values.</returns>
    IReadOnlyList<object []> GetGroupedAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, DatabaseColumn [] groupingColumns, AggregateRequest [] aggregateRequests);
    }
}
