/*
 * Translates a set of SQL scalar functions (sine, soundex, split_part, sql_variant, sqlcode,
 * sqlerrm, sqlrowcount, sqrt, substr, sys_context and a UTC current-date function) into LINQ
 * expression trees for the TransformToExpression visitor. Every handler runs in the same order: a
 * licence check, an argument-count check, and then one of two paths. If the inputs are already
 * ConstantExpressions, the call is folded to a constant now. Otherwise a Call expression is built
 * against a cached MethodInfo, and it receives the owner, options and execution step through
 * shared parameter expressions. Each handler returns the expression, an optional dynamic-filter
 * flag, the folded constant (null when nothing was folded) and definedLocal, which starts true and
 * is cleared on the constant paths and for the runtime getters.
 */
#nullable enable
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Builds SIN(x) as a nullable decimal. A literal argument is evaluated now with
        /// DecimalMath's DecimalEx.Sin. Any other argument becomes a runtime conditional that
        /// yields null for a null input and otherwise calls the cached sine method on the unwrapped
        /// value.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSin(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            // constantValue stays null unless a branch folds the call, so callers can tell a
            // folded result from a runtime one.
            object? constantValue = null;
            bool definedLocal = true;

            // Stappenplan
            // Verwerk alle opties en waar nodig verplichting alle expressions type conform.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sin", sqlFunctionLowerCase);
            // Bounds of one and one are passed, and the code below reads expressions[0] with no
            // length check of its own.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn016", expressions, 1, 1, sqlFunctionLowerCase);

            // Both branches produce decimal?, so a SQL NULL input can come out as null.
            Type constantType = typeof(decimal?);

            Expression result;
            // Folding needs the single argument to be a literal; for example SIN(0) becomes the
            // constant 0 here and no call is built.
            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                decimal? dVal = DataUtility.ConvertToDecimal(owner, executionOptions, constantExpression.Value);
                // A literal that converts to null stays null and never reaches Sin.
                constantValue = dVal == null ? null : DecimalMath.DecimalEx.Sin(dVal.Value);
                result = Expression.Constant(constantValue, constantType);
                // Cleared because the folded result no longer depends on anything evaluated at run
                // time.
                definedLocal = false;
            }
            else
            {
                Expression expression1 = expressions[0];
                MethodInfo decimalMethodInfo = mathSinDecimalMethodInfo;
                // Coerced to decimal first, so the null comparison and the GetValueOrDefault call
                // below work on a nullable decimal.
                expression1 = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, expression1);

                // GetValueOrDefault is only reached on the non-null arm of the conditional, so its
                // zero default is never passed to the sine.
                var tryParseExpression = Expression.Call(expression1, nullableDecimalGetValueOrDefaultMethodInfo);

                // The sine result is converted back to decimal? so both arms of the conditional
                // have the same type, which Expression.Condition requires.
                result = Expression.Condition(
                    Expression.Equal(expression1, Expression.Constant(null, expression1.Type)),
                    Expression.Constant(null, constantType),
                    Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, Expression.Call(decimalMethodInfo, tryParseExpression), constantType)
                    );
            }

            return (result, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SOUNDEX(text) as a string. A literal argument is evaluated at translation time by
        /// Soundex. Otherwise a runtime call receives the owner, options and step parameter
        /// expressions followed by the coerced text.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSoundex(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_soundex", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn439", expressions, 1, 1, sqlFunctionLowerCase);

            // The coerced string is computed before the literal check but is only used by the
            // runtime branch; the literal branch converts the raw constant value itself.
            Expression parameter1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            Type constantType = typeof(string);
            Expression result;

            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                string? sVal = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);
#pragma warning disable CA1304 // Gebruik de landinstelling ShouldBe in 'CultureInfo.CurrentCulture', of 'StringComparison.CurrentCulture' expliciet.
#pragma warning disable CA1305 // Geef IFormatProvider op
                constantValue = Soundex(owner, executionOptions, sqlExecutionStep, sVal);
