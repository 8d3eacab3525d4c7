using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Decides whether the row cap of a statement may be handed to the provider of a table.
/// </summary>
internal static class SelectLimitRowsDecision
{
    /// <summary>
    /// The row cap to hand to the provider: the cap of the statement when the provider applies
    /// every filter of the statement, else none. A provider which applies fewer filters returns
    /// rows which are filtered out later on, so the first rows it returns may be too few.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="maximumNumberOfRows">Row cap of the statement; null for none.</param>
    /// <param name="originalFilterCount">Number of filters of the statement on the table.</param>
    /// <param name="queryObject">Query object handed to the provider.</param>
    /// <param name="objectDefinition">Table read.</param>
    /// <param name="alias">Alias of the table in the statement.</param>
    /// <returns>The row cap for the provider; null for none.</returns>
    internal static long? NewMaximumNumberOfRows(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        long?            maximumNumberOfRows,
        int              originalFilterCount,
        QueryObject      queryObject,
        ObjectDefinition objectDefinition,
        string           alias)
    {
        if (maximumNumberOfRows == null)
        {
            return null;
        }

        var forwardedFilterCount = queryObject?.FilterCount ?? 0;

        if (forwardedFilterCount != originalFilterCount)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Row cap of {maximumNumberOfRows.Value:N0} rows is not pushed to '{objectDefinition?.TableName ?? alias}': {originalFilterCount - forwardedFilterCount:N0} of {originalFilterCount:N0} filter(s) are not applied by the provider.",
                "itgendid921",
                LoggingLevel.Debug);

            return null;
        }

        return maximumNumberOfRows;
    }
}
