using Draritix.Data;
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Draritix;

namespace Draritix.Sql.V1;
    internal partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>Whether no row can satisfy both <paramref name="a"/> and <paramref name="b"/>, judged without a database.</summary>
        /// <remarks>The proof is conservative: a value that cannot be evaluated here makes it fail.</remarks>
        private static bool AreContradictoryFiltersOrdered(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter a, SimpleFilter b)
        {
            // An always-true first filter counts as contradicting any comparison or an
            // always-false second filter. The caller is expected to pass the pair in this order.
            if (a.CompareOperator == CompareOperator.Always && a.Value is bool firstAlwaysHolds && firstAlwaysHolds)
            {
                return IsComparison(b.CompareOperator) || (b.CompareOperator == CompareOperator.Always && b.Value is bool secondDoesNotHold && !secondDoesNotHold);
            }

            // Two comparisons with the same other column contradict each other when
            // their operators are complementary.
            if (a.Value is DatabaseColumn firstColumn && b.Value is DatabaseColumn secondColumn)
            {
                return ReferenceEquals(firstColumn, secondColumn) && AreComplementaryComparisons(a.CompareOperator, b.CompareOperator);
            }

            // Once one of the two compares two columns, they stop being plain comparisons
            // with values this evaluator could read.
            if (a.Value is DatabaseColumn || b.Value is DatabaseColumn || b.Value2 is DatabaseColumn)
            {
                return false;
            }

            // <c>a = value</c> fixes the field, so the other predicate decides on evaluating
            // it for that value.
            if (a.CompareOperator == CompareOperator.Equals && IsOrderableConstant(a.Value))
            {
                // Only a definite false counts. A null result, meaning it could not be decided,
                // keeps the proof from succeeding.
                return Satisfies(owner, executionOptions, a.Value, b) == false;
            }

            // A list contradicts the other predicate when none of its members satisfies it.
            if (a.CompareOperator == CompareOperator.In)
            {
                List<object>? inList = GetOrderableListMembers(a);

                // An empty or unreadable list falls through to the later checks instead of proving
                // anything.
                if (inList is { Count: > 0 })
                {
                    // An empty list never reaches this point, because All over no members would be
                    // true and claim a contradiction.
                    return inList.All(inMember => Satisfies(owner, executionOptions, inMember, b) == false);
                }
            }

            // Two comparisons cross when a lower bound lies above an upper bound. Where both
            // ends are inclusive, a shared boundary still leaves a value in between.
            foreach ((CompareOperator lowerOperator, object? lowerValue) in GetLowerBounds(a))
            {
                foreach ((CompareOperator upperOperator, object? upperValue) in GetUpperBounds(b))
                {
                    // Values that cannot be ordered against each other prove nothing, so the pair
                    // is skipped rather than deciding the result.
                    if (!AreOrderablePair(lowerValue, upperValue))
                    {
                        continue;
                    }

                    int gap = SqlUtility.ValueComparer.Compare(lowerValue, upperValue);

                    // Only a pair of inclusive ends may meet: >= 5 and <= 5 still allows 5. Any
                    // exclusive end makes equal bounds disjoint, so gap 0 already counts as a
                    // contradiction.
                    if (lowerOperator == CompareOperator.MoreThanOrEqual && upperOperator == CompareOperator.LessThanOrEqual
                            ? gap > 0
                            : gap >= 0)
                    {
                        return true;
                    }

                    // The bounds did not cross as values, but an integral column may still have no
                    // whole number between them.
                    if (HoldsNoInteger(a, b, lowerOperator, lowerValue, upperOperator, upperValue))
                    {
                        ExpressionSimplificationControl.CountApplication("range");
                        return true;
                    }
                }
            }

            // Two patterns with literal prefixes contradict each other when the longer prefix
            // does not start with the shorter one.
            if (a.CompareOperator == CompareOperator.Like && b.CompareOperator == CompareOperator.Like)
            {
                string? prefixA = GetLikePrefix(a.Value);

                if (prefixA is not null)
                {
                    string? prefixB = GetLikePrefix(b.Value);

                    if (prefixB is not null)
                    {
                        string longerPrefix = prefixA.Length >= prefixB.Length ? prefixA : prefixB;
                        string shorterPrefix = prefixA.Length >= prefixB.Length ? prefixB : prefixA;

                        // Example: prefixes "ab" and "ac". "ac" does not match "ab%", so no value
                        // can start with both and the pair contradicts. The comparison is
                        // case-sensitive.
                        return !SqlUtility.MatchesValueLike(owner, executionOptions, longerPrefix, shorterPrefix + "%", SqlUtility.ValueComparer.CaseSensitive);
                    }
                }
            }

            // A pattern and its own exclusion select no row.
            if (a.CompareOperator == CompareOperator.Like && b.CompareOperator == CompareOperator.NotLike
                    && a.Value is string pattern && b.Value is string excludedPattern && string.Equals(pattern, excludedPattern, StringComparison.Ordinal))
            {
                return true;
            }

            // A list whose members are all excluded by the other list selects no row.
            if (a.CompareOperator == CompareOperator.In && b.CompareOperator == CompareOperator.NotIn)
            {
                List<object>? members = GetOrderableListMembers(a);
                // The second list is read only when the first one was usable.
                List<object>? excluded = members == null ? null : GetOrderableListMembers(b);

                if (members != null && excluded != null)
                {
                    // Every member of the IN list must equal some excluded value. A single member
                    // that survives leaves a possible row.
                    return members.All(member => excluded.Any(exclusion => AreOrderablePair(member, exclusion) && SqlUtility.ValueComparer.Equals(member, exclusion)));
                }
            }

            return false;
        }

        private static bool AreComplementaryComparisons(CompareOperator a, CompareOperator b)
        {
            // Only pairs whose sets of outcomes cannot overlap count. LessOrEquals against
            // GreaterOrEquals is left out, because equal values satisfy both.
            return a switch
            {
                CompareOperator.Equals => b is CompareOperator.NotEqual or CompareOperator.MoreThan or CompareOperator.LessThan,
                CompareOperator.NotEqual => b is CompareOperator.Equals,
                CompareOperator.LessThan => b is CompareOperator.Equals || (b is CompareOperator.MoreThan or CompareOperator.MoreThanOrEqual),
                CompareOperator.LessThanOrEqual => b is CompareOperator.MoreThan,
                CompareOperator.MoreThan => b is CompareOperator.Equals || (b is CompareOperator.LessThan or CompareOperator.LessThanOrEqual),
                CompareOperator.MoreThanOrEqual => b is CompareOperator.LessThan,
                _ => false,
            };
        }

        private static IEnumerable<(CompareOperator Operator, object? Value)> GetLowerBounds(SimpleFilter filter)
        {
            if (IsLowerBound(filter.CompareOperator))
            {
                yield return (filter.CompareOperator, filter.Value);
            }
            else if (filter.CompareOperator == CompareOperator.Between)
            {
                // BETWEEN contributes its first value as an inclusive lower bound.
                yield return (CompareOperator.MoreThanOrEqual, filter.Value);
            }
        }

        private static IEnumerable<(CompareOperator Operator, object? Value)> GetUpperBounds(SimpleFilter filter)
        {
            if (IsUpperBound(filter.CompareOperator))
            {
                yield return (filter.CompareOperator, filter.Value);
            }
            else if (filter.CompareOperator == CompareOperator.Between)
            {
                // BETWEEN contributes its second value, Value2, as an inclusive upper bound.
                yield return (CompareOperator.LessThanOrEqual, filter.Value2);
            }
        }

        /// <summary>
        /// Whether the filter compares its field with another column.
        /// </summary>
        private static bool ComparesTwoColumns(SimpleFilter filter)
        {
            return filter.Value is DatabaseColumn || filter.Value2 is DatabaseColumn;
        }
