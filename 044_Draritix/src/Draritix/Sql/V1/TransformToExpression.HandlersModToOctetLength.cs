using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Transactions;
using System.Xml.XPath;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using AntlrParser = Draritix.Sql.DraritixSQL;

#if !OnPremise
#endif

namespace Draritix.Sql.V1;

/// <summary>
/// Transform SQL statement parsed to C# expression.
/// </summary>
internal partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  #region Function local functions

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionMod(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_mod", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn469", expressions, 2, 2, sqlFunctionLowerCase);

    var firstArgument = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(decimal?));

    var modBy = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(decimal?));

    var resultType1 = typeof(decimal?);

    if (expressions[0] is ConstantExpression firstParameterConstant && expressions[1] is ConstantExpression secondParameterConstant)
    {
      var firstArgumentValue = DataUtility.ConvertToDecimal(owner, executionOptions, firstParameterConstant.Value);
      var secondArgumentValue = DataUtility.ConvertToDecimal(owner, executionOptions, secondParameterConstant.Value);

      value = Modulus(owner, executionOptions, sqlExecutionStep, firstArgumentValue, secondArgumentValue);

      result = Expression.Constant(value, resultType1);
      canBeWhereClause = false;
    }
    else
    {
      result = OperandNullCondition(owner, executionOptions, sqlExecutionStep, firstArgument, Expression.Constant(null, resultType1),
        v => Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, Expression.Call(modMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, v, modBy)!, true));
    }

    return (result, default, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionMonth(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_month", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn043", expressions, 1, 1, sqlFunctionLowerCase);

    var resultType1 = typeof(int?);

    if (expressions.Length == 1 && expressions[0] is ConstantExpression currentExpression1)
    {
      var value1 = DataUtility.ConvertToDateTime(owner, executionOptions, currentExpression1.Value)!;

      if (value1 == null)
        value = null;
      else
        value = value1.Value.Month;

      result = Expression.Constant(value, resultType1);
      canBeWhereClause = false;
    }
    else
    {
      var convertToDateTimeExpression = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

      result = Expression.Condition(
        Expression.Equal(convertToDateTimeExpression, Expression.Constant(null, convertToDateTimeExpression.Type)),
        Expression.Constant(null, resultType1),
        Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager,
          Expression.Property(
            Expression.Call(convertToDateTimeExpression, nullableDateTimeGetValueOrDefaultMethodInfo)!,
            nameof(DateTime.Month)),
          resultType1));
    }
    return (result, default, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionMonths_between(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_months_between", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn260", expressions, 2, 2, sqlFunctionLowerCase);

    var resultType1 = typeof(decimal?);

    if (expressions[0] is ConstantExpression firstParameterConstant && expressions[1] is ConstantExpression secondParameterConstant)
    {
      var firstArgumentValue = DataUtility.ConvertToDateTime(owner, executionOptions, firstParameterConstant.Value);
      var secondArgumentValue = DataUtility.ConvertToDateTime(owner, executionOptions, secondParameterConstant.Value);

      if (firstArgumentValue == null || secondArgumentValue == null)
      {
        result = Expression.Constant(null, resultType1);
      }
      else
      {
        value = DataUtility.MonthsBetween(owner, executionOptions, firstArgumentValue, secondArgumentValue);

        result = Expression.Constant(value, resultType1);
        canBeWhereClause = false;
      }
    }
    else
    {
      Expression firstOperand = Expression.Empty();
      Expression secondOperand = Expression.Empty();

      try
      {
        firstOperand = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);
        secondOperand = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[1]);

      }
      catch
      {
        throw new ValidationException(owner, executionOptions, "itgenttn261",
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn261_user_message_par1").FormatSafe(sqlFunctionLowerCase));
      }

      result = Expression.Call(monthsBetweenGetMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, firstOperand, secondOperand);
    }

    return (result, default, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionNew_time(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_new_time", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn274", expressions, 3, 3, sqlFunctionLowerCase);

    var resultType1 = typeof(DateTime?);

    if (expressions[0] is ConstantExpression dateTimeParameterConstant && expressions[1] is ConstantExpression hourParameterConstant && expressions[2] is ConstantExpression minuteParameterConstant)
    {
      var dateTimeArgumentValue = DataUtility.ConvertToDateTime(owner, executionOptions, dateTimeParameterConstant.Value);
      var hourArgumentValue = DataBasicUtility.ConvertToString(owner, executionOptions, hourParameterConstant.Value);
      var minuteArgumentValue = DataBasicUtility.ConvertToString(owner, executionOptions, minuteParameterConstant.Value);

      value = NewTime(owner, executionOptions, sqlExecutionStep, queryState.Manager, dateTimeArgumentValue, hourArgumentValue, minuteArgumentValue);

      result = Expression.Constant(value, resultType1);
      canBeWhereClause = false;
    }
    else
    {
      var dateTimeOperand = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);
      var hourOperand = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
      var minuteOperand = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2]);

      result = Expression.Condition(Expression.Equal(dateTimeOperand, Expression.Constant(null, dateTimeOperand.Type)),
        Expression.Constant(null, resultType1), Expression.Call(newTimeMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
          Expression.Constant(queryState.Manager), dateTimeOperand, hourOperand, minuteOperand)
      );
    }

    return (result, default, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionNewid(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    bool? filter;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_newid", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn046", expressions, 0, 0, sqlFunctionLowerCase);
    result = Expression.Call(null, newGuidMethodInfo);
    canBeWhereClause = false;

    filter = false;
    return (result, filter, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionNormalize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_normalize", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn470", expressions, 3, 3, sqlFunctionLowerCase);

    var resultType1 = typeof(string);

    if (expressions.All(e => e is ConstantExpression))
    {
      var textArgument = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
      var lengthArgument = DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
      var stripSpecialCharactersArgument = DataUtility.ConvertToBoolean(owner, executionOptions, ((ConstantExpression)expressions[2]).Value);
      
      if (textArgument == null)
      {
        result = Expression.Constant(null, resultType1);
      }
      else
      {
        value = Normalize(owner, executionOptions, sqlExecutionStep, queryState.Manager, textArgument, lengthArgument, stripSpecialCharactersArgument);
        result = Expression.Constant(value, typeof(string));
      }

      canBeWhereClause = false;
    }
    else
    {
      var textOperand = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(string));
      var lengthOperand = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(int?));
      var stripSpecialCharactersOperand = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[2], typeof(bool?));

      result = Expression.Call(normalizeMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, 
        Expression.Constant(queryState.Manager), textOperand, lengthOperand, stripSpecialCharactersOperand);
    }

    return (result, default, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionNumber_to_speech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_number_to_speech", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn471", expressions, 2, 2, sqlFunctionLowerCase);

    var resultType1 = typeof(string);

    if (expressions.All(e => e is ConstantExpression))
    {
      var numberArgument = DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
      var languageArgument = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);

      if (numberArgument == null || string.IsNullOrEmpty(languageArgument))
      {
        result = Expression.Constant(null, resultType1);
      }
      else
      {
        value = NumberToSpeech(owner, executionOptions, sqlExecutionStep, queryState.Manager, numberArgument, languageArgument);
        result = Expression.Constant(value, typeof(string));
      }

      canBeWhereClause = false;
    }
    else
    {
      var numberOperand = expressions[0];
      var languageOperand = expressions[1];
      
      result = Expression.Call(numberToSpeechMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
          Expression.Constant(queryState.Manager), 
          Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, numberOperand), 
          Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, languageOperand));
    }

    return (result, default, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionNvl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    bool? filter;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_nvl", sqlFunctionLowerCase);
    CheckParametersMin(owner, executionOptions, sqlExecutionStep, "itgenttn004", expressions, 1, sqlFunctionLowerCase);

    // Determine non-constant type expression.
    var firstExpressionForType = expressions.FirstOrDefault();

    if (firstExpressionForType == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql671", "Missing expression.");
    }

    var firstExpressionForTypeType = typeof(object);

    var allTypes =
      from c in expressions
      select c.Type;

    var firstNonNullType =
      (from t in allTypes
       where t != typeof(object) && t != typeof(NullDataType)
       select t).FirstOrDefault();

    if (firstNonNullType != null)
      firstExpressionForTypeType = firstNonNullType;

    // Apply first not null parameter.
    for (var i = 1; i < expressions.Length; i++)
    {
      if (firstExpressionForType is ConstantExpression firstConstantExpression
          && firstConstantExpression.Value != null && (firstConstantExpression.Value is not string firstConstantExpressionStringValue || !string.IsNullOrEmpty(firstConstantExpressionStringValue)))
      {
        canBeWhereClause = false;
        break;
      }

      if (!firstExpressionForType.Type.IsValueType || Nullable.GetUnderlyingType(firstExpressionForType.Type) != null)
      {
        if (firstExpressionForType is ConstantExpression firstConstantExpression1 && expressions[i] is ConstantExpression constantExpressionForSure)
        {
          var candidateValue1 = firstConstantExpression1.Value;
          var candidateValue2 = constantExpressionForSure.Value;

          if (candidateValue1 == null || (candidateValue1 is string candidateValue1AsString && string.IsNullOrEmpty(candidateValue1AsString)))
            value = candidateValue2;
          else
            value = candidateValue1;

          if (value != null)
            firstExpressionForTypeType = value.GetType();

          firstExpressionForType = Expression.Constant(value, firstExpressionForTypeType);
          canBeWhereClause = false;
        }
        else
        {
          // Insert block to calculate first expression only once.
          var index = queryState.NextQueryId();

          var varExpr = Expression.Variable(typeof(object), $"l{index}");

          firstExpressionForType = Expression.Block(new[] { varExpr },
            Expression.Assign(varExpr, Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, firstExpressionForType)),
                  Expression.Condition(Expression.Or(Expression.Equal(varExpr, Expression.Constant(null)), Expression.Equal(varExpr, Expression.Constant(string.Empty, typeof(object)))),
                  Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[i]), varExpr));
        }
      }
    }

    if (firstExpressionForType is ConstantExpression la)
    {
      value = DataUtility.ConvertToObject(owner, executionOptions, la.Value);

      if (value == null)
        firstExpressionForType = Expression.Constant(value, firstExpressionForTypeType);
      else if (firstExpressionForType.Type != firstExpressionForTypeType)
      {
        value = Convert.ChangeType(value, firstExpressionForTypeType);
        firstExpressionForType = Expression.Constant(value, firstExpressionForTypeType);
      }
    }
    else if (firstExpressionForType.Type != firstExpressionForTypeType)
    {
      firstExpressionForType = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, firstExpressionForType, firstExpressionForTypeType);
    }

    if (firstExpressionForType.Type == typeof(object))
    {
      firstExpressionForType = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, firstExpressionForType, typeof(NullDataType));
    }

    result = firstExpressionForType;
    filter = default;

    if (result == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenttn395", "Missing expression.");
    }

    return (result, filter, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionObject_exists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    bool? filter;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_object_exists", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn314", expressions, 1, 4, sqlFunctionLowerCase);

    var qualifiedObjectOperand = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

    result = Expression.Call(objectExistsMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(manager, typeof(IProviderManager)), qualifiedObjectOperand);
    filter = default;

    return (result, filter, value, canBeWhereClause);
  }

  private (System.Linq.Expressions.Expression expression, bool? filter, object? value, bool canBeWhereClause) HandleFunctionOctet_length(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, System.Linq.Expressions.Expression[] expressions, string sqlFunctionLowerCase)
  {
    // Default.
    Expression? result;
    object? value = null;
    bool canBeWhereClause = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_octet_length", sqlFunctionLowerCase);
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn180", expressions, 1, 1, sqlFunctionLowerCase);

    var resultType1 = typeof(int?);

    if (expressions.All(e => e is ConstantExpression))
    {
      var textArgument = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);

      if (textArgument == null)
      {
        value = null;
      }
      else
      {
        value = OctetLength(owner, executionOptions, sqlExecutionStep, textArgument);
      }

      result = Expression.Constant(value, resultType1);
      canBeWhereClause = false;
    }
    else
    {
      var textOperand = Expression.Convert(expressions[0], typeof(object));

      result = Expression.Call(octetLengthMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, textOperand);
    }

    return (result, default, value, canBeWhereClause);
  }
  #endregion Function local functions
}
