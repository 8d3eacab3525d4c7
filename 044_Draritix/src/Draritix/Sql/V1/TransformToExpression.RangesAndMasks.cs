/*
 * Simplifies an OR of two filters on one field into a single, equivalent filter, and also holds
 * helpers that read and format dates and numbers with masks and that translate the abs and acos
 * functions. TryOptimizeOrExpression is the entry point for the OR rules, tried in order: whether
 * the disjuncts cover every value (CoversEveryValue), whether one implies the other, merging two
 * IN lists, joining two ranges (TryUniteRanges), and absorbing IN-list members into a range
 * (TryUniteInListAndRange). Ranges travel as ValueRange values, where a null Low or High means
 * that side is unbounded. TryNewRangeFilter turns a range back into an equality, BETWEEN or
 * one-sided comparison. The function handlers fold a constant argument into a constant and
 * otherwise build a null-propagating expression tree.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data.Providers;
using Expression = System.Linq.Expressions.Expression;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Combines two simple filters on the same field into one filter whose
        /// post-filter expression covers exactly the union of their accepted rows.
        /// Returns false when either filter can not be interpreted as a range, or
        /// when the union would not be exact.
        /// </summary>
        private bool TryUniteRanges(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Draritix.Data.DatabaseColumn field,
            Draritix.Data.SimpleFilter leftFilter,
            Draritix.Data.SimpleFilter rightFilter,
            [NotNullWhen(true)] out ExpressionAndFilter? result
        )
        {
            // Assigned first so the out parameter is null on every false return below.
            result = null;

            // Two single-value filters are not joined by this method, even adjacent integers such
            // as x = 3 OR x = 4.
            if (leftFilter.CompareOperator == CompareOperator.Equals
                && rightFilter.CompareOperator == CompareOperator.Equals)
            {
                return false;
            }

            // The field type must allow ranges, and each filter must translate into a ValueRange;
            // any failure leaves the OR as written.
            if (!IsRangeableDataType(field.DotnetDataType)
                || !TryGetValueRange(
                    leftFilter,
                    out TransformToExpression.ValueRange leftRange
                )
                || !TryGetValueRange(
                    rightFilter,
                    out TransformToExpression.ValueRange rightRange
                ))
            {
                return false;
            }

            // Unbounded sides are null and are dropped, so this holds between zero and four bound
            // values.
            object[] bounds = new object?[]
                {
                    leftRange.Low,
                    leftRange.High,
                    rightRange.Low,
                    rightRange.High
                }
                .Where(v => v != null)
                .ToArray()!;

            // Every bound must be orderable against the first one, so that the ValueComparer calls
            // below compare like with like; a string bound beside a numeric bound stops the union.
            // When all bounds are null, Any has no elements and bounds[0] is never read.
            if (bounds.Any(v => !AreOrderablePair(v, bounds[0])))
            {
                return false;
            }

            // Integral fields allow adjacent ranges to join, as the connection test below shows.
            bool integral = IsIntegralDataType(field.DotnetDataType);

            // Each range is replaced by the form TryGetIntegralRange returns; the (decimal)
            // unboxing casts further down rely on those bounds, and an InvalidCastException from
            // them is caught in TryOptimizeOrExpression.
            if (integral
                && (!TryGetIntegralRange(
                        leftRange,
                        out leftRange
                    )
                    || !TryGetIntegralRange(
                        rightRange,
                        out rightRange
                    )))
            {
                return false;
            }

            // After the optional swap, first is the range whose lower bound comes first as
            // CompareLowerBounds judges, so the union can take its Low unchanged.
            TransformToExpression.ValueRange first = leftRange;
            TransformToExpression.ValueRange second = rightRange;

            if (TransformToExpression.CompareLowerBounds(
                    first,
                    second
                )
                > 0)
            {
                (
                    first,
                    second
                ) = (
                    second,
                    first
                );
            }

            // The two ranges must overlap or touch, else the union has a gap.

            if (first.High != null && second.Low != null)
            {
                // Only checked when first ends and second starts; if first has no upper bound or
                // second no lower bound, the two ranges already meet.
                int compared = Draritix.Data.SqlUtility.ValueComparer.Compare(
                    first.High,
                    second.Low
                );

                // Connected means overlapping (first ends after second starts), touching at a
                // shared value that either side includes, such as (.., 5] and (5, ..), or for
                // integers ending and starting on neighbours: [1, 3] and [4, 6] give 4 - 3 = 1
                // with no integer between them.
                bool connected = compared > 0
                                 || (compared == 0
                                     && (first.HighInclusive
                                         || second.LowInclusive))
                                 || (integral
                                     && compared < 0
                                     && (decimal)
                                     second.Low! - (decimal)first.High! == 1m);

                // A gap between the ranges can not be written as one range.
                if (!connected)
                {
                    return false;
                }
            }

            // The union keeps first's lower bound and the farther upper bound: [1, 3] with [4, 6]
            // gives [1, 6], while [1, 10] with [4, 6] keeps first as it is.
            TransformToExpression.ValueRange united = TransformToExpression.CompareUpperBounds(
                    first,
                    second
                )
                >= 0
                ? new TransformToExpression.ValueRange(
                    first.Low,
                    first.LowInclusive,
                    first.High,
                    first.HighInclusive
                )
                : new TransformToExpression.ValueRange(
                    first.Low,
                    first.LowInclusive,
                    second.High,
                    second.HighInclusive
                );

            // Building the filter can still fail, for example when the union has no bounds at all
            // or a two-sided range with an exclusive end.
            return TryNewRangeFilter(
                owner,
                executionOptions,
                sqlExecutionStep,
                field,
                united,
                out result
            );
        }

        /// <summary>
        /// Builds a simple filter accepting exactly the given range of a field.
        /// </summary>
        private bool TryNewRangeFilter(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Draritix.Data.DatabaseColumn field,
            TransformToExpression.ValueRange united,
            [NotNullWhen(true)] out ExpressionAndFilter? result
        )
        {
            // Null on every false return.
            result = null;

            // Built before any branch because every comparison below needs it; null means the
            // field can not be referenced and nothing is built.
            ExpressionAndFilter? fieldExpression = NewFieldExpression(
                owner,
                executionOptions,
                sqlExecutionStep,
                field
            );

            // A range without any bound would accept every non-null value, which is not written as
            // a comparison here.
            if (fieldExpression == null
                || (united.Low == null
                    && united.High == null))
            {
                return false;
            }

            if (united.Low != null
                && united.High != null)
            {
                // Two-sided ranges become an equality or BETWEEN, which includes both ends, so a
                // range such as (1, 5] is refused rather than widened.
                if (!united.LowInclusive
                    || !united.HighInclusive)
                {
                    return false;
                }

                // The constant takes the runtime type of the bound value, so a bound produced as
                // decimal gives a decimal constant.
                ExpressionAndFilter lowLiteral = NewConstant(
                    owner,
                    executionOptions,
                    united.Low,
                    united.Low.GetType()
                );

                // Equal bounds describe one value: [5, 5] becomes x = 5 instead of BETWEEN 5 AND
                // 5.
                if (Draritix.Data.SqlUtility.ValueComparer.Compare(
                        united.Low,
                        united.High
                    )
                    == 0)
                {
                    result = VisitEquals(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldExpression,
                        lowLiteral
                    );
                }
                else
                {
                    // Both bounds are inclusive here, matching BETWEEN low AND high.
                    result = ParseBetween(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldExpression,
                        lowLiteral,
                        NewConstant(
                            owner,
                            executionOptions,
                            united.High,
                            united.High.GetType()
                        ),
                        false,
                        null
                    );
                }
            }
            else if (united.Low != null)
            {
                // Only a lower bound: x > low or x >= low, chosen by LowInclusive.
                ExpressionAndFilter lowLiteral = NewConstant(
                    owner,
                    executionOptions,
                    united.Low,
                    united.Low.GetType()
                );

                result = united.LowInclusive
                    ? VisitGreaterThanEquals(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldExpression,
                        lowLiteral
                    )
                    : VisitGreaterThan(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldExpression,
                        lowLiteral
                    );
            }
            else
            {
                // Only the upper bound is left, because the case with neither bound returned false
                // above.
                ExpressionAndFilter highLiteral = NewConstant(
                    owner,
                    executionOptions,
                    united.High!,
                    united.High!.GetType()
                );

                // HighInclusive picks <= over <; for example (.., 7) becomes x < 7.
                result = united.HighInclusive
                    ? VisitLessThanOrEquals(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldExpression,
                        highLiteral
                    )
                    : VisitLessThan(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldExpression,
                        highLiteral
                    );
            }

            // Each branch above has assigned result.
            return true;
        }

        /// <summary>
        /// Unites an IN or NOT IN list with a range filter on the same field:
        /// x IN (3, 4) OR x &gt; 3 covers the same rows as x &gt;= 3. List members
        /// which can not be absorbed by the range remain in a separate IN list.
        /// </summary>
        private bool TryUniteInListAndRange(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Draritix.Data.DatabaseColumn field,
            Draritix.Data.SimpleFilter listFilter,
            Draritix.Data.SimpleFilter rangeFilter,
            [NotNullWhen(true)] out ExpressionAndFilter? range,
            out ExpressionAndFilter? rest
        )
        {
            // rest stays null unless list members remain that the range could not absorb.
            range = null;
            rest = null;

            // Only IN and NOT IN lists are united with a range.

            if ((
                    listFilter.CompareOperator != CompareOperator.In
                    && listFilter.CompareOperator != CompareOperator.NotIn
                ))
            {
                return false;
            }

            // The list must be a HashSet<object> with at least one orderable member, and the other
            // filter must translate into a ValueRange.
            if (!IsRangeableDataType(field.DotnetDataType)
                || !(listFilter.Value is HashSet<object> members)
                || (GetOrderableListMembers(listFilter) is not { Count: > 0 } orderedMembers)
                || !TryGetValueRange(
                    rangeFilter,
                    out TransformToExpression.ValueRange valueRange
                ))
            {
                return false;
            }

            // Collects the present range bounds together with all list members for one
            // orderability check.
            object[] allValues = new object?[]
                {
                    valueRange.Low,
                    valueRange.High
                }
                .Where(v => v != null)
                .Concat(orderedMembers)
                .ToArray()!;

            // orderedMembers[0] exists because the list was required to be non-empty; any value
            // not orderable against it stops the union.
            if (allValues.Any(v => !AreOrderablePair(
                    v,
                    orderedMembers[0]
                )))
            {
                return false;
            }

            bool integral = IsIntegralDataType(field.DotnetDataType);

            // Integral fields allow a member one step outside a bound to extend the range in the
            // IN branch below.
            if (integral
                && !TryGetIntegralRange(
                    valueRange,
                    out valueRange
                ))
            {
                return false;
            }

            // Needed by both the NOT IN and the IN branch; null means no filter can be built.
            ExpressionAndFilter? fieldExpression = NewFieldExpression(
                owner,
                executionOptions,
                sqlExecutionStep,
                field
            );

            if (fieldExpression == null)
            {
                return false;
            }

            // x NOT IN list OR x in range: members inside the range need not be
            // excluded, only the members outside the range remain in the list.

            if (listFilter.CompareOperator == CompareOperator.NotIn)
            {
                // A NOT IN member inside the range is accepted by the range anyway: x NOT IN (3,
                // 7) OR x > 5 becomes x NOT IN (3), because 7 passes x > 5. The new set keeps the
                // comparer of the original list.
                var outsideMembers = new HashSet<object>(members.Comparer);

                foreach (object member in orderedMembers)
                {
                    if (!TransformToExpression.IsInRange(
                            member,
                            valueRange
                        ))
                    {
                        outsideMembers.Add(member);
                    }
                }

                // No member lies inside the range, so nothing would be dropped and the OR stays as
                // written.
                if (outsideMembers.Count == orderedMembers.Count)
                {
                    return false;
                }

                // The reduced NOT IN list stands for the whole OR and is returned through range;
                // rest remains null so the caller uses it alone.
                range = NewInList(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fieldExpression,
                    field,
                    outsideMembers,
                    true
                );

                return true;
            }

            // Members not yet absorbed into the range; those still here after the loop form the
            // leftover IN list.
            var open = new List<object>(orderedMembers);
            // covered records whether any member was absorbed at all; grew decides whether another
            // pass is needed.
            bool covered = false;
            bool grew;

            // Repeats because widening a bound can make another member adjacent. On integers with
            // a range [1, 3] and members 4, 5, the first pass skips 5 (two away), absorbs 4 and
            // raises High to 4; the second pass absorbs 5; the third absorbs nothing and ends the
            // loop with [1, 5].
            do
            {
                grew = false;

                // Walks backwards so RemoveAt(i) never shifts an index that is still to be
                // visited.
                for (int i = open.Count - 1; i >= 0; i--)
                {
                    object value = open[i];

                    // A member already inside the range is absorbed without changing the range.
                    if (!TransformToExpression.IsInRange(
                            value,
                            valueRange
                        ))
                    {
                        // Only extend a bound to a value outside the range which also
                        // keeps the result a contiguous block without holes.

                        if (valueRange.Low != null
                            && !valueRange.LowInclusive
                            && Draritix.Data.SqlUtility.ValueComparer.Compare(
                                    value,
                                    valueRange.Low
                                )
                               == 0)
                        {
                            // A member equal to an exclusive lower bound closes it: x IN (3) OR x
                            // > 3 gives x >= 3.
                            valueRange = new Draritix.Sql.V1.TransformToExpression.ValueRange(
                                valueRange.Low,
                                true,
                                valueRange.High,
                                valueRange.HighInclusive
                            );
                        }
                        else if (valueRange.High != null
                                 && !valueRange.HighInclusive
                                 && Draritix.Data.SqlUtility.ValueComparer.Compare(
                                         value,
                                         valueRange.High
                                     )
                                    == 0)
                        {
                            // Likewise a member equal to an exclusive upper bound: x IN (7) OR x <
                            // 7 gives x <= 7.
                            valueRange = new Draritix.Sql.V1.TransformToExpression.ValueRange(
                                valueRange.Low,
                                valueRange.LowInclusive,
                                valueRange.High,
                                true
                            );
                        }
                        else if (integral
                                 && TransformToExpression.TryGetDecimal(
                                     value,
                                     out decimal below
                                 )
                                 && valueRange.Low != null
                                 && (decimal)valueRange.Low! - below == 1m)
                        {
                            // For integers, a member exactly one below the lower bound becomes the
                            // new inclusive lower bound, for example member 2 with lower bound 3.
                            valueRange = new Draritix.Sql.V1.TransformToExpression.ValueRange(
                                below,
                                true,
                                valueRange.High,
                                valueRange.HighInclusive
                            );
                        }
                        else if (integral
                                 && TransformToExpression.TryGetDecimal(
                                     value,
                                     out decimal above
                                 )
                                 && valueRange.High != null
                                 && above - (decimal)valueRange.High == 1m)
                        {
                            // For integers, a member exactly one above the upper bound becomes the
                            // new inclusive upper bound, for example member 8 with upper bound 7.
                            valueRange = new Draritix.Sql.V1.TransformToExpression.ValueRange(
                                valueRange.Low,
                                valueRange.LowInclusive,
                                above,
                                true
                            );
                        }
                        else
                        {
                            // The member is neither inside nor next to the range; it stays open
                            // and may be absorbed in a later pass.
                            continue;
                        }
                    }

                    // Reached only when the member is inside the range or the range was just
                    // widened to include it.
                    open.RemoveAt(i);
                    covered = true;
                    grew = true;
                }
            }
            while (grew);

            // Gives up when no member was absorbed, when members remain beside a range that came
            // from an equality, or when the widened range can not be written as a filter.
            if (!covered
                || (open.Count > 0
                    && rangeFilter.CompareOperator == CompareOperator.Equals)
                || !TryNewRangeFilter(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    field,
                    valueRange,
                    out range
                ))
            {
                // Cleared so the caller sees null on every false return.
                range = null;

                return false;
            }

            // Leftover members keep the original comparer and form a plain IN list, which the
            // caller joins with the range by OR.
            if (open.Count > 0)
            {
                var remaining = new HashSet<object>(members.Comparer);

                foreach (object value in open)
                {
                    remaining.Add(value);
                }

                rest = NewInList(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fieldExpression,
                    field,
                    remaining,
                    false
                );
            }

            return true;
        }

        /// <summary>
        /// A null bound leaves that side open; a value equal to a bound counts only when that bound
        /// is inclusive, so 3 is outside (3, 10] but inside [3, 10].
        /// </summary>
        private static bool IsInRange(
            object value,
            TransformToExpression.ValueRange range
        )
        {
            if (range.Low != null)
            {
                int compared = Draritix.Data.SqlUtility.ValueComparer.Compare(
                    value,
                    range.Low
                );

                if (compared < 0
                    || (compared == 0
                        && !range.LowInclusive))
                {
                    return false;
                }
            }

            if (range.High != null)
            {
                int compared = Draritix.Data.SqlUtility.ValueComparer.Compare(
                    value,
                    range.High
                );

                if (compared > 0
                    || (compared == 0
                        && !range.HighInclusive))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Simplifies a disjunction of two exact simple filters on the same field
        /// to a simpler filter. Returns false when no simplification applies.
        /// </summary>
        private bool TryOptimizeOrExpression(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            ExpressionAndFilter left,
            Draritix.Data.SimpleFilter leftFilter,
            ExpressionAndFilter right,
            Draritix.Data.SimpleFilter rightFilter,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter? result
        )
        {
            // Null on every false return.
            result = null;

            // Only two exact filters on the same non-null field are simplified; anything else
            // keeps the OR unchanged.
            if (leftFilter.Field == null
                || leftFilter.Field != rightFilter.Field
                || !IsExactFilter(left)
                || !IsExactFilter(right))
            {
                return false;
            }

            var field = leftFilter.Field;

            // The rules compare, cast and convert filter values; the exception types caught below
            // abandon every rule and keep the OR.
            try
            {
                // p = x OR p &lt;&gt; x: every value of p is accepted by either
                // disjunct, the null values fail both.

                if (SimplificationEnabled(
                        "tautology"
                    ))
                {
                    // CoversEveryValue only recognises patterns with a given filter first, so it
                    // is asked both ways; ?? takes the first answer that is not null.
                    bool? covers = TransformToExpression.CoversEveryValue(
                                       leftFilter,
                                       rightFilter
                                   )
                                   ?? TransformToExpression.CoversEveryValue(
                                       rightFilter,
                                       leftFilter
                                   );

                    // true is returned only for the pair of differing boolean IsNull values, and
                    // becomes the constant true.
                    if (covers == true)
                    {
                        result = Simplified(
                            "tautology",
                            NewBooleanConstant(
                                owner,
                                executionOptions,
                                true
                            )
                        );

                        return true;
                    }
                    else if (covers == false)
                    {
                        // false means every non-null value passes, so the OR becomes field IS NOT
                        // NULL; if the field can not be referenced, the remaining rules are still
                        // tried.
                        ExpressionAndFilter? fieldExpression = NewFieldExpression(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            field
                        );

                        if (fieldExpression != null)
                        {
                            result = Simplified(
                                "tautology",
                                HandleIsNotNull(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    fieldExpression
                                )
                            );

                            return true;
                        }
                    }
                }

                if (SimplificationEnabled(
                        "or-union"
                    ))
                {
                    // When one disjunct implies the other, the other suffices.

                    if (TransformToExpression.Implies(
                            owner,
                            executionOptions,
                            leftFilter,
                            rightFilter
                        ))
                    {
                        result = Simplified(
                            "or-union",
                            right
                        );

                        return true;
                    }
                    else if (Implies(
                                 owner,
                                 executionOptions,
                                 rightFilter,
                                 leftFilter
                             ))
                    {
                        result = Simplified(
                            "or-union",
                            left
                        );

                        return true;
                    }

                    // x IN (1, 2) OR x IN (3): one IN list with members of one type.

                    if (leftFilter.CompareOperator == CompareOperator.In
                        && rightFilter.CompareOperator == CompareOperator.In
                        && leftFilter.Value is HashSet<object> leftMembers
                        && rightFilter.Value is HashSet<object> rightMembers
                        && TransformToExpression.GetOrderableListMembers(
                            leftFilter
                        ) is { } leftOrdered
                        && TransformToExpression.GetOrderableListMembers(
                            rightFilter
                        ) is { } rightOrdered
                        && new[] { leftOrdered, rightOrdered }
                            .SelectMany(v => v)
                            .Select(m => m.GetType())
                            .Distinct()
                            .Count()
                        == 1)
                    {
                        ExpressionAndFilter? fieldExpression = NewFieldExpression(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            field
                        );

                        if (fieldExpression != null)
                        {
                            // The merged set starts from a copy of the left members and uses the
                            // left list's comparer for the right members too.
                            var union = new HashSet<object>(
                                leftMembers,
                                leftMembers.Comparer
                            );

                            union.UnionWith(rightMembers);

                            result = Simplified(
                                "or-union",
                                NewInList(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    fieldExpression,
                                    field,
                                    union,
                                    false
                                )
                            );

                            return true;
                        }
                    }
                }

                // Two overlapping or touching ranges form one range.

                if (SimplificationEnabled(
                        "range"
                    )
                    && TryUniteRanges(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        field,
                        leftFilter,
                        rightFilter,
                        out ExpressionAndFilter? united
                    ))
                {
                    result = Simplified(
                        "range",
                        united
                    );

                    return true;
                }

                if (SimplificationEnabled(
                        "range"
                    ))
                {
                // p IN (3, 4) OR p &gt; 3 is exactly p &gt;= 3.

                if (TryUniteInListAndRange(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        field,
                        leftFilter,
                        rightFilter,
                        out ExpressionAndFilter? uniteRange,
                        out ExpressionAndFilter? uniteRest
                    )
                    || TryUniteInListAndRange(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        field,
                        rightFilter,
                        leftFilter,
                        out uniteRange,
                        out uniteRest
                    ))
                {
                    result = Simplified(
                        "range",
                        uniteRest == null
                        ? uniteRange
                        : ParseOr(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            uniteRange,
                            uniteRest,
                            context
                        )
                    );

                    return true;
                }
                }
            }
            catch (
                Exception
                ce
            )
            when (ce is InvalidCastException
                  or FormatException
                  or ArgumentException
                  or OverflowException)
            {
                // The operand could not be interpreted; the OR is kept as written.

                result = null;
            }

            // Reached when no rule applied or an operand could not be interpreted.
            return false;
        }

        /// <summary>
        /// True when the disjunction of a and b always holds; false when it holds
        /// for every value of the field except null; null when not known.
        /// </summary>
        private static bool? CoversEveryValue(
            Draritix.Data.SimpleFilter a,
            Draritix.Data.SimpleFilter b
        )
        {
            // true and false cover every value of the field.

            if (a.CompareOperator == CompareOperator.IsNull
                && b.CompareOperator == CompareOperator.IsNull
                && a.Value is bool
                    one
                && b.Value is bool
                    two
                && one != two)
            {
                // The only pattern that answers true, which the caller turns into the constant
                // true.
                return true;
            }

            // A comparison with another column depends on each row, so no answer is given.
            if (a.Value is Draritix.Data.DatabaseColumn
                || b.Value is Draritix.Data.DatabaseColumn)
            {
                return null;
            }

            // p &lt;&gt; x covers every value except x; the other disjunct must accept x.

            if (a.CompareOperator == CompareOperator.NotEqual
                && TransformToExpression.IsOrderableConstant(
                    a.Value
                ))
            {
                // p <> 5 OR p = 5: the equality accepts the single value the inequality rejects.
                // Holds must answer true, and b.Value must not be null.
                if (b.CompareOperator == CompareOperator.Equals
                    && TransformToExpression.Holds(
                            CompareOperator.Equals,
                            a.Value,
                            b.Value ?? a.Value
                        ) == true
                    && b.Value != null)
                {
                    return false;
                }

                // p <> 5 OR p <> 6: the values are known to differ, so every value passes at least
                // one side; an unknown Holds result gives no answer.
                if (b.CompareOperator == CompareOperator.NotEqual
                    && b.Value != null
                    && TransformToExpression.Holds(
                            CompareOperator.Equals,
                            a.Value,
                            b.Value
                        ) == false)
                {
                    return false;
                }

                // p <> 5 OR p NOT IN (6, 7): 5 is known to differ from every member, so p = 5
                // passes the NOT IN list.
                if (b.CompareOperator == CompareOperator.NotIn
                    && (
                        TransformToExpression.GetOrderableListMembers(
                            b
                        ) is { } members
                        && members.All(e => TransformToExpression.Holds(
                                CompareOperator.Equals,
                                a.Value,
                                e
                            ) == false
                        )
                    ))
                {
                    return false;
                }

                // p <> 5 OR p IN (4, 5): some member is known to equal 5, so the value rejected by
                // the inequality is accepted by the list.
                if (b.CompareOperator == CompareOperator.In
                    && (
                        TransformToExpression.GetOrderableListMembers(
                            b
                        ) is { } accepted
                        && accepted.Any(e => TransformToExpression.Holds(
                                CompareOperator.Equals,
                                a.Value,
                                e
                            ) == true
                        )
                    ))
                {
                    return false;
                }
            }

            // Rules for a NOT IN list with at least one member; each value it excludes must be
            // accepted by the other disjunct.
            if (a.CompareOperator == CompareOperator.NotIn
                && (TransformToExpression.GetOrderableListMembers(
                        a
                    ) is { Count: > 0 } outside))
            {
                // p NOT IN (1, 2) OR p IN (1, 2, 3): every excluded member matches some member of
                // the IN list.
                if (b.CompareOperator == CompareOperator.In
                    && (TransformToExpression.GetOrderableListMembers(
                            b
                        ) is { } acceptedOther)
                    && outside.All(m => acceptedOther.Any(n => TransformToExpression.Holds(
                                CompareOperator.Equals,
                                m,
                                n
                            ) == true
                        )))
                {
                    return false;
                }

                // p NOT IN (5) OR p = 5: every excluded member must equal the single accepted
                // value.
                if (b.CompareOperator == CompareOperator.Equals
                    && b.Value != null
                    && outside.All(m => TransformToExpression.Holds(
                            CompareOperator.Equals,
                            m,
                            b.Value
                        ) == true))
                {
                    return false;
                }

                // p NOT IN (1, 2) OR p NOT IN (3): no member is shared, so each value is excluded
                // by at most one list and passes the other.
                if (b.CompareOperator == CompareOperator.NotIn
                    && (TransformToExpression.GetOrderableListMembers(
                            b
                        ) is { Count: > 0 } insideOther)
                    && outside.All(m => insideOther.All(n => TransformToExpression.Holds(
                                CompareOperator.Equals,
                                m,
                                n
                            )
                            == false
                        )))
                {
                    return false;
                }
            }

            // p &gt; a OR p &lt; c holds for every value when a &lt; c; with an
            // inclusive bound also when a equals c.

            if (TransformToExpression.IsLowerBound(
                    a.CompareOperator
                )
                && TransformToExpression.IsUpperBound(
                    b.CompareOperator
                )
                && TransformToExpression.AreOrderablePair(
                    a.Value,
                    b.Value
                ))
            {
                int compared = Draritix.Data.SqlUtility.ValueComparer.Compare(
                    a.Value,
                    b.Value
                );

                // Both strict needs a < c: p > 3 OR p < 5 covers all, while p > 5 OR p < 5 misses
                // 5. With any inclusive side equality also suffices: p >= 5 OR p < 5.
                if (a.CompareOperator == CompareOperator.MoreThan
                    && b.CompareOperator == CompareOperator.LessThan
                        ? compared < 0
                        : compared <= 0)
                {
                    return false;
                }
            }

            // p &gt;= 'b' OR p &lt;= 'b' holds for every string value.

            if (a.CompareOperator == CompareOperator.MoreThanOrEqual
                && b.CompareOperator == CompareOperator.LessThanOrEqual
                && a.Value is string
                    lowString
                && b.Value is string
                    highString
                && String.Equals(
                    lowString,
                    highString,
                    StringComparison.Ordinal
                ))
            {
                return false;
            }

            // No answer; the caller moves on to its other rules.
            return null;
        }

        /// <summary>
        /// Formats a date with an Oracle format mask.
        /// </summary>
        private static string FormatDateByMask(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DateTime value,
            string? oracleFormat
        )
        {
            // A null mask is an error; no default mask is used.
            if (oracleFormat == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenfmk021",
                    "Missing format mask to format a date."
                );
            }

            // The mask object is obtained for each call and then formats the value.
            return DateFormatMask.Get(owner, executionOptions, oracleFormat)
                .Format(
                    owner,
                    executionOptions,
                    value
                );
        }

        /// <summary>
        /// Reads a date with the mask of a format mask function. A .NET mask is
        /// tried first; when the text does not match it, the Oracle mask is used.
        /// </summary>
        private static DateTime ParseDateByMask(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            string text,
            string? oracleFormat,
            string? dotnetFormat,
            DateFormatMask? preparedConverter
        )
        {
            // With a .NET mask the text must match it exactly in the invariant culture, with no
            // extra white space allowed by DateTimeStyles.None.
            if (dotnetFormat != null)
            {
                if (DateTime.TryParseExact(
                        text,
                        dotnetFormat,
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None,
                        out DateTime exact
                    ))
                {
                    return exact;
                }

                // The text does not match the .NET mask exactly; use the Oracle mask.

                preparedConverter = DateFormatMask.Find(
                    owner,
                    executionOptions,
                    oracleFormat!
                );
            }

            // Without a .NET mask the prepared converter passed in is used directly; a null
            // converter, or one not found above, raises this error.
            if (preparedConverter == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenfmk013",
                    "Missing format mask to read a date."
                );
            }

            // The current local time is passed to the converter along with the text.
            return preparedConverter.Parse(
                owner,
                executionOptions,
                text,
                DateTime.Now
            );
        }

        /// <summary>
        /// Reads a number with a number mask. An invalid mask or a text that does
        /// not match the mask is logged, and the text is then read without a mask.
        /// </summary>
        private static decimal ParseNumberByMask(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            string text,
            string? oracleFormat
        )
        {
            // Stays null when the mask can not be created, which skips straight to the plain
            // reading at the end.
            NumberFormatMask? mask = null;

            try
            {
                mask = NumberFormatMask.Create(
                    owner,
                    executionOptions,
                    oracleFormat
                );
            }
            catch (ValidationException
                   exception)
            {
                // An invalid mask is only logged as a warning; reading continues without it.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The mask '{oracleFormat}' of to_number is no number mask; read '{text}' without it: {exception.Message}",
                    "itgenfmk014",
                    LoggingLevel.Warning,
                    (
                        DateTime?
                        )null,
                    null,
                    (
                        double?
                        )null,
                    (
                        long?
                        )null,
                    LoggingTags.ExceptionHandlingTags
                );
            }

            if (mask != null)
            {
                // A matching text is read through the mask.
                if (mask.TryParse(
                        text,
                        out decimal matched
                    ))
                {
                    return matched;
                }

                // A text that does not fit the mask is logged with its own code and then read
                // without the mask.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The text '{text}' does not match the number mask '{oracleFormat}'; read it as before masks were supported.",
                    "itgenfmk015",
                    LoggingLevel.Warning,
                    (
                        DateTime?
                        )null,
                    null,
                    (
                        double?
                        )null,
                    (
                        long?
                        )null,
                    (
                        string[]?
                        )null
                );
            }

            // The plain reading uses the invariant culture and the default number style of
            // decimal.Parse, so "1,234.5" gives 1234.5; text that is not a number throws
            // FormatException.
            return decimal.Parse(
                text,
                CultureInfo.InvariantCulture
            );
        }

        /// <summary>
        /// Returns the expression, no inversion flag, the folded value for a constant argument, and
        /// whether the result must still be computed per row (false only when folded).
        /// </summary>
        private (
            Expression? expression,
            bool? invertResult,
            object? resultingValue,
            bool isProvider
        ) HandleFunctionAbs(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Draritix.Data.IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase
        )
        {
            Expression expressionFunction;
            object? resultingValue = null;
            bool isProvider = true;

            // The license check runs before the argument count is checked.
            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_abs",
                sqlFunctionLowerCase
            );

            // abs takes exactly one argument.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState.Manager,
                "itgenttn492",
                expressions,
                1,
                1,
                sqlFunctionLowerCase
            );

            // Every result is typed decimal? so that null can pass through.
            Type decimalType = typeof(decimal?);

            // A constant argument is folded at translation time: -2.5 gives 2.5, and a null
            // constant stays null.
            if (expressions.Length == 1
                && expressions[0] is ConstantExpression constantExpressionNumeric
               )
            {
                decimal? constantNumeric = Draritix.Data.DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    constantExpressionNumeric.Value
                );

                if (constantNumeric == null)
                {
                    resultingValue = null;
                }
                else
                {
                    resultingValue = Math.Abs(
                        (
                            decimal
                        )
                        constantNumeric
                    );
                }

                expressionFunction = Expression.Constant(
                    resultingValue,
                    decimalType
                );

                // The folded constant needs no per-row evaluation.
                isProvider = false;
            }
            else
            {
                Expression argument = expressions[0];
                MethodInfo method = mathAbsDecimalMethodInfo;

                // The argument is converted to a decimal expression before the call is built.
                argument = Coerce.ConvertToDecimal(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    argument,
                    true
                );

                // Unwraps the nullable decimal; the null test below makes sure the default value
                // is never used for a null input.
                Expression val = Expression.Call(
                    argument,
                    nullableDecimalGetValueOrDefaultMethodInfo
                );

                // Null in gives null out; otherwise the absolute value is converted back to
                // decimal? because both branches of Expression.Condition must have the same type.
                expressionFunction = Expression.Condition(
                    Expression.Equal(
                        argument,
                        Expression.Constant(
                            null,
                            argument.Type
                        )
                    ),
                    Expression.Constant(
                        null,
                        decimalType
                    ),
                    Coerce.Convert(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        Expression.Call(
                            method,
                            val
                        ),
                        decimalType
                    )
                );
            }

            return (
                expressionFunction,
                null,
                resultingValue,
                isProvider
            );
        }

        /// <summary>
        /// Same tuple contract as HandleFunctionAbs, for the arc cosine.
        /// </summary>
        private (
            Expression? expression,
            bool? invertResult,
            object? resultingValue,
            bool isProvider
        ) HandleFunctionAcos(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Draritix.Data.IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase
        )
        {
            Expression expressionFunction;
            object? resultingValue = null;
            bool isProvider = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_acos",
                sqlFunctionLowerCase
            );

            // acos takes exactly one argument.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState.Manager,
                "itgenttn019",
                expressions,
                1,
                1,
                sqlFunctionLowerCase
            );

            Type decimalType = typeof(decimal?);

            if (expressions.Length == 1
                && expressions[0] is ConstantExpression constantExpressionNumeric
               )
            {
                // A constant argument is folded through ArcCosine with the current context; a null
                // constant folds to null.
                decimal? constantNumeric = Draritix.Data.DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    constantExpressionNumeric.Value
                );

                if (constantNumeric == null)
                {
                    resultingValue = null;
                }
                else
                {
                    resultingValue = ArcCosine(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        (
                            decimal
                        )
                        constantNumeric
                    );
                }

                expressionFunction = Expression.Constant(
                    resultingValue,
                    decimalType
                );

                isProvider = false;
            }
            else
            {
                Expression argument = expressions[0];
                MethodInfo method = mathAcosDecimalMethodInfo;

                // A non-constant argument is converted to a decimal expression first.
                argument = Coerce.ConvertToDecimal(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    argument,
                    true
                );

                Expression val = Expression.Call(
                    argument,
                    nullableDecimalGetValueOrDefaultMethodInfo
                );

                // Null in gives null out; otherwise the method receives the owner, execution
                // options and step parameter expressions, bound when the expression runs, plus the
                // unwrapped value, and its result is converted to decimal? to match the null
                // branch.
                expressionFunction = Expression.Condition(
                    Expression.Equal(
                        argument,
                        Expression.Constant(
                            null,
                            argument.Type
                        )
                    ),
                    Expression.Constant(
                        null,
                        decimalType
                    ),
                    Coerce.Convert(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        Expression.Call(
                            method,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            val
                        ),
                        decimalType
                    )
                );
            }

            return (
                expressionFunction,
                null,
                resultingValue,
                isProvider
            );
        }
    }
}