/// <summary>Proves that the literal filters of an AND group exclude each other, without a database.</summary>
private static bool HasContradictionInAndGroup(GlobalState owner, ExecutionOptions executionOptions, FilterGroup filterGroup)
{
    if (!SimplificationEnabled("contradiction") || !filterGroup.AllFiltersAnd)
    {
        return false;
    }

    // Taking one more than the limit is enough to tell that the limit was exceeded without listing
    // the whole group.
    List<SimpleFilter> literalFilters = filterGroup.GetAllFilters().Where(filter => filter.Field != null).Take(MAXIMUM_COMPARED_EXPRESSIONS + 1).ToList();

    if (literalFilters.Count < 2 || literalFilters.Count > MAXIMUM_COMPARED_EXPRESSIONS)
    {
        return false;
    }


    // Facts also cross through two-column equalities written in the group itself, as long
    // as both columns have the same data type.
    Dictionary<DatabaseColumn, DatabaseColumn> parent = new(DatabaseColumnInstanceComparer.Instance);

    // Follows parent links up to the representative of a column's equality class. A column with no
    // entry is its own representative.
    DatabaseColumn Find(DatabaseColumn column)
    {
        while (parent.TryGetValue(column, out DatabaseColumn? up) && !ReferenceEquals(up, column))
        {
            column = up;
        }

        return column;
    }

    if (SimplificationEnabled("transitivity"))
    {
        foreach (SimpleFilter filter in literalFilters)
        {
            // Only a plain equality between two columns of the same .NET type joins their classes.
            // Other column comparisons do not carry facts across.
            if (filter.CompareOperator != CompareOperator.Equals || filter.Value is not DatabaseColumn other || filter.Field.DotnetDataType != other.DotnetDataType)
            {
                continue;
            }

            DatabaseColumn first = Find(filter.Field);
            DatabaseColumn second = Find(other);

            if (!ReferenceEquals(first, second))
            {
                // Links one root under the other. Both are roots at this point, so no cycle can
                // form.
                parent[first] = second;
            }
        }
    }

    // Filters are compared per class of equal columns; very large classes are skipped.
    Dictionary<DatabaseColumn, List<SimpleFilter>> byClass = new(DatabaseColumnInstanceComparer.Instance);

    foreach (SimpleFilter filter in literalFilters)
    {
        // Two-column filters only build the classes. Their facts are not compared as literals.
        if (filter.Value is DatabaseColumn || filter.Value2 is DatabaseColumn)
        {
            continue;
        }

        DatabaseColumn root = Find(filter.Field);

        if (!byClass.TryGetValue(root, out List<SimpleFilter>? classFilters))
        {
            classFilters = new List<SimpleFilter>();
            byClass[root] = classFilters;
        }

        classFilters.Add(filter);
    }

    foreach (List<SimpleFilter> classFilters in byClass.Values)
    {
        // A class of n filters costs n*(n-1)/2 pair checks, so classes above 64 filters are not
        // compared.
        if (classFilters.Count < 2 || classFilters.Count > 64)
        {
            continue;
        }

        for (int firstPosition = 0; firstPosition < classFilters.Count; firstPosition++)
        {
            for (int secondPosition = firstPosition + 1; secondPosition < classFilters.Count; secondPosition++)
            {
                if (!AreContradictoryFilters(owner, executionOptions, classFilters[firstPosition], classFilters[secondPosition]))
                {
                    continue;
                }

                // A pair inside one column is two conflicting facts about that column; a
                // pair across columns connected by equality is transitivity.
                ExpressionSimplificationControl.CountApplication(ReferenceEquals(classFilters[firstPosition].Field, classFilters[secondPosition].Field) ? "contradiction" : "transitivity");
                return true;
            }
        }
    }

    return false;
}
private static bool Implies(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter a, SimpleFilter b)
{
    // Evaluating constants of mixed types can throw. Those failures count as "no implication"
    // instead of aborting the simplification.
    try
    {
        return ImpliesCore(owner, executionOptions, a, b);
    }
    catch (Exception exception) when (exception is InvalidCastException or FormatException or ArgumentException or OverflowException)
    {
        return false;
    }
}
/// <summary>Whether every row <paramref name="a"/> selects is also selected by <paramref name="b"/>.</summary>
private static bool ImpliesCore(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter a, SimpleFilter b)
{
    if (b.CompareOperator == CompareOperator.Always && b.Value is bool bHolds)
    {
        if (!bHolds)
        {
            // An always-false b is implied only by filters that select nothing here: any
            // comparison, or another always-false filter.
            return IsComparison(a.CompareOperator) || (a.CompareOperator == CompareOperator.Always && a.Value is bool aHolds && !aHolds);
        }

        return a.CompareOperator == CompareOperator.Always && a.Value is bool aAlsoHolds && aAlsoHolds;
    }

    // Comparisons with another column are not evaluated here.
    if (a.Value is DatabaseColumn || b.Value is DatabaseColumn || a.Value2 is DatabaseColumn || b.Value2 is DatabaseColumn)
    {
        return false;
    }

    if (a.CompareOperator == CompareOperator.Equals && IsOrderableConstant(a.Value))
    {
        // A null result from Satisfies, meaning undecided, is treated as no implication.
        return Satisfies(owner, executionOptions, a.Value, b) ?? false;
    }

    if (a.CompareOperator == CompareOperator.In)
    {
        List<object>? inList = GetOrderableListMembers(a);

        if (inList is { Count: > 0 })
        {
            return inList.All(inMember => Satisfies(owner, executionOptions, inMember, b) ?? false);
        }
    }

    // When the bound is a constant, every bound of <paramref name="a"/> is checked against it.
    if (IsLowerBound(b.CompareOperator) && b.Value is not null)
    {
        foreach ((CompareOperator operatorA, object? valueA) in GetLowerBounds(a))
        {
            if (!AreOrderablePair(valueA, b.Value))
            {
                continue;
            }

            int gap = SqlUtility.ValueComparer.Compare(valueA, b.Value);

            // Example: a > 5 implies b >= 5 and b > 5. a >= 5 implies b >= 5 but not b > 5, since
            // 5 itself passes a and fails b.
            if (gap > 0 || (gap == 0 && (b.CompareOperator == CompareOperator.MoreThanOrEqual || operatorA == CompareOperator.MoreThan)))
            {
                return true;
            }
        }

        // When b is a constant lower bound, no later rule can prove the implication, so the method
        // stops here.
        return false;
    }

    if (IsUpperBound(b.CompareOperator) && b.Value is not null)
    {
        foreach ((CompareOperator operatorA, object? valueA) in GetUpperBounds(a))
        {
            if (!AreOrderablePair(valueA, b.Value))
            {
                continue;
            }

            int gap = SqlUtility.ValueComparer.Compare(valueA, b.Value);

            // This mirrors the lower-bound case. a < 5 implies b <= 5 and b < 5, while a <= 5
            // implies only b <= 5.
            if (gap < 0 || (gap == 0 && (b.CompareOperator == CompareOperator.LessThanOrEqual || operatorA == CompareOperator.LessThan)))
            {
                return true;
            }
        }

        return false;
    }

    // With both patterns having a literal prefix before the first wildcard, the longer
    // prefix must start with the shorter one.
    if (a.CompareOperator == CompareOperator.Like && b.CompareOperator == CompareOperator.Like)
    {
        string? prefixA = GetLikePrefix(a.Value);

        if (prefixA is not null)
        {
            string? prefixB = GetLikePrefix(b.Value);

            if (prefixB is not null)
            {
                // a can imply b only when its prefix is at least as long as b's. Example: 'abc%'
                // implies 'ab%', but 'ab%' does not imply 'abc%'.
                return prefixA.Length >= prefixB.Length && SqlUtility.MatchesValueLike(owner, executionOptions, prefixA, prefixB + "%", SqlUtility.ValueComparer.CaseSensitive);
            }
        }
    }

    // Exclusions. <c><![CDATA[a <> x]]></c> drops exactly the rows that equal <c>x</c>, and <c>a NOT IN (…)</c> exactly those equal to one of its members;
    // <paramref name="a"/> implies <paramref name="b"/> when every value <paramref name="b"/> excludes is also excluded by <paramref name="a"/>.
    if (a.CompareOperator is CompareOperator.NotEqual or CompareOperator.NotIn)
    {
        if (b.CompareOperator is CompareOperator.NotEqual or CompareOperator.NotIn)
        {
            // A single NotEquals value is treated as a one-member exclusion list. A value that
            // cannot be ordered leaves the rule unused.
            List<object>? excludedByA = a.CompareOperator == CompareOperator.NotEqual ? IsOrderableConstant(a.Value) ? [a.Value!] : null : GetOrderableListMembers(a);
            List<object>? excludedByB = b.CompareOperator == CompareOperator.NotEqual ? IsOrderableConstant(b.Value) ? [b.Value!] : null : GetOrderableListMembers(b);

            // b must exclude at least one usable value. Each value it excludes must also be
            // excluded by a, so that a's rows are a subset of b's rows.
            return excludedByA != null && excludedByB is { Count: > 0 } && excludedByB.All(
                exclusion => excludedByA.Any(
                    excluded => AreOrderablePair(excluded, exclusion)
                        && SqlUtility.ValueComparer.Equals(excluded, exclusion)));
        }
    }

    // Two identical patterns select the same rows.
    if (a.CompareOperator == CompareOperator.Like && b.CompareOperator == CompareOperator.Like
            && a.Value is string aString && b.Value is string bString)
    {
        // Only prefix-free or prefix-less patterns reach this point. Exact text equality is then
        // the only implication proved.
        return string.Equals(aString, bString, StringComparison.Ordinal);
    }

    return false;
}
/// <summary>Combines the two satisfied branches of an <see cref="BinaryOperator.And"/> into one predicate.</summary>
/// <remarks>
/// When one condition implies the other, only the more restrictive one is kept.
/// </remarks>
private bool TryReduceAndPair(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter left, SimpleFilter leftFilter, ExpressionAndFilter right, SimpleFilter rightFilter, [NotNullWhen(true)] out ExpressionAndFilter? result)
{
    result = null;

    if (!SimplificationEnabled("redundancy"))
    {
        return false;
    }

    // <c>a >= b AND a &lt;= b</c> over the same two columns is <c>a = b</c>.
    if (leftFilter.Value is DatabaseColumn leftColumn && rightFilter.Value is DatabaseColumn rightColumn && ReferenceEquals(leftColumn, rightColumn) && leftFilter.Field != null
            && (leftFilter.CompareOperator == CompareOperator.MoreThanOrEqual && rightFilter.CompareOperator == CompareOperator.LessThanOrEqual
                || leftFilter.CompareOperator == CompareOperator.LessThanOrEqual && rightFilter.CompareOperator == CompareOperator.MoreThanOrEqual))
    {
        ExpressionAndFilter? leftExpression = NewFieldExpression(owner, executionOptions, sqlExecutionStep, leftFilter.Field);

        if (leftExpression != null)
        {
            ExpressionAndFilter? rightExpression = NewFieldExpression(owner, executionOptions, sqlExecutionStep, leftColumn);

            if (rightExpression != null)
            {
                result = Simplified("redundancy", VisitEquals(owner, executionOptions, sqlExecutionStep, leftExpression, rightExpression));
                return true;
            }
        }
    }

    // A sufficient condition over the same column, e.g. `t LIKE 'a%' AND t >= 'a'`, keeps
    // only the more restrictive one.
    if (Implies(owner, executionOptions, leftFilter, rightFilter))
    {
        result = Simplified("redundancy", left);
        return true;
    }

    if (Implies(owner, executionOptions, rightFilter, leftFilter))
    {
        result = Simplified("redundancy", right);
        return true;
    }

    // Either branch may hold the IN list, so both orders are tried.
    foreach ((SimpleFilter listFilter, SimpleFilter other) in new[] { (leftFilter, rightFilter), (rightFilter, leftFilter) })
    {
        if (listFilter.CompareOperator != CompareOperator.In || listFilter.Field == null)
        {
            continue;
        }

        List<object>? members = GetOrderableListMembers(listFilter);

        if (members == null)
        {
            continue;
        }

        // Members the other branch rejects are dropped from the list; when any member
        // cannot be decided, the pair stays as it is.
        List<bool?> passes = [.. members.Select(member => Satisfies(owner, executionOptions, member, other))];

        if (passes.Any(pass => pass == null))
        {
            continue;
        }

        // When every member passes, Implies would have already kept the list branch, so nothing is
        // left to narrow.
        if (passes.All(pass => pass == true))
        {
            // Every member already holds for the other branch, so the list selects exactly
            // what it selects.
            continue;
        }

        // When no member passes, the pair is a contradiction. That case is left to the
        // contradiction check instead of building an empty list.
        if (passes.All(pass => pass == false))
        {
            continue;
        }

        ExpressionAndFilter? field = NewFieldExpression(owner, executionOptions, sqlExecutionStep, listFilter.Field);

        if (field != null)
        {
            // The narrowed set keeps the original set's comparer, so that membership tests behave
            // as they did before.
            IEqualityComparer<object> comparer = listFilter.Value is HashSet<object> asHashSet ? asHashSet.Comparer : EqualityComparer<object>.Default;

            result = Simplified("redundancy", NewInList(owner, executionOptions, sqlExecutionStep, field, listFilter.Field,
                new HashSet<object>(members.Where((_, index) => passes[index] == true), comparer), false));
            return true;
        }
    }

    return false;
}
private static bool IsIntegralDataType(string? dotnetDataType)
{
    return dotnetDataType is "byte" or "sbyte" or "int16" or "int32" or "int64" or "uint16" or "uint32" or "uint64";
}

