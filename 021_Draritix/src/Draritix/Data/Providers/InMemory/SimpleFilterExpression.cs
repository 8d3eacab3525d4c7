using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.InMemory;

/// <summary>
/// The where clause of a query on an in-memory table, in a form the table can evaluate row by row:
/// filters on the columns of the table with constants, without sub-queries. The filters that every
/// matching row satisfies (those joined with AND only) are exposed for a lookup through an index.
/// </summary>
public sealed class SimpleFilterExpression
{
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly IProviderManager manager;
    private readonly ObjectDefinition objectDefinition;
    private readonly DatabaseColumnDefinitionCollection fields;
    private readonly QueryObject queryObject;
    private readonly List<(int columnIndex, SimpleFilter filter)> requiredFilters;

    private SimpleFilterExpression(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, ObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection fields, QueryObject queryObject, List<(int columnIndex, SimpleFilter filter)> requiredFilters)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.manager = manager;
        this.objectDefinition = objectDefinition;
        this.fields = fields;
        this.queryObject = queryObject;
        this.requiredFilters = requiredFilters;
    }

    /// <summary>
    /// Whether the expression has no filters, so every row matches.
    /// </summary>
    public bool AllRows => queryObject?.HasAnyFilter != true;

    /// <summary>
    /// Same as <see cref="AllRows"/>.
    /// </summary>
    public bool IsEmpty => AllRows;

    /// <summary>
    /// Number of filters that every matching row satisfies.
    /// </summary>
    public int Count => requiredFilters.Count;

    /// <summary>
    /// A filter that every matching row satisfies, with the position of its column in the table.
    /// </summary>
    public SimpleFilter GetFilter(int index, out int columnIndex)
    {
        (columnIndex, SimpleFilter filter) = requiredFilters[index];

        return filter;
    }

    /// <summary>
    /// Whether the row satisfies the whole where clause.
    /// </summary>
    public bool Evaluate(ISparseArray row)
    {
        return AllRows
            || SqlUtility.ClientSideFilterData(owner, executionOptions, manager, null, new[] { row }, objectDefinition, fields, fields, queryObject, true).Count > 0;
    }

    /// <summary>
    /// The expression of the filters of the query; null, with the reason in <paramref name="remarks"/>,
    /// when the table cannot evaluate them itself.
    /// </summary>
    public static SimpleFilterExpression TryCreate(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, ObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection fields, QueryObject queryObject, out string remarks)
    {
        var requiredFilters = new List<(int columnIndex, SimpleFilter filter)>();

        if (queryObject?.HasAnyFilter == true)
        {
            foreach (var filter in AllSimpleFilters(queryObject.FilterGroups))
            {
                if (filter.SubQueryObject != null)
                {
                    remarks = "the filters contain a sub-query";
                    return null;
                }

                if (filter.Field == null || filter.Value is DatabaseColumn || filter.Value2 is DatabaseColumn)
                {
                    remarks = $"the filter '{filter}' does not compare a column with a constant";
                    return null;
                }

                if (fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, filter.Field.Name, true) == null)
                {
                    remarks = $"the table has no column '{filter.Field.Name}'";
                    return null;
                }
            }

            // Only filters joined with AND all the way up are satisfied by every matching row. The
            // operator of the first item of a list is not looked at.
            if (queryObject.FilterGroups.Skip(1).All(g => g.LogicalOperator == LogicalOperator.And))
            {
                foreach (var filterGroup in queryObject.FilterGroups)
                {
                    AddRequiredFilters(owner, executionOptions, filterGroup, fields, requiredFilters);
                }
            }
        }

        remarks = null;

        return new SimpleFilterExpression(owner, executionOptions, manager, objectDefinition, fields, queryObject, requiredFilters);
    }

    private static IEnumerable<SimpleFilter> AllSimpleFilters(IEnumerable<FilterGroup> filterGroups)
    {
        foreach (var filterGroup in filterGroups ?? Enumerable.Empty<FilterGroup>())
        {
            foreach (var filter in filterGroup.SimpleFilters ?? Enumerable.Empty<SimpleFilter>())
            {
                yield return filter;
            }

            foreach (var filter in AllSimpleFilters(filterGroup.FilterGroups))
            {
                yield return filter;
            }
        }
    }

    private static void AddRequiredFilters(GlobalState owner, ExecutionOptions executionOptions, FilterGroup filterGroup, DatabaseColumnDefinitionCollection fields, List<(int columnIndex, SimpleFilter filter)> requiredFilters)
    {
        var simpleFilters = filterGroup.SimpleFilters ?? Enumerable.Empty<SimpleFilter>();
        var filterGroups = filterGroup.FilterGroups ?? Enumerable.Empty<FilterGroup>();

        // A group with an OR among its items requires none of them on its own.
        if (simpleFilters.Concat<object>(filterGroups).Skip(1).Any(item => (item is SimpleFilter sf ? sf.LogicalOperator : ((FilterGroup)item).LogicalOperator) == LogicalOperator.Or))
        {
            return;
        }

        foreach (var filter in simpleFilters)
        {
            requiredFilters.Add((fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, filter.Field.Name, true).Position, filter));
        }

        foreach (var subFilterGroup in filterGroups)
        {
            AddRequiredFilters(owner, executionOptions, subFilterGroup, fields, requiredFilters);
        }
    }
}
