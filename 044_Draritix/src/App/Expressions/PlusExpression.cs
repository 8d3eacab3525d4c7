/*
 * Compiles a SQL addition node into a LINQ expression tree and evaluates it through the private
 * static Plus method. Plus handles string concatenation, a date plus a day count, and decimal
 * addition. CreateExpression compiles both operands and picks string when either side is a string,
 * otherwise the date and decimal types used for subtraction. It folds two constants, and returns
 * one operand unchanged when the other is a constant empty string, numeric zero, or null next to a
 * string. Otherwise it embeds a direct call to Plus without BuildNullSafeExpression, so null
 * handling for non-constant operands happens inside Plus at run time.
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

  internal sealed class PlusExpression
    : BinaryExpressionBase
  {
    /// <summary>
    /// Operand subtrees set once in the constructor and exposed read-only through LeftOperand and
    /// RightOperand.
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

    public PlusExpression(GlobalState owner, ExecutionOptions executionOptions, string description, ArithmeticExpression leftArithmeticExpression, ArithmeticExpression rightArithmeticExpression)
      : base(owner, executionOptions, description)
    {
      this.leftArithmeticExpression = leftArithmeticExpression;
      this.rightArithmeticExpression = rightArithmeticExpression;
    }
    #endregion


    /// <summary>
    /// Returns the node unchanged; folding and identity shortcuts live in CreateExpression.
    /// </summary>
    public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep containingStep, ExpressionScope context, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    public override ExpressionMeta CreateExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep ownerSqlExecutionStep, CompilerState context)
    {
      // Left/Right factory (nested) transforms.

      Type returnType;
      // Both operands are compiled before the try block, so failures while compiling them do not
      // get this node's operand type tags.
      var leftExpXpr = leftArithmeticExpression.CreateExpression(owner, executionOptions, ownerSqlExecutionStep, context);
      var rightExpXpr = rightArithmeticExpression.CreateExpression(owner, executionOptions, ownerSqlExecutionStep, context);
      // Supplies the provider manager passed to Plus, both when folding now and as a constant
      // inside the runtime call.
      var queryState = context.QueryState;

      try
      {
        // A string on either side wins over every other type, so a string plus a date or number is
        // typed string; otherwise two dates give decimal?, one date gives DateTime?, and the rest
        // give decimal?.
        if (leftExpXpr.Expression.Type == typeof(string)
            || rightExpXpr.Expression.Type == typeof(string)
           )
        {
          // Concatenation.

          returnType = typeof(string);
        }
        // Current implementation below: it's assumed the "+" operator works for all types other than datetime's.
        else if ((leftExpXpr.Expression.Type == typeof(DateTime) || leftExpXpr.Expression.Type == typeof(DateTime?))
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

        // Two constants fold into a single constant of returnType by running Plus now; for
        // example, 2 and 3 fold to 5.
        if (leftExpXpr.Expression is ConstantExpression leftExpConstant)
        {
          if (rightExpXpr.Expression is ConstantExpression rightExpConstant)
          {
            var valueLeft = leftExpConstant.Value;
            var valueRight = rightExpConstant.Value;

            var value = Plus(owner, executionOptions, queryState.ProviderManager, valueLeft, valueRight);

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

        // Optimization for plus on the right side only.

        if (leftExpXpr.Expression is ConstantExpression leftExpConstantSingle)
        {
          // zero

          var valueLeft = leftExpConstantSingle.Value;

          // Constant null on the left: with a string on the right the null is dropped and the
          // right side returned as is, so null acts like an empty string in concatenation; any
          // other type gives a null constant typed as returnType.
          if (valueLeft == null)
          {
            if (rightExpXpr.Expression.Type == typeof(string))
            {
              return rightExpXpr;
            }

            return new ExpressionMeta(owner,
                                      executionOptions,
                                      Expression.Constant(null, returnType),
                                      null,
                                      false,
                                      true,
                                      true);
          }
          else if (valueLeft is string str
                   && string.IsNullOrEmpty(str)
                  )
          {
            // An empty string on the left adds nothing, so the right operand's meta is returned
            // unchanged.
            return rightExpXpr;
          }
          else if (DotnetDataType.IsNumericDataType(valueLeft.GetType())
                   && GenericDataComparer.CaseInsensitiveVariant.Equals(valueLeft, 0)
                  )
          {
            // A numeric left that the comparer treats as equal to 0 is dropped as well, so 0 + x
            // returns x.
            return rightExpXpr;
          }
        }

        // Optimization for plus on the left side only.
        if (rightExpXpr.Expression is ConstantExpression rightExpConstantSingle)
        {
          // zero

          var valueRight = rightExpConstantSingle.Value;

          // Mirror of the left-side checks: a null right keeps a string left and yields a typed
          // null for anything else, while an empty string or numeric zero on the right returns the
          // left operand.
          if (valueRight == null)
          {
            if (leftExpXpr.Expression.Type == typeof(string))
            {
              return leftExpXpr;
            }

            return new ExpressionMeta(owner,
                                      executionOptions,
                                      Expression.Constant(null, returnType),
                                      null,
                                      false,
                                      true,
                                      true);
          }
          else if (valueRight is string str
                   && string.IsNullOrEmpty(str)
                  )
          {
            return leftExpXpr;
          }
          else if (DotnetDataType.IsNumericDataType(valueRight.GetType())
                   && GenericDataComparer.CaseInsensitiveVariant.Equals(valueRight, 0)
                  )
          {
            return leftExpXpr;
          }
        }

        // General case: both operands are boxed to object and passed straight to Plus through
        // plusMethodInfo, with owner, options and provider manager as constants, and the boxed
        // result is converted to returnType. There is no null-safe wrapper here, because Plus must
        // see a null in order to join it with a string.
        var result1 = new ExpressionMeta(owner,
                                         executionOptions,
                                         Coerce.Convert(owner,
                                                        executionOptions,
                                                        Expression.Call(plusMethodInfo,
                                                                        Expression.Constant(owner, typeof(GlobalState)),
                                                                        Expression.Constant(executionOptions, typeof(ExecutionOptions)),
                                                                        Expression.Constant(queryState.ProviderManager, typeof(IProviderManager)),
                                                                        Coerce.Convert(owner, executionOptions, leftExpXpr.Expression, typeof(object)),
                                                                        Coerce.Convert(owner, executionOptions, rightExpXpr.Expression, typeof(object)))
                                                        , returnType)
                                         , null
                                         , leftExpXpr.UsesField || rightExpXpr.UsesField
                                         , false
                                        );

        return result1;
      }
      catch (Exception exception)
      {
        // Operand type names go into the exception's Data under fixed keys before the original
        // exception is rethrown with its stack trace.
        exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-sql-transform-make-binary-expr-plus-left-type",
                                        leftExpXpr.Expression.Type.Name);

        exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-sql-transform-make-binary-expr-plus-right-type",
                                        rightExpXpr.Expression.Type.Name);

        throw;
      }
    }

    /// <summary>
    /// Plus is private, so the lookup asks for non-public static members.
    /// </summary>
    private static MethodInfo
      plusMethodInfo =
        typeof(PlusExpression).
          GetMethod("Plus",
                    BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>
    /// Branch order matters: both-null first, then strings, then the single-null check, so a string
    /// plus null still concatenates while a number plus null is null.
    /// </summary>
    private static object Plus(GlobalState owner, ExecutionOptions executionOptions, IProviderManager providerManager, object left, object right)
    {
      if (left == null && right == null)
      {
        return null;
      }
      else if (left is string || right is string)
      {
        // Each side goes through ConvertToString, so a number or date joined with a string becomes
        // text.
        return DataBasicUtility.ConvertToString(owner, executionOptions, left) + DataBasicUtility.ConvertToString(owner, executionOptions, right);
      }
      else if (left == null || right == null)
      {
        return null;
      }
      else if (left is DateTime || right is DateTime)
      {
        // Determine which is the date.
        DateTime? valueLeft;
        decimal? valueRight;

        // One side is a date here; the operand whose type is in NumericTypes becomes the day
        // count, and both values are converted with System.Convert.
        if (NamedElement.NumericTypes.Contains(left.GetType()))
        {
          valueLeft = new DateTime?(Convert.ToDateTime(right));
          valueRight = new decimal?(Convert.ToDecimal(left));
        }
        else
        {
          valueLeft = new DateTime?(Convert.ToDateTime(left));
          valueRight = new decimal?(Convert.ToDecimal(right));
        }

        if (valueRight == null)
        {
          return valueLeft.Value;
        }
        else if (valueRight.Value == 0)
        {
          // A zero day count returns the date unchanged; otherwise the count is converted to
          // double and added as days, so a date plus 1.5 is 36 hours later.
          return valueLeft.Value;
        }

        // Date arithmetic.

        var value = valueLeft.Value.AddDays(ConvertToDouble(owner, executionOptions, ((decimal)valueRight)).Value);

        return value;
      }
      else if (NamedElement.NumericTypes.Contains(left.GetType()) && NamedElement.NumericTypes.Contains(right.GetType()))
      {
        // Regular addition.

        // While decimals are strange, we try to keep the precision in the following addition - that is why decimals are used and not doubles or floats.

        var valueLeft = new decimal?(Convert.ToDecimal(left));
        // Plain numbers are added as decimals to keep decimal precision; the division by one keeps
        // the value and can only change its scale, so 2 and 3 give 5.
        var valueRight = new decimal?(Convert.ToDecimal(right));

        return (valueLeft + valueRight) / (1.0000000000000000000000000000M);
      }
      else
      {
        // Any other pair of runtime types throws a DraritixSqlException with code itgensql438 and
        // a translated message naming both types.
        throw
          new DraritixSqlException(owner,
                                    executionOptions,
                                    "itgensql438",
                                    FormatSafe($"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql438_user_message_par2")}",
                                               left.GetType().FullName,
                                               right.GetType().FullName));
      }
    }
  }
}
