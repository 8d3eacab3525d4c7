/*
 * Compiles SQL subtraction of numbers and date-times into a LINQ expression tree. BuildExpression
 * first builds both operand metas and picks a nullable result type from their expression types. It
 * then folds two constants through the static Minus, takes a shortcut for a NULL or zero operand,
 * or emits a run-time call to Minus wrapped by CreateComparer. Minus is reached through the
 * reflected minusMethodInfo, so build-time folding and run-time evaluation share one
 * implementation. Optimize and Simplify return the node unchanged.
 */
using A;
using a;
using Draritix.Basics;
using Draritix.Sql.V2;
using System;
using System.Linq.Expressions;
using System.Reflection;
using Draritix.Data;

namespace SqlExpressions
{
    /// <summary>
    /// Represents a minus operation for arithmetic expressions in Draritix SQL.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="text">Short description of this arithmetic expression bit.</param>
    /// <param name="leftArithmeticExpression"> Expression to arithmeticly combine (left argument).</param>
    /// <param name="rightArithmeticExpression">Expression to arithmeticly combine (right argument).</param>
    internal sealed class MinusExpression(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        string text,
        SqlExpression leftArithmeticExpression,
        SqlExpression rightArithmeticExpression)
        : BinaryExpressionBase(globalState, executionOptions, text)
    {
        /// <summary>
        /// Gets the left arithmetic expression.
        /// </summary>
        /// <returns>Expression to perform arithmethic operations on.</returns>
        public SqlExpression LeftArithmeticExpression => leftArithmeticExpression;

        /// <summary>
        /// Gets the right arithmetic expression.
        /// </summary>
        /// <returns>Expression to perform arithmethic operations with.</returns>
        public SqlExpression RightArithmeticExpression => rightArithmeticExpression;

        /// <summary>
        /// Returns the arithmetic expression itself.
        /// </summary>
        /// <param name="globalState">The overall state of Draritix SQL.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The execution step in which the transform is taking place.</param>
        /// <param name="transformContext">Context to help transform to expression to compilable state.</param>
        /// <param name="optimizerMode">Mode of optimization.</param>
        /// <returns>This arithmetic expression.</returns>
        public override SqlExpression Optimize(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionContext transformContext, OptimizerMode optimizerMode)
        {
            // Neither operand is optimized through this node, so both sub-expressions reach
            // BuildExpression exactly as they were constructed.
            return this;
        }

        /// <summary>
        /// Returns the arithmetic expression itself.
        /// </summary>
        /// <param name="globalState">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>This arithmetic expression.</returns>
        public override SqlExpression Simplify(GlobalState globalState,
            ExecutionOptions executionOptions)
        {
            // No predefined values are plugged into the operands here either; the node and its
            // children are returned as they are.
            return this;
        }

        /// <summary>
        /// Transforms the minus operation to an expression.
        /// </summary>
        /// <param name="globalState">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The current SQL execution step.</param>
        /// <param name="transformContext">The context inside the transformation.</param>
        /// <returns>Expression meta data.</returns>
        public override ExpressionMeta BuildExpression(GlobalState globalState, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            MetaContext transformContext)
        {
            // Both operands are built before the try block, so the catch handler can always read
            // their expression types; an exception thrown while building an operand gets no type
            // annotation here.
            var leftMeta = LeftArithmeticExpression.BuildExpression(globalState, executionOptions, sqlExecutionStep, transformContext);
            var rightMeta = RightArithmeticExpression.BuildExpression(globalState, executionOptions, sqlExecutionStep, transformContext);

            // The provider manager from this context is passed to Minus both when folding now and,
            // as a constant, in the run-time call.
            var operationInfo = transformContext.OperationInfo;

            Type expressionType;

            try
            {
                // Two date-times subtract to a number of days, hence decimal?; one date-time with
                // a number stays a date-time; anything else is decimal?. All three are nullable,
                // so a NULL result fits the same type.
                if ((leftMeta.Expression.Type == typeof(DateTime) || leftMeta.Expression.Type == typeof(DateTime?)) &&
                    (rightMeta.Expression.Type == typeof(DateTime) || rightMeta.Expression.Type == typeof(DateTime?)))
                {
                    expressionType = typeof(decimal?);
                }
                else if (leftMeta.Expression.Type == typeof(DateTime) ||
                         rightMeta.Expression.Type == typeof(DateTime) ||
                         leftMeta.Expression.Type == typeof(DateTime?) ||
                         rightMeta.Expression.Type == typeof(DateTime?))
                {
                    expressionType = typeof(DateTime?);
                }
                else
                {
                    expressionType = typeof(decimal?);
                }

                // With two constants the difference is computed now and the tree holds only the
                // folded value; a NULL on either side folds to a null constant and sets the last
                // flag.
                if (leftMeta.Expression is ConstantExpression lce && rightMeta.Expression is ConstantExpression rce)
                {
                    var leftConstant = lce.Value;
                    var rightConstant = rce.Value;

                    var resConstant = Minus(globalState, executionOptions, operationInfo.ProviderManager, leftConstant,
                        rightConstant);

                    var result = new ExpressionMeta(globalState, executionOptions,
                        Expression.Constant(resConstant,
                            expressionType),
                        resConstant,
                        false,
                        true, resConstant == null);
                    return result;
                }

                // A NULL constant on the left makes the whole difference NULL, typed as
                // expressionType so the result type stays consistent.
                if (leftMeta.Expression is ConstantExpression { Value: null } llce)
                {
                    var result =
                        new ExpressionMeta(globalState, executionOptions,
                            Expression.Constant(null, expressionType),
                            null,
                            false,
                            true, true);
                    return result;
                }

                // A numeric zero on the left turns 0 - x into a negation of x. This is skipped for
                // date-time results, since Expression.Negate cannot negate a date. It is also
                // skipped when the right side is a NULL constant, so the NULL check below yields
                // NULL. The data is dropped and field usage comes only from the right.
                if (leftMeta.Expression is ConstantExpression llceNotNull1 &&
                    expressionType != typeof(DateTime?) &&
                    rightMeta.Expression is not ConstantExpression { Value: null } &&
                    DotnetDataType.IsNumericDataType(llceNotNull1.Value.GetType()) &&
                    GenericDataComparer.CaseInsensitiveVariant.Equals(llceNotNull1.Value, 0))
                {
                    var result =
                        new ExpressionMeta(globalState,
                            executionOptions,
                            Expression.Negate(
                                rightMeta.Expression),
                            null,
                            rightMeta.UsesField,
                            true);
                    return result;
                }

                // This check comes after the left-side shortcuts; a left zero with a right NULL is
                // also handled here.
                if (rightMeta.Expression is ConstantExpression { Value: null } rlce)
                {
                    var result =
                        new ExpressionMeta(globalState, executionOptions,
                            Expression.Constant(null, expressionType),
                            null,
                            false,
                            true, true);
                    return result;
                }

                // A numeric zero on the right makes x - 0 equal to x, so the left meta is returned
                // as is, keeping its own expression type and flags rather than expressionType.
                if (rightMeta.Expression is ConstantExpression rlceNotNull2 &&
                    DotnetDataType.IsNumericDataType(rlceNotNull2.Value.GetType()) &&
                    GenericDataComparer.CaseInsensitiveVariant.Equals(rlceNotNull2.Value, 0))
                {
                    var result = leftMeta;
                    return result;
                }

                // CreateComparer receives a typed null constant and both operands' null flags
                // alongside the lambda. The lambda boxes each operand to object, calls Minus at
                // run time and converts the boxed result back to expressionType.
                var expressionResult =
                    CreateComparer(globalState, executionOptions,
                        leftMeta.Expression,
                        rightMeta.Expression,
                        Expression.Constant(null, expressionType),
                        (leftExpression, rightExpression) =>
                            Coerce.Convert(globalState, executionOptions,
                                Expression.Call(
                                    minusMethodInfo,
                                    Expression.Constant(globalState, typeof(GlobalState)),
                                    Expression.Constant(executionOptions, typeof(ExecutionOptions)),
                                    Expression.Constant(operationInfo.ProviderManager,
                                        typeof(IProviderManager)),
                                    Coerce.Convert(globalState, executionOptions, leftExpression, typeof(object)),
                                    Coerce.Convert(globalState, executionOptions, rightExpression, typeof(object))
                                ), expressionType),
                        leftMeta.ExpressionEvaluatesToNull, rightMeta.ExpressionEvaluatesToNull);

                // The run-time result carries no data and reads a field when either operand does.
                var result1 = new ExpressionMeta(globalState, executionOptions, expressionResult, null,
                    leftMeta.UsesField || rightMeta.UsesField);
                return result1;
            }
            catch (Exception ex)
            {
                // The operand type names are attached to the exception's Data before rethrowing,
                // so an unsupported type pair can be traced.
                ex.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-sql-transform-make-binary-expr-minus-left-type",
                    leftMeta.Expression.Type.Name);
                ex.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-sql-transform-make-binary-expr-minus-right-type",
                    rightMeta.Expression.Type.Name);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Performs a minus.
        /// </summary>
        /// <param name="globalState">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="dataProviderManager">Provides access to the parent connection.</param>
        /// <param name="left">Left operand.</param>
        /// <param name="right">Right operand.</param>
        /// <returns>Difference or null.</returns>
        public static object Minus(GlobalState globalState, ExecutionOptions executionOptions, IProviderManager dataProviderManager, object left, object right)
        {
            // A NULL on either side gives NULL. This check must come first because the later
            // branches call GetType on both operands.
            if (left == null || right == null)
            {
                return null;
            }
            else if (left is DateTime && right is DateTime)
            {
                // The conversion helper yields nullable values, which is why the difference below
                // is unwrapped with .Value.
                var dLeft = DataUtility.ConvertToDateTime(globalState, executionOptions, left);

                var dRight = DataUtility.ConvertToDateTime(globalState, executionOptions, right);

                var ts = (dLeft - dRight);
                // The difference is expressed in days: a left value 36 hours after the right gives
                // 1.5.
                return DataUtility.ConvertToDecimal(globalState, executionOptions, ts.Value.TotalDays);
            }
            else if (left is DateTime || right is DateTime)
            {
                decimal? left2;
                DateTime? right2;
                // Whichever side has a listed numeric type is the day count and the other side is
                // the date, so 2 - d and d - 2 both move d back by two days.
                if (NamedExpression.NumericSystemDataTypes.Contains(left.GetType()))
                {
                    left2 = DataUtility.ConvertToDecimal(globalState, executionOptions, left);
                    right2 = DataUtility.ConvertToDateTime(globalState, executionOptions, right);
                }
                else
                {
                    left2 = DataUtility.ConvertToDecimal(globalState, executionOptions, right);
                    right2 = DataUtility.ConvertToDateTime(globalState, executionOptions, left);
                }

                // The day count is negated and then added: a date minus 1.5 lands 36 hours
                // earlier. A day count that converts to null counts as zero.
                var resTmp = decimal.MinusOne * left2.GetValueOrDefault();

                var res = right2.Value.AddDays(DataUtility.ConvertToDouble(globalState, executionOptions, resTmp).GetValueOrDefault());

                return res;
            }
            else if (NamedExpression.NumericSystemDataTypes.Contains(left.GetType()) &&
                     NamedExpression.NumericSystemDataTypes.Contains(right.GetType()))
            {
                var leftConstant = DataUtility.ConvertToDecimal(globalState, executionOptions, left);

                var rightConstant = DataUtility.ConvertToDecimal(globalState, executionOptions, right);

                // Dividing by one written with 28 decimal places keeps the value, but decimal
                // division then picks the smallest scale, so 2.50 - 0.50 gives 2 instead of 2.00.
                decimal? res = leftConstant.HasValue && rightConstant.HasValue
                    ? ((leftConstant.Value - rightConstant.Value) / 1.0000000000000000000000000000M)
                    : null;

                return res;
            }
            else
            {
                // Any pair not covered above raises a localized error naming both run-time type
                // names.
                throw new DraritixSqlException(globalState, executionOptions,
                    "itgensql437",
                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions,
                        "fenladex_sql_sql437_user_message_par2"),
                        left.GetType().FullName,
                        right.GetType().FullName
                    ));
            }
        }

        /// <summary>
        /// MethodInfo for minus method.
        /// </summary>
        private static readonly MethodInfo minusMethodInfo = ExpressionUtility.AssertNotNull(typeof(MinusExpression).GetMethod("Minus", BindingFlags.Static | BindingFlags.Public), nameof(minusMethodInfo));
    }
}
