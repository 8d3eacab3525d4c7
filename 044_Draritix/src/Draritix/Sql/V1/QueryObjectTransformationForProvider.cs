using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Reduces the filters of a query object to those a provider can apply on the columns of its
/// table, before the query object is handed to the provider.
/// </summary>
internal static class QueryObjectTransformationForProvider
{
    /// <summary>
    /// Leaves out the filters on columns which the table does not have. Of conditions joined by
    /// and, such a filter is left out on its own; conditions joined by or are left out as a whole,
    /// so the provider is never asked for fewer rows than the filters select. The rows are
    /// filtered again above the table, so leaving out a filter only makes the provider return more
    /// rows. The filter count of the result tells the caller how many filters remain.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="queryObject">Query object; null for none.</param>
    /// <param name="columnNames">Names of the columns of the table, with the column name comparer.</param>
    /// <returns>The query object with the filters the table can apply; null when it was null.</returns>
    internal static QueryObject Transform(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, HashSet<string> columnNames)
    {
        if (queryObject?.FilterGroups == null)
        {
            return queryObject;
        }

        var groups = queryObject.FilterGroups.ToList();

        // The top level groups are joined by the operators of the groups after the first.
        var allAnd = groups.Skip(1).All(group => group.LogicalOperator == LogicalOperator.And);

        var kept = new FilterGroups(groups.Count);
        var changed = false;

        foreach (var group in groups)
        {
            var stripped = StripGroup(owner, executionOptions, group, columnNames);

            if (!ReferenceEquals(stripped, group))
            {
                changed = true;
            }

            if (stripped == null)
            {
                if (allAnd)
                {
                    continue;
                }

                // One of the alternatives can not be applied, so none is.
                kept.Clear();

                break;
            }

            kept.Add(stripped);
        }

        if (changed)
        {
            queryObject.FilterGroups = kept;
        }

        return queryObject;
    }

    /// <summary>
    /// The group with the filters on known columns; the group itself when all are; null when the
    /// group can only be left out as a whole.
    /// </summary>
    private static FilterGroup StripGroup(GlobalState owner, ExecutionOptions executionOptions, FilterGroup group, HashSet<string> columnNames)
    {
        var allAnd = group.AllFiltersAnd;

        // The copy keeps the operator and the filters on entity fields, without the simple filters
        // and nested groups.
        var result = group.Clone();
        var changed = false;
        var any = false;

        foreach (SimpleFilter filter in group.SimpleFilters)
        {
            if (!IsOnKnownColumns(filter, columnNames))
            {
                if (!allAnd)
                {
                    return null;
                }

                changed = true;

                continue;
            }

            result.Add(owner, executionOptions, filter);
            any = true;
        }

        foreach (FilterGroup child in group.FilterGroups)
        {
            var stripped = StripGroup(owner, executionOptions, child, columnNames);

            if (!ReferenceEquals(stripped, child))
            {
                changed = true;
            }

            if (stripped == null)
            {
                if (!allAnd)
                {
                    return null;
                }

                continue;
            }

            result.AddFilterGroup(stripped);
            any = true;
        }

        if (!changed)
        {
            return group;
        }

        return any ? result : null;
    }

    /// <summary>
    /// Whether every column the filter reads is a column of the table.
    /// </summary>
    private static bool IsOnKnownColumns(SimpleFilter filter, HashSet<string> columnNames)
    {
        return IsKnown(filter.Field, columnNames)
               && IsKnown(filter.Value as DatabaseColumn, columnNames)
               && IsKnown(filter.Value2 as DatabaseColumn, columnNames);
    }

    private static bool IsKnown(DatabaseColumn column, HashSet<string> columnNames)
        => column == null || columnNames.Contains(column.Name);
}
