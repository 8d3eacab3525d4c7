/*
 * Translates the four ordering comparisons (>, >=, <, <=) of a parsed SQL condition into an
 * ExpressionAndFilter pair: a nullable-boolean expression tree for evaluating rows and, where the
 * operand shapes allow, a filter object. Each method takes the already visited left and right
 * operands and tries their shapes in a fixed order. Two constants are folded to a constant true,
 * false or null. A column against a constant becomes a SimpleFilter, with the operator mirrored
 * when the constant is on the left, and two columns become a column-to-column SimpleFilter; any
 * other shape gets no filter. Apart from the early returns, every path also builds a general
 * expression through AnyOperandNullCondition that compares the operands with
 * SqlUtility.ValueComparer, and the filter and expression are returned together.
 */
using System.Data.Common;
using System.Globalization;
using System.Linq.Expressions;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using System;
using Draritix.Data;

using Draritix.Basics;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Handles left &gt; right. It returns early for two constants and for a column compared with a
    /// null constant. Otherwise it picks filter from the operand shapes and then always builds the
    /// row expression at the end, so a case that gets a SimpleFilter still carries a full
    /// expression too.
    /// </summary>
    private ExpressionAndFilter VisitGreaterThan(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExpressionAndFilter left,
        ExpressionAndFilter right )
    {
        // Comparisons yield bool? so that a null operand can produce SQL's unknown (null) instead
        // of false.
        Type expressionResultType = typeof( bool? );
        // The same comparer folds constants here and is embedded as a constant in the generated
        // expression below, so a folded result and a row-time result order values the same way.
        var comparer = SqlUtility.ValueComparer;

        Expression expression;
        // Typed as object because it ends up holding a boxed bool? from folding, a SimpleFilter,
        // or null when no filter form exists.
        object? filter;

        // Both sides are known now, so the comparison is computed once here rather than for every
        // row.
        if( left.Expression is ConstantExpression csleft && right.Expression is ConstantExpression csright )
        {
            object? leftValueWhenNotNull = csleft.Value;
            object? rightValueWhenNotNull = csright.Value;

            // A null on either side gives null rather than false; otherwise the sign of Compare
            // decides. For example, Compare(7, 3) is positive, so 7 > 3 folds to true, while
            // Compare(3, 3) is 0, so 3 > 3 folds to false.
            bool? result = leftValueWhenNotNull == null || rightValueWhenNotNull == null
                ? null
                : comparer.Compare( leftValueWhenNotNull, rightValueWhenNotNull ) > 0;

            expression = Expression.Constant(
                result,
                expressionResultType );

            // The folded value doubles as the filter, so the caller receives a constant true,
            // false or null in place of a SimpleFilter.
            filter = result;

            // UsesField is still carried over from the operands even though the result is
            // constant, and both operands' field lists are merged into the result.
            return new ExpressionAndFilter(
                owner,
                executionOptions,
                expression,
                filter,
                left.UsesField || right.UsesField,
                simpleFiltersOnly: true, // As we test for constants.
                isFullyIndependentExpression: false,
                fieldsUsed: ConcatUsedFields(
                    owner,
                    executionOptions,
                    left.FieldsUsed, right.FieldsUsed ) );
        };

        // Column on the left and constant on the right: the operator maps directly, so `price >
        // 10` becomes a MoreThan filter on price with the value 10.
        if( left.Data is DatabaseColumn leftField && right.Expression is ConstantExpression crsright )
        {
            DatabaseColumn databaseColumn = leftField;
            object? value = crsright.Value;

            // Comparing a column with NULL is unknown whatever the row holds, so the whole
            // comparison collapses to a constant null with no filter and usesField false.
            if( value == null )
            {
                expression = Expression.Constant(
                    ( bool? )null,
                    expressionResultType );

                // The filter is a boxed null bool?, matching the constant expression above.
                filter = ( bool? )null;

                return new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    expression,
                    filter: filter,
                    usesField: false,
                    simpleFiltersOnly: true, // As we test for constants.
                    isFullyIndependentExpression: true );
            }

            // Only the filter is set here; execution falls through to the shared expression
            // building at the end of the method.
            filter = new SimpleFilter(
                owner,
                executionOptions,
                databaseColumn,
                compareOperator: CompareOperator.MoreThan,
                val: value );
        }
        else
        {
            // Constant on the left: the comparison is flipped so that the column becomes the
            // filter subject. `10 > price` means `price < 10`, hence LessThan.
            if( right.Data is DatabaseColumn rightField && left.Expression is ConstantExpression cslleft )
            {
                DatabaseColumn databaseColumn = rightField;
                object? value = cslleft.Value;

                if( value == null )
                {
                    expression = Expression.Constant(
                        ( bool? )null,
                        expressionResultType );

                    filter = ( bool? )null;

                    return new ExpressionAndFilter(
                        owner,
                        executionOptions,
                        expression,
                        filter: filter,
                        usesField: false,
                        simpleFiltersOnly: true, // As we test for constants.
                        isFullyIndependentExpression: true );
                }

                filter = new SimpleFilter(
                    owner,
                    executionOptions,
                    databaseColumn,
                    compareOperator: CompareOperator.LessThan,
                    val: value );
            }
            else
            {
                // Two columns: the right-hand DatabaseColumn itself is passed as val instead of a
                // literal value, keeping the MoreThan direction.
                if( left.Data is DatabaseColumn rightLeft && right.Data is DatabaseColumn rightRight )
                {
                    filter = new SimpleFilter(
                        owner,
                        executionOptions,
                        rightLeft,
                        compareOperator: CompareOperator.MoreThan,
                        val: rightRight );
                }
                else
                {
                    // Any other operand shape has no filter form, so only the expression built
                    // below describes the comparison.
                    filter = null;
                }
            }
        }

        // Builds the row expression for every case that did not return early. The lambda receives
        // the two operand expressions, converts each to object through Coerce.Convert so that the
        // comparer's object-typed Compare method can be called, and tests the returned int against
        // 0. UnknownCondition() and each side's ExpressionEvaluatesToNull flag are passed in
        // alongside the operands.
        expression = AnyOperandNullCondition(
            owner,
            executionOptions,
            sqlExecutionStep,
            left.Expression,
            right.Expression,
            UnknownCondition(),
            ( l, r ) =>
                Expression.GreaterThan(
                    Expression.Call(
                        Expression.Constant(
                            comparer ),
                        valueComparerCompareMethodInfo,
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof( object ) ),
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof( object ) ) ),
                    Expression.Constant(
                        0 ) ),
            left.ExpressionEvaluatesToNull,
            right.ExpressionEvaluatesToNull );

        // The result uses a field if either operand does, and counts as simple-filters-only only
        // when both operands do.
        return new ExpressionAndFilter(
            owner,
            executionOptions,
            expression,
            filter,
            left.UsesField ||
            right.UsesField,
            left.SimpleFiltersOnly &&
            right.SimpleFiltersOnly,
            fieldsUsed: ConcatUsedFields(
                owner,
                executionOptions,
                left.FieldsUsed, right.FieldsUsed ) );
    }

    /// <summary>
    /// Handles left &gt;= right with the same case order as VisitGreaterThan. Column-then-constant
    /// uses MoreThanOrEqual, and constant-then-column is mirrored to LessThanOrEqual.
    /// </summary>
    private ExpressionAndFilter VisitGreaterThanEquals(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExpressionAndFilter left,
        ExpressionAndFilter right )
    {
        Type expressionResultType = typeof( bool? );
        var comparer = SqlUtility.ValueComparer;

        Expression expression;
        object? filter;

        if( left.Expression is ConstantExpression csleft && right.Expression is ConstantExpression csright )
        {
            object? leftValueWhenNotNull = csleft.Value;
            object? rightValueWhenNotNull = csright.Value;

            bool? result;
            bool isFullyIndependentExpression;

            // In this fold, a null operand also marks the result as fully independent, while a
            // computed true or false does not.
            if( leftValueWhenNotNull == null || rightValueWhenNotNull == null )
            {
                result = null;
                isFullyIndependentExpression = true;
            }
            else
            {
                // Equal values pass: Compare(3, 3) is 0 and 0 >= 0, so 3 >= 3 folds to true.
                result = comparer.Compare( leftValueWhenNotNull, rightValueWhenNotNull ) >= 0;
                isFullyIndependentExpression = false;
            }

            expression = Expression.Constant(
                result,
                expressionResultType );

            // As in the other folds, the boxed bool? serves as the filter.
            filter = result;

            return new ExpressionAndFilter(
                owner,
                executionOptions,
                expression,
                filter,
                left.UsesField || right.UsesField,
                simpleFiltersOnly: true, // As we test for constants.
                isFullyIndependentExpression: isFullyIndependentExpression,
                fieldsUsed: ConcatUsedFields(
                    owner,
                    executionOptions,
                    left.FieldsUsed, right.FieldsUsed ) );
        };

        // `qty >= 5` maps straight to a MoreThanOrEqual filter on qty with the value 5.
        if( left.Data is DatabaseColumn leftField && right.Expression is ConstantExpression crsright )
        {
            DatabaseColumn databaseColumn = leftField;
            object? value = crsright.Value;

            // A NULL constant makes the comparison unknown, so the method returns a constant null
            // with no filter.
            if( value == null )
            {
                expression = Expression.Constant(
                    ( bool? )null,
                    expressionResultType );

                filter = ( bool? )null;

                return new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    expression,
                    filter: filter,
                    usesField: false,
                    simpleFiltersOnly: true, // As we test for constants.
                    isFullyIndependentExpression: true );
            }

            filter = new SimpleFilter(
                owner,
                executionOptions,
                databaseColumn,
                compareOperator: CompareOperator.MoreThanOrEqual,
                val: value );
        }
        else
        {
            // `5 >= qty` is the same as `qty <= 5`, so the operator becomes LessThanOrEqual with
            // the column as the subject.
            if( right.Data is DatabaseColumn rightField && left.Expression is ConstantExpression cslleft )
            {
                DatabaseColumn databaseColumn = rightField;
                object? value = cslleft.Value;

                if( value == null )
                {
                    expression = Expression.Constant(
                        ( bool? )null,
                        expressionResultType );

                    filter = ( bool? )null;

                    // This null case also merges both operands' field lists into the result.
                    return new ExpressionAndFilter(
                        owner,
                        executionOptions,
                        expression,
                        filter: filter,
                        usesField: false,
                        simpleFiltersOnly: true, // As we test for constants.
                        isFullyIndependentExpression: true,
                        fieldsUsed: ConcatUsedFields(
                            owner,
                            executionOptions,
                            left.FieldsUsed, right.FieldsUsed ) );
                }

                filter = new SimpleFilter(
                    owner,
                    executionOptions,
                    databaseColumn,
                    compareOperator: CompareOperator.LessThanOrEqual,
                    val: value );
            }
            else
            {
                // Two columns give a filter whose value is the right-hand column, using
                // MoreThanOrEqual.
                if( left.Data is DatabaseColumn rightLeft && right.Data is DatabaseColumn rightRight )
                {
                    filter = new SimpleFilter(
                        owner,
                        executionOptions,
                        rightLeft,
                        compareOperator: CompareOperator.MoreThanOrEqual,
                        val: rightRight );
                }
                else
                {
                    filter = null;
                }
            }
        }

        // Same row expression as in VisitGreaterThan, except that the Compare result is tested
        // with GreaterThanOrEqual against 0.
        expression = AnyOperandNullCondition(
            owner,
            executionOptions,
            sqlExecutionStep,
            left.Expression,
            right.Expression,
            UnknownCondition(),
            ( l, r ) =>
                Expression.GreaterThanOrEqual(
                    Expression.Call(
                        Expression.Constant(
                            comparer ),
                        valueComparerCompareMethodInfo,
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof( object ) ),
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof( object ) ) ),
                    Expression.Constant(
                        0 ) ),
            left.ExpressionEvaluatesToNull,
            right.ExpressionEvaluatesToNull );

        // The flags combine as for >: usesField if either side uses one, simpleFiltersOnly only if
        // both sides are simple.
        return new ExpressionAndFilter(
            owner,
            executionOptions,
            expression,
            filter,
            left.UsesField ||
            right.UsesField,
            left.SimpleFiltersOnly &&
            right.SimpleFiltersOnly,
            fieldsUsed: ConcatUsedFields(
                owner,
                executionOptions,
                left.FieldsUsed, right.FieldsUsed ) );
    }

    /// <summary>
    /// Handles left &lt; right. Its case chain uses else-if instead of nested blocks but tests the
    /// same shapes in the same order as the other methods.
    /// </summary>
    private ExpressionAndFilter VisitLessThan(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExpressionAndFilter left,
        ExpressionAndFilter right )
    {
        Type expressionResultType = typeof( bool? );
        var comparer = SqlUtility.ValueComparer;

        Expression expression;
        object? filter;

        if( left.Expression is ConstantExpression csleft && right.Expression is ConstantExpression csright )
        {
            object? leftValueWhenNotNull = csleft.Value;
            object? rightValueWhenNotNull = csright.Value;

            bool? result;
            bool isFullyIndependentExpression;

            if( leftValueWhenNotNull == null || rightValueWhenNotNull == null )
            {
                result = null;
                isFullyIndependentExpression = true;
            }
            else
            {
                // A negative Compare means the left value sorts first: Compare(2, 9) is negative,
                // so 2 < 9 folds to true.
                result = comparer.Compare( leftValueWhenNotNull, rightValueWhenNotNull ) < 0;
                isFullyIndependentExpression = false;
            }

            expression = Expression.Constant(
                result,
                expressionResultType );

            filter = result;

            return new ExpressionAndFilter(
                owner,
                executionOptions,
                expression,
                filter,
                left.UsesField || right.UsesField,
                simpleFiltersOnly: true, // As we test for constants.
                isFullyIndependentExpression: isFullyIndependentExpression,
                fieldsUsed: ConcatUsedFields(
                    owner,
                    executionOptions,
                    left.FieldsUsed, right.FieldsUsed ) );
        }

        // `age < 18` becomes a LessThan filter on age with the value 18.
        if( left.Data is DatabaseColumn leftField && right.Expression is ConstantExpression csrright )
        {
            DatabaseColumn databaseColumn = leftField;
            object? value = csrright.Value;

            // NULL on the right makes `col < NULL` unknown for every row, so the method returns a
            // constant null with no filter.
            if( value == null )
            {
                expression = Expression.Constant(
                    ( bool? )null,
                    expressionResultType );

                filter = ( bool? )null;

                return new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    expression,
                    filter: filter,
                    usesField: false,
                    simpleFiltersOnly: true, // As we test for constants.
                    isFullyIndependentExpression: true );
            }

            filter = new SimpleFilter(
                owner,
                executionOptions,
                databaseColumn,
                compareOperator: CompareOperator.LessThan,
                val: value );
        }
        else if( right.Data is DatabaseColumn rightField && left.Expression is ConstantExpression cslleft )
        {
            // `18 < age` means `age > 18`, so the mirrored operator is MoreThan.
            DatabaseColumn databaseColumn = rightField;
            object? value = cslleft.Value;

            if( value == null )
            {
                expression = Expression.Constant(
                    ( bool? )null,
                    expressionResultType );

                filter = ( bool? )null;

                return new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    expression,
                    filter: filter,
                    usesField: false,
                    simpleFiltersOnly: true, // As we test for constants.
                    isFullyIndependentExpression: true );
            }

            filter = new SimpleFilter(
                owner,
                executionOptions,
                databaseColumn,
                compareOperator: CompareOperator.MoreThan,
                val: value );
        }
        else if( left.Data is DatabaseColumn rightLeft && right.Data is DatabaseColumn rightRight )
        {
            // Column against column keeps LessThan and passes the right-hand column as the filter
            // value.
            filter = new SimpleFilter(
                owner,
                executionOptions,
                rightLeft,
                compareOperator: CompareOperator.LessThan,
                val: rightRight );
        }
        else
        {
            // No filter form exists for other shapes; the row expression alone covers them.
            filter = null;
        }

        // The row expression tests Compare < 0, so for two non-null values it yields true only
        // when Compare returns a negative number.
        expression = AnyOperandNullCondition(
            owner,
            executionOptions,
            sqlExecutionStep,
            left.Expression,
            right.Expression,
            UnknownCondition(),
            ( l, r ) =>
                Expression.LessThan(
                    Expression.Call(
                        Expression.Constant(
                            comparer ),
                        valueComparerCompareMethodInfo,
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof( object ) ),
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof( object ) ) ),
                    Expression.Constant(
                        0 ) ),
            left.ExpressionEvaluatesToNull,
            right.ExpressionEvaluatesToNull );

        // Here simpleFiltersOnly is true exactly when a SimpleFilter was built, rather than being
        // derived from the operands. Any shape that fell through to filter = null reports false.
        return new ExpressionAndFilter(
            owner,
            executionOptions,
            expression,
            filter,
            left.UsesField ||
            right.UsesField,
            filter is { },
            fieldsUsed: ConcatUsedFields(
                owner,
                executionOptions,
                left.FieldsUsed, right.FieldsUsed ) );
    }

    /// <summary>
    /// Handles left &lt;= right. Column-then-constant uses LessThanOrEqual, and
    /// constant-then-column is mirrored to MoreThanOrEqual.
    /// </summary>
    private ExpressionAndFilter VisitLessThanOrEquals(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExpressionAndFilter left,
        ExpressionAndFilter right )
    {
        Type expressionResultType = typeof( bool? );
        var comparer = SqlUtility.ValueComparer;

        Expression expression;
        object? filter;

        if( left.Expression is ConstantExpression csleft && right.Expression is ConstantExpression csright )
        {
            object? leftValueWhenNotNull = csleft.Value;
            object? rightValueWhenNotNull = csright.Value;

            bool? result;
            bool isFullyIndependentExpression;

            if( leftValueWhenNotNull == null || rightValueWhenNotNull == null )
            {
                result = null;
                isFullyIndependentExpression = true;
            }
            else
            {
                // Compare(4, 4) is 0, so 4 <= 4 folds to true; Compare(5, 4) is positive, so 5 <=
                // 4 folds to false.
                result = comparer.Compare( leftValueWhenNotNull, rightValueWhenNotNull ) <= 0;
                isFullyIndependentExpression = false;
            }

            expression = Expression.Constant(
                result,
                expressionResultType );

            filter = result;

            return new ExpressionAndFilter(
                owner,
                executionOptions,
                expression,
                filter,
                left.UsesField || right.UsesField,
                simpleFiltersOnly: true, // As we test for constants.
                isFullyIndependentExpression: isFullyIndependentExpression,
                fieldsUsed: ConcatUsedFields(
                    owner,
                    executionOptions,
                    left.FieldsUsed, right.FieldsUsed ) );
        }

        if( left.Data is DatabaseColumn leftField && right.Expression is ConstantExpression csrright )
        {
            DatabaseColumn databaseColumn = leftField;
            object? value = csrright.Value;

            // NULL on the right makes `col <= NULL` unknown for every row, so the method returns a
            // constant null without a filter.
            if( value == null )
            {
                expression = Expression.Constant(
                    ( bool? )null,
                    expressionResultType );

                filter = ( bool? )null;

                return new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    expression,
                    filter: filter,
                    usesField: false,
                    simpleFiltersOnly: true, // As we test for constants.
                    isFullyIndependentExpression: true );
            }

            filter = new SimpleFilter(
                owner,
                executionOptions,
                databaseColumn,
                compareOperator: CompareOperator.LessThanOrEqual,
                val: value );
        }
        else
        {
            // `100 <= score` means `score >= 100`, hence MoreThanOrEqual with score as the filter
            // subject.
            if( right.Data is DatabaseColumn rightField && left.Expression is ConstantExpression cslleft )
            {
                DatabaseColumn databaseColumn = rightField;
                object? value = cslleft.Value;

                if( value == null )
                {
                    expression = Expression.Constant(
                        ( bool? )null,
                        expressionResultType );

                    filter = ( bool? )null;

                    return new ExpressionAndFilter(
                        owner,
                        executionOptions,
                        expression,
                        filter: filter,
                        usesField: false,
                        simpleFiltersOnly: true, // As we test for constants.
                        isFullyIndependentExpression: true );
                }

                filter = new SimpleFilter(
                    owner,
                    executionOptions,
                    databaseColumn,
                    compareOperator: CompareOperator.MoreThanOrEqual,
                    val: value );
            }
            else
            {
                // Two columns give a LessThanOrEqual filter whose value is the right-hand column.
                if( left.Data is DatabaseColumn rightLeft && right.Data is DatabaseColumn rightRight )
                {
                    filter = new SimpleFilter(
                        owner,
                        executionOptions,
                        rightLeft,
                        compareOperator: CompareOperator.LessThanOrEqual,
                        val: rightRight );
                }
                else
                {
                    // Other shapes leave no filter, which also makes simpleFiltersOnly false in
                    // the final result.
                    filter = null;
                }
            }
        }

        // The row expression tests Compare <= 0 on the coerced operands, with the same null
        // handling inputs as the other comparisons.
        expression = AnyOperandNullCondition(
            owner,
            executionOptions,
            sqlExecutionStep,
            left.Expression,
            right.Expression,
            UnknownCondition(),
            ( l, r ) =>
                Expression.LessThanOrEqual(
                    Expression.Call(
                        Expression.Constant(
                            comparer ),
                        valueComparerCompareMethodInfo,
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof( object ) ),
                        Coerce.Convert( owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof( object ) ) ),
                    Expression.Constant(
                        0 ) ),
            left.ExpressionEvaluatesToNull,
            right.ExpressionEvaluatesToNull );

        // As in VisitLessThan, simpleFiltersOnly follows whether a SimpleFilter was built, and
        // both operands' field lists are merged.
        return new ExpressionAndFilter(
            owner,
            executionOptions,
            expression,
            filter,
            left.UsesField ||
            right.UsesField,
            filter is { },
            fieldsUsed: ConcatUsedFields(
                owner,
                executionOptions,
                left.FieldsUsed, right.FieldsUsed ) );
    }
}
