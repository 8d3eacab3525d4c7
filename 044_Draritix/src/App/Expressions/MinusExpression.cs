/*
 * Compiles a SQL subtraction node into a LINQ expression tree and evaluates it at run time through
 * the static Minus method. CreateExpression compiles both operand subtrees and picks a nullable
 * result type from their CLR types. It then tries three things in order: folding two constants
 * into one constant, shortcuts when one side is a constant null or zero, and finally a null-safe
 * call to Minus through a cached MethodInfo. Minus handles nulls, date minus date (a day count as
 * decimal), a date with a number (a date shifted by days) and number minus number in decimal. It
 * throws a translated DraritixSqlException for any other pair of types.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.Rewriting;
using Draritix.Sql.V2;

using static Draritix.Data.DataUtility;
using static Draritix.Basics.StringifyFormat;

namespace App.Expressions
{

  internal sealed class MinusExpression
    : BinaryExpressionBase
  {
    /// <summary>
    /// Left and right operand subtrees, set once in the constructor and exposed read-only through
    /// LeftOperand and RightOperand.
    /// </summary>
    private readonly ArithmeticExpression leftArithmeticExpression;
    private readonly ArithmeticExpression rightArithmeticExpression;

    #region Public properties

    public ArithmeticExpression LeftOperand
    {
      get
      {
        return leftArithmeticExpression;
      }
    }


    public ArithmeticExpression RightOperand
    {
      get
      {
        return rightArithmeticExpression;
      }
    }
    #endregion

    #region Constructor

    public MinusExpression(GlobalState owner, ExecutionOptions executionOptions, string description, ArithmeticExpression leftArithmeticExpression, ArithmeticExpression rightArithmeticExpression)
      : base(owner, executionOptions, description)
    {
      this.leftArithmeticExpression = leftArithmeticExpression;
      this.rightArithmeticExpression = rightArithmeticExpression;
    }
    #endregion


    /// <summary>
    /// Returns the same node, so subtraction is not rewritten during optimization; constants are
    /// folded later in CreateExpression instead.
    /// </summary>
    public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep containingStep, ExpressionScope context, OptimizerMode optimizerMode)
    {
      return this;
    }

    /// <summary>
    /// Also returns the node unchanged; the constant, null and zero shortcuts live in
    /// CreateExpression.
    /// </summary>
    public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    /// <summary>
    /// Returns an ExpressionMeta that wraps the built expression; the checks below run in a fixed
    /// order and the first match returns, so folding two constants wins over the single-side null
    /// and zero shortcuts.
    /// </summary>
    public override ExpressionMeta CreateExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep ownerSqlExecutionStep, CompilerState context)
    {
      // Left/Right factory (nested) transforms.

      Type returnType;
      // Both operands are compiled before the try block, so an exception thrown while compiling an
      // operand is not tagged with this node's operand types.
      var leftExpXpr = leftArithmeticExpression.CreateExpression(owner, executionOptions, ownerSqlExecutionStep, context);
      var rightExpXpr = rightArithmeticExpression.CreateExpression(owner, executionOptions, ownerSqlExecutionStep, context);
      // QueryState supplies the provider manager handed to Minus, both when folding constants now
      // and as a constant inside the runtime call.
      var queryState = context.QueryState;

      // The result type depends only on the operand CLR types, with DateTime and DateTime? treated
      // alike: two date operands give decimal? (a day count), exactly one date operand gives
      // DateTime?, and everything else gives decimal?.
      try
      {
        // Current implementation below: it's assumed the "-" operator works for all types other than datetime's.
        if ((leftExpXpr.Expression.Type == typeof(DateTime) || leftExpXpr.Expression.Type == typeof(DateTime?))
            && (rightExpXpr.Expression.Type == typeof(DateTime) || rightExpXpr.Expression.Type == typeof(DateTime?)))
        {
          // Date arithmetic.
          returnType = typeof(decimal?);
        }
        else if (leftExpXpr.Expression.Type == typeof(DateTime)
            || rightExpXpr.Expression.Type == typeof(DateTime)
            || leftExpXpr.Expression.Type == typeof(DateTime?)
            || rightExpXpr.Expression.Type == typeof(DateTime?)
            )
        {
          // Date arithmetic.
          returnType = typeof(DateTime?);
        }
        else
        {
          // Regular arithmetic.
          returnType = typeof(decimal?);
        }

        // Both sides are constant, so Minus runs now and its result becomes a constant of
        // returnType with no call left in the tree; a null result is passed on through the last
        // argument. For example, 10 and 4 fold to the constant 6.
        if (leftExpXpr.Expression is ConstantExpression leftExpConstant)
        {
          if (rightExpXpr.Expression is ConstantExpression rightExpConstant)
          {
            var valueLeft = leftExpConstant.Value;
            var valueRight = rightExpConstant.Value;

            var value = Minus(owner, executionOptions, queryState.ProviderManager, valueLeft, valueRight);

            var result = new ExpressionMeta(owner,
                                            executionOptions,
                                            Expression.Constant(value, returnType),
                                            value,
                                            false,
                                            true,
                                            value == null);

            return result;
          }
        }

        // Prefix minus operator

        if (leftExpXpr.Expression is ConstantExpression leftExpConstantSingle)
        {
          // Only the left side is constant from here on; a null left and a numeric zero left are
          // handled, and any other constant falls through to the checks below.
          var valueLeft = leftExpConstantSingle.Value;

          // Null minus anything is null, returned as a null constant typed as returnType so the
          // tree keeps the expected type.
          if (valueLeft == null)
          {
            return new ExpressionMeta(owner,
                                      executionOptions,
                                      Expression.Constant(null, returnType),
                                      null,
                                      false,
                                      true,
                                      true);
          }
          else if (returnType != typeof(DateTime?)
                   && DotnetDataType.IsNumericDataType(valueLeft.GetType())
                   && GenericDataComparer.CaseInsensitiveVariant.Equals(valueLeft, 0)
                  )
          {
            // 0 - x becomes -x by negating the right operand, keeping its field use; the
            // returnType check keeps a date from being negated, since returnType is DateTime?
            // whenever exactly one side is a date.
            return new ExpressionMeta(owner,
                                      executionOptions,
                                      Expression.Negate(rightExpXpr.Expression),
                                      null,
                                      rightExpXpr.UsesField,
                                      true);
          }
        }

        // Only the right side is constant: a null right gives a typed null constant, and a right
        // that the comparer treats as equal to 0 returns the left operand's meta unchanged, so x -
        // 0 adds no runtime work.
        if (rightExpXpr.Expression is ConstantExpression rightExpConstantSingle)
        {
          var valueRight = rightExpConstantSingle.Value;

          if (valueRight == null)
          {
            return new ExpressionMeta(owner,
                                      executionOptions,
                                      Expression.Constant(null, returnType),
                                      null,
                                      false,
                                      true,
                                      true);
          }
          else if (DotnetDataType.IsNumericDataType(valueRight.GetType())
                   && GenericDataComparer.CaseInsensitiveVariant.Equals(valueRight, 0)
                  )
          {
            return leftExpXpr;
          }
        }

        // General case: BuildNullSafeExpression receives both operand expressions, a typed null
        // constant, their null flags and a lambda. That lambda boxes the parameters it is given to
        // object and calls Minus through minusMethodInfo, with owner, options and provider manager
        // embedded as constants. It then converts the boxed result to returnType.
        var result1 = new ExpressionMeta(owner,
                                         executionOptions,
                                         BuildNullSafeExpression(owner,
                                                                 executionOptions,
                                                                 leftExpXpr.Expression,
                                                                 rightExpXpr.Expression,
                                                                 Expression.Constant(null, returnType),
                                                                 (leftParameter, rightParameter) =>
                                                                   Coerce.Convert(owner,
                                                                                  executionOptions,
                                                                                  Expression.Call(minusMethodInfo,
                                                                                                  Expression.Constant(owner, typeof(GlobalState)),
                                                                                                  Expression.Constant(executionOptions, typeof(ExecutionOptions)),
                                                                                                  Expression.Constant(queryState.ProviderManager, typeof(IProviderManager)),
                                                                                                  Coerce.Convert(owner, executionOptions, leftParameter, typeof(object)),
                                                                                                  Coerce.Convert(owner, executionOptions, rightParameter, typeof(object)))
                                                                                 , returnType),
                                                                 leftExpXpr.ExpressionEvaluatesToNull,
                                                                 rightExpXpr.ExpressionEvaluatesToNull)
                                         , null
                                         , leftExpXpr.UsesField || rightExpXpr.UsesField
                                         , false
                                        );

        return result1;
      }
      catch (Exception exception)
      {
        // The left and right operand type names are attached to the exception's Data under fixed
        // keys, then throw; rethrows the original exception with its stack trace intact.
        exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-sql-transform-make-binary-expr-minus-left-type",
                                        leftExpXpr.Expression.Type.Name);

        exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-sql-transform-make-binary-expr-minus-right-type",
                                        rightExpXpr.Expression.Type.Name);

        throw;
      }
    }

    /// <summary>
    /// Resolved once by reflection as the public static Minus and embedded in every compiled
    /// subtraction call built above.
    /// </summary>
    private static MethodInfo minusMethodInfo =
      ExpressionUtility.RequireMember(
        typeof(MinusExpression).
          GetMethod("Minus",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static),
        nameof(minusMethodInfo));

    /// <summary>
    /// Shared by constant folding and the compiled tree; operands arrive boxed as object, so a
    /// DateTime? value shows up either as a DateTime or as null.
    /// </summary>
    public static object Minus(GlobalState owner, ExecutionOptions executionOptions, IProviderManager providerManager, object left, object right)
    {
      // Any null operand makes the difference null before any type check runs.
      if (left == null || right == null)
      {
        return null;
      }
      else if (left is DateTime && right is DateTime)
      {
        // Date minus date yields the TotalDays of the difference as a decimal, so two dates 36
        // hours apart give 1.5.
        var valueLeft = ConvertToDateTime(owner, executionOptions, left);
        var valueRight = ConvertToDateTime(owner, executionOptions, right);

        var date = valueLeft - valueRight;
        return ConvertToDecimal(owner, executionOptions, date.Value.TotalDays);
      }
      else if (left is DateTime || right is DateTime)
      {
        // Determine which is the date.
        decimal? valueLeft;
        DateTime? valueRight;

        // Exactly one operand is a date: if the left's type is in NumericTypes it becomes the day
        // count and the right becomes the date; otherwise the roles are swapped.
        if (NamedElement.NumericTypes.Contains(left.GetType()))
        {
          valueLeft = ConvertToDecimal(owner, executionOptions, left);
          valueRight = ConvertToDateTime(owner, executionOptions, right);
        }
        else
        {
          valueLeft = ConvertToDecimal(owner, executionOptions, right);
          valueRight = ConvertToDateTime(owner, executionOptions, left);
        }

        // Date arithmetic.

        var notation = decimal.MinusOne * (valueLeft ?? 0);
        // The day count is multiplied by minus one (a null count becomes 0) and added with
        // AddDays, so a date minus 2 gives the date two days earlier.
        var value = valueRight.Value.AddDays(ConvertToDouble(owner, executionOptions, notation).GetValueOrDefault());

        return value;
      }
      else if (NamedElement.NumericTypes.Contains(left.GetType()) && NamedElement.NumericTypes.Contains(right.GetType()))
      {
        // Regular subtraction.

        // While decimals are strange, we try to keep the precision in the following minus - that is why decimals are used and not doubles or floats.

        var valueLeft = (decimal?)ConvertToDecimal(owner, executionOptions, left);
        // Plain numbers are both converted to decimal, so the subtraction keeps decimal precision
        // instead of binary floating point.
        var valueRight = (decimal?)ConvertToDecimal(owner, executionOptions, right);

        // Dividing by a decimal one keeps the numeric value; only the decimal's scale, that is its
        // trailing zeros, can change.
        return (valueLeft - valueRight) / (1.0000000000000000000000000000M);
      }
      else
      {
        // Any other pair of runtime types throws a DraritixSqlException with code itgensql437 and
        // a translated message formatted with both operand type names.
        throw
          new DraritixSqlException(owner,
                                    executionOptions,
                                    "itgensql437",
                                    FormatSafe($"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql437_user_message_par2")}",
                                               left.GetType().FullName,
                                               right.GetType().FullName));
      }
    }
  }
}
