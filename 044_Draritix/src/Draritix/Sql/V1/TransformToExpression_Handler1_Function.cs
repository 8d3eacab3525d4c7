/*
 * Turns SQL function calls (phone-number formatting, power, quarter, the quote functions,
 * raise_error and random) into LINQ expression tree nodes during query translation. Each handler
 * first runs a license check and an argument-count check. Where the shown branches find constant
 * arguments, the handler computes the value at once and wraps it in a typed constant. Otherwise it
 * coerces the arguments and builds an Expression.Call to a stored MethodInfo, passing the shared
 * owner, options and step parameter expressions so the call runs when the tree is evaluated. Every
 * handler returns the node, a null areAllParametersColumns, the folded value (or null) and an
 * isFunctionUnknown flag.
 */
using System;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

using System.Linq;
using System.Linq.Expressions;

namespace Draritix.Sql.V1
{
    partial class TransformToExpression 
    {
        /// <summary>
        /// Handles phone_number_to_e164 with one or two arguments. The result is folded into a
        /// string constant only when every supplied argument is a constant. Otherwise a runtime
        /// call is built, and an omitted second argument becomes a typed null string.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionPhone_number_to_e164(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // Every branch below assigns this before the single return, so the compiler's
            // definite-assignment rule is met.
            Expression resultExpression;
            Object? result = null;
            // Starts true and is cleared only on the two folded branches, so a runtime-call result
            // reports true.
            var isFunctionUnknown = true;

            // Runs at translation time, once for each occurrence of the function in the query, not
            // for each row; it comes before the count check.
            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_phone_number_to_e164", sqlFunctionLowerCase);

            // Bounds are one and two arguments; the code string and the lower-cased function name
            // are passed through to the check.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn356", expressions, 1, 2, sqlFunctionLowerCase);

            var stringType = typeof(string);

            // Both slots must be constants to fold; for example, with a literal first argument and
            // a column second argument, neither this branch nor the next matches, and the whole
            // call goes to the runtime path.
            if (expressions.Length == 2
                && (expressions[0] is ConstantExpression firstConstantExpression)
                && (expressions[1] is ConstantExpression secondConstantExpression)
               )
            {
                // The constant values are turned into strings with the data-layer converter, the
                // same way on both folded branches.
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, firstConstantExpression.Value);
                var secondString = DataBasicUtility.ConvertToString(owner, executionOptions, secondConstantExpression.Value);

                // Computed once here, so this one value stands for every row the expression is
                // later applied to.
                result = PhoneNumberToE164(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, secondString);
                // Passing the type keeps the constant typed as string even when the result is
                // null; an untyped null constant would be typed object.
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else if (expressions.Length == 1
                && (expressions[0] is ConstantExpression constantExpression)
                )
            {
                // Single-constant form: the second input is passed to PhoneNumberToE164 as null.
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                result = PhoneNumberToE164(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, null);
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else
            {
                // The first argument may be any expression, such as a column, so it is wrapped in
                // a string conversion for the call signature.
                var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                // An omitted second argument becomes a typed null string constant, so the call
                // always has six arguments in the method's order.
                var promotedSecondExpression = expressions.Length == 2 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]) : Expression.Constant(null, typeof(string));

                // The three parameter expressions are bound when the built tree runs, while the
                // manager is captured now as a constant taken from the query state.
                resultExpression = Expression.Call(
                    phoneNumberToE164MethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(this.queryState.Manager),
                    promotedFirstExpression,
                    promotedSecondExpression
                    );
            }

            // areAllParametersColumns is always null here; result holds a value only when one of
            // the folded branches ran.
            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// Same shape as the e164 handler (one or two arguments, folding only when all are
        /// constant), but it targets PhoneNumberToInternational and its own license key and count
        /// code.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionPhone_number_to_international(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_phone_number_to_international", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn451", expressions, 1, 2, sqlFunctionLowerCase);

            // The result type is string on both paths, folded or called.
            var stringType = typeof(string);