private static bool IsRangeableDataType(string? dotnetDataType)
{
    return IsIntegralDataType(dotnetDataType) || dotnetDataType is "decimal" or "double" or "float" or "datetime" or "datetimeoffset";
}

/// <remarks>
/// Gives the integral bounds of <paramref name="range"/>, rounded towards the inside of
/// the range; returns false when the rounded bounds cross.
/// </remarks>
private static bool TryGetIntegralRange(ValueRange range, out ValueRange integral)
{
    integral = range;

    if ((range.Low != null && !IsNumericConstant(range.Low))
            || (range.High != null && !IsNumericConstant(range.High)))
    {
        return false;
    }

    // Rounding only narrows an open bound. A missing bound stays missing, and the new bounds are
    // inclusive because they are whole numbers.
    decimal? low = range.Low == null ? null : ToIntegralLowerBound(range.LowInclusive, Convert.ToDecimal(range.Low, CultureInfo.InvariantCulture));
    decimal? high = range.High == null ? null : ToIntegralUpperBound(range.HighInclusive, Convert.ToDecimal(range.High, CultureInfo.InvariantCulture));

    integral = new ValueRange(low, low != null, high, high != null);

    // Example: (7.2, 7.9) rounds to low 8 and high 7, so it holds no integer and returns false,
    // with integral still set.
    return low == null || high == null || low <= high;
}
/// <summary>
/// Rounds a lower bound to the first whole number inside it. Example: &gt;= 7.2 gives 8, &gt; 7.2
/// gives 8, &gt; 7 gives 8, &gt;= 7 gives 7.
/// </summary>
private static decimal ToIntegralLowerBound(bool inclusive, decimal value) => inclusive ? Math.Ceiling(value) : Math.Floor(value) + 1;
/// <summary>
/// Rounds an upper bound to the last whole number inside it. Example: &lt;= 8.1 gives 8, &lt; 8.1
/// gives 8, &lt; 8 gives 7, &lt;= 8 gives 8.
/// </summary>
private static decimal ToIntegralUpperBound(bool inclusive, decimal value) => inclusive ? Math.Floor(value) : Math.Ceiling(value) - 1;

