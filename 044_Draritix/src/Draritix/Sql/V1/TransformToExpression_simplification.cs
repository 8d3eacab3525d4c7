/*
 * Compiles SQL predicates into expression trees and simplifies them on the way, as part of the
 * TransformToExpression visitor. Negation is pushed inward: comparators are inverted, and/or are
 * rewritten by De Morgan, and IS NULL, BETWEEN, LIKE, IN and EXISTS receive an inverted flag. Only
 * what cannot be distributed is wrapped by NegateExpression, which keeps null as null. Beside
 * this, nullif calls are compiled, pure PSQL calls with constant arguments are run once at compile
 * time, and comparisons of a bucketed, truncated or scaled column against a constant are rewritten
 * as range comparisons on the bare column. Every rewrite first checks SimplificationEnabled and
 * declines by returning false or null, so the caller keeps the plain comparison.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql.V1
{
  internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
  {
    /// <summary>
    /// Compiles NOT applied to the given expression by moving the negation into the operand instead
    /// of wrapping it. Recursion through and, or and parentheses keeps the negation moving down
    /// until it reaches a comparator or a predicate that takes a negation flag.
    /// </summary>
    private ExpressionAndFilter VisitNegatedExpression(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DraritixSQL.ExpressionContext context)
    {
      var expressions = context.expression();
      // This is the context's own NOT keyword, as in "not like" or "is not null". Because the
      // whole context is being negated, the branches below pass !isNegated: negating "x not in
      // (...)" gives a plain IN.
      var isNegated = context.not() != null;

      // a double negation cancels out; just evaluate the inner expression
      if (null != context.notExpression)
      {
        return VisitExpression(context.notExpression);
      }

      // decorrelated terms have no side-effect-free negation of their own — a bypassed
      // correlated count, for instance, is non-zero once its join finds a match — so
      // only the negated composite result may be inverted afterwards
      if (null != decorrelatedTerms && decorrelatedTerms.ContainsKey(context))
      {
        return NegateExpression(owner, executionOptions, sqlExecutionStep, VisitExpression(context));
      }

      // it's easier to distribute negations over comparators
      if (null != context.gt() || null != context.ge() || null != context.lt() || null != context.le() || null != context.eq() || null != context.neq())
      {
        // Both operands are compiled unchanged. Only the comparator is inverted, so no Not node is
        // added around the comparison.
        GetExpressionsFromList(
          owner, executionOptions, sqlExecutionStep,
          expressions,
          2,
          out var left, out var right);

        // Each comparator maps to its complement. For example, not (a > 5) becomes a <= 5, and not
        // (a = b) becomes a <> b.
        var compareOperator
          = null != context.gt()
            ? Draritix.Data.CompareOperator.LessThanOrEqual
            : null != context.ge()
              ? Draritix.Data.CompareOperator.LessThan
              : null != context.lt()
                ? Draritix.Data.CompareOperator.MoreThanOrEqual
                : null != context.le()
                  ? Draritix.Data.CompareOperator.MoreThan
                  : null != context.eq()
                    ? Draritix.Data.CompareOperator.NotEqual
                    : /* .neq */ Draritix.Data.CompareOperator.Equals;

        // The inverted operator gets the same chance at simplification as a plain comparison. When
        // the simplification succeeds, it is returned without recording the comparison.
        if (TrySimplifyComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, context, out var simplified))
        {
          return simplified;
        }

        var result = Compare(
          owner, executionOptions, sqlExecutionStep,
          compareOperator,
          left,
          right);

        // The recorded operator is the inverted one, paired with the original operand contexts.
        RecordComparisonOfExpression(owner, executionOptions, compareOperator, expressions[0], expressions[1], left, right, result);

        return result;
      }
      else if (null != context.isNullExpression)
      {
        var result = VisitExpression(expressions[0]);

        // For "is null", isNegated is false, so the negation becomes "is not null". For "is not
        // null", the negation becomes "is null".
        if (!isNegated)
        {
          return HandleIsNotNull(owner, executionOptions, sqlExecutionStep, result);
        }

        return HandleIsNull(owner, executionOptions, sqlExecutionStep, result);
      }
      else if (null != context.between())
      {
        GetExpressionsFromList(
          owner, executionOptions, sqlExecutionStep,
          expressions,
          2,
          out var expressionAndFilter1, out var expressionAndFilter2);

        // The bound from betweenBound is compiled on its own. It is passed to ParseBetween between
        // the two list expressions, so the argument order 1, 3, 2 matters.
        var expressionAndFilter3 = VisitBetweenBound(context.betweenBound());

        return ParseBetween(
          owner, executionOptions, sqlExecutionStep,
          expressionAndFilter1,
          expressionAndFilter3,
          expressionAndFilter2,
          !isNegated,
          context);
      }
      else if (context.and() is { } andContext && expressions.Length == 2)
      {
        // ... not (a and b)

        var expressionAndFilter1 = VisitNegatedExpression(owner, executionOptions, sqlExecutionStep, expressions[0]);
        // This is De Morgan: not (a and b) becomes (not a) or (not b). Each side is negated
        // recursively, so negations nested inside a or b keep being distributed.
        var expressionAndFilter2 = VisitNegatedExpression(owner, executionOptions, sqlExecutionStep, expressions[1]);

        return ParseOr(
          owner, executionOptions, sqlExecutionStep,
          expressionAndFilter1,
          expressionAndFilter2,
          andContext);
      }
      else if (context.or() is { } orContext && expressions.Length == 2)
      {
        // ... not (a or b)

        var expressionAndFilter1 = VisitNegatedExpression(owner, executionOptions, sqlExecutionStep, expressions[0]);
        // This is De Morgan: not (a or b) becomes (not a) and (not b). The original or context is
        // handed to ParseAnd.
        var expressionAndFilter2 = VisitNegatedExpression(owner, executionOptions, sqlExecutionStep, expressions[1]);

        return ParseAnd(
          owner, executionOptions, sqlExecutionStep,
          expressionAndFilter1,
          expressionAndFilter2,
          orContext);
      }
      else if (null != context.like() && context.likeEscapeClause() != null)
      {
        // like and likeEscape clauses are defined on the same rule element

        GetExpressionsFromList(
          owner, executionOptions, sqlExecutionStep,
          expressions,
          out var expressionAndFilter1);

        // The pattern and the escape are compiled through VisitBetweenBound as well, because they
        // are single rule elements rather than entries of the expression list.
        var expressionAndFilter2 = VisitBetweenBound(context.likePattern);
        var expressionAndFilter3 = VisitBetweenBound(context.likeEscapeClause().likeEscape);

        return ParseLikeEscape(
          owner, executionOptions, sqlExecutionStep,
          expressionAndFilter1,
          expressionAndFilter2,
          expressionAndFilter3,
          !isNegated);
      }
      else if (null != context.like())
      {
        GetExpressionsFromList(
          owner, executionOptions, sqlExecutionStep,
          expressions,
          2,
          out var expressionAndFilter1, out var expressionAndFilter2);

        return ParseLike(
          owner, executionOptions, sqlExecutionStep,
          expressionAndFilter1,
          expressionAndFilter2,
          !isNegated);
      }
      else if (null != context.in_())
      {
        // The tested value is compiled unchanged. Only the membership test flips, through
        // !isNegated.
        var expressionAndFilter = VisitExpression(expressions[0]);

        // The tested expression may be followed by no further expressions.
        var remainingExpressions = expressions.Length > 1
          ? expressions.Skip(1).ToArray()
          : [];

        // ParseIn receives either the value list or the subquery in inSelectStatement. An empty
        // list is passed when no expression follows the tested value.
        return
          ParseIn(
            owner, executionOptions, sqlExecutionStep,
            expressionAndFilter, remainingExpressions, context.inSelectStatement,
            !isNegated);
      }
      else if (context.existsSelectStatement is { } existsSelectStatement)
      {
        return
          ParseExistsExpression(
            owner, executionOptions, sqlExecutionStep,
            context,
            existsSelectStatement,
            !isNegated);
      }

      // For a parenthesised single expression, the negation moves inside the parentheses, so it
      // can keep distributing.
      if (null != context.parenthesisOpen()
          && expressions.Length == 1)
      {
        return
          VisitNegatedExpression(
            owner, executionOptions, sqlExecutionStep,
            expressions[0]);
      }

      // This is the fallback for anything else, such as a bare column or a function call: the
      // context is compiled normally and the result is wrapped in a negation.
      return NegateExpression(owner, executionOptions, sqlExecutionStep, VisitExpression(context));
    }

    /// <summary>
    /// Negates a boolean expression; the negation of null remains null.
    /// </summary>
    private ExpressionAndFilter NegateExpression(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ExpressionAndFilter expression)
    {
      // A constant is negated at compile time. ConvertToBoolean gives a nullable result, and the
      // lifted ! keeps null as null. For example, constant true becomes false.
      if (expression.Expression is ConstantExpression constant)
      {
        var isNegated = !DataUtility.ConvertToBoolean(owner, executionOptions, constant.Value);

        return
          new ExpressionAndFilter(
            owner,
            executionOptions,
            Expression.Constant(isNegated, typeof(bool?)),
            filter: null,
            usesField: false,
            expressionEvaluatesToNull: null == isNegated,
            fieldsUsed: null);
      }

      // For other expressions, OperandNullCondition receives a typed null constant and a builder
      // that applies Not and widens to bool?. The filter is dropped, while the field usage is
      // carried over from the operand.
      return
        new ExpressionAndFilter(
          owner, executionOptions,
          OperandNullCondition(
            owner, executionOptions, sqlExecutionStep,
            expression.Expression,
            Expression.Constant(null, typeof(bool?)),
            e
              => Expression.Convert(
                Expression.Not(e),
                typeof(bool?))),
          filter: null,
          usesField: expression.UsesField,
          expressionEvaluatesToNull: expression.ExpressionEvaluatesToNull,
          fieldsUsed: expression.FieldsUsed);
    }

    /// <summary>
    /// Compiles a nullif call.
    /// </summary>
    private (Expression ToExecute, bool? ExpressionIsNull, object? ConstantValue, bool UsesField) HandleFunctionNullif(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      string sqlFunctionLowerCase)
    {
      // nullif takes exactly two arguments; any other count is rejected here.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn523", expressions, min: 2, max: 2, sqlFunctionLowerCase);

      var first = expressionAndFilters[0];
      var second = expressionAndFilters[1];

      var type = first.Expression.Type;

      // When the first argument is typed NullDataType, the result is null whatever the second
      // argument is.
      if (type == typeof(NullDataType))
      {
        return (Expression.Constant(null, typeof(NullDataType)), true, null, false);
      }

      // A non-nullable value type is widened, for example int to int?, so that the result can hold
      // the null produced when both arguments match.
      if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
      {
        type = typeof(Nullable<>).MakeGenericType(type);
      }

      // The equality of the two arguments decides the outcome: when it holds the result is null,
      // otherwise it is the first argument.
      var condition = VisitEquals(owner, executionOptions, sqlExecutionStep, first, second);

      // When both the equality and the first argument are constants, the call is folded. nullif(3,
      // 3) gives null and nullif(3, 4) gives 3. A null equality counts as false through
      // GetValueOrDefault, so the first value is kept.
      if (condition.Expression is ConstantExpression conditionConstantExpression && first.Expression is ConstantExpression constantExpression)
      {
        var constant = DataUtility.ConvertToBoolean(owner, executionOptions, conditionConstantExpression.Value);

        object? setValue
          = constant.GetValueOrDefault()
            ? null
            : constantExpression.Value;

        return (Expression.Constant(setValue, type), setValue == null, setValue, false);
      }

      var isBoolean = condition.Expression.Type == typeof(bool);
      Expression comparison;

      // When the equality is not a plain bool, it is converted to bool? and compared with true. A
      // null comparison, such as nullif(x, null), therefore takes the false branch and yields x.
      if (!isBoolean)
      {
        // Accomodate filter criterea of type None.
        var converted = Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, manager, condition.Expression);

        if (converted == null)
        {
          throw new DraritixSystemException(owner, executionOptions,
            "itgensql945",
            "Missing comparison of nullif.");
        }

        comparison = Expression.Equal(
          converted,
          Expression.Constant(true, typeof(bool?))
        );
      }
      else
      {
        comparison = condition.Expression;
      }

      // When the first argument's type was widened at the step above, its value is converted to
      // the wider type so that both branches of the condition share one type.
      ConditionalExpression conditional
        = Expression.Condition(
          test: comparison,
          ifTrue: Expression.Constant(null, type),
          ifFalse: first.Expression.Type == type ? first.Expression : Expression.Convert(first.Expression, type)
        );

      // Null as ExpressionIsNull means it is not known at compile time whether the result is null.
      return (conditional, null, null, first.UsesField || second.UsesField);
    }

    /// <summary>
    /// Tries to execute a deterministic PSQL function call once, so that constant arguments do not trigger an invocation per row.
    /// Declines debugging executions, functions without a pure body and functions returning a table.
    /// </summary>
    private bool TryFoldPSqlFunctionCall(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      PSqlFunctionSpec function,
      Expression[] functionArguments,
      Expression call,
      Type returnDataType,
      [NotNullWhen(true)] out ConstantExpression? folded)
    {
      folded = null;

      // Folding is declined when the option is off, under a PSQL debug context, when any argument
      // is not a constant, when the body is not marked pure, or when the function returns a table.
      if (!SimplificationEnabled("psql-fold")
          || PSqlDebugRuntime.GetDebugContext(executionOptions) != null
          || !functionArguments.All(a => a is ConstantExpression)
          || !function.IsPureBody
          || function.IsReturningTable)
      {
        return false;
      }

      object? value;
      try
      {
        // The call is compiled into a Projection with the usual parameter list and invoked once,
        // using a fresh per-execution query state. The row, variable and trigger slots are passed
        // null; any exception raised during compilation or evaluation lands in the catch below.
        value
          = Expression.Lambda<Projection>(
              Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, call, typeof(object)),
              OwnerParameterExpression,
              ExecutionOptionsParameterExpression,
              SqlExecutionStepParameterExpression,
              SparseArrayPoolParameterExpression,
              QueryStateParameterExpression,
              RowParameterExpression,
              ExpressionParameters.PSqlVariableRow,
              ExpressionParameters.OldNewTriggerFields,
              ExpressionParameters.OldTriggerRow,
              ExpressionParameters.NewTriggerRow,
              ExpressionParameters.SourceTriggerFields,
              ExpressionParameters.SourceTriggerRow)
            .Compile()
            .Invoke(
              owner,
              executionOptions,
              sqlExecutionStep,
              null,
              new QueryStatePerExecution(owner, executionOptions, queryState.Manager, "TryFoldPSqlFunctionCall"),
              null,
              null,
              null,
              null,
              null,
              null,
              null);
      }
      catch (Exception exception)
      {
        // A failed evaluation is not an error for the query. It is traced at info level, and false
        // keeps the call as a per-row invocation.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"The call of PSQL function '{function.Name}' with constant arguments is evaluated per row, since evaluating it now failed: {exception.Message}",
          "itgensql923",
          LoggingLevel.Info,
          tags: LoggingTags.ExceptionHandlingTags);

        return false;
      }

      // A DBNull result is normalised to null, so that it produces a typed null constant.
      if (value is DBNull)
      {
        value = null;
      }

      // The value is converted to the non-nullable form of the return type, while the constant
      // keeps the declared type. For an int? return, the value becomes an int and the constant is
      // typed int?.
      folded
        = Expression.Constant(
            value == null
              ? null
              : DataUtility.ConvertTo(owner, executionOptions, Nullable.GetUnderlyingType(returnDataType) ?? returnDataType, value),
            returnDataType);

      ExpressionSimplificationControl.CountApplication("psql-fold");

      return true;
    }

    /// <summary>
    /// Recognises trunc, date_trunc and date_floor calls from the recorded function name and SQL
    /// arguments. It yields the date argument and the bucket unit. True is returned only when the
    /// date argument is a database column of a date-time type that does not hold a local moment.
    /// </summary>
    private static bool TryGetDateBucket(ExpressionAndFilter expressionAndFilter, [NotNullWhen(true)] out ExpressionAndFilter? date, out DateBucketUnit unit)
    {
      // These defaults are set so that the out parameters are assigned on every false return.
      date = null;
      unit = DateBucketUnit.Day;

      var arguments = expressionAndFilter.SqlArguments;

      if (arguments == null)
      {
        return false;
      }

      switch (expressionAndFilter.SqlFunctionName)
      {
        case "trunc":
          // trunc takes the date first. With one argument it truncates to the day.
          if (arguments.Length == 1)
          {
            // For a date, trunc only accepts day truncation.

            date = arguments[0];
            unit = DateBucketUnit.Day;
          }
          else
          {
            // For a number, a negative number of places accepts year (-2), month (-1) and day (0).
            // A positive number of places accepts hour (1), minute (2) and second (3).

            if (arguments.Length != 2 || !TryGetDecimalConstant(arguments[1], out var places))
            {
              return false;
            }

            date = arguments[0];

            switch (places)
            {
              case -2m:
                unit = DateBucketUnit.Year;
                break;

              case -1m:
                unit = DateBucketUnit.Month;
                break;

              case 0m:
                unit = DateBucketUnit.Day;
                break;

              case 1m:
                unit = DateBucketUnit.Hour;
                break;

              case 2m:
                unit = DateBucketUnit.Minute;
                break;

              case 3m:
                unit = DateBucketUnit.Second;
                break;

              default:
                return false;
            }
          }

          break;

        case "date_trunc" or "date_floor":
          {
            // date_trunc and date_floor take the part first and the date second. The part must be
            // a constant string and is matched case-insensitively, so 'Month' and 'MONTH' both
            // give Month.
            if (arguments.Length != 2 || !TryGetConstant(arguments[0], out var datePart) || datePart is not string datePartText)
            {
              return false;
            }

            switch (datePartText.ToLowerInvariant())
            {
              case "year":
                unit = DateBucketUnit.Year;
                break;

              case "quarter":
                unit = DateBucketUnit.Quarter;
                break;

              case "month":
                unit = DateBucketUnit.Month;
                break;

              case "week":
                unit = DateBucketUnit.Week;
                break;

              case "day":
                unit = DateBucketUnit.Day;
                break;

              case "hour":
                unit = DateBucketUnit.Hour;
                break;

              case "minute":
                unit = DateBucketUnit.Minute;
                break;

              case "second":
                unit = DateBucketUnit.Second;
                break;

              default:
                return false;
            }

            date = arguments[1];
            break;
          }

        default:
          return false;
      }

      // Local calendar boundaries are interpreted differently, depending on daylight saving changes.
      // A local clock column is not a bindable moment value and must not be compared with one.

      return
        date.Data is DatabaseColumn column
          && !column.HoldsLocalMoment
          && IsDateTimeType(date.Expression.Type);
    }

    /// <summary>
    /// Returns the start of the bucket that contains the moment, keeping its Kind. Week goes back
    /// to the preceding Sunday, since DayOfWeek is 0 for Sunday: a Wednesday (3) moves back three
    /// days. Quarter maps month 8 to (7 / 3) * 3 + 1 = 7, that is July. Near DateTime.MinValue,
    /// AddDays can throw ArgumentOutOfRangeException.
    /// </summary>
    private static DateTime GetBucketStart(DateTime moment, DateBucketUnit unit)
      => unit switch
      {
        DateBucketUnit.Second => new DateTime(moment.Year, moment.Month, moment.Day, moment.Hour, moment.Minute, moment.Second, moment.Kind),
        DateBucketUnit.Minute => new DateTime(moment.Year, moment.Month, moment.Day, moment.Hour, moment.Minute, 0, moment.Kind),
        DateBucketUnit.Hour => new DateTime(moment.Year, moment.Month, moment.Day, moment.Hour, 0, 0, moment.Kind),
        DateBucketUnit.Day => moment.Date,
        DateBucketUnit.Week => moment.AddDays(-(int)moment.DayOfWeek).Date,
        DateBucketUnit.Month => new DateTime(moment.Year, moment.Month, 1, 0, 0, 0, moment.Kind),
        DateBucketUnit.Quarter => new DateTime(moment.Year, (moment.Month - 1) / 3 * 3 + 1, 1, 0, 0, 0, moment.Kind),
        _ => new DateTime(moment.Year, 1, 1, 0, 0, 0, moment.Kind)
      };

    /// <summary>
    /// Returns the start of the following bucket. Near DateTime.MaxValue the Add calls can throw
    /// ArgumentOutOfRangeException; the caller catches this and declines.
    /// </summary>
    private static DateTime GetNextBucketStart(DateTime bucketStart, DateBucketUnit unit)
      => unit switch
      {
        DateBucketUnit.Second => bucketStart.AddSeconds(1),
        DateBucketUnit.Minute => bucketStart.AddMinutes(1),
        DateBucketUnit.Hour => bucketStart.AddHours(1),
        DateBucketUnit.Day => bucketStart.AddDays(1),
        DateBucketUnit.Week => bucketStart.AddDays(7),
        DateBucketUnit.Month => bucketStart.AddMonths(1),
        DateBucketUnit.Quarter => bucketStart.AddMonths(3),
        _ => bucketStart.AddYears(1)
      };

    /// <summary>
    /// Rewrites a comparison of a date bucket against a constant moment as a range on the date
    /// column itself, so the column can be compared directly. Bucket values are always bucket
    /// starts, and this property drives every case below.
    /// </summary>
    private bool TrySimplifyDateBucketComparison(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      Draritix.Data.CompareOperator compareOperator,
      ExpressionAndFilter left,
      object constant,
      ParserRuleContext context,
      [NotNullWhen(true)] out ExpressionAndFilter? result)
    {
      result = null;

      // NotEqual is excluded because it would need two ranges. A local-kind constant is excluded,
      // and so is any left side that TryGetDateBucket does not recognise.
      if (!SimplificationEnabled("sargable")
          || compareOperator == Draritix.Data.CompareOperator.NotEqual
          || constant is not DateTime moment
          || moment.Kind == DateTimeKind.Local
          || !TryGetDateBucket(left, out var date, out var unit))
      {
        return false;
      }

      DateTime bucketStart, bucketEnd;
      try
      {
        bucketStart = GetBucketStart(moment, unit);
        bucketEnd = GetNextBucketStart(bucketStart, unit);
      }
      catch (ArgumentOutOfRangeException)
      {
        return false;
      }

      // This tells whether the constant is itself a bucket start. With day buckets, noon is not a
      // bucket start and midnight is.
      var atBucketStart = bucketStart == moment;
      // For >= and <, the bound is the moment itself when it is a bucket start, and otherwise the
      // next start. For example, trunc(col) >= noon of a day becomes col >= midnight of the
      // following day.
      var bound = atBucketStart ? moment : bucketEnd;

      switch (compareOperator)
      {
        case Draritix.Data.CompareOperator.Equals:
          // A bucket equals a constant only when the constant is a bucket start; the equality then
          // becomes start <= col < next start. A mid-bucket constant can never match, so the
          // result folds to false.
          result
            = Simplified(
              "sargable",
              atBucketStart
                ? ParseAnd(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, date, NewConstant(owner, executionOptions, bucketStart, typeof(DateTime))),
                    VisitLessThan(owner, executionOptions, sqlExecutionStep, date, NewConstant(owner, executionOptions, bucketEnd, typeof(DateTime))),
                    context)
                : NewBooleanConstant(owner, executionOptions, false));
          return true;

        case Draritix.Data.CompareOperator.MoreThanOrEqual:
          result = Simplified("sargable", VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, date, NewConstant(owner, executionOptions, bound, typeof(DateTime))));
          return true;

        case Draritix.Data.CompareOperator.MoreThan:
          // A bucket greater than the moment must be at least the next bucket start, whether or
          // not the moment is itself a start.
          result = Simplified("sargable", VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, date, NewConstant(owner, executionOptions, bucketEnd, typeof(DateTime))));
          return true;

        case Draritix.Data.CompareOperator.LessThan:
          result = Simplified("sargable", VisitLessThan(owner, executionOptions, sqlExecutionStep, date, NewConstant(owner, executionOptions, bound, typeof(DateTime))));
          return true;

        case Draritix.Data.CompareOperator.LessThanOrEqual:
          // A bucket at most the moment means the column lies before the next bucket start, in
          // either case.
          result = Simplified("sargable", VisitLessThan(owner, executionOptions, sqlExecutionStep, date, NewConstant(owner, executionOptions, bucketEnd, typeof(DateTime))));
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// Dispatches a comparison of a function result or an operator result against a constant to the
    /// specific rewrites. They are tried in order, and the first non-null result wins. Function
    /// calls and operators are handled separately, and date differences are only tried for Minus.
    /// </summary>
    private bool TrySimplifySargableComparison(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      Draritix.Data.CompareOperator compareOperator,
      ExpressionAndFilter left,
      ExpressionAndFilter right,
      object constant,
      ParserRuleContext context,
      [NotNullWhen(true)] out ExpressionAndFilter? result)
    {
      result = null;

      if (!SimplificationEnabled("sargable") || left.SqlArguments is not { } arguments)
      {
        return false;
      }

      ExpressionAndFilter? simplified = null;

      if (left.SqlFunctionName != null)
      {
        simplified
          = TrySimplifyNumericBucketComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, arguments, constant, context)
            ?? TrySimplifyTextOfAValueComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, arguments, constant)
            ?? TrySimplifyTextFunctionComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, arguments, constant, context)
            ?? TrySimplifyDateAddComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, arguments, constant, context);
      }
      else if (left.SqlOperator != SqlOperatorKind.None)
      {
        simplified
          = TrySimplifyScaledComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, arguments, constant, context)
            ?? TrySimplifyConcatenationComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, arguments, constant, context)
            ?? (left.SqlOperator == SqlOperatorKind.Minus
                ? TrySimplifyDateDifferenceComparison(owner, executionOptions, sqlExecutionStep, compareOperator, arguments, constant, context)
                : null);
      }

      if (simplified == null)
      {
        return false;
      }

      // The chosen rewrite is wrapped under the "sargable" name before being returned.
      result = Simplified("sargable", simplified);

      return true;
    }

    /// <summary>
    /// Gets a constant whole number of decimal places within the given range.
    /// </summary>
    private static bool TryGetDecimalPlaces(ExpressionAndFilter argument, int minimum, int maximum, out int places)
    {
      // Accepts only whole values within the range. For example, 2.5 is rejected, and so is 11
      // when the maximum is 10.
      places = 0;

      if (!TryGetDecimalConstant(argument, out var value)
          || value != decimal.Truncate(value)
          || value < minimum
          || value > maximum)
      {
        return false;
      }

      places = (int)value;

      return true;
    }

    /// <summary>
    /// Rewrites a comparison of a bucketed number against a constant as a comparison of the column itself.
    /// Floor, ceil and trunc buckets by discrete boundaries, so a constant is either a boundary itself,
    /// or lies strictly between two boundaries. Round buckets around nearest values,
    /// which lie halfway between boundaries.
    /// </summary>
    private ExpressionAndFilter? TrySimplifyNumericBucketComparison(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      Draritix.Data.CompareOperator compareOperator,
      ExpressionAndFilter left,
      ExpressionAndFilter[] arguments,
      object constant,
      ParserRuleContext context)
    {
      // This is the step between adjacent bucket values: 10^-places for places >= 0 and 10^-places
      // as a whole number otherwise. Places 2 gives 0.01, and places -1 gives 10. It is set before
      // the local function AtLeast runs.
      decimal exactBoundaryDistance;

      var function = left.SqlFunctionName;

      if (function != "floor" && function != "ceil" && function != "trunc" && function != "round")
      {
        return null;
      }

      // The bucketed argument must be a numeric database column, and the constant must be numeric.
      // NotEqual is excluded, as are calls with no arguments or more than two.
      if (compareOperator == Draritix.Data.CompareOperator.NotEqual
          || arguments.Length == 0
          || arguments.Length > 2
          || arguments[0].Data is not DatabaseColumn
          || !IsNumericType(arguments[0].Expression.Type)
          || !IsNumericConstant(constant))
      {
        return null;
      }

      var places = 0;
      // The places argument is optional and defaults to 0. trunc accepts -10 to 10, while floor,
      // ceil and round accept only 0 to 10.
      if (arguments.Length == 2
          && !TryGetDecimalPlaces(arguments[1], function == "trunc" ? -10 : 0, 10, out places))
      {
        return null;
      }

      ExpressionAndFilter argument = arguments[0];

      // Builds a condition on the bare column that is equivalent to function(column) >= boundary
      // when holds is true, or to its complement, function(column) < boundary, when holds is
      // false. The boundary must be a multiple of the step.
      ExpressionAndFilter AtLeast(decimal boundary, bool holds)
      {
        decimal threshold;
        bool needsAtLeast;

        switch (function)
        {
          // floor(x) >= b holds exactly when x >= b.
          case "floor":
            threshold = boundary;
            needsAtLeast = true;
            break;
          // ceil(x) >= b holds exactly when x > b - step. With step 1, ceil(x) >= 3 becomes x > 2.
          case "ceil":
            threshold = boundary - exactBoundaryDistance;
            needsAtLeast = false;
            break;
          // For a boundary of zero or less, trunc acts like ceil on the negative side, giving x >
          // b - step. For a positive boundary, it acts like floor, giving x >= b.
          case "trunc" when boundary <= 0:
            threshold = boundary - exactBoundaryDistance;
            needsAtLeast = boundary > 0;
            break;
          case "trunc":
            threshold = boundary;
            needsAtLeast = boundary > 0;
            break;
          // round switches buckets halfway between values, at b - step / 2. The halfway value
          // itself counts only when that threshold is not negative.
          default: // round
            threshold = boundary - exactBoundaryDistance / 2;
            needsAtLeast = threshold >= 0;
            break;
        }

        // The complement swaps >= for < and > for <=, so the two conditions together cover every
        // non-null value.
        var comparator = holds
          ? needsAtLeast
            ? Draritix.Data.CompareOperator.MoreThanOrEqual
            : Draritix.Data.CompareOperator.MoreThan
          : needsAtLeast
            ? Draritix.Data.CompareOperator.LessThan
            : Draritix.Data.CompareOperator.LessThanOrEqual;

        return
          CompareSimplified(owner, executionOptions, sqlExecutionStep, comparator, argument, NewConstant(owner, executionOptions, threshold, typeof(decimal)), context);
      }

      decimal bucketConstant;
      try
      {
        bucketConstant = Convert.ToDecimal(constant, CultureInfo.InvariantCulture);
        // DecimalEx.Pow or the conversion of a very large number can overflow; the rewrite is then
        // declined.
        exactBoundaryDistance = places >= 0 ? 1 / DecimalEx.Pow(10, places) : DecimalEx.Pow(10, -places);
      }
      catch (OverflowException)
      {
        return null;
      }

      // Decimal overflow may remain possible for a constant close to the boundaries of the data type,
      // even though arithmetic on the bucket boundaries themselves is handled immediately below.

      try
      {
        // atLeastConstant is the smallest step multiple that is at least the constant.
        // greaterThanConstant is the smallest multiple that is above it. For 2.5 with step 1, they
        // are 3 and 3. For 3, they are 3 and 4.
        var atLeastConstant = decimal.Ceiling(bucketConstant / exactBoundaryDistance) * exactBoundaryDistance;
        var greaterThanConstant = decimal.Floor(bucketConstant / exactBoundaryDistance) * exactBoundaryDistance + exactBoundaryDistance;

        switch (compareOperator)
        {
          case Draritix.Data.CompareOperator.Equals:
            // A constant that is not on the step grid can never equal a bucket, so the comparison
            // folds to false. Otherwise the bucket must be at least the constant and below the
            // constant plus one step.
            return
              atLeastConstant != bucketConstant
                ? NewBooleanConstant(owner, executionOptions, false)
                : ParseAnd(
                    owner, executionOptions, sqlExecutionStep,
                    AtLeast(bucketConstant, true),
                    AtLeast(bucketConstant + exactBoundaryDistance, false),
                    context);

          case Draritix.Data.CompareOperator.MoreThanOrEqual:
            // Traced with floor and 2.5: >= becomes col >= 3, > becomes col >= 3, < becomes col <
            // 3, and <= becomes col < 3.
            return AtLeast(atLeastConstant, true);

          case Draritix.Data.CompareOperator.MoreThan:
            return AtLeast(greaterThanConstant, true);

          case Draritix.Data.CompareOperator.LessThan:
            return AtLeast(atLeastConstant, false);

          case Draritix.Data.CompareOperator.LessThanOrEqual:
            return AtLeast(greaterThanConstant, false);

          default:
            return null;
        }
      }
      catch (OverflowException)
      {
        return null;
      }
    }

    /// <summary>
    /// Rewrites a comparison of a column multiplied or divided by a number as a comparison of the column itself.
    /// A factor of zero is excluded, since it always produces a constant.
    /// Multiplication is excluded too when the constant divided by the factor is not exact in decimal arithmetic.
    /// </summary>
    private ExpressionAndFilter? TrySimplifyScaledComparison(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      Draritix.Data.CompareOperator compareOperator,
      ExpressionAndFilter left,
      ExpressionAndFilter[] arguments,
      object constant,
      ParserRuleContext context)
    {
      // Only multiplication and division with two operands, compared against a numeric constant,
      // are handled.
      if ((left.SqlOperator != SqlOperatorKind.Times && left.SqlOperator != SqlOperatorKind.Divide)
          || arguments.Length != 2
          || !IsNumericConstant(constant))
      {
        return null;
      }

      ExpressionAndFilter expression;
      decimal factor;

      // A column divided by a constant, or multiplied by one, is taken as is. The column may
      // appear second only for multiplication, because k / col is not linear in col.
      if (arguments[0].Data is DatabaseColumn && TryGetDecimalConstant(arguments[1], out var right))
      {
        expression = arguments[0];
        factor = right;
      }
      else if (left.SqlOperator == SqlOperatorKind.Times
               && arguments[1].Data is DatabaseColumn
               && TryGetDecimalConstant(arguments[0], out var leftValue))
      {
        expression = arguments[1];
        factor = leftValue;
      }
      else
      {
        return null;
      }

      // A factor of zero is excluded because the left side would then not depend on the column.
      if (factor == 0 || !IsNumericType(expression.Expression.Type))
      {
        return null;
      }

      var value = Convert.ToDecimal(constant, CultureInfo.InvariantCulture);

      decimal bound;
      try
      {
        if (left.SqlOperator == SqlOperatorKind.Times)
        {
          bound = value / factor;
          // For multiplication, the bound must divide back exactly. For example, col * 3 = 1 gives
          // 1 / 3, and multiplying that by 3 does not give 1 again, so the rewrite is declined.
          if (bound * factor != value)
          {
            return null;
          }
        }
        else
        {
          // For division, col / k compared with c becomes col compared with c * k. For example,
          // col / 4 > 2 becomes col > 8.
          bound = value * factor;
        }
      }
      catch (OverflowException)
      {
        return null;
      }

      // A negative factor reverses the order of both sides, which is why the operator is passed
      // through Mirror in that case.
      return
        CompareSimplified(
          owner, executionOptions, sqlExecutionStep,
          factor < 0 ? Mirror(compareOperator) : compareOperator,
          expression,
          NewConstant(owner, executionOptions, bound, typeof(decimal)),
          context);
    }
  }
}
