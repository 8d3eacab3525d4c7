/*
 * Turns SQL function calls for JSON handling, string measurement and similarity, LEFT, LOWER and
 * logarithms into LINQ expression trees. Each handler checks the function's licence key, checks
 * the argument count and then picks one of two paths. When every argument is a ConstantExpression,
 * the result is computed now and returned as a constant, with the last tuple element set to false.
 * Otherwise it builds a call to a runtime method through a stored MethodInfo, passing the owner,
 * options and step parameter expressions. Every handler returns the same four-part tuple: the
 * expression, an optional flag, the folded constant (or null) and whether evaluation is still
 * needed.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Translates the JSON element function, which takes two or three arguments: a source value, a
    /// JSON path and an optional mandatory flag. It folds to a constant string when all supplied
    /// arguments are constants.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionJsonElement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        object? constantResult = null;
        bool shouldEvaluate = true;

        // The licence check runs before argument validation, so an unlicensed call fails even when
        // its arguments are invalid.
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_xmlelement", sqlFunctionLowerCase);

        // Allows two or three arguments. Any other count is reported under the given message code.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn335", expressions, 2, 3, sqlFunctionLowerCase);

        var type = typeof(string);
        // Takes the constant path only if the first two arguments are constants and any third
        // argument is also a constant. A single non-constant argument sends the whole call to the
        // runtime path.
        if (expressions.Length >= 2
            && expressions.Length < 4
            && expressions[0] is ConstantExpression tableNameConstantExpression
            && (tableNameConstantExpression as ConstantExpression) != null
            && expressions[1] is ConstantExpression jsonConstantExpression
            && (jsonConstantExpression as ConstantExpression) != null
            && (expressions.Length == 2
                || expressions[2] is ConstantExpression receiveRowCountConstantExpression
                   && (receiveRowCountConstantExpression as ConstantExpression) != null))
        {
            // The first argument is converted to string. The path value is passed on as an untyped
            // object.
            var csvFilePath = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, tableNameConstantExpression.Value);
            var jsonPath = jsonConstantExpression.Value;
            // When the third argument is absent, the constant path treats mandatory as true.
            var mandatory = expressions.Length > 2 && expressions[2] is ConstantExpression receiveRowCount
                    ? Data.DataUtility.ConvertToBoolean(owner, executionOptions, receiveRowCount.Value)
                    : true;

            // The lookup runs now, at translation time, so any error it raises surfaces while the
            // query is being translated.
            constantResult = JsonElement(owner, executionOptions, sqlExecutionStep, queryState.Manager, csvFilePath, jsonPath, mandatory);

            // The value is already known, so the caller does not need to evaluate the expression
            // again.
            shouldEvaluate = false;

            result = Expression.Constant(constantResult, type);
        }
        else
        {
            // The first argument is coerced to string and the path is boxed to object, matching
            // the runtime method's parameter types.
            var jsonExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            var jsonPathExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(object));
            // Without a third argument, the runtime path passes a null bool? instead of true. The
            // called method decides what a missing flag means.
            var mandatoryExpression
                = expressions.Length > 2
                    ? Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[2], true, null)
                    : Expression.Constant(null, typeof(bool?));

            // The manager is embedded as a constant in the tree, so the compiled expression keeps
            // a reference to the manager instance used now.
            result = Expression.Call(
                stringJsonElementMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                jsonExpression,
                jsonPathExpression,
                mandatoryExpression);
        }

        // The second tuple element is always null for this function.
        return new(result, null, constantResult, shouldEvaluate);
    }

    /// <summary>
    /// Translates the JSON encode function, which takes exactly one argument of any type and
    /// returns a string.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionJsonEncode(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        object? constantResult = null;
        bool shouldEvaluate = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_jsonencode", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn165", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(string);
        // The constant path is used only when the single argument is a ConstantExpression. Its raw
        // value, including null, is passed on without conversion.
        if (expressions.Length == 1 && expressions[0] is ConstantExpression constantsConstantExpression && (constantsConstantExpression as ConstantExpression) != null)
        {
            var constants = constantsConstantExpression.Value;

            // Encoding happens once at translation time, and the resulting string becomes the
            // constant.
            constantResult = JsonEncode(owner, executionOptions, sqlExecutionStep, constants);

            result = Expression.Constant(constantResult, type);
            shouldEvaluate = false;
        }
        else
        {
            // The argument is boxed to object so that values of any type fit the runtime method's
            // parameter.
            var constantsExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

            result = Expression.Call(
                stringJsonEncodeMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                constantsExpression);
        }

        return new(result, null, constantResult, shouldEvaluate);
    }

    /// <summary>
    /// Translates the JSON format function, which takes one argument and re-formats JSON text. It
    /// handles null directly instead of passing it to the formatter.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionJsonFormat(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        bool? booleanResult = null;
        object? constantResult = null;
        bool shouldEvaluate = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_jsonformat", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn399", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(string);
        // Only one argument is allowed, so a constant first argument is enough to fold the call.
        if (expressions[0] is ConstantExpression jsonConstantExpression)
        {
            var constant = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, jsonConstantExpression.Value);

            // A null constant produces a null string without calling the formatter. In that case
            // the constant result stays null and shouldEvaluate stays true.
            if (constant == null)
            {
                result = Expression.Constant(null, type);

                // The second tuple element is set to true here, the same value it gets when the
                // formatted text is empty.
                booleanResult = true;
            }
            else
            {
                var formattedVersion = JsonFormat(owner, executionOptions, sqlExecutionStep, constant);

                result = Expression.Constant(formattedVersion, type);

                constantResult = formattedVersion;
                // For example, if the formatter returns an empty string, the flag becomes true.
                // Any non-empty output sets it to false.
                booleanResult = string.IsNullOrEmpty(formattedVersion);

                shouldEvaluate = false;
            }
        }
        else
        {
            var jsonExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

            // Expression.Condition evaluates only the chosen branch, so the formatter is never
            // called with a null argument at run time.
            result = Expression.Condition(
                Expression.Equal(jsonExpression, Expression.Constant(null, jsonExpression.Type)),
                Expression.Constant(null, type),
                Expression.Call(
                    stringJsonFormatMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    jsonExpression));
        }

        return new(result, booleanResult, constantResult, shouldEvaluate);
    }

    /// <summary>
    /// Translates LEFT(source, length), which returns the first length characters of source as a
    /// string.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionLeft(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        bool? left = null;
        object? constantResult = null;
        bool shouldEvaluate = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_left", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn059", expressions, 2, 2, sqlFunctionLowerCase);

        var type = typeof(string);
        // Both arguments must be constants for the call to fold. Otherwise the runtime method
        // receives both values as objects.
        if (expressions[0] is ConstantExpression sourceExpression && (sourceExpression as ConstantExpression) != null && expressions[1] is ConstantExpression lengthExpression && (lengthExpression as ConstantExpression) != null)
        {
            var source = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, sourceExpression.Value);
            var length = Data.DataUtility.ConvertToInt32(owner, executionOptions, lengthExpression.Value);

            // A null source, or a length that does not convert to an int, gives a null string with
            // the flag set to true. This result stays unfolded (shouldEvaluate remains true).
            if (source == null || !length.HasValue)
            {
                result = Expression.Constant(null, type);
                left = true;
            }
            else
            {
                // Take counts characters, so it never goes past the end of the string. For
                // example, source "abcdef" with length 3 gives "abc", with length 10 gives
                // "abcdef", and a length of zero or less gives "".
                var leftSubstring = new string(source.ToString().Take(length.Value).ToArray());

                result = Expression.Constant(leftSubstring, type);
                constantResult = leftSubstring;
                left = string.IsNullOrEmpty(leftSubstring);

                shouldEvaluate = false;
            }
        }
        else
        {
            var sourceExpr = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));
            var lengthExpr = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(object));

            // At run time only a null source is short-circuited to null. The length value, null or
            // not, is passed on unchanged to the runtime method.
            result = Expression.Condition(
                Expression.Equal(sourceExpr, Expression.Constant(null, sourceExpr.Type)),
                Expression.Constant(null, type),
                Expression.Call(
                    stringLeftMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    sourceExpr,
                    lengthExpr));
        }

        return new(result, left, constantResult, shouldEvaluate);
    }

    /// <summary>
    /// Translates the length function, which returns an int? holding the byte count for binary
    /// values and the character count for everything else.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionLength(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        object? constantResult = null;
        bool shouldEvaluate = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_length", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn014", expressions, 1, 1, sqlFunctionLowerCase);

        // The result type is a nullable int, so a null input can give a null length instead of
        // zero.
        var type = typeof(int?);
        if (expressions.Length == 1 && expressions[0] is ConstantExpression caseConstantExpression && (caseConstantExpression as ConstantExpression) != null)
        {
            // Byte arrays are measured directly, without converting them to text. For example, a
            // 16-byte value gives 16.
            if (caseConstantExpression.Value is byte[] bytes)
            {
                constantResult = bytes == null ? null : bytes.Length;
            }
            else
            {
                var caseConstant = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, caseConstantExpression.Value);
                // Non-binary constants are converted to string first and then measured in UTF-16
                // code units. For example, the number 1234 becomes "1234" and gives 4.
                constantResult = caseConstant == null ? null : caseConstant.Length;
            }

            result = Expression.Constant(constantResult, type);

            shouldEvaluate = false;
        }
        else
        {
            var caseExpression = expressions[0];

            Expression sourceExpr, lengthExpression;

            // The choice depends on the static expression type: only an expression typed exactly
            // as byte[] is measured in bytes.
            if (caseExpression.Type == typeof(byte[]))
            {
                sourceExpr = caseExpression;
                lengthExpression = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, Expression.Property(sourceExpr, byteArrayLengthPropertyInfo));
            }
            else
            {
                sourceExpr = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, caseExpression);
                lengthExpression = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, Expression.Property(sourceExpr, stringLengthPropertyInfo));
            }

            // The Length property is read only in the false branch of the condition, so a null
            // source yields null and is never dereferenced.
            result = Expression.Condition(
                Expression.Equal(sourceExpr, Expression.Constant(null, sourceExpr.Type)),
                Expression.Constant(null, type),
                lengthExpression);
        }

        return new(result, null, constantResult, shouldEvaluate);
    }

    /// <summary>
    /// Translates the Levenshtein function, which takes two values, converts both to strings and
    /// returns an int? edit distance.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionLevenshtein(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        object? constantResult = null;
        bool shouldEvaluate = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_levenshtein", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn441", expressions, 2, 2, sqlFunctionLowerCase);

        var type = typeof(int?);
        Expression text;
        Expression other;
        // Both arguments are converted before the constant check, so even constant arguments must
        // be convertible to string.
        try
        {
            text = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            other = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
        }
        catch
        {
            // Any failure while converting is replaced with a validation error that names the SQL
            // function. The original exception is not kept.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn053",
                StringifyFormat.FormatSafe(
                    ((ITranslator)Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn053_user_message_par1"),
                    sqlFunctionLowerCase));
        }

        // With two constants, the distance is computed now from the raw values converted to
        // string. Null values are passed on as null.
        if (expressions[0] is ConstantExpression textConstantExpression && (textConstantExpression as ConstantExpression) != null && expressions[1] is ConstantExpression otherConstantExpression && (otherConstantExpression as ConstantExpression) != null)
        {
            var rawText = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, textConstantExpression.Value);
            var rawOther = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, otherConstantExpression.Value);

            constantResult = Levenshtein(owner, executionOptions, sqlExecutionStep, rawText, rawOther);

            result = Expression.Constant(constantResult, type);

            shouldEvaluate = false;
        }
        else
        {
            // The runtime call uses the string-coerced expressions built above, not the raw
            // arguments.
            result = Expression.Call(
                stringLevenshteinMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                text,
                other);
        }

        return new(result, null, constantResult, shouldEvaluate);
    }

    /// <summary>
    /// Handles three similarity functions. ngram_dice allows an optional third argument for the
    /// n-gram size. levenshtein_ratio and every other name routed here take exactly two arguments.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionSimilarity(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        // Names are compared ordinally, so sqlFunctionLowerCase must already be lower case. Any
        // name that matches neither string is treated as the trigram dice function.
        var isNGram = string.Equals(sqlFunctionLowerCase, "ngram_dice", StringComparison.Ordinal);
        var isLevenshteinRatio = string.Equals(sqlFunctionLowerCase, "levenshtein_ratio", StringComparison.Ordinal);

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, isNGram ? "fenladex_sql_func_ngram_dice" : isLevenshteinRatio ? "fenladex_sql_func_levenshtein_ratio" : "fenladex_sql_func_trigram_dice", sqlFunctionLowerCase);

        // The upper argument limit is 3 only for ngram_dice. Both other functions take exactly 2.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn442", expressions, 2, isNGram ? 3 : 2, sqlFunctionLowerCase);

        Expression text;
        Expression other;
        try
        {
            text = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            other = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
        }
        catch
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn440",
                StringifyFormat.FormatSafe(
                    ((ITranslator)Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn053_user_message_par1"),
                    sqlFunctionLowerCase));
        }

        Expression result;

        if (isNGram)
        {
            // Without a third argument, the n-gram size defaults to 3.
            var nGramSize = expressions.Length > 2
                    ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2])
                    : Expression.Constant(3, typeof(int?));

            result = Expression.Call(
                stringNgramDiceMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                text,
                other,
                nGramSize);
        }
        else
        {
            // Both two-argument variants share the same parameter list, so only the MethodInfo
            // differs between them.
            result = Expression.Call(
                isLevenshteinRatio ? stringLevenshteinRatioMethodInfo : stringTrigramDiceMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                text,
                other);
        }

        // These functions are never folded, even for constant arguments. The constant slot is
        // always null and evaluation is always required.
        return new(result, null, null, true);
    }

    /// <summary>
    /// Translates log and ln into decimal? logarithms, with an optional base as the second
    /// argument.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionLog(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        object? constantResult = null;
        bool shouldEvaluate = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_log", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn024", expressions, 1, 2, sqlFunctionLowerCase);

        var type = typeof(decimal?);

        // ln accepts exactly one argument, so a second argument is rejected even though the shared
        // count check allowed two.
        if (sqlFunctionLowerCase == "ln" && expressions.Length > 1)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn035",
                StringifyFormat.FormatSafe(
                    ((ITranslator)Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn035_user_message_par1"),
                    sqlFunctionLowerCase));
        }

        // The constant path needs a constant number and, if present, a constant base. Otherwise
        // the whole call is built for run time.
        if (expressions[0] is ConstantExpression caseConstantExpression
            && (caseConstantExpression as ConstantExpression) != null
            && (expressions.Length == 1 || expressions[1] is ConstantExpression))
        {
            var numberConstant = Data.DataUtility.ConvertToDecimal(owner, executionOptions, caseConstantExpression.Value);
            var baseConstant
                = expressions.Length <= 1 ? default(decimal?) : Data.DataUtility.ConvertToDecimal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);

            // A number that does not convert to decimal folds to a null result without calling
            // Log.
            if (!numberConstant.HasValue)
            {
                constantResult = null;
                result = Expression.Constant(constantResult, type);
            }
            else if (!baseConstant.HasValue)
            {
                // With no base, or a base that does not convert, Log receives a null base. How it
                // handles that is up to Log.
                constantResult = Log(owner, executionOptions, sqlExecutionStep, numberConstant.Value, default(decimal?));
                result = Expression.Constant(constantResult, type);
            }
            else
            {
                constantResult = Log(owner, executionOptions, sqlExecutionStep, numberConstant.Value, baseConstant.Value);
                result = Expression.Constant(constantResult, type);
            }

            shouldEvaluate = false;
        }
        else
        {
            var numberExpression = expressions[0];
            // At run time, a missing base becomes the constant e (DecimalEx.Exp(1)), so a
            // single-argument call is a natural logarithm computed by the same method.
            var baseExpression = expressions.Length == 2
                ? Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], true, null)
                : Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, Expression.Constant(DecimalEx.Exp(1), typeof(decimal)), true, null);

            var mathMethodInfo = mathLogDecimalMethodInfo;

            numberExpression = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, numberExpression, true, null);

            // GetValueOrDefault unwraps the nullable number for the call. This is reached only
            // when the number is non-null, because of the condition below.
            var numberExpressionFixed = Expression.Call(numberExpression, nullableDecimalGetValueOrDefaultMethodInfo);

            // If either the number or the base is null, the result is null. Otherwise the decimal
            // log result is converted to the nullable decimal result type.
            result = Expression.Condition(
                Expression.Or(
                    Expression.Equal(numberExpression, Expression.Constant(null, numberExpression.Type)),
                    Expression.Equal(baseExpression, Expression.Constant(null, baseExpression.Type))),
                Expression.Constant(null, type),
                Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    Expression.Call(
                        mathMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        numberExpressionFixed,
                        baseExpression),
                    type));
        }

        return new(result, null, constantResult, shouldEvaluate);
    }

    /// <summary>
    /// Translates LOWER, which takes one argument, converts it to string and returns it in lower
    /// case. Null stays null.
    /// </summary>
    private (
        Expression Expression,
        bool?,
        object?,
        bool) HandleFunctionLower(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
    {
        Expression result;
        object? constantResult = null;
        bool shouldEvaluate = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_lower", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn011", expressions, 1, 1, sqlFunctionLowerCase);

        var type = typeof(string);
        // A single constant argument is lowered at translation time and stored as the constant
        // result.
        if (expressions.Length == 1 && expressions[0] is ConstantExpression caseConstantExpression && (caseConstantExpression as ConstantExpression) != null)
        {
            var caseConstant = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, caseConstantExpression.Value);

            // ToLower() without arguments uses the current culture's casing rules.
            constantResult = caseConstant == null ? null : caseConstant.ToLower();

            result = Expression.Constant(constantResult, type);

            shouldEvaluate = false;
        }
        else
        {
            var caseExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // The null test guards the instance call, so a null string produces null instead of a
            // NullReferenceException.
            result = Expression.Condition(
                Expression.Equal(caseExpression, Expression.Constant(null, caseExpression.Type)),
                Expression.Constant(null, type),
                Expression.Call(caseExpression, stringToLowerMethodInfo));
        }

        return new(result, null, constantResult, shouldEvaluate);
    }
}
