/*
 * Turns SQL calls to RPAD, RTRIM, RTRIMTEXT, SECOND, SHA1, SHA256, SHA384, SHA512, SHORTEN and
 * SIGN into LINQ expression trees, with one handler per function. Each handler calls
 * CheckIsLicensed and then checks the argument count. When the arguments it depends on are all
 * ConstantExpression nodes, it computes the result at translation time and embeds it as a
 * constant. Otherwise it builds a call to a helper through a stored MethodInfo, passing the shared
 * owner, options and step parameter expressions so the work runs when the compiled tree is
 * evaluated. Every handler returns the expression, an optional null hint, the folded constant if
 * any, and the reuse flag.
 */
using System.Collections;
using System.Reflection;
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using System.Linq.Expressions;
using static Draritix.Sql.V1.ExpressionUtility;

namespace Draritix.Sql.V1;

/// <summary>
/// SQL expression transformation to a .NET expression.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// RPAD
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionRpad(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        // Starts true and is cleared only when the result has been folded into a constant; the
        // runtime branch leaves it true.
        bool canReuse = true;

        // The license check comes before the argument-count check, so it is evaluated even for a
        // call with the wrong number of arguments.
        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_rpad",
            sqlFunctionLowerCase);

        // RPAD takes two or three arguments: the text, the total length and an optional pad
        // pattern.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn437",
            expressions,
            2,
            3,
            sqlFunctionLowerCase);

        Type resultType = typeof(string);
                    
        // Folding needs the text and the length to be constants, plus the pattern when one is
        // given; a column in any position sends the call to the runtime branch.
        if (expressions[0] is ConstantExpression constantExpression1
            && expressions[1] is ConstantExpression constantExpression2
            && (expressions.Length <= 2 || expressions[2] is ConstantExpression)
            )
        {
            string value = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression1.Value);
            // The length is an int? and is handed to PadRight unchanged, so PadRight decides what
            // a missing length means.
            int? padTotalLength = Data.DataUtility.ConvertToInt32(owner, executionOptions, constantExpression2.Value);
            // Without a third argument the pattern defaults to a single space; for example
            // RPAD('ab', 5) passes "ab", 5 and " " to PadRight.
            string padPattern = expressions.Length > 2
                ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[2]).Value)
                : " ";

            resultConstant = PadRight(owner, executionOptions, sqlExecutionStep, value, padTotalLength, padPattern);
            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            // Each argument is coerced to the type the helper takes (string, int, string), because
            // Expression.Call rejects arguments whose types do not fit the method signature.
            Expression argument1Expression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            Expression padTotalLengthExpression = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[1]);
            Expression padPatternExpression = expressions.Length > 2
                ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2])
                : Expression.Constant(" ", typeof(string));

            // No null check wraps this call, unlike RTRIM or SHORTEN, so a null text reaches
            // PadRight at run time.
            resultExpression = Expression.Call(
                padRightMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                argument1Expression,
                padTotalLengthExpression,
                padPatternExpression);
        }

        // RPAD never sets a null hint; the second tuple item stays null, which leaves nullness
        // undetermined.
        return (resultExpression, default(bool?), resultConstant, canReuse);
    }

    /// <summary>
    /// RTRIM
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionRtrim(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        bool? resultIsNull;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_rtrim",
            sqlFunctionLowerCase);

        // RTRIM accepts one or two arguments: the text and an optional set of characters to strip.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn007",
            expressions,
            1,
            2,
            sqlFunctionLowerCase);

        Type resultType = typeof(string);
                    
        // Only the single-argument form is folded; RTRIM with a second argument goes to the
        // runtime branch even when both arguments are constants.
        if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
        {
            var value = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

            // A null or empty constant folds to a null result and sets the null hint to true.
            if (string.IsNullOrEmpty(value))
            {
                resultConstant = null;
                resultIsNull = true;
            }
            else
            {
                // Only the space character is stripped here, so 'ab  ' becomes 'ab' while a
                // trailing tab stays.
                var calculatedValue = value.TrimEnd(' ');

                resultConstant = calculatedValue;
                canReuse = false;

                // A value made only of spaces trims to "", which is kept as the constant but still
                // reported as null by this hint.
                resultIsNull = string.IsNullOrEmpty(calculatedValue);
            }

            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            Expression argument1Expression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            // Without a second argument the strip set defaults to a single space, matching the
            // folded branch.
            Expression removeOnlyTextExpression = expressions.Length > 1
                ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
                : Expression.Constant(" ", typeof(string));

            // Expression.Condition evaluates only the chosen branch, so a null string yields null
            // and never reaches the trim call. The second argument becomes a character array, so
            // each of its characters is stripped on its own: with 'xy', any trailing run of x and
            // y characters is removed.
            resultExpression = Expression.Condition(
                Expression.Equal(argument1Expression, Expression.Constant(null, argument1Expression.Type)),
                Expression.Constant(null, resultType),
                Expression.Call(
                    argument1Expression,
                    stringTrimEndMethodInfo,
                    Coerce.ConvertToCharArray(owner, executionOptions, sqlExecutionStep, removeOnlyTextExpression)));

            // The runtime value cannot be known during translation, so the null hint is left
            // undetermined.
            resultIsNull = default(bool?);
        }

        return (resultExpression, resultIsNull, resultConstant, canReuse);
    }

    /// <summary>
    /// RTRIMTEXT
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionRtrimtext(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        bool? resultIsNull;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_rtrimtext",
            sqlFunctionLowerCase);

        // Only a minimum of one argument is enforced, so any number of trim texts may follow the
        // value.
        CheckParametersMin(owner, executionOptions, sqlExecutionStep, "itgenttn312", expressions, 1, sqlFunctionLowerCase);

        Type resultType = typeof(string);
                    
        // Folding needs every argument to be a constant, not just the value.
        if (expressions.All(e => e is ConstantExpression))
        {
            string value = DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ((ConstantExpression)expressions[0]).Value);

            string calculatedValue;

            // A null or empty value goes straight to null without looking at the trim texts.
            if (string.IsNullOrEmpty(value))
                calculatedValue = null;
            else
            if (expressions.Length == 1)
            {
                // The parameterless TrimEnd removes all trailing white space, not only spaces as
                // RTRIM's folded branch does.
                calculatedValue = value.TrimEnd();
            }
            else
            {
                // Collects the texts to strip from the end; the capacity is sized from the
                // argument count.
                HashSet<string> trimIfFoundHashOnEnd = new HashSet<string>(expressions.Length);

                for (int i = 1; i < expressions.Length; i++)
                {
                    ConstantExpression trimIfFoundConstantExpression = (ConstantExpression)expressions[i];
                    string trimIfFoundText = DataBasicUtility.ConvertToString(owner, executionOptions, trimIfFoundConstantExpression.Value);

                    // Null or empty texts never enter the set, and duplicates collapse:
                    // RTRIMTEXT(v, 'ab', '', 'ab') yields a set holding only "ab".
                    if (!string.IsNullOrEmpty(trimIfFoundText))
                    {
                        trimIfFoundHashOnEnd.Add(trimIfFoundText);
                    }
                }

                // RTrimText receives the value and the set and does the stripping.
                calculatedValue = RTrimText(owner, executionOptions, sqlExecutionStep, value, trimIfFoundHashOnEnd);
            }
            
            resultExpression = Expression.Constant(calculatedValue, resultType);
            resultConstant = calculatedValue;
            canReuse = false;
            // The hint is true both for a null result and for an empty string left after trimming.
            resultIsNull = string.IsNullOrEmpty(calculatedValue);
        }
        else
        {
            Expression argument1Expression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            // ToArray materializes the remaining arguments once, because the sequence is
            // enumerated twice below: by All, and then by Cast/Select or Select.
            IEnumerable<Expression> argumentsExceptFirstExpression = expressions.Skip(1).ToArray();

            Expression hashExpression;

            // All returns true for an empty sequence, so a lone non-constant argument also takes
            // this branch and seeds the set from an empty array, whereas the folded
            // single-argument form uses TrimEnd().
            if (argumentsExceptFirstExpression.All(e => e is ConstantExpression))
            {
                object[] argumentArray =
                    ((IEnumerable)argumentsExceptFirstExpression).Cast<ConstantExpression>()
                    .Select(cex => cex.Value).ToArray();

                // The set is built once during translation and embedded as a constant node, so
                // every evaluation shares the same HashSet instance.
                hashExpression = Expression.Constant(LTrimTextSeedHashset(owner, executionOptions, sqlExecutionStep, argumentArray), typeof(HashSet<string>));
            }
            else
            {
                // If any trim text is not constant, the texts are boxed into an object[] at run
                // time and the set is rebuilt on each evaluation.
                NewArrayExpression argumentArrayExpression =
                    Expression.NewArrayInit(
                         typeof(object),
                         argumentsExceptFirstExpression.Select(e =>
                             Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, e))
                     );

                hashExpression = Expression.Call(
                    LTrimTextHashsetMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    argumentArrayExpression);
            }

            // This block-scoped variable holds the set, so the set expression is evaluated once
            // per evaluation, before RTrimText is called.
            var hashExpressionParameter = Expression.Variable(typeof(HashSet<String>));
            
            resultExpression = Expression.Block(
                new ParameterExpression[] { hashExpressionParameter },
                Expression.Assign(
                    hashExpressionParameter,
                    hashExpression),
                Expression.Call(
                    RTrimTextMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    argument1Expression,
                    hashExpressionParameter
                    )
            );

            resultIsNull = default(bool?);
        }

        return (resultExpression, resultIsNull, resultConstant, canReuse);
    }

    /// <summary>
    /// SECOND
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionSecond(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_second",
            sqlFunctionLowerCase);

        // SECOND accepts exactly one argument.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn432",
            expressions,
            1,
            1,
            sqlFunctionLowerCase);

        // int? lets a null date produce a null result of the same type as a real second.
        Type resultType = typeof(int?);
                    
        if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
        {
            // Example: a constant that converts to 14:05:37 folds to 37, and one that converts to
            // null folds to null.
            DateTime? tmp = DataUtility.ConvertToDateTime(owner, executionOptions, constantExpression.Value);

            if (tmp == null) resultConstant = null;
            else resultConstant = tmp.Value.Second;

            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            // The coerced value is compared below with a null constant of its own type, then
            // unwrapped with GetValueOrDefault.
            Expression argumentExpression = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // GetValueOrDefault runs only in the non-null branch; its Second (0 to 59) is an int
            // and is converted to int?, because both branches of a condition must have the same
            // type.
            resultExpression = Expression.Condition(
                Expression.Equal(argumentExpression, Expression.Constant(null, argumentExpression.Type)),
                Expression.Constant(null, resultType),
                Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    Expression.Property(
                        Expression.Call(argumentExpression, nullableDateTimeGetValueOrDefaultMethodInfo),
                        "Second"),
                    resultType));
        }

        return (resultExpression, default(bool?), resultConstant, canReuse);
    }

    /// <summary>
    /// SHA1
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionSha1(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_sha1",
            sqlFunctionLowerCase);

        // SHA1 accepts exactly one argument.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn358",
            expressions,
            1,
            1,
            sqlFunctionLowerCase);

        Type resultType = typeof(string);
                    
        // The constant goes to Sha1 as its raw value, with no string conversion first.
        if (expressions[0] is ConstantExpression constantExpression1)
        {
            object value = constantExpression1.Value;

            resultConstant = Sha1(owner, executionOptions, sqlExecutionStep, queryState.Manager, value);
            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            // queryState.Manager is captured as a constant node at translation time, and the
            // argument is coerced to object. No null check is built, so a null input is passed to
            // the helper.
            resultExpression = Expression.Call(
                stringSha1MethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]));
        }

        return (resultExpression, default(bool?), resultConstant, canReuse);
    }

    /// <summary>
    /// SHA256
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionSha256(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_sha256",
            sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn359",
            expressions,
            1,
            1,
            sqlFunctionLowerCase);

        Type resultType = typeof(string);
                    
        // Same shape as SHA1, with Sha256 for the folded value and stringSha256MethodInfo at run
        // time.
        if (expressions[0] is ConstantExpression constantExpression1)
        {
            object value = constantExpression1.Value;

            resultConstant = Sha256(owner, executionOptions, sqlExecutionStep, queryState.Manager, value);
            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            resultExpression = Expression.Call(
                stringSha256MethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]));
        }

        return (resultExpression, default(bool?), resultConstant, canReuse);
    }

    /// <summary>
    /// SHA384
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionSha384(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_sha384",
            sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn360",
            expressions,
            1,
            1,
            sqlFunctionLowerCase);

        Type resultType = typeof(string);
                    
        // Same shape as SHA1, with Sha384 for the folded value and stringSha384MethodInfo at run
        // time.
        if (expressions[0] is ConstantExpression constantExpression1)
        {
            object value = constantExpression1.Value;

            resultConstant = Sha384(owner, executionOptions, sqlExecutionStep, queryState.Manager, value);
            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            resultExpression = Expression.Call(
                stringSha384MethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]));
        }

        return (resultExpression, default(bool?), resultConstant, canReuse);
    }

    /// <summary>
    /// SHA512
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionSha512(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_sha512",
            sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn361",
            expressions,
            1,
            1,
            sqlFunctionLowerCase);

        Type resultType = typeof(string);
                    
        // Same shape as SHA1, with Sha512 for the folded value and stringSha512MethodInfo at run
        // time.
        if (expressions[0] is ConstantExpression constantExpression1)
        {
            object value = constantExpression1.Value;

            resultConstant = Sha512(owner, executionOptions, sqlExecutionStep, queryState.Manager, value);
            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            resultExpression = Expression.Call(
                stringSha512MethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]));
        }

        return (resultExpression, default(bool?), resultConstant, canReuse);
    }

    /// <summary>
    /// SHORTEN
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionShorten(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_shorten",
            sqlFunctionLowerCase);

        // SHORTEN takes two or three arguments: the value, the maximum total length and an
        // optional cutout pattern.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn391",
            expressions,
            2,
            3,
            sqlFunctionLowerCase);

        Type resultType = typeof(string);

        // The length tests repeat the bounds just checked; the rest require the value and the
        // length, plus the pattern when present, to be constants.
        if (expressions.Length >= 2 && expressions.Length < 4 && (
            expressions[0] is ConstantExpression &&
                expressions[1] is ConstantExpression
            ) && (expressions.Length == 2 ||
                expressions[2] is ConstantExpression
            )
        )
        {
            var constantExpression1 = (ConstantExpression)expressions[0];
            var constantExpression2 = (ConstantExpression)expressions[1];
            // Left null for the two-argument form, which selects the default pattern below.
            var constantExpression3 = expressions.Length > 2 ? (ConstantExpression)expressions[2] : null;

            var value = DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                constantExpression1.Value);

            var maxLengthTotal = DataUtility.ConvertToInt32(
                owner,
                executionOptions,
                constantExpression2.Value);

            // For example, SHORTEN(v, 10) passes v, 10 and "..." to CutOut.
            string cutoutPattern = constantExpression3 != null
                ? DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression3.Value)
                : "...";

            // Unlike the runtime branch, this branch does not screen out a null value; it goes to
            // CutOut as it is.
            resultConstant =
                CutOut(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    value,
                    maxLengthTotal,
                    cutoutPattern
                    );

            canReuse = false;

            resultExpression = Expression.Constant(resultConstant, resultType);
        }
        else
        {
            Expression valueExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            Expression maxLengthTotalExpression = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[1]);

            Expression cutoutPatternExpression = expressions.Length > 2
                ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2])
                : Expression.Constant("...", typeof(String));

            // A null value gives a null string without calling CutOut, and the length and pattern
            // are evaluated only in the call branch.
            resultExpression = Expression.Condition(
                Expression.Equal(valueExpression, Expression.Constant(null, valueExpression.Type)),
                Expression.Constant(null, resultType),
                Expression.Call(
                    cutOutMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    valueExpression,
                    maxLengthTotalExpression,
                    cutoutPatternExpression));
        }

        return (resultExpression, default(bool?), resultConstant, canReuse);
    }

    /// <summary>
    /// SIGN
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionSign(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object resultConstant = null;
        bool canReuse = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_sign",
            sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn236",
            expressions,
            1,
            1,
            sqlFunctionLowerCase);

        // int? lets a null input produce a null result of the same type as a real sign.
        Type resultType = typeof(int?);
                    
        if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
        {
            // Math.Sign on a decimal returns -1, 0 or 1, so a constant -3.5 folds to -1, 0 folds
            // to 0, and a null conversion folds to null.
            decimal? tmp = DataUtility.ConvertToDecimal(owner, executionOptions, constantExpression.Value);

            if (tmp == null) resultConstant = null;
            else resultConstant = Math.Sign(tmp.Value);

            resultExpression = Expression.Constant(resultConstant, resultType);
            canReuse = false;
        }
        else
        {
            Expression argument1Expression = expressions[0];
            MethodInfo methodInfo = mathSignDecimalMethodInfo;

            // The decimal coercion also takes queryState.Manager, and its result is the nullable
            // value tested against null below.
            argument1Expression = Coerce.ConvertToDecimal(
                owner, executionOptions, sqlExecutionStep,
                queryState.Manager,
                argument1Expression);

            // Unwraps the nullable decimal; this node sits only in the non-null branch, so it
            // never sees a null.
            Expression valueExpression = Expression.Call(
                argument1Expression,
                nullableDecimalGetValueOrDefaultMethodInfo
            );

            // Math.Sign returns an int, which is converted to int? so that both branches have the
            // result type.
            resultExpression = Expression.Condition(
                Expression.Equal(argument1Expression, Expression.Constant(null, argument1Expression.Type)),
                Expression.Constant(null, resultType),
                Coerce.Convert(
                    owner,
                    executionOptions, sqlExecutionStep,
                    queryState.Manager,
                    Expression.Call(
                        methodInfo,
                        valueExpression
                    ),
                    resultType));
        }

        return (resultExpression, default(bool?), resultConstant, canReuse);
    }
}
