using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Narrows the items a service provider enumerates by the conditions of a query, before their rows are made.
/// </summary>
public static class QueryObjectWhereExtensions
{
    /// <summary>
    /// The items whose value for a column can satisfy the conditions of the query on that column.
    /// </summary>
    /// <remarks>
    /// Only a query whose conditions are all joined by AND narrows the items; then each condition on the column
    /// must hold. A condition that can not be decided here (another operator, a sub query, values of different
    /// types) keeps the item, so the items given are always a superset of those the query selects; the conditions
    /// are applied to the rows in full later on.
    /// </remarks>
    /// <typeparam name="T">Type of the items.</typeparam>
    /// <param name="source">Items.</param>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="queryObject">Query; null for none.</param>
    /// <param name="column">Column the value of an item belongs to; null when the query does not use it.</param>
    /// <param name="selector">Value of an item for the column.</param>
    public static IEnumerable<T> TryWhere<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, DatabaseColumn column, Func<T, object> selector)
    {
        if (source == null || queryObject == null || column == null || selector == null || !queryObject.HasAnyFilter)
        {
            return source;
        }

        // With OR anywhere, a condition on the column alone decides nothing.
        if (!FilterGroup.AreJoinedByAnd(queryObject.FilterGroups))
        {
            return source;
        }

        var filters = queryObject
            .GetAllFilters()
            .Where(f => f.Field != null
                        && f.SubQueryObject == null
                        && f.EquationOperation == EquationOperation.None
                        && SqlUtility.ColumnNameComparer.Equals(f.Field.Name, column.Name))
            .ToArray();

        if (filters.Length == 0)
        {
            return source;
        }

        return source.Where(item => filters.All(filter => CanHold(filter, selector(item))));
    }

    /// <summary>
    /// False only when the condition surely fails for the value.
    /// </summary>
    private static bool CanHold(SimpleFilter filter, object value)
    {
        object right = filter.Value;

        switch (filter.CompareOperator)
        {
            case CompareOperator.IsNull:
                return right is false ? value != null : value == null;

            case CompareOperator.Equals:
                return value != null && right != null && (!AreComparable(value, right) || SqlUtility.ValueComparer.Compare(value, right) == 0);

            case CompareOperator.NotEqual:
                return value != null && right != null && (!AreComparable(value, right) || SqlUtility.ValueComparer.Compare(value, right) != 0);

            case CompareOperator.In:
            {
                if (value == null)
                {
                    return false;
                }

                IEnumerable<object> values = right is IEnumerable enumerable and not string and not byte[] ? enumerable.Cast<object>() : new[] { right };

                return values.Any(v => v != null && (!AreComparable(value, v) || SqlUtility.ValueComparer.Compare(value, v) == 0));
            }

            default:
                // Ranges, patterns and the like are left to the evaluation of the rows.
                return true;
        }
    }

    /// <summary>
    /// Whether two values are compared here: only values of the same type, so no conversion can differ from
    /// that of the evaluation of the rows.
    /// </summary>
    private static bool AreComparable(object left, object right)
    {
        return left.GetType() == right.GetType();
    }
}
