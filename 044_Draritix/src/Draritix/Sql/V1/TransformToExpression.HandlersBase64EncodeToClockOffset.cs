/*
 * Turns calls to a set of SQL scalar functions into LINQ expression trees. Every handler first
 * calls CheckIsLicensed and then ExpressionUtility.CheckParametersMinMaxForFunction, and both run
 * before any argument is indexed or converted. When all needed arguments are ConstantExpression
 * nodes, most handlers compute the result at translation time. They return it both as a typed
 * constant and as the calculated value, with evaluateAtRuntime cleared. Otherwise they coerce the
 * arguments and emit Expression.Call on a cached MethodInfo, passing the shared owner, execution
 * options and execution step parameter expressions, which the compiled query fills in when it
 * runs.
 */
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Takes exactly one argument and yields a string. A constant argument is turned into a
        /// byte array and encoded now. Any other argument is coerced to a byte array expression and
        /// encoded by EncodeBase64MethodInfo when the query runs. The filtered slot is always
        /// returned as null.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionBase64_encode(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression rewrittenExpression;
            object calculatedValue = null;
            // Starts true and is cleared only on the constant-folding path, which tells the caller
            // that calculatedValue already holds the final result.
            bool evaluateAtRuntime = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_base64_encode", sqlFunctionLowerCase);

            // The limits of 1 and 1 allow exactly one argument, so the later uses of
            // expressions[0] cannot go out of range.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn190", expressions, 1, 1, sqlFunctionLowerCase);

            Type withTypeResult = typeof(string);

            // With a single argument this test only checks whether that argument is a literal. A
            // parameter or column reference sends the call to the runtime branch.
            if (expressions.All(e => e is ConstantExpression))
            {
                var byteArrayValue = DataUtility.ConvertToByteArr(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                calculatedValue = EncodeBase64(owner, executionOptions, sqlExecutionStep, byteArrayValue);
                // The constant is typed as string explicitly, so a null encoding result still
                // carries the string type rather than object.
                rewrittenExpression = Expression.Constant(calculatedValue, withTypeResult);
                evaluateAtRuntime = false;
            }
            else
            {
                // The coercion wraps the argument so that its type matches the byte array
                // parameter that EncodeBase64MethodInfo expects.
                var p1StringL = Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);

                rewrittenExpression =
                        Expression.Call(
                            EncodeBase64MethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            p1StringL);
            }

            return (rewrittenExpression, null, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// Accepts one or two arguments, a URL or path and an optional postfix, and returns a
        /// string. Both branches always pass two string values to Basename, using null when the
        /// postfix is absent, so one method signature serves both arities.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionBasename(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression rewrittenExpression;
            object calculatedValue = null;
            bool evaluateAtRuntime = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_basename", sqlFunctionLowerCase);

            // The limits of 1 and 2 mean that expressions[1] may only be read after the length
            // check below.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn235", expressions, 1, 2, sqlFunctionLowerCase);

            Type withTypeResult = typeof(string);

            if (expressions.All(e => e is ConstantExpression))
            {
                var urlOrPathL = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                string postfix;
                // Reads the second constant only when the caller supplied it. For example,
                // basename(x) leaves the postfix as null, while basename(x, '.txt') converts
                // '.txt' to a string.
                if (expressions.Length >= 2)
                {
                    postfix = Basics.DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
                }
                else
                    postfix = null;

                calculatedValue = Basename(owner, executionOptions, sqlExecutionStep, urlOrPathL, postfix);
                rewrittenExpression = Expression.Constant(calculatedValue, withTypeResult);
                evaluateAtRuntime = false;
            }
            else
            {
                var urlOrPathL = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                Expression postfixL;
                // A missing postfix becomes a null constant typed as string, because
                // Expression.Call needs an argument whose type matches the method parameter, and
                // an untyped null would be object.
                if (expressions.Length >= 2)
                {
                    postfixL = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                }
                else
                    postfixL = Expression.Constant(null, typeof(string));

                rewrittenExpression =
                        Expression.Call(
                            BasenameMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            urlOrPathL,
                            postfixL);
            }

            return (rewrittenExpression, null, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// Takes exactly one argument of any type and returns int?. Unlike the string handlers,
        /// this one also reports whether the folded result is null through the filtered slot.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionBit_length(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression rewrittenExpression;
            bool? filtered;
            object calculatedValue = null;
            bool evaluateAtRuntime = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_bit_length", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn142", expressions, 1, 1, sqlFunctionLowerCase);

            Type withTypeResult = typeof(int?);

            if (expressions.All(e => e is ConstantExpression))
            {
                // The constant is normalised by DataUtility.ConvertToObject before the null test.
                // A null value short-circuits to a null result, so BitLength is never called with
                // null.
                var valueL = DataUtility.ConvertToObject(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                if (valueL == null)
                    calculatedValue = null;
                else
                    calculatedValue = BitLength(owner, executionOptions, sqlExecutionStep, valueL);

                // Typing the constant as int? lets a null result and a numeric result share the
                // same expression type.
                rewrittenExpression = Expression.Constant(calculatedValue, withTypeResult);
                evaluateAtRuntime = false;
                // Filtered is true exactly when the folded value is null, for example
                // bit_length(null), and false for any computed length.
                filtered = calculatedValue == null;
            }
            else
            {
                // The argument is boxed to object, so an argument of any static type fits the
                // object parameter of bitLengthMethodInfo without a type-specific overload.
                var valueL = Expression.Convert(expressions[0], typeof(object));

                rewrittenExpression =
                        Expression.Call(
                            bitLengthMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            valueL);
                // On the runtime path nullness is not known at translation time, so filtered is
                // left undetermined.
                filtered = null;
            }

            return (rewrittenExpression, filtered, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// Accepts a byte value and an optional character set name, and returns text. When the
        /// character set is omitted, both branches fall back to
        /// TransformToExpression.DEFAULT_HTTP_GET_TEXT_ENCODING. The manager from queryState is
        /// passed to BlobToText in both branches.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionBlob_to_text(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression rewrittenExpression;
            bool? filtered;
            object calculatedValue = null;
            bool evaluateAtRuntime = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_blob_to_text", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn459", expressions, 1, 2, sqlFunctionLowerCase);

            if (expressions.All(e => e is ConstantExpression))
            {
                var byteArrayValue = DataUtility.ConvertToByteArr(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                // The default encoding constant is used only when no second argument is present. A
                // supplied name is converted to a string and handed to BlobToText unchanged.
                var character_set_value = expressions.Length > 1 ? Basics.DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value) : TransformToExpression.DEFAULT_HTTP_GET_TEXT_ENCODING;

                calculatedValue = BlobToText(owner, executionOptions, sqlExecutionStep, queryState.Manager, byteArrayValue, character_set_value);

                rewrittenExpression = Expression.Constant(calculatedValue, typeof(string));
                evaluateAtRuntime = false;
                // As in the bit length handler, a null folded result marks the expression as
                // filtered.
                filtered = calculatedValue == null;
            }
            else
            {
                var byteArrayValue = Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // The default is wrapped as a constant typed string, so the call argument has the
                // same type as the coerced second argument would have.
                var character_set = expressions.Length > 1 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]) : Expression.Constant(TransformToExpression.DEFAULT_HTTP_GET_TEXT_ENCODING, typeof(string));

                // Expression.Constant(queryState.Manager) captures the manager present at
                // translation time into the tree, instead of reading it from a parameter when the
                // query runs.
                rewrittenExpression =
                        Expression.Call(
                            blobToTextMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            Expression.Constant(queryState.Manager),
                            byteArrayValue,
                            character_set);

                filtered = null;
            }

            return (rewrittenExpression, filtered, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// Takes exactly one text argument and returns it converted by GetCamelCaseName with an
        /// underscore spacer. A null input yields null in both branches.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionCamel(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression rewrittenExpression;
            object calculatedValue = null;
            bool evaluateAtRuntime = true;
            // The same spacer character feeds both branches. On the runtime path it is wrapped in
            // a one-element char array before being passed to stringToCamelMethodInfo.
            var spacer = '_';

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_camel", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn013", expressions, 1, 1, sqlFunctionLowerCase);

            // Always return type nvarchar(max); unnecessary optimization to base on isUnicode... 
            Type withTypeResult = typeof(string);

            if (expressions.Length == 1
                    && expressions[0] is ConstantExpression constantExpression)
            {
                var valueL = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                // A null string after conversion yields a null result, so GetCamelCaseName is not
                // called on a null receiver.
                if (valueL == null)
                    calculatedValue = null;
                else
                    calculatedValue = valueL.GetCamelCaseName(owner, executionOptions, spacer);

                rewrittenExpression = Expression.Constant(calculatedValue, withTypeResult);
                evaluateAtRuntime = false;
            }
            else
            {
                var valueL = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // The conditional tests the coerced value against a null of its own type. It
                // returns a typed null string for a null input and calls the camel case method
                // only for a non-null input.
                rewrittenExpression =
                    Expression.Condition(
                        Expression.Equal(valueL, Expression.Constant(null, valueL.Type)),
                        Expression.Constant(null, withTypeResult),
                        Expression.Call(
                            stringToCamelMethodInfo,
                            valueL,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            Expression.Constant(new[] { spacer })));
            }

            return (rewrittenExpression, null, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// Accepts a value and an optional number of decimals, defaulting to zero. The result type
        /// is worked out from Ceil itself. When folding, it is the runtime type of the computed
        /// value. When emitting a call, it is the type Ceil returns for a sample input, passed
        /// through Coerce.EnsureTypeIsNullable.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionCeil(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Type returnType;
            Expression rewrittenExpression;
            object calculatedValue = null;
            bool evaluateAtRuntime = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_ceil", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn047", expressions, 1, 2, sqlFunctionLowerCase);

            // Folding needs the value to be constant and, when given, the decimals to be constant
            // too. A constant value with a column for the decimals goes to the runtime branch.
            if (expressions.Length >= 1 && expressions.Length < 3
                    && expressions[0] is ConstantExpression constantExpression
                    && (expressions.Length == 1 || expressions[1] is ConstantExpression))
            {
                var cleanValue = DataUtility.ConvertToObject(owner, executionOptions, constantExpression.Value);

                var decimals =
                    expressions.Length > 1
                    ? DataUtility.ConvertToDecimal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value)
                    : decimal.Zero;

                calculatedValue = Ceil(owner, executionOptions, sqlExecutionStep, queryState.Manager, cleanValue, decimals);

                // A null folded result has no runtime type, so NullDataType stands in as the
                // expression type.
                if (calculatedValue != null)
                    returnType = calculatedValue.GetType();
                else
                    returnType = typeof(NullDataType);

                rewrittenExpression = Expression.Constant(calculatedValue, returnType);
                evaluateAtRuntime = false;
            }
            else
            {
                // The value is coerced to object, so Ceil receives any numeric or string input
                // through one parameter type.
                var valueL = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));


                // An omitted decimals argument becomes zero typed as decimal?, matching the
                // nullable decimal that Coerce.ConvertToDecimal produces for a supplied one.
                var decimals =
                    expressions.Length >= 2
                    ? Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1])
                    : Expression.Constant(decimal.Zero, typeof(decimal?));

                object calculatedDefault;

                // String arguments skip the default-value probe. Decimal zero becomes the sample
                // instead, so the result type comes from decimal zero's type.
                if (expressions[0].Type == typeof(string))
                {
                    calculatedDefault = decimal.Zero;
                }
                else
                {
                    // For other argument types, the type's default value is run through Ceil with
                    // zero decimals. The type of that result becomes the result type of the
                    // generated expression.
                    var defaultLiteral = DataUtility.GetDefault(owner, executionOptions, expressions[0].Type);

                    calculatedDefault = Ceil(owner, executionOptions, sqlExecutionStep, queryState.Manager, defaultLiteral, decimal.Zero);
                }

                // A non-null sample gives a type passed through Coerce.EnsureTypeIsNullable, so
                // the null branch and the computed branch can share one type. A null sample falls
                // back to NullDataType.
                if (calculatedDefault != null)
                    returnType = Coerce.EnsureTypeIsNullable(owner, executionOptions, sqlExecutionStep, calculatedDefault.GetType());
                else
                    returnType = typeof(NullDataType);

                // OperandNullCondition receives the null constant as the result for the
                // null-operand case, and a lambda that builds the ceil call on the operand v. The
                // call result is converted to returnType so that both outcomes have the same type.
                rewrittenExpression =
                    OperandNullCondition(
                        owner, executionOptions, sqlExecutionStep,
                        valueL,
                        Expression.Constant(null, returnType),
                        v =>
                            Coerce.Convert(
                                owner, executionOptions, sqlExecutionStep,
                                queryState.Manager,
                                Expression.Call(
                                    ceilMethodInfo,
                                    OwnerParameterExpression,
                                    ExecutionOptionsParameterExpression,
                                    SqlExecutionStepParameterExpression,
                                    Expression.Constant(queryState.Manager),
                                    v,
                                    decimals), returnType));
            }

            return (rewrittenExpression, null, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// Takes exactly one integer code and returns a string. The constant path calls Chr
        /// directly. The runtime path guards the call with OperandNullCondition and supplies a
        /// string-typed null constant for the null-operand case.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionChr(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression rewrittenExpression;
            object calculatedValue = null;
            bool evaluateAtRuntime = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_chr", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn050", expressions, 1, 1, sqlFunctionLowerCase);

            Type withTypeResult = typeof(string);

            if (expressions.Length == 1
                    && expressions[0] is ConstantExpression constantExpression)
            {
                // The literal is converted to Int32 before Chr is called, so a literal such as 65
                // given as text or as a decimal arrives as an integer.
                var asciiOrUnicodeL = DataUtility.ConvertToInt32(owner, executionOptions, constantExpression.Value);
                calculatedValue = Chr(owner, executionOptions, sqlExecutionStep, asciiOrUnicodeL);

                rewrittenExpression = Expression.Constant(calculatedValue, withTypeResult);
                evaluateAtRuntime = false;
            }
            else
            {
                // The coerced integer expression is the operand that OperandNullCondition examines
                // before the call to stringChrMethodInfo is built in the lambda.
                var asciiOrUnicodeL = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[0]);

                rewrittenExpression =
                    OperandNullCondition(owner, executionOptions, sqlExecutionStep,
                        asciiOrUnicodeL,
                        Expression.Constant(null, withTypeResult),
                        v =>
                        Expression.Call(
                            stringChrMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            v));
            }

            return (rewrittenExpression, null, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// CHARINDEX(pattern, base, start_nr)(nvarchar(4000), nvarchar(4000), INTEGER)-->(CHARINDEX INTEGER)
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionCharindex(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // Takes a pattern, a text to search and an optional start position, and returns int?.
            // The start position defaults to 0 in both branches.
            Expression rewrittenExpression;
            object calculatedValue = null;
            bool evaluateAtRuntime = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_charindex", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn309", expressions, 2, 3, sqlFunctionLowerCase);

            Type withTypeResult = typeof(int?);

            // All supplied arguments must be literals to fold. With two arguments only the pattern
            // and the text are checked, because the start position is then the fixed default.
            if (expressions[0] is ConstantExpression constantExpression0
                && expressions[1] is ConstantExpression constantExpression1
                && (expressions.Length == 2 || expressions[2] is ConstantExpression))
            {
                var pattern = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression0.Value);
                var input = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression1.Value);
                // For charindex('b', 'abc') there is no third argument, so startOption is 0 and
                // CharIndex receives ('b', 'abc', 0).
                var startOption =
                    expressions.Length > 2
                    ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[2]).Value)
                    : 0;

                calculatedValue = CharIndex(owner, executionOptions, sqlExecutionStep, pattern, input, startOption);

                rewrittenExpression = Expression.Constant(calculatedValue, withTypeResult);
                evaluateAtRuntime = false;
            }
            else
            {
                var patternL = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                var inputL = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                // The default start is a constant typed as int?, giving the call the same nullable
                // integer argument type as Coerce.ConvertToInt32 produces for a supplied start.
                var startOptionL =
                    expressions.Length > 2
                    ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2])
                    : Expression.Constant(0, typeof(int?));

                rewrittenExpression =
                        Expression.Call(
                            charindexMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            patternL,
                            inputL,
                            startOptionL);
            }

            return (rewrittenExpression, null, calculatedValue, evaluateAtRuntime);
        }

        /// <summary>
        /// Takes no arguments and always emits a call to clockOffsetAvgMethodInfo, with no
        /// constant-folding path. The call also receives QueryStateParameterExpression, so its
        /// value depends on the query state available when the query runs.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionClock_offset_avg(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // The calculated value is fixed at null and evaluateAtRuntime is fixed at false, even
            // though the returned expression is a method call.
            const object calculated = null;
            const bool evaluateAtRuntime = false;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_clock_offset_avg", sqlFunctionLowerCase);

            // The limits of 0 and 0 reject any argument, so the expressions array is never read
            // afterwards.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn364", expressions, 0, 0, sqlFunctionLowerCase);

            var rewrittenExpression =
                Expression.Call(
                    clockOffsetAvgMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    QueryStateParameterExpression);

            // Filtered is returned as false here, whereas most of the handlers above return null
            // for it.
            const bool isFiltered = false;

            return (rewrittenExpression, isFiltered, calculated, evaluateAtRuntime);
        }

        /// <summary>
        /// Matches the clock offset average handler step for step. It differs only in the licence
        /// key, the code passed to the parameter check and the MethodInfo it calls, which here is
        /// clockOffsetLastMethodInfo.
        /// </summary>
        private (Expression expression, bool? filtered, object calculated, bool evaluateAtRuntime) HandleFunctionClock_offset_last(
            Basics.GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            const object calculated = null;
            const bool evaluateAtRuntime = false;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_clock_offset_last", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn363", expressions, 0, 0, sqlFunctionLowerCase);

            // Like the average variant, the call receives QueryStateParameterExpression besides
            // the usual three parameter expressions.
            var rewrittenExpression =
                Expression.Call(
                    clockOffsetLastMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    QueryStateParameterExpression);

            const bool isFiltered = false;

            return (rewrittenExpression, isFiltered, calculated, evaluateAtRuntime);
        }
    }
}
