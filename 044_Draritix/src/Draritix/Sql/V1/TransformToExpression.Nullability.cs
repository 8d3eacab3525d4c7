using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;

using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// Visitor transforming nodes in the parse tree to expressions or assignments.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  #region Comparisons of functions with constants

  /// <summary>
  /// Simplifies an equality of <c>TO_CHAR</c> over a field with a text constant as follows:
  ///
  /// <c>TO_CHAR(fieldNumberType) = '123'</c> into <c>fieldNumberType = 123</c>
  ///
  /// for fields of a whole number type or a GUID. When no value of the field type has the
  /// constant as text, the comparison evaluates to <c>FALSE</c>.
  /// </summary>
  /// <param name="owner">Draritix runtime.</param>
  /// <param name="executionOptions">Options to be used during execution of the statement.</param>
  /// <param name="sqlExecutionStep">SQL execution step this filter simplification is part of.</param>
  /// <param name="compareOperator">Comparison operator.</param>
  /// <param name="left"><c>TO_CHAR</c> over the field.</param>
  /// <param name="arguments">Arguments of <paramref name="left"/>.</param>
  /// <param name="constant">The constant to compare with.</param>
  private ExpressionAndFilter? TrySimplifyTextOfAValueComparison(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter[] arguments, object constant)
  {
    if (left.SqlFunctionName != "to_char" ||
        arguments.Length != 1 ||
        compareOperator != CompareOperator.Equals ||
        constant is not string ||
        arguments[0].Data is not DatabaseColumn)
    {
      return null;
    }

    var expressionValue = arguments[0];

    var expressionInner = expressionValue.Expression;
    var underlying      = Nullable.GetUnderlyingType(expressionInner.Type) ?? expressionInner.Type;

    var literal = ((string)constant).TrimEnd();

    if (underlying == typeof(Guid))
    {
      if (Guid.TryParseExact(literal, "D",
            out var guidParsed) &&
          string.Equals(guidParsed.ToString("D"), literal, StringComparison.Ordinal))
      {
        return VisitEquals(owner, executionOptions, sqlExecutionStep, expressionValue, NewConstant(owner, executionOptions, guidParsed, typeof(Guid)));
      }

      return NewBooleanConstant(owner, executionOptions, false);
    }

    decimal numberMinimum;
    decimal numberMaximum;

    if (underlying == typeof(int))
    {
      numberMinimum = int.MinValue;
      numberMaximum = int.MaxValue;
    }
    else if (underlying == typeof(long))
    {
      numberMinimum = long.MinValue;
      numberMaximum = long.MaxValue;
    }
    else if (underlying == typeof(short))
    {
      numberMinimum = short.MinValue;
      numberMaximum = short.MaxValue;
    }
    else
    {
      // No other conversion is retraced.

      return null;
    }

    if (literal.Length <= 0 ||
        (literal != "0" && !Regex.IsMatch(literal, "^-?[1-9][0-9]{0,18}$", RegexOptions.CultureInvariant)) || !decimal.TryParse(literal,
          NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var number) ||
        number < numberMinimum || number > numberMaximum)
    {
      // No value of the number type has the constant as text representation.

      return NewBooleanConstant(owner, executionOptions, false);
    }

    return VisitEquals(owner, executionOptions, sqlExecutionStep, expressionValue, NewConstant(owner, executionOptions, number, typeof(decimal)));
  }

  /// <summary>
  /// Simplifies a comparison of a text function over a text field with a text constant not
  /// ending with a space as follows:
  ///
  /// <ul>
  /// <li><c>RTRIM(field) op 'literal'</c> into <c>field op 'literal'</c></li>
  /// <li><c>LEFT(field, len('literal')) = 'literal'</c> into <c>field LIKE 'literal%'</c></li>
  /// <li><c>LTRIM(field) = 'literal'</c> and <c>TRIM(field) = 'literal'</c> get
  /// <c>field LIKE '%literal%'</c> as filter hint.</li>
  /// </ul>
  ///
  /// A constant longer than the length of <c>LEFT</c> makes the comparison evaluate to
  /// <c>FALSE</c>. Only applied when values are compared case-sensitive.
  /// </summary>
  /// <param name="owner">Draritix runtime.</param>
  /// <param name="executionOptions">Options to be used during execution of the statement.</param>
  /// <param name="sqlExecutionStep">SQL execution step this filter simplification is part of.</param>
  /// <param name="compareOperator">Comparison operator.</param>
  /// <param name="left">Scalar function over the text field.</param>
  /// <param name="right">The text constant to compare with.</param>
  /// <param name="arguments">Arguments of <paramref name="left"/>.</param>
  /// <param name="constant">The constant to compare with.</param>
  /// <param name="context">Parser context of the comparison, for runtime output.</param>
  private ExpressionAndFilter? TrySimplifyTextFunctionComparison(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right,
    ExpressionAndFilter[] arguments, object constant, ParserRuleContext context)
  {
    if (constant is not string
          literal ||
        literal.Length == 0 ||
        char.IsWhiteSpace(literal[literal.Length - 1]) ||
        arguments.Length == 0 ||
        arguments[0].Data is not DatabaseColumn ||
        arguments[0].Expression.Type != typeof(string) ||
        !SqlUtility.ValueComparer.CaseSensitive)
    {
      return null;
    }

    var expressionValue = arguments[0];
    var functionName    = left.SqlFunctionName;

    switch (functionName)
    {
      case "rtrim" when arguments.Length == 1:

        // The text of <RTRIM> after trimming spaces only equals the constant when the constant
        // has no trailing space at all, which has been checked.

        return CompareSimplified(owner, executionOptions, sqlExecutionStep, compareOperator, expressionValue, right, context);

      case "left" when arguments.Length == 2 &&
                       compareOperator == CompareOperator.Equals:

        if (!TryGetConstant(arguments[1],
              out var constantLength) ||
            constantLength         is null ||
            !int.TryParse(Convert.ToString(constantLength,
              CultureInfo.InvariantCulture),
              NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var length) ||
            length <= 0)
        {
          return null;
        }

        if (literal.Length > length)
        {
          return NewBooleanConstant(owner, executionOptions, false);
        }

        if (literal.Length < length ||
            literal.IndexOfAny(SqlUtility.LIKE_SPECIAL_CHARACTERS) >= 0)
        {
          // A shorter constant or one holding wildcards is no prefix pattern.

          return null;
        }

        // The field starts with the constant.

        return HandleLike(owner, executionOptions, sqlExecutionStep, expressionValue, NewConstant(owner, executionOptions, literal + "%", typeof(string)));

      case "trim" when arguments.Length == 1 &&
                       compareOperator == CompareOperator.Equals:
      case "ltrim" when arguments.Length == 1 &&
                        compareOperator == CompareOperator.Equals:

        if (literal.IndexOfAny(SqlUtility.LIKE_SPECIAL_CHARACTERS) >= 0 ||
            char.IsWhiteSpace(literal[0]))
        {
          return null;
        }

        var expressionLike = HandleLike(owner, executionOptions, sqlExecutionStep, expressionValue, NewConstant(owner, executionOptions, "%" + literal + "%", typeof(string)));

        // The comparison itself stays; the pattern only is added as a filter hint.

        return WithFilterHint(Compare( owner, executionOptions, sqlExecutionStep, compareOperator, left, right), expressionLike);
    }

    return null;
  }

  /// <summary>
  /// Simplifies an equality of a concatenation of a text field and a text constant with a text
  /// constant as follows:
  ///
  /// <c>'prefix' || field = 'prefixtext'</c> into <c>field = 'text'</c>
  ///
  /// <c>field || 'suffix' = 'textsuffix'</c> gets <c>field = 'text'</c> as filter hint.
  ///
  /// When the constant does not start, respectively end, with the text operand, the comparison
  /// evaluates to <c>FALSE</c>. Only applied when values are compared case-sensitive.
  /// </summary>
  /// <param name="owner">Draritix runtime.</param>
  /// <param name="executionOptions">Options to be used during execution of the statement.</param>
  /// <param name="sqlExecutionStep">SQL execution step this filter simplification is part of.</param>
  /// <param name="compareOperator">Comparison operator.</param>
  /// <param name="left">Concatenation around the text field.</param>
  /// <param name="right">The text constant to compare with.</param>
  /// <param name="arguments">Text operands of the concatenation.</param>
  /// <param name="constant">The constant to compare with.</param>
  /// <param name="context">Parser context of the comparison, for runtime output.</param>
  private ExpressionAndFilter? TrySimplifyConcatenationComparison(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right,
    ExpressionAndFilter[] arguments, object constant, ParserRuleContext context)
  {
    if (left.SqlOperator != SqlOperatorKind.Concat ||
        arguments.Length != 2 ||
        compareOperator != CompareOperator.Equals ||
        constant is not string literal  ||
        !SqlUtility.ValueComparer.CaseSensitive)
    {
      return null;
    }

    var textRight = literal.TrimEnd();

    var isFieldLeft = arguments[0].Data is DatabaseColumn;

    var expressionField = isFieldLeft ? arguments[0] : arguments[1];
    var expressionText  = isFieldLeft ? arguments[1] : arguments[0];

    if (expressionField.Data is not DatabaseColumn ||
        expressionField.Expression.Type != typeof(string) ||
        !TryGetConstant(expressionText,
          out var constantText) ||
        constantText is not string textOperand ||
        textOperand.Length == 0 ||
        char.IsWhiteSpace(textOperand[textOperand.Length - 1]))
    {
      return null;
    }

    string textField;

    if (!isFieldLeft)
    {
      // Equal texts only occur when the constant starts with the text operand.

      if (textRight.Length < textOperand.Length ||
          !textRight.StartsWith(textOperand, StringComparison.Ordinal))
      {
        return NewBooleanConstant(owner, executionOptions, false);
      }

      textField = textRight.Substring(textOperand.Length);

      if (textField.Length == 0)
      {
        // The field could hold empty texts: the comparison reduces to
        // <c>field IS NULL OR field = ''</c>, and no constraint can be inserted.

        return null;
      }

      return CompareSimplified(owner, executionOptions, sqlExecutionStep, CompareOperator.Equals, expressionField,
                                NewConstant(owner, executionOptions, textField, typeof(string)), context);
    }

    // Equal texts only occur when the constant ends with the text operand.

    if (textRight.Length < textOperand.Length ||
        !textRight.EndsWith(textOperand, StringComparison.Ordinal))
    {
      return NewBooleanConstant(owner, executionOptions, false);
    }

    textField = textRight.Substring(0,
      textRight.Length - textOperand.Length);

    if (textField.Length == 0)
    {
      // See above: no constraint can be inserted when the field could hold empty texts.

      return null;
    }

    // The equality on the field only is added as a filter hint.

    var expressionFieldOnly = VisitEquals(owner, executionOptions, sqlExecutionStep, expressionField,
                                           NewConstant(owner, executionOptions, textField, typeof(string)));

    return WithFilterHint(Compare(owner, executionOptions, sqlExecutionStep, compareOperator, left, right), expressionFieldOnly);
  }

  /// <summary>
  /// Simplifies a comparison of the difference in days between a date/time field and a
  /// date/time constant with a whole number as follows:
  ///
  /// <c>field - '2023-12-24' = 1</c> into <c>field = '2023-12-25'</c>
  ///
  /// <c>'2023-12-24' - field &gt; 1</c> into <c>field &lt; '2023-12-23'</c>
  ///
  /// Only applied to fields not holding local moments and constants not in local time.
  /// </summary>
  /// <param name="owner">Draritix runtime.</param>
  /// <param name="executionOptions">Options to be used during execution of the statement.</param>
  /// <param name="sqlExecutionStep">SQL execution step this filter simplification is part of.</param>
  /// <param name="compareOperator">Comparison operator.</param>
  /// <param name="arguments">Operands of the date/time arithmetic.</param>
  /// <param name="constant">The constant to compare with.</param>
  /// <param name="context">Parser context of the filter, for runtime output.</param>
  private ExpressionAndFilter? TrySimplifyDateDifferenceComparison(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    CompareOperator compareOperator, ExpressionAndFilter[] arguments, object constant,
    ParserRuleContext context)
  {
    if (arguments.Length != 2 ||
        !IsNumericConstant(constant))
    {
      return null;
    }

    var shiftPerDay = Convert.ToDecimal(constant,
      CultureInfo.InvariantCulture);

    if (decimal.Truncate(shiftPerDay) != shiftPerDay ||
        Math.Abs(shiftPerDay) > 3650 * 1000)
    {
      return null;
    }

    var isFieldLeft = arguments[0].Data is DatabaseColumn;

    var expressionField = isFieldLeft ? arguments[0] : arguments[1];
    var expressionMoment = isFieldLeft ? arguments[1] : arguments[0];

    if (expressionField.Data is not DatabaseColumn databaseColumn
         || databaseColumn.HoldsLocalMoment ||
        !IsDateTimeType(expressionField.Expression.Type) ||
        !TryGetConstant(expressionMoment,
          out var constantMoment) ||
        constantMoment is not DateTime moment ||
        moment.Kind == DateTimeKind.Local)
    {
      return null;
    }

    DateTime shifted;

    try
    {
      shifted = moment.AddDays((double)(isFieldLeft
        ? shiftPerDay
        : -shiftPerDay));
    }
    catch (ArgumentOutOfRangeException)
    {
      return null;
    }

    // Compare the field with the shifted constant.

    return CompareSimplified(owner, executionOptions, sqlExecutionStep, isFieldLeft
      ? compareOperator
      : Mirror(compareOperator), expressionField, NewConstant(owner, executionOptions, shifted, typeof(DateTime)), context);
  }

  /// <summary>
  /// Simplifies a comparison of <c>DATEADD</c> over a date/time field with a date/time
  /// constant by reversing the shift on the constant as follows:
  ///
  /// <c>DATEADD(hour, 2, datetimeFieldType) &lt; '2023-12-24T10:00'</c> into
  /// <c>datetimeFieldType &lt; '2023-12-24T08:00'</c>
  ///
  /// Only units of a fixed length are reversed, on fields not holding local moments and
  /// constants not in local time.
  /// </summary>
  /// <param name="owner">Draritix runtime.</param>
  /// <param name="executionOptions">Options to be used during execution of the statement.</param>
  /// <param name="sqlExecutionStep">SQL execution step this filter simplification is part of.</param>
  /// <param name="compareOperator">Comparison operator.</param>
  /// <param name="left">The <c>DATEADD</c> expression.</param>
  /// <param name="arguments">Arguments of the <c>DATEADD</c> expression.</param>
  /// <param name="constant">The constant to compare with.</param>
  /// <param name="context">Parser context of the comparison, for runtime output.</param>
  private ExpressionAndFilter? TrySimplifyDateAddComparison(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter[] arguments,
    object constant, ParserRuleContext context)
  {
    if (left.SqlFunctionName != "dateadd" ||
        arguments.Length != 3 ||
        constant is not DateTime datetimeConstant ||
        datetimeConstant.Kind == DateTimeKind.Local ||
        !TryGetConstant(arguments[0], out var partObject) ||
        partObject is not string partName ||
        !TryGetDecimalConstant(arguments[1], out var shift) ||
        arguments[2].Data is not DatabaseColumn datetimeColumn ||
        datetimeColumn.HoldsLocalMoment ||
        !IsDateTimeType(arguments[2].Expression.Type))
    {
      return null;
    }

    TimeSpan ticksPerUnit;

    switch (partName)
    {
      case "week":
      case "ww" :
      case "wk" :
        ticksPerUnit = TimeSpan.FromDays(7);
        break;

      case "dy" :
      case "day":
      case "y"  :
        ticksPerUnit = TimeSpan.FromDays(1);
        break;

      case "hour":
      case "hh" :
        ticksPerUnit = TimeSpan.FromHours(1);
        break;

      case "mi":
      case "minute":
      case "n"     :
        ticksPerUnit = TimeSpan.FromMinutes(1);
        break;

      case "ss":
      case "second":
      case "s"     :
        ticksPerUnit = TimeSpan.FromSeconds(1);
        break;

      case "ms":
      case "millisecond":
        ticksPerUnit = TimeSpan.FromMilliseconds(1);
        break;

      default:
        return null;
    }

    DateTime reversed;

    try
    {
      var shiftUnits = Convert.ToInt32(shift);

      reversed = datetimeConstant.AddTicks(-ticksPerUnit.Ticks * shiftUnits);
    }
    catch (Exception e) when (e is OverflowException or ArgumentOutOfRangeException)
    {
      return null;
    }

    return CompareSimplified(owner, executionOptions, sqlExecutionStep, compareOperator, arguments[2],
                              NewConstant(owner, executionOptions, reversed, typeof(DateTime)), context);
  }

  #endregion Comparisons of functions with constants

  #region Sargable filters

  /// <summary>
  /// Adds the filter of <paramref name="wider"/> as hint to <paramref name="expressionAndFilter"/>,
  /// which has no filter yet. Returns <c>null</c> when no hint can be added.
  /// </summary>
  private static ExpressionAndFilter? WithFilterHint(ExpressionAndFilter expressionAndFilter, ExpressionAndFilter wider)
  {
    if (expressionAndFilter.Data is not null ||
        wider.Data is not (SimpleFilter or FilterGroup))
    {
      return null;
    }

    expressionAndFilter.Data              = wider.Data;
    expressionAndFilter.SimpleFiltersOnly = false;
    expressionAndFilter.UsesField         = true;

    return expressionAndFilter;
  }

  /// <summary>
  /// Whether <paramref name="testValue"/> is a numeric or date/time function or operator, which
  /// is neither a field nor a constant.
  /// </summary>
  private static bool IsSargableTestValue(ExpressionAndFilter testValue)
  {
    if (testValue.Data is not DatabaseColumn &&
        testValue.Expression is not ConstantExpression &&
        (testValue.SqlFunctionName is not null || testValue.SqlOperator != SqlOperatorKind.None))
    {
      return IsNumericType(testValue.Expression.Type) ||
             IsDateTimeType(testValue.Expression.Type);
    }

    return false;
  }

  /// <summary>
  /// Adds to a <c>BETWEEN</c> with constant bounds the filter of the equivalent
  /// <c>testValue &gt;= lowBound AND testValue &lt;= highBound</c>.
  /// </summary>
  private ExpressionAndFilter WithSargableFilterOfBetween(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter between, ExpressionAndFilter testValue, ExpressionAndFilter lowBound,
    ExpressionAndFilter highBound, bool isNot, ParserRuleContext context)
  {
    if (isNot ||
        between.Data is not null ||
        between.Expression is ConstantExpression ||
        !SimplificationEnabled("sargable") ||
        !IsSargableTestValue(testValue) ||
        !TryGetConstant(lowBound, out var constantLow) ||
        !TryGetConstant(highBound, out var constantHigh) ||
        constantLow is null ||
        constantHigh is null)
    {
      return between;
    }

    var equivalent = ParseAnd(owner, executionOptions, sqlExecutionStep,
                              CompareSimplified(owner, executionOptions, sqlExecutionStep, CompareOperator.MoreThanOrEqual, testValue, lowBound, context),
                              CompareSimplified(owner, executionOptions, sqlExecutionStep, CompareOperator.LessThanOrEqual, testValue, highBound, context),
                              context);

    return WithFilterOf(between, equivalent);
  }

  /// <summary>
  /// Adds to an <c>IN</c> with a list of constants the filter of the equivalent disjunction of
  /// equalities.
  /// </summary>
  private ExpressionAndFilter WithSargableFilterOfIn(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter inList, ExpressionAndFilter testValue, ExpressionContext[]? inExpressions,
    bool isNot, ParserRuleContext context)
  {
    if (isNot ||
        inList.Data is not null ||
        inList.Expression is ConstantExpression ||
        inExpressions is null ||
        inExpressions.Length == 0 ||
        inExpressions.Length > 64 ||
        !SimplificationEnabled("sargable") ||
        !IsSargableTestValue(testValue))
    {
      return inList;
    }

    var values = inExpressions.Select(VisitExpression).ToArray();

    if (values.Any(_ => !TryGetConstant(_, out var constantValue) || constantValue is null))
    {
      return inList;
    }

    var equivalent = CompareSimplified(owner, executionOptions, sqlExecutionStep, CompareOperator.Equals, testValue, values[0], context);

    for (var valueIndex = 1; valueIndex < values.Length && equivalent.Data is not null; valueIndex++)
    {
      equivalent = ParseOr(owner, executionOptions, sqlExecutionStep, equivalent,
                           CompareSimplified(owner, executionOptions, sqlExecutionStep, CompareOperator.Equals, testValue, values[valueIndex], context),
                           context);
    }

    return WithFilterOf(inList, equivalent);
  }

  /// <summary>
  /// Compares <paramref name="left"/> with <paramref name="right"/>, simplified when possible.
  /// </summary>
  private ExpressionAndFilter CompareSimplified(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right,
    ParserRuleContext context)
  {
    if (!TrySimplifyComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, context, out var result))
    {
      return Compare(owner, executionOptions, sqlExecutionStep, compareOperator, left, right);
    }

    return result;
  }

  /// <summary>
  /// Takes over the filter of <paramref name="equivalent"/> onto
  /// <paramref name="expressionAndFilter"/> when it is a simple filter or filter group.
  /// </summary>
  private static ExpressionAndFilter WithFilterOf(ExpressionAndFilter expressionAndFilter, ExpressionAndFilter equivalent)
  {
    if (equivalent.Data is not (SimpleFilter or FilterGroup))
    {
      return expressionAndFilter;
    }

    expressionAndFilter.Data              = equivalent.Data;
    expressionAndFilter.SimpleFiltersOnly = equivalent.SimpleFiltersOnly;
    expressionAndFilter.UsesField         = true;

    ExpressionSimplificationControl.CountApplication("sargable");

    return expressionAndFilter;
  }

  /// <summary>
  /// Whether the rules of the group are enabled.
  /// </summary>
  private static bool SimplificationEnabled(string ruleGroup)
  {
    return ExpressionSimplificationControl.IsEnabled(ruleGroup);
  }

  /// <summary>
  /// Registers the application of a rule of the group, and returns <paramref name="result"/>.
  /// </summary>
  private static ExpressionAndFilter Simplified(string ruleGroup, ExpressionAndFilter result)
  {
    ExpressionSimplificationControl.CountApplication(ruleGroup);

    return result;
  }

  #endregion Sargable filters

  #region Filter-position tracking

  /// <summary>
  /// Walks the parse tree top-down from the enclosing filter to mark each node which is in
  /// filter position. Only the nodes on the chain of boolean operators, the parentheses and the
  /// negations of a filter qualify.
  /// </summary>
  private void MarkFilterPositions(IParseTree? tree)
  {
    if (tree is not ExpressionContext lMarkExpressionContext)
    {
      return;
    }

    filterPositions ??= new HashSet<IParseTree>();

    var lExpressionStack = new Stack<ExpressionContext>();
    lExpressionStack.Push(lMarkExpressionContext);

    while (lExpressionStack.Count > 0)
    {
      var lExpressionCurrent = lExpressionStack.Pop();

      if (!filterPositions.Add(lExpressionCurrent))
      {
        // Already marked.
      }
      else if ((lExpressionCurrent.and() is not null || lExpressionCurrent.or() is not null)
               && lExpressionCurrent.expression().Length == 2)
      {
        lExpressionStack.Push(lExpressionCurrent.expression()[0]);
        lExpressionStack.Push(lExpressionCurrent.expression()[1]);
      }
      else if (lExpressionCurrent.parenthesisOpen() is not null
               && lExpressionCurrent.innerSelectStatement is null &&
               lExpressionCurrent.expression().Length == 1)
      {
        // A parenthesised list of more than one expression is a row or <IN> list, and not
        // a filter.

        lExpressionStack.Push(lExpressionCurrent.expression()[0]);
      }
      else if (lExpressionCurrent.notExpression is { } lNoExpressionInner)
      {
        lExpressionStack.Push(lNoExpressionInner);
      }
    }
  }

  /// <summary>
  /// <paramref name="node"/> is in filter position when it was marked by the walk from the
  /// enclosing filter.
  /// </summary>
  private bool IsInFilterPosition(IParseTree? node)
  {
    return node is not null && filterPositions is not null &&
           filterPositions.Contains(node);
  }

  /// <summary>
  /// Whether <paramref name="context"/> is in filter position, or is an <c>AND</c>/<c>OR</c>
  /// whose parent is in filter position.
  /// </summary>
  private bool IsAtFilterPosition(ParserRuleContext context)
  {
    return IsInFilterPosition(context) || ((context is AndContext or OrContext) &&
                                           IsInFilterPosition(context.Parent));
  }

  /// <summary>
  /// Simplifies a searched <c>CASE</c> with a single <c>WHEN</c> in filter position, without
  /// <c>ELSE</c> or with <c>ELSE FALSE</c>, to <c>condition AND branch</c> when the
  /// <c>THEN</c> operand is of boolean type.
  /// </summary>
  private bool TrySimplifyCaseAtFilterPosition(
    GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep, IList<(ExpressionAndFilter When, ExpressionAndFilter Then)>? branches,
    ExpressionAndFilter? caseElse, ParserRuleContext context, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    if (!SimplificationEnabled("case") || branches is null || branches.Count != 1 ||
        !IsInFilterPosition(context))
    {
      return false;
    }

    // The <ELSE> clause holds only the constant <FALSE>, or is absent, or missing.

    if (caseElse is not null &&
        (!TryGetConstant(caseElse,
           out var expressionConstantElse) ||
         expressionConstantElse is not null &&
         expressionConstantElse is not false))
    {
      return false;
    }

    var (whenBranch, thenBranch) = branches[0];

    var expressionType = thenBranch.Expression?.Type;

    if (expressionType != typeof(bool) &&
        expressionType != typeof(bool?))
    {
      return false;
    }

    result = Simplified("case", ParseAnd(
      owner, executionOptions, sqlExecutionStep, whenBranch, thenBranch, context));

    return true;
  }

  #endregion Filter-position tracking

  #region Nullability and annotations

  /// <summary>
  /// Whether <paramref name="type"/> is a non-nullable value type, i.e. never null.
  /// </summary>
  private static bool IsNotNullableValueType(Type type)
  {
    return type.IsValueType && Nullable.GetUnderlyingType(type) is null;
  }

  /// <summary>
  /// Whether <paramref name="expressionAndFilter"/> can be shown to never evaluate to null.
  /// </summary>
  private static bool IsNeverNull(ExpressionAndFilter expressionAndFilter)
  {
    if (expressionAndFilter.Expression is ConstantExpression constantExpression)
    {
      if (constantExpression.Value is null or DBNull)
      {
        return false;
      }

      // An empty text is evaluated as null by the database.

      return constantExpression.Value is not string textConstant || textConstant.Length > 0;
    }

    return expressionAndFilter.ExpressionEvaluatesToNull == false ||
           IsNotNullableValueType(expressionAndFilter.Expression.Type);
  }

  /// <summary>
  /// Whether <paramref name="condition"/> is a boolean which never evaluates to null, i.e. is
  /// two valued.
  /// </summary>
  private static bool IsTwoValuedCondition(ExpressionAndFilter condition)
  {
    var type = condition.Expression.Type;

    return (type == typeof(bool) || type == typeof(bool?)) &&
           IsNeverNull(condition);
  }

  /// <summary>
  /// Nullability of an expression which is strict in its operands: null when any of them is
  /// null, not null when none of them can be null. <c>null</c> is returned when neither can be
  /// concluded.
  /// </summary>
  private static bool? StrictNullability(IEnumerable<ExpressionAndFilter> operands)
  {
    bool allOperandsNonNullable = true;

    foreach (var operand in operands)
    {
      if (operand.ExpressionEvaluatesToNull == true)
      {
        return true;
      }

      if (!IsNeverNull(operand))
      {
        allOperandsNonNullable = false;
      }
    }

    return allOperandsNonNullable ? false : null;
  }

  /// <summary>
  /// Whether <paramref name="operand"/> is always taken by a COALESCE, which happens when it
  /// never is null and is of a known type.
  /// </summary>
  private static bool IsTakenByCoalesce(ExpressionAndFilter operand)
  {
    return IsNeverNull(operand) && operand.Expression.Type != typeof(object);
  }

  /// <summary>
  /// Records in <see cref="ExpressionAndFilter.ExpressionEvaluatesToNull"/> whether
  /// <paramref name="expressionAndFilter"/> evaluates to null, when it can be concluded.
  /// </summary>
  private static void NormalizeNullability(ExpressionAndFilter expressionAndFilter)
  {
    if (!SimplificationEnabled("nullability"))
    {
      return;
    }

    if (expressionAndFilter.Expression is ConstantExpression constantExpression)
    {
      if (constantExpression.Value is null or DBNull)
      {
        expressionAndFilter.ExpressionEvaluatesToNull = true;
      }
      else if (constantExpression.Value is not string textConstant ||
               textConstant.Length > 0)
      {
        expressionAndFilter.ExpressionEvaluatesToNull = false;
      }

      return;
    }

    if (IsNotNullableValueType(expressionAndFilter.Expression.Type))
    {
      expressionAndFilter.ExpressionEvaluatesToNull = false;

      return;
    }

    if (expressionAndFilter.ExpressionEvaluatesToNull is not null)
    {
      return;
    }

    expressionAndFilter.ExpressionEvaluatesToNull = DeriveNullability(expressionAndFilter);
  }

  private static bool? DeriveNullability(ExpressionAndFilter expressionAndFilter)
  {
    var operands = expressionAndFilter.SqlArguments;

    switch (expressionAndFilter.SqlOperator)
    {
      // Dates, durations and numbers: strict in their operand(s).

      case SqlOperatorKind.Plus:

        if (operands is null ||
            expressionAndFilter.Expression.Type == typeof(string) ||
            operands.Any(_ =>
              _.Expression.Type == typeof(string) ||
              _.Expression.Type == typeof(object)))
        {
          return null;
        }

        return StrictNullability(operands);

      case SqlOperatorKind.Minus:
      case SqlOperatorKind.Times:
      case SqlOperatorKind.Divide:
      case SqlOperatorKind.Negate:

        return operands is not null
          ? StrictNullability(operands)
          : null;

      // Text concatenation: never null when an operand of a known type never is null.

      case SqlOperatorKind.Concat:

        if (operands is null ||
            expressionAndFilter.Expression.Type != typeof(string))
        {
          return null;
        }

        if (operands.Any(_ => IsNeverNull(_) && _.Expression.Type != typeof(object)))
        {
          return false;
        }

        return operands.All(_ => _.ExpressionEvaluatesToNull == true)
          ? true
          : null;
    }

    if (expressionAndFilter.CaseBranches is { } caseBranches)
    {
      var caseElse = expressionAndFilter.CaseElse;

      // Never null when the <ELSE> operand and every <THEN> operand never are null; always null
      // when every <THEN> operand is null and the <ELSE> operand is absent or null.

      if (caseElse is not null && IsNeverNull(caseElse) &&
          caseBranches.All(_ =>
            IsNeverNull(_.Item2)))
      {
        return false;
      }

      if ((caseElse is null ||
           caseElse.ExpressionEvaluatesToNull == true) &&
          caseBranches.All(_ =>
            _.Item2.ExpressionEvaluatesToNull == true))
      {
        return true;
      }

      return null;
    }

    var functionName = expressionAndFilter.SqlFunctionName;

    if (functionName is not null && operands is not null)
    {
      if (functionName == "nvl" ||
          functionName == "coalesce")
      {
        // Never null when an operand is taken by the COALESCE or the last operand never is
        // null; null when all operands are null.

        if (operands.Length > 0)
        {
          if (operands.Any(IsTakenByCoalesce) ||
              IsNeverNull(operands[operands.Length - 1]))
          {
            return false;
          }
        }

        if (operands.All(_ => _.ExpressionEvaluatesToNull == true))
        {
          return true;
        }
      }
      else if (functionsNullPreserving.Contains(functionName))
      {
        // Strict in their operand(s).

        if (operands.Length > 0)
        {
          return StrictNullability(operands);
        }
      }
      else if (functionsNotNullForValuesThatAreNoText.Contains(functionName))
      {
        // Null for a null operand; never null for operands which never are null and are no text.

        if (operands.Length > 0)
        {
          if (operands.Any(_ => _.ExpressionEvaluatesToNull == true))
          {
            return true;
          }

          if (operands.All(_ =>
                IsNeverNull(_) &&
                _.Expression.Type != typeof(string) &&
                _.Expression.Type != typeof(object)))
          {
            return false;
          }
        }
      }
    }

    return null;
  }

  /// <summary>
  /// Records the parse tree node <paramref name="expressionAndFilter"/> was visited for, when
  /// not yet known, and its nullability.
  /// </summary>
  private static void AnnotateVisitedExpression(IParseTree context, ExpressionAndFilter? expressionAndFilter)
  {
    if (expressionAndFilter is null)
    {
      return;
    }

    expressionAndFilter.SourceContext ??= context;

    NormalizeNullability(expressionAndFilter);
  }

  /// <summary>
  /// Records the SQL operator and operands <paramref name="result"/> was built from. Constants
  /// and results which are one of the operands are left alone.
  /// </summary>
  private static void AnnotateOperator(ExpressionAndFilter? result, SqlOperatorKind sqlOperator,
                                       params ExpressionAndFilter[] operands)
  {
    if (result is null ||
        result.Expression is ConstantExpression ||
        operands.Any(_ => ReferenceEquals(_,
                    result)))
    {
      return;
    }

    result.SqlOperator  = sqlOperator;
    result.SqlArguments = operands;
  }

  /// <summary>
  /// Descends to the expression which is left after removing any redundant parentheses. A
  /// parenthesised list containing anything but a single expression is an <c>IN</c> list or
  /// row constructor, and no parentheses.
  /// </summary>
  internal static ExpressionContext UnwrapParentheses(ExpressionContext context)
  {
    var lExpressionCurrent = context;

    while (lExpressionCurrent.parenthesisOpen() is not null &&
           lExpressionCurrent.innerSelectStatement is null &&
           lExpressionCurrent.in_() is null &&
           lExpressionCurrent.exists() is null &&
           lExpressionCurrent.expression().Length == 1)
    {
      lExpressionCurrent = lExpressionCurrent.expression()[0];
    }

    return lExpressionCurrent;
  }

  /// <summary>
  /// Whether <paramref name="tree"/> is guaranteed to evaluate to the very same result for a
  /// repetition thereof: it neither holds a subquery, nor a procedure call, nor a function
  /// which can evaluate differently for the same arguments.
  /// </summary>
  internal static bool IsDeterministicTree(IParseTree tree)
  {
    if (tree is SelectStatementContext or PSqlPackageProcedureStatementNSContext)
    {
      return false;
    }

    if (tree is FunctionExpressionContext functionExpressionContext &&
        functionExpressionContext.ChildCount > 0 &&
        functionsNotDeterministic.Contains(
          functionExpressionContext.GetChild(0).GetText()))
    {
      return false;
    }

    for (var childIndex = 0; childIndex < tree.ChildCount; childIndex++)
    {
      if (!IsDeterministicTree(tree.GetChild(childIndex)))
      {
        return false;
      }
    }

    return true;
  }

  #endregion Nullability and annotations
}
