/*
 * These handlers turn SQL calls to lpad, ltrim, ltrimtext, md5, the metaphone variants,
 * microsecond, millisecond and minute into LINQ expression nodes. Each one runs CheckIsLicensed
 * and an argument count check first. When the arguments are ConstantExpression nodes, the handler
 * computes the value while the query is being built and returns it as a typed constant with
 * isDynamic false. Otherwise it builds a call or conditional that reads the shared owner,
 * execution options and step parameter expressions when the compiled query runs. The returned
 * tuple carries the expression, an optional null-or-empty flag, the folded value (null when not
 * folded) and isDynamic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression
  : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  /// <summary>
  /// Handle the lpad function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionLpad
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;
    
    // CheckIsLicensed runs with this function's key before the argument count is validated, so it
    // sees the raw function name even for a call with bad arity.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_lpad", sqlFunctionLowerCase);

    // Allows two or three arguments, which makes the reads of expressions[0] and expressions[1]
    // below valid.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn048", expressions, 2, 3, sqlFunctionLowerCase);

    // Both paths produce a string, so the folded constant is typed as string even when PadLeft
    // returns null.
    var nativeType = typeof(string);

    // Folding to a constant needs the value, the length and any pad text to be constants. Otherwise
    // every row builds the call at run time.
    if (expressions[0] is ConstantExpression value1Expression
      && expressions[1] is ConstantExpression value2Expression
      && (expressions.Length < 3 || expressions[2] is ConstantExpression)
      )
    {
      // The value is folded as text and the length as Int32, so a literal such as lpad(123, 5)
      // pads the string form of 123.
      var value1 = DataBasicUtility.ConvertToString(owner, executionOptions, value1Expression.Value);
      var value2 = DataUtility.ConvertToInt32(owner, executionOptions, value2Expression.Value);

      // A negative length is clamped before folding, so lpad('ab', -3) hands PadLeft a length of
      // 0.
      if (value2 < 0)
      {
        value2 = 0;
      }

      // With only two arguments the pad text defaults to a single space, the same default the
      // runtime path uses.
      var value3 = expressions.Length > 2 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[2]).Value) : " ";

      // PadLeft gets the owner, options and step directly here, while the runtime path reaches the
      // same kind of call through stringPadLeftMethodInfo.
      literalResult = PadLeft(owner, executionOptions, sqlExecutionStep, value1, value2, value3);

      // The constant replaces the whole call, so no per-row work is left for lpad when every
      // argument is literal.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // Each argument is coerced to the parameter type the runtime method expects: text, Int32
      // length, text pad.
      var exp1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
      var exp2 = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[1]);
      // A missing third argument becomes a constant single space so the call always gets three
      // user arguments.
      var exp3 = expressions.Length > 2 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2]) : Expression.Constant(" ", typeof(string));
      // The owner, options and step are passed as parameter expressions, so the compiled delegate
      // supplies them per evaluation. On this path the length goes through as coerced, without the
      // clamp applied on the constant path.
      result = Expression.Call(
        stringPadLeftMethodInfo,
        TransformToExpression.OwnerParameterExpression,
        TransformToExpression.ExecutionOptionsParameterExpression,
        TransformToExpression.SqlExecutionStepParameterExpression,
        exp1,
        exp2,
        exp3
        );
    }

    // lpad reports no null-or-empty information, so the second tuple element is always null here.
    return (result, null, literalResult, isDynamic);
  }


  /// <summary>
  /// Handle the ltrim function.
  /// </summary>
  private
    (
      Expression expression,
      bool? isWhitespace,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionLtrim
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // Whether the result is null or empty.
    bool? isWhitespace;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // Same ordering as the other handlers: the licence check comes before arity validation.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_ltrim", sqlFunctionLowerCase);

    // Accepts one or two arguments; the second is the set of characters to trim.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn006", expressions, 1, 2, sqlFunctionLowerCase);

    var nativeType = typeof(string);

    // Folding happens only for a single constant argument. A two-argument call goes to the runtime
    // path even when both arguments are literal.
    if (expressions.Length == 1
       && expressions[0] is ConstantExpression value1Expression
       )
    {
      // Converts the literal to text so numbers and other values are trimmed in their string form.
      var value1 = DataBasicUtility.ConvertToString(owner, executionOptions, value1Expression.Value);

      // A null literal folds to a string-typed null constant and is flagged as whitespace;
      // isDynamic is left at true in this branch.
      if (value1 == null)
      {
        result = Expression.Constant(null, nativeType);
        literalResult = null;
        isWhitespace = true;
      }
      else
      {
        // Only the space character is removed here, so '  ab' becomes 'ab' but a leading tab
        // stays.
        string s = value1.TrimStart(' ');

        result = Expression.Constant(s, nativeType);
        literalResult = s;
        isDynamic = false;
        // The flag is true when trimming leaves nothing, for example '   ' trims to an empty
        // string.
        isWhitespace = string.IsNullOrEmpty(s);
      }
    }
    else
    {
      var exp1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
      // Without a second argument the trim set is a single space, matching the constant path.
      var exp2 = expressions.Length > 1 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]) : Expression.Constant(" ", typeof(string));

      // The null test comes first so the method call is never made on a null value; a null input
      // yields a null string. The second argument is converted to a character array and passed to
      // the method behind stringTrimStartMethodInfo on the value.
      result = Expression.Condition(
        Expression.Equal(
          exp1,
          Expression.Constant(null, exp1.Type)
          ),
        Expression.Constant(null, nativeType),
        Expression.Call(
          exp1,
          stringTrimStartMethodInfo,
          Coerce.ConvertToCharArray(owner, executionOptions, sqlExecutionStep, exp2)
          )
        );

      // Whether the runtime result is empty depends on row data, so the flag is left unknown.
      isWhitespace = null;
    }

    // Only ltrim and ltrimtext in this group report the null-or-empty flag; the other handlers
    // return null for it.
    return (result, isWhitespace, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the LTRIMTEXT function.
  /// </summary>
  private
    (
      Expression expression,
      bool? isWhitespace,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionLtrimtext
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // Whether the result is null or empty.
    bool? isWhitespace;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // The licence check runs before the minimum-count check, as in the other handlers.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_ltrimtext", sqlFunctionLowerCase);

    // Only a minimum of one argument is enforced; any number of prefix arguments may follow the
    // value.
    CheckParametersMin(owner, executionOptions, sqlExecutionStep, "itgenttn448", expressions, 1, sqlFunctionLowerCase);

    // The result is text on both the folded and the runtime path.
    var nativeType = typeof(string);
    
    // LTRIMTEXT(x,td,ts)? remove prefix if known with/without separator

    var allConstant =
      expressions.All(
        e => e is ConstantExpression
        );

    // Folding needs every argument, value and prefixes alike, to be a constant.
    if (allConstant)
    {
      // Normalize input to NULL/non-empty string (empty string => NULL)
      var valueText = DataBasicUtility.ConvertToString(
        owner,
        executionOptions,
        ((ConstantExpression)expressions[0]).Value
        );

      // Holds the folded result; it stays null for a null or empty input.
      string? literal;

      // An empty input is folded to NULL rather than to an empty string, so ltrimtext('') yields
      // NULL.
      if (string.IsNullOrEmpty(valueText))
      {
        literal = null;
      }
      else if (expressions.Length == 1)
      {
        // With no prefixes the value is trimmed by the parameterless TrimStart, which removes all
        // leading whitespace, not just spaces as ltrim does.
        literal = valueText.TrimStart();
      }
      else
      {
        // Collect prefixes (skip NULL/empty values)
        var prefixes = new HashSet<string>(expressions.Length);

        // Starts at index 1 because index 0 is the value being trimmed.
        for (int i = 1; i < expressions.Length; i++)
        {
          // The cast cannot fail here because allConstant was checked above.
          var prefixConstant = (ConstantExpression)expressions[i];
          var prefixText = DataBasicUtility.ConvertToString(owner, executionOptions, prefixConstant.Value);

          // Null or empty prefixes are skipped, and the HashSet drops duplicates, so ltrimtext(x,
          // 'a', 'a', '') collects just one prefix.
          if (!string.IsNullOrEmpty(prefixText))
          {
            prefixes.Add(prefixText);
          }
        }

        // LTrimText receives the deduplicated set and the non-empty value and returns the folded
        // text.
        literal = LTrimText(
          owner,
          executionOptions,
          sqlExecutionStep,
          valueText,
          prefixes
          );
      }

      // The constant is typed as string so a null literal still matches the expected result type.
      result = Expression.Constant(literal, nativeType);
      literalResult = literal;
      isDynamic = false;
      // The flag is true when the folded result is null or empty.
      isWhitespace = string.IsNullOrEmpty(literal);
    }
    else
    {
      // Expressions to coerce to string
      var exp0 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

      // The prefix arguments, everything after the value.
      var rest = expressions.Skip(1).ToArray();

      // Optimized runtime path: if all prefix expressions are constants,
      // build a HashSet<string> directly once (no per-row array, LINQ, unboxing, or hashing).
      Expression seedHashsetExpression;

      // With only one argument, rest is empty and All returns true, so the seed set is built from
      // an empty array and embedded as a constant.
      var allPrefixesConst = rest.All(e => e is ConstantExpression);
      if (allPrefixesConst)
      {
        // Passes the raw constant values, leaving any conversion and filtering to
        // LTrimTextSeedHashset.
        var rawPrefixes = rest
          .Cast<ConstantExpression>()
          .Select(cex => cex.Value)
          .ToArray();

        // The set is built once while the expression is being built, and that same object is
        // reused by every evaluation of the compiled expression.
        var seedSet = LTrimTextSeedHashset(
          owner,
          executionOptions,
          sqlExecutionStep,
          rawPrefixes
          );

        // Embedding the set as a typed constant avoids rebuilding it for each row.
        seedHashsetExpression = Expression.Constant(seedSet, typeof(HashSet<string>));
      }
      else
      {
        // Fallback: build a HashSet<string> at runtime (still only once per row).
        var rawPrefixesArray = Expression.NewArrayInit(
          typeof(object),
          rest.Select(e => Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, e))
          );

        // When any prefix depends on row data, the prefixes are boxed into an object array and the
        // set is built by the method behind LTrimTextHashsetMethodInfo on each evaluation.
        seedHashsetExpression = Expression.Call(
          TransformToExpression.LTrimTextHashsetMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          rawPrefixesArray
          );
      }

      // Cache the seeded hash set once per expression evaluation/row.
      var hashset = Expression.Variable(typeof(HashSet<string>));

      // The block stores the set in a local variable first, so the seed expression is evaluated
      // exactly once before LTrimText is called with the coerced value and that set.
      result = Expression.Block(
        new[] { hashset },
        Expression.Assign(hashset, seedHashsetExpression),
        Expression.Call(
          TransformToExpression.LTrimTextMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          exp0,
          hashset
          )
      );

      // The runtime result cannot be inspected at build time, so the null-or-empty flag is
      // unknown.
      isWhitespace = null;
    }

    // isWhitespace is set on both branches before this return.
    return (result, isWhitespace, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the md5 function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionMd5
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // The licence check comes first, then arity validation.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_md5", sqlFunctionLowerCase);

    // md5 takes exactly one argument.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn054", expressions, 1, 1, sqlFunctionLowerCase);

    var nativeType = typeof(string);

    // A constant argument is hashed once while the query is built.
    if (expressions[0] is ConstantExpression value1Expression)
    {
      // The raw constant value is passed without converting it to text first; Md5 receives it as
      // an object.
      var value1 = value1Expression.Value;

      // queryState.Manager is passed along with the value, the same manager the runtime path
      // embeds.
      literalResult = Md5(owner, executionOptions, sqlExecutionStep, queryState.Manager, value1);

      // The folded hash becomes a string-typed constant.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // The argument is boxed to object to match the helper's parameter. The manager is embedded
      // as a constant without an explicit type, so the node takes the manager object's runtime
      // type.
      result = Expression.Call(
        stringMd5MethodInfo,
        TransformToExpression.OwnerParameterExpression,
        TransformToExpression.ExecutionOptionsParameterExpression,
        TransformToExpression.SqlExecutionStepParameterExpression,
        Expression.Constant(queryState.Manager),
        Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0])
        );
    }

    // md5 returns no null-or-empty information.
    return (result, null, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the Metaphone function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionMetaphone
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // Same licence-then-arity order as the other handlers.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_metaphone", sqlFunctionLowerCase);

    // Metaphone takes exactly two arguments: the text and an Int32 value.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn185", expressions, 2, 2, sqlFunctionLowerCase);

    var nativeType = typeof(string);

    // Both arguments must be constants to fold.
    if (expressions
        .All(e => e is ConstantExpression)

        )
    {
      // The first argument is read as text and the second as Int32, mirroring the coercions on the
      // runtime path.
      var value1 = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
      var value2 = DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);

      // MetaphoneText gets queryState.Manager as well as the two converted values.
      literalResult = MetaphoneText(owner, executionOptions, sqlExecutionStep, queryState.Manager, value1, value2);

      // The folded result is typed as string.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // The text is coerced to string and the second argument to Int32 for the runtime call.
      var exp1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
      var exp2 = Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[1]);

      // The array overload of Expression.Call is used. The argument order must match
      // metaphoneTextMethodInfo: owner, options, step, manager, text, number.
      result = Expression.Call(
        metaphoneTextMethodInfo,
        new Expression[]
        {
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          Expression.Constant(queryState.Manager, typeof(IProviderManager)),
          exp1,
          exp2
        }
        );
    }

    // No null-or-empty flag is produced for metaphone.
    return (result, null, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the Metaphone3 function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionMetaphone3
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // Licence check first, then arity.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_metaphone3", sqlFunctionLowerCase);

    // Metaphone3 takes exactly one argument.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn231", expressions, 1, 1, sqlFunctionLowerCase);

    var nativeType = typeof(string);

    // With exactly one argument, this checks only whether the single argument is constant.
    if (expressions.All(e => e is ConstantExpression)
        )
    {
      // The single argument is folded as its string form.
      var value1 = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);

      // The constant path calls DoubleMetaphoneText, while the runtime path uses
      // metaphone3TextMethodInfo.
      literalResult = DoubleMetaphoneText(owner, executionOptions, sqlExecutionStep, queryState.Manager, value1);

      // The folded result is a string-typed constant.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // The argument is coerced to string to match the runtime method's text parameter.
      var exp1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

      // The manager is embedded with an explicit IProviderManager type so the node matches the
      // method's parameter type.
      result = Expression.Call(
        metaphone3TextMethodInfo,
        TransformToExpression.OwnerParameterExpression,
        TransformToExpression.ExecutionOptionsParameterExpression,
        TransformToExpression.SqlExecutionStepParameterExpression,
        Expression.Constant(queryState.Manager, typeof(IProviderManager)),
        exp1
        );
    }

    // No null-or-empty flag is produced here.
    return (result, null, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the Metaphone3_alt function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionMetaphone3_alt
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // Licence check first, then arity.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_metaphone3_alt", sqlFunctionLowerCase);

    // Metaphone3_alt takes exactly one argument.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn232", expressions, 1, 1, sqlFunctionLowerCase);

    var nativeType = typeof(string);

    // Folds only when the single argument is constant.
    if (expressions.All(e => e is ConstantExpression)
        )
    {
      var value1 = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);

      // The constant path calls DoubleMetaphoneAlternativeText, while the runtime path uses
      // metaphone3AltTextMethodInfo.
      literalResult = DoubleMetaphoneAlternativeText(owner, executionOptions, sqlExecutionStep, queryState.Manager, value1);

      // The folded result is a string-typed constant.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // The argument is coerced to string before the runtime call.
      var exp1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

      // Same argument layout as Metaphone3: owner, options, step, manager as IProviderManager,
      // then the text.
      result = Expression.Call(
        metaphone3AltTextMethodInfo,
        TransformToExpression.OwnerParameterExpression,
        TransformToExpression.ExecutionOptionsParameterExpression,
        TransformToExpression.SqlExecutionStepParameterExpression,
        Expression.Constant(queryState.Manager, typeof(IProviderManager)),
        exp1
        );
    }

    // No null-or-empty flag is produced here.
    return (result, null, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the microsecond function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionMicrosecond
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // Licence check first, then arity.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_microsecond", sqlFunctionLowerCase);

    // microsecond takes exactly one argument, so the length test below always passes.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn135", expressions, 1, 1, sqlFunctionLowerCase);

    // The result is a nullable int so that a NULL date can give NULL on both paths.
    var nativeType = typeof(int?);

    if (expressions.Length == 1
       && expressions[0] is ConstantExpression value1Expression
       )
    {
      // The literal is converted to a nullable DateTime; a value that converts to null folds to
      // NULL.
      var value1 = DataUtility.ConvertToDateTime(owner, executionOptions, value1Expression.Value);

      if (value1 == null)
      {
        literalResult = null;
      }
      else
      {
        // MicroSecond receives the nullable DateTime, which is already known to be non-null here.
        literalResult = MicroSecond(owner, executionOptions, sqlExecutionStep, value1);
      }

      // Typing the constant as int? lets a null literal result fold without a type mismatch.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // The argument is coerced to a DateTime expression; the null test below compares it with a
      // null of its own type.
      var exp1 = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

      // The conditional evaluates only the chosen branch, so the method behind
      // dateTimeMicroSecondMethodInfo is never called for a NULL date.
      result = Expression.Condition(
        Expression.Equal(
          exp1,
          Expression.Constant(null, exp1.Type)
          ),
        Expression.Constant(null, nativeType),
        Expression.Call(
          dateTimeMicroSecondMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          exp1
          )
        );
    }

    // No null-or-empty flag is produced for microsecond.
    return (result, null, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the millisecond function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionMillisecond
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // Licence check first, then arity.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_millisecond", sqlFunctionLowerCase);

    // Exactly one argument is allowed.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn431", expressions, 1, 1, sqlFunctionLowerCase);

    // A nullable int result lets a NULL date give NULL.
    var nativeType = typeof(int?);

    if (expressions.Length == 1
       && expressions[0] is ConstantExpression value1Expression
       )
    {
      // The literal is converted to a nullable DateTime before the millisecond part is read.
      var value1 = DataUtility.ConvertToDateTime(owner, executionOptions, value1Expression.Value);

      if (value1 == null)
      {
        literalResult = null;
      }
      else
      {
        // Reads the millisecond part, so a time of 12:34:56.789 folds to 789.
        literalResult = value1.Value.Millisecond;
      }

      // The constant is typed as int? so both null and a number fit.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // The argument is coerced to a DateTime expression.
      var exp1 = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

      // GetValueOrDefault is safe to call because the null branch is already taken for NULL. The
      // int property is converted to int? because both branches of a conditional expression must
      // have the same type.
      result = Expression.Condition(
                 Expression.Equal(
                   exp1,
                   Expression.Constant(null, exp1.Type)
                 ), Expression.Constant(null, nativeType),
                 Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager,
                   Expression.Property(
                     Expression.Call(exp1, TransformToExpression.nullableDateTimeGetValueOrDefaultMethodInfo),
                     nameof(DateTime.Millisecond)
                     ), nativeType
                 ));
    }

    // No null-or-empty flag is produced for millisecond.
    return (result, null, literalResult, isDynamic);
  }

  /// <summary>
  /// Handle the minute function.
  /// </summary>
  private
    (
      Expression expression,
      bool? _,
      object resultValue,
      bool isDynamic
    )
    HandleFunctionMinute
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase
    )
  {
    // Expression as result of the function conversion.
    Expression result;

    // For literal applications, the result.
    object? literalResult = null;

    // Whether the function call is determined during runtime.
    bool isDynamic = true;

    // Licence check first, then arity.
    CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_minute", sqlFunctionLowerCase);

    // minute takes exactly one argument.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn036", expressions, 1, 1, sqlFunctionLowerCase);

    // A nullable int result lets a NULL date give NULL.
    var nativeType = typeof(int?);

    if (expressions.Length == 1
       && expressions[0] is ConstantExpression value1Expression
       )
    {
      // The literal is converted to a nullable DateTime.
      var value1 = DataUtility.ConvertToDateTime(owner, executionOptions, value1Expression.Value);

      if (value1 == null)
      {
        literalResult = null;
      }
      else
      {
        // Reads the minute part, so 12:34:56 folds to 34.
        literalResult = value1.Value.Minute;
      }

      // The constant is typed as int? so both null and a number fit.
      result = Expression.Constant(literalResult, nativeType);
      isDynamic = false;
    }
    else
    {
      // The argument is coerced to a DateTime expression for the runtime path.
      var exp1 = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

      // Same shape as millisecond: the null test guards GetValueOrDefault, and Coerce.Convert
      // lifts the int Minute to int? so both branches share a type.
      result = Expression.Condition(
                 Expression.Equal(
                   exp1,
                   Expression.Constant(null, exp1.Type)
                 ), Expression.Constant(null, nativeType),
                 Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager,
                   Expression.Property(
                     Expression.Call(exp1, TransformToExpression.nullableDateTimeGetValueOrDefaultMethodInfo),
                     nameof(DateTime.Minute)
                     ), nativeType
                 ));
    }

    // No null-or-empty flag is produced for minute.
    return (result, null, literalResult, isDynamic);
  }
}
