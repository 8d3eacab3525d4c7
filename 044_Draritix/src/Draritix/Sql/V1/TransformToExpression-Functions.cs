/*
 * Builds LINQ expression trees for SQL scalar functions (YEAR, ZERO_BLOB, zlib and zstd compress
 * and decompress, GREATEST and LEAST), and supports HAVING aggregates and implication analysis of
 * filters. Each function handler first checks the function's license and its argument count. When
 * every argument is a constant, it computes the value at translation time and embeds it as a
 * constant. Otherwise it emits a call to a runtime method, passing the owner, options and step
 * parameter expressions. Handlers return a tuple of the expression, a known-null flag, the folded
 * constant and whether a row field is used. HAVING aggregates are looked up by normalized token
 * text and read from a fixed slot of the fetch storage.
 */
namespace Draritix.Sql.V1;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Partial class of transformation of Draritix SQL to a LINQ expression.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Translates YEAR with exactly one argument into an int? expression. A constant argument is
    /// folded to its year or to null, and any other argument becomes a null-guarded property read
    /// evaluated per row.
    /// </summary>
    private ValueTuple<Expression, bool?, object, bool> HandleFunctionYear(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        object? expressionConstant = null;
        var usesField = true;

        // The license check runs before the argument count check, so unlicensed use fails whatever
        // the arity.
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_year", sqlFunctionLowerCase);
        // Minimum and maximum are both 1, which guarantees that expressions[0] exists in both
        // branches below.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn435", expressions, 1, 1, sqlFunctionLowerCase);

        // Nullable so that a NULL or unconvertible date can produce NULL instead of a default
        // year.
        var type = typeof(int?);

        if (expressions.Length == 1
            && expressions[0] is ConstantExpression constantExpression)
        {
            var dateTimeParameter = Data.DataUtility.ConvertToDateTime(owner, executionOptions, constantExpression.Value);
            // A constant that does not convert to a DateTime folds to NULL; otherwise its Year is
            // boxed as the constant.
            expressionConstant = dateTimeParameter.HasValue ? (object)dateTimeParameter.Value.Year : null;
            expression = Expression.Constant(expressionConstant, type);
            // The folded value no longer depends on any row, so the result is marked as not using
            // a field.
            usesField = false;
        }
        else
        {
            // The argument expression is coerced to a date expression, which is then null-tested
            // and read through GetValueOrDefault.
            var dateTimeParameter = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);
            // The null test comes first, so GetValueOrDefault is only reached for a value. Both
            // branches of the Condition must share type int?, so the Year read is converted to
            // that type.
            expression =
                Expression.Condition(
                    Expression.Equal(dateTimeParameter, Expression.Constant(null, dateTimeParameter.Type)),
                    Expression.Constant(null, type),
                    Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager,
                        Expression.Property(Expression.Call(dateTimeParameter, nullableDateTimeGetValueOrDefaultMethodInfo), "Year"),
                        type)
                    );
        }

        // The second item stays null because whether the result is NULL is only known per row.
        return new(expression, null, expressionConstant, usesField);
    }

    /// <summary>
    /// Translates ZERO_BLOB with one length argument into a byte[] expression. A constant length is
    /// materialized now through DataUtility.ZeroBlob, and any other length becomes a runtime call
    /// to the same kind of helper.
    /// </summary>
    private ValueTuple<Expression, bool?, object, bool> HandleFunctionZero_blob(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_zero_blob", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn487", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(byte[]);
        object? expressionConstant = null;
        Expression expression;
        bool usesField = true;

        // With exactly one argument allowed, only the first expression needs to be tested for
        // constancy.
        if (expressions[0] is ConstantExpression constantExpression)
        {
            var length = Data.DataUtility.ConvertToInt32(owner, executionOptions, constantExpression.Value);
            expressionConstant = Data.DataUtility.ZeroBlob(owner, executionOptions, length);
            expression = Expression.Constant(expressionConstant, type);
            usesField = false;
        }
        else
        {
            var length = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[0]);
            // The call receives the owner and execution options parameter expressions, so the
            // values supplied when the compiled expression runs are used.
            expression = Expression.Call(zeroBlobMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, length);
        }

        return new(expression, null, expressionConstant, usesField);
    }

    /// <summary>
    /// Translates zlib compression of a single blob argument, folding a constant argument now and
    /// otherwise emitting a runtime call.
    /// </summary>
    private ValueTuple<Expression, bool?, object, bool> HandleFunctionZlib_compress(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_zlib_compress", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn488", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(byte[]);
        object? expressionConstant = null;
        Expression expression;
        bool usesField = true;

        // With the arity fixed at one, requiring all expressions to be constant is the same as
        // requiring the first one to be.
        if (expressions.All(e => e is ConstantExpression))
        {
            var blob = Data.DataUtility.ConvertToByteArr(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            // Compression runs during translation, so any exception it raises surfaces while the
            // query is being built, not while rows are read.
            expressionConstant = ZlibCompress(owner, executionOptions, sqlExecutionStep, blob);
            expression = Expression.Constant(expressionConstant, type);
            usesField = false;
        }
        else
        {
            var blob = Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);
            // Unlike ZERO_BLOB, the runtime call also receives the SQL execution step parameter
            // expression.
            expression = Expression.Call(zlibCompressMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, blob);
        }

        return new(expression, null, expressionConstant, usesField);
    }

    /// <summary>
    /// Translates zlib decompression with the same constant-folding or runtime-call pattern as
    /// compression.
    /// </summary>
    private ValueTuple<Expression, bool?, object, bool> HandleFunctionZlib_decompress(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_zlib_decompress", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn489", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(byte[]);
        object? expressionConstant = null;
        Expression expression;
        bool usesField = true;

        if (expressions.All(e => e is ConstantExpression))
        {
            var blob = Data.DataUtility.ConvertToByteArr(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            // Decompressing a constant runs now, so a failure on malformed input is raised at
            // translation time.
            expressionConstant = ZlibDecompress(owner, executionOptions, sqlExecutionStep, blob);
            expression = Expression.Constant(expressionConstant, type);
            usesField = false;
        }
        else
        {
            var blob = Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);
            expression = Expression.Call(zlibDecompressMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, blob);
        }

        return new(expression, null, expressionConstant, usesField);
    }

    /// <summary>
    /// Translates zstd compression of a single blob argument, following the same pattern as the
    /// zlib handlers.
    /// </summary>
    private ValueTuple<Expression, bool?, object, bool> HandleFunctionZstd_compress(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_zstd_compress", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn490", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(byte[]);
        object? expressionConstant = null;
        Expression expression;
        bool usesField = true;

        if (expressions.All(e => e is ConstantExpression))
        {
            var blob = Data.DataUtility.ConvertToByteArr(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            expressionConstant = ZstdCompress(owner, executionOptions, sqlExecutionStep, blob);
            expression = Expression.Constant(expressionConstant, type);
            usesField = false;
        }
        else
        {
            var blob = Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);
            expression = Expression.Call(zstdCompressMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, blob);
        }

        return new(expression, null, expressionConstant, usesField);
    }

    /// <summary>
    /// Translates zstd decompression of a single blob argument, following the same pattern as the
    /// zlib handlers.
    /// </summary>
    private ValueTuple<Expression, bool?, object, bool> HandleFunctionZstd_decompress(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_zstd_decompress", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn491", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(byte[]);
        object? expressionConstant = null;
        Expression expression;
        bool usesField = true;

        if (expressions.All(e => e is ConstantExpression))
        {
            var blob = Data.DataUtility.ConvertToByteArr(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            expressionConstant = ZstdDecompress(owner, executionOptions, sqlExecutionStep, blob);
            expression = Expression.Constant(expressionConstant, type);
            usesField = false;
        }
        else
        {
            var blob = Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);
            expression = Expression.Call(zstdDecompressMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, blob);
        }

        return new(expression, null, expressionConstant, usesField);
    }

    /// <summary>
    /// Handles the SQL standard GREATEST and LEAST functions.
    /// </summary>
    /// <remarks>
    /// Numeric operands of different types are widened to the widest type of the
    /// operands. A NULL operand or an empty string makes the result NULL.
    /// </remarks>
    private ValueTuple<Expression, bool?, object, bool> HandleFunctionGreatestLeast(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        // Ordinal match on the lower-case name. Any name other than "greatest" is handled as
        // LEAST.
        var isGreatest = string.Equals(sqlFunctionLowerCase, "greatest", StringComparison.Ordinal);

        CheckIsLicensed(
            owner, executionOptions, sqlExecutionStep,
            isGreatest ? "fenladex_sql_func_greatest" : "fenladex_sql_func_least",
            sqlFunctionLowerCase);

        // At least one operand is required and there is no upper limit.
        CheckParametersMin(owner, executionOptions, sqlExecutionStep, "itgenttn522", expressions, 1, sqlFunctionLowerCase);

        // The result type is settled before the NULL shortcut, so even a NULL result carries the
        // correct type. Mixed operands such as a number and a string are refused here with a
        // validation error.
        var branchType = DetermineGreatestLeastResultType(owner, executionOptions, expressions);

        // Any operand that is known to be NULL makes the whole result NULL.
        if (expressionAndFilters.Any(ef => ef.ExpressionEvaluatesToNull == true
                || ef.Expression.Type == typeof(NullDataType)
                || (ef.Expression is ConstantExpression c && IsNullForGreatestLeast(c.Value))))
        {
            // A known NULL operand yields a typed NULL constant, using NullDataType when no
            // operand type is known. The second item is true and usesField is false, even if other
            // operands read fields.
            return new(
                Expression.Constant(null, branchType == typeof(object) ? typeof(NullDataType) : branchType),
                true, null, false);
        }

        // All constants are folded now. Example: GREATEST(3, 7, 5) with int operands gives result
        // type int?, converted values 3, 7 and 5, and a constant 7 typed int?.
        if (expressions.All(e => e is ConstantExpression))
        {
            var values = new object?[expressions.Length];
            for (int i = 0; i < expressions.Length; i++)
            {
                var value = ((ConstantExpression)expressions[i]).Value;
                // Untyped operands keep their values unconverted, because there is no single type
                // to convert them to.
                values[i] = branchType == typeof(object)
                    ? value
                    : Data.DataUtility.ConvertTo(owner, executionOptions, branchType, value, null, false);
            }

            var constant = GreatestOrLeast(values, isGreatest);
            // The known-null flag is set when folding produced null, which can happen when a
            // converted operand is null or an empty string.
            return new(Expression.Constant(constant, branchType), constant == null, constant, false);
        }
        else
        {
            /*-
             * Each operand is converted to the result type and boxed for
             * GreatestOrLeast; the boxed result is converted back to that type.
             */
            var branchArray = new Expression[expressions.Length];
            // Each operand is converted to the result type first and then boxed, because the
            // runtime helper takes an object array.
            for (int i = 0; i < expressions.Length; i++) {
              var operandCoerced = branchType == typeof(object)
                  ? expressions[i]
                  : Coerce.Convert(owner, executionOptions, sqlExecutionStep, manager, expressions[i], branchType);
              branchArray[i] = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, operandCoerced);
              }

            // The runtime call receives a freshly built object array plus a constant flag that
            // selects greatest or least.
            var nonBranchExpression =
                Expression.Call(
                    greatestOrLeastMethodInfo, Expression.NewArrayInit(typeof(object), branchArray), Expression.Constant(isGreatest, typeof(bool)));

            // The boxed helper result is converted back to the result type, unless that type is
            // object and no unboxing is needed.
            var caseExpression =
                branchType == typeof(object)
                    ? nonBranchExpression
                    : Coerce.Convert(owner, executionOptions, sqlExecutionStep, manager, nonBranchExpression, branchType);

            // The result depends on a row field as soon as any operand does.
            var usesField = expressionAndFilters.Any(ef => ef.UsesField);

            return new(caseExpression, null, null, usesField);
        }
    }

    /// <summary>
    /// Determines the single .NET result type of GREATEST/LEAST, widening numeric
    /// operands to the widest type among them. All operands must be numeric or all
    /// must be text.
    /// </summary>
    private static Type DetermineGreatestLeastResultType(
        GlobalState owner, ExecutionOptions executionOptions, Expression[] expressions)
    {
        // Collects the distinct underlying types. Nullable wrappers are stripped, so int and int?
        // count once, and untyped or NULL operands are skipped.
        var distinct = new List<Type>(expressions.Length);
        foreach (var expression in expressions)
        {
            var type = expression.Type;
            if (type == typeof(object) || type == typeof(NullDataType))
            {
                continue;
            }

            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (!distinct.Contains(underlying))
            {
                distinct.Add(underlying);
            }
        }

        // When only untyped or NULL operands exist, object is returned and callers leave values
        // unconverted.
        if (distinct.Count == 0)
        {
            return typeof(object);
        }

        /*-
         * A single operand type needs no widening; a set that is not
         * homogeneously numeric or string is refused.
         */
        var allNumeric = distinct.Count == 1 || distinct.All(t => Array.IndexOf(numericBranchWideningOrder, t) >= 0);
        // Strings and chars may be mixed with each other and still count as text.
        var allString = distinct.All(t => t == typeof(string) || t == typeof(char));

        // Example: an int operand with a string operand is neither all numeric nor all text, so
        // the comparison is refused and the type list is named in the message. A single distinct
        // type passes as numeric whatever it is.
        if (!allNumeric && !allString)
        {
            var list = string.Join(", ", distinct.Select(t => t.GetReadableName()));
            throw new ValidationException(
                owner, executionOptions, "itgenttn521",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                    "fenladex_objects_of_type_cannot_be_compared_par1").FormatSafe(list),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                    "fenladex_sql_ttn243_hint_par1").FormatSafe(list));
        }

        // The result type is chosen from the distinct types through GetWidestBranchDataType.
        var resultType = GetWidestBranchDataType(distinct);
        // Example: a widest type of int becomes int?, while reference types such as string are
        // returned as they are.
        if (resultType.IsValueType && Nullable.GetUnderlyingType(resultType) == null)
        {
            // Make value types nullable so that a NULL result can be represented.
            resultType = typeof(Nullable<>).MakeGenericType(resultType);
        }

        return resultType;
    }

    /// <summary>
    /// Whether a value is NULL or an empty string for GREATEST and LEAST.
    /// </summary>
    private static bool IsNullForGreatestLeast(object? value)
    {
        // DBNull and a zero-length string are treated like null, so GREATEST('', 'a') yields NULL.
        return value == null || value is DBNull || (value is string stringValue && stringValue.Length == 0);
    }

    /// <summary>
    /// Determines the highest or the lowest of its arguments.
    /// Binary data is compared on its unsigned lexicographic order; all other types
    /// use <see cref="SqlUtility.ValueComparer"/>.
    /// </summary>
    /// <param name="values">Candidate values to evaluate.</param>
    /// <param name="greatest">Whether to determine the highest value instead of the lowest one.</param>
    /// <returns>The determined extremum, or null when at least one candidate value is null or an empty string.</returns>
    public static object? GreatestOrLeast(object?[] values, bool greatest)
    {
        // The first value seeds the result. An empty array returns null, because the loop never
        // runs.
        object? result = null;

        // Any null-like candidate returns null at once, even after a result has been seeded.
        // Example: {3, 7, 5} with greatest seeds 3, takes 7 since 7 > 3, then keeps 7 since 5 < 7.
        for (int i = 0; i < values.Length; i++)
        {
            var candidate = values[i];

            if (IsNullForGreatestLeast(candidate))
            {
                return null;
            }

            if (i == 0)
            {
                result = candidate;
                continue;
            }

            // The unsigned byte order is used only when both the candidate and the current result
            // are byte arrays; any other pairing goes through ValueComparer.
            var comparison =
                candidate is byte[] candidateBytes && result is byte[] resultBytes
                    ? BinaryComparer.CompareUnsigned(candidateBytes, resultBytes)
                    : SqlUtility.ValueComparer.Compare(candidate, result);

            // The comparison is strict, so on ties the earlier value is kept.
            if (greatest ? comparison > 0 : comparison < 0)
            {
                result = candidate;
            }
        }

        return result;
    }

    /// <summary>
    /// Get reconstruction of original text with only one space between tokens.
    /// </summary>
    /// <param name="tree">Parsed tree.</param>
    /// <returns>Text.</returns>
    internal static string GetTextOfTokens(IParseTree tree)
    {
        // The text is built by AppendTokens. It serves as the lookup key for HAVING aggregates, so
        // the same aggregate must yield the same text wherever it appears.
        StringBuilder builder = new StringBuilder();
        AppendTokens(tree, builder);
        return builder.ToString();
    }

    /// <summary>
    /// Resolves an aggregate function used in a HAVING clause to the value
    /// calculated for it during grouping.
    /// </summary>
    /// <param name="owner">Context of the query to execute.</param>
    /// <param name="executionOptions">Context of the query to execute.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="aggregateFunction">Aggregate function in the HAVING clause.</param>
    /// <returns>Expression reading the aggregate value.</returns>
    /// <exception cref="ValidationException">The aggregate function is not available.</exception>
    private ExpressionAndFilter VisitGroupFunctionOfHaving(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.AggregateFunctionContext aggregateFunction)
    {
        // A null HavingAggregates means no aggregates were collected for HAVING, which is treated
        // the same as a missing entry.
        var havingAggregates = queryState.Parser.HavingAggregates;
        if (havingAggregates == null
            || !havingAggregates.TryGetValue(GetTextOfTokens(aggregateFunction), out var aggregate))
        {
            // The original source text is preferred in the error message, falling back to the
            // parse tree text.
            var expressionText = aggregateFunction.GetOriginalText() ?? aggregateFunction.GetText();
            throw new ValidationException(
                owner, executionOptions, "itgensql953",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                    "fenladex_sql_sql953_user_message_par1").FormatSafe(expressionText),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                    "fenladex_sql_sql953_hint_par1").FormatSafe(expressionText));
        }

        // The stored tuple supplies the storage position, the aggregate's .NET type and whether it
        // can never be NULL.
        return ReadValueOfGroup(owner, executionOptions, sqlExecutionStep, aggregate.Item1, aggregate.Item2, aggregate.Item3);
    }

    /// <summary>
    /// Reads the value of an aggregate stored in its fixed position of the fetch storage.
    /// </summary>
    private ExpressionAndFilter ReadValueOfGroup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        int position,
        Type type,
        bool neverNull)
    {
        // Reads from the fetch storage can not be reused.
        ExpressionNodeCache.Recorder.Current?.MarkNotReusable();

        // Reads slot position of the current row's sparse field array. The provider manager is
        // captured as a constant, while owner, options, step and row come from parameters.
        Expression expression = Expression.Call(
            getFieldValueInSparseArrayFromIndexMethodInfo,
            new Expression[]
            {
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                RowParameterExpression,
                Expression.Constant(position, typeof(int))
            });

        // Example: an int aggregate that may be NULL is read as int?, while one flagged never-null
        // stays int. Reference and already nullable types are unchanged.
        var codeType =
            !neverNull
            && type.IsValueType
            && Nullable.GetUnderlyingType(type) == null
                ? typeof(Nullable<>).MakeGenericType(type)
                : type;

        /*-
         * Convert to the type of the aggregate unless it is untyped.
         */
        if (codeType != typeof(object))
        {
            // The stored value comes back untyped, so it is converted to the aggregate's code
            // type.
            expression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expression, codeType);
        }

        // The argument derived from neverNull is false when the aggregate can never be NULL, and
        // null otherwise.
        return new(owner, executionOptions, expression, null, true, false, neverNull ? false : null, default, default, default);
    }

    /// <summary>
    /// Refuses correlated subqueries while HAVING aggregates are being evaluated.
    /// </summary>
    private void RefuseCorrelatedSubqueryInHaving(GlobalState owner, ExecutionOptions executionOptions, bool isCorrelated)
    {
        // Refuses only when both conditions hold: the subquery is correlated and HAVING aggregates
        // are active.
        if (isCorrelated && queryState.Parser.HavingAggregates != null)
        {
            throw new ValidationException(
                owner, executionOptions, "itgensql957",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                    "fenladex_sql_sql957_user_message"),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                    "fenladex_sql_sql957_hint"));
        }
    }

    /// <summary>
    /// Turns an exact filter into an implication operand tree and records whether it involves NULL
    /// tests. It returns null for non-exact filters, constant expressions, any unsupported filter
    /// shape or more than 64 leaves.
    /// </summary>
    private static ImplicationOperand GetImplicationOperand(ExpressionAndFilter condition)
    {
        if (!IsExactFilter(condition) || condition.Expression is ConstantExpression)
        {
            return null;
        }

        var leaves = 0;
        var hasNullTest = false;
        // A SimpleFilter becomes a single leaf and a FilterGroup becomes a combined node. Any
        // other filter data leaves positive null, so no operand is produced.
        var positive =
            condition.Data is SimpleFilter simpleFilter
                ? ToImplicationLeaf(simpleFilter, ref leaves, ref hasNullTest)
                : condition.Data is FilterGroup filterGroup
                    ? ToImplicationNode(filterGroup, ref leaves, ref hasNullTest)
                    : null;

        // The leaf budget caps the size of the tree. A tree with 65 leaves or more is abandoned.
        if (positive is null || leaves > 64)
        {
            return null;
        }

        return new ImplicationOperand(positive, hasNullTest);
    }

    private static ImplicationNode ToImplicationLeaf(
        SimpleFilter filter,
        ref int leaves,
        ref bool hasNullTest)
    {
        // Refuses leaves without a field, with a subquery or an equation operation, or whose
        // operator is neither a comparison nor IS NULL.
        if (filter.Field is null
            || filter.SubQueryObject is not null
            || filter.EquationOperation != EquationOperation.None
            || (!IsComparison(filter.CompareOperator)
                && filter.CompareOperator != CompareOperator.IsNull))
        {
            return null;
        }

        // The leaf is counted before the NULL analysis, so every accepted leaf uses up budget.
        leaves++;

        // IS NULL always counts as a NULL test. A comparison counts as one when its UNKNOWN result
        // does not line up exactly with NULL columns.
        if (filter.CompareOperator == CompareOperator.IsNull
            || !IsUnknownExactlyWhereColumnsAreNull(filter))
        {
            hasNullTest = true;
        }

        return new ImplicationNode(filter);
    }

    /// <summary>
    /// Whether the filter evaluates to UNKNOWN exactly where a column operand is NULL.
    /// A comparison with an empty string does not qualify.
    /// </summary>
    private static bool IsUnknownExactlyWhereColumnsAreNull(SimpleFilter filter)
    {
        // When the first operand is a column, the second may be absent, another column or an
        // orderable non-empty constant. An empty string makes the comparison fail.
        if (filter.Value is DatabaseColumn)
        {
            return filter.Value2 is null
                   || filter.Value2 is DatabaseColumn
                   || (IsOrderableConstant(filter.Value2) && filter.Value2 is not string { Length: 0 });
        }

        // A zero-length string on either side disqualifies, since it is treated apart from column
        // NULLs.
        if ((filter.Value is string { Length: 0 }) || (filter.Value2 is string { Length: 0 }))
        {
            return false;
        }

        return IsNullExactlyWhereColumnIsNull(filter);
    }

    private static ImplicationNode ToImplicationNode(
        FilterGroup group,
        ref int leaves,
        ref bool hasNullTest)
    {
        // Starts empty, and each converted child is folded in through And using that child's
        // logical operator. Child groups are folded before simple filters.
        ImplicationNode node = null;

        if (group.FilterGroups is not null)
        {
            foreach (FilterGroup child in group.FilterGroups)
            {
                var childNode = ToImplicationNode(child, ref leaves, ref hasNullTest);
                // Any unsupported child, or an exceeded leaf budget, aborts the whole group. A
                // group with no children returns null, which the caller also rejects.
                if (childNode is null || leaves > 64)
                {
                    return null;
                }

                node = And(node, child.LogicalOperator, childNode);
            }
        }

        if (group.SimpleFilters is not null)
        {
            foreach (SimpleFilter item in group.SimpleFilters)
            {
                // The leaf count and the NULL-test flag are shared by reference across the whole
                // recursion, so the 64-leaf limit covers the entire tree.
                var itemNode = ToImplicationLeaf(item, ref leaves, ref hasNullTest);
                if (itemNode is null || leaves > 64)
                {
                    return null;
                }

                node = And(node, item.LogicalOperator, itemNode);
            }
        }

        return node;
    }
}
