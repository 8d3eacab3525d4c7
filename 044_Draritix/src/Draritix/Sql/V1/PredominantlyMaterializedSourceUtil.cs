using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Questions on the data source of a join whose rows are loaded before they are joined.
/// </summary>
internal static class PredominantlyMaterializedSourceUtil
{
    /// <summary>
    /// Whether the data source is a table or table function read through a rotator over several
    /// data containers, such as <c>t@(a, b)</c>, so that its rows are gathered from several
    /// containers before the join.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="dataSource">Parse tree of the data source.</param>
    internal static bool IsMaterializedSourceRotated(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.DataSourceContext dataSource)
        => dataSource?.tableOrFunctionSpecWithRotator()?.distributedAliasOrRotatorDirective()?.rotatorDirective() != null;
}
