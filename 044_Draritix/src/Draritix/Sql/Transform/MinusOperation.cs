/*
 * Represents SQL subtraction and builds it as a LINQ expression tree. BuildExpression builds both
 * operands and picks the result type from their types. It then folds two literals by calling Minus
 * at build time, short-cuts NULL and zero literals, or emits a call to the same static Minus
 * through a reflected MethodInfo. Because Minus does the arithmetic on boxed values, folded and
 * run-time results share one code path: two dates give a day count, a date and a number give a
 * shifted date, and two numbers give a decimal.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.Transform
{
  internal sealed class MinusOperation : ArithmeticOperationBase
  {
    /// <summary>
    /// Looks Minus up by name once for the type; it must stay public and static, or the lookup
    /// yields null and building the call fails.
    /// </summary>
    static MinusOperation()
    {
      minusMethodInfo =
        typeof(MinusOperation).GetMethod(nameof(Minus), BindingFlags.Static | BindingFlags.Public);
    }

    public MinusOperation(
      Basics.GlobalState owner,
      Basics.ExecutionOptions executionOptions,
      string originalExpressionText,
      FirehoseSettings left,
      FirehoseSettings right)
      : base(
        owner,
        executionOptions,
        originalExpressionText)
    {
      leftOperand = left;
      rightOperand = right;
    }

    public FirehoseSettings Left
    {
      get
      {
        return leftOperand;
      }
    }

    public FirehoseSettings Right
    {
      get
      {
        return rightOperand;
      }
    }

    /// <summary>
    /// Returns this node as it is, so its operands are neither optimized nor rebased here.
    /// </summary>
    public override FirehoseSettings Optimize(
      Basics.GlobalState globalState,
      Basics.ExecutionOptions executionOptions,
      Basics.SqlExecutionStep sqlExecutionStep,
      OptimizerContext optimizerContext,
      Sql.V2.OptimizerMode optimizerMode)
    {
      return this;
    }

    public override FirehoseSettings Rebase(
      Basics.GlobalState globalState,
      Basics.ExecutionOptions executionOptions)
    {
      return this;
    }

    public override Sql.V2.ExpressionMeta BuildExpression(
      Basics.GlobalState globalState,
      Basics.ExecutionOptions executionOptions,
      Basics.SqlExecutionStep sqlExecutionStep,
      ExpressionContext expressionContext)
    {
      // Operands are used without a null check, and these calls sit outside the try, so their
      // failures carry no operand type names.
      Sql.V2.ExpressionMeta leftExpressionMeta =
        Left.BuildExpression(globalState, executionOptions, sqlExecutionStep, expressionContext);

      Sql.V2.ExpressionMeta rightExpressionMeta =
        Right.BuildExpression(globalState, executionOptions, sqlExecutionStep, expressionContext);

      SqlOperatorInfo operatorInfo = expressionContext.OperatorInfo;

      Type resultingType;

      try
      {
        // Chooses the result type from the static operand types: DateTime minus DateTime gives
        // decimal? (days), a DateTime with anything else gives DateTime?, and all other pairs give
        // decimal?. Nullable and non-nullable DateTime are treated alike.
        if
        (
          (leftExpressionMeta.Expression.Type == typeof(DateTime) || leftExpressionMeta.Expression.Type == typeof(DateTime?))
          &&
          (rightExpressionMeta.Expression.Type == typeof(DateTime) || rightExpressionMeta.Expression.Type == typeof(DateTime?))
        )
          resultingType = typeof(decimal?);

        else if
        (
          (leftExpressionMeta.Expression.Type == typeof(DateTime) || rightExpressionMeta.Expression.Type == typeof(DateTime) || leftExpressionMeta.Expression.Type == typeof(DateTime?) || rightExpressionMeta.Expression.Type == typeof(DateTime?))
        )
          resultingType = typeof(DateTime?);

        else
          resultingType = typeof(decimal?);

        // Two literals are evaluated now with the same Minus used at run time; for 10 and 3 the
        // constant is 7, and a null result marks the meta as known null.
        if
        (
          (leftExpressionMeta.Expression as ConstantExpression) is { } leftExpressionMetaConstantExpression
          &&
          (rightExpressionMeta.Expression as ConstantExpression) is { } rightExpressionMetaConstantExpression
        )
        {
          var leftValue = leftExpressionMetaConstantExpression.Value;
          var rightValue = rightExpressionMetaConstantExpression.Value;

          var resultData = Minus(globalState, executionOptions, operatorInfo.ProviderManager, leftValue, rightValue);

          return
            new Sql.V2.ExpressionMeta
            (
              globalState,
              executionOptions,

              Expression.Constant(resultData, resultingType),
              resultData,
              false,
              true,
              resultData == null,
              null
            );
        }

        else if
        (
          (leftExpressionMeta.Expression as ConstantExpression) is { } leftExpressionConstantExpression
        )
        {
          // Only the left side is a literal. NULL makes the whole result NULL. A numeric zero
          // turns 0 - x into the negation of x, which is skipped when the result is a date because
          // a date cannot be negated.
          var
            leftNumericValue =
              leftExpressionConstantExpression.Value;

          if (leftNumericValue == null)
          {
            return
              new Sql.V2.ExpressionMeta
              (
                globalState,
                executionOptions,

                Expression.Constant(null, resultingType),
                null,
                false,
                true,
                true,
                null
              );
          }

          else if
          (
            resultingType != typeof(DateTime?)
            && DotnetDataType.IsNumericDataType(leftNumericValue.GetType())
            && GenericDataComparer.CaseInsensitiveVariant.Equals(leftNumericValue, 0)
          )
            return
              new Sql.V2.ExpressionMeta
              (
                globalState,
                executionOptions,
                Expression.Negate(rightExpressionMeta.Expression),
                null,
                rightExpressionMeta.UsesField,
                true,
                null,
                null
              );
        }

        else if
        (
          (rightExpressionMeta.Expression as ConstantExpression) is { } rightExpressionConstantExpression
        )
        {
          // Only the right side is a literal: NULL gives a NULL constant of the result type, and x
          // - 0 returns the left meta itself, keeping its expression and type.
          var
            rightNumericValue =
              rightExpressionConstantExpression.Value;

          if (rightNumericValue == null)
          {
            return
              new Sql.V2.ExpressionMeta
              (
                globalState,
                executionOptions,

                Expression.Constant(null, resultingType),
                null,
                false,
                true,
                true,
                null
              );
          }

          else if
          (
            DotnetDataType.IsNumericDataType(rightNumericValue.GetType())
            && GenericDataComparer.CaseInsensitiveVariant.Equals(rightNumericValue, 0)
          )
            return leftExpressionMeta;
        }

        // General case: the builder receives both operands, a null constant of the result type as
        // its default, and a lambda. The lambda boxes both sides, calls Minus with the state,
        // options and provider manager embedded as constants, and converts the object result back
        // to the result type.
        return
          new Sql.V2.ExpressionMeta
          (
            globalState,
            executionOptions,

            MakeBinaryExpr
            (
              globalState,
              executionOptions,
              leftExpressionMeta.Expression,
              rightExpressionMeta.Expression,
              Expression.Constant(null, resultingType),
              (leftPar, rightPar) =>
                Sql.V2.Coerce.Convert(globalState, executionOptions, Expression.Call(minusMethodInfo, Expression.Constant(globalState, typeof(Basics.GlobalState)), Expression.Constant(executionOptions, typeof(Basics.ExecutionOptions)), Expression.Constant(operatorInfo.ProviderManager, typeof(IProviderManager)), Sql.V2.Coerce.Convert(globalState, executionOptions, leftPar, typeof(object)), Sql.V2.Coerce.Convert(globalState, executionOptions, rightPar, typeof(object))), resultingType),
              leftExpressionMeta.ExpressionEvaluatesToNull,
              rightExpressionMeta.ExpressionEvaluatesToNull
            ),
          null,
          leftExpressionMeta.UsesField || rightExpressionMeta.UsesField,
          false,
          null,
          null
        );
      }
      catch (Exception exception)
      {
        // Tags the exception with both operand type names for diagnosis; the bare throw keeps the
        // original stack trace.
        exception.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-sql-transform-make-binary-expr-minus-left-type", leftExpressionMeta.Expression.Type.Name);
        exception.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-sql-transform-make-binary-expr-minus-right-type", rightExpressionMeta.Expression.Type.Name);
        throw;
      }
    }

    /// <summary>
    /// Run-time subtraction on boxed values; the manager argument is not used in the body. Any type
    /// pair not handled below throws a DraritixSqlException whose message carries both type names.
    /// </summary>
    public static object? Minus(
      Basics.GlobalState owner,
      Basics.ExecutionOptions executionOptions,
      IProviderManager manager,
      object? left,
      object? right)
    {
      // NULL on either side gives NULL before any type test.
      if (left == null || right == null)
        return null;

      // Two dates give the difference in days as a decimal: 36 hours apart gives 1.5, and a
      // negative span gives a negative number.
      if (left is DateTime && right is DateTime)
      {
        var dateTime1 = DataUtility.ConvertToDateTime(owner, executionOptions, left);
        var dateTime2 = DataUtility.ConvertToDateTime(owner, executionOptions, right);

        var duration = dateTime1 - dateTime2;

        return
          DataUtility.ConvertToDecimal(owner, executionOptions, duration.Value.TotalDays);
      }

      else if (left is DateTime || right is DateTime)
      {
        // One date and one number: whichever side is numeric is the day count and the other side
        // is taken as the date, so the number is subtracted as days whichever order they come in.
        decimal? decimalValue;
        DateTime? dateTimeValue;

        if (NumericTypeSets.NumericClrDataTypes.Contains(left.GetType()))
        {
          decimalValue = DataUtility.ConvertToDecimal(owner, executionOptions, left);
          dateTimeValue = DataUtility.ConvertToDateTime(owner, executionOptions, right);
        }
        else
        {
          decimalValue = DataUtility.ConvertToDecimal(owner, executionOptions, right);
          dateTimeValue = DataUtility.ConvertToDateTime(owner, executionOptions, left);
        }

        // Negated day count; if the conversion gave null, the ?? yields 0 and the date comes back
        // unchanged. For 3, the date moves back three days.
        var negative = -1 * decimalValue ?? 0;

        return
          dateTimeValue!.Value.AddDays(DataUtility.ConvertToDouble(owner, executionOptions, negative) ?? 0);
      }

      else if (NumericTypeSets.NumericClrDataTypes.Contains(left.GetType()) && NumericTypeSets.NumericClrDataTypes.Contains(right.GetType()))
      {
        decimal? decimalLeft = DataUtility.ConvertToDecimal(owner, executionOptions, left);
        decimal? decimalRight = DataUtility.ConvertToDecimal(owner, executionOptions, right);

        // Dividing by a one written with 28 decimal places leaves the value unchanged and can only
        // alter the stored scale; for 5.50 and 2.25 the result is 3.25.
        return (decimalLeft - decimalRight) / 1.0000000000000000000000000000m;
      }
      else
        throw
          new DraritixSqlException
          (
            owner,
            executionOptions,
            "itgensql437",
            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql437_user_message_par2"), left.GetType().FullName, right.GetType().FullName));
    }

    /// <summary>
    /// Set once by the static constructor and embedded in every run-time subtraction expression.
    /// </summary>
    private static readonly MethodInfo minusMethodInfo;

    private readonly FirehoseSettings leftOperand;

    private readonly FirehoseSettings rightOperand;
  }
}
