/*
 * Turns the SQL comparisons =, <> (or !=), IS and IS NULL into ExpressionAndFilter results, each
 * pairing a LINQ expression tree that is evaluated per row with, where the operand shapes allow, a
 * SimpleFilter or FilterGroup describing the same test on a column. VisitEquals, VisitNotEqual and
 * VisitIs take the two operands, which have already been visited, and first fold the case where
 * both are literals into a fixed boolean. That boolean is null when SQL's three-valued logic makes
 * the answer unknown. Otherwise they choose a filter from the operand shapes (column against
 * literal, column against column, column against projection) and then build the row expression
 * through AnyOperandNullCondition. That expression uses the shared SqlUtility.ValueComparer on
 * operands converted to object. HandleIsNull follows the same pattern for one operand. Most
 * results merge the operands' used-field lists with ConcatUsedFields, so enclosing nodes can see
 * which fields a predicate reads.
 */
using System.CodeDom;
using System.Linq.Expressions;

using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Evaluates the visited tree and transform into an expression.
/// </summary>
/// <remarks>
/// https://github.com/antlr/antlr4/blob/master/doc/parser-rules.md
/// https://github.com/antlr/antlr4/blob/master/doc/listeners.md
/// </remarks>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  /// <summary>
  /// Equals =.
  /// </summary>
  private ExpressionAndFilter VisitEquals(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter left,
    ExpressionAndFilter right)
  {
    // Folded results are typed bool? so that an unknown comparison can be carried as null rather
    // than forced to false.
    var booleanNullable = typeof(bool?);
    var valueComparer   = SqlUtility.ValueComparer;

    // Each branch below assigns these three values. Every branch either returns early or falls
    // through to the shared expression-building step at the end.
    Expression leftExpressionToUse;
    object?   leftDataToUse;
    FieldEqualityComparisons? exactEqualsToUse;

    // Both sides are literals, so the comparison is decided now instead of once per row. Example:
    // `2 = 2` gives Compare(2, 2) == 0, which is true. `NULL = 2` sets isUnknownResult and leaves
    // evaluated null.
    if (left.Expression is ConstantExpression leftConstantExpression
        && right.Expression is ConstantExpression rightConstantExpression)
    {
      var leftValue  = leftConstantExpression.Value;
      var rightValue = rightConstantExpression.Value;

      var isUnknownResult = leftValue  == null
                          || rightValue == null;

      bool? evaluated = isUnknownResult
          ? null
          : valueComparer.Compare(leftValue, rightValue) == 0;

      leftExpressionToUse = Expression.Constant(evaluated, booleanNullable);
      leftDataToUse       = evaluated;
      exactEqualsToUse    = null;

      // The data slot carries the folded value itself instead of a filter. The last positional
      // flag reports whether the result is unknown.
      return new ExpressionAndFilter(owner,
                                     executionOptions,
                                     leftExpressionToUse,
                                     leftDataToUse,
                                     false,
                                     true,
                                     isUnknownResult,
                                     fieldEqualityComparisons: exactEqualsToUse);
    }
    else if (left.Data is DatabaseColumn leftDatabaseColumn
             && right.Expression is ConstantExpression constRight)
    {
      // A column compared with a literal is the shape that can become a single-column
      // SimpleFilter.
      var rightValue = constRight.Value;

      // `col = NULL` is unknown for every row, so the predicate folds to a null bool? with the
      // unknown flag set, and no filter or row expression is built.
      if (rightValue == null)
      {
        leftExpressionToUse = Expression.Constant(null, booleanNullable);
        leftDataToUse       = null;
        exactEqualsToUse    = null;

        return new ExpressionAndFilter(owner,
                                       executionOptions,
                                       leftExpressionToUse,
                                       leftDataToUse,
                                       false,
                                       true,
                                       true,
                                       fieldEqualityComparisons: exactEqualsToUse);
      }

      // For example, `age = 30` becomes a filter on the age column with CompareOperator.Equals and
      // value 30. The row expression is still built below, so both forms describe the test.
      leftDataToUse = new SimpleFilter(owner,
                                       executionOptions,
                                       leftDatabaseColumn,
                                       CompareOperator.Equals,
                                       rightValue);

      exactEqualsToUse = null;
    }
    else if (right.Data is DatabaseColumn rightDatabaseColumn
             && left.Expression is ConstantExpression constLeft)
    {
      // Mirror of the previous branch for `30 = age`. The column is still passed first, so the
      // filter always reads column, operator, value whatever the source order.
      var leftValue  = constLeft.Value;

      if (leftValue == null)
      {
        leftExpressionToUse = Expression.Constant(null, booleanNullable);
        leftDataToUse       = null;
        exactEqualsToUse    = null;

        return new ExpressionAndFilter(owner,
                                       executionOptions,
                                       leftExpressionToUse,
                                       leftDataToUse,
                                       false,
                                       true,
                                       true,
                                       fieldEqualityComparisons: exactEqualsToUse);
      }

      leftDataToUse = new SimpleFilter(owner,
                                       executionOptions,
                                       rightDatabaseColumn,
                                       CompareOperator.Equals,
                                       leftValue);

      exactEqualsToUse = null;
    }
    else if (left.Data is DatabaseColumn leftDatabaseColumnMeta && right.Data is DatabaseColumn rightDatabaseColumnMeta)
    {
      // A column compared with itself is always equal unless it can hold NULL.
      // Nullable.GetValueOrDefault(true) counts unset nullability as nullable, so this shortcut
      // applies only when the column is explicitly marked not nullable. The result is a plain bool
      // true that still reports the used fields.
      if (leftDatabaseColumnMeta == rightDatabaseColumnMeta && !leftDatabaseColumnMeta.Nullable.GetValueOrDefault(true) && !(rightDatabaseColumnMeta.Nullable.GetValueOrDefault(true)))
      {
        object trueExpr              = true;
        leftExpressionToUse = Expression.Constant(trueExpr, typeof(bool));
        leftDataToUse       = trueExpr;
        exactEqualsToUse    = null;
        
        return new ExpressionAndFilter(owner,
                                       executionOptions,
                                       leftExpressionToUse,
                                       leftDataToUse,
                                       false,
                                       false,
                                       false,
                                       fieldEqualityComparisons: exactEqualsToUse,
                                       fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, right.FieldsUsed));
      }

      // Same qualified name on both sides, but the shortcut above was not taken, for example a
      // nullable `t.a = t.a`. No filter is produced, and the row expression built below decides.
      if (string.Equals(leftDatabaseColumnMeta.NameWithSourceAlias, rightDatabaseColumnMeta.NameWithSourceAlias))
      {
        leftDataToUse       = null;
        exactEqualsToUse    = null;
      }
      else
      {
        // Two different columns, such as `a.id = b.a_id`, get a column-to-column filter and a
        // FieldEqualityComparisons entry recording the pair. This is the only branch in the method
        // that leaves exactEqualsToUse non-null.
        leftDataToUse = new SimpleFilter(owner, 
                                         executionOptions,
                                         leftDatabaseColumnMeta,
                                         CompareOperator.Equals, 
                                         rightDatabaseColumnMeta);

        exactEqualsToUse = new FieldEqualityComparisons([new FieldEqualityComparison(leftDatabaseColumnMeta, rightDatabaseColumnMeta)], true);
      }
    }
    else if (left.Data is DatabaseColumn leftDatabaseColumnMetaProjection && right.Data is ProjectionMeta rightProjectionMeta)
    {
      // For a column against a projection, the filter's comparison value is the projection's Data
      // rather than the ProjectionMeta object.
      leftDataToUse    = new SimpleFilter(owner, executionOptions,
                                          leftDatabaseColumnMetaProjection,
                                          CompareOperator.Equals, 
                                          rightProjectionMeta.Data);
      
      exactEqualsToUse = null;
    }
    else if (right.Data is DatabaseColumn rightDatabaseColumnMetaProjection && left.Data is ProjectionMeta leftProjectionMeta)
    {
      // Mirror for a projection on the left. The column again goes first in the filter.
      leftDataToUse          = new SimpleFilter(owner, executionOptions,
                                                rightDatabaseColumnMetaProjection,
                                                CompareOperator.Equals, 
                                                leftProjectionMeta.Data);
      
      exactEqualsToUse = null;
    }
    else
    {
      // Any other operand shape gets no filter, and only the row expression below applies.
      leftDataToUse    = null;
      exactEqualsToUse = null;
    }

    // This builds the row expression for every case not returned above. The builder converts each
    // operand to object with Coerce.Convert, calls the comparer's Compare through
    // valueComparerCompareMethodInfo, and tests the result for 0. UnknownCondition() and each
    // operand's ExpressionEvaluatesToNull flag are passed alongside it.
    leftExpressionToUse = AnyOperandNullCondition(owner,
                                                  executionOptions,
                                                  sqlExecutionStep,
                                                  left.Expression,
                                                  right.Expression,
                                                  UnknownCondition(),
                                                  (l, r) => Expression.Equal(
                                                          Expression.Call(
                                                              Expression.Constant(valueComparer),
                                                              valueComparerCompareMethodInfo,
                                                              Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof(object)),
                                                              Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof(object))
                                                          ),
                                                          Expression.Constant(0)  // compare == 0
                                                      ),
                                                  left.ExpressionEvaluatesToNull,
                                                  right.ExpressionEvaluatesToNull);
    
    // The flag after UsesField is true exactly when a filter was built in one of the branches
    // above.
    return new ExpressionAndFilter(owner,
                                   executionOptions,
                                   leftExpressionToUse,
                                   leftDataToUse,
                                   left.UsesField || right.UsesField,
                                   leftDataToUse != null,
                                   fieldEqualityComparisons: exactEqualsToUse,
                                   fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, right.FieldsUsed));
  }

  /// <summary>
  /// Not equal !=, &lt;&gt;.
  /// </summary>
  private ExpressionAndFilter VisitNotEqual(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter left,
    ExpressionAndFilter right)
  {
    var booleanNullable = typeof(bool?);

    var valueComparer   = SqlUtility.ValueComparer;

    Expression leftExpressionToUse;
    object?   leftDataToUse;

    // Literal folding as in VisitEquals, but testing Compare != 0. `1 <> 2` gives true, and `NULL
    // <> 2` gives null. Unlike the equality fold, this return passes the operands' UsesField and
    // their merged used fields.
    if (left.Expression is ConstantExpression leftConstantExpression
        && right.Expression is ConstantExpression rightConstantExpression)
    {
      var leftValue  = leftConstantExpression.Value;
      var rightValue = rightConstantExpression.Value;

      var isUnknownResult = leftValue  == null
                          || rightValue == null;

      bool? evaluated = isUnknownResult
          ? null
          : valueComparer.Compare(leftValue, rightValue) != 0;

      leftExpressionToUse = Expression.Constant(evaluated, booleanNullable);
      leftDataToUse       = evaluated;

      return new ExpressionAndFilter(owner,
                                     executionOptions,
                                     leftExpressionToUse,
                                     leftDataToUse,
                                     left.UsesField || right.UsesField,
                                     true,
                                     isUnknownResult,
                                     fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, right.FieldsUsed));
    }
    else if (left.Data is DatabaseColumn
             && right.Expression is ConstantExpression)
    {
      var leftDatabaseColumn= (DatabaseColumn)left.Data;
      var rightValue        = ((ConstantExpression)right.Expression).Value;
      
      // `col <> NULL` is unknown for every row, so it folds to a null bool? with the unknown flag
      // set. No filter and no used-field list are passed.
      if (rightValue == null)
      {
        leftExpressionToUse = Expression.Constant(null, booleanNullable);
        leftDataToUse       = null;

        return new ExpressionAndFilter(owner,
                                       executionOptions,
                                       leftExpressionToUse,
                                       leftDataToUse,
                                       false,
                                       true,
                                       true);

      }

      // For example, `status <> 'x'` becomes a NotEqual filter on the status column.
      leftDataToUse = new SimpleFilter(owner,
                                       executionOptions,
                                       leftDatabaseColumn, CompareOperator.NotEqual, rightValue);
    }
    else if (right.Data is DatabaseColumn && left.Expression is ConstantExpression)
    {
      // Mirror for `'x' <> status`, again with the column first in the filter.
      var rightDatabaseColumn= (DatabaseColumn)right.Data;
      var leftValue         = ((ConstantExpression)left.Expression).Value;
      
      if (leftValue == null)
      {
        leftExpressionToUse = Expression.Constant(null, booleanNullable);
        leftDataToUse       = null;

        return new ExpressionAndFilter(owner,
                                       executionOptions,
                                       leftExpressionToUse,
                                       leftDataToUse,
                                       false,
                                       true,
                                       true);
      }

      leftDataToUse= new SimpleFilter(owner,
                                      executionOptions,
                                      rightDatabaseColumn,
                                      CompareOperator.NotEqual,
                                      leftValue);
    }
    else if (left.Data is DatabaseColumn && right.Data is DatabaseColumn)
    {
      var leftDatabaseColumn  = (DatabaseColumn)left.Data;
      var rightDatabaseColumn = (DatabaseColumn)right.Data;
    
      // The column-to-column filter is built before the checks below, which may replace it with
      // false or drop it.
      leftDataToUse = new 
        SimpleFilter(
              owner,
              executionOptions,
              leftDatabaseColumn,
              CompareOperator.NotEqual,
              rightDatabaseColumn);
      
      // `t.a <> t.a` on a column explicitly marked not nullable can never be true, so the
      // predicate folds to false. Because the boxed false is non-null, the filter flag passed here
      // is true even though the data is a bool, not a filter.
      if (string.Equals(leftDatabaseColumn.NameWithSourceAlias, rightDatabaseColumn.NameWithSourceAlias)
          && !leftDatabaseColumn.Nullable.GetValueOrDefault(true)
         )
      {
        var no = false;

        leftExpressionToUse = Expression.Constant(no, booleanNullable); // a <> a -> false
        leftDataToUse       = no;
        
        return new ExpressionAndFilter(owner,
                                       executionOptions,
                                       leftExpressionToUse,
                                       leftDataToUse,
                                       left.UsesField || right.UsesField,
                                       leftDataToUse != null,
                                       false,
                                       fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, right.FieldsUsed));
      }
      
      // Only a same-name column whose nullability is unset or true reaches this check.
      if (string.Equals(leftDatabaseColumn.NameWithSourceAlias, rightDatabaseColumn.NameWithSourceAlias))
      {
        // Because it will result in the expression leftExpression == rightExpression.
        // This is incorrect.
        
        leftDataToUse = null;
      }
    }
    else
    {
      // Other shapes get no filter.
      leftDataToUse = null;
    }

    // The same comparer-based builder as equality, wrapped in Expression.NotEqual, so a row passes
    // when Compare returns anything other than 0.
    leftExpressionToUse = AnyOperandNullCondition(owner,
                                                  executionOptions,
                                                  sqlExecutionStep,
                                                  left.Expression,
                                                  right.Expression,
                                                  UnknownCondition(),
                                                  (l, r) => Expression.NotEqual(
                                                          Expression.Call(
                                                              Expression.Constant(valueComparer),
                                                              valueComparerCompareMethodInfo,
                                                              Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof(object)),
                                                              Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof(object))
                                                          ),
                                                          Expression.Constant(0)  // compare != 0
                                                      ),
                                                  left.ExpressionEvaluatesToNull, 
                                                  right.ExpressionEvaluatesToNull);

    // No fieldEqualityComparisons are passed, so inequality never records column pairs.
    return new ExpressionAndFilter(owner,
                                   executionOptions,
                                   leftExpressionToUse,
                                   leftDataToUse,
                                   left.UsesField || right.UsesField,
                                   leftDataToUse != null,
                                   fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, right.FieldsUsed));
  }

  /// <summary>
  /// Is.
  /// </summary>
  private ExpressionAndFilter VisitIs(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter left,
    ExpressionAndFilter right)
  {

    var booleanNullable = typeof(bool?);
    var valueComparer   = SqlUtility.ValueComparer;

    Expression leftExpressionToUse;
    object?   leftDataToUse;
    FieldEqualityComparisons? exactEqualsToUse;

    if (left.Expression is ConstantExpression leftConstantExpression
        && right.Expression is ConstantExpression rightConstantExpression)
    {
      var leftValue  = leftConstantExpression.Value;
      var rightValue = rightConstantExpression.Value;

      var isUnknownResult = false;
      bool? evaluated;
      
      // Unlike equals, IS with a null literal is not unknown; the folded value is true only when
      // both are null, and the unknown flag is still raised for the caller.
      if (leftValue  == null
          || rightValue == null)
      {
        // Example: `NULL IS NULL` gives true and `NULL IS 5` gives false, and both set
        // isUnknownResult.
        evaluated       = leftValue == null && rightValue == null;
        isUnknownResult = true;
      }
      else
      {
        // `5 IS 5` compares like equality. Compare returns 0, so the result is true with the
        // unknown flag left false.
        evaluated = valueComparer.Compare(leftValue, rightValue) == 0;
      }

      leftExpressionToUse = Expression.Constant(evaluated, booleanNullable);
      leftDataToUse       = evaluated;

      return new ExpressionAndFilter(owner,
                                     executionOptions,
                                     leftExpressionToUse,
                                     leftDataToUse,
                                     false,
                                     true,
                                     isUnknownResult);
    }
    // A plain if is enough because the literal branch above always returns. Unlike equality, a
    // NULL literal here does not return early: it builds an IsNull filter, and the row expression
    // is still built below.
    if (left.Data is DatabaseColumn && right.Expression is ConstantExpression)
    {
      var leftDatabaseColumn= (DatabaseColumn)left.Data;
      var rightValue        = ((ConstantExpression)right.Expression).Value;

      if (rightValue == null)
      {
        // `col IS NULL` written with binary IS becomes an IsNull filter whose value is true.
        leftDataToUse    = new SimpleFilter(owner,
                                            executionOptions,
                                            leftDatabaseColumn,
                                            CompareOperator.IsNull,
                                            true);
        exactEqualsToUse = null;
      }
      else
      {
        // A non-null literal makes IS behave like =, so `col IS 5` becomes an Equals filter with
        // value 5.
        leftDataToUse    = new SimpleFilter(owner,
                                            executionOptions,
                                            leftDatabaseColumn,
                                            CompareOperator.Equals,
                                            rightValue);
        exactEqualsToUse = null;
      }
    }
    else if (right.Data is DatabaseColumn && left.Expression is ConstantExpression)
    {
      // Mirror for a literal on the left, such as `NULL IS col`. The column is placed first in the
      // filter.
      var rightDatabaseColumn= (DatabaseColumn)right.Data;
      var leftValue         = ((ConstantExpression)left.Expression).Value;

      if (leftValue == null)
      {
        leftDataToUse    = new SimpleFilter(owner,
                                            executionOptions,
                                            rightDatabaseColumn,
                                            CompareOperator.IsNull,
                                            true);
        exactEqualsToUse = null;
      }
      else
      {
        leftDataToUse = new SimpleFilter(owner, executionOptions,
                                         rightDatabaseColumn,
                                         CompareOperator.Equals,
                                         leftValue);
        exactEqualsToUse = null;
      }
    }
    else if (left.Data is DatabaseColumn && right.Data is DatabaseColumn)
    {
      var leftDatabaseColumn  = (DatabaseColumn)left.Data;
      var rightDatabaseColumn = (DatabaseColumn)right.Data;

      // For `a IS b` on two columns, filter1 holds a nested group filter2 with an IsNull test on
      // each column. Beside that group sits an Equals filter between the columns that carries
      // LogicalOperator.Or, joining equality to the null checks.
      var filter1 = new FilterGroup(owner, executionOptions);
      var filter2 = new FilterGroup(owner, executionOptions);
      filter2.Add(owner, executionOptions, leftDatabaseColumn,  CompareOperator.IsNull, true);
      filter2.Add(owner, executionOptions, rightDatabaseColumn, CompareOperator.IsNull, true);

      filter1.AddFilterGroup(filter2);

      var filter3 = new SimpleFilter(owner, executionOptions, leftDatabaseColumn,  CompareOperator.Equals, rightDatabaseColumn, null, Draritix.Data.LogicalOperator.Or);
      filter1.SimpleFilters.Add(filter3);

      leftDataToUse    = filter1;
      exactEqualsToUse = null;
    }
    else if (left.Data is DatabaseColumn && right.Data is ProjectionMeta)
    {
      // Column against projection. Here the filter value is right.Data itself, the ProjectionMeta
      // object.
      leftDataToUse    = new SimpleFilter(owner,
                                          executionOptions,
                                          (DatabaseColumn)left.Data,
                                          CompareOperator.Equals, 
                                          right.Data);
      exactEqualsToUse = null;
    }
    else if (right.Data is DatabaseColumn && left.Data is ProjectionMeta)
    {
      // Mirror with the projection on the left, passing left.Data as the value.
      leftDataToUse    = new SimpleFilter(owner,
                                          executionOptions,
                                          (DatabaseColumn)right.Data,
                                          CompareOperator.Equals, 
                                          left.Data);
      exactEqualsToUse = null;
    }
    else
    {
      // Other shapes get no filter.
      leftDataToUse    = null;
      exactEqualsToUse = null;
    }

    // The same comparer builder as equality, except that the value supplied for the null case is a
    // constant false instead of UnknownCondition().
    leftExpressionToUse = AnyOperandNullCondition(owner,
                                                  executionOptions,
                                                  sqlExecutionStep,
                                                  left.Expression,
                                                  right.Expression,
                                                  Expression.Constant(false, typeof(bool)),
                                                  (l, r) => Expression.Equal(
                                                          Expression.Call(
                                                              Expression.Constant(valueComparer),
                                                              valueComparerCompareMethodInfo,
                                                              Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof(object)),
                                                              Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof(object))
                                                          ),
                                                          Expression.Constant(0) // compare == 0
                                                      ),
                                                  left.ExpressionEvaluatesToNull,
                                                  right.ExpressionEvaluatesToNull);

    // As in VisitEquals, the filter flag is true only when a branch built a filter, and
    // exactEqualsToUse is always null in this method.
    return new ExpressionAndFilter(owner,
                                   executionOptions,
                                   leftExpressionToUse,
                                   leftDataToUse,
                                   left.UsesField || right.UsesField,
                                   leftDataToUse != null,
                                   fieldEqualityComparisons: exactEqualsToUse,
                                   fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, right.FieldsUsed));
  }

  /// <summary>
  /// Is null.
  /// </summary>
  private ExpressionAndFilter HandleIsNull(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ExpressionAndFilter inputExpression)
  {
    // A literal operand is folded to a plain bool, not a bool?, because IS NULL is never unknown.
    if(inputExpression.Expression is ConstantExpression constantExpression)
    {
      var value = constantExpression.Value;

      // SQLite satisfied with empty string.

      if (value is string stringValue
          && string.IsNullOrEmpty(stringValue)
         )
        value = null;

      // Example: `'' IS NULL` and `NULL IS NULL` both give true with the last flag set, while `'x'
      // IS NULL` gives false. The data slot is null, so no filter is produced.
      return new ExpressionAndFilter(owner,
                                     executionOptions,
                                     Expression.Constant(value == null, typeof(bool)),
                                     null,
                                     inputExpression.UsesField,
                                     true,
                                     value == null);
    }
    
    // E.g. (unknown value IS NULL). Then we have
    // a datacolumn representing a value.

    SimpleFilter? simpleFilterToOptimizeWith;
    
    if (inputExpression.Data is DatabaseColumn databaseColumn)
    {
      // Unset nullability counts as nullable, so only a column explicitly marked not nullable is
      // folded.
      var columnIsNullable = databaseColumn.Nullable.GetValueOrDefault(true);
    
      if (!columnIsNullable)
      {
        // Not nullable.
        
        var no = false;

        // `col IS NULL` on a column marked not nullable is false for every row, so false is
        // returned both as the expression and as the data.
        return new ExpressionAndFilter(owner,
                                       executionOptions,
                                       Expression.Constant(no, typeof(bool)),
                                       no,
                                       inputExpression.UsesField,
                                       true,
                                       false);

      }
      
      // An IsNull filter with value true, the same form VisitIs builds for `col IS NULL`.
      simpleFilterToOptimizeWith = new SimpleFilter(
                                             owner,
                                             executionOptions,
                                             databaseColumn,  
                                             CompareOperator.IsNull, 
                                             true);
    }
    else
    {
      // Non-column operands, such as function results, have no filter form and rely only on the
      // row expression.
      simpleFilterToOptimizeWith = null;
    }

    // The row expression compares the operand with a null constant of the operand's own type.
    // Expression.Constant(null, T) throws for a non-nullable value type, so the operand's type
    // must be a reference type or Nullable<T>.
    var expression = Expression.Equal(
                                    inputExpression.Expression,
                                    Expression.Constant(null, inputExpression.Expression.Type)
                                );

    // The filter flag is true only in the column case. Used fields come from the single operand.
    return 
        new ExpressionAndFilter(
              owner,
              executionOptions,
              expression,
              simpleFilterToOptimizeWith,
              inputExpression.UsesField,
              simpleFilterToOptimizeWith != null,
              fieldsUsed: inputExpression.FieldsUsed);
  }
}
