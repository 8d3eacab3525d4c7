using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Expresses the filters of a query object in the columns of another result set, so that a layer
/// can offer its filter to the result set below it.
/// </summary>
internal static class QueryObjectTranslation
{
    /// <summary>
    /// The filters of <paramref name="queryObject"/> on the columns that
    /// <paramref name="columnsByName"/> maps to a column, keyed by the name of the column filtered on;
    /// a null entry is a column that can not be offered. Of conditions joined by and, those that
    /// can not be expressed are left out, as the layer above still applies them; conditions joined
    /// by or are offered only as a whole. Null when nothing can be expressed.
    /// </summary>
    internal static QueryObject TranslateToSourceColumns(
        GlobalState                          owner,
        ExecutionOptions                     executionOptions,
        QueryObject                          queryObject,
        IReadOnlyDictionary<string, DatabaseColumn> columnsByName)
    {
        if (queryObject?.FilterGroups == null)
        {
            return null;
        }

        var groups = queryObject.FilterGroups.ToList();

        // The top level groups are joined by the operators of the groups after the first.
        var allAnd = groups.Skip(1).All(group => group.LogicalOperator == LogicalOperator.And);

        QueryObject result = null;

        foreach (var group in groups)
        {
            var translated = TranslateGroup(owner, executionOptions, group, columnsByName);

            if (translated == null)
            {
                if (allAnd)
                {
                    continue;
                }

                return null;
            }

            result ??= new QueryObject();
            result.AddFilterGroup(translated, group.LogicalOperator);
        }

        return result;
    }

    private static FilterGroup TranslateGroup(
        GlobalState                          owner,
        ExecutionOptions                     executionOptions,
        FilterGroup                          group,
        IReadOnlyDictionary<string, DatabaseColumn> columnsByName)
    {
        var allAnd = group.AllFiltersAnd;
        var result = new FilterGroup(owner, executionOptions, group.LogicalOperator);
        var any = false;

        foreach (FilterGroup child in group.FilterGroups)
        {
            var translated = TranslateGroup(owner, executionOptions, child, columnsByName);

            if (translated == null)
            {
                if (allAnd)
                {
                    continue;
                }

                return null;
            }

            result.AddFilterGroup(translated, child.LogicalOperator);
            any = true;
        }

        foreach (SimpleFilter filter in group.SimpleFilters)
        {
            var translated = TranslateFilter(owner, executionOptions, filter, columnsByName);

            if (translated == null)
            {
                if (allAnd)
                {
                    continue;
                }

                return null;
            }

            result.Add(owner, executionOptions, translated);
            any = true;
        }

        return any ? result : null;
    }

    private static SimpleFilter TranslateFilter(
        GlobalState                          owner,
        ExecutionOptions                     executionOptions,
        SimpleFilter                         filter,
        IReadOnlyDictionary<string, DatabaseColumn> columnsByName)
    {
        if (filter.Field == null
            || filter.SubQueryObject != null
            || !TryMap(filter.Field, columnsByName, out var field))
        {
            return null;
        }

        var result = filter.Clone(owner, executionOptions);

        result.Field = field;

        // A comparison with another column is offered only when that column can be expressed too.
        if (filter.Value is DatabaseColumn valueColumn)
        {
            if (!TryMap(valueColumn, columnsByName, out var mappedValue))
            {
                return null;
            }

            result.Value = mappedValue;
        }

        if (filter.Value2 is DatabaseColumn value2Column)
        {
            if (!TryMap(value2Column, columnsByName, out var mappedValue2))
            {
                return null;
            }

            result.Value2 = mappedValue2;
        }

        return result;
    }

    private static bool TryMap(DatabaseColumn column, IReadOnlyDictionary<string, DatabaseColumn> columnsByName, out DatabaseColumn mapped)
    {
        mapped = null;

        return columnsByName.TryGetValue(column.Name, out mapped) && mapped != null;
    }
}
