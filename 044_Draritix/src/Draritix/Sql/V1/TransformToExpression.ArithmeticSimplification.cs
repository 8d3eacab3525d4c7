using System.Diagnostics.CodeAnalysis;
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  private bool TrySimplifyLikeOfLiteral(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter left,
    ExpressionAndFilter literal, bool isNot, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    if (!SimplificationEnabled("like"))
    {
      return false;
    }

    // The rewrite is taken only where literal evaluation of comparison and LIKE agree on case sensitivity.
    if (left.Data is not DatabaseColumn || left.Expression.Type != typeof(string) || literal.Expression is not ConstantExpression { Value: string prefix } || prefix.Length == 0 || char.IsWhiteSpace(prefix[^1]) || SqlUtility.ValueComparer.CaseSensitive != queryState.LikeIsCaseSensitive)
    {
      return false;
    }

    result = Simplified("like", isNot
      ? VisitNotEqual(owner, executionOptions, sqlExecutionStep, left, literal)
      : VisitEquals(owner, executionOptions, sqlExecutionStep, left, literal));

    return true;
  }

  private bool TrySimplifyIsNull(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter operand,
    bool isNot, ParserRuleContext context, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    // Constants and plain database columns are left to the ordinary null handling; only calls and
    // operators with recorded arguments can be broken into their parts.
    if (!SimplificationEnabled("nullability") || operand.Expression is ConstantExpression || operand.Data is DatabaseColumn || operand.SqlArguments is not { Length: > 0 } arguments)
    {
      return false;
    }

    // Combining the operand tests is only correct when every operand is accounted for.

    bool combineWithAnd;

    // An operand known never to evaluate to null makes "is null" always false and "is not null"
    // always true, which is exactly isNot.
    if (operand.ExpressionEvaluatesToNull == false)
    {
      result = Simplified("nullability", NewBooleanConstant(owner, executionOptions, isNot));
      return true;
    }

    // coalesce(a1, ..., an) is null exactly when all of its arguments are null.
    // nvl does the same, but only where none of its arguments is a string or an object, since an implicit conversion may otherwise turn a null into another value.
    if ((operand.SqlFunctionName == "nvl" || operand.SqlFunctionName == "coalesce") && arguments.All(a => a.Expression.Type != typeof(string) && a.Expression.Type != typeof(object)))
    {
      // For coalesce or nvl, "is null" holds only when every argument is null, so the per-argument
      // tests are joined with and; "is not null" holds when any argument is not null, so they are
      // joined with or.
      combineWithAnd = !isNot;
    }
    else if (operand.SqlFunctionName != null && functionsNullExactlyWhenArgumentNull.Contains(operand.SqlFunctionName) && arguments.Length == 1)
    {
      // A single-argument function that is null exactly when its argument is null has the same
      // null test as that argument, and with one argument the choice of and or or does not matter.
      combineWithAnd = true;
    }
    else if (operand.SqlFunctionName == null && (operand.SqlOperator == SqlOperatorKind.Minus || operand.SqlOperator == SqlOperatorKind.Times || operand.SqlOperator == SqlOperatorKind.Negate || (operand.SqlOperator == SqlOperatorKind.Plus && operand.Expression.Type != typeof(string))) && arguments.All(a => a.Expression.Type != typeof(string) && a.Expression.Type != typeof(object)))
    {
      // An arithmetic result is null as soon as any argument is null, so "is null" joins the
      // argument tests with or and "is not null" joins them with and, the reverse of the coalesce
      // case.
      combineWithAnd = isNot;
    }
    else
    {
      return false;
    }

    ExpressionAndFilter? simplified = null;

    foreach (ExpressionAndFilter argument in arguments)
    {
      ExpressionAndFilter argumentTest;

      if (argument.Expression is ConstantExpression constant)
      {
        // Both a CLR null and DBNull count as null, so a constant argument reduces to a fixed true
        // or false before it is combined.
        bool isNull = constant.Value == null || constant.Value is DBNull;
        ExpressionAndFilter constantTest = NewBooleanConstant(owner, executionOptions, isNot ? !isNull : isNull);

        simplified = simplified == null
          ? constantTest
          : combineWithAnd
              ? ParseAnd(owner, executionOptions, sqlExecutionStep, simplified, constantTest, context)
              : ParseOr(owner, executionOptions, sqlExecutionStep, simplified, constantTest, context);
      }
      else
      {
        // Arguments that are not constants are tested through the same rewrite first, so nested
        // calls such as coalesce(a, b + c) are flattened; otherwise the plain is null or is not
        // null test is used.
        argumentTest = TrySimplifyIsNull(owner, executionOptions, sqlExecutionStep, argument, isNot, context, out ExpressionAndFilter? simplifiedArgumentTest)
          ? simplifiedArgumentTest
          : isNot
            ? HandleIsNotNull(owner, executionOptions, sqlExecutionStep, argument)
            : HandleIsNull(owner, executionOptions, sqlExecutionStep, argument);

        simplified = simplified == null
          ? argumentTest
          : combineWithAnd
              ? ParseAnd(owner, executionOptions, sqlExecutionStep, simplified, argumentTest, context)
              : ParseOr(owner, executionOptions, sqlExecutionStep, simplified, argumentTest, context);
      }
    }

    // Stays null only when no argument was visited; the guard at the top requires at least one, so
    // this is a fallback.
    if (simplified == null)
    {
      return false;
    }

    result = Simplified("nullability", simplified);
    return true;
  }

  private bool TryFactorOr(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    DraritixSQL.ExpressionContext context, DraritixSQL.OrContext orContext, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    // Factoring pulls conditions shared by every operand out in front of the or.
    // It is restricted to filter position, where a null condition has the same effect as a false one.
    if (!SimplificationEnabled("factoring") || !IsInFilterPosition(context))
    {
      return false;
    }

    List<DraritixSQL.ExpressionContext> disjuncts = [];
    CollectDisjuncts(context, disjuncts);

    // The checks below analyse every operand of the disjunction, and only a handful of conjuncts are common in practice.
    if (disjuncts.Count < 2 || disjuncts.Count > 64)
    {
      return false;
    }

    List<List<DraritixSQL.ExpressionContext>> operandConjuncts = new(disjuncts.Count);

    foreach (DraritixSQL.ExpressionContext disjunct in disjuncts)
    {
      List<DraritixSQL.ExpressionContext> conjuncts = [];
      CorrelatedSubqueryRewrite.CollectConjuncts(disjunct, conjuncts);

      // One conjunct per operand would leave nothing once a shared conjunct is taken out.
      if (conjuncts.Count < 2)
      {
        return false;
      }

      operandConjuncts.Add(conjuncts);
    }

    // Every operand has to contain the same conjunct for it to be shared, and they are factored in the order of the first one.
    List<DraritixSQL.ExpressionContext> shared = [];

    foreach (DraritixSQL.ExpressionContext candidate in operandConjuncts[0])
    {
      // Conjuncts without deterministic text, for example ones with random or time-dependent
      // calls, are never shared, and a conjunct already in the shared list is skipped so it is
      // factored only once.
      if (GetDeterministicText(candidate) == null || shared.Any(s => HaveSameDeterministicText(s, candidate)))
      {
        continue;
      }

      if (operandConjuncts.Skip(1).All(conjuncts => conjuncts.Any(c => HaveSameDeterministicText(c, candidate))))
      {
        shared.Add(candidate);
      }
    }

    if (shared.Count == 0)
    {
      return false;
    }

    // Each operand keeps its order but loses every conjunct matching a shared one; for (a and b)
    // or (a and c) the shared list is [a] and the remainders are [b] and [c], which gives a and (b
    // or c).
    List<List<DraritixSQL.ExpressionContext>> remainders = operandConjuncts
      .Select(conjuncts => conjuncts.Where(c => shared.All(s => !HaveSameDeterministicText(s, c))).ToList())
      .ToList();

    // An operand consisting of shared conditions only would leave an empty remainder.
    if (remainders.Any(rest => rest.Count == 0))
    {
      return false;
    }

    ExpressionAndFilter? common = null;

    foreach (DraritixSQL.ExpressionContext conjunct in shared)
    {
      // Shared conjuncts are visited again from their syntax, so each becomes a new expression
      // instead of reusing one made for a single operand.
      ExpressionAndFilter simplified = VisitExpression(conjunct);
      common = common == null
        ? simplified
        : ParseAnd(owner, executionOptions, sqlExecutionStep, common, simplified, context);
    }

    ExpressionAndFilter? disjunction = null;

    foreach (List<DraritixSQL.ExpressionContext> rest in remainders)
    {
      ExpressionAndFilter? operand = null;

      foreach (DraritixSQL.ExpressionContext conjunct in rest)
      {
        ExpressionAndFilter simplified = VisitExpression(conjunct);
        operand = operand == null
          ? simplified
          : ParseAnd(owner, executionOptions, sqlExecutionStep, operand, simplified, context);
      }

      // The first remainder starts the disjunction and later ones are or-ed onto it in operand
      // order, so the result keeps the original evaluation order.
      disjunction = disjunction == null
        ? operand
        : ParseOr(owner, executionOptions, sqlExecutionStep, disjunction, operand, orContext);
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"Take {shared.Count:N0} condition(s) shared by the {disjuncts.Count:N0} operands of an or out of it.", "itgensse264");

    // The shared conditions come first, so a row failing them is rejected before any remainder is
    // checked.
    result = Simplified("factoring", ParseAnd(owner, executionOptions, sqlExecutionStep, common, disjunction, context));
    return true;
  }

  /// <summary>
  /// Collects the contexts which the disjuncts are composed of, looking through every combination of parentheses.
  /// </summary>
  private static void CollectDisjuncts(DraritixSQL.ExpressionContext expression, List<DraritixSQL.ExpressionContext> disjuncts)
  {
    DraritixSQL.ExpressionContext[] operands = expression.expression();

    if (expression.or() != null && operands.Length == 2)
    {
      // A nested or chain such as (a or b) or c is flattened into three disjuncts; both operands
      // are searched at any depth.
      CollectDisjuncts(operands[0], disjuncts);
      CollectDisjuncts(operands[1], disjuncts);
      return;
    }

    // Parentheses are looked through, but not those of an exists or an in.
    if (expression.parenthesisOpen() != null && expression.exists() == null && expression.in_() == null && operands.Length == 1)
    {
      CollectDisjuncts(operands[0], disjuncts);
      return;
    }

    // Anything that is neither an or nor plain parentheses counts as a single disjunct, and an and
    // is kept whole here.
    disjuncts.Add(expression);
  }

  private bool TrySimplifyAndOrByText(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    bool isAnd,
    DraritixSQL.ExpressionContext leftContext, DraritixSQL.ExpressionContext rightContext,
    ExpressionAndFilter left, ExpressionAndFilter right, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    if (!SimplificationEnabled("same-text"))
    {
      return false;
    }

    // Writing the same condition twice in a row is a frequent typing mistake and would otherwise be evaluated twice.
    if (HaveSameDeterministicText(leftContext, rightContext))
    {
      // For 'a and a' and 'a or a' either side will do; the left one is kept.
      result = Simplified("same-text", left);
      return true;
    }

    (DraritixSQL.ExpressionContext Part, ExpressionAndFilter Simplified, DraritixSQL.ExpressionContext Other)[] operands =
    [
      (leftContext, left, rightContext),
      (rightContext, right, leftContext)
    ];

    foreach ((DraritixSQL.ExpressionContext oneContext, ExpressionAndFilter one, DraritixSQL.ExpressionContext part) in operands)
    {
      DraritixSQL.ExpressionContext unwrapped = UnwrapParentheses(part);

      // 'a and (a or b)' is 'a', and so is 'a or (a and b)'.
      if (isAnd ? unwrapped.or() != null : unwrapped.and() != null)
      {
        // Only a two-operand inner and or or is matched, so a longer chain that happens to contain
        // the other side is left as it is.
        if (unwrapped.expression().Length == 2 && unwrapped.expression().Any(e => HaveSameDeterministicText(e, oneContext)))
        {
          result = Simplified("same-text", one);
          return true;
        }
      }
    }

    foreach ((DraritixSQL.ExpressionContext oneContext, ExpressionAndFilter one) in new[] { (leftContext, left), (rightContext, right) })
    {
      // Each side is checked against the not-expression of the other, so 'not a and a' is matched
      // as well as 'a and not a'.
      DraritixSQL.ExpressionContext negatedContext = UnwrapParentheses(oneContext == leftContext ? rightContext : leftContext).notExpression;

      // 'a and not a' is false and 'a or not a' is true except where a is null; a null condition excludes a row in a filter just like false, so the difference does not matter there nor for two-valued conditions.
      if (negatedContext is { } negated && HaveSameDeterministicText(negated, oneContext) && (IsInFilterPosition(leftContext.Parent) || IsTwoValuedCondition(one)))
      {
        if (isAnd)
        {
          result = Simplified("same-text", NewBooleanConstant(owner, executionOptions, false));
          return true;
        }

        // 'a or not a' is true except where a is null; when a is a simple filter that is null
        // exactly when its column is null, the result is 'column is not null', and 'x is null or
        // not x is null' is always true.
        if (one.Data is SimpleFilter filter && filter.Field != null && IsExactFilter(one) && IsNullExactlyWhereColumnIsNull(filter))
        {
          if (filter.CompareOperator == CompareOperator.IsNull)
          {
            result = Simplified("same-text", NewBooleanConstant(owner, executionOptions, true));
            return true;
          }

          if (NewFieldExpression(owner, executionOptions, sqlExecutionStep, filter.Field) is { } fieldExpression)
          {
            result = Simplified("same-text", HandleIsNotNull(owner, executionOptions, sqlExecutionStep, fieldExpression));
            return true;
          }
        }
      }
    }

    return false;
  }

  private static bool IsNullExactlyWhereColumnIsNull(SimpleFilter filter)
  {
    if (filter.Value is DatabaseColumn || filter.Value2 is DatabaseColumn)
    {
      return false;
    }

    switch (filter.CompareOperator)
    {
      case CompareOperator.IsNull:
        return true;
      case CompareOperator.Equals or CompareOperator.NotEqual or CompareOperator.LessThan or CompareOperator.LessThanOrEqual or CompareOperator.MoreThan or CompareOperator.MoreThanOrEqual or CompareOperator.Like or CompareOperator.NotLike:
        // A comparison against a constant that is not null is null exactly when the column is
        // null; a null constant would make it null for every row.
        return filter.Value is not null and not DBNull;
      case CompareOperator.Between:
        return filter.Value is not null && filter.Value2 is not null;
      case CompareOperator.In or CompareOperator.NotIn:
        // An in list is only counted when it has at least one member that can be ordered; an empty
        // or unknown list returns false.
        return GetOrderableListMembers(filter) is { Count: > 0 };
      default:
        return false;
    }
  }

  private bool TrySimplifyArithmetic(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    SqlOperatorKind sqlOperator,
    ExpressionAndFilter left, ExpressionAndFilter? right, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    if (!SimplificationEnabled("arithmetic"))
    {
      return false;
    }

    // A double negation of a number cancels out.
    if (sqlOperator == SqlOperatorKind.Negate)
    {
      if (left.SqlOperator == SqlOperatorKind.Negate && left.SqlArguments is { Length: 1 } negateArguments && IsNumericType(negateArguments[0].Expression.Type))
      {
        result = Simplified("arithmetic", negateArguments[0]);
        return true;
      }

      return false;
    }

    if (right == null)
    {
      return false;
    }

    // Constants are left out, so folding applies only to an expression such as a column or call
    // combined with a constant and never to two constants.
    bool leftIsNumeric = IsNumericType(left.Expression.Type) && left.Expression is not ConstantExpression;
    bool rightIsNumeric = IsNumericType(right.Expression.Type) && right.Expression is not ConstantExpression;

    switch (sqlOperator)
    {
      case SqlOperatorKind.Times:
        foreach ((ExpressionAndFilter operand, ExpressionAndFilter constant, bool operandIsNumeric) in new[]
        {
          (left, right, leftIsNumeric),
          (right, left, rightIsNumeric)
        })
        {
          if (!operandIsNumeric || !TryGetDecimalConstant(constant, out decimal factor))
          {
            continue;
          }

          if (factor == 1)
          {
            result = Simplified("arithmetic", operand);
            return true;
          }

          // A null operand makes the product null, so zero only applies where the operand is never null.
          if (factor == 0 && IsNeverNull(operand))
          {
            // The zero is typed decimal? to keep the nullable result type of the product it
            // replaces.
            result = Simplified("arithmetic", NewConstant(owner, executionOptions, 0m, typeof(decimal?)));
            return true;
          }

          // (a * 2) * 3 is a * 6.
          if (operand.SqlOperator == SqlOperatorKind.Times && operand.SqlArguments is { Length: 2 } factors)
          {
            foreach ((ExpressionAndFilter other, ExpressionAndFilter inner) in new[] { (factors[0], factors[1]), (factors[1], factors[0]) })
            {
              if (IsNumericType(other.Expression.Type) && other.Expression is not ConstantExpression && TryGetDecimalConstant(inner, out decimal innerFactor))
              {
                // The inner and outer constants are multiplied in decimal: (a * 2) * 3 gives a
                // single factor of 6, and 2.5 * a * 4 gives 10.
                ExpressionAndFilter product = NewConstant(owner, executionOptions, innerFactor * factor, typeof(decimal));
                result = VisitTimes(owner, executionOptions, sqlExecutionStep, other, product);
                // The rebuilt product is tagged as a times operation with its arguments, so later
                // passes can fold it again.
                AnnotateOperator(result, SqlOperatorKind.Times, [other, product]);
                result = Simplified("arithmetic", result);
                return true;
              }
            }
          }
        }

        return false;
      case SqlOperatorKind.Divide:

        // Dividing by one leaves the operand unchanged.
        if (leftIsNumeric && TryGetDecimalConstant(right, out decimal divisor) && divisor == 1)
        {
          result = Simplified("arithmetic", left);
          return true;
        }

        return false;
      case SqlOperatorKind.Minus:

        // a - a is zero where a is never null.
        if (leftIsNumeric && rightIsNumeric && IsNeverNull(left) && HaveSameDeterministicText(left, right))
        {
          // Both sides must be non-constant numeric expressions with the same deterministic text;
          // a non-deterministic a such as a random call might differ between the two evaluations.
          result = Simplified("arithmetic", NewConstant(owner, executionOptions, 0m, typeof(decimal?)));
          return true;
        }

        return TryFoldConstantChain(owner, executionOptions, sqlExecutionStep, left, right, false, out result);
      case SqlOperatorKind.Plus:
        return TryFoldConstantChain(owner, executionOptions, sqlExecutionStep, left, right, true, out result);
    }

    return false;
  }

  /// <summary>
  /// Folds <c>a + 1 + 2</c> into <c>a + 3</c>, and <c>a + 1 - 2</c> into <c>a + -1</c>.
  /// </summary>
  private bool TryFoldConstantChain(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter left, ExpressionAndFilter right, bool isPlus, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    if (!TryGetDecimalConstant(right, out decimal constant))
    {
      return false;
    }

    if (left.SqlOperator != SqlOperatorKind.Plus && left.SqlOperator != SqlOperatorKind.Minus)
    {
      return false;
    }

    if (left.SqlArguments is not { Length: 2 })
    {
      return false;
    }

    ExpressionAndFilter operand = left.SqlArguments[0];

    // Only a chain whose first argument is a non-constant numeric expression is folded, so the
    // constants are always the second arguments.
    if (!IsNumericType(operand.Expression.Type) || operand.Expression is ConstantExpression)
    {
      return false;
    }

    if (!TryGetDecimalConstant(left.SqlArguments[1], out decimal innerConstant))
    {
      return false;
    }

    // The inner constant takes the sign of the inner operator and the outer one the sign of this
    // operator: a + 1 - 2 gives 1 + -2 = -1, and a - 1 - 2 gives -1 + -2 = -3.
    decimal total = (left.SqlOperator == SqlOperatorKind.Plus ? innerConstant : -innerConstant) + (isPlus ? constant : -constant);

    ExpressionAndFilter total2 = NewConstant(owner, executionOptions, total, typeof(decimal));
    result = VisitPlus(owner, executionOptions, sqlExecutionStep, operand, total2);
    AnnotateOperator(result, SqlOperatorKind.Plus, [operand, total2]);

    result = Simplified("arithmetic", result);
    return true;
  }

  /// <summary>
  /// Indicates whether a call to a function reduced to one of its arguments still has the type of the call for all references to it in the surrounding expression.
  /// </summary>
  private static bool SimplifiedCallKeepsTypeOfCall(string functionName, ExpressionAndFilter[] arguments, ExpressionAndFilter simplified)
  {
    // Only a reduction to a column of the underlying database is restricted.
    if (simplified.Data is not DatabaseColumn)
    {
      return true;
    }

    if (functionName != "nvl" && functionName != "coalesce")
    {
      return false;
    }

    // A reduction to a column keeps the call's type only when the arguments that are not null
    // constants have more than one underlying type; a single type among them returns false.
    return arguments
      .Where(a => a.Expression is not ConstantExpression constant || (constant.Value != null && constant.Value is not DBNull))
      .Select(a => Nullable.GetUnderlyingType(a.Expression.Type) ?? a.Expression.Type)
      .Distinct()
      .Skip(1)
      .Any();
  }

  /// <summary>
  /// Returns an expression of exactly the requested type; the expression itself when it already has that type.
  /// </summary>
  private ExpressionAndFilter WithExpressionType(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter operand, Type type)
  {
    // object and NullDataType are accepted as they are and never converted.
    if (operand.Expression.Type == type || type == typeof(object) || type == typeof(NullDataType))
    {
      return operand;
    }

    // The converted expression carries all of the operand's metadata, so later null and identity
    // checks still see the function name, arguments and operator.
    return new(owner, executionOptions,
      Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, operand.Expression, type),
      operand.Data, operand.UsesField, operand.SimpleFiltersOnly, operand.ExpressionEvaluatesToNull,
      operand.ForceDataTypeNullable, operand.FieldEqualityComparisons, operand.FieldsUsed)
    {
      SourceContext = operand.SourceContext,
      SqlFunctionName = operand.SqlFunctionName,
      SqlArguments = operand.SqlArguments,
      SqlOperator = operand.SqlOperator
    };
  }

  /// <summary>
  /// Applies function specific simplifications which do not depend on the kind of expression in which the call appears.
  /// </summary>
  private bool TrySimplifyFunctionCall(
    GlobalState owner,
    ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep,
    string functionName, ExpressionAndFilter[] arguments, [NotNullWhen(true)] out ExpressionAndFilter? result)
  {
    result = null;

    if (arguments.Length == 0)
    {
      return false;
    }

    ExpressionAndFilter first = arguments[0];

    if (functionName == "nvl" || functionName == "coalesce")
    {
      if (SimplificationEnabled("nvl"))
      {
        // A first argument that coalesce always takes makes the remaining arguments unreachable.
        if (first.Expression is not ConstantExpression && IsTakenByCoalesce(first))
        {
          result = Simplified("nvl", first);
          return true;
        }

        // nvl(a) and coalesce(a) are a.
        if (arguments.Length == 1 && first.Expression is not ConstantExpression)
        {
          result = Simplified("nvl", first);
          return true;
        }

        // nvl(a, a) is a.
        if (arguments.Length >= 2 && first.Expression is not ConstantExpression && arguments.Skip(1).All(a => HaveSameDeterministicText(first, a)))
        {
          result = Simplified("nvl", first);
          return true;
        }

        // nvl(x, null) is x.
        // A string or object typed first operand is left untouched, since the declared type decides how the values are converted and compared.
        if (arguments.Length == 2 && first.Expression is not ConstantExpression && first.Expression.Type != typeof(string) && first.Expression.Type != typeof(object) && arguments[1].Expression is ConstantExpression { Value: null or DBNull })
        {
          result = Simplified("nvl", first);
          return true;
        }
      }
    }

    if (!SimplificationEnabled("function-identity"))
    {
      return false;
    }

    // An idempotent function applied to its own single-argument call, such as f(f(a)), gives the
    // inner call.
    if (functionsIdempotent.Contains(functionName) && arguments.Length == 1 && first.SqlFunctionName == functionName && first.SqlArguments?.Length == 1)
    {
      result = Simplified("function-identity", first);
      return true;
    }

    // round(round(a, n), n) and trunc(trunc(a, n), n) are the inner call only when both precisions
    // are non-null constants that compare equal.
    if ((functionName == "round" || functionName == "trunc") && arguments.Length == 2 && first.SqlFunctionName == functionName && first.SqlArguments is { Length: 2 } inner && TryGetConstant(arguments[1], out object? precision) && TryGetConstant(inner[1], out object? innerPrecision) && precision is not null && innerPrecision is not null && Holds(CompareOperator.Equals, precision, innerPrecision) == true)
    {
      result = Simplified("function-identity", first);
      return true;
    }

    // mod(a, 1) is zero for an integer a.
    // A null value makes the remainder null, so this only applies where that is known not to be the case.
    if (functionName == "mod" && arguments.Length == 2 && first.Expression is not ConstantExpression && IsIntegralType(first.Expression.Type) && IsNeverNull(first) && TryGetDecimalConstant(arguments[1], out decimal modulus) && modulus == 1)
    {
      result = Simplified("function-identity", NewConstant(owner, executionOptions, 0m, typeof(decimal)));
      return true;
    }

    // power(a, 0) is one where a is never null.
    if (functionName == "power" && arguments.Length == 2 && first.Expression is not ConstantExpression && IsNumericType(first.Expression.Type) && IsNeverNull(first) && TryGetDecimalConstant(arguments[1], out decimal exponent) && exponent == 0)
    {
      result = Simplified("function-identity", NewConstant(owner, executionOptions, 1m, typeof(decimal)));
      return true;
    }

    // power(a, 1) is a.
    if (functionName == "power" && arguments.Length == 2 && IsNumericType(first.Expression.Type) && first.Expression is not ConstantExpression && TryGetDecimalConstant(arguments[1], out decimal unitExponent) && unitExponent == 1)
    {
      result = Simplified("function-identity", first);
      return true;
    }

    // Rounding an integer column with no precision argument leaves its value unchanged.
    if ((functionName == "round" || functionName == "trunc" || functionName == "floor" || functionName == "ceil") && arguments.Length == 1 && first.Data is DatabaseColumn && IsIntegralType(first.Expression.Type))
    {
      result = Simplified("function-identity", first);
      return true;
    }

    return false;
  }

  /// <summary>
  /// Indicates whether a type represents exact integers.
  /// </summary>
  private static bool IsIntegralType(Type type)
  {
    Type underlying = Nullable.GetUnderlyingType(type) ?? type;
    // Only int, long, short and byte are counted, nullable or not; decimal is not, even where it
    // holds whole numbers.
    return underlying == typeof(int) || underlying == typeof(long) || underlying == typeof(short) || underlying == typeof(byte);
  }
}
