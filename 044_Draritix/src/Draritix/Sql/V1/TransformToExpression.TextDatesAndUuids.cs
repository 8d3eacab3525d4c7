using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Translates a query to an expression.
    /// </summary>
    internal partial class TransformToExpression
      : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        #region String literal chains

        /// <summary>
        /// Translates a string literal.
        /// </summary>
        /// <param name="context">Literal to process.</param>
        /// <returns>Equivalent expression for the literal.</returns>
        public override ExpressionAndFilter VisitStringLiteral(DraritixSQL.StringLiteralContext context)
        {
            GlobalState owner = queryState.Owner;
            ExecutionOptions executionOptions = queryState.ExecutionOptions;
            SqlExecutionStep sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;

            ExpressionAndFilter result
                = CreateStringConstant(
                    owner,
                    executionOptions,
                    Coerce.ConvertToString(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        context));

            AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, result, "VisitStringLiteral");

            return result;
        }

        /// <summary>
        /// Creates a constant expression for a string literal, either written literally or produced by folding a <c>||</c> chain made of string literals.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="context">Context to be used for new expression and filter.</param>
        /// <param name="literals">Literals, in order, all of them written with <c>'...'</c> or <c>"..."</c>.</param>
        /// <returns>An expression with a constant value, and filter.</returns>
        private ExpressionAndFilter VisitStringLiteralChain(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ParserRuleContext context,
            IReadOnlyList<DraritixSQL.StringOrCharContext> literals)
        {
            ExpressionAndFilter result
                = CreateStringConstant(
                    owner,
                    executionOptions,
                    Coerce.ConvertToString(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        literals));

            AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, result, "VisitStringLiteralChain");

            return result;
        }

        /// <summary>
        /// Creates a constant string expression with filter.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="text">Text of the constant expression.</param>
        private static ExpressionAndFilter CreateStringConstant(GlobalState owner, ExecutionOptions executionOptions, string text)
        {
            // An empty text is flagged like null, consistent with the empty-string-is-null
            // treatment passed in the last argument.
            return
                new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    Expression.Constant(
                        text,
                        typeof(string)),
                    text,
                    false,
                    true,
                    string.IsNullOrEmpty(text));
        }

        /// <summary>
        /// Tries to determine whether the specified context is a chain of string literals, combined with <c>||</c> (concatenation).
        /// </summary>
        /// <param name="context">The context that is considered to be a chain of string literals combined with <c>||</c>.</param>
        /// <param name="literals">When true, the literals in input order (first operand first).</param>
        /// <returns>Does the context describe a chain of <c>||</c> (concatenation) operators between string literals?</returns>
        internal static bool TryGetStringLiteralChain(IParseTree context, [NotNullWhen(true)] out List<DraritixSQL.StringOrCharContext>? literals)
        {
            literals = null;

            // Concatenation is left-associative, so the parse tree nests to the left; the right
            // operands are collected while descending and popped afterwards, restoring source
            // order. For ((('a' || 'b') || 'c') || 'd') the stack receives 'd', 'c', 'b' and pops
            // them as 'b', 'c', 'd'.
            Stack<IParseTree> secondOperands = new();
            IParseTree current = context;

            // ((('a' || 'b') || 'c') || 'd'): left-most operands, expressed as a string literal.
            while (
                current is DraritixSQL.ExpressionContext or DraritixSQL.BetweenBoundContext
                && current.ChildCount == 3
                && current.GetChild(1) is DraritixSQL.ConcatContext)
            {
                secondOperands.Push(current.GetChild(2));
                current = current.GetChild(0);
            }

            // The innermost left operand must itself be a plain string literal, otherwise the
            // chain is not foldable at all.
            DraritixSQL.StringOrCharContext? first = GetStringLiteral(current);

            if (first is null)
            {
                return false;
            }

            List<DraritixSQL.StringOrCharContext> chain = new(secondOperands.Count + 1) { first };

            while (secondOperands.Count > 0)
            {
                DraritixSQL.StringOrCharContext? operand = GetStringLiteral(secondOperands.Pop());

                // A single non-literal operand anywhere in the chain rejects the whole chain, and
                // the out value stays null.
                if (operand is null)
                {
                    return false;
                }

                chain.Add(operand);
            }

            literals = chain;
            return true;
        }

        /// <summary>
        /// Gets the represented string literal, if the context is nothing but a string literal.
        /// </summary>
        private static DraritixSQL.StringOrCharContext? GetStringLiteral(IParseTree operand)
        {
            // Only a wrapper with exactly one constant child counts; parenthesized or computed
            // operands are not considered literals here.
            if (operand is DraritixSQL.ExpressionContext or DraritixSQL.BetweenBoundContext
                && operand.ChildCount == 1
                && operand.GetChild(0) is DraritixSQL.ConstantExpressionContext constant)
            {
                // Returns null for a constant that is not a string literal, such as a number.
                return constant.stringLiteral()?.stringOrChar();
            }

            return null;
        }

        #endregion

        #region Conditions of CASE expressions

        /// <summary>
        /// Tries to simplify a CASE expression whose branches are all deterministic when their condition is considered.
        /// </summary>
        /// <remarks>
        /// When all branches are deterministic and produce the same result as the ELSE, then the
        /// CASE expression can safely be replaced by the ELSE expression.
        /// </remarks>
        /// <param name="branches">Condition and result of every branch, in order.</param>
        /// <param name="caseElse">The ELSE expression, if any.</param>
        /// <param name="result">The simplified expression, if the simplification applies.</param>
        /// <returns>Whether the simplification applies.</returns>
        static private bool TrySimplifyCase(
            IList<(ExpressionAndFilter Condition, ExpressionAndFilter Result)> branches,
            ExpressionAndFilter? caseElse,
            [NotNullWhen(true)] out ExpressionAndFilter? result)
        {
            result = null;

            // Without an ELSE the CASE yields null when no branch matches, so replacing it by a
            // branch result would change the outcome.
            if (!SimplificationEnabled("case")
                || branches.Count == 0
                || caseElse is null)
            {
                return false;
            }

            // When every condition is deterministic and every branch result has the same text as the ELSE, the
            // result is independent of the conditions.

            if (branches.All(
                    b => GetDeterministicText(b.Condition.SourceContext) is not null
                         && HaveSameDeterministicText(b.Result, caseElse)))
            {
                result = Simplified("case", caseElse);
                return true;
            }

            // For a two-valued condition c, CASE WHEN c THEN TRUE ELSE FALSE END can be replaced by c, safely.

            if (branches.Count == 1
                && TryGetConstant(branches[0].Result, out var resultConstant)
                && resultConstant is true
                && TryGetConstant(caseElse, out var caseElseConstant)
                && caseElseConstant is false
                && IsTwoValuedCondition(branches[0].Condition))
            {
                result = Simplified("case", branches[0].Condition);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Eliminates repeated conditions of branches, when deterministic: for the same condition, the first
        /// branch will always win.
        /// </summary>
        /// <typeparam name="T">Type of the elements describing the branches.</typeparam>
        /// <param name="branches">Branches, in order.</param>
        /// <param name="condition">Extracts the condition of a branch.</param>
        /// <returns>The branches, when they all use different conditions; the remaining branches otherwise.</returns>
        static private List<T> WithoutRepeatedConditions<T>(
            List<T> branches,
            Func<T, ExpressionAndFilter> condition)
        {
            if (!SimplificationEnabled("case")
                || branches.Count < 2)
            {
                return branches;
            }

            // The first occurrence of a deterministic condition is kept and later duplicates are
            // dropped, since an identical earlier condition always wins; non-deterministic
            // conditions are never removed. Order is preserved.
            List<T> result = new(branches.Count);
            HashSet<string> knownConditions = new(StringComparer.Ordinal);
            bool anyRemoved = false;

            foreach (T branch in branches)
            {
                string? text
                    = GetDeterministicText(condition(branch).SourceContext);

                if (text is not null
                    && !knownConditions.Add(text))
                {
                    anyRemoved = true;
                    continue;
                }

                result.Add(branch);
            }

            // The application is counted once per call, however many branches were removed.
            if (anyRemoved)
            {
                ExpressionSimplificationControl.CountApplication("case");
            }

            return result;
        }

        #endregion

        #region Comparisons of textually formatted calendar dates

        /// <summary>
        /// Tries to recognize an operand as a comparable textually formatted date: a text column with a known format, surrounded by a
        /// TO_DATE call without explicit or a known output mask.
        /// </summary>
        /// <param name="operand">The operand of a comparison.</param>
        /// <param name="column">The text column when True.</param>
        /// <param name="formats">The formats of the column when True, in the preferred order.</param>
        /// <param name="day">When True, the operand is the calendar day of the text column.</param>
        /// <returns>Whether the operand is a comparable textually formatted date.</returns>
        static private bool TryGetTextDateColumn(
            ExpressionAndFilter operand,
            [NotNullWhen(true)] out ExpressionAndFilter? column,
            [NotNullWhen(true)] out string? formats,
            out bool day)
        {
            day = false;

            // TRUNC(TO_DATE('2026-03-17')) has the mentioned day.

            if (operand.SqlFunctionName == "trunc"
                && operand.SqlArguments is [{ SqlFunctionName: "to_date" } inner]
                && TryGetTextDateColumn(inner, out column, out formats, out bool innerDay)
                && !innerDay)
            {
                day = true;
                return true;
            }

            // TO_DATE('20260317') has the momentary value; an explicit mask is only accepted when it is the output mask of the column format.

            ExpressionAndFilter inner2 = operand;

            if (operand.SqlFunctionName == "to_date"
                && operand.SqlArguments is { Length: 1 or 2 } toDateArguments)
            {
                inner2 = toDateArguments[0];

                // With two arguments the mask must equal the output mask known for the column
                // format, compared case-insensitively after trimming; any other mask would parse
                // the text differently, so the rewrite is refused.
                if (operand.SqlArguments.Length == 2
                    && !(
                            (inner2.Data as DatabaseColumn)?.TextDateFormat is { } dateMaskFormats
                            && textDateMasks.TryGetValue(dateMaskFormats, out string? dateMask)
                            && TryGetConstant(operand.SqlArguments[1], out object? maskArgument)
                            && maskArgument is string maskArgumentString
                            && string.Equals(maskArgumentString.Trim(), dateMask, StringComparison.OrdinalIgnoreCase)))
                {
                    column = null;
                    formats = null;
                    return false;
                }
            }
            
            // The column must have a supported text date format and be of string type, since the
            // rewrite compares the raw text.
            if (inner2.Data is DatabaseColumn { TextDateFormat: not null } databaseColumn
                && Draritix.Data.TextDateFormats.IsSupported(databaseColumn.TextDateFormat)
                && inner2.Expression.Type == typeof(string))
            {
                column = inner2;
                formats = databaseColumn.TextDateFormat;
                return true;
            }

            column = null;
            formats = null;
            return false;
        }

        /// <summary>
        /// Tries to get the value of an operand which is the constant momentary date or time value.
        /// </summary>
        static private bool TryGetDateConstant(
            ExpressionAndFilter operand,
            out DateTime moment)
        {
            // Only true constant expressions qualify; a parameter or computed date is not
            // rewritten.
            if (operand.Expression is ConstantExpression
                && TryGetConstant(operand, out object? constant)
                && constant is DateTime dateTime)
            {
                moment = dateTime;
                return true;
            }

            moment = default;
            return false;
        }

        /// <summary>
        /// Tries to simplify a comparison between a textually formatted date column and a momentary date or time.
        /// </summary>
        /// <remarks>
        /// The comparison is replaced by natural string comparisons.
        /// </remarks>
        private bool TrySimplifyTextDateComparison(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter left,
            ExpressionAndFilter right,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter? result)
        {
            result = null;

            if (!SimplificationEnabled("text-date"))
            {
                return false;
            }

            if (TryGetDateConstant(right, out DateTime moment)
                && TryGetTextDateColumn(left, out ExpressionAndFilter? column, out string? formats, out bool day))
            {
                result = BuildTextDateComparison(owner, executionOptions, sqlExecutionStep, compareOperator, column, formats, day, moment, context);
            }
            else if (TryGetDateConstant(left, out moment)
                     && TryGetTextDateColumn(right, out column, out formats, out day))
            {
                // When the constant is on the left the operator is mirrored, so for example a < X
                // becomes X > a.
                result = BuildTextDateComparison(owner, executionOptions, sqlExecutionStep, Mirror(compareOperator), column, formats, day, moment, context);
            }

            if (result is null)
            {
                return false;
            }

            result = Simplified("text-date", result);
            return true;
        }

        /// <summary>
        /// Tries to simplify <c>X BETWEEN a AND b</c> where X is a textually formatted date column and a and b momentary dates or times.
        /// </summary>
        private bool TrySimplifyTextDateBetween(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionAndFilter testValue,
            ExpressionAndFilter lowBound,
            ExpressionAndFilter highBound,
            bool isNot,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter? result)
        {
            result = null;

            if (!SimplificationEnabled("text-date")
                || !TryGetTextDateColumn(testValue, out ExpressionAndFilter? column, out string? formats, out bool day)
                || !TryGetDateConstant(lowBound, out DateTime from)
                || !TryGetDateConstant(highBound, out DateTime to))
            {
                return false;
            }

            // NOT BETWEEN is rewritten as below the low bound OR above the high bound; BETWEEN as
            // at least low AND at most high.
            ExpressionAndFilter? fromComparison
                = BuildTextDateComparison(owner, executionOptions, sqlExecutionStep, isNot ? CompareOperator.LessThan : CompareOperator.MoreThanOrEqual, column, formats, day, from, context);
            ExpressionAndFilter? toComparison
                = BuildTextDateComparison(owner, executionOptions, sqlExecutionStep, isNot ? CompareOperator.MoreThan : CompareOperator.LessThanOrEqual, column, formats, day, to, context);

            if (fromComparison is null || toComparison is null)
            {
                return false;
            }

            result
                = Simplified("text-date", (isNot
                    ? ParseOr(owner, executionOptions, sqlExecutionStep, fromComparison, toComparison, context)
                    : ParseAnd(owner, executionOptions, sqlExecutionStep, fromComparison, toComparison, context)));

            return true;
        }

        /// <summary>
        /// Tries to simplify <c>X IN (a, b, ...)</c> where X is a textually formatted date column and a, b, etc. momentary dates or times.
        /// </summary>
        private bool TrySimplifyTextDateInList(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionAndFilter testValue,
            IReadOnlyList<ExpressionAndFilter> members,
            bool isNotIn,
            ParserRuleContext context,
            [NotNullWhen(true)] out ExpressionAndFilter? result)
        {
            result = null;

            // An empty IN list is left to the general handling.
            if (!SimplificationEnabled("text-date")
                || members.Count == 0
                || !TryGetTextDateColumn(testValue, out ExpressionAndFilter? column, out string? formats, out bool day))
            {
                return false;
            }

            List<ExpressionAndFilter> comparisons = new(members.Count);

            foreach (ExpressionAndFilter member in members)
            {
                // Every member must be a constant date; one exception rejects the whole rewrite so
                // no mix of forms is produced.
                if (!TryGetDateConstant(member, out DateTime moment))
                {
                    return false;
                }

                ExpressionAndFilter? comparison
                    = BuildTextDateComparison(owner, executionOptions, sqlExecutionStep, isNotIn ? CompareOperator.NotEqual : CompareOperator.Equals, column, formats, day, moment, context);

                if (comparison is null)
                {
                    return false;
                }

                comparisons.Add(comparison);
            }

            // IN combines equalities with OR; NOT IN combines inequalities with AND.
            ExpressionAndFilter combined = comparisons[0];

            for (int i = 1; i < comparisons.Count; i++)
            {
                combined
                    = isNotIn
                        ? ParseAnd(owner, executionOptions, sqlExecutionStep, combined, comparisons[i], context)
                        : ParseOr(owner, executionOptions, sqlExecutionStep, combined, comparisons[i], context);
            }

            result = Simplified("text-date", combined);
            return true;
        }

        /// <summary>
        /// Builds the comparison of a textually formatted date, for a single moment value.
        /// </summary>
        private ExpressionAndFilter? BuildTextDateComparison(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter column,
            string formats,
            bool day,
            DateTime moment,
            ParserRuleContext context)
        {
            if (!day)
            {
                return BuildTextDateComparisonOfColumn(owner, executionOptions, sqlExecutionStep, compareOperator, column, formats, moment, context);
            }

            // A day comparison may need one or two moment comparisons, combined with AND or OR as
            // returned; unsupported cases return null so the caller keeps the original comparison.
            if (!TextDateFormats.TryGetDayComparison(
                   compareOperator,
                   moment,
                   out var primaryTest,
                   out var secondaryTest,
                   out bool conjunctive))
            {
                return null;
            }

            ExpressionAndFilter? primaryComparison
                = BuildTextDateComparisonOfColumn(owner, executionOptions, sqlExecutionStep, primaryTest.Item1, column, formats, primaryTest.Item2, context);

            if (primaryComparison is null)
            {
                return null;
            }

            if (secondaryTest is null)
            {
                return primaryComparison;
            }

            ExpressionAndFilter? secondaryComparison
                = BuildTextDateComparisonOfColumn(owner, executionOptions, sqlExecutionStep, secondaryTest.Value.Item1, column, formats, secondaryTest.Value.Item2, context);

            if (secondaryComparison is null)
            {
                return null;
            }

            return conjunctive
                ? ParseAnd(owner, executionOptions, sqlExecutionStep, primaryComparison, secondaryComparison, context)
                : ParseOr(owner, executionOptions, sqlExecutionStep, primaryComparison, secondaryComparison, context);
        }

        /// <summary>
        /// Builds the comparison of the full textually formatted date column, with momentary date or time value, with
        /// natural string comparisons.
        /// </summary>
        private ExpressionAndFilter? BuildTextDateComparisonOfColumn(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompareOperator compareOperator,
            ExpressionAndFilter column,
            string formats,
            DateTime moment,
            ParserRuleContext context)
        {
            // A format may yield several textual values, one per format; an empty set means no
            // comparison can be built and the rewrite is abandoned.
            if (!TextDateFormats.TryGetComparison(
                   compareOperator,
                   moment,
                   formats,
                   out CompareOperator naturalCompareOperator,
                   out string[] values)
                || values.Length == 0)
            {
                return null;
            }

            ExpressionAndFilter result
                = Compare(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    naturalCompareOperator,
                    column,
                    NewConstant(owner, executionOptions, values[0], typeof(string)));

            for (int i = 1; i < values.Length; i++)
            {
                ExpressionAndFilter comparison
                    = Compare(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        naturalCompareOperator,
                        column,
                        NewConstant(owner, executionOptions, values[i], typeof(string)));

                // Not equal requires all comparisons to hold, hence AND; otherwise one of them suffices, hence OR.

                result
                    = naturalCompareOperator == CompareOperator.NotEqual
                        ? ParseAnd(owner, executionOptions, sqlExecutionStep, result, comparison, context)
                        : ParseOr(owner, executionOptions, sqlExecutionStep, result, comparison, context);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Handle a UUID version 7 function.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="manager">Manager with metadata.</param>
        /// <param name="expressionAndFilters">The arguments of the function, in SQL.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        private (Expression, bool?, object?, bool) HandleFunctionUuidv7(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_uuidv7",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState.Manager,
                "itgenttn525",
                expressions,
                0,
                1,
                sqlFunctionLowerCase);

            // Without arguments the call is compiled directly; the result is not constant, since
            // every evaluation yields a new UUID.
            if (expressions.Length == 0)
            {
                return
                    (
                        Expression.Call(
                            newUuidV7MethodInfo),
                        false,
                        null,
                        false
                    );
            }

            // A literal NULL argument makes the whole result a typed null Guid constant, so no
            // generator call is compiled and the result is marked as null.
            if (expressions[0].Type == typeof(NullDataType))
            {
                return
                    (
                        Expression.Constant(
                            null,
                            typeof(Guid?)),
                        true,
                        null,
                        false
                    );
            }

            // The shift is boxed to object so any numeric or text argument type can be passed to
            // the single runtime method, which converts it to decimal itself.
            Expression timeShiftExpression = Expression.Convert(expressions[0], typeof(object));

            // The last element marks the call as depending on row data only when the shift is not
            // a constant; a constant shift still produces a fresh UUID per call.
            return
                (
                    Expression.Call(
                        newUuidV7WithShiftMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        timeShiftExpression),
                    null,
                    null,
                    expressions[0] is not ConstantExpression
                );
        }

        /// <summary>
        /// Generates a version 7 UUID with a shift in time.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="shiftInDays">Value with optional shift in days, may have fractions.</param>
        /// <returns>UUID, if generated.</returns>
        static public Guid? NewUuidV7WithShift(GlobalState owner, ExecutionOptions executionOptions, object shiftInDays)
        {
            var shiftInMsOptional = DataUtility.ConvertToDecimal(owner, executionOptions, shiftInDays);

            // A null or non-convertible shift yields a null UUID rather than an error, matching
            // SQL null propagation.
            if (!shiftInMsOptional.HasValue)
            {
                return null;
            }

            decimal unixMillisecondsWithShift;

            try
            {
                // The shift is in days, so it is scaled by 86,400,000 ms per day and rounded to
                // whole milliseconds; for example a shift of 1.5 days adds 129,600,000 ms to the
                // current Unix time. Decimal arithmetic throws OverflowException for extreme
                // shifts, which is folded into the same out-of-range error as a negative result.
                unixMillisecondsWithShift = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + Decimal.Round(shiftInMsOptional.Value * 86400000);
            }
            catch (OverflowException)
            {
                unixMillisecondsWithShift = -1;
            }

            // A version 7 UUID stores the Unix time in 48 bits, so times before 1970 or beyond the
            // maximum are rejected instead of being truncated; the cast to long below relies on
            // this range check.
            if (unixMillisecondsWithShift < 0
                || unixMillisecondsWithShift > UUID_V7_MAXIMUM_UNIX_MILLISECONDS)
            {
                throw
                    CreateResultTooLargeException(
                        owner,
                        executionOptions,
                        "itgenttn524",
                        "uuidv7",
                        new OverflowException($"The time of the UUID, {unixMillisecondsWithShift} ms since 1970-01-01, is outside the 48 bits of a version 7 UUID."));
            }

            return Uuid7Utility.CreateFromUnixMilliseconds((long)unixMillisecondsWithShift);
        }

        /// <summary>
        /// Handle a UUID extract_timestamp function.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="manager">Manager with metadata.</param>
        /// <param name="expressionAndFilters">The arguments of the function, in SQL.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        private (Expression, bool?, object?, bool) HandleFunctionUuid_extract_timestamp(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_uuid_extract_timestamp",
                sqlFunctionLowerCase);

            return
                CompileUuidReader(
                    owner,
                    executionOptions,
                    expressions,
                    sqlFunctionLowerCase,
                    "itgenttn526",
                    typeof(DateTime?),
                    uuidExtractTimestampMethodInfo,
                    (_owner, _executionOptions, _value) => UuidExtractTimestamp(_owner, _executionOptions, _value) as object);
        }

        /// <summary>
        /// Handle a UUID extract_version function.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="manager">Manager with metadata.</param>
        /// <param name="expressionAndFilters">The arguments of the function, in SQL.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        private (Expression, bool?, object?, bool) HandleFunctionUuid_extract_version(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_uuid_extract_version",
                sqlFunctionLowerCase);

            return
                CompileUuidReader(
                    owner,
                    executionOptions,
                    expressions,
                    sqlFunctionLowerCase,
                    "itgenttn527",
                    typeof(int?),
                    uuidExtractVersionMethodInfo,
                    (_owner, _executionOptions, _value) => UuidExtractVersion(_owner, _executionOptions, _value) as object);
        }

        /// <summary>
        /// Handle a time based UUID function.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="manager">Manager with metadata.</param>
        /// <param name="expressionAndFilters">The arguments of the function, in SQL.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        private (Expression, bool?, object?, bool) HandleFunctionUuid_generate_time(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // The function name chooses between version 6 and version 1 generation; both names
            // share this handler and differ only in license, message code and generator.
            bool byteOrderOptimized
                = string.Equals(sqlFunctionLowerCase, "uuid_generate_v6", StringComparison.Ordinal);

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                byteOrderOptimized ? "fenladex_sql_func_uuid_generate_v6" : "fenladex_sql_func_uuid_generate_v1",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState.Manager,
                byteOrderOptimized ? "itgenttn529" : "itgenttn528",
                expressions,
                0,
                0,
                sqlFunctionLowerCase);

            return
                (
                    Expression.Call(
                        byteOrderOptimized ? createVersion6MethodInfo : createVersion1MethodInfo),
                    false,
                    null,
                    false
                );
        }

        /// <summary>
        /// Handle a name based UUID function.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="manager">Manager with metadata.</param>
        /// <param name="expressionAndFilters">The arguments of the function, in SQL.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        private (Expression, bool?, object?, bool) HandleFunctionUuid_generate_name(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // Version 5 is selected only by the exact lower-case name; every other name routed
            // here produces version 3.
            bool sha1Based
                = string.Equals(sqlFunctionLowerCase, "uuid_generate_v5", StringComparison.Ordinal);

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                sha1Based ? "fenladex_sql_func_uuid_generate_v5" : "fenladex_sql_func_uuid_generate_v3",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState.Manager,
                sha1Based ? "itgenttn531" : "itgenttn530",
                expressions,
                2,
                2,
                sqlFunctionLowerCase);

            int version
                = sha1Based ? 5 : 3;

            // When both namespace and name are constants the name-based UUID is deterministic, so
            // it is computed once at compile time and embedded as a constant, with its null state
            // known.
            if (expressions[0] is ConstantExpression namespaceExpression
                && expressions[1] is ConstantExpression nameExpression)
            {
                var uuidOptional
                    = UuidGenerateNameBased(owner, executionOptions, version, namespaceExpression.Value, nameExpression.Value);

                return
                    (
                        Expression.Constant(
                            uuidOptional,
                            typeof(Guid?)),
                        !uuidOptional.HasValue,
                        uuidOptional,
                        false
                    );
            }

            // With a variable namespace or name the generator runs per evaluation; the version is
            // passed as a constant so one method serves both versions 3 and 5.
            return
                (
                    Expression.Call(
                        uuidGenerateNameBasedMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        Expression.Constant(version),
                        Expression.Convert(expressions[0], typeof(object)),
                        Expression.Convert(expressions[1], typeof(object))),
                    null,
                    null,
                    true
                );
        }

        /// <summary>
        /// Handle a version 8 UUID function.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="manager">Manager with metadata.</param>
        /// <param name="expressionAndFilters">The arguments of the function, in SQL.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        private (Expression, bool?, object?, bool) HandleFunctionUuid_generate_v8(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_uuid_generate_v8",
                sqlFunctionLowerCase);

            return
                CompileUuidReader(
                    owner,
                    executionOptions,
                    expressions,
                    sqlFunctionLowerCase,
                    "itgenttn532",
                    typeof(Guid?),
                    uuidGenerateVersion8MethodInfo,
                    (_owner, _executionOptions, _value) => UuidGenerateVersion8(_owner, _executionOptions, _value) as object);
        }

        /// <summary>
        /// Handle a deterministic UUID namespace function.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="sqlExecutionStep">Indication of the execution step; parsing, preparation, execution to cursor or to collection.</param>
        /// <param name="manager">Manager with metadata.</param>
        /// <param name="expressionAndFilters">The arguments of the function, in SQL.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        private (Expression, bool?, object?, bool) HandleFunctionUuid_ns(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_uuid_ns",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState.Manager,
                "itgenttn533",
                expressions,
                0,
                0,
                sqlFunctionLowerCase);

            // Any other function name routed here falls back to the DNS namespace.
            Guid uuid = sqlFunctionLowerCase switch
            {
                "uuid_ns_url" => UuidUtility.NamespaceUrl,
                "uuid_ns_oid" => UuidUtility.NamespaceOid,
                "uuid_ns_x500" => UuidUtility.NamespaceX500,
                _ => UuidUtility.NamespaceDns,
            };

            return
                (
                    Expression.Constant(
                        uuid,
                        typeof(Guid?)),
                    false,
                    uuid,
                    false
                );
        }

        /// <summary>
        /// Compiles a function which extracts an attribute from a universally unique identifier.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="expressions">The arguments of the function, in C#.</param>
        /// <param name="sqlFunctionLowerCase">The original text in SQL; in lower case.</param>
        /// <param name="messageCode">Code of the message in case of wrong syntax.</param>
        /// <param name="returnType">The declared C# return type.</param>
        /// <param name="methodInfo">Reused implementation, accepting a variable value.</param>
        /// <param name="read">The reading logic.</param>
        private (Expression, bool?, object?, bool) CompileUuidReader(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Expression[] expressions,
            string sqlFunctionLowerCase,
            string messageCode,
            Type returnType,
            MethodInfo methodInfo,
            Func<GlobalState, ExecutionOptions, object?, object?> read)
        {
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState.Manager,
                messageCode,
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            // A constant argument is evaluated now through the same reading logic used at run
            // time, so folded and runtime results agree; the declared return type keeps a null
            // result correctly typed.
            if (expressions[0] is ConstantExpression constant)
            {
                object? result = read(owner, executionOptions, constant.Value);

                return
                    (
                        Expression.Constant(
                            result,
                            returnType),
                        result is null,
                        result,
                        false
                    );
            }

            // A variable argument is boxed to object so one runtime method accepts any input type
            // and converts it to a UUID itself.
            return
                (
                    Expression.Call(
                        methodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        Expression.Convert(expressions[0], typeof(object))),
                    null,
                    null,
                    true
                );
        }

        /// <summary>
        /// Extracts the attribute for the time from a UUID; a version 7 UUID has a time, other versions may have one as well.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="value">Value to extract the time from.</param>
        /// <returns>Time, if any.</returns>
        static public DateTime? UuidExtractTimestamp(GlobalState owner, ExecutionOptions executionOptions, object? value)
        {
            var adjustedValue = DataUtility.ConvertToGuid(owner, executionOptions, value);

            if (!adjustedValue.HasValue)
            {
                return null;
            }

            return UuidUtility.GetCreatedOnUtc(adjustedValue.Value);
        }

        /// <summary>
        /// Extracts the attribute for the version from a UUID.
        /// </summary>
        /// <param name="owner">Global state of the whole process.</param>
        /// <param name="executionOptions">Execution options for this query.</param>
        /// <param name="value">Value to extract the version from.</param>
        /// <returns>Version, if any.</returns>
        static public int? UuidExtractVersion(GlobalState owner, ExecutionOptions executionOptions, object? value)
        {
            var adjustedValue = DataUtility.ConvertToGuid(owner, executionOptions, value);

            if (!adjustedValue.HasValue)
            {
                return default(int?);
            }

            return UuidUtility.GetVersion(adjustedValue.Value);
        }
    }
}
