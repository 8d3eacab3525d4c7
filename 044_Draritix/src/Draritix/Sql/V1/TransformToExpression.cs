/*
 * Part of an ANTLR visitor over the Draritix SQL grammar that builds `ExpressionAndFilter`
 * results, each pairing a LINQ expression with optional filter data. `ExpressionToLambda` wraps a
 * finished expression in a `Projection` lambda and reports what callers can learn about it up
 * front: whether it is constant, its nullability, and any filters usable as a `QueryObject`. The
 * remaining helpers run while visiting. They resolve identifier names, trace expression debug
 * views, and rewrite NOT LIKE. They also reduce BETWEEN / NOT BETWEEN over a column with constant
 * bounds to a single `SimpleFilter`. `GetUniqueConstantValues` gathers IN-list style values into a
 * set that uses `SqlUtility.ValueComparer`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;


namespace Draritix.Sql.V1
{
  internal partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
  {
    internal static Expression<Projection> ExpressionToLambda(GlobalState             owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                   IProviderManager manager, ExpressionAndFilter expr, IParseTree? originatingTree,
                                                   out QueryObject? queryObject,
                                                   out bool isConstant, out object? result, out bool simpleFiltersOnly, out FieldEqualityComparisons fieldEqualityComparisons,
                                                   out bool? isNullable, out bool usesFields)
    {
      // The body is coerced to object so every lambda has the same `Projection` return type,
      // whatever the expression's own type.
      Expression expressionCoerced = Coerce.Convert(owner, executionOptions, sqlExecutionStep, manager, expr.Expression, typeof(object));

      var ex = Expression.Variable(typeof(Exception), "ex");

      // The source text, cut to 400 characters, becomes a constant handed to the exception handler
      // so a runtime failure can say which SQL fragment failed.
      var  stringExpression = Expression.Constant(originatingTree?.GetText()?.CutOutWithEllipsis(400, "..."), typeof(string));
      var  constantExpr     = expr.Expression as ConstantExpression;
      string? checksum;

      // Constant detection looks at the uncoerced expression, because the conversion to object
      // would no longer be a bare `ConstantExpression`.
      if (constantExpr != null)
      {
        isConstant = true;
        result     = constantExpr.Value;

        if (constantExpr.Value is byte[] binaryData)
        {
          checksum = Encryption.DetermineChecksum(owner, executionOptions, binaryData);
        }
        else
        {
          checksum = null;
        }
      }
      else
      {
        isConstant = false;
        result     = null;
        checksum   = null;
      }

      // The catch handler passes the exception, the current row, the variable row and the source
      // text to `addExceptionInfoMethodInfo` and then rethrows. The original exception therefore
      // still reaches the caller. The lambda's parameter list fixes the order in which callers
      // must supply owner, options, step, pool, query state, rows and trigger data.
      var result2 =
        Expression.Lambda<Projection>(Expression.TryCatch(expressionCoerced,
                                                          Expression.Catch(ex,
                                                                           Expression.Block(typeof(object),
                                                                                            Expression.Call(addExceptionInfoMethodInfo,
                                                                                                            OwnerParameterExpression,
                                                                                                            ExecutionOptionsParameterExpression,
                                                                                                            SqlExecutionStepParameterExpression,
                                                                                                            ex,
                                                                                                            RowParameterExpression,
                                                                                                            ExpressionParameters.PSqlVariableRow,
                                                                                                            stringExpression),
                                                                                            Expression.Rethrow(typeof(object)),
                                                                                            Expression.Constant(checksum, typeof(string))),
                                                                           null)),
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
                                      ExpressionParameters.SourceTriggerRow);

      simpleFiltersOnly = IsExactFilter(expr);

      // A `QueryObject` is returned only when the top-level data is a `SimpleFilter` or a
      // `FilterGroup`. Any other data, such as a plain value, yields null.
      queryObject = new QueryObject();
      if (expr.Data is SimpleFilter simpleFilter)
      {
        queryObject.AddFilter(owner, executionOptions, simpleFilter);
      }
      else if (expr.Data is FilterGroup fg)
      {
        queryObject.AddFilterGroup(fg);
      }
      else
      {
        queryObject = null;
      }

      fieldEqualityComparisons = expr.FieldEqualityComparisons;

      // An explicit `ForceDataTypeNullable` overrides what the expression itself says about
      // evaluating to null.
      isNullable = expr.ForceDataTypeNullable ?? expr.ExpressionEvaluatesToNull;

      // When nullability is still unknown, a plain value type such as int proves it cannot be null
      // and gives false. Types such as int? or string leave it null, meaning unknown.
      if (isNullable == null)
      {
        var type = expr.Expression.Type;
        if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
        {
          isNullable = false;
        }
      }

      usesFields = expr.UsesField;

      return result2;
    }

    /// <summary>
    /// Maps an identifier node to its name. Plain identifiers and keywords used as identifiers are
    /// upper-cased unless `toUpper` is false, and escaped identifiers keep their case. A null node
    /// gives null, and a node of none of the three kinds throws `itgensql459`.
    /// </summary>
    [return: NotNullIfNotNull("identifier")]
    internal static string? GetNameFromIdentifier(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.IdentifierContext? identifier,
                                                  bool           toUpper = true)
    {
      if (identifier == null)
      {
        return null;
      }

      if (identifier.IDENTIFIER() != null)
      {
        string tb = identifier.IDENTIFIER().GetText();
        if (toUpper)
        {
          tb = tb.ToUpper();
        }

        return tb;
      }

      if (identifier.ESCAPED_IDENTIFIER() != null)
      {
        string tb = identifier.ESCAPED_IDENTIFIER().GetText();

        if(string.IsNullOrEmpty(tb))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgensql458", "Escaped identifier can't be empty.");
        }

        // The first and last characters are dropped as delimiters, so a five-character escaped
        // token yields its three inner characters unchanged.
        return tb.Substring(1, tb.Length - 2);
      }

      if (identifier.keywordsAsIdentifierOrAlias() != null)
      {
        string tb = identifier.keywordsAsIdentifierOrAlias().GetText();
        if (toUpper)
        {
          tb = tb.ToUpper();
        }

        return tb;
      }

      throw new DraritixSystemException(owner, executionOptions, "itgensql459", "Unknown identifier type.");
    }

    /// <summary>
    /// The ANTLR base aggregation returns the latest child result. Skipping null children keeps the
    /// last non-null result instead of losing it to a child that produced nothing.
    /// </summary>
    protected override ExpressionAndFilter AggregateResult(ExpressionAndFilter aggregate, ExpressionAndFilter nextResult)
    {
      if (nextResult == null)
      {
        return aggregate;
      }

      return base.AggregateResult(aggregate, nextResult);
    }


    /// <summary>
    /// Writes a debug trace entry describing an expression only when SQL performance info tracing
    /// is on. It always returns `expression` unchanged, so visitor methods can wrap their return
    /// value in it.
    /// </summary>
    [return: NotNullIfNotNull("expression")]
    private ExpressionAndFilter AddDebugInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserRuleContext context, ExpressionAndFilter expression,
                                             string    origin = null)
    {
      if (DraritixTrace.GetAddSqlPerformanceInfoToTrace(owner, executionOptions))
      {
        string? expressionString;
        string? returnType;

        if (expression != null)
        {
          expressionString = expression.Expression.GetDebugView();
          returnType       = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, expression.Expression.Type);
        }
        else
        {
          expressionString = null;
          returnType       = null;
        }

        string? contextString;

        if (context != null)
        {
          // The source text is recovered from the input stream between the context's first and
          // last token. This gives the SQL exactly as written, including whitespace.
          var s = context.Start.StartIndex;
          var e = context.Stop.StopIndex;

          contextString = context.Start.InputStream.GetText(new Antlr4.Runtime.Misc.Interval(s, e));
        }
        else
        {
          contextString = null;
        }

        var sourceTruncated = contextString?.CutOutWithEllipsis(512);
        var exprTruncated    = expressionString?.CutOutWithEllipsis(1024);

        // The capacity is an estimate: the label lengths plus the truncated parts. The builder
        // still grows if the estimate is short.
        var sb = new System.Text.StringBuilder(10 + (origin?.Length ?? 0) + 10 + (sourceTruncated?.Length ?? 0) + 10 + (returnType?.Length ?? 0) + (exprTruncated?.Length ?? 0));
        sb.Append("Origin: ");
        sb.AppendLine(origin);

        if (!string.IsNullOrEmpty(sourceTruncated))
        {
          sb.Append("Source: ");
          sb.AppendLine(sourceTruncated);
        }

        if (!string.IsNullOrEmpty(returnType))
        {
          sb.Append("Returns: ");
          sb.AppendLine(returnType);
        }

        if (!string.IsNullOrEmpty(expressionString))
        {
          sb.AppendLine(exprTruncated);
        }

        DraritixTrace.WriteLine(owner, executionOptions, sb.ToString(), "itgenttn341", LoggingLevel.Debug);
      }

      return expression;
    }

    /// <summary>
    /// Builds LIKE through `HandleLike` and, for NOT, inverts the result. An IsNull filter from
    /// `HandleLike` is rebuilt as false when left is non-null and unknown otherwise. Any other
    /// result has its `SimpleFilter` operator switched to `NotLike` and its expression negated.
    /// </summary>
    private ExpressionAndFilter ParseLike(GlobalState      owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                          ExpressionAndFilter left, ExpressionAndFilter right, bool           isNot)
    {
      ExpressionAndFilter? resultExpression = HandleLike(owner, executionOptions, sqlExecutionStep, left, right);
      if (isNot)
      {
        if (resultExpression.Data is SimpleFilter
            {
              CompareOperator: CompareOperator.IsNull
            })
        {
          // Convert IsNull to IsNotNull.
          return new ExpressionAndFilter(owner, executionOptions,
                                         Expression.Condition(Expression.NotEqual(Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, left.Expression, typeof(object)),
                                                                                   Expression.Constant(null)),
                                                              Expression.Constant(false, typeof(bool?)),
                                                              UnknownCondition()),
                                         null,
                                         left.UsesField
                                         || right.UsesField,
                                         true,
                                         null,
                                         null,
                                         null,
                                         left.FieldsUsed);
        }

        if (resultExpression.Data is SimpleFilter sf)
        {
          //converting does not work, as the value returned by the dialect may already be an inverted filter.
          sf.CompareOperator = CompareOperator.NotLike;
        }

        // The negation runs even when no `SimpleFilter` is present, so the runtime expression
        // stays correct when the filter data cannot express NOT LIKE.
        resultExpression.Expression = Expression.Not(AsCondition(resultExpression.Expression));
      }

      return resultExpression;
    }

    /// <summary>
    /// Tries to express `column BETWEEN low AND high` as one filter and returns the filter, whether
    /// any operand is a column, and a third flag. Only a column test value with a constant bound
    /// qualifies, and all other shapes return no filter with the flag null.
    /// </summary>
    private (SimpleFilter?, bool, bool?) GetBetweenFilter(GlobalState      owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                          ExpressionAndFilter testValue, ExpressionAndFilter        lowBound, ExpressionAndFilter highBound)
    {
      bool usesField = testValue.Data is DatabaseColumn || lowBound.Data is DatabaseColumn || highBound.Data is DatabaseColumn;

      SimpleFilter? sf;
      bool?         alwaysError = null;

      if (testValue.Data is DatabaseColumn dc && lowBound.Expression is ConstantExpression ce)
      {
        if (highBound.Expression is ConstantExpression ce1)
        {
          // A null constant bound makes BETWEEN never match, so no filter is built and the third
          // value is set to false.
          if (ce.Value == null || ce1.Value == null)
          {
            sf          = null;
            alwaysError = false;
          }
          else
          {
            // Check for type compatibility.
            if(IsBoundTheColumnCannotHold(owner, executionOptions, dc, ce.Value, ce1.Value))
            {
              alwaysError = null;
              sf = null;
            }
            else
            {
              // The bounds are compared case-sensitively. BETWEEN 5 AND 5 gives cd == 0 and
              // becomes Equals 5. BETWEEN 10 AND 1 gives cd > 0 and cannot match. BETWEEN 1 AND 10
              // becomes Between 1, 10.
              var cd = GenericDataComparer.CaseSensitiveVariant.Compare(ce.Value, ce1.Value);
              if (cd == 0)
              {
                // Convert to equals.
                sf = new SimpleFilter(owner, executionOptions, dc, CompareOperator.Equals, ce.Value, null);
              }
              else
              {
                if (cd > 0)
                {
                  alwaysError = false;
                  sf          = null;
                }
                else
                {
                  sf = new SimpleFilter(owner, executionOptions, dc, CompareOperator.Between, ce.Value, ce1.Value);
                }
              }
            }
          }
        }
        else
        {
          if (ce.Value == null)
          {
            sf          = null;
            alwaysError = false;
          }
          else
          {
            // Could be compatible with knowning only the low value.
            sf = new SimpleFilter(owner, executionOptions, dc, CompareOperator.MoreThanOrEqual, ce.Value);
          }
        }
      }
      else if (testValue.Data is DatabaseColumn dc1 && highBound.Expression is ConstantExpression ce1)
      {
        if (ce1.Value == null)
        {
          sf          = null;
          alwaysError = false;
        }
        else
        {
          // Could be compatible with knowning only the high value.
          sf = new SimpleFilter(owner, executionOptions, dc1, CompareOperator.LessThanOrEqual, ce1.Value);
        }
      }
      else
      {
        sf = null;
      }

      return (sf, usesField, alwaysError);
    }

    /// <summary>
    /// Only a column test value with both bounds constant produces a filter. DBNull counts as null
    /// here, unlike in `GetBetweenFilter`, and the other shapes return null with only `usesField`
    /// set.
    /// </summary>
    private SimpleFilter? GetNotBetweenFilter(GlobalState      owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                              ExpressionAndFilter testValue, ExpressionAndFilter        lowBound, ExpressionAndFilter highBound, out bool usesField)
    {
      usesField = testValue.Data is DatabaseColumn || lowBound.Data is DatabaseColumn || highBound.Data is DatabaseColumn;

      if (testValue.Data is DatabaseColumn dc && lowBound.Expression is ConstantExpression ce)
      {
        if (highBound.Expression is ConstantExpression ce1)
        {
          bool lowIsNull = ce.Value  == null || ce.Value  is DBNull;
          bool highIsNull = ce1.Value == null || ce1.Value is DBNull;

          if (lowIsNull && highIsNull)
          { 
            // X is Null and X is Null. Non sensical, but use 'XYZ NOT BETWEEN NULL AND NULL' not matching anything.
            return null;
          }

          if (lowIsNull)
          {
            // X not between null and 2013-01-01 --> X > 2013-01-01.
            return new SimpleFilter(owner, executionOptions, dc, CompareOperator.MoreThan, ce1.Value);
          }

          if (highIsNull)
          {
            // X not between 2013-01-01 and null --> X < 2013-01-01.
            return new SimpleFilter(owner, executionOptions, dc, CompareOperator.LessThan, ce.Value);
          }

          // X not between 0 and 1 --> X < 0 or X > 1.
          return new SimpleFilter(owner, executionOptions, dc, CompareOperator.NotBetween, ce.Value, ce1.Value);
        }
      }

      return null;
    }

    /// <summary>
    /// Collects the distinct constant values from a list of results into a set using
    /// `SqlUtility.ValueComparer`. Each result may hold an object array, a one-column `ResultSet`,
    /// a prebuilt hash set, or a single value. A null list gives null.
    /// </summary>
    [return: NotNullIfNotNull("efList")]
    private HashSet<object>? GetUniqueConstantValues(GlobalState      owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<ExpressionAndFilter>? efList,
                                                     Type?           targetType = null
                                                    )
    {
      if (efList == null)
      {
        return null;
      }

      Func<object?,object?> doBeforeComparison;

      // With a target type, each value is converted before it goes into the set, so comparisons
      // use the column's type rather than the literal's. Nulls and DBNull pass through unchanged.
      // A number the target type cannot hold becomes the `numberTheTypeCannotHold` marker instead
      // of being converted.
      if (targetType != null)
      {
        // DataType of filters compared to may differ from the column, such as Date: DateTime <= ? UTCDate
        // UTCDate is read from csv, and is in a quoted string. Compare fails, as it will compare based on string.
        // Therefore we convert it first.
        var typeConverter = TypeUtility.GetTypeConverter(owner, executionOptions, null, targetType, null, null,
                                                         null);

        doBeforeComparison = typeConverter == null
                               ? o=> o
                               : o => o == null || o is DBNull
                                        ? o
                                        : IsNumberTheTypeCannotHold(o, targetType)
                                          ? numberTheTypeCannotHold
                                          : typeConverter(o);
      }
      else
      {
        doBeforeComparison = o => o;
      }

      HashSet<object> resultHashset;
      // A single prebuilt set that already uses `ValueComparer` is returned as is, with no
      // conversion. A set with another comparer is copied with conversion, and marker values are
      // dropped.
      if (efList.Count == 1)
      {
        if (efList[0].Data is HashSet<object> hashSet)
        {
          if (ReferenceEquals(hashSet.Comparer, SqlUtility.ValueComparer))
          {
            return hashSet;
          }

          return new HashSet<object>(hashSet.Select(doBeforeComparison).Where( o=> !ReferenceEquals(o,numberTheTypeCannotHold)), SqlUtility.ValueComparer);
        }
      }

      resultHashset = new HashSet<object>(SqlUtility.ValueComparer);

      foreach (var datum in efList)
      {
        object[]? arr = datum.Data as object[];

        if (arr != null)
        {
          foreach (object datum1 in arr)
          {
            AddMemberTheTypeHolds(resultHashset, doBeforeComparison(datum1));
          }
        }
        else
        {
          ResultSet? rs = datum.Data as ResultSet;

          if(rs != null)
          {
            // A subquery feeding the value set must return exactly one column, because only column
            // 0 of each row is read. Any other field count raises a `ValidationException` that
            // reports that count.
            if (rs.Fields.Count != 1)
            {
              throw new ValidationException(owner, executionOptions, "itgenttn169",
                                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn169_user_message"),
                                            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn169_hint_par1"), rs.Fields.Count));
            }

            foreach (var sparseArray in rs.Data)
            {
              AddMemberTheTypeHolds(resultHashset, doBeforeComparison(sparseArray[0]));
            }
          }
          else
          {
            // Values that are neither an array nor a result set, such as a single literal, are
            // added as one member after conversion.
            AddMemberTheTypeHolds(resultHashset, doBeforeComparison(datum.Data));
          }
        }
      }

      return resultHashset;
    }
  }
}
