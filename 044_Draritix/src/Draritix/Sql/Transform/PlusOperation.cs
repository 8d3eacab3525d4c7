/*
 * Represents SQL addition, covering numbers, date shifts and string concatenation, and builds it
 * as a LINQ expression tree. BuildExpression picks the result type and folds two literals through
 * the private static Plus. It drops identity operands (NULL next to a string, an empty string, a
 * numeric zero) and otherwise embeds a call to Plus found by reflection. Unlike subtraction, the
 * general case calls Plus directly instead of going through a null-aware builder, so NULL handling
 * for non-literal operands happens inside Plus at run time.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace Draritix.Sql.Transform
{
  internal sealed class PlusOperation : ArithmeticOperationBase
  {
    /// <summary>
    /// Plus is private, hence NonPublic in the lookup; Expression.Call can still invoke it.
    /// Renaming Plus or changing its visibility leaves the field null.
    /// </summary>
    static PlusOperation()
    {
      plusMethodInfo =
        typeof(PlusOperation).GetMethod(nameof(Plus), BindingFlags.Static | BindingFlags.NonPublic);
    }

    public PlusOperation(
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
    /// Returns the node unchanged, so its operands are not optimized here.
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

    /// <summary>
    /// Returns this node without rebasing its operands onto the new state.
    /// </summary>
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
      var leftExpressionMeta =
        Left.BuildExpression(globalState, executionOptions, sqlExecutionStep, expressionContext);

      var rightExpressionMeta =
        Right.BuildExpression(globalState, executionOptions, sqlExecutionStep, expressionContext);

      var operatorInfo = expressionContext.OperatorInfo;

      Type resultingType;

      try
      {
        // String wins over every other type, so 'a' + 1 is typed as a string. After that come the
        // same date rules as in subtraction: two dates give decimal?, one date gives DateTime?,
        // and everything else gives decimal?.
        if (leftExpressionMeta.Expression.Type == typeof(string) || rightExpressionMeta.Expression.Type == typeof(string))
          resultingType = typeof(string);

        else if
        (
          (leftExpressionMeta.Expression.Type == typeof(DateTime) || leftExpressionMeta.Expression.Type == typeof(DateTime?))
          && (rightExpressionMeta.Expression.Type == typeof(DateTime) || rightExpressionMeta.Expression.Type == typeof(DateTime?))
        )
          resultingType = typeof(decimal?);

        else if
        (
          (leftExpressionMeta.Expression.Type == typeof(DateTime) || leftExpressionMeta.Expression.Type == typeof(DateTime?)) || (rightExpressionMeta.Expression.Type == typeof(DateTime) || rightExpressionMeta.Expression.Type == typeof(DateTime?))
        )
          resultingType = typeof(DateTime?);

        else
          resultingType = typeof(decimal?);

        // Two literals are added now with the same Plus used at run time; 1.5 and 2 fold to the
        // constant 3.5.
        if
        (
          (leftExpressionMeta.Expression as ConstantExpression) is { } leftExpressionMetaConstantExpression
          &&
          (rightExpressionMeta.Expression as ConstantExpression) is { } rightExpressionMetaConstantExpression
        )
        {
          var leftValue = leftExpressionMetaConstantExpression.Value;
          var rightValue = rightExpressionMetaConstantExpression.Value;

          var resultData =
            Plus(globalState, executionOptions, operatorInfo.ProviderManager, leftValue, rightValue);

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
              null);
        }

        else if
        (
          (leftExpressionMeta.Expression as ConstantExpression) is { } leftExpressionConstantExpression
        )
        {
          // Only the left side is a literal. An empty string or a numeric zero there is an
          // identity, and the right meta is returned as it is.
          var
            leftNumericValue =
              leftExpressionConstantExpression.Value;

          // At build time, NULL next to a string expression becomes just the string side. Next to
          // anything else the result is a NULL constant of the result type.
          if (leftNumericValue == null)
          {
            if (rightExpressionMeta.Expression.Type == typeof(string))
              return rightExpressionMeta;
            else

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
          else if (leftNumericValue is string leftString && string.IsNullOrEmpty(leftString))
            return rightExpressionMeta;
          else if
          (
            DotnetDataType.IsNumericDataType(leftNumericValue.GetType())
            && GenericDataComparer.CaseInsensitiveVariant.Equals(leftNumericValue, 0)
          )
            return rightExpressionMeta;
        }

        else if
        (
          (rightExpressionMeta.Expression as ConstantExpression) is { } rightExpressionConstantExpression
        )
        {
          // Same rules with the literal on the right: NULL beside a string, an empty string, or
          // zero leave the left meta as the result.
          var
            rightNumericValue =
              rightExpressionConstantExpression.Value;

          if (rightNumericValue == null)
          {
            if (leftExpressionMeta.Expression.Type == typeof(string))
              return leftExpressionMeta;
            else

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
          else if (rightNumericValue is string rightString && string.IsNullOrEmpty(rightString))
            return leftExpressionMeta;
          else if
          (
            DotnetDataType.IsNumericDataType(rightNumericValue.GetType())
            && GenericDataComparer.CaseInsensitiveVariant.Equals(rightNumericValue, 0)
          )
            return leftExpressionMeta;
        }

        // General case: both sides are boxed to object, Plus is called with the state, options and
        // provider manager as constants, and the object result is converted to the result type.
        return
          new Sql.V2.ExpressionMeta
          (
            globalState,
            executionOptions,

            Sql.V2.Coerce.Convert
            (
              globalState,
              executionOptions,
              Expression.Call
              (
                plusMethodInfo,

                Expression.Constant(globalState, typeof(Basics.GlobalState)),
                Expression.Constant(executionOptions, typeof(Basics.ExecutionOptions)),
                Expression.Constant(operatorInfo.ProviderManager, typeof(IProviderManager)),

                Sql.V2.Coerce.Convert(globalState, executionOptions, leftExpressionMeta.Expression, typeof(object)),
                Sql.V2.Coerce.Convert(globalState, executionOptions, rightExpressionMeta.Expression, typeof(object))
              ),
              resultingType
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
        exception.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-sql-transform-make-binary-expr-plus-left-type", leftExpressionMeta.Expression.Type.Name);
        exception.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-sql-transform-make-binary-expr-plus-right-type", rightExpressionMeta.Expression.Type.Name);
        throw;
      }
    }

    /// <summary>
    /// Run-time addition on boxed values. Order matters: the string test comes before the
    /// single-NULL test, so a NULL paired with a string still reaches concatenation. Any pair not
    /// handled below throws a DraritixSqlException naming both types.
    /// </summary>
    private static object? Plus(
      Basics.GlobalState owner,
      Basics.ExecutionOptions executionOptions,
      IProviderManager manager,
      object? left,
      object? right)
    {
      // At this point only two NULLs give NULL.
      if (left == null && right == null)
        return null;

      if (left is string || right is string)
        return
          DataBasicUtility.ConvertToString(owner, executionOptions, left) + DataBasicUtility.ConvertToString(owner, executionOptions, right);

      // Once past the string case, a single NULL makes the sum NULL.
      if (left == null || right == null)
        return null;

      // Date plus number in either order: the numeric side is the day count. A zero count returns
      // the date untouched; otherwise, for 2, the date moves two days forward.
      if (left is DateTime || right is DateTime)
      {
        decimal? decimalValue;
        DateTime? dateTimeValue;

        if (NumericTypeSets.NumericClrDataTypes.Contains(left.GetType()))
        {
          dateTimeValue = Convert.ToDateTime(right);
          decimalValue = Convert.ToDecimal(left);
        }
        else
        {
          dateTimeValue = Convert.ToDateTime(left);
          decimalValue = Convert.ToDecimal(right);
        }

        if (decimalValue == null)
          return dateTimeValue.Value;

        decimal nonNullDec = decimalValue.Value;

        return
          nonNullDec == 0
            ? dateTimeValue.Value
            : dateTimeValue.Value.AddDays(DataUtility.ConvertToDouble(owner, executionOptions, nonNullDec).Value);
      }

      else if (NumericTypeSets.NumericClrDataTypes.Contains(left.GetType()) && NumericTypeSets.NumericClrDataTypes.Contains(right.GetType()))
      {
        // Two numbers are summed as decimals and divided by a one with 28 decimal places, which
        // keeps the value and can only change the stored scale.
        decimal? decimalLeft = Convert.ToDecimal(left);
        decimal? decimalRight = Convert.ToDecimal(right);

        return (decimalLeft + decimalRight) / 1.0000000000000000000000000000m;
      }
      else
        throw
          new DraritixSqlException
          (
            owner,
            executionOptions,
            "itgensql438",
            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql438_user_message_par2"), left.GetType().FullName, right.GetType().FullName));
    }

    /// <summary>
    /// Set once by the static constructor and embedded in every run-time addition expression.
    /// </summary>
    private static readonly MethodInfo plusMethodInfo;

    private readonly FirehoseSettings leftOperand;

    private readonly FirehoseSettings rightOperand;
  }
}
