/*
 * Compiles a SQL multiplication node into a LINQ expression tree and evaluates it through the
 * public static Multiply method. CreateExpression compiles both operands and picks double? only
 * when both sides are double or double?, otherwise decimal?. It folds two constants into one
 * constant and otherwise wraps a reflected call to Multiply in BuildNullSafeExpression. Multiply
 * keeps two doubles in double and two decimals in decimal, and converts any other pair to decimal.
 * Unlike the subtraction and addition nodes, it has no shortcuts for a single constant null or
 * zero operand.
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

namespace App.Expressions
{

  internal sealed class MultiplyExpression
    : BinaryExpressionBase
  {
    /// <summary>
    /// Operand subtrees set once in the constructor; their order only affects which side is checked
    /// first when choosing the result type.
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

    public MultiplyExpression(GlobalState owner, ExecutionOptions executionOptions, string description, ArithmeticExpression leftArithmeticExpression, ArithmeticExpression rightArithmeticExpression)
      : base(owner, executionOptions, description)
    {
      this.leftArithmeticExpression = leftArithmeticExpression;
      this.rightArithmeticExpression = rightArithmeticExpression;
    }
    #endregion


    /// <summary>
    /// Returns the node unchanged; constants are folded in CreateExpression instead.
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
      // Both operands are compiled before the try block, so only failures after this point get the
      // operand type tags added in the catch.
      var leftExpXpr = leftArithmeticExpression.CreateExpression(owner, executionOptions, ownerSqlExecutionStep, context);
      var rightExpXpr = rightArithmeticExpression.CreateExpression(owner, executionOptions, ownerSqlExecutionStep, context);

      try
      {
        // The result type is double? only when both sides are double or double?; a double times a
        // decimal or an int gives decimal?.
        if (leftExpXpr.Expression.Type == typeof(double)
            || leftExpXpr.Expression.Type == typeof(double?)
           )
        {
          if (rightExpXpr.Expression.Type == typeof(double)
              || rightExpXpr.Expression.Type == typeof(double?)
             )
          {
            returnType = typeof(double?);
          }
          else
          {
            returnType = typeof(decimal?);
          }
        }
        else
        {
          returnType = typeof(decimal?);
        }

        // Two constants fold at compile time. The constant's type is the runtime type of the
        // product, so a folded double yields a double constant rather than double?; returnType is
        // used only when the product is null.
        if (leftExpXpr.Expression is ConstantExpression leftExpConstant
      && rightExpXpr.Expression is ConstantExpression rightExpConstant)
        {
          var valueLeft = leftExpConstant.Value;
          var valueRight = rightExpConstant.Value;

          var value = Multiply(owner, executionOptions, valueLeft, valueRight);

          var result = new ExpressionMeta(owner,
                                          executionOptions,
                                          Expression.Constant(value, value?.GetType() ?? returnType),
                                          value,
                                          false,
                                          true,
                                          value == null);

          return result;
        }

        // Otherwise BuildNullSafeExpression receives both operands, their null flags and a typed
        // null constant. Its lambda boxes both parameters, calls Multiply through
        // multiplyMethodInfo with owner and options as constants, and converts the object result
        // to returnType.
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
                                                                                  Expression.Call(multiplyMethodInfo,
                                                                                                  Expression.Constant(owner, typeof(GlobalState)),
                                                                                                  Expression.Constant(executionOptions, typeof(ExecutionOptions)),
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
        // Operand type names are added to the exception's Data under fixed keys before the
        // original exception is rethrown unchanged.
        exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-sql-transform-make-binary-expr-multiply-left-type",
                                        leftExpXpr.Expression.Type.Name);

        exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-sql-transform-make-binary-expr-multiply-right-type",
                                        rightExpXpr.Expression.Type.Name);

        throw;
      }
    }

    /// <summary>
    /// Looked up once by reflection as the public static Multiply and embedded in every compiled
    /// multiplication call.
    /// </summary>
    private static MethodInfo
      multiplyMethodInfo =
        typeof(MultiplyExpression).
          GetMethod("Multiply",
                    System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

    /// <summary>
    /// Operands arrive boxed and the checks run in order, so two doubles take the direct double
    /// product before any conversion is tried.
    /// </summary>
    public static object Multiply(GlobalState owner, ExecutionOptions executionOptions, object left, object right)
    {
      if (left is double && right is double)
      {
        return (double)left * (double)right;
      }
      else if (left is double? && right is double?)
      {
        // Both values go through ConvertToDouble, and a null from either conversion gives a null
        // product.
        var valueLeft = ConvertToDouble(owner, executionOptions, left);
        var valueRight = ConvertToDouble(owner, executionOptions, right);

        if (valueLeft == null || valueRight == null)
        {
          return null;
        }

        return valueLeft.Value * valueRight.Value;
      }
      else if (left is decimal && right is decimal)
      {
        // Two decimals multiply in decimal; the division by one keeps the value and can only
        // change the decimal's scale.
        return (decimal)left * (decimal)right / (1.0000000000000000000000000000M);
      }

      // Any other mix, such as an int and a double or two ints, falls through to decimal
      // conversion and a decimal product.
      var valueLeftDecimal = ConvertToDecimal(owner, executionOptions, left);
      var valueRightDecimal = ConvertToDecimal(owner, executionOptions, right);

      // A null from either conversion makes the product null; otherwise the product is divided by
      // one as in the decimal branch.
      if (valueLeftDecimal == null || valueRightDecimal == null)
      {
        return null;
      }

      // The rarely occurring mixing of Double, Nullable(Double), Decimal.

      return valueLeftDecimal.Value * valueRightDecimal.Value / (1.0000000000000000000000000000M);
    }
  }
}
