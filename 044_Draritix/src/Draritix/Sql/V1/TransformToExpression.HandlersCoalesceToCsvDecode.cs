/*
 * Translates a group of SQL scalar functions into LINQ expression trees: COALESCE, COMPRESS,
 * CONCAT, CONVERTNUMERICTOTIME, COS, COVFEFIFY and CSVDECODE. Each handler first runs
 * CheckIsLicensed and an argument-count check. All handlers except COMPRESS and CONCAT then take
 * one of two paths. When the needed arguments are ConstantExpressions, they compute the value
 * during translation, return it as data and clear usesField. Otherwise they build an expression
 * that computes the value at run time, usually behind a null guard. Every handler returns the same
 * tuple: the expression, a nullability flag, any folded data and usesField.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  /// <summary>
  /// Drops arguments known to be NULL or empty, then returns NULL if none remain. Otherwise it
  /// starts from the first remaining argument and folds each later one into a chain that keeps the
  /// earlier value unless that value is null or an empty string. All arguments are unified to one
  /// output type: decimal? when they are numeric, or else their single shared type.
  /// </summary>
  private (Expression, bool?, object, bool) HandleFunctionCoalesce(

    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    IProviderManager            manager,
    ExpressionAndFilter[]       expressionAndFilters,
    Expression[]                expressions,
    string                      sqlFunctionLowerCase)
  {
    Expression? expression;

    bool? expressionExpressionEvaluatesToNull = default;
    object? data                              = null;
    var     usesField                         = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_coalesce", sqlFunctionLowerCase);

    CheckParametersMin(
      owner,
      executionOptions,
      sqlExecutionStep,
      "itgenttn003",
      expressions,
      1,
      sqlFunctionLowerCase);

    //
    // The first parameter not equal to NULL is returned or NULL if all parameters are NULL.
    //
    var nonNullExpressionAndFilters = expressionAndFilters
                                        .Where(
                                          ef =>
                                          {
                                            // An argument already flagged as always evaluating to
                                            // NULL can never be the result, so it is removed
                                            // before any typing.
                                            if (ef.ExpressionEvaluatesToNull ?? false)
                                            {
                                              return false;
                                            }

                                            if (ef.Expression is ConstantExpression ce)
                                            {
                                              var value = ce.Value;

                                              if (value == null)
                                              {
                                                return false;
                                              }

                                              // An empty string constant is treated like NULL
                                              // here, so COALESCE('', 'x') keeps only 'x' and
                                              // folds to 'x'.
                                              if (value is string s && string.IsNullOrEmpty(s))
                                              {
                                                return false;
                                              }
                                            }

                                            return true;
                                          })
                                        .ToArray();

    // Reached for input such as COALESCE(NULL, NULL), where the filter removes every argument.
    if (nonNullExpressionAndFilters.Length == 0)
    {
      expression                    = Expression.Constant(null, typeof(NullDataType));
      expressionExpressionEvaluatesToNull = true;
    }
    else
    {
      // Null means "not yet known"; the loop at 196 settles it from the later arguments.
      expressionExpressionEvaluatesToNull = null;

      var numerics = true;

      for (var i = 0;
           i < nonNullExpressionAndFilters.Length;
           i++)
      {
        var expressionExpression = nonNullExpressionAndFilters[i].Expression;

        // The loop stops at the first argument that fails the test, so numerics ends true only if
        // every argument passes. For example, int and decimal? give true, while int and string
        // give false at the string. Booleans are excluded so that they take the non-numeric path,
        // and NullDataType does not break a numeric run.
        numerics = (Coerce.IsNumericType(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      expressionExpression.Type) &&
                    expressionExpression.Type != typeof(bool) &&
                    expressionExpression.Type != typeof(bool?)) ||
                   expressionExpression.Type == typeof(NullDataType);

        if (!numerics)
        {
          break;
        }
      }

      //
      // Find a numeric or character expression.
      //
      var nonNullExpressionAndFilter = nonNullExpressionAndFilters[0];
      expression = nonNullExpressionAndFilter.Expression;

      // CanChangeByCoalesce decides whether later arguments can still affect the result. If the
      // first argument cannot be changed, it is returned unchanged together with its own
      // nullability, data and usesField, and the remaining arguments are ignored.
      var gotoNextExpression = CanChangeByCoalesce(nonNullExpressionAndFilters[0]);

      if (!gotoNextExpression)
      {
        expressionExpressionEvaluatesToNull = nonNullExpressionAndFilter.ExpressionEvaluatesToNull;
        data                                = nonNullExpressionAndFilter.Data;
        usesField                           = nonNullExpressionAndFilter.UsesField;
      }
      else
      {
        //
        // Determine union output type; different non-numeric types are a problem.
        //
        Type type;

        // With only numeric arguments, the running expression and every later operand are
        // converted to decimal?, so mixed int and double arguments share one type.
        if (numerics)
        {
          expression = Coerce.ConvertToDecimal(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryState.Manager,
            expression);

          type = typeof(decimal?);
        }
        else
        {
          // Collects the distinct unmaterialized types, ignoring object and NullDataType. Only the
          // keys are used from here on, so string and string give one key, and string and int give
          // two.
          var types = nonNullExpressionAndFilters
                        .Select(ef => ef.Expression)
                        .Where(c => c.Type != typeof(object) && c.Type != typeof(NullDataType))
                        .Select(c => UnmaterializeType(c.Type))
                        .GroupBy(t => t)
                        .ToDictionarySafe(
                          owner,
                          executionOptions,
                          g => g.Key,
                          g => g.Count());

          // With only object or NullDataType arguments there is nothing to unify, so the result is
          // typed as object.
          if (types.Count == 0)
          {
            type = typeof(object);
          }
          else if (types.Count == 1)
          {
            type = types.Keys.First();
          }
          else if (types
                     .Keys.All(
                       t => DataUtility.IsNumericType(
                         owner, executionOptions,
                         t)))
          {
            // Several distinct types that DataUtility.IsNumericType accepts are unified as
            // decimal?, just as in the numerics branch.
            type = typeof(decimal?);
          }
          else
          {
            // Any other mix of distinct types cannot be unified. The message lists each type's
            // readable name and marks nullable ones, for example "string, int (nullable)".
            var sb = new StringBuilder(128);

            foreach (var typeNames in types.Keys)
            {
              var readableName = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, typeNames);
              var nullable     = Nullable.GetUnderlyingType(typeNames) != null;

              sb.AppendSeparated(readableName, ", ");

              if (nullable)
              {
                sb.Append(" (nullable)");
              }
            }

            var typenamesCommaSeparated = sb.ToString();

            throw new ValidationException(
              owner,
              executionOptions,
              "itgenttn243",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn243_user_message"),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn243_hint_par1").FormatSafe(typenamesCommaSeparated));
          }
        }

        // Folds from the second argument onward. Before iteration i, expression holds the coalesce
        // of arguments 0 to i-1, and leftType records its type for error messages.
        for (var i = 1;
             i < nonNullExpressionAndFilters.Length;
             i++)
        {
          var leftType = expression.Type;

          try
          {
            var nonNullExpression = nonNullExpressionAndFilters[i];
            var expression2       = nonNullExpression.Expression;

            // The flag is taken over from the next argument while it is unknown or true. Once it
            // is false, a non-null value is already in front, so it stays false.
            if (!expressionExpressionEvaluatesToNull.HasValue ||
                expressionExpressionEvaluatesToNull.GetValueOrDefault())
            {
              expressionExpressionEvaluatesToNull = nonNullExpression.ExpressionEvaluatesToNull;
            }

            #region Evaluate constant

            // When both the running expression and the next argument are constants, the choice is
            // made now and no run-time code is built.
            if (expression is ConstantExpression ce1)
            {
              if (expression2 is ConstantExpression ce2)
              {
                var t1 = expression2.Type;

                var value1 = ce1.Value;
                var value2 = ce2.Value;

                if (numerics)
                {
                  value2 = DataUtility.ConvertToDecimal(owner, executionOptions, value2);

                  t1 = typeof(decimal?);
                }
                else
                {
                  // In the non-numeric path, a numeric left value followed by a non-numeric
                  // constant raises itgenttn162. The messages use i + 1 as the argument position.
                  var isNumeric1 = DataUtility.IsNumericType(owner, executionOptions, leftType);
                  var isNumeric2 = DataUtility.IsNumericType(owner, executionOptions, t1) || t1 == typeof(NullDataType);

                  if (isNumeric1 &&
                      !isNumeric2)
                  {
                    var fromType = leftType;
                    var toType   = expression2.Type;

                    throw new ValidationException(
                      owner,
                      executionOptions,
                      "itgenttn162",
                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn162_user_message_par4").FormatSafe(
                        i + 1,
                        fromType?.GetReadableName(),
                        i + 1,
                        toType.GetReadableName()),
                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn162_hint_par2").FormatSafe(i + 1, fromType?.GetReadableName()));
                  }
                }

                // The fold happens only while the earlier arguments can still change. Otherwise
                // the left constant is kept as it is.
                if (gotoNextExpression)
                {
                  var dataOld = value1;

                  // The earlier value wins unless it is null or an empty string. For example, 'a'
                  // then 'b' gives 'a', and '' then 'b' gives 'b'.
                  if (dataOld != null && (dataOld is not string data1 || !string.IsNullOrEmpty(data1)))
                  {
                    data = dataOld;
                  }
                  else
                  {
                    data = value2;
                  }

                  // The folded value is stored with the union type, so the next iteration sees
                  // that type as leftType.
                  expression = Expression.Constant(data, type);
                }

                usesField = false;

                // This update happens here because the continue below skips the same update at the
                // end of the loop.
                gotoNextExpression = gotoNextExpression && CanChangeByCoalesce(nonNullExpression);

                //
                // Evaluation done.
                //
                continue;
              }
            }

            #endregion

            // Builds a run-time step only while the earlier arguments can still change. Otherwise
            // the remaining arguments leave the expression untouched.
            if (gotoNextExpression)
            {
              // In the numeric path, the next operand is converted to decimal?, as the first one
              // was at 130.
              var conversion = expression2;

              if (numerics)
              {
                conversion = Coerce.ConvertToDecimal(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryState.Manager,
                  conversion);
              }

              // NextQueryId gives each nested block its own variable name, such as l7, so chained
              // blocks do not reuse a name.
              var localVarCounter = queryState.NextQueryId();

              var localVariable = Expression.Variable(typeof(object), $"l{localVarCounter}");

              // Evaluates the previous expression once and boxes it into the local. The block then
              // yields the boxed next operand if that value is null or an empty string, and the
              // stored value otherwise. The block is typed object and is converted to the union
              // type at 375.
              expression = Expression.Block(
                [localVariable],
                Expression.Assign(localVariable, Coerce.ConvertToObject(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  expression)),
                Expression.Condition(
                  Expression.Or(
                    Expression.Equal(localVariable, Expression.Constant(null)),
                    Expression.Equal(localVariable, Expression.Constant(string.Empty, typeof(object)))),
                  Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    conversion),
                  localVariable));
            }
          }
          catch (ArgumentException ae)
          {
            // Expression factories throw ArgumentException when operand types do not fit. That is
            // reported as itgenttn070, naming the argument position i + 1, the left type and the
            // argument's type.
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenttn070",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn070_user_message_par4").FormatSafe(
                  i + 1,
                  leftType?.GetReadableName(),
                  i + 1,
                  nonNullExpressionAndFilters[i].Expression.Type.GetReadableName()),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn070_hint_par2").FormatSafe(i + 1, leftType?.GetReadableName()),
              innerException: ae);
          }

          gotoNextExpression = gotoNextExpression && CanChangeByCoalesce(
                                 nonNullExpressionAndFilters[i]);
        }

        // With a single remaining argument, the loop never runs, so that argument's own Data is
        // carried over.
        if (nonNullExpressionAndFilters.Length == 1)
        {
          data = nonNullExpressionAndFilters[0].Data;
        }

        var outputType = type;

        // A fully folded result gets its data and nullability normalized from the constant value.
        if (expression is ConstantExpression ce)
        {
          data = DataUtility.ConvertToObject(owner, executionOptions, ce.Value);

          if (data == null)
          {
            expression                    = Expression.Constant(data, outputType);
            expressionExpressionEvaluatesToNull = true;
          }
          else
          {
            // A folded constant whose type differs from the union type is converted. For example,
            // an int constant becomes a decimal when the type is decimal?.
            if (expression.Type != type)
            {
              data       = DataUtility.ConvertTo(owner, executionOptions, type, data, null, false);
              expression = Expression.Constant(data, type);
            }

            if (data is string s)
            {
              // An empty string counts as NULL here, matching the filter at the start.
              expressionExpressionEvaluatesToNull = string.IsNullOrEmpty(s);
            }
            else
            {
              expressionExpressionEvaluatesToNull = false;
            }
          }
        }
        else
        {
          // A run-time result, such as the object-typed block, is converted to the union output
          // type.
          expression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expression, type);
        }
      }
    }

    if (expression == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenttn394", "Missing expression.");
    }

    return (expression, expressionExpressionEvaluatesToNull, data, usesField);
  }

  private (Expression, bool?, object, bool) HandleFunctionCompress(

    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    IProviderManager            manager,
    ExpressionAndFilter[]       expressionAndFilters,
    Expression[]                expressions,
    string                      sqlFunctionLowerCase)
  {
    // COMPRESS is rejected as soon as it is translated, with itgenttn269, before any licence or
    // argument checks.
    throw new DraritixSqlException(
      owner,
      executionOptions,
      "itgenttn269",
      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn269_user_message"));
  }

  /// <summary>
  /// Checks the licence and requires at least one argument, then passes all the ExpressionAndFilter
  /// entries to Concat. It returns Concat's expression, data and nullability, and usesField stays
  /// true.
  /// </summary>
  private (Expression, bool?, object, bool) HandleFunctionConcat(

    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    IProviderManager            manager,
    ExpressionAndFilter[]       expressionAndFilters,
    Expression[]                expressions,
    string                      sqlFunctionLowerCase)
  {
    Expression expression;

    bool? expressionExpressionEvaluatesToNull = default;
    object? data                              = null;
    var     usesField                         = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_concat", sqlFunctionLowerCase);

    CheckParametersMin(
      owner,
      executionOptions,
      sqlExecutionStep,
      "itgenttn002",
      expressions,
      1,
      sqlFunctionLowerCase);

    var concatenated = Concat(
                         owner,
                         executionOptions,
                         sqlExecutionStep,
                         expressionAndFilters);

    expression                          = concatenated.Expression;
    data                                = concatenated.Data;
    expressionExpressionEvaluatesToNull = concatenated.ExpressionEvaluatesToNull;

    return
    (
      expression,
      expressionExpressionEvaluatesToNull,
      data,
      usesField
    );
  }

  /// <summary>
  /// Accepts one to five arguments in a fixed order: a decimal value, two booleans, a string and a
  /// boolean. Any argument left out is passed as null. The result is a string, computed by
  /// ConvertNumericToTime either now or at run time.
  /// </summary>
  private (Expression, bool?, object, bool) HandleFunctionConvertnumerictotime(

    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    IProviderManager            manager,
    ExpressionAndFilter[]       expressionAndFilters,
    Expression[]                expressions,
    string                      sqlFunctionLowerCase)
  {
    Expression expression;

    object data     = null;
    var    usesField = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_convertnumerictotime", sqlFunctionLowerCase);

    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn311", expressions, 1, 5
      , sqlFunctionLowerCase);

    var expressionEvaluatesToNull = typeof(string);

    // Folding needs every argument to be constant, because each one is cast to ConstantExpression
    // below.
    var staticEvaluation = expressions
                             .All(
                               e => e is ConstantExpression);

    if (staticEvaluation)
    {
      var value = ((ConstantExpression)expressions[0]).Value;
      var i1    = DataUtility.ConvertToDecimal(owner, executionOptions, value);

      // A first argument that is null or does not convert to a decimal gives a null string result,
      // and ConvertNumericToTime is not called.
      if (!i1.HasValue)
      {
        expression = Expression.Constant(data, expressionEvaluatesToNull);
      }
      else
      {
        // Arguments are read by position. With three arguments, for example, b3 and b4 are set
        // while b2 and b1 stay null.
        var b3 = expressions.Length <= 1
          ? default(bool?)
          : DataUtility.ConvertToBoolean(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
        var b4 = expressions.Length <= 2
          ? default(bool?)
          : DataUtility.ConvertToBoolean(owner, executionOptions, ((ConstantExpression)expressions[2]).Value);
        var b2 = expressions.Length <= 3 ? null : DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[3]).Value);
        var b1 = expressions.Length <= 4
          ? default(bool?)
          : DataUtility.ConvertToBoolean(owner, executionOptions, ((ConstantExpression)expressions[4]).Value);

        data = ConvertNumericToTime(
          owner,
          executionOptions,
          sqlExecutionStep,
          queryState.Manager,
          i1,
          b3,
          b4,
          b2,
          b1);
      }

      // Both folding outcomes end up as a string-typed constant, and no field is read.
      expression = Expression.Constant(data, expressionEvaluatesToNull);

      usesField = false;
    }
    else
    {
      // Each argument is coerced to the parameter type that ConvertNumericToTime expects. Typed
      // null constants fill the positions with no argument, so the call always gets five values.
      var param1 = Coerce
                     .ConvertToDecimal(owner,
                       executionOptions,
                       sqlExecutionStep,
                       manager,
                       expressions[0]);

      var param2 = expressions.Length > 1
        ? Coerce
            .ConvertToBoolean(owner,
              executionOptions,
              sqlExecutionStep,
              manager,
              expressions[1])
        : Expression
            .Constant(
              null, typeof(bool?));

      var param3 = expressions.Length > 2
        ? Coerce.ConvertToBoolean(
            owner,
            executionOptions,
            sqlExecutionStep,
            manager,
            expressions[2])
        : Expression.Constant(null, typeof(bool?));

      var param4 = expressions.Length > 3
        ? Coerce.ConvertToString(
            owner,
            executionOptions,
            sqlExecutionStep,
            expressions[3])
        : Expression.Constant(null, typeof(string));
      var param5 = expressions.Length > 4
        ? Coerce.ConvertToBoolean(
            owner,
            executionOptions,
            sqlExecutionStep,
            manager,
            expressions[4])
        : Expression.Constant(null, typeof(bool?));

      // The call receives the shared owner, options and step parameter expressions, plus the
      // manager captured as a constant.
      expression = Expression.Call(
        convertNumericToTimeMethodInfo,
        OwnerParameterExpression,
        ExecutionOptionsParameterExpression,
        SqlExecutionStepParameterExpression,
        Expression.Constant(queryState.Manager),
        param1,
        param2,
        param3,
        param4,
        param5);
    }

    // Nullability is reported as unknown on both paths.
    var evaluatesToNull = ((bool?)null);

    return (expression, evaluatesToNull, data, usesField);
  }

  /// <summary>
  /// Takes exactly one argument and computes its cosine in decimal arithmetic through
  /// DecimalEx.Cos. A null input gives a null decimal? result.
  /// </summary>
  private (Expression, bool?, object, bool) HandleFunctionCos(

    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    IProviderManager            manager,
    ExpressionAndFilter[]       expressionAndFilters,
    Expression[]                expressions,
    string                      sqlFunctionLowerCase)
  {
    Expression? expression;

    object? data      = null;
    var     usesField = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_cos", sqlFunctionLowerCase);

    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      queryState.Manager,
      "itgenttn018",
      expressions,
      1,
      1
      , sqlFunctionLowerCase);

    var expressionEvaluatesToNull = typeof(decimal?);

    if (expressions.Length == 1 &&
        expressions[0] is ConstantExpression ce)
    {
      // A constant that does not convert to a decimal gives a null result, so DecimalEx.Cos is not
      // called.
      var input = DataUtility.ConvertToDecimal(owner, executionOptions, ce.Value);

      if (!input.HasValue)
      {
        data = null;
      }
      else
      {
        data = DecimalEx.Cos(input.Value);
      }

      expression = Expression.Constant(data, expressionEvaluatesToNull);
      usesField  = false;
    }
    else
    {
      // The run-time path converts the operand to decimal? and calls mathCosDecimalMethodInfo on
      // its unwrapped value.
      var operand = expressions[0];
      MethodInfo? method = mathCosDecimalMethodInfo;

      operand = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, operand);

      var operandNullable = Expression.Call(operand, nullableDecimalGetValueOrDefaultMethodInfo);

      // GetValueOrDefault is only evaluated in the branch where the operand is not null, so a null
      // operand yields a typed null. The method's result is converted back to decimal?.
      expression = Expression.Condition(
        Expression.Equal(operand, Expression.Constant(null, operand.Type)),
        Expression.Constant(null, expressionEvaluatesToNull),
        Coerce.Convert(
          owner,
          executionOptions,
          sqlExecutionStep,
          queryState.Manager,
          Expression.Call(method, operandNullable),
          expressionEvaluatesToNull));
    }

    return (expression, default, data, usesField);
  }

    /// <summary>
    /// Takes exactly one argument, converts it to a string and passes it to Covfefify, either now
    /// for a constant or at run time through stringCovfefifyMethodInfo. Unlike CSVDECODE, the
    /// constant path calls Covfefify even when the string is null.
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionCovfefify(

    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    IProviderManager            manager,
    ExpressionAndFilter[]       expressionAndFilters,
    Expression[]                expressions,
    string                      sqlFunctionLowerCase)
  {
    Expression? expression;

    object? data      = null;
    var     usesField = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_covfefify", sqlFunctionLowerCase);

    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      queryState.Manager,
      "itgenttn167",
      expressions,
      1,
      1
      , sqlFunctionLowerCase);

    var expressionEvaluatesToNull = typeof(string);

    if (expressions.Length == 1 &&
        expressions[0] is ConstantExpression ce)
    {
      var input = DataBasicUtility.ConvertToString(owner, executionOptions, ce.Value);
      data = Covfefify(owner, executionOptions, sqlExecutionStep, input);
      expression = Expression.Constant(data, expressionEvaluatesToNull);
      usesField  = false;
    }
    else
    {
      var operand = Coerce
        .ConvertToString(
          owner,
          executionOptions,
          sqlExecutionStep,
          expressions[0]);

      // OperandNullCondition receives the null string constant as the result for a null operand,
      // and a callback that builds the call on the operand.
      expression = OperandNullCondition(
        owner,
        executionOptions,
        sqlExecutionStep,
        operand,
        Expression.Constant(null, expressionEvaluatesToNull),
        v => Expression.Call(
          stringCovfefifyMethodInfo,
          OwnerParameterExpression,
          ExecutionOptionsParameterExpression,
          SqlExecutionStepParameterExpression,
          v));
    }

    return (expression, default, data, usesField);
  }

  /// <summary>
  /// Takes exactly one argument and applies CsvDecode to its string form, either now for a constant
  /// or at run time through stringCsvDecodeMethodInfo. A null input gives a null string.
  /// </summary>
  private (Expression, bool?, object, bool) HandleFunctionCsvdecode(

    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    IProviderManager            manager,
    ExpressionAndFilter[]       expressionAndFilters,
    Expression[]                expressions,
    string                      sqlFunctionLowerCase)
  {
    Expression? expression;

    object? data      = null;
    var     usesField = true;

    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_csvdecode", sqlFunctionLowerCase);

    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      queryState.Manager,
      "itgenttn279",
      expressions,
      1,
      1
      , sqlFunctionLowerCase);

    var expressionEvaluatesToNull = typeof(string);

    if (expressions.Length == 1 &&
        expressions[0] is ConstantExpression ce)
    {
      var input = DataBasicUtility.ConvertToString(owner, executionOptions, ce.Value);

      // A null string short-circuits to null, so CsvDecode only ever receives a non-null input
      // here.
      if (input == null)
      {
        data = null;
      }
      else
      {
        data = CsvDecode(owner, executionOptions, sqlExecutionStep, input);
      }

      expression = Expression.Constant(data, expressionEvaluatesToNull);
      usesField  = false;
    }
    else
    {
      var operand = Coerce
        .ConvertToString(
          owner,
          executionOptions,
          sqlExecutionStep,
          expressions[0]);

      // The run-time expression tests the operand against a null of its own type, and only calls
      // the decode method when the operand is not null.
      expression = Expression.Condition(
        Expression.Equal(operand, Expression.Constant(null, operand.Type)),
        Expression.Constant(null, expressionEvaluatesToNull),
        Expression.Call(
          stringCsvDecodeMethodInfo,
          OwnerParameterExpression,
          ExecutionOptionsParameterExpression,
          SqlExecutionStepParameterExpression,
          operand));
    }

    return (expression, default, data, usesField);
  }
}
