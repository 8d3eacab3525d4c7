using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Execution state of the result set of a subquery plan, taken after its build and applied on each
/// re-open of the plan, so that a re-opened plan starts as the built one did.
/// </summary>
/// <remarks>
/// A read evaluates the conditions it was offered that depend on the enclosing row, and replaces
/// them in place by their value on its first enumeration. The snapshot keeps those conditions as
/// built and puts them back on re-open, so that they are evaluated again for the row of the new
/// evaluation.
/// </remarks>
internal sealed class PlanExecutionSnapshot
{
    private readonly (SimpleFilter Filter, object Value, object Value2)[] filterSettings;

    private PlanExecutionSnapshot((SimpleFilter Filter, object Value, object Value2)[] filterSettings)
    {
        this.filterSettings = filterSettings;
    }

    /// <summary>
    /// Snapshot of the result set, or null when its state can not be restored on re-open: a result
    /// set that keeps the rows of its first enumeration and replays them, whatever the enclosing
    /// row, can not be re-opened; the caller then builds the plan per evaluation.
    /// </summary>
    internal static PlanExecutionSnapshot NewIfAdoptable(GlobalState owner, ExecutionOptions executionOptions, FirehoseResultSet firehoseResultSet)
    {
        var settings = new List<(SimpleFilter Filter, object Value, object Value2)>();
        var filters  = new HashSet<SimpleFilter>(ReferenceEqualityComparer.Instance);
        var visited  = new HashSet<FirehoseResultSet>(ReferenceEqualityComparer.Instance);
        var pending  = new Stack<FirehoseResultSet>();

        pending.Push(firehoseResultSet);

        while (pending.Count > 0)
        {
            var resultSet = pending.Pop();

            if (resultSet == null || !visited.Add(resultSet))
            {
                continue;
            }

            if (resultSet is MaterializeResultSetIterator)
            {
                return null;
            }

            foreach (var filter in resultSet.MinimumFilterQueryObject?.GetAllFilters() ?? [])
            {
                if ((filter.Value is ProjectionMeta || filter.Value2 is ProjectionMeta) && filters.Add(filter))
                {
                    settings.Add((filter, filter.Value, filter.Value2));
                }
            }

            pending.Push(resultSet.UnpackProxyTarget());

            foreach (var source in resultSet.EnumeratePlanSources(owner, executionOptions))
            {
                pending.Push(source);
            }
        }

        return new PlanExecutionSnapshot(settings.ToArray());
    }

    /// <summary>
    /// Restores the state taken: the conditions that depend on the enclosing row.
    /// </summary>
    internal void Apply()
    {
        foreach (var (filter, value, value2) in filterSettings)
        {
            filter.Value  = value;
            filter.Value2 = value2;
        }
    }
}
