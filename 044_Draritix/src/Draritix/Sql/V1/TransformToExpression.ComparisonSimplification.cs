/*
 * Rewrites a comparison between a computed left side and a constant into an equivalent condition
 * on the underlying argument or column, or into a boolean constant. Each Try method first asks
 * SimplificationEnabled with its own tag. It then recognizes a shape from the left side's
 * SqlFunctionName, SqlOperator, SqlArguments, CaseBranches or column data, and builds the
 * replacement through the visitor's own helpers (Compare, VisitEquals, ParseAnd, ParseOr,
 * HandleLike, HandleIsNotNull). On success the replacement is wrapped in Simplified with the same
 * tag and true is returned. On false the out result stays null and the caller keeps the original
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Transforms the parse tree to an expression.
    /// </summary>
    partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// When the left hand side is a recognized SQL function call or operator, such as
        /// abs(x), length(x), sign(x) or ceil(x), the range of values it can produce may be
        /// inconsistent with the comparison or always meet it. Returns false when no simplification applies.
        /// </summary>
        bool TrySimplifyFunctionRangeComparison(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter left,
            ExpressionAndFilter right,
            object constant,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter result)
        {
            // Assigned up front because the out parameter must be set on every path; under
            // NotNullWhen(true) a caller may rely on it only after true is returned.
            result = null;

            // The same tag gates this method and labels every result passed to Simplified below,
            // so disabling "function-range" turns off all rewrites in this method.
            if (!SimplificationEnabled("function-range"))
            {
                return false;
            }

            // Without arguments there is no function call or operator shape to recognize, so
            // nothing here applies.
            ExpressionAndFilter[] arguments = left.SqlArguments;

            if (arguments == null || arguments.Length == 0)
            {
                return false;
            }

            // The first argument is the one that the single-argument rewrites below move the
            // comparison onto; multi-argument shapes index the array directly.
            ExpressionAndFilter argument = arguments[0];

            /* abs(), length(), sqrt() and a numeric value multiplied by itself never produce negative results. */

            bool is_non_negative_expression =
                (left.SqlFunctionName == "abs" && arguments.Length == 1) ||
                (left.SqlFunctionName == "length" && arguments.Length == 1) ||
                (left.SqlFunctionName == "sqrt" && arguments.Length == 1) ||
                (left.SqlOperator == SqlOperatorKind.Times && arguments.Length == 2 && IsNumericType(arguments[0].Expression.Type) && HaveSameDeterministicText(arguments[0], arguments[1]));

            // The four shapes in is_non_negative_expression only yield values of zero or more; x *
            // x also needs a numeric type and two operands with the same deterministic text. Only
            // a constant that TryGetDecimalConstant turns into a decimal can be tested against
            // that range.
            if (is_non_negative_expression &&
                TryGetDecimalConstant(right, out decimal constant_value))
            {
                // Three-valued: true means every non-null result meets the comparison, false means
                // none does, and null means it depends on the value. Example: NotEqual -1 is true
                // because a value of 0 or more never equals -1; LessThan 0 is false;
                // LessThanOrEqual 0 is null because abs(x) <= 0 still holds when x is 0.
                bool? holds_always = compareOperator switch
                {
                    CompareOperator.MoreThanOrEqual when constant_value <= 0 => true,
                    CompareOperator.MoreThan when constant_value < 0 => true,
                    CompareOperator.NotEqual when constant_value < 0 => true,
                    CompareOperator.LessThan when constant_value <= 0 => false,
                    CompareOperator.LessThanOrEqual when constant_value < 0 => false,
                    CompareOperator.Equals when constant_value < 0 => false,
                    _ => null
                };

                // A plain false constant is enough here, since a NULL result fails the comparison
                // as well.
                if (holds_always == false)
                {
                    /* The comparison can never hold. */

                    result = Simplified("function-range",
                        NewBooleanConstant(owner, executionOptions, false));

                    return true;
                }

                // sqrt is kept out of this branch, so for it an always-true comparison is not
                // reduced to a NULL test. For the others, TrySimplifyIsNull is tried first on the
                // argument, and HandleIsNotNull builds the test when that gives no rewrite.
                if (holds_always == true && left.SqlFunctionName != "sqrt")
                {
                    /* The comparison holds for every non-null value, so only the NULL test is distinguishing. */

                    result = Simplified("function-range",
                        TrySimplifyIsNull(owner, executionOptions, sqlExecutionStep, argument, true, context, out ExpressionAndFilter is_null_simplified)
                            ? is_null_simplified
                            : HandleIsNotNull(owner, executionOptions, sqlExecutionStep, argument));

                    return true;
                }

                // Only strictly positive constants reach this block for abs. Negative constants
                // with Equals, LessThan and LessThanOrEqual were already settled above. The
                // negated constant is always built as a decimal.
                if (left.SqlFunctionName == "abs" && IsNumericType(argument.Expression.Type) && constant_value > 0)
                {
                    /* abs(x) = n reduces to x = n OR x = -n, and abs(x) < n reduces to x > -n AND x < n. */

                    ExpressionAndFilter negated_constant = NewConstant(owner, executionOptions, -constant_value, typeof(decimal));

                    switch (compareOperator)
                    {
                        // Equality is split only when the argument is a database column. Otherwise
                        // the switch matches nothing and control continues to the later checks.
                        // Example: abs(x) = 5 becomes x = 5 OR x = -5.
                        case CompareOperator.Equals when argument.Data is DatabaseColumn:
                            result = Simplified("function-range",
                                ParseOr(owner, executionOptions, sqlExecutionStep,
                                    VisitEquals(owner, executionOptions, sqlExecutionStep, argument, right),
                                    VisitEquals(owner, executionOptions, sqlExecutionStep, argument, negated_constant),
                                    context));

                            return true;

                        // Example: abs(x) < 5 becomes x > -5 AND x < 5, and abs(x) <= 5 becomes x
                        // >= -5 AND x <= 5. The original operator and right side are reused for
                        // the upper half.
                        case CompareOperator.LessThan:
                        case CompareOperator.LessThanOrEqual:

                            result = Simplified("function-range",
                                ParseAnd(owner, executionOptions, sqlExecutionStep,
                                    Compare(owner, executionOptions, sqlExecutionStep, compareOperator is CompareOperator.LessThan ? CompareOperator.MoreThan : CompareOperator.MoreThanOrEqual, argument, negated_constant),
                                    Compare(owner, executionOptions, sqlExecutionStep, compareOperator, argument, right),
                                    context));

                            return true;
                    }
                }

                // With a zero constant only Equals and LessThanOrEqual are open here. LessThan 0
                // and MoreThanOrEqual 0 were decided above, and MoreThan 0 and NotEqual 0 are not
                // rewritten.
                if (left.SqlFunctionName == "abs" && IsNumericType(argument.Expression.Type) && constant_value == 0)
                {
                    /* abs(x) = 0 and abs(x) <= 0 only hold for x = 0. */

                    if (compareOperator == CompareOperator.Equals || compareOperator == CompareOperator.LessThanOrEqual)
                    {
                        // Both operators become x = 0, with right serving as the zero on the other
                        // side.
                        result = Simplified("function-range",
                            VisitEquals(owner, executionOptions, sqlExecutionStep, argument, right));

                        return true;
                    }
                }
            }

            /* sign(x) only produces -1, 0 and 1, so the comparison is moved to x against zero. */

            if (left.SqlFunctionName == "sign" && arguments.Length == 1 && IsNumericType(argument.Expression.Type) && TryGetDecimalConstant(right, out decimal sign_constant_value))
            {
                // One zero constant is shared by every rewrite in this block and is typed as
                // decimal, like the other constants built here.
                ExpressionAndFilter zero = NewConstant(owner, executionOptions, decimal.Zero, typeof(decimal));

                // Example: sign(x) = -1 becomes x < 0 and sign(x) = 1 becomes x > 0. Any other
                // constant, such as 2 or 0.5, can't be produced by sign and gives false.
                if (compareOperator == CompareOperator.Equals)
                {
                    result = Simplified("function-range",
                        sign_constant_value switch
                        {
                            -1 => VisitLessThan(owner, executionOptions, sqlExecutionStep, argument, zero),
                            0 => VisitEquals(owner, executionOptions, sqlExecutionStep, argument, zero),
                            1 => VisitGreaterThan(owner, executionOptions, sqlExecutionStep, argument, zero),
                            _ => NewBooleanConstant(owner, executionOptions, false)
                        });

                    return true;
                }

                // For a zero constant, sign(x) and x have the same order relative to zero, so
                // sign(x) >= 0 becomes x >= 0 with the operator unchanged. NotEqual, and ordering
                // operators against a nonzero constant, fall through without a rewrite.
                if (sign_constant_value == 0 && compareOperator != CompareOperator.NotEqual)
                {
                    result = Simplified("function-range",
                        Compare(owner, executionOptions, sqlExecutionStep, compareOperator, argument, zero));

                    return true;
                }
            }

            /* upper(x) never produces lowercase letters and lower(x) never uppercase ones, so a constant holding such a letter can never be matched. */

            if (left.SqlFunctionName == "upper" || left.SqlFunctionName == "lower")
            {
                // Only a single-argument equality is examined.
                if (arguments.Length == 1 && compareOperator == CompareOperator.Equals)
                {
                    // This applies only under a case-sensitive value comparer, since otherwise
                    // upper(x) = 'abc' could still match. Only the ASCII ranges a to z and A to Z
                    // are inspected. Example: upper(x) = 'Abc' contains 'b' and 'c', so the
                    // comparison becomes false.
                    if (constant is string constant_string && SqlUtility.ValueComparer.CaseSensitive &&
                        constant_string.Any(c => left.SqlFunctionName == "upper" ? c is >= 'a' and <= 'z' : c is >= 'A' and <= 'Z'))
                    {
                        result = Simplified("function-range",
                            NewBooleanConstant(owner, executionOptions, false));

                        return true;
                    }
                }
            }

            /* ceil() and floor() only produce integers, so an equality becomes a range on the argument. */

            if (left.SqlFunctionName == "ceil" || left.SqlFunctionName == "floor")
            {
                // Only equality with a decimal-convertible constant on a numeric argument is
                // rewritten; other operators on ceil and floor are left as they are.
                if (arguments.Length == 1 && compareOperator == CompareOperator.Equals && IsNumericType(argument.Expression.Type) && TryGetDecimalConstant(right, out decimal rounded_constant_value))
                {
                    // Truncate drops the fraction, so a constant such as 2.5 differs from 2 and
                    // can never equal a rounded result.
                    if (rounded_constant_value != decimal.Truncate(rounded_constant_value))
                    {
                        result = Simplified("function-range",
                            NewBooleanConstant(owner, executionOptions, false));

                        return true;
                    }

                    // is_ceil picks which half-open interval of argument values rounds to the
                    // constant.
                    bool is_ceil = left.SqlFunctionName == "ceil";

                    // Example for 3: ceil(x) = 3 becomes x > 2 AND x <= 3, and floor(x) = 3
                    // becomes x >= 3 AND x < 4. A value such as 2.1 lies in the first interval and
                    // 3.9 in the second.
                    result = Simplified("function-range",
                        ParseAnd(owner, executionOptions, sqlExecutionStep,
                            is_ceil
                                ? VisitGreaterThan(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, rounded_constant_value - decimal.One, typeof(decimal)))
                                : VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, rounded_constant_value, typeof(decimal))),
                            is_ceil
                                ? VisitLessThanOrEquals(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, rounded_constant_value, typeof(decimal)))
                                : VisitLessThan(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, rounded_constant_value + decimal.One, typeof(decimal))),
                            context));

                    return true;
                }
            }

            /* The 1-based offset returned by instr() is positive on a match and zero otherwise. */

            if (left.SqlFunctionName == "instr" &&
                arguments.Length == 2 &&
                argument.Data is DatabaseColumn &&
                argument.Expression.Type == typeof(string) &&
                TryGetConstant(arguments[1], out object substring_value) &&
                substring_value is string substring_text &&
                substring_text.Length > 0 &&
                substring_text.IndexOfAny(SqlUtility.LIKE_SPECIAL_CHARACTERS) < 0 &&
                SqlUtility.ValueComparer.CaseSensitive &&
                TryGetDecimalConstant(right, out decimal position_constant_value))
            {
                // The pattern is built only after the checks above pass: a string column, a
                // non-empty string needle without LIKE special characters, a case-sensitive
                // comparer and a decimal position constant.
                string? matching_like_pattern = null;

                // The first two conditions both mean the substring occurs somewhere. Example:
                // instr(x, 'ab') > 0 and instr(x, 'ab') >= 1 give the pattern '%ab%'.
                if (compareOperator == CompareOperator.MoreThan && position_constant_value == 0 ||
                    compareOperator == CompareOperator.MoreThanOrEqual && position_constant_value == 1)
                {
                    matching_like_pattern = "%" + substring_text + "%";
                }
                else if (compareOperator == CompareOperator.Equals && position_constant_value == 1)
                {
                    // Position exactly 1 means x begins with the substring, so instr(x, 'ab') = 1
                    // becomes x LIKE 'ab%'.
                    matching_like_pattern = substring_text + "%";
                }

                // Any other operator or position leaves the pattern null, and control continues to
                // the later checks.
                if (matching_like_pattern != null)
                {
                    result = Simplified("function-range",
                        HandleLike(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, matching_like_pattern, typeof(string))));

                    return true;
                }
            }

            /* greatest() below and least() above a constant hold when every argument does. */

            if ((left.SqlFunctionName == "greatest" || left.SqlFunctionName == "least") && arguments.Length >= 2)
            {
                // Arguments typed string or object are never split into separate comparisons.
                if (arguments.All(a => a.Expression.Type != typeof(string) && a.Expression.Type != typeof(object)))
                {
                    bool is_greatest = left.SqlFunctionName == "greatest";

                    // The 'is ... or ...' patterns bind tighter than &&, which binds tighter than
                    // ||, so this reads as greatest with < or <=, or least with > or >=. Example:
                    // greatest(a, b, c) < 10 becomes a < 10 AND b < 10 AND c < 10.
                    if (is_greatest && compareOperator is CompareOperator.LessThanOrEqual or CompareOperator.LessThan ||
                        !is_greatest && compareOperator is CompareOperator.MoreThanOrEqual or CompareOperator.MoreThan)
                    {
                        // The chain starts from the first argument, and the loop folds each
                        // further argument in with ParseAnd, in argument order.
                        ExpressionAndFilter every_argument_to_constant = Compare(owner, executionOptions, sqlExecutionStep, compareOperator, arguments[0], right);

                        for (int index = 1; index < arguments.Length; index++)
                        {
                            every_argument_to_constant = ParseAnd(owner, executionOptions, sqlExecutionStep,
                                every_argument_to_constant,
                                Compare(owner, executionOptions, sqlExecutionStep, compareOperator, arguments[index], right),
                                context);
                        }

                        result = Simplified("function-range", every_argument_to_constant);

                        return true;
                    }

                    // Example: greatest(x, 5) = 5 becomes x <= 5, and least(x, 5) = 5 becomes x >=
                    // 5. This needs exactly two arguments, a first argument that is not a constant
                    // expression, and a second that Holds reports as equal to the compared
                    // constant.
                    if (compareOperator == CompareOperator.Equals && arguments.Length == 2 && argument.Expression is not ConstantExpression && TryGetConstant(arguments[1], out object? other_constant) && other_constant != null && Holds(CompareOperator.Equals, other_constant, constant) == true)
                    {
                        /* greatest(x, c) = c holds exactly when x <= c, and least(x, c) = c when x >= c. */

                        result = Simplified("function-range",
                            Compare(owner, executionOptions, sqlExecutionStep, is_greatest ? CompareOperator.LessThanOrEqual : CompareOperator.MoreThanOrEqual, arguments[0], right));

                        return true;
                    }
                }
            }

            // Only substr(x, 1, n) = 'text' is handled. The start must be exactly 1, n must be a
            // whole number of at least 1, and the constant must be non-empty with a last character
            // that isn't whitespace.
            if (left.SqlFunctionName == "substr" &&
                arguments.Length == 3 &&
                compareOperator == CompareOperator.Equals &&
                constant is string substr_constant_string &&
                substr_constant_string.Length > 0 &&
                !char.IsWhiteSpace(substr_constant_string[^1]) &&
                TryGetDecimalConstant(arguments[1], out decimal substr_start_value) &&
                substr_start_value == 1 &&
                TryGetDecimalConstant(arguments[2], out decimal substr_length_value) &&
                substr_length_value >= 1 &&
                substr_length_value == decimal.Truncate(substr_length_value))
            {
                // Example: substr(x, 1, 3) = 'abcd' becomes false, because the constant's 4
                // characters exceed the length 3.
                if (substr_constant_string.Length > substr_length_value)
                {
                    /* The extracted prefix is never longer than the requested length, so nothing can match. */

                    result = Simplified("function-range",
                        NewBooleanConstant(owner, executionOptions, false));

                    return true;
                }

                // A shorter constant is left unchanged. An equal length, a string column, no LIKE
                // special characters and a case-sensitive comparer turn substr(x, 1, 3) = 'abc'
                // into x LIKE 'abc%'.
                if (substr_constant_string.Length == substr_length_value &&
                    argument.Data is DatabaseColumn &&
                    argument.Expression.Type == typeof(string) &&
                    substr_constant_string.IndexOfAny(SqlUtility.LIKE_SPECIAL_CHARACTERS) < 0 &&
                    SqlUtility.ValueComparer.CaseSensitive)
                {
                    /* A prefix of the requested length equal to the constant means the column starts with the constant. */

                    string like_pattern = substr_constant_string + "%";

                    result = Simplified("function-range",
                        HandleLike(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, like_pattern, typeof(string))));

                    return true;
                }
            }

            // Every shape that was recognized but not rewritten ends here with result still null.
            return false;
        }

        /// <summary>
        /// When the left hand side is a case statement with constant values, compared for equality with
        /// a constant, the comparison can be replaced by false or by the conditions of the leading when
        /// branches that yield the constant. Returns false if a value is not a constant or no
        /// simplification applies.
        /// </summary>
        bool TrySimplifyCaseComparison(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter left,
            object constant,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter result)
        {
            // Set first so each false return below leaves result null.
            result = null;

            // Only equality is handled. The property pattern rejects both a null and an empty
            // CaseBranches array and binds the non-empty one to branches.
            if (!SimplificationEnabled("case") || compareOperator != CompareOperator.Equals || left.CaseBranches is not { Length: > 0 } branches)
            {
                return false;
            }

            // branch_matches[i] records whether when branch i yields the constant, kept in branch
            // order for the prefix test below.
            var branch_matches = new List<bool>(branches.Length + 1);

            foreach ((_, ExpressionAndFilter then_value) in branches)
            {
                // A single then value that isn't constant stops the rewrite, since the case result
                // would depend on a runtime value.
                if (!TryGetConstant(then_value, out object? then_constant))
                {
                    return false;
                }

                // A NULL then value never equals the constant, so it counts as non-matching. The
                // cast lets Holds return null, meaning the equality can't be decided.
                bool? does_match = then_constant == null
                    ? false
                    : (bool?) Holds(CompareOperator.Equals, then_constant, constant);

                // An undecidable equality aborts the whole rewrite rather than guessing a branch.
                if (does_match == null)
                {
                    return false;
                }

                branch_matches.Add(does_match.Value);
            }

            bool? else_matches;

            if (left.CaseElse == null)
            {
                /* Without an else the case statement yields NULL, which never equals the constant. */

                else_matches = false;
            }
            else if (TryGetConstant(left.CaseElse, out object? else_constant))
            {
                // The else value follows the same rules as the then values: NULL never matches,
                // and an undecidable Holds result aborts.
                else_matches = else_constant == null
                    ? false
                    : Holds(CompareOperator.Equals, else_constant, constant);

                if (else_matches == null)
                {
                    return false;
                }
            }
            else
            {
                // An else value that isn't constant stops the rewrite.
                return false;
            }

            // Example: CASE WHEN a THEN 1 WHEN b THEN 2 END = 3 yields no 3 from any branch nor
            // from the missing else, so it becomes false.
            if (!else_matches.Value &&
                branch_matches.All(a => !a))
            {
                result = Simplified("case",
                    NewBooleanConstant(owner, executionOptions, false));

                return true;
            }

            // IndexOf gives -1 when every branch matches, in which case every branch counts as
            // leading.
            int first_non_matching_branch_index = branch_matches.IndexOf(false);
            int leading_matching_when_count = first_non_matching_branch_index < 0 ? branch_matches.Count : first_non_matching_branch_index;

            // Example: CASE WHEN a THEN 1 WHEN b THEN 1 WHEN c THEN 2 ELSE 3 END = 1 has two
            // leading matching branches and no later match, so it becomes a OR b. WHEN a THEN 2
            // WHEN b THEN 1 isn't rewritten, because b only counts when a fails; a matching else
            // isn't rewritten either.
            if (!else_matches.Value &&
                leading_matching_when_count > 0 &&
                branch_matches.Skip(leading_matching_when_count).All(a => !a) &&
                branches.Take(leading_matching_when_count).All(b => IsTwoValuedCondition(b.Condition)))
            {
                /* Only the leading when branches yield the constant, so the comparison holds exactly
                 * when one of their conditions holds. Every such condition must be two-valued, since
                 * an unknown condition would otherwise fall through to the next branch. */

                ExpressionAndFilter simplified_condition = branches[0].Condition;

                // ParseOr folds the leading conditions left to right, starting from branch 0.
                for (int index = 1; index < leading_matching_when_count; index++)
                {
                    simplified_condition = ParseOr(owner, executionOptions, sqlExecutionStep,
                        simplified_condition,
                        branches[index].Condition,
                        context);
                }

                result = Simplified("case",
                    simplified_condition);

                return true;
            }

            // Reached when the else matches, when a matching branch follows a non-matching one, or
            // when a leading condition isn't two-valued.
            return false;
        }

        /// <summary>
        /// When the left hand side is a date column compared with the extremes of the date range, or a date
        /// function with a single date column argument, such as trunc(x) or year(x), a sargable condition
        /// which is satisfied by the same values can be put in its place. Returns false when the argument
        /// is not a suitable column or no simplification applies.
        /// </summary>
        bool TrySimplifyDateComparison(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter left,
            object constant,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter result)
        {
            result = null;

            // The "date-range" tag gates both the extreme-value checks and the function rewrites
            // below.
            if (!SimplificationEnabled("date-range"))
            {
                return false;
            }

            // The extreme-value checks need the date column itself on the left and a constant
            // whose Kind is Utc or Unspecified.
            if (left.Data is DatabaseColumn &&
                IsDateTimeType(left.Expression.Type) &&
                constant is DateTime constant_date &&
                constant_date.Kind != DateTimeKind.Local)
            {
                /* No value lies beyond the extremes of the date range. */

                if (constant_date == DateTime.MaxValue && compareOperator == CompareOperator.LessThanOrEqual ||
                    constant_date == DateTime.MinValue && compareOperator == CompareOperator.MoreThanOrEqual)
                {
                    // x <= DateTime.MaxValue and x >= DateTime.MinValue hold for every non-null
                    // date, so only the NOT NULL test remains.
                    result = Simplified("date-range",
                        HandleIsNotNull(owner, executionOptions, sqlExecutionStep, left));

                    return true;
                }

                // x > DateTime.MaxValue and x < DateTime.MinValue can't hold for any value, NULL
                // included, so they become false.
                if (constant_date == DateTime.MaxValue && compareOperator == CompareOperator.MoreThan ||
                    constant_date == DateTime.MinValue && compareOperator == CompareOperator.LessThan)
                {
                    result = Simplified("date-range",
                        NewBooleanConstant(owner, executionOptions, false));

                    return true;
                }
            }

            // From here on the left side must be a single-argument function on a date column that
            // doesn't hold local moments. NotEqual is never rewritten, since its matching values
            // form two ranges rather than one.
            ExpressionAndFilter[] arguments = left.SqlArguments;

            if (arguments is not { Length: 1 } ||
                arguments[0].Data is not DatabaseColumn argument_column ||
                argument_column.HoldsLocalMoment ||
                !IsDateTimeType(arguments[0].Expression.Type) ||
                compareOperator == CompareOperator.NotEqual)
            {
                return false;
            }

            ExpressionAndFilter argument = arguments[0];

            // Only the Equals cases set these bounds and break out of their switch; every other
            // case returns from inside its switch. The shared ParseAnd at the end turns the bounds
            // into lower <= x < upper.
            DateTime range_lower_bound;
            DateTime range_upper_bound;

            if (left.SqlFunctionName == "trunc" &&
                constant is DateTime truncated_constant &&
                truncated_constant.Kind != DateTimeKind.Local)
            {
                // Date drops the time of day, so lower_bound is the start of the constant's day
                // and upper_bound the start of the following day.
                DateTime lower_bound = truncated_constant.Date;
                DateTime upper_bound;

                try
                {
                    // AddDays throws for the last representable day, which has no following day.
                    upper_bound = lower_bound.AddDays(1);
                }
                catch (ArgumentOutOfRangeException)
                {
                    /* No day follows the last date, so the comparison is left as is. */

                    return false;
                }

                // boundary is the first moment whose day is on or after the constant's day.
                // Example: for a constant at noon on day D, trunc(x) >= it needs a day after D, so
                // boundary is the start of D + 1; at midnight of D, boundary is the start of D.
                DateTime boundary = truncated_constant == lower_bound ? lower_bound : upper_bound;

                switch (compareOperator)
                {
                    // trunc(x) is always a midnight, so equality with a constant carrying a time
                    // of day becomes false.
                    case CompareOperator.Equals when truncated_constant != lower_bound:
                        result = Simplified("date-range",
                            NewBooleanConstant(owner, executionOptions, false));

                        return true;

                    // trunc(x) = D at midnight becomes start of D <= x < start of D + 1, through
                    // the shared range below.
                    case CompareOperator.Equals:
                        range_lower_bound = lower_bound;
                        range_upper_bound = upper_bound;
                        break;

                    // trunc(x) > c means x falls on a day after c's day, so x >= start of the next
                    // day, whether or not c carries a time of day.
                    case CompareOperator.MoreThan:
                        result = Simplified("date-range",
                            VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, upper_bound, typeof(DateTime))));

                        return true;

                    // trunc(x) >= c becomes x >= boundary, following the rounding shown for
                    // boundary.
                    case CompareOperator.MoreThanOrEqual:
                        result = Simplified("date-range",
                            VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, boundary, typeof(DateTime))));

                        return true;

                    // trunc(x) < c at midnight of D becomes x < start of D. With a time of day,
                    // day D itself also qualifies, so boundary already moves the limit to the
                    // start of D + 1.
                    case CompareOperator.LessThan:
                        result = Simplified("date-range",
                            VisitLessThan(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, boundary, typeof(DateTime))));

                        return true;

                    // trunc(x) <= c includes the whole of c's day, so x < start of the next day.
                    case CompareOperator.LessThanOrEqual:
                        result = Simplified("date-range",
                            VisitLessThan(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, upper_bound, typeof(DateTime))));

                        return true;

                    // Operators not listed here, NotEqual having been excluded above, keep the
                    // original comparison.
                    default:
                        return false;
                }
            }
            else if (left.SqlFunctionName == "year" && IsNumericConstant(constant))
            {
                // The invariant culture converts the numeric constant to decimal independently of
                // the current culture.
                decimal constant_year_value = Convert.ToDecimal(constant, System.Globalization.CultureInfo.InvariantCulture);

                // Only whole years from 1 to 9998 are rewritten. Capping at 9998 keeps AddYears(1)
                // below the DateTime maximum; fractional years keep the original comparison.
                if (constant_year_value != decimal.Truncate(constant_year_value) || constant_year_value < 1 || constant_year_value > 9998)
                {
                    return false;
                }

                // The bounds are the starts of year Y and year Y + 1; this DateTime constructor
                // gives them DateTimeKind.Unspecified.
                DateTime lower_bound = new DateTime((int) constant_year_value, 1, 1);
                DateTime upper_bound = lower_bound.AddYears(1);

                switch (compareOperator)
                {
                    case CompareOperator.Equals:
                        range_lower_bound = lower_bound;
                        range_upper_bound = upper_bound;
                        break;

                    // year(x) > Y means x lies in a later year, so x >= start of Y + 1.
                    case CompareOperator.MoreThan:
                        result = Simplified("date-range",
                            VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, upper_bound, typeof(DateTime))));

                        return true;

                    // year(x) >= Y becomes x >= start of Y.
                    case CompareOperator.MoreThanOrEqual:
                        result = Simplified("date-range",
                            VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, lower_bound, typeof(DateTime))));

                        return true;

                    // year(x) < Y becomes x < start of Y.
                    case CompareOperator.LessThan:
                        result = Simplified("date-range",
                            VisitLessThan(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, lower_bound, typeof(DateTime))));

                        return true;

                    // year(x) <= Y becomes x < start of Y + 1.
                    case CompareOperator.LessThanOrEqual:
                        result = Simplified("date-range",
                            VisitLessThan(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, upper_bound, typeof(DateTime))));

                        return true;

                    default:
                        return false;
                }
            }
            else
            {
                // No other date function is rewritten.
                return false;
            }

            // Only Equals from trunc or year reaches here, and it becomes a range placed directly
            // on the column: lower <= x < upper.
            result = Simplified("date-range",
                ParseAnd(owner, executionOptions, sqlExecutionStep,
                    VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, range_lower_bound, typeof(DateTime))),
                    VisitLessThan(owner, executionOptions, sqlExecutionStep, argument, NewConstant(owner, executionOptions, range_upper_bound, typeof(DateTime))),
                    context));

            return true;
        }

        /// <summary>
        /// When the left hand side is an integer column, a comparison with a constant outside the value
        /// range of the integer type holds or fails for every column value, and a comparison with a
        /// constant which is not integer can be moved to the nearest integer. Returns false when the
        /// comparison can not be rewritten or the constant is not numeric.
        /// </summary>
        bool TrySimplifyTypeRangeComparison(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter left,
            object constant,
            [NotNullWhen(true)] out ExpressionAndFilter result)
        {
            result = null;

            // Only a database column compared with a numeric constant qualifies.
            if (!SimplificationEnabled("type-range") ||
                left.Data is not DatabaseColumn ||
                !IsNumericConstant(constant))
            {
                return false;
            }

            // Nullable types are unwrapped, so an int? column uses the int range.
            Type integer_type = Nullable.GetUnderlyingType(left.Expression.Type) ?? left.Expression.Type;

            decimal integer_lower_bound;
            decimal integer_upper_bound;

            // Only byte, short, int and long get bounds; every other type returns false.
            if (integer_type == typeof(byte))
            {
                integer_lower_bound = 0;
                integer_upper_bound = 255;
            }
            else if (integer_type == typeof(short))
            {
                integer_lower_bound = short.MinValue;
                integer_upper_bound = short.MaxValue;
            }
            else if (integer_type == typeof(int))
            {
                integer_lower_bound = int.MinValue;
                integer_upper_bound = int.MaxValue;
            }
            else if (integer_type == typeof(long))
            {
                integer_lower_bound = long.MinValue;
                integer_upper_bound = long.MaxValue;
            }
            else
            {
                return false;
            }

            decimal constant_value;

            try
            {
                // Convert.ToDecimal throws OverflowException when the constant doesn't fit a
                // decimal, for example a very large double; the comparison is then kept as is.
                constant_value = Convert.ToDecimal(constant, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                return false;
            }

            bool? value_always;

            // This branch takes a fractional constant strictly inside the type range with an
            // ordering operator. No integer equals such a constant, so the operator becomes
            // inclusive against the nearest integer on the matching side.
            if (constant_value != decimal.Truncate(constant_value) &&
                constant_value > integer_lower_bound &&
                constant_value < integer_upper_bound &&
                compareOperator != CompareOperator.Equals && compareOperator != CompareOperator.NotEqual)
            {
                /* No value is equal to the constant, so the comparison is moved to the enclosing
                 * integer value. */

                bool is_lower_bound = compareOperator == CompareOperator.MoreThan || compareOperator == CompareOperator.MoreThanOrEqual;

                // Example: x > 2.5 and x >= 2.5 become x >= 3, while x < 2.5 and x <= 2.5 become x
                // <= 2. For -2.5, Ceiling gives -2 and Floor gives -3.
                decimal bound = is_lower_bound
                    ? decimal.Ceiling(constant_value)
                    : decimal.Floor(constant_value);

                result = Simplified("type-range",
                    Compare(owner, executionOptions, sqlExecutionStep,
                        is_lower_bound
                            ? CompareOperator.MoreThanOrEqual
                            : CompareOperator.LessThanOrEqual,
                        left, NewConstant(owner, executionOptions, bound, typeof(decimal))));

                return true;
            }

            // A fractional constant can never equal an integer, so = always fails and <> always
            // holds, wherever the constant lies.
            if (constant_value != decimal.Truncate(constant_value) &&
                (compareOperator == CompareOperator.Equals || compareOperator == CompareOperator.NotEqual))
            {
                value_always = compareOperator == CompareOperator.NotEqual;
            }
            else if (constant_value > integer_upper_bound)
            {
                // Example for an int column: x < 3000000000, x <= 3000000000 and x <> 3000000000
                // hold for every value, while > and = never do.
                value_always = compareOperator is CompareOperator.LessThan or CompareOperator.LessThanOrEqual or CompareOperator.NotEqual;
            }
            else if (constant_value < integer_lower_bound)
            {
                // Example for a byte column: x > -1 holds for every value, while x < -1 never
                // does.
                value_always = compareOperator is CompareOperator.MoreThan or CompareOperator.MoreThanOrEqual or CompareOperator.NotEqual;
            }
            else
            {
                // A whole constant within the type range keeps its comparison.
                return false;
            }

            /* A comparison which always holds still fails for a NULL value, so it is replaced by the
             * NOT NULL test instead of by a plain boolean constant. */

            result = Simplified("type-range",
                value_always!.Value
                    ? HandleIsNotNull(owner, executionOptions, sqlExecutionStep, left)
                    : NewBooleanConstant(owner, executionOptions, false));

            return true;
        }

        /// <summary>
        /// Moves a numeric or date constant to the other side of the comparison for an addition,
        /// subtraction or negation, such as 'x + 2 < 5' being rewritten as 'x < 3' and '-x > 5' being
        /// rewritten as 'x < -5'. Returns false when the comparison shape is not recognized or the date
        /// can not be shifted.
        /// </summary>
        bool TrySimplifyMoveConstant(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter left,
            object constant,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter result)
        {
            result = null;

            if (!SimplificationEnabled("move-constant"))
            {
                return false;
            }

            // Operators carry their operands in SqlArguments; without them there is nothing to
            // move.
            ExpressionAndFilter[] arguments = left.SqlArguments;

            if (arguments == null)
            {
                return false;
            }

            if (left.SqlOperator == SqlOperatorKind.Negate &&
                arguments.Length == 1 &&
                IsNumericType(arguments[0].Expression.Type) &&
                IsNumericConstant(constant))
            {
                // The constant is converted to decimal and negated, so -x compared with 5 becomes
                // x compared with -5, under the operator Mirror returns.
                decimal negated_constant = -Convert.ToDecimal(constant, System.Globalization.CultureInfo.InvariantCulture);

                result = Simplified("move-constant",
                    Compare(owner, executionOptions, sqlExecutionStep, Mirror(compareOperator), arguments[0], NewConstant(owner, executionOptions, negated_constant, typeof(decimal))));

                return true;
            }

            // Apart from negation, only binary plus and minus are handled.
            if ((left.SqlOperator != SqlOperatorKind.Plus && left.SqlOperator != SqlOperatorKind.Minus) ||
                arguments.Length != 2)
            {
                return false;
            }

            bool is_plus = left.SqlOperator == SqlOperatorKind.Plus;
            ExpressionAndFilter first_argument = arguments[0];
            ExpressionAndFilter second_argument = arguments[1];

            // Applies when neither operand is a literal, both are numeric or both are dates, and
            // the constant is zero. Example: a - b > 0 becomes a > b with the same operator.
            if (!is_plus && first_argument.Expression is not ConstantExpression && second_argument.Expression is not ConstantExpression &&
                IsNumericConstant(constant) && Convert.ToDecimal(constant, System.Globalization.CultureInfo.InvariantCulture) == decimal.Zero &&
                (IsNumericType(first_argument.Expression.Type) && IsNumericType(second_argument.Expression.Type) ||
                 IsDateTimeType(first_argument.Expression.Type) && IsDateTimeType(second_argument.Expression.Type)))
            {
                result = Simplified("move-constant",
                    Compare(owner, executionOptions, sqlExecutionStep, compareOperator, first_argument, second_argument));

                return true;
            }

            decimal moved_constant;
            bool is_mirrored;
            ExpressionAndFilter column_side;

            // The literal may sit on either side. When both operands or neither are literals,
            // nothing is moved.
            if (second_argument.Expression is ConstantExpression &&
                first_argument.Expression is not ConstantExpression &&
                TryGetDecimalConstant(second_argument, out moved_constant))
            {
                column_side = first_argument;
                // x + c keeps c and x - c uses -c, so in both cases the column side equals the
                // compared constant minus moved_constant. Example: x - 2 < 5 gives moved_constant
                // -2 and then x < 7.
                moved_constant = is_plus ? moved_constant : -moved_constant;
                is_mirrored = false;
            }
            else if (first_argument.Expression is ConstantExpression &&
                     second_argument.Expression is not ConstantExpression &&
                     TryGetDecimalConstant(first_argument, out moved_constant))
            {
                column_side = second_argument;
                // c + x behaves like x + c. For c - x the sign of x flips, so the operator is
                // mirrored and the new constant is c minus the compared constant. Example: 10 - x
                // < 3 compares x with 7 under the mirrored operator.
                is_mirrored = !is_plus;
            }
            else
            {
                return false;
            }

            // The rewrite only targets a database column on the remaining side.
            if (column_side.Data is not DatabaseColumn)
            {
                return false;
            }

            object transformed_constant;

            if (IsNumericType(column_side.Expression.Type) && IsNumericConstant(constant))
            {
                decimal original_constant = Convert.ToDecimal(constant, System.Globalization.CultureInfo.InvariantCulture);
                // Example: x + 2 < 5 gives 5 - 2 = 3, so x < 3.
                transformed_constant = is_mirrored ? moved_constant - original_constant : original_constant - moved_constant;
            }
            else if (IsDateTimeType(column_side.Expression.Type) && constant is DateTime original_date)
            {
                if (original_date.Kind == DateTimeKind.Local || is_mirrored)
                {
                    /* Local moments and a constant minus a date are left as is. */

                    return false;
                }

                try
                {
                    // The moved number is taken as days, so x + 1 > D becomes x > D minus one day.
                    // The double cast allows fractional days, and AddDays throws when the result
                    // leaves the DateTime range.
                    transformed_constant = original_date.AddDays((double) (-moved_constant));
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // The constant's runtime type, decimal or DateTime, becomes the type of the new
            // constant.
            result = Simplified("move-constant",
                Compare(owner, executionOptions, sqlExecutionStep, is_mirrored ? Mirror(compareOperator) : compareOperator,
                    column_side,
                    NewConstant(owner, executionOptions, transformed_constant, transformed_constant.GetType())));

            return true;
        }

        /// <summary>
        /// When the right hand side of a LIKE is a constant string without special characters, the
        /// comparison is simplified as a literal pattern. Returns false when the pattern is not a constant
        /// string or carries special characters.
        /// </summary>
        bool TrySimplifyLike(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionAndFilter left,
            ExpressionAndFilter right,
            bool isNot,
            [NotNullWhen(true)] out ExpressionAndFilter result)
        {
            result = null;

            // The pattern must be a literal string constant; any LIKE special character makes this
            // method return false.
            if (right.Expression is not ConstantExpression { Value: string pattern } ||
                pattern.IndexOfAny(SqlUtility.LIKE_SPECIAL_CHARACTERS) >= 0)
            {
                return false;
            }

            // TrySimplifyLikeOfLiteral decides from here, and its return value and out result are
            // passed on unchanged.
            return TrySimplifyLikeOfLiteral(owner, executionOptions, sqlExecutionStep, left, right, isNot, out result);
        }
    }
}