private static bool HoldsNoInteger(SimpleFilter a, SimpleFilter b, CompareOperator lowerOperator, object? lowerValue, CompareOperator upperOperator, object? upperValue)
{
    // With both filters over the same integral column, bounds like `(7.2, 8.1)` contain
    // no integer at all. Only numeric constants compared without conversion are rounded.
    if (!ExpressionSimplificationControl.IsEnabled("range")
            || a.Field == null || !ReferenceEquals(a.Field, b.Field)
            || a.EquationOperation != EquationOperation.None || b.EquationOperation != EquationOperation.None
            || !IsIntegralDataType(a.Field.DotnetDataType) || lowerValue is null || upperValue is null
            || !IsNumericConstant(lowerValue) || !IsNumericConstant(upperValue))
    {
        return false;
    }

    // Example: > 7.2 and < 8.1 give low 8 and high 8, which still leaves one value. > 7 and < 8
    // give low 8 and high 7, so the result is true.
    decimal low = ToIntegralLowerBound(lowerOperator == CompareOperator.MoreThanOrEqual, Convert.ToDecimal(lowerValue, CultureInfo.InvariantCulture));
    decimal high = ToIntegralUpperBound(upperOperator == CompareOperator.LessThanOrEqual, Convert.ToDecimal(upperValue, CultureInfo.InvariantCulture));

    return low > high;
}
/// <remarks>
/// Only constants compared without conversion give a range; comparisons with another
/// column are left out.
/// </remarks>
private static bool TryGetValueRange(SimpleFilter filter, out ValueRange range)
{
    range = default;

    // Bounds read after a conversion could order differently from the column, so they are not
    // used.
    if (filter.EquationOperation != EquationOperation.None
            || filter.Value is DatabaseColumn || filter.Value2 is DatabaseColumn
            || !IsOrderableConstant(filter.Value))
    {
        return false;
    }

    switch (filter.CompareOperator)
    {
        case CompareOperator.Equals:
            range = new ValueRange(filter.Value, true, filter.Value, true);
            return true;

        case CompareOperator.Between:
            // A reversed or unorderable BETWEEN gives no range instead of an empty range.
            if (!AreOrderablePair(filter.Value, filter.Value2)
                    || SqlUtility.ValueComparer.Compare(filter.Value, filter.Value2) > 0)
            {
                return false;
            }

            range = new ValueRange(filter.Value, true, filter.Value2, true);
            return true;

        case CompareOperator.MoreThan:
        case CompareOperator.MoreThanOrEqual:
            range = new ValueRange(filter.Value, filter.CompareOperator == CompareOperator.MoreThanOrEqual, null, false);
            return true;

        case CompareOperator.LessThan:
        case CompareOperator.LessThanOrEqual:
            range = new ValueRange(null, false, filter.Value, filter.CompareOperator == CompareOperator.LessThanOrEqual);
            return true;

        default:
            return false;
    }
}

