/*
 * Compiles SQL plus, covering string concatenation, date-time offsets and numeric sums, into a
 * LINQ expression tree. BuildExpression builds both operand metas and derives the result type,
 * with strings taking precedence over date-times. It folds two constants through the static Plus
 * and takes shortcuts for NULL, empty-string and numeric-zero operands. Otherwise it emits a
 * direct call to the private Plus through plusMethodInfo, so folding and run-time evaluation share
 * one implementation. Optimize and Simplify leave the node unchanged.
 */
using A;
using a;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using System;
using System.Linq.Expressions;
using System.Reflection;
using static Draritix.Data.DataUtility;

namespace SqlExpressions;

/// <summary>
/// Represents a plus operation for arithmetic expressions in Draritix SQL, including string concatenation.
/// </summary>
/// <param name="globalState">Global state.</param>
/// <param name="executionOptions">Execution options.</param>
/// <param name="text">Short description of this arithmetic expression bit.</param>
/// <param name="leftArithmeticExpression"> Expression to arithmeticly combine (left argument).</param>
/// <param name="rightArithmeticExpression">Expression to arithmeticly combine (right argument).</param>
internal sealed class PlusExpression(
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
        // Operands are not optimized through this node; both sub-expressions reach BuildExpression
        // as constructed.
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
        return this;
    }

    /// <summary>
    /// Transforms the plus operation to an expression.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The current SQL execution step.</param>
    /// <param name="transformContext">The context inside the transformation.</param>
    /// <returns>Expression meta data.</returns>
    public override ExpressionMeta BuildExpression(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        MetaContext transformContext)
    {
        // Both operand metas are built outside the try block so the catch handler can read their
        // expression types.
        var leftMeta = LeftArithmeticExpression.BuildExpression(globalState, executionOptions, sqlExecutionStep, transformContext);
        var rightMeta = RightArithmeticExpression.BuildExpression(globalState, executionOptions, sqlExecutionStep, transformContext);

        var operationInfo = transformContext.OperationInfo;

        Type type;

        try
        {
            // A string on either side wins over every other type, so 'a' + 1 is typed as string
            // before the date-time rules are checked.
            if (leftMeta.Expression.Type == typeof(string) || rightMeta.Expression.Type == typeof(string))
            {
                type = typeof(string);
            }
            else if ((leftMeta.Expression.Type == typeof(DateTime) || leftMeta.Expression.Type == typeof(DateTime?)) &&
                     (rightMeta.Expression.Type == typeof(DateTime) || rightMeta.Expression.Type == typeof(DateTime?)))
            {
                type = typeof(decimal?);
            }
            else if (leftMeta.Expression.Type == typeof(DateTime) ||
                     rightMeta.Expression.Type == typeof(DateTime) ||
                     leftMeta.Expression.Type == typeof(DateTime?) ||
                     rightMeta.Expression.Type == typeof(DateTime?))
            {
                // One date-time with a number stays a date-time; the nullable form leaves room for
                // a NULL result.
                type = typeof(DateTime?);
            }
            else
            {
                type = typeof(decimal?);
            }

            // Folding two constants runs the same Plus that would otherwise run later; a null
            // folded value sets the last flag.
            if (leftMeta.Expression is ConstantExpression lce && rightMeta.Expression is ConstantExpression rce)
            {
                var leftConstant = lce.Value;
                var rightConstant = rce.Value;

                var resConstant = Plus(globalState, executionOptions, operationInfo.ProviderManager, leftConstant, rightConstant);

                var result = new ExpressionMeta(globalState, executionOptions, Expression.Constant(resConstant, type),
                    resConstant,
                    false,
                    true, resConstant == null);
                return result;
            }

            // A left NULL constant gives NULL, unless the right side is a string; then the right
            // meta is returned, so NULL + 'abc' is 'abc'.
            if (leftMeta.Expression is ConstantExpression { Value: null } llce)
            {
                if (rightMeta.Expression.Type == typeof(string))
                {
                    // Use right meta since left is a typeless constant null.
                    return rightMeta;
                }

                var result =
                    new ExpressionMeta(globalState, executionOptions, Expression.Constant(null, type), null, false,
                        true, true);
                return result;
            }

            // An empty string on the left adds nothing, so the right meta is returned with its own
            // type and flags.
            if (leftMeta.Expression is ConstantExpression { Value: string zeroString } &&
                string.IsNullOrEmpty(zeroString))
            {
                var result = rightMeta;
                return result;
            }

            // A numeric zero on the left returns the right meta unchanged, keeping the right
            // side's own expression type.
            if (leftMeta.Expression is ConstantExpression llceNotNull3 &&
                DotnetDataType.IsNumericDataType(llceNotNull3.Value.GetType()) &&
                GenericDataComparer.CaseInsensitiveVariant.Equals(llceNotNull3.Value, 0))
            {
                var result = rightMeta;
                return result;
            }

            // Same rule as the left NULL: a string left side is returned as is; anything else
            // gives a NULL constant of the computed type.
            if (rightMeta.Expression is ConstantExpression { Value: null } rlce)
            {
                if (leftMeta.Expression.Type == typeof(string))
                {
                    // Use left meta since right is a typeless constant null.
                    return leftMeta;
                }

                var result =
                    new ExpressionMeta(globalState, executionOptions, Expression.Constant(null, type), null, false,
                        true, true);
                return result;
            }

            // An empty string on the right returns the left meta unchanged.
            if (rightMeta.Expression is ConstantExpression { Value: string emptyString } &&
                string.IsNullOrEmpty(emptyString))
            {
                var result = leftMeta;
                return result;
            }

            // A numeric zero on the right likewise returns the left meta with its own type.
            if (rightMeta.Expression is ConstantExpression rlceNotNull4 &&
                DotnetDataType.IsNumericDataType(rlceNotNull4.Value.GetType()) &&
                GenericDataComparer.CaseInsensitiveVariant.Equals(rlceNotNull4.Value, 0))
            {
                var result = leftMeta;
                return result;
            }

            // No CreateComparer wrapper is used. Both operands are boxed and passed straight to
            // Plus, so NULL values reach Plus at run time and a string side can still concatenate.
            // The boxed result is converted to the computed type.
            var expressionResult =
                Draritix.Sql.V2.Coerce.Convert(globalState, executionOptions,
                    Expression.Call(
                        plusMethodInfo,
                        Expression.Constant(globalState, typeof(GlobalState)),
                        Expression.Constant(executionOptions, typeof(ExecutionOptions)),
                        Expression.Constant(operationInfo.ProviderManager, typeof(IProviderManager)),
                        Coerce.Convert(globalState, executionOptions, leftMeta.Expression, typeof(object)),
                        Coerce.Convert(globalState, executionOptions, rightMeta.Expression, typeof(object))
                    ), type);

            // Run-time results carry no data; field usage is inherited from either operand.
            var result1 = new ExpressionMeta(globalState, executionOptions, expressionResult, null,
                leftMeta.UsesField || rightMeta.UsesField);
            return result1;
        }
        catch (Exception ex)
        {
            // The operand type names are attached to the exception's Data, and the exception is
            // rethrown with its original stack trace.
            ex.Data.AddOrKeepUntyped(globalState, executionOptions,
                "draritix-sql-transform-make-binary-expr-plus-left-type",
                leftMeta.Expression.Type.Name);
            ex.Data.AddOrKeepUntyped(globalState, executionOptions,
                "draritix-sql-transform-make-binary-expr-plus-right-type",
                rightMeta.Expression.Type.Name);
            throw;
        }
    }

    /// <summary>
    /// Performs a plus.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="dataProviderManager">Provides access to the parent connection.</param>
    /// <param name="left">Left operand.</param>
    /// <param name="right">Right operand.</param>
    /// <returns>Sum, concatenation or null.</returns>
    private static object Plus(GlobalState globalState, ExecutionOptions executionOptions,
        IProviderManager dataProviderManager, object left, object right)
    {
        // Only a NULL on both sides gives NULL here. The string check comes before the one-sided
        // NULL check, so a string with a NULL on the other side is still concatenated.
        if (left == null && right == null)
        {
            return null;
        }
        else if (left is string || right is string)
        {
            // Each side is turned into a string by the conversion helper and joined left to right,
            // so a number or date on one side is converted rather than added.
            return DataBasicUtility.ConvertToString(globalState, executionOptions,
                       left) +
                   DataBasicUtility.ConvertToString(globalState, executionOptions,
                       right);
        }
        else if (left == null || right == null)
        {
            // Past the string branch, a single NULL makes the sum NULL.
            return null;
        }
        else if (left is DateTime || right is DateTime)
        {
            decimal? left2;
            DateTime? right2;
            // The side whose type is in the numeric list is the day count and the other side is
            // the date, so 2 + d and d + 2 agree. System.Convert does these conversions here.
            if (NamedExpression.NumericSystemDataTypes.Contains(left.GetType()))
            {
                right2 = Convert.ToDateTime(right);
                left2 = Convert.ToDecimal(left);
            }
            else
            {
                right2 = Convert.ToDateTime(left);
                left2 = Convert.ToDecimal(right);
            }

            if (!left2.HasValue)
            {
                return right2.Value;
            }

            var leftStatic = left2.Value;
            // A zero day count returns the date untouched, without a round trip through double.
            if (leftStatic == 0.0M)
            {
                return right2.Value;
            }

            // The day count goes through double for AddDays: a date plus 1.5 lands 36 hours later.
            var res = right2.Value.AddDays(ConvertToDouble(globalState, executionOptions, leftStatic).Value);

            return res;
        }
        else
        {
            if (NamedExpression.NumericSystemDataTypes.Contains(left.GetType()) &&
                NamedExpression.NumericSystemDataTypes.Contains(right.GetType()))
            {
                var leftConstant = Convert.ToDecimal(left);
                var rightConstant = Convert.ToDecimal(right);

                // Dividing by one written with 28 decimal places keeps the sum, but decimal
                // division then picks the smallest scale, so 1.25 + 0.75 gives 2 rather than 2.00.
                var res = (leftConstant + rightConstant) / 1.0000000000000000000000000000M;
                return res;
            }
            else
            {
                // Any pair not covered above raises a localized error listing both run-time type
                // names.
                throw new DraritixSqlException(globalState, executionOptions,
                    "itgensql438",
                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions,
                        "fenladex_sql_sql438_user_message_par2"),
                        left.GetType().FullName,
                        right.GetType().FullName
                    ));
            }
        }
    }

    /// <summary>
    /// MethodInfo for plus method.
    /// </summary>
    private static readonly MethodInfo plusMethodInfo =
        typeof(PlusExpression).GetMethod("Plus", BindingFlags.Static | BindingFlags.NonPublic);
}
