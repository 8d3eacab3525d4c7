/*
 * Translates one group of SQL scalar functions into LINQ expression trees, one handler per
 * function, all returning the same four-part tuple of expression, constantFalse, folded value and
 * an unknown flag. Each handler first runs a licence check for its function key and then an
 * argument-count check, so the later indexing into expressions relies on that order. When every
 * needed argument is a ConstantExpression, most handlers compute the result at translation time
 * and wrap it in a typed constant. Otherwise they coerce the arguments and build a call to a
 * cached MethodInfo, passing the shared owner, execution-options and execution-step parameter
 * expressions so the work happens when the compiled tree runs. The two barcode handlers never
 * fold, and no handler ever sets constantFalse.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;

using NJsonSchema.Infrastructure;

using NSwag;

using PhoneNumbers;

using System;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Xml.Xsl;


namespace Draritix.Sql.V1;

/// <summary>Generates an expression of an SQL parse tree.</summary>
internal partial class TransformToExpression
  : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  /// <param name="owner">
  /// Owning/calling object.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionAdd_months(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    // The tuple parts start unset: constantFalse stays null throughout, targetValue holds a folded
    // result, and targetUnknown stays true until a folded value is actually computed.
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    // The licence check runs before any argument inspection, so an unlicensed function fails even
    // when its arguments are malformed.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_add_months", sqlFunctionLowerCase);

    // Minimum and maximum are both 2, so exactly two arguments are required; this is what makes
    // the unguarded reads of expressions[0] and expressions[1] below possible.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn138", expressions, 2, 2, sqlFunctionLowerCase);

    // Every path yields a nullable DateTime, so the null constant and the folded constant share
    // one type.
    var returnType = typeof(DateTime?);

    // Cached evaluation.
    if (expressions[0] is ConstantExpression simpleStringConstantExpression
      && expressions[1] is ConstantExpression simpleIntegerConstantExpression)
    {
      // The first constant is turned into a DateTime here; a null or unconvertible value shows up
      // as a missing value and leads to the null branch.
      var dateTime = ConvertToDateTimeKeepingLocal(owner, executionOptions, simpleStringConstantExpression.Value);

      var months = DataUtility.ConvertToInt32(owner, executionOptions, simpleIntegerConstantExpression.Value);

      // If either the date or the month count is missing, the result is a typed null constant;
      // targetUnknown is left true on this branch.
      if (!dateTime.HasValue
        || !months.HasValue
        )
      {
        targetExpression = Expression.Constant(null, returnType);
      }
      else
      {
        // The cast is safe because HasValue was checked. DateTime.AddMonths clamps the day, so a
        // day-31 date plus one month lands on the last day of a shorter month, and a negative
        // count moves backwards.
        targetValue = dateTime.Value.AddMonths((int)months);

        targetExpression = Expression.Constant(targetValue, returnType);
        targetUnknown = false;
      }
    }
    else
    {
      // Placeholders only; both are replaced inside the try blocks before use.
      var valueExpr = (Expression)Expression.Empty();
      var monthsExpr = (Expression)Expression.Empty();

      try
      {
        // Coercion can throw for argument types that cannot become a date; the catch discards that
        // exception and reports a translated validation error naming the function.
        valueExpr =
            Coerce.ConvertToDateTime(
                owner,
                executionOptions,
                sqlExecutionStep,
                expressions[0]
              )
              ;
      }
      catch
      {
        // Both coercions share the error code itgenttn060 and the same translated message, with
        // the function name filled into its first placeholder.
        throw
            new ValidationException(
                owner,
                executionOptions,
                "itgenttn060",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn060_user_message_par1"), sqlFunctionLowerCase)
              );
      }

      try
      {
        // The month count is coerced to a nullable int so it matches the parameter type expected
        // by the runtime method.
        monthsExpr =
            Coerce.Convert(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryState.Manager,
                expressions[1]
                , typeof(int?)
              )
              ;
      }
      catch
      {
        throw
            new ValidationException(
                owner,
                executionOptions,
                "itgenttn060",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn060_user_message_par1"), sqlFunctionLowerCase)
              );
      }

      // The runtime method receives the shared owner and execution-options parameters plus both
      // coerced operands, so null handling for non-constant input is left to that method.
      targetExpression =
            Expression.Call(
                    addMonthsGetMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    valueExpr,
                    monthsExpr
                  );
    }

    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionAdd_months


  /// <param name="owner">
  /// Owning/calling object.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionAnonymize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_anonymize", sqlFunctionLowerCase);

    // Accepts one to three arguments: the value, an optional seed and an optional anonymizer name.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn178", expressions, 1, 3, sqlFunctionLowerCase);

    // The result keeps the static type of the first argument, and both branches convert back to
    // this type.
    var targetType = expressions[0].Type;

    // Cached evaluation.
    if (expressions
      . All(e => e is ConstantExpression)
       )
    {
      // All arguments are constants here, so these casts cannot fail; targetUnknown is not cleared
      // on this branch.
      object value = ((ConstantExpression)expressions[0])!.Value;

      // The seed is read only when a second argument exists; otherwise it is null.
      int? seed = expressions.Length > 1
                ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[1]).Value)
                : null;

      // Likewise the anonymizer name is read only when a third argument was given.
      string anonymizer = expressions.Length > 2
                ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[2]).Value)
                : null;

      // Folding calls the same Anonymize routine that the runtime call targets, so constant and
      // non-constant input go through the same logic.
      targetValue =
        Anonymize(
            owner,
            executionOptions,
            sqlExecutionStep,
            targetType,
            value,
            seed,
            anonymizer
          );

      // The constant is typed with the first argument's type so it can stand wherever the original
      // expression stood.
      targetExpression = Expression.Constant(targetValue, targetType);
    }
    else
    {
      // The value is boxed to object so one runtime method can accept any column type; the target
      // type travels separately.
      var expression1 =
            Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0])
              ;

      // A missing seed becomes a typed null int constant, so the call always has seven arguments
      // whatever the SQL arity.
      var expression2 = expressions.Length > 1
                          ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[1])
                          : Expression.Constant(null, typeof(int?))
        ;

      var expression3 = expressions.Length > 2
                          ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2])
                          : Expression.Constant(null, typeof(string))
        ;

      // The target type is embedded as a constant of type Type, letting the runtime method know
      // what to produce from the boxed value.
      var expression4 =
          Expression.Constant(targetType, typeof(Type));

      // The argument array order must match the parameter order of the method behind
      // anonymizeMethodInfo; the object result is then converted back to the target type.
      targetExpression =
            Coerce.Convert(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryState.Manager,
                Expression.Call(
                    anonymizeMethodInfo,
                    new[]
                    {
                      OwnerParameterExpression,
                      ExecutionOptionsParameterExpression,
                      SqlExecutionStepParameterExpression,
                      expression4,      // Target type
                      expression1,      // Expression
                      expression2,      // Seed
                      expression3,      // Anonymizer
                    }
                  ),
                  targetType
              );
    }

    // Guard that raises an internal system exception if neither branch produced an expression.
    if (targetExpression == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenttn392", "Missing expression.");
    }

    // constantFalse is always null for this function.
    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionAnonymize


  /// <param name="owner">
  /// Owning/calling object.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionAscii(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_ascii", sqlFunctionLowerCase);

    // Exactly one argument is accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn049", expressions, 1, 1, sqlFunctionLowerCase);

    var returnType = typeof(int?);

    // Cached evaluation.
    if (expressions[0] is ConstantExpression simpleInputValueExpression)
    {
      // The constant is converted to a string first; a null result takes the null branch below.
      var value =
        DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            simpleInputValueExpression.Value
          );

      // Only a non-null string is passed to the Ascii helper; a null input yields a typed null int
      // constant.
      if (value != null)
      {
        targetValue = Ascii(owner, executionOptions, sqlExecutionStep, value);

        targetExpression = Expression.Constant(targetValue, returnType);
      } 
      else
      {
        targetExpression = Expression.Constant(null, returnType);
      }

      // Cleared for both the null and non-null constant cases, since either result is fully known.
      targetUnknown = false;
    }
    else
    {
      // Coerced to string so the runtime call gets the same input type as the folded path.
      var expression1 =
          Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0])
            ;

      // The conditional tests the string for null first, and only the chosen branch is evaluated,
      // so the runtime method is never called with null.
      targetExpression =
          Expression.Condition(
              Expression.Equal(
                  expression1,
                  Expression.Constant(null, expression1.Type)
                ),
              Expression.Constant(null, returnType),    // Catch for null value.
              Expression.Call(
                  stringAsciiMethodInfo,
                  OwnerParameterExpression,
                  ExecutionOptionsParameterExpression,
                  SqlExecutionStepParameterExpression,
                    expression1
                )
            );
    }

    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionAscii


  /// <param name="owner">
  /// Owning/calling object.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionAscii_to_blob(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_ascii_to_blob", sqlFunctionLowerCase);

    // Exactly one argument is accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn455", expressions, 1, 1, sqlFunctionLowerCase);

    var returnType = typeof(byte[]);

    // Cached evaluation.
    if (expressions
      . All(e => e is ConstantExpression)
       )
    {
      // The converted string may be null; it is passed on unchanged, so null handling belongs to
      // AsciiToBlob.
      var value =
        DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            ((ConstantExpression)expressions[0]).Value
          );

      // The same helper is used when folding and at runtime, keeping both paths consistent.
      targetValue = AsciiToBlob(owner, executionOptions, sqlExecutionStep, value);

      targetExpression = Expression.Constant(targetValue, returnType);
      targetUnknown = false;
    }
    else
    {
      var expression1 = expressions[0];

      // No null guard is built here, unlike the ascii handler; the coerced string goes straight to
      // the runtime method.
      targetExpression =
          Expression.Call(
              asciiToBlobMethodInfo,
              OwnerParameterExpression,
              ExecutionOptionsParameterExpression,
              SqlExecutionStepParameterExpression,
              Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expression1)
            );
    }

    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionAscii_to_blob

  /// <summary>
  /// Generates an expression for the Arc Sine function.
  /// </summary>
  /// <param name="owner">Owning/calling object.</param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionAsin(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_asin", sqlFunctionLowerCase);

    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn017", expressions, 1, 1, sqlFunctionLowerCase);

    var returnType = typeof(decimal?);

    // Folding applies only when the single argument is a constant.
    if (expressions.Length == 1
         && expressions[0] is ConstantExpression simpleVectorExpression
       )
    {
      // The constant is converted to a nullable decimal; a missing value folds to a null constant.
      var value1 = DataUtility.ConvertToDecimal(owner, executionOptions, simpleVectorExpression.Value);

      // ArcSine receives the owner, options and execution step, so it can report its own errors
      // for values outside its domain.
      targetValue = !value1.HasValue
                      ? null
                      : ArcSine(owner, executionOptions, sqlExecutionStep, value1.Value);

      targetExpression = Expression.Constant(targetValue, returnType);
      targetUnknown = false;
    }
    else
    {
      var expression1 = expressions[0];

      // The runtime method takes the same owner, options and step parameters as the folding call.
      var mathMethodInfo = mathAsinDecimalMethodInfo;

      // The operand must be a nullable decimal so that the null test and GetValueOrDefault below
      // are valid.
      expression1 =
          Coerce.ConvertToDecimal(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryState.Manager,
              expression1
            );

      // GetValueOrDefault unwraps the nullable operand; it is only evaluated in the branch reached
      // after the null test fails.
      var nullableDecimalExpression1 =
        Expression.Call(expression1, nullableDecimalGetValueOrDefaultMethodInfo);

      // A null operand short-circuits to a typed null result; otherwise the decimal result is
      // converted to nullable decimal to match the null branch.
      targetExpression =
          Expression.Condition(
              Expression.Equal(
                  expression1,
                  Expression.Constant(null, expression1.Type)
                ),
              Expression.Constant(null, returnType),    // Catch for null value.
              Coerce.Convert(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryState.Manager,
                  Expression.Call(
                      mathMethodInfo,
                      OwnerParameterExpression,
                      ExecutionOptionsParameterExpression,
                      SqlExecutionStepParameterExpression,
                      nullableDecimalExpression1
                    )
                    , returnType
                )
            );
    }

    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionAsin

  /// <summary>
  /// Generates an expression for the Arc Tangent function.
  /// </summary>
  /// <param name="owner">Owning/calling object.</param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionAtan(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_atan", sqlFunctionLowerCase);

    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn021", expressions, 1, 1, sqlFunctionLowerCase);

    var returnType = typeof(decimal?);

    if (expressions.Length == 1
         && expressions[0] is ConstantExpression simpleVectorExpression
       )
    {
      var value1 = DataUtility.ConvertToDecimal(owner, executionOptions, simpleVectorExpression.Value);

      // A missing value folds to null; otherwise DecimalEx.ATan works directly in decimal, so for
      // example 1 gives about 0.785398, a quarter of pi.
      targetValue = !value1.HasValue
                      ? null
                      : DecimalEx.ATan(value1.Value);

      targetExpression = Expression.Constant(targetValue, returnType);
      targetUnknown = false;
    }
    else
    {
      var expression1 = expressions[0];

      var mathMethodInfo = mathAtanDecimalMethodInfo;

      expression1 =
          Coerce.ConvertToDecimal(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryState.Manager,
              expression1
            );

      var nullableDecimalExpression1 =
        Expression.Call(expression1, nullableDecimalGetValueOrDefaultMethodInfo);

      // Unlike the asin handler, the runtime method here takes only the unwrapped decimal, without
      // the owner, options or step parameters, so the argument list must match that one-parameter
      // signature.
      targetExpression =
          Expression.Condition(
              Expression.Equal(
                  expression1,
                  Expression.Constant(null, expression1.Type)
                ),
              Expression.Constant(null, returnType),    // Catch for null value.
              Coerce.Convert(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryState.Manager,
                  Expression.Call(
                      mathMethodInfo,
                      nullableDecimalExpression1
                    )
                    , returnType
                )
            );
    }

    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionAtan

  /// <summary>
  /// Generates an expression for the Arc Tangent 2 function.
  /// </summary>
  /// <param name="owner">Owning/calling object.</param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionAtan2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_atan2", sqlFunctionLowerCase);

    // Exactly two arguments are required.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn456", expressions, 2, 2, sqlFunctionLowerCase);

    var returnType = typeof(decimal?);

    // Cached evaluation.
    if (expressions[0] is ConstantExpression real1 && expressions[1] is ConstantExpression real2)
    {
      // Both constants are converted separately; if either is missing, the folded result is null.
      var value1 = DataUtility.ConvertToDecimal(owner, executionOptions, real1.Value);
      var value2 = DataUtility.ConvertToDecimal(owner, executionOptions, real2.Value);

      // The two values are passed to DecimalEx.ATan2 in SQL argument order.
      targetValue = (!value1.HasValue || !value2.HasValue)
                      ? null
                      : DecimalEx.ATan2(value1.Value, value2.Value);

      targetExpression = Expression.Constant(targetValue, returnType);
      targetUnknown = false;
    }
    else
    {
      var expression1 = expressions[0];
      var expression2 = expressions[1];

      var mathMethodInfo = mathAtan2DecimalMethodInfo;

      expression1 =
          Coerce.ConvertToDecimal(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryState.Manager,
              expression1
            );

      expression2 =
          Coerce.ConvertToDecimal(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryState.Manager,
              expression2
            );

      // Both unwrapping calls are built from the coerced operands before expression1 is reassigned
      // below, so the math call still uses the original first operand.
      var nullableDecimalExpression1 =
        Expression.Call(expression1, nullableDecimalGetValueOrDefaultMethodInfo);

      var nullableDecimalExpression2 =
        Expression.Call(expression2, nullableDecimalGetValueOrDefaultMethodInfo);

      // expression1 is replaced by a conditional that is null whenever the second operand is null,
      // so the single null test that follows covers a null in either argument.
      expression1 =
        Expression.Condition(
            Expression.Equal(
                expression2,
                Expression.Constant(null, expression2.Type)
              ),
            Expression.Constant(null, returnType),    // Catch for null value.
            expression1
          );

      // Only when neither operand is null are the two unwrapped decimals passed to the math method
      // and converted to nullable decimal.
      targetExpression =
          Expression.Condition(
              Expression.Equal(
                  expression1,
                  Expression.Constant(null, expression1.Type)
                ),
              Expression.Constant(null, returnType),    // Catch for null value.
              Coerce.Convert(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryState.Manager,
                  Expression.Call(
                      mathMethodInfo,
                      nullableDecimalExpression1,
                      nullableDecimalExpression2
                    )
                    , returnType
                )
            );
    }

    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionAtan2


  /// <param name="owner">
  /// Owning/calling object.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionBarcode_qr(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    // No folding is done here; the result is always built as a runtime call and reported as
    // unknown.
    object targetValue = null;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_barcode_qr", sqlFunctionLowerCase);

    // Two to four arguments are accepted: generation method, input, and two optional sizing
    // values.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn457", expressions, 2, 4, sqlFunctionLowerCase);

    // The first argument is coerced to int and the second to string, matching the runtime method's
    // parameter types.
    Expression expression1 = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[0]);
    Expression expression2 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

    // A missing third or fourth argument is replaced by a typed null int constant before coercion,
    // so the call always has the same number of arguments.
    Expression expression3 = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions.Length >= 3 ? expressions[2] : Expression.Constant(null, typeof(int?)));
    Expression expression4 = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions.Length >= 4 ? expressions[3] : Expression.Constant(null, typeof(int?)));

    // The array order must match the parameters of the method behind qrCodeMethodInfo; the
    // trailing comments give each slot's meaning.
    var targetExpression =
      Expression.Call(
          qrCodeMethodInfo,
          new[]
          {
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            expression1,      // GenerationMethod
            expression2,      // Input
            expression3,      // Pixels Per Module
            expression4       // Default Quiet Zone Modules
          }
        );

    // constantFalse is null and targetUnknown is true, because the value is produced only at
    // runtime.
    return (targetExpression, null, targetValue, true);
  } // HandleFunctionBarcode_qr


  /// <param name="owner">
  /// Owning/calling object.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionBarcode_qr_epc(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    object targetValue = null;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_barcode_qr_epc", sqlFunctionLowerCase);

    // Exactly nine arguments are required, so all nine indexes below exist.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn458", expressions, 9, 9, sqlFunctionLowerCase);

    Expression expression1 = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[0]);
    Expression expression2 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
    // The amount is the only decimal argument; its coercion is given the manager parameter of this
    // handler rather than queryState.Manager.
    Expression expression3 = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, manager, expressions[2]);
    Expression expression4 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[3]);
    Expression expression5 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[4]);
    Expression expression6 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[5]);
    Expression expression7 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[6]);
    Expression expression8 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[7]);
    Expression expression9 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[8]);

    // Twelve arguments in a fixed order: the three shared parameters followed by the nine coerced
    // values, which must line up with the method behind qrCodeEpcMethodInfo.
    var targetExpression =
      Expression.Call(
          qrCodeEpcMethodInfo,
          new[]
          {
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            expression1,      // GenerationMethod
            expression2,      // Input
            expression3,      // Amount
            expression4,      // Purpose
            expression5,      // AccountNumberIban
            expression6,      // Bic
            expression7,      // Message
            expression8,      // UtilizingInformation
            expression9       // RemittanceInformation
          }
        );

    // Like the plain QR handler, this never folds and always reports an unknown value.
    return (targetExpression, null, targetValue, true);
  } // HandleFunctionBarcode_qr_epc

  /// <param name="owner">
  /// Owning/calling object.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options to use.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// SQL execution step.
  /// </param>
  /// <param name="manager">Provider manager to use.</param>
  private (Expression expression, bool? constantFalse, object targetValue, bool targetUnknown) HandleFunctionBase64_decode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
  {
    Expression targetExpression;
    bool? constantFalse = null;
    object targetValue = null;
    bool targetUnknown = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_base64_decode", sqlFunctionLowerCase);

    // Exactly one argument is accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn189", expressions, 1, 1, sqlFunctionLowerCase);

    var returnType = typeof(byte[]);

    // Cached evaluation.
    if (expressions
      . All(e => e is ConstantExpression)
       )
    {
      // The constant is converted to a string, which may be null; DecodeBase64 receives it as is.
      var value =
        DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            ((ConstantExpression)expressions[0]).Value
          );

      // Folding calls the same DecodeBase64 routine as the runtime path, so malformed input is
      // treated the same way at translation time as at runtime.
      targetValue = DecodeBase64(owner, executionOptions, sqlExecutionStep, value);

      targetExpression = Expression.Constant(targetValue, returnType);
      targetUnknown = false;
    }
    else
    {
      var expression1 =
          Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

      // No null guard is built; the coerced string goes straight to the runtime decoder with the
      // shared parameters.
      targetExpression =
        Expression.Call(
            DecodeBase64MethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            expression1
          )
          ;
    }

    // constantFalse is always null here; targetUnknown is false only when the value was folded.
    return (targetExpression, constantFalse, targetValue, targetUnknown);
  } // HandleFunctionBase64_decode
} // TransformToExpression
