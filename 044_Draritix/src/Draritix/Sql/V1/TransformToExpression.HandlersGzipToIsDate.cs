/*
 * Translates SQL scalar functions into LINQ expression trees, one handler per function from GZIP
 * through IS_DATE. Most handlers check the licence feature and the argument count first, then
 * choose between two paths. If every argument is already a ConstantExpression, the function is
 * evaluated once at translation time and returned as a typed constant. Otherwise a call expression
 * is built over coerced argument expressions, with the owner, execution options and step read from
 * the shared parameter expressions when the compiled tree runs. Each handler returns the same
 * tuple: the expression, a null isNull, the folded value or null, and isVariable, which becomes
 * false only when folding happened.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using DecimalMath;
using ICSharpCode.SharpZipLib.GZip;
using QRCoder;

using System;
using System.Buffers.Text;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Draritix.Sql.V1;

using Draritix.Basics;
using Draritix.Data;
using System.Security.Cryptography;


internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    #region FUNCTION handlers

    /// <summary>
    /// Builds GZIP for a single argument with a byte[] result. A constant argument is compressed
    /// now; any other argument is coerced to a byte array and passed to the method behind
    /// gzipMethodInfo when the tree runs.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionGzip(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        // Left unassigned here because each branch below assigns it exactly once; the compiler
        // enforces that.
        Expression expression;

        // Stays null unless the constant branch folds a value, so callers get null for every
        // non-folded call.
        object constantValue = null;
        // Defaults to true; only a successful constant fold sets it to false.
        var isVariable = true;

        // The licence check runs before argument validation, so an unlicensed function fails on
        // licensing even when its argument count is also wrong.
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_gzip", sqlFunctionLowerCase);
        // Min and max are both 1, so after this call expressions[0] exists and is the only
        // argument.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn466", expressions, 1, 1, sqlFunctionLowerCase);

        // The folded constant below is typed as byte[] explicitly, so a null fold result still
        // gives a byte[]-typed node and not an object-typed one.
        var resultType = typeof(byte[]);

        // With exactly one argument, All here is the same as testing expressions[0] alone.
        if (expressions.All(e => e is ConstantExpression))
        {
            var parameter0Value =
                ((ConstantExpression) expressions[0]).Value;

            // The raw constant is converted with the non-expression DataUtility conversion, which
            // plays the same role at fold time as Coerce.ConvertToByteArray does in the runtime
            // branch.
            var byteArray = DataUtility.ConvertToByteArr(owner, executionOptions, parameter0Value);

            // Gzip is called directly with the translation-time owner, options and step, not
            // through the parameter expressions.
            constantValue = Gzip(owner, executionOptions, sqlExecutionStep, byteArray);

            expression =
                Expression.Constant(constantValue, resultType);

            // Marks the result as precomputed so callers can treat the node as a literal.
            isVariable = false;
        }
        else
        {
            // Coerce wraps the argument so the call below receives byte[] whatever the argument's
            // static type is.
            var argument0Expression =
                Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // OwnerParameterExpression, ExecutionOptionsParameterExpression and
            // SqlExecutionStepParameterExpression are bound when the lambda is invoked, so the
            // runtime call uses the context of that execution.
            expression =
                Expression.Call(
                    gzipMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    argument0Expression
                );
        }

        // isNull is always returned as null from these handlers; nullness is handled inside the
        // expressions or the called methods.
        return (expression, null, constantValue, isVariable);
    }


    /// <summary>
    /// Builds HEX_TO_BLOB, which takes one argument and returns byte[]. The argument is converted
    /// to a string on both paths before it reaches the hex conversion.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionHex_to_blob(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        // Licence feature key and validation code are specific to this function; the pattern
        // matches the other handlers.
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_hex_to_blob", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn467", expressions, 1, 1, sqlFunctionLowerCase);

        var resultType = typeof(byte[]);

        // Folds only when the single argument is a literal; column references or parameters go to
        // the runtime branch.
        if (expressions.All(e => e is ConstantExpression))
        {
            var parameter0Value =
                ((ConstantExpression) expressions[0]).Value;

            // A null constant stays null after ConvertToString, and HexToBlob receives it as is
            // because there is no null guard here.
            var stringToConvert = DataBasicUtility.ConvertToString(owner, executionOptions, parameter0Value);

            // The folded byte[] is stored so callers can read the value without compiling the
            // expression.
            constantValue = HexToBlob(owner, executionOptions, sqlExecutionStep, stringToConvert);

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else
        {
            // Kept uncoerced here; the string coercion is applied inline as the last call
            // argument.
            var argument0Expression =
                expressions[0];

            expression =
                Expression.Call(
                    hexToBlobMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, argument0Expression)
                );
        }

        return (expression, null, constantValue, isVariable);
    }

    /// <summary>
    /// Builds HOUR, which returns the hour component of a date/time argument as int?, or null when
    /// the argument converts to null.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionHour(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_hour", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn038", expressions, 1, 1, sqlFunctionLowerCase);

        // int? makes it possible to return a null hour for a null date.
        var resultType = typeof(int?);

        // The Length check is already guaranteed by the min/max of 1 above, so only the pattern
        // match decides the branch.
        if (expressions.Length == 1 && expressions[0] is ConstantExpression hourCc1Parameter0)
        {
            var parameter0Value =
                hourCc1Parameter0.Value;

            var dateTime = DataUtility.ConvertToDateTime(owner, executionOptions, parameter0Value);

            // For 14:30:00 the fold gives 14; for an input that converts to null it gives null,
            // boxed as object.
            constantValue = !dateTime.HasValue ? null : dateTime.Value.Hour;

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else
        {
            // Coerced to DateTime? so the null comparison and GetValueOrDefault below both apply.
            var argument0Expression =
                Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // The conditional returns a null int? when the date is null and otherwise the Hour of
            // GetValueOrDefault(). The null test comes first, so the default DateTime hour of 0 is
            // never returned for a null input.
            expression =
                Expression.Condition(
                    Expression.Equal(argument0Expression, Expression.Constant(null, argument0Expression.Type)),
                    Expression.Constant(null, resultType),
                    Coerce.Convert(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        Expression.Property(Expression.Call(argument0Expression, nullableDateTimeGetValueOrDefaultMethodInfo), "Hour"),
                        resultType
                    )
                );
        }

        return (expression, null, constantValue, isVariable);
    }


    /// <summary>
    /// Builds HTMLDECODE on one argument with a string result. A null input gives null on both
    /// paths, so the decoder itself is never called with null.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionHtmldecode(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_htmldecode", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn286", expressions, 1, 1, sqlFunctionLowerCase);

        var resultType = typeof(string);

        if (expressions.Length == 1 && expressions[0] is ConstantExpression c1Parameter0)
        {
            var parameter0Value =
                c1Parameter0.Value;

            // The variable is named for encoding but holds the string to decode; ConvertToString
            // turns the literal into the decoder's input type.
            var stringToEncode = DataBasicUtility.ConvertToString(owner, executionOptions, parameter0Value);

            // Null short-circuits to null; for example a NULL literal folds to a null string
            // constant with no decode call.
            constantValue = stringToEncode == null ? null : HtmlDecode(owner, executionOptions, sqlExecutionStep, stringToEncode);

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else
        {
            // String coercion makes the argument's Type string, which the null comparison and the
            // call below depend on.
            var argument0Expression =
                Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // Wrapping the call in a Condition makes the generated code return null for a null
            // input before the method behind stringHtmlDecodeMethodInfo runs.
            expression =
                Expression.Condition(
                    Expression.Equal(argument0Expression, Expression.Constant(null, argument0Expression.Type)),
                    Expression.Constant(null, resultType),
                    Expression.Call(
                        stringHtmlDecodeMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        argument0Expression
                    )
                );
        }

        return (expression, null, constantValue, isVariable);
    }


    /// <summary>
    /// Builds HTMLENCODE on one argument with a string result. Unlike HTMLDECODE, the argument is
    /// not converted to a string in this handler; it is passed on as an object.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionHtmlencode(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_htmlencode", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn285", expressions, 1, 1, sqlFunctionLowerCase);

        var resultType = typeof(string);

        if (expressions.Length == 1 && expressions[0] is ConstantExpression c1Parameter0)
        {
            var parameter0Value =
                c1Parameter0.Value;

            // The raw constant object is handed on unconverted, so HtmlEncode receives whatever
            // CLR type the literal had.
            var stringToEncode = parameter0Value;

            // Null gives null without calling HtmlEncode; any other value, including a number, is
            // passed through.
            constantValue = stringToEncode == null ? null : HtmlEncode(owner, executionOptions, sqlExecutionStep, stringToEncode);

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else
        {
            // Converts to object so the method behind stringHtmlEncodeMethodInfo gets one
            // parameter type whatever the SQL argument type. The null comparison below is then a
            // reference comparison on object.
            var argument0Expression =
                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

            expression =
                Expression.Condition(
                    Expression.Equal(argument0Expression, Expression.Constant(null, argument0Expression.Type)),
                    Expression.Constant(null, resultType),
                    Expression.Call(
                        stringHtmlEncodeMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        argument0Expression
                    )
                );
        }

        return (expression, null, constantValue, isVariable);
    }


    /// <summary>
    /// Builds HTTPGET with one to three arguments. There is no constant branch, so the call is
    /// always emitted, the value stays null and isVariable stays true.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionHttpget(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_httpget", sqlFunctionLowerCase);
        // Allows 1 to 3 arguments; the optional second and third are padded with typed nulls below
        // so the call always has the same arity.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn139", expressions, 1, 3, sqlFunctionLowerCase);

        // Only the first argument is always present, so it is coerced without a length check.
        var argument0Expression =
            Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // A missing second argument becomes a null long?, matching the type Coerce.ConvertToInt64
        // produces when the argument is present.
        var argument1Expression =
              expressions.Length > 1
                  ? Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, expressions[1])
                  : Expression.Constant(null, typeof(long?));

        // The boolean coercion here takes the handler's manager parameter, while the call below
        // embeds queryState.Manager as a constant.
        var argument2Expression =
          expressions.Length > 2
              ? Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, manager, expressions[2], true, null)
              : Expression.Constant(null, typeof(bool?));

        // queryState.Manager is captured as a constant node at translation time, so the compiled
        // tree keeps that instance and does not read it from a parameter.
        var expressionResult =
            Expression.Call(
                httpGetMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                argument0Expression,
                argument1Expression,
                argument2Expression
            );

        expression = expressionResult;

        return (expression, null, constantValue, isVariable);
    }


    /// <summary>
    /// Builds HTTPGET_TEXT with one to four arguments; like HTTPGET it has no constant branch and
    /// is always evaluated at run time.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionHttpget_text(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_httpget_text", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn140", expressions, 1, 4, sqlFunctionLowerCase);

        var argument0Expression =
            Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // When no second argument is given, DEFAULT_HTTP_GET_TEXT_ENCODING is supplied as a string
        // constant, so the runtime method always receives a non-null value in that position.
        var argument1Expression =
            expressions.Length > 1
                ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
                : Expression.Constant(DEFAULT_HTTP_GET_TEXT_ENCODING, typeof(string));

        // The optional third and fourth arguments shift one position compared with HTTPGET,
        // because the string at position 1 comes first.
        var argument2Expression =
            expressions.Length > 2
                ? Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, expressions[2])
                : Expression.Constant(null, typeof(long?));

        var argument3Expression =
            expressions.Length > 3
                ? Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, manager, expressions[3], true, null)
                : Expression.Constant(null, typeof(bool?));

        // Argument order here must match the parameter order of the method behind
        // httpGet_TextMethodInfo: the three context parameters, the manager, then the four
        // function arguments.
        var expressionResult =
            Expression.Call(
                httpGet_TextMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                argument0Expression,
                argument1Expression,
                argument2Expression,
                argument3Expression
            );

        expression = expressionResult;

        return (expression, null, constantValue, isVariable);
    }

    /// <summary>
    /// Builds HTTPPOST with three to five arguments; it always emits a runtime call and never
    /// folds.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionHttppost(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_httppost", sqlFunctionLowerCase);
        // The minimum of 3 guarantees that expressions[0] through [2] exist, so those three are
        // coerced without length checks.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn163", expressions, 3, 5, sqlFunctionLowerCase);

        var argument0Expression =
            Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        var argument1Expression =
            Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

        // The third argument is coerced to byte[], so string or other values are converted before
        // the call.
        var argument2Expression =
            Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[2]);

        // Optional positions 3 and 4 become typed nulls when absent, keeping a fixed ten-argument
        // call.
        var argument3Expression =
              expressions.Length > 3
                  ? Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, expressions[3])
                  : Expression.Constant(null, typeof(long?));

        var argument4Expression =
              expressions.Length > 4
                  ? Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, manager, expressions[4], true, null)
                  : Expression.Constant(null, typeof(bool?));

        var expressionResult =
            Expression.Call(
                httpPostMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                argument0Expression,
                argument1Expression,
                argument2Expression,
                argument3Expression,
                argument4Expression
            );

        expression = expressionResult;

        return (expression, null, constantValue, isVariable);
    }


    /// <summary>
    /// Builds INITCAP on one argument with a string result, folding when the argument is a literal.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionInitcap(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_initcap", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn468", expressions, 1, 1, sqlFunctionLowerCase);

        var resultType =
            typeof(string);

        // The test looks only at expressions[0]; the count check above has already limited the
        // call to one argument.
        if (expressions[0] is ConstantExpression initcapCc1Parameter0)
        {
            var parameter0Value =
                initcapCc1Parameter0.Value;

            var stringValue = DataBasicUtility.ConvertToString(owner, executionOptions, parameter0Value);

            // No null guard is applied here or in the runtime branch, so a null string reaches
            // Initcap directly.
            constantValue = Initcap(owner, executionOptions, sqlExecutionStep, stringValue);

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else
        {
            // The converted string expression is passed straight to the method behind
            // stringInitcapMethodInfo without a null condition.
            var argument0Expression =
                Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            expression =
                Expression.Call(
                    stringInitcapMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    argument0Expression
                );
        }

        return (expression, null, constantValue, isVariable);
    }



    /// <summary>
    /// Builds INSTR with two to four arguments: two strings, then an optional start position and an
    /// optional occurrence number. Both optional values default to 1.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionInstr(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_instr", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn037", expressions, 2, 4, sqlFunctionLowerCase);

        var resultType = typeof(int?);

        // Folds only when both strings are literals and each optional argument present is a
        // literal. For instr('banana','an') this holds with Length 2, so both defaults apply.
        if (expressions[0] is ConstantExpression instrCc2Parameter0 && expressions[1] is ConstantExpression instrCc2Parameter1
            && (expressions.Length == 2 || expressions[2] == null || expressions[2] is ConstantExpression)
            && (expressions.Length <= 3 || expressions[3] == null || expressions[3] is ConstantExpression))
        {
            var stringValue =
                DataBasicUtility.ConvertToString(owner, executionOptions, instrCc2Parameter0.Value);

            var valueToSearch =
                DataBasicUtility.ConvertToString(owner, executionOptions, instrCc2Parameter1.Value);

            // A constant whose conversion gives null also becomes 1 through the ?? fallback, so
            // instr('banana','an',NULL) folds with start 1.
            var startPosition =
                expressions.Length > 2
                    ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression) expressions[2]).Value) ?? 1
                    : 1;

            // The same fallback applies to the occurrence number; with the start at 1 and the
            // occurrence at 2, the fold looks for the second match.
            var nthAppearance =
                expressions.Length > 3
                    ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression) expressions[3]).Value) ?? 1
                    : 1;

            // The folded call receives plain ints, while the runtime method receives int?
            // expressions.
            constantValue = Instr(owner, executionOptions, sqlExecutionStep, queryState.Manager, stringValue, valueToSearch, startPosition, nthAppearance);

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else
        {
            // Any exception from coercing the four arguments or building the call is replaced by
            // the ValidationException below; the original exception is not kept.
            try
            {
                var string1Expression =
                    Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                var string2Expression =
                    Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

                // When absent, the start position is a literal 1 of type int? to match the coerced
                // type. When present, a null value is passed on as null and is not replaced by 1,
                // unlike the constant branch.
                var int1Expression =
                      expressions.Length > 2
                          ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2])
                          : Expression.Constant(1, typeof(int?));

                var int2Expression =
                      expressions.Length > 3
                          ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[3])
                          : Expression.Constant(1, typeof(int?));

                expression =
                    Expression.Call(
                        stringInstrMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        Expression.Constant(queryState.Manager),
                        string1Expression,
                        string2Expression,
                        int1Expression,
                        int2Expression
                        );
            }
            catch
            {
                // The message is looked up by translation key and formatted with the lower-cased
                // function name, so the user sees which function had bad arguments.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn051",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn051_user_message_par1").FormatSafe(sqlFunctionLowerCase));
            }
        }

        return (expression, null, constantValue, isVariable);
    }

    /// <summary>
    /// Builds IS_BOOLEAN on one argument with a bool? result, folding when the argument is a
    /// literal.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionIs_boolean(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_boolean", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn251", expressions, 1, 1, sqlFunctionLowerCase);

        var resultType = typeof(bool?);

        if (expressions[0] is ConstantExpression isBooleanCc1Parameter0)
        {
            var parameter0Value =
                isBooleanCc1Parameter0.Value;

            // The raw constant is passed as an object with no conversion, so IsBoolean inspects
            // the literal's own value.
            constantValue = IsBoolean(owner, executionOptions, sqlExecutionStep, parameter0Value);

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;

        }
        else
        {
            // Boxing to object gives the method behind isBooleanMethodInfo one parameter type for
            // any column type.
            var argument0Expression =
                Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);

            expression =
                Expression.Call(
                    isBooleanMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    argument0Expression
                );
        }

        return (expression, null, constantValue, isVariable);
    }


    /// <summary>
    /// Builds IS_DATE with an optional second argument, converted to a string, that is passed to
    /// IsDate alongside the value. It has three branches: both arguments constant, a single
    /// constant argument, or a runtime call.
    /// </summary>
    private (Expression expression, bool? isNull, object value, bool isVariable) HandleFunctionIs_date(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;

        object constantValue = null;
        var isVariable = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_date", sqlFunctionLowerCase);
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn252", expressions, 1, 2, sqlFunctionLowerCase);

        var resultType = typeof(bool?);

        // When there are two arguments, both must be literals to fold; if only one is a literal,
        // control falls through to the runtime branch.
        if (expressions.Length == 2 && expressions[0] is ConstantExpression isDateCc2Parameter0 && expressions[1] is ConstantExpression isDateCc2Parameter1)
        {
            var parameter0Value =
                isDateCc2Parameter0.Value;

            // Only the second argument is converted to a string; the first keeps its raw constant
            // value as an object.
            var parameter1Value =
                DataBasicUtility.ConvertToString(owner, executionOptions, isDateCc2Parameter1.Value);

            constantValue =
                IsDate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    parameter0Value,
                    parameter1Value
                );

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else if (expressions.Length == 1 && expressions[0] is ConstantExpression isDateCc1Parameter0)
        {
            var parameter0Value =
                isDateCc1Parameter0.Value;

            // A null string stands for the missing second argument, the same value the runtime
            // branch supplies.
            const string parameter1Value = null;

            constantValue =
                IsDate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    parameter0Value,
                    parameter1Value
                );

            expression =
                Expression.Constant(constantValue, resultType);

            isVariable = false;
        }
        else
        {
            // The value is boxed to object so any argument type can be tested.
            var argument0Expression =
                Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // Only a second argument that is present is coerced; otherwise a null typed as string
            // keeps the call's signature.
            var argument1Expression =
                expressions.Length == 2
                    ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
                    : Expression.Constant(null, typeof(string));

            // Like INSTR and the HTTP functions, this call embeds queryState.Manager as a
            // constant, matching the manager passed in the folded branches.
            expression =
                Expression.Call(
                    isDateMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(queryState.Manager),
                    argument0Expression,
                    argument1Expression
                );
        }

        return (expression, null, constantValue, isVariable);
    }

    #endregion

}