private static int CompareLowerBounds(ValueRange a, ValueRange b)
{
    if (a.Low is null || b.Low is null)
    {
        // A missing lower bound is below every value. Two missing bounds compare equal.
        return a.Low is null ? (b.Low is null ? 0 : -1) : 1; // Unbounded below, first.
    }

    int difference = SqlUtility.ValueComparer.Compare(a.Low, b.Low);

    if (difference != 0)
    {
        return difference;
    }
    // An inclusive bound sorts before an exclusive one.

    return a.LowInclusive == b.LowInclusive ? 0 : (a.LowInclusive ? -1 : 1);
}
/// <remarks>An exclusive bound sorts before an inclusive one.</remarks>
private static int CompareUpperBounds(ValueRange a, ValueRange b)
{
    if (a.High is null || b.High is null)
    {
        // A missing upper bound is above every value.
        return a.High is null ? (b.High is null ? 0 : 1) : -1; // Unbounded above, last.
    }

    int difference = SqlUtility.ValueComparer.Compare(a.High, b.High);

    if (difference != 0)
    {
        return difference;
    }

    // An inclusive upper bound admits the bound value itself, so it reaches higher and sorts after
    // the exclusive one.
    return a.HighInclusive == b.HighInclusive ? 0 : (a.HighInclusive ? 1 : -1);
}
    }