            // A mixed call such as a constant number with a column-valued second argument skips
            // both folded branches and is evaluated per row.
            if (expressions.Length == 2
                && (expressions[0] is ConstantExpression firstConstantExpression)
                && (expressions[1] is ConstantExpression secondConstantExpression)
               )
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, firstConstantExpression.Value);
                var secondString = DataBasicUtility.ConvertToString(owner, executionOptions, secondConstantExpression.Value);

                // With a constant second argument, both strings reach PhoneNumberToInternational
                // directly, and the outcome is fixed into the tree.
                result = PhoneNumberToInternational(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, secondString);
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else if (expressions.Length == 1
                && (expressions[0] is ConstantExpression constantExpression)
                )
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                // A lone constant argument folds with a null second input.
                result = PhoneNumberToInternational(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, null);
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else
            {
                var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                // A typed null stands in for an omitted second argument, so the built call still
                // matches phoneNumberToInternationalMethodInfo's parameter list.
                var promotedSecondExpression = expressions.Length == 2 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]) : Expression.Constant(null, typeof(string));

                // The manager is captured as a constant here, while owner, options and step come
                // from the lambda's parameters at run time.
                resultExpression = Expression.Call(
                    phoneNumberToInternationalMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(this.queryState.Manager),
                    promotedFirstExpression,
                    promotedSecondExpression
                    );
            }

            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// Same shape again, routed to PhoneNumberToNational: one or two string arguments, folded
        /// only when all are constant.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionPhone_number_to_national(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_phone_number_to_national", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn452", expressions, 1, 2, sqlFunctionLowerCase);

            var stringType = typeof(string);

            // Both arguments constant: folding happens here, once at translation.
            if (expressions.Length == 2
                && (expressions[0] is ConstantExpression firstConstantExpression)
                && (expressions[1] is ConstantExpression secondConstantExpression)
               )
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, firstConstantExpression.Value);
                var secondString = DataBasicUtility.ConvertToString(owner, executionOptions, secondConstantExpression.Value);

                // The folded value comes from PhoneNumberToNational with both converted strings.
                result = PhoneNumberToNational(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, secondString);
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else if (expressions.Length == 1
                && (expressions[0] is ConstantExpression constantExpression)
                )
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                // One constant argument: the second input is null.
                result = PhoneNumberToNational(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, null);
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else
            {
                // Runtime path: arguments are coerced to string expressions before the call is
                // built.
                var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                var promotedSecondExpression = expressions.Length == 2 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]) : Expression.Constant(null, typeof(string));

                // The call is evaluated each time the tree runs, with the manager fixed as a
                // constant.
                resultExpression = Expression.Call(
                    phoneNumberToNationalMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(this.queryState.Manager),
                    promotedFirstExpression,
                    promotedSecondExpression
                    );
            }

            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// Phone-number type handler with the same one-or-two-argument folding rules; its result is
        /// also typed string.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionPhone_number_type(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_phone_number_type", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn357", expressions, 1, 2, sqlFunctionLowerCase);

            var stringType = typeof(string);

            // Folding needs both arguments constant; any non-constant argument sends the call to
            // the runtime path.
            if (expressions.Length == 2
                && (expressions[0] is ConstantExpression firstConstantExpression)
                && (expressions[1] is ConstantExpression secondConstantExpression)
               )
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, firstConstantExpression.Value);
                var secondString = DataBasicUtility.ConvertToString(owner, executionOptions, secondConstantExpression.Value);

                // PhoneNumberType receives both converted strings when two constants are given.
                result = PhoneNumberType(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, secondString);
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else if (expressions.Length == 1
                && (expressions[0] is ConstantExpression constantExpression)
                )
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                // A single constant folds with a null second input.
                result = PhoneNumberType(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, firstString, null);
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else
            {
                var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                // The second argument is optional, so a typed null string fills its slot when it
                // is absent.
                var promotedSecondExpression = expressions.Length == 2 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]) : Expression.Constant(null, typeof(string));

                // Built against phoneNumberTypeMethodInfo with the same six-argument layout as the
                // other phone handlers.
                resultExpression = Expression.Call(
                    phoneNumberTypeMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(this.queryState.Manager),
                    promotedFirstExpression,
                    promotedSecondExpression
                    );
            }

            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// Returns the result of an exponentiation operation such as xy.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionPower(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // Power takes exactly two arguments and works in nullable decimal.
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            // The license check runs before anything is converted.
            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_power", sqlFunctionLowerCase);

            // The minimum and maximum are both two.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn429", expressions, 2, 2, sqlFunctionLowerCase);

            // Nullable decimal, so a SQL null can be represented in both the folded and the
            // runtime result.
            var decimalType = typeof(decimal?);

            // Both slots are indexed without a length test, which relies on the two-argument bound
            // above.
            if (expressions[0] is ConstantExpression firstConstantExpression
                && expressions[1] is ConstantExpression secondConstantExpression)
            {
                // Each constant is converted to a nullable decimal; a value that yields no decimal
                // ends up as null below.
                var firstDecimal = DataUtility.ConvertToDecimal(owner, executionOptions, firstConstantExpression.Value);
                var secondDecimal = DataUtility.ConvertToDecimal(owner, executionOptions, secondConstantExpression.Value);

                // A null in either operand folds to a typed null decimal without calling Power;
                // for example, power(2, null) gives null.
                if (!firstDecimal.HasValue || !secondDecimal.HasValue)
                {
                    result = null;
                    resultExpression = Expression.Constant(result, decimalType);
                }
                else
                {
                    // For power(2, 3), Power receives 2m and 3m, and its result becomes a decimal?
                    // constant.
                    result = Power(owner, executionOptions, sqlExecutionStep, firstDecimal.Value, secondDecimal.Value);
                    resultExpression = Expression.Constant(result, decimalType);
                }

                // Both constant outcomes, null or computed, count as folded.
                isFunctionUnknown = false;
            }
            else
            {
                // The runtime call uses the decimal power method stored on the class.
                var fun = mathPowerDecimalMethodInfo;

                // Each operand is converted to decimal? so the null comparison below and the
                // method call share one type.
                var promotedFirstExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, expressions[0], typeof(decimal?));
                var promotedSecondExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, expressions[1], typeof(decimal?));

                // The conditional tests the first promoted operand against a null of its own type
                // and then yields a typed null decimal; otherwise both promoted operands go to the
                // method.
                resultExpression =
                    Expression.Condition(
                        Expression.Equal(promotedFirstExpression, Expression.Constant(null, promotedFirstExpression.Type)),
                        Expression.Constant(null, decimalType),
                        Expression.Call(
                            fun,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            promotedFirstExpression,
                            promotedSecondExpression
                        )
                    );
            }

            // result is non-null only when constants folded to a number.
            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// Returns the quarter for a date.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionQuarter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // Quarter takes exactly one argument and yields a nullable int.
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            // License check first, then the one-argument bound.
            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_quarter", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn044", expressions, 1, 1, sqlFunctionLowerCase);

            // Nullable int, so both paths can carry a SQL null.
            var integerType = typeof(int?);

            if (expressions.Length == 1
                && (expressions[0] is ConstantExpression constantExpression)
               )
            {
                // The constant is converted to a nullable DateTime; a null or unconvertible value
                // yields no value.
                var dateTime = DataUtility.ConvertToDateTime(owner, executionOptions, constantExpression.Value);

                // No date means the result is null, and Quarter is not called.
                if (!dateTime.HasValue)
                {
                    result = null;
                }
                else
                {
                    // The nullable value is passed as is; it is known to have a value on this
                    // branch.
                    result = Quarter(owner, executionOptions, sqlExecutionStep, dateTime);
                }

                // The typed constant keeps int? even for a null result.
                resultExpression = Expression.Constant(result, integerType);

                isFunctionUnknown = false;
            }
            else
            {
                // Non-constant input is coerced to a DateTime expression.
                var promotedExpression = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // A null date yields a typed null int without calling the method; otherwise
                // dateTimeQuarterMethodInfo is called with the promoted date.
                resultExpression =
                    Expression.Condition(
                        Expression.Equal(promotedExpression, Expression.Constant(null, promotedExpression.Type)),
                        Expression.Constant(null, integerType),
                        Expression.Call(
                            dateTimeQuarterMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            promotedExpression
                        )
                    );
            }


            // result is filled only on the constant branch.
            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// quote_ident takes exactly one argument. A constant is folded through QuoteIdent;
        /// anything else becomes a runtime call.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionQuote_ident(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_quote_ident", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn182", expressions, 1, 1, sqlFunctionLowerCase);

            var stringType = typeof(string);

            // With the one-argument bound, this amounts to testing whether the single argument is
            // a constant.
            if (expressions.All(e => e is ConstantExpression)) // Is constant.
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);

                // A null constant folds to null without calling QuoteIdent.
                result = firstString != null ? QuoteIdent(owner, executionOptions, sqlExecutionStep, firstString) : null;
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else
            {
                // Runtime path: the argument is coerced to a string expression.
                var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // The built call has no null guard, unlike the folded branch, so null values reach
                // QuoteIdent and its own handling decides the result.
                resultExpression = Expression.Call(
                    quoteIdentMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    promotedFirstExpression
                    );
            }

            // Returns the folded value, or null when the call is deferred.
            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// quote_literal follows the same pattern as quote_ident, with QuoteLiteral as the target.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionQuote_literal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_quote_literal", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn183", expressions, 1, 1, sqlFunctionLowerCase);

            var stringType = typeof(string);

            // With exactly one argument allowed, this tests whether that argument is a constant.
            if (expressions.All(e => e is ConstantExpression)) // Is constant.
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);

                // A null constant folds straight to null; QuoteLiteral is called only for a
                // non-null string.
                result = firstString != null ? QuoteLiteral(owner, executionOptions, sqlExecutionStep, firstString) : null;
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else
            {
                var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // The runtime call passes the coerced value unguarded, so null handling rests with
                // the method.
                resultExpression = Expression.Call(
                    quoteLiteralMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    promotedFirstExpression
                    );
            }

            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// quote_nullable follows the same pattern, targeting QuoteNullable.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionQuote_nullable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression resultExpression;
            Object? result = null;
            var isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_quote_nullable", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn184", expressions, 1, 1, sqlFunctionLowerCase);

            var stringType = typeof(string);

            // Again, this amounts to testing whether the single argument is a constant.
            if (expressions.All(e => e is ConstantExpression)) // Is constant.
            {
                var firstString = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);

                // On the folded branch a null input becomes null here, and QuoteNullable never
                // sees it.
                result = firstString != null ? QuoteNullable(owner, executionOptions, sqlExecutionStep, firstString) : null;
                resultExpression = Expression.Constant(result, stringType);

                isFunctionUnknown = false;
            }
            else
            {
                var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // At run time every value, null included, is passed to the method.
                resultExpression = Expression.Call(
                    quoteNullableMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    promotedFirstExpression
                    );
            }

            return (resultExpression, null, result, isFunctionUnknown);
        }

        /// <summary>
        /// Raises an error.
        /// </summary>
        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionRaise_error(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // Raise_error is never folded, so result stays null.
            Object? result = null;
            // Fixed true, since no branch here folds the call.
            const bool isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_raise_error", sqlFunctionLowerCase);

            // Takes two to four arguments.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn227", expressions, 2, 4, sqlFunctionLowerCase);

            // Even all-constant arguments are not evaluated here, so the method runs only when the
            // built expression is evaluated, not during translation.
            var promotedFirstExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            var promotedSecondExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

            // A missing third argument becomes a typed null string.
            var promotedThirdExpression = expressions.Length >= 3
                ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2])
                : Expression.Constant(null, typeof(string));

            // A missing fourth argument is padded the same way, so the call always passes seven
            // arguments in a fixed order.
            var promotedFourthExpression = expressions.Length >= 4
                ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[3])
                : Expression.Constant(null, typeof(string));

            // The built call's type is the return type of raiseErrorMethodInfo, which the handler
            // does not constrain.
            var resultExpression = Expression.Call(
                raiseErrorMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                promotedFirstExpression,
                promotedSecondExpression,
                promotedThirdExpression,
                promotedFourthExpression
                );

            return (resultExpression, null, result, isFunctionUnknown);
        }

        private (
            Expression expression,
            bool? areAllParametersColumns,
            object? result,
            bool isFunctionUnknown
            )
            HandleFunctionRandom(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            // Random is never folded; each evaluation of the built call reaches the method anew.
            Object? result = null;
            const bool isFunctionUnknown = true;

            CheckIsLicensed(
                owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_random", sqlFunctionLowerCase);

            // Zero or one argument is allowed.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner, executionOptions, this.queryState.Manager, "itgenttn472", expressions, 0, 1, sqlFunctionLowerCase);

            // With no argument, an untyped null constant stands in; a given argument is first
            // coerced to decimal.
            var promotedFirstExpression = expressions.Length == 0
                ? (Expression)Expression.Constant(null)
                : Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, expressions[0], true, context: null);

            // Either way, the value is converted to int? before it reaches randomMethodInfo, so
            // the method always receives a nullable int.
            var resultExpression = Expression.Call(
                randomMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                Coerce.Convert(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, promotedFirstExpression, typeof(int?))
            );

            // result stays null, and the flag is true on this path.
            return (resultExpression, null, result, isFunctionUnknown);
        }
    }
}