#pragma warning restore CA1305 // Geef IFormatProvider op
#pragma warning restore CA1304 // Gebruik de landinstelling ShouldBe in 'CultureInfo.CurrentCulture', of 'StringComparison.CurrentCulture' expliciet.
                result = Expression.Constant(constantValue, constantType);
                definedLocal = false;
            }
            else
            {
                // The first three arguments are the shared parameter expressions, so the runtime
                // call gets whatever context objects are supplied when the compiled expression
                // runs.
                result = Expression.Call(
                    soundexMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    parameter1);
            }

            return (result, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SPLIT_PART(text, delimiter, index) with exactly three arguments. When all three
        /// are literals the result is computed now by SplitPart, with text and delimiter as strings
        /// and the index as int?. Otherwise all three are coerced to those types and passed to the
        /// runtime call.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSplit_part(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_split_part", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn291", expressions, 3, 3, sqlFunctionLowerCase);

            Type constantType = typeof(string);
            Expression result;

            // Every argument must be a literal to fold; a single column reference among them sends
            // all three to the runtime path.
            if (expressions[0] is ConstantExpression parameterExpression0Constant
                && expressions[1] is ConstantExpression parameterExpression1Constant
                && expressions[2] is ConstantExpression parameterExpression2Constant)
            {
                string? firstParameter = DataBasicUtility.ConvertToString(owner, executionOptions, parameterExpression0Constant.Value);
                string? secondParameter = DataBasicUtility.ConvertToString(owner, executionOptions, parameterExpression1Constant.Value);
                int? thirdParameter = DataUtility.ConvertToInt32(owner, executionOptions, parameterExpression2Constant.Value);
                constantValue = SplitPart(owner, executionOptions, sqlExecutionStep, firstParameter, secondParameter, thirdParameter);
                result = Expression.Constant(constantValue, constantType);
                definedLocal = false;
            }
            else
            {
                // The coercion targets match the types used on the folded branch: string, string
                // and a 32-bit integer, in that order.
                Expression firstParameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression secondParameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                Expression thirdParameter = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2]);

                result = Expression.Call(
                    splitPartMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    firstParameter,
                    secondParameter,
                    thirdParameter);
            }

            return (result, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SQL_VARIANT(value, typeName). The type name must be a literal because it fixes
        /// the static result type at translation time through SqlVariantReturnType. A non-literal
        /// second argument is rejected with a ValidationException before any expression is built.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSql_variant(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sql_variant", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn237", expressions, 2, 2, sqlFunctionLowerCase);

            if (!(expressions[1] is ConstantExpression postgresDataTypeParameterExpression))
            {
                throw new ValidationException(owner, executionOptions, "itgenttn238", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn238_user_message"));
            }

            var postgresDataType = DataBasicUtility.ConvertToString(owner, executionOptions, postgresDataTypeParameterExpression.Value);
            // The literal type name decides constantType for both the folded constant and the
            // Convert around the runtime call, so every row gets the same CLR type.
            Type constantType = SqlVariantReturnType(owner, executionOptions, sqlExecutionStep, queryState.Manager, postgresDataType);

            Expression result;

            // Only the value has to be a literal to fold, since the type name is already known to
            // be one.
            if (expressions[0] is ConstantExpression constant0)
            {
                var constant0Value = constant0.Value;
                // The constant's declared Type is passed along with its Value, so a null literal
                // still carries its type.
                var constant0Type = constant0.Type;
#pragma warning disable CA1304 // Gebruik de landinstelling ShouldBe in 'CultureInfo.CurrentCulture', of 'StringComparison.CurrentCulture' expliciet.
#pragma warning disable CA1305 // Geef IFormatProvider op
                constantValue = SqlVariant(owner, executionOptions, sqlExecutionStep, queryState.Manager, constant0Value, constant0Type, postgresDataType);
#pragma warning restore CA1305 // Geef IFormatProvider op
#pragma warning restore CA1304 // Gebruik de landinstelling ShouldBe in 'CultureInfo.CurrentCulture', of 'StringComparison.CurrentCulture' expliciet.
                definedLocal = false;
                result = Expression.Constant(constantValue, constantType);
            }
            else
            {
                // Coerced to object, so values of any column type go through one method signature.
                Expression expression1 = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression expression2 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

                // Because the value is boxed to object, its original static type is passed
                // separately as a constant Type, followed by the type name. The call's result is
                // then converted to constantType.
                result = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager,
                    Expression.Call(sqlVariantMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(queryState.Manager), expression1, Expression.Constant(expressions[0].Type), expression2),
                    constantType);
            }

            bool? includeForDynamicFilter = null;

            if (result is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenttn396", "Missing expression.");
            }

            return (result, includeForDynamicFilter, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SQLCODE, a zero-argument function that reads the last error code at run time
        /// through getLastErrorCodeMethodInfo. The query state is passed as the shared parameter
        /// expression, not a captured constant, so the code is read from whichever state is
        /// supplied when the compiled expression runs.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSqlcode(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sqlcode", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn267", expressions, 0, 0, sqlFunctionLowerCase);

            Expression expression = Expression.Call(getLastErrorCodeMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, QueryStateParameterExpression);
            // definedLocal is cleared even though nothing is folded; constantValue stays null.
            definedLocal = false;
            return (expression, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SQLERRM the same way as SQLCODE but reads the last error message; it takes no
        /// arguments and is never folded.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSqlerrm(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sqlerrm", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn266", expressions, 0, 0, sqlFunctionLowerCase);

            Expression expression = Expression.Call(getLastErrorMessageMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, QueryStateParameterExpression);
            definedLocal = false;

            return (expression, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SQLROWCOUNT like SQLCODE and SQLERRM, reading the last row count at run time from
        /// the query state parameter.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSqlrowcount(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sqlrowcount", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn265", expressions, 0, 0, sqlFunctionLowerCase);

            Expression expression = Expression.Call(getLastRowCountMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, QueryStateParameterExpression);
            definedLocal = false;

            return (expression, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SQRT(x) as a nullable decimal. A literal is evaluated now by GetDecimalSqrt,
        /// which receives the converted value even when it is null. Other input becomes a block
        /// that first rejects negative values and then evaluates a null-propagating call to the
        /// cached square-root method.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSqrt(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;

            // Stappenplan
            // Verwerk alle opties en waar nodig verplichting alle expressions type conform.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sqrt", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn022", expressions, 1, 1, sqlFunctionLowerCase);

            Type constantType = typeof(decimal?);

            Expression result;
            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                var dVal = DataUtility.ConvertToDecimal(owner, executionOptions, constantExpression.Value);
                // Unlike the sine handler, the null case for a literal is left to GetDecimalSqrt
                // rather than tested here.
                constantValue = GetDecimalSqrt(owner, executionOptions, sqlExecutionStep, queryState.Manager, dVal);
                result = Expression.Constant(constantValue, constantType);
                definedLocal = false;
            }
            else
            {
                Expression expression1 = expressions[0];

                expression1 = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, expression1);

                // Only evaluated on the non-null arm, so the zero default never reaches the square
                // root.
                var tryParseExpression = Expression.Call(expression1, nullableDecimalGetValueOrDefaultMethodInfo);

                // The unwrapped value is converted back to decimal? before the call and the call's
                // result is converted to decimal?, so both arms of the conditional are decimal?.
                result = Expression.Condition(
                    Expression.Equal(expression1, Expression.Constant(null, expression1.Type)),
                    Expression.Constant(null, constantType),
                    Coerce.Convert(
                        owner, executionOptions, 
                        sqlExecutionStep, 
                        queryState.Manager,
                        Expression.Call(
                            mathSqrtDecimalMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            Expression.Constant(queryState.Manager),
                            Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, tryParseExpression, typeof(decimal?))), constantType)
                    );

                // The block's value is its last expression, so the negative check runs first as a
                // statement. For x = -4 the comparison with zero is true and the prepared error is
                // thrown before the square root runs. For null the AndAlso short-circuits and the
                // conditional then returns null.
                result = Expression.Block(
                    Expression.IfThen(
                        Expression.AndAlso(
                            Expression.NotEqual(expression1, Expression.Constant(null, expression1.Type)),
                            Expression.LessThan(expression1, Expression.Constant(decimal.Zero, expression1.Type))),
                        Expression.Throw(sqlExecutionStep.CreateSqlExpressionError("itgenttn032", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn032_user_message")))
                        ),
                    result);
                    
            }

            return (result, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SUBSTR(text, start[, length]) with two or three arguments. All-literal input is
        /// folded by Substring, with a missing length passed as null. Otherwise the runtime call is
        /// wrapped so that a null text yields null without calling Substring.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSubstr(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_substr", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn433", expressions, 2, 3, sqlFunctionLowerCase);

            Type constantType = typeof(string);
            Expression result;

            // The length tests keep the casts below in range, and with two arguments the third
            // slot is not inspected. For example, SUBSTR('abc', 2) folds with thirdParameter null.
            if (expressions.Length >= 2 && expressions.Length < 4 && expressions[0] is ConstantExpression && expressions[1] is ConstantExpression
                && (expressions.Length == 2 || expressions[2] is ConstantExpression))
            {
                ConstantExpression parameterExpression0Constant = (ConstantExpression)expressions[0];
                ConstantExpression parameterExpression1Constant = (ConstantExpression)expressions[1];
                ConstantExpression? parameterExpression2Constant = expressions.Length > 2 ? (ConstantExpression)expressions[2] : null;
                string? firstParameter = DataBasicUtility.ConvertToString(owner, executionOptions, parameterExpression0Constant.Value);
                int? secondParameter = DataUtility.ConvertToInt32(owner, executionOptions, parameterExpression1Constant.Value);
                int? thirdParameter = parameterExpression2Constant == null ? null: DataUtility.ConvertToInt32(owner, executionOptions, parameterExpression2Constant.Value);
                constantValue = Substring(owner, executionOptions, sqlExecutionStep, firstParameter, secondParameter, thirdParameter);
                result = Expression.Constant(constantValue, constantType);
                definedLocal = false;
            }
            else
            {
                Expression firstParameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression secondParameter = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[1]);
                // A missing length becomes a typed int? null constant, so the call has the same
                // shape as the three-argument form.
                Expression thirdParameter = expressions.Length > 2 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2]) : Expression.Constant(null, typeof(int?));

                // Only the text is null-tested here; a null start or length is passed on to
                // Substring unchanged.
                result = Expression.Condition(
                        Expression.Equal(
                            firstParameter,
                            Expression.Constant(null, firstParameter.Type)),
                        Expression.Constant(null, constantType),
                        Expression.Call(
                            substringMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            firstParameter,
                            secondParameter,
                            thirdParameter)
                    );
            }            

            return (result, null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds SYS_CONTEXT(namespace, name[, default]) as a string. It folds to a constant only
        /// outside PSQL mode or when a per-execution query state exists, and then only if all
        /// arguments are literals and both names are non-empty. Otherwise a runtime call receives
        /// the current queryState captured as a constant.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSys_context(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sys_context", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn141", expressions, 2, 3, sqlFunctionLowerCase);

            Type constantType = typeof(string);

            // When ExecutionEnvironment is null, the null-conditional Mode is null, which is not
            // PSQL, so folding stays possible.
            if (queryState.ExecutionEnvironment?.Mode != QueryMode.PSQL || queryState.ExecutionEnvironment?.QueryStatePerExecutionOfThisTree != null)
            {
                // One non-literal argument, such as a column given as the default, sends the whole
                // call to the runtime path.
                if (expressions.All(expression => expression is ConstantExpression))
                {
                    string? sysContextName1 = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                    string? sysContextName2 = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
                    string? sysContextDefault = expressions.Length >= 3 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[2]).Value) : null;

                    // A null or empty name is not folded here and is handed to the runtime call
                    // below instead.
                    if (!string.IsNullOrEmpty(sysContextName1) && !string.IsNullOrEmpty(sysContextName2))
                    {
                        string? resultConstant = SysContext(owner, executionOptions, sqlExecutionStep, queryState, sysContextName1, sysContextName2, sysContextDefault);
                        constantValue = resultConstant;
                        // This is the only return in these handlers that sets the dynamic-filter
                        // flag to true; it returns early with definedLocal false.
                        return (Expression.Constant(resultConstant, constantType), true, constantValue, false);
                    }
                }
            }

            Expression sysContextName1Parameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            Expression sysContextName2Parameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
            // A missing default becomes a typed string null, so the call always receives a default
            // argument.
            Expression sysContextDefaultParameter = expressions.Length >= 3 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2]) : Expression.Constant(null, typeof(string));
            // queryState is embedded as a constant object captured at build time, unlike the
            // SQLCODE family, which uses the query state parameter expression.
            Expression queryStateParameter = Expression.Constant(queryState);

            return (Expression.Call(
                sysContextMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                queryStateParameter,
                sysContextName1Parameter,
                sysContextName2Parameter,
                sysContextDefaultParameter), null, constantValue, definedLocal);
        }

        /// <summary>
        /// Builds the UTC current-date function as DateTime?. In PSQL mode without a per-execution
        /// query state, the time is taken at run time through a per-execution getter. In every
        /// other case it is fixed now as a constant, taken from the per-execution state when
        /// present and otherwise from queryState.UtcNow.
        /// </summary>
        private (Expression expression, bool? includeForDynamicFilter, object? constantValue, bool definedLocal) HandleFunctionSysdateutc(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;

            bool? includeForDynamicFilter;
            object? constantValue = null;
            bool definedLocal = true;
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sysdate", sqlFunctionLowerCase);
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn436", expressions, 0, 0, sqlFunctionLowerCase);
            Type constantType = typeof(DateTime?);

            // Read once, so the mode test and the fixed value below use the same per-execution
            // state.
            var queryStatePerExecution = queryState?.ExecutionEnvironment?.QueryStatePerExecutionOfThisTree;

            // For example, a query in PSQL mode with QueryStatePerExecutionOfThisTree null takes
            // the runtime branch, while the same query outside PSQL mode gets one fixed DateTime
            // shared by all rows.
            if (queryState?.ExecutionEnvironment?.Mode == QueryMode.PSQL && queryStatePerExecution == null)
            {
                constantValue = null;
                expression = Expression.Call(getUtcDateSinglePerExecutionMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, QueryStateParameterExpression);
            }
            else
            {
                constantValue = queryStatePerExecution != null
                    ? queryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions)
                    : queryState?.UtcNow;

                expression = Expression.Constant(constantValue, constantType);
            }

            definedLocal = false;
            // Both branches clear definedLocal and set the dynamic-filter flag to false, the
            // runtime branch included.
            includeForDynamicFilter = false;

            return (expression, includeForDynamicFilter, constantValue, definedLocal);
        }
    }
}
