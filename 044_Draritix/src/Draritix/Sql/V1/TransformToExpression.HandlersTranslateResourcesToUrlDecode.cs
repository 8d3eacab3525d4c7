/*
 * Turns ten SQL scalar functions (translate_resources, trim, trunc, uncompress, ungzip,
 * unicode_to_blob, unistr, unix_timestamp, upper and urldecode) into LINQ expression trees. Apart
 * from uncompress, each handler first runs a licence check keyed to the function, then an
 * argument-count check, and then chooses one of two paths. When the arguments are constants, it
 * computes the value now and returns it wrapped in Expression.Constant with newMatches set to
 * false. Otherwise it builds a call to a helper through a MethodInfo field, passing the shared
 * owner, options and step parameter expressions so the compiled tree receives them at run time.
 * Every handler returns the same tuple of expression, optional filter outcome, folded value and
 * newMatches flag, and reads the class-level queryState for its Manager.
 */
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Linq;
using System.Linq.Expressions;
using static Draritix.Basics.Helpers;
using static Draritix.Data.DataUtility;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Accepts one or two arguments; a missing second argument reaches TranslateResources as a null
    /// target string, both when folded and at run time.
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionTranslate_resources(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      // The licence check comes first, so it is applied before any argument is counted or
      // evaluated.
      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_translate_resources", sqlFunctionLowerCase);

      // The bounds passed are 1 and 2; the branches below depend on the count lying in that range.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn484", expressions, 1, 2, sqlFunctionLowerCase);
      
      Type returnType = typeof(string);

      // Folding needs both arguments to be constants; if either one is not, the call falls through
      // to the run-time branch.
      if (expressions.Length == 2 && expressions[0] is ConstantExpression constantOperandExpression1 && expressions[1] is ConstantExpression constantOperandExpression2)
      {
        string sourceValue = DataBasicUtility.ConvertToString(owner, executionOptions, constantOperandExpression1.Value);
        string targetValue = DataBasicUtility.ConvertToString(owner, executionOptions, constantOperandExpression2.Value);

        value = TranslateResources(owner, executionOptions, sqlExecutionStep, queryState.Manager, sourceValue, targetValue);

        result = Expression.Constant(value, returnType);
        // newMatches stays true only when the result is a run-time call.
        newMatches = false;
      }
      else if (expressions.Length == 1 && expressions[0] is ConstantExpression constantOperandExpression)
      {
        string containsValue = DataBasicUtility.ConvertToString(owner, executionOptions, constantOperandExpression.Value);

        value = TranslateResources(owner, executionOptions, sqlExecutionStep, queryState.Manager, containsValue, null);

        result = Expression.Constant(value, returnType);
        newMatches = false;
      }
      else
      {
        // Each argument is coerced to a string expression, including a constant argument paired
        // with a non-constant one.
        Expression sourceValueExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        Expression targetValueExpression;
        if (expressions.Length == 2)
        {
          targetValueExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
        }
        else
        {
          // The null constant is typed as string because an untyped Expression.Constant(null) has
          // type object and would not match the helper's string parameter.
          targetValueExpression = Expression.Constant(null, typeof(string));
        }
        
        // Expression.Constant(queryState.Manager) embeds the manager instance held at translation
        // time into the tree, while owner, options and step stay parameters.
        result = Expression.Call(stringTranslateResourcesMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            sourceValueExpression,
            targetValueExpression);
      }

      // This function never yields a filter outcome, so the second element is null.
      return (result, null, value, newMatches);
    }

    /// <summary>
    /// Accepts one or two arguments; the second is a string whose characters become the trim set.
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionTrim(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      bool? filter = null;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_trim", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn008", expressions, 1, 2, sqlFunctionLowerCase);
      
      Type returnType = typeof(string);

      // The length test short-circuits, so expressions[1] is read only when a second argument
      // exists; folding needs every supplied argument to be constant.
      if (expressions[0] is ConstantExpression constantOperandExpression && (expressions.Length == 1 || expressions[1] is ConstantExpression))
      {
        string stringOperandValue = DataBasicUtility.ConvertToString(owner, executionOptions, constantOperandExpression.Value);

        string trimmedValue;
        if (expressions.Length == 2)
        {
          // The ?. operator leaves characters null when the second argument converts to null, and
          // that null is passed on to TrimWithCharacters.
          char[] characters = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value)?.ToCharArray();

          trimmedValue = TrimWithCharacters(owner, executionOptions, sqlExecutionStep, stringOperandValue, characters);
        }
        else
        {
          trimmedValue = Trim(owner, executionOptions, sqlExecutionStep, stringOperandValue);
        }
      
        result = Expression.Constant(trimmedValue, returnType);
        value = trimmedValue;
        // Trim is the only handler here that sets a filter: it is true when the folded result is
        // null or empty. For example, an operand that trims down to "" gives true.
        filter = string.IsNullOrEmpty(trimmedValue);
        newMatches = false;
      }
      else
      {
        Expression operandExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        if (expressions.Length == 2)
        {
          Expression charsExpression;

          // When only the character argument is constant, it is converted to a char[] once during
          // translation rather than on every evaluation.
          if (expressions[1] is ConstantExpression constantCharsExpression)
          {
            string charsValue = DataBasicUtility.ConvertToString(owner, executionOptions, constantCharsExpression.Value);
            charsExpression = Expression.Constant(charsValue?.ToCharArray(), typeof(char[]));
          }
          else
          {
            Expression charsStringExpression= Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

            // The null guard is needed because calling ToCharArray on a null string at run time
            // would throw NullReferenceException; a null string becomes a null char[] instead.
            charsExpression =
              Expression
                .Condition(
                  Expression.Equal(charsStringExpression, Expression.Constant(null, typeof(string))),
                  Expression.Constant(null, typeof(char[])),
                  Expression.Call(charsStringExpression, stringToCharArray));
          }

          // The null constant is typed as string so that it matches the type of the trim call it
          // stands in for.
          ConstantExpression nullConstant = Expression.Constant(null, returnType);

          // AnyOperandNullCondition receives both operand expressions, the null constant and a
          // lambda that builds the trimWithCharacters call from the two operands it is handed.
          result =
            AnyOperandNullCondition(
              owner, executionOptions, sqlExecutionStep,
              operandExpression,
              charsExpression,
              nullConstant,
              (p1, p2) => Expression.Call(trimWithCharactersMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, p1, p2));
        }
        else
        {
          // The one-argument form is built with OperandNullCondition in the same way, using
          // trimMethodInfo.
          result =
            OperandNullCondition(
              owner, executionOptions, sqlExecutionStep,
              operandExpression,
              Expression.Constant(null, returnType),
              p => Expression.Call(trimMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, p));
        }
      }

      return (result, filter, value, newMatches);
    }

    /// <summary>
    /// The result type is not fixed. It follows the runtime type of a folded value, or of a sample
    /// truncation of the operand type's default.
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionTrunc(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_trunc", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn029", expressions, 1, 2, sqlFunctionLowerCase);

      Type returnType;
      
      // Folding needs the operand to be a constant and, when a second argument is present, that
      // argument too.
      if ((expressions.Length == 1 || expressions.Length == 2) && expressions[0] is ConstantExpression constantExpression && (expressions.Length == 1 || expressions[1] is ConstantExpression))
      {
        object operand = DataUtility.ConvertToObject(owner, executionOptions, constantExpression.Value);
        // Without a second argument the digit count defaults to decimal.Zero; ConvertToDecimal
        // returns decimal?, so a constant that converts to null passes null to SqlTrunc.
        decimal? decimals = expressions.Length > 1 ? DataUtility.ConvertToDecimal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value) : decimal.Zero;
        value = SqlTrunc(owner, executionOptions, sqlExecutionStep, queryState.Manager, operand, decimals);
      
        // The constant takes the folded value's own runtime type; a null result is typed as
        // NullDataType instead.
        if (value != null)
        {
          returnType = value.GetType();
        }
        else
        {
          returnType = typeof(Draritix.Data.NullDataType);
        }

        result = Expression.Constant(value, returnType);
        newMatches = false;
      }
      else
      {
        // The operand is coerced to object so that the single truncMethodInfo helper can take any
        // input type.
        Expression operandExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

        // The second argument is coerced to decimal? (the true flag is passed along), and the
        // default zero is typed decimal? so that both paths give the same parameter type.
        Expression decimals = expressions.Length >= 2 ? Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], true) : Expression.Constant(decimal.Zero, typeof(decimal?));

        object zero;
        // For a string operand the result type is taken from decimal.Zero, so it becomes decimal?.
        // For other types, SqlTrunc is run on the type's default, so an int operand evaluates
        // SqlTrunc(0, 0) and that result's runtime type is used.
        if (expressions[0].Type == typeof(string))
        {
          zero = decimal.Zero;
        }
        else
        {
          zero =
            SqlTrunc(owner, executionOptions, sqlExecutionStep, queryState.Manager,
              DataUtility.GetDefault(owner, executionOptions, expressions[0].Type),
              decimal.Zero);
        }

        if (zero != null)
        {
          // The type is made nullable because Expression.Constant(null, t) throws
          // ArgumentException for a non-nullable value type t, and a null constant of returnType
          // is built below.
          returnType = Coerce.EnsureTypeIsNullable(owner, executionOptions, sqlExecutionStep, zero.GetType());
        }
        else
        {
          // When the sample truncation gives null there is no type to derive, so NullDataType is
          // used.
          returnType = typeof(NullDataType);
        }
        
        // The helper call is passed with returnType through ConvertArithmeticOutcome, so that its
        // result is shaped to the same returnType as the null constant.
        result =
          OperandNullCondition(
            owner, executionOptions, sqlExecutionStep,
            operandExpression,
            Expression.Constant(null, returnType),
            v => ConvertArithmeticOutcome(owner, executionOptions, sqlExecutionStep, Expression.Call(truncMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(queryState.Manager), v, decimals), returnType));
      }

      return (result, null, value, newMatches);
    }

    /// <summary>
    /// Always throws a DraritixSqlException with a translated message, without a licence or
    /// argument check first.
    /// </summary>
    private (Expression, bool?, object, bool) HandleFunctionUncompress(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      throw new DraritixSqlException(owner, executionOptions, "itgenttn270", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn270_user_message"));
    }

    private (Expression, bool?, object, bool) HandleFunctionUngzip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_ungzip", sqlFunctionLowerCase);

      // Both bounds are 1, so exactly one argument is expected.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn485", expressions, 1, 1, sqlFunctionLowerCase);

      // The result type is byte[] on both paths.
      Type returnType = typeof(byte[]);

      // With a single argument this test amounts to asking whether that argument is a constant.
      if (expressions.All(e => e is ConstantExpression))
      {
        byte[] byteOperandValue = DataUtility.ConvertToByteArr(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
        // The byte array from ConvertToByteArr is handed straight to Ungzip; no null branch is
        // built here, so null handling rests with Ungzip.
        value = Ungzip(owner, executionOptions, sqlExecutionStep, byteOperandValue);

        result = Expression.Constant(value, returnType);
        newMatches = false;
      }
      else
      {
        // At run time the operand is coerced to a byte-array expression and passed to the helper,
        // with no surrounding null condition.
        Expression operandExpression = Coerce.ConvertToByteArray(owner, executionOptions, sqlExecutionStep, expressions[0]);

        result = Expression.Call(ungzipMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, operandExpression);
      }

      return (result, null, value, newMatches);
    }

    private (Expression, bool?, object, bool) HandleFunctionUnicode_to_blob(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_unicode_to_blob", sqlFunctionLowerCase);

      // Exactly one argument is expected, and it is coerced to a string before the bytes are
      // produced.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn486", expressions, 1, 1, sqlFunctionLowerCase);
      
      if (expressions.All(e => e is ConstantExpression))
      {
        string stringOperandValue = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
        value = UnicodeToBlob(owner, executionOptions, sqlExecutionStep, stringOperandValue);

        // The constant is typed byte[] on its own, since this handler declares no returnType
        // variable.
        result = Expression.Constant(value, typeof(byte[]));
        newMatches = false;
      }
      else
      {
        Expression operandExpression = expressions[0];

        // As with ungzip, no null condition wraps the run-time call.
        result = Expression.Call(unicodeToBlobMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, operandExpression));
      }

      return (result, null, value, newMatches);
    }

    private (Expression, bool?, object, bool) HandleFunctionUnistr(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_unistr", sqlFunctionLowerCase);

      // Exactly one argument is expected.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn033", expressions, 1, 1, sqlFunctionLowerCase);

      Type returnType = typeof(string);

      if (expressions.Length == 1 && expressions[0] is ConstantExpression constantOperandExpression)
      {
        string operand = DataBasicUtility.ConvertToString(owner, executionOptions, constantOperandExpression.Value);

        // When folding, both null and the empty string become null without calling Unistr.
        if (string.IsNullOrEmpty(operand))
        {
          value = null;
        }
        else
        {
          // Unistr takes only owner and options, without the execution step, and the run-time call
          // below matches that.
          value = Unistr(owner, executionOptions, operand);
        }

        result = Expression.Constant(value, returnType);
        newMatches = false;
      }
      else
      {
        Expression operandExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // The run-time guard tests only for null, so an empty string produced at run time is still
        // passed to Unistr.
        result =
          Expression.Condition(
            Expression.Equal(operandExpression, Expression.Constant(null, operandExpression.Type)),
            Expression.Constant(null, returnType),
            Expression.Call(unistrMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, operandExpression));
      }

      return (result, null, value, newMatches);
    }

    private (Expression, bool?, object, bool) HandleFunctionUnix_timestamp(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_unix_timestamp", sqlFunctionLowerCase);

      // Takes zero or one argument: no argument means the current time, and one argument is the
      // date to convert.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn228", expressions, 0, 1, sqlFunctionLowerCase);

      // long? is used so that the null constant and the converted value can share one type.
      Type returnType = typeof(Nullable<long>);

      if (expressions.Length == 0)
      {
        // The per-execution state is read through null-conditional access, so it is null when
        // there is no execution environment.
        IQueryStatePerExecution? queryStatePerExecution = queryState.ExecutionEnvironment?.QueryStatePerExecutionOfThisTree;

        // In PSQL mode with no per-execution state, the current time cannot be fixed during
        // translation. The value is left null and fetched at run time through
        // QueryStateParameterExpression.
        if (queryState.ExecutionEnvironment?.Mode == QueryMode.PSQL && queryStatePerExecution == null)
        {
          value = null;
          result = Expression.Call(getUnixEpochSinglePerExecutionMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, QueryStateParameterExpression);
        }
        else
        {

          // Otherwise the moment is fixed now, from the per-execution state if present or else
          // queryState.UtcNow. It is baked in as a constant, so every evaluation of this tree sees
          // the same epoch value.
          DateTime utcNow = queryStatePerExecution != null ? queryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions) : queryState.UtcNow;
          value = DataUtility.ConvertToUnixEpoch(owner, executionOptions, utcNow);
          result = Expression.Constant(value, returnType);
        }

        // newMatches becomes false for the no-argument form even when the PSQL branch returns a
        // run-time call.
        newMatches = false;
      }
      else
      {
        if (expressions.Length == 1 && expressions[0] is ConstantExpression constantOperandExpression)
        { 
          DateTime? dtValue = DataUtility.ConvertToDateTime(owner, executionOptions, constantOperandExpression.Value);
        
          // A constant that does not convert to a date folds to null rather than to an epoch
          // value.
          if (!dtValue.HasValue)
          {
            value = null;
          }
          else
          {
            value = DataUtility.ConvertToUnixEpoch(owner, executionOptions, dtValue);
          }
        
          result = Expression.Constant(value, returnType);
          newMatches = false;
        }
        else
        {
          // The null comparison below builds Expression.Constant(null, operandExpression.Type),
          // which only works if the coerced date expression has a nullable type.
          Expression operandExpression = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

          // A null date yields a null long?; any other date is passed to
          // convertToUnixEpochMethodInfo with owner and options only.
          result =
            Expression.Condition(
              Expression.Equal(operandExpression, Expression.Constant(null, operandExpression.Type)),
              Expression.Constant(null, returnType),
              Expression.Call(convertToUnixEpochMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                operandExpression));
        }
      }

      return (result, null, value, newMatches);
    }

    private (Expression, bool?, object, bool) HandleFunctionUpper(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_upper", sqlFunctionLowerCase);

      // Exactly one argument is expected.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn010", expressions, 1, 1, sqlFunctionLowerCase);
      
      Type returnType = typeof(string);

      if (expressions.Length == 1 && expressions[0] is ConstantExpression constantOperandExpression)
      {
        string stringOperandValue = DataBasicUtility.ConvertToString(owner, executionOptions, constantOperandExpression.Value);

        if (stringOperandValue == null)
        {
          value = null;
        }
        else
        {
          // The folded path uses the parameterless string.ToUpper, which follows the current
          // culture's casing rules.
          value = stringOperandValue.ToUpper();
        }

        result = Expression.Constant(value, returnType);
        newMatches = false;
      }
      else
      {
        Expression operandExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // The null guard is needed because stringToUpperMethodInfo is called as an instance method
        // on the operand, and that would throw NullReferenceException on null.
        result =
          Expression.Condition(
            Expression.Equal(operandExpression, Expression.Constant(null, operandExpression.Type)),
            Expression.Constant(null, returnType),
            Expression.Call(operandExpression, stringToUpperMethodInfo));
      }

      return (result, null, value, newMatches);
    }

    private (Expression, bool?, object, bool) HandleFunctionUrldecode(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
      Expression result;
      object value = null;
      bool newMatches = true;

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_urldecode", sqlFunctionLowerCase);

      // Exactly one argument is expected.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn161", expressions, 1, 1, sqlFunctionLowerCase);

      Type returnType = typeof(string);

      if (expressions.Length == 1 && expressions[0] is ConstantExpression constantOperandExpression)
      {
        string stringOperandValue = DataBasicUtility.ConvertToString(owner, executionOptions, constantOperandExpression.Value);

        // Only null is short-circuited; an empty string is still passed to UrlDecode.
        if (stringOperandValue == null)
        {
          value = null;
        }
        else
        {
          value = UrlDecode(owner, executionOptions, sqlExecutionStep, stringOperandValue);
        }

        result = Expression.Constant(value, returnType);
        newMatches = false;
      }
      else
      {
        Expression operandExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // Unlike upper, the decoder is a static call that also receives the execution step, and a
        // null operand again yields a null string without calling it.
        result =
          Expression.Condition(
            Expression.Equal(operandExpression, Expression.Constant(null, operandExpression.Type)),
            Expression.Constant(null, returnType),
            Expression.Call(stringUrlDecodeMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, operandExpression));
      }
      
      return (result, null, value, newMatches);
    }

  }
