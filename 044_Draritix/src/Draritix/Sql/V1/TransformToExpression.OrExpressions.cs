/*
 * Part of a class that turns parsed SQL conditions into LINQ expression trees, each paired with
 * filter data as an ExpressionAndFilter. TryOptimizeAndExpressionPairs handles two SimpleFilters
 * on the same Field object that must both hold. It spots pairs that can never both be true and
 * replaces them with a constant false, or narrows them to a single equality or IN condition.
 * ParseOr combines the two operands of an OR in a fixed order of attempts: constant folding with
 * three-valued logic, the shared simplification helpers, TryOptimizeOrExpression, and finally a
 * Kleene OR expression whose SimpleFilters are merged into a FilterGroup. That merge changes the
 * LogicalOperator of the incoming SimpleFilters and can append to an existing group's list, so
 * operand filter objects are modified in place; IsExactFilter decides whether the merged filter
 * stands for the whole condition.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Data.ExtensionMethods;
using ITranslator = Draritix.Basics.ITranslator;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Tries to optimize the and expression pairs. Not all pairs are handled.
    /// </summary>
    private bool TryOptimizeAndExpressionPairs(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExpressionAndFilter left, SimpleFilter leftFilter, ExpressionAndFilter right, SimpleFilter rightFilter,
        [NotNullWhen(true)] out ExpressionAndFilter? optimizedExpressionAndFilter
    )
    {
        // If ComparesTwoColumns reports true for either filter, the pair is only worked on further
        // when both Values are the very same DatabaseColumn instance (reference equality) and
        // neither filter has a Value2. Any other mix returns false with a null result.
        if (ComparesTwoColumns(leftFilter) || ComparesTwoColumns(rightFilter))
        {
            // This branch is intentionally empty, so the same-column case falls through to the
            // same-field checks below.
            if (leftFilter.Value is DatabaseColumn leftColumn &&
                rightFilter.Value is DatabaseColumn rightColumn &&
                ReferenceEquals(leftColumn, rightColumn) &&
                leftFilter.Value2 is null &&
                rightFilter.Value2 is null)
            {
                // Same column
            }
            else
            {
                // The out value must be set on every false return; NotNullWhen(true) only promises
                // a non-null result when true is returned.
                optimizedExpressionAndFilter = null;

                return false;
            }
        }

        // Fields are matched by reference, so two separate field objects naming the same column
        // are not treated as the same field. Two null Fields also pass this test, which is why the
        // branches below throw when Field is null.
        if (ReferenceEquals(leftFilter.Field, rightFilter.Field))
        {
            // Simplifications for when comparing the same column in the AND for known constants of the comparison operators.
            var valueComparer = SqlUtility.ValueComparer;

            // Each operator is turned into its enum name and the two are joined with "|", so the
            // pair order matters. "GreaterThan|LessThan" is handled, but "LessThan|GreaterThan"
            // matches no case and ends in the final false return.
            var leftOperator = Enum.GetName(typeof(CompareOperator), leftFilter.CompareOperator);
            var rightOperator = Enum.GetName(typeof(CompareOperator), rightFilter.CompareOperator);

            var combinedOperator = $"{leftOperator}|{rightOperator}";

            switch (combinedOperator)
            {
                // For X = 5 AND X = 5 the left side alone is enough. For X = 5 AND X = 6 no row
                // can match. When either value is a column, nothing is decided and the code breaks
                // out.
                case "Equals|Equals":
                    {
                        if (valueComparer.Equals(leftFilter.Value, rightFilter.Value))
                        {
                            // The right operand is dropped and the left ExpressionAndFilter is
                            // returned unchanged.
                            optimizedExpressionAndFilter = left;
                            return true;
                        }
                        else if (leftFilter.Value is DatabaseColumn ||
                                 rightFilter.Value is DatabaseColumn)
                        {
                            // I presume it's not possible ... yield.
                        }
                        else
                        {
                            // Builds a constant false expression that carries false as its data,
                            // for example for X = 5 AND X = 6, so the condition can be folded away
                            // later.
                            var recordCanBeInOutput = false;

                            optimizedExpressionAndFilter = new(
                                owner, executionOptions,
                                Expression.Constant(recordCanBeInOutput, typeof(bool)),
                                recordCanBeInOutput, false, true, // SimpleFiltersOnly: optimiziation for constants known in optimization, correct SQL expression too.
                                false, false);
                            return true;
                        }

                        break;
                    }

                // Only applies when both values are HashSet<object>. For example X IN (1,2,3) AND
                // X IN (2,3,4) narrows to IN (2,3), {1,2} with {3} gives false, and {1,2} with
                // {2,5} gives X = 2.
                case "In|In":
                    {
                        if (leftFilter.Value is HashSet<object> leftHashSet &&
                            rightFilter.Value is HashSet<object> rightHashSet)
                        {
                            // Field is dereferenced below to resolve the column, so a null Field
                            // raises the translated itgensql763 error instead of a
                            // NullReferenceException.
                            if (leftFilter.Field is null)
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgensql763",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql763_msg"));
                            }

                            // Resolves the field's alias and name into an expression that reads
                            // the column. It also returns whether the type is mandatory and the
                            // used field, which feed the new left operand.
                            var leftFieldExpression = GetExpressionForField(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                null,
                                leftFilter.Field.SourceAlias,
                                leftFilter.Field.Name,
                                out var type,
                                out var typeIsMandatory,
                                out _,
                                out var usedField);

                            // A field that cannot be resolved is an error here rather than a
                            // reason to skip the optimization.
                            if (leftFieldExpression is null)
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgensql764",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql764_msg"));
                            }

                            // The intersection matches values with SqlUtility.ValueComparer, and
                            // its result is copied into a fresh HashSet<object>.
                            var intersect =
                                new HashSet<object>(leftHashSet.Intersect(rightHashSet, valueComparer));

                            // Empty intersection, e.g. X IN (1,2) AND X IN (3): the result is the
                            // same constant false shape used for the other impossible pairs.
                            if (intersect.Count == 0)
                            {
                                var recordCanBeInOutput = false;

                                // No intersection, no records.
                                optimizedExpressionAndFilter = new(
                                    owner, executionOptions,
                                    Expression.Constant(recordCanBeInOutput, typeof(bool)),
                                    recordCanBeInOutput, false, true, // SimpleFiltersOnly: optimiziation for constants known in optimization, correct SQL expression too.
                                    false, false);
                                return true;
                            }

                            // With exactly one shared value the IN pair becomes a plain equality
                            // on that value.
                            if (intersect.Count == 1)
                            {
                                // The runtime comparison uses the case-sensitive comparer, while
                                // the intersection above was computed with
                                // SqlUtility.ValueComparer.
                                var valueComparerCaseSensitive = GenericDataComparer.CaseSensitiveVariant;
                                // With Count of 1, FirstOrDefault returns that single shared
                                // value.
                                var intersectNewFilterValue = intersect.FirstOrDefault();

                                // This Equals filter becomes the data of the result, so filter
                                // consumers see X = value instead of the two IN lists.
                                var newLeftSimpleFilter = new SimpleFilter(
                                    owner,
                                    executionOptions,
                                    leftFilter.Field,
                                    CompareOperator.Equals,
                                    intersectNewFilterValue);

                                // The operand for the column side is built from the resolved field
                                // expression, with usedField recorded only when it is non-null.
                                var leftNewExpressionAndFilter = new ExpressionAndFilter(owner, executionOptions,
                                    leftFieldExpression, leftFilter.Field, true, true,
                                    typeIsMandatory, null, null,
                                    usedField.Yield().WhereNotNull());

                                // The operand for the value side is a constant of the shared
                                // value.
                                var rightNewExpressionAndFilter = new ExpressionAndFilter(
                                    owner, executionOptions,
                                    Expression.Constant(intersectNewFilterValue), intersectNewFilterValue, false, true,
                                    null, null);

                                // The equality is built as comparer.Compare(l, r) == 0 over both
                                // operands converted to object. AnyOperandNullCondition also gets
                                // UnknownCondition() and each side's ExpressionEvaluatesToNull
                                // flag.
                                Expression newExpression = AnyOperandNullCondition(
                                    owner, executionOptions,
                                    sqlExecutionStep,
                                    leftNewExpressionAndFilter.Expression, rightNewExpressionAndFilter.Expression,
                                    UnknownCondition(),
                                    (l, r) =>
                                        Expression.Equal(
                                            Expression.Call(
                                                Expression.Constant(valueComparerCaseSensitive),
                                                valueComparerCompareMethodInfo,
                                                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, l, typeof(object)),
                                                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, r, typeof(object))),
                                            Expression.Constant(0)),
                                    leftNewExpressionAndFilter.ExpressionEvaluatesToNull,
                                    rightNewExpressionAndFilter.ExpressionEvaluatesToNull);

                                // Fields used come from the two newly built operands, not from the
                                // original left and right.
                                optimizedExpressionAndFilter = new(
                                    owner, executionOptions,
                                    newExpression,
                                    newLeftSimpleFilter,
                                    true, true,
                                    null, null,
                                    null,
                                    ConcatUsedFields(owner, executionOptions, [
                                        leftNewExpressionAndFilter.FieldsUsed,
                                        rightNewExpressionAndFilter.FieldsUsed
                                    ]));
                                return true;
                            }

                            // Two or more shared values: the pair is replaced by one IN filter
                            // over the intersection.
                            var newSimpleFilter = new SimpleFilter(
                                owner,
                                executionOptions,
                                leftFilter.Field,
                                CompareOperator.In,
                                intersect);

                            var expressions = new List<Expression>();

                            // A block-scoped variable holds the intersection set. The block lists
                            // it as a variable, and its value is the result of the last
                            // expression, the call below.
                            var variable1Expression = Expression.Variable(typeof(HashSet<object>));

                            expressions.Add(
                                Expression.Assign(variable1Expression, Expression.Constant(intersect)));

                            // Calls equalsWithInExtendedMethod with the owner, execution options,
                            // step parameters, the manager, the column value as object, the set as
                            // object and a false flag.
                            expressions.Add(
                                Expression.Call(
                                    equalsWithInExtendedMethod,
                                    OwnerParameterExpression,
                                    ExecutionOptionsParameterExpression,
                                    SqlExecutionStepParameterExpression,
                                    Expression.Constant(queryState.Manager), // [DataContext]
                                    Coerce.Convert(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        queryState.Manager,
                                        leftFieldExpression,
                                        typeof(object)),
                                    Expression.Convert(variable1Expression, typeof(object)),
                                    Expression.Constant(false, typeof(bool))));

                            Expression blockExpression = Expression.Block(
                                [variable1Expression],
                                expressions);

                            // Unlike the single-value case, this result records the FieldsUsed of
                            // the original left and right operands.
                            optimizedExpressionAndFilter = new(
                                owner, executionOptions,
                                blockExpression,
                                newSimpleFilter,
                                true, newSimpleFilter != null,
                                null, null,
                                null,
                                ConcatUsedFields(owner, executionOptions, [
                                    left.FieldsUsed,
                                    right.FieldsUsed
                                ]));
                            return true;
                        }

                        break;
                    }

                // With strict bounds, any lower bound at or above the upper bound is impossible. X
                // > 10 AND X < 5 gives Compare 1, and X > 5 AND X < 5 gives 0, so both become
                // false. X > 1 AND X < 9 is left as it is.
                case "GreaterThan|LessThan":
                    {
                        var compared = valueComparer.Compare(leftFilter.Value, rightFilter.Value);
                        if (compared >= 0)
                        {
                            var recordCanBeInOutput = false;

                            // Not possible:
                            //
                            //   X > 10 and X < 5
                            //
                            // due to Compare(10,5) >= 0.
                            optimizedExpressionAndFilter = new(
                                owner, executionOptions,
                                Expression.Constant(recordCanBeInOutput, typeof(bool)),
                                recordCanBeInOutput, false, true, // SimpleFiltersOnly: optimiziation for constants known in optimization, correct SQL expression too.
                                false, false);
                            return true;
                        }
                        break;
                    }

                // When at least one bound is inclusive, equal bounds can still match, so only
                // Compare > 0 is impossible. X >= 5 AND X < 5 is not folded here.
                case "GreaterThan|LessThanOrEqual":
                case "GreaterThanOrEqual|LessThan":
                case "GreaterThanOrEqual|LessThanOrEqual":
                    {
                        var compared = valueComparer.Compare(leftFilter.Value, rightFilter.Value);
                        // For example X >= 10 AND X <= 5 gives Compare(10, 5) > 0, so no row
                        // matches.
                        if (compared > 0)
                        {
                            // Not possible:
                            //   X >= 10 and X <= 5
                            // due to Compare(10,5) > 0.
                            var recordCanBeInOutput = false;

                            optimizedExpressionAndFilter = new(
                                owner, executionOptions,
                                Expression.Constant(recordCanBeInOutput, typeof(bool)),
                                recordCanBeInOutput, false, true,
                                false, false);
                            return true;
                        }
                        else if (compared == 0 && combinedOperator == "GreaterThanOrEqual|LessThanOrEqual")
                        {
                            var leftFilterValue = leftFilter.Value;
                            var rightFilterValue = rightFilter.Value;

                            // When both bounds are the same DatabaseColumn instance, the pair
                            // compares the field with that column from both sides. If only the
                            // left value is a column, the code continues to the equality path
                            // below.
                            if (leftFilterValue is DatabaseColumn leftDatabaseColumn)
                            {
                                if (rightFilterValue is DatabaseColumn rightDatabaseColumn)
                                {
                                    if (ReferenceEquals(leftDatabaseColumn, rightDatabaseColumn))
                                    {
                                        // For a NullableDefaulted column the result tests
                                        // left.Expression, as an object, against null. Its data is
                                        // an IsNull filter on that column with value false.
                                        if (leftDatabaseColumn.NullableDefaulted)
                                        {
                                            bool newValueDoNotConvert = false;

                                            var newDatabaseColumn1SimpleFilter = new SimpleFilter(
                                                owner,
                                                executionOptions,
                                                leftDatabaseColumn,
                                                CompareOperator.IsNull, newValueDoNotConvert);

                                            optimizedExpressionAndFilter = new (owner, executionOptions,
                                                Expression.NotEqual(Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, left.Expression), Expression.Constant(null, typeof(object))),
                                                newDatabaseColumn1SimpleFilter, true, true,
                                                null, null,
                                                null,
                                                left.FieldsUsed);
                                        }
                                        else
                                        {
                                            // For other columns the result is a constant true
                                            // whose data is also true.
                                            bool newValueDoNotConvert = true;

                                            optimizedExpressionAndFilter = new (owner, executionOptions,
                                                Expression.Constant(true),
                                                newValueDoNotConvert, true, true,
                                                null, null);
                                        }

                                        return true;
                                    }

                                    // Two different column objects as bounds are not simplified.
                                    optimizedExpressionAndFilter = null;

                                    return false;
                                }
                            }

                            // The runtime equality uses the case-sensitive comparer, the same as
                            // the single-value IN case.
                            var leftComparer = GenericDataComparer.CaseSensitiveVariant;

                            // The same null-Field guard as in the IN case, this time with key
                            // itgensql767.
                            if (leftFilter.Field is null)
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgensql767",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql767_msg"));
                            }

                            // The equality filter takes the right value. Compare returned 0, so
                            // the left bound matches it under valueComparer.
                            var equalsFilter = new SimpleFilter(
                                owner,
                                executionOptions,
                                leftFilter.Field,
                                CompareOperator.Equals,
                                rightFilterValue);

                            // The field is resolved again here because this path rebuilds the
                            // column operand itself.
                            var leftFieldExpression = GetExpressionForField(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                null,
                                leftFilter.Field.SourceAlias,
                                leftFilter.Field.Name,
                                out var type,
                                out var typeIsMandatory,
                                out _,
                                out var usedField);

                            // An unresolved field raises itgensql769.
                            if (leftFieldExpression is null)
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgensql769",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql769_msg"));
                            }

                            // The left and right parameters are reassigned to the column and
                            // constant operands. Left keeps its original FieldsUsed, and nothing
                            // later in the method reads the old operands.
                            left = new (owner, executionOptions,
                                leftFieldExpression, leftFilter.Field, true, true,
                                typeIsMandatory, null, null,
                                left.FieldsUsed);
                            right = new (owner, executionOptions,
                                Expression.Constant(rightFilterValue), rightFilterValue, false, true,
                                null, null);

                            // Builds the same Compare == 0 equality shape as the single-value IN
                            // case.
                            Expression expression = AnyOperandNullCondition(
                                owner, executionOptions,
                                sqlExecutionStep,
                                left.Expression, right.Expression,
                                UnknownCondition(),
                                (l, r) =>
                                    Expression.Equal(
                                        Expression.Call(
                                            Expression.Constant(leftComparer),
                                            valueComparerCompareMethodInfo,
                                            Coerce.Convert(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                queryState.Manager,
                                                l,
                                                typeof(object)),
                                            Coerce.Convert(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                queryState.Manager,
                                                r,
                                                typeof(object))),
                                        Expression.Constant(0)),
                                left.ExpressionEvaluatesToNull,
                                right.ExpressionEvaluatesToNull);

                            // The result pairs the equality expression with equalsFilter and joins
                            // the fields used by both operands.
                            optimizedExpressionAndFilter = new (owner, executionOptions,
                                expression,
                                equalsFilter, true, true,
                                null, null,
                                null,
                                ConcatUsedFields(owner, executionOptions, [left.FieldsUsed, right.FieldsUsed]));
                            return true;
                        }

                        break;
                    }

                // Either order of equal and not-equal with the same value, e.g. X = 5 AND X != 5,
                // can never hold. With different values, e.g. X = 5 AND X != 6, no change is made
                // here.
                case "Equals|NotEqual":
                case "NotEqual|Equals":
                    {
                        if (valueComparer.Equals(leftFilter.Value, rightFilter.Value))
                        {
                            var recordCanBeInOutput = false;

                            // Not possible
                            //
                            //   X != 5 and X = 5
                            optimizedExpressionAndFilter = new(
                                owner, executionOptions,
                                Expression.Constant(recordCanBeInOutput, typeof(bool)),
                                recordCanBeInOutput, false, true, // SimpleFiltersOnly: optimiziation for constants known in optimization, correct SQL expression too.
                                false, false);
                            return true;
                        }

                        break;
                    }
            }
        }

        // Reached when the fields differ or no case produced a result.
        optimizedExpressionAndFilter = null;

        return false;
    }

    /// <summary>
    /// Combines the two operands of an OR. Constant folding comes first, then implication and
    /// comparison simplification, then the SimpleFilter pair optimizer, and last the general Kleene
    /// OR. The first step that succeeds returns.
    /// </summary>
    private ExpressionAndFilter ParseOr(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExpressionAndFilter left,
        ExpressionAndFilter right,
        ParserRuleContext context)
    {
        // Folded results use bool? so that an unknown (SQL NULL) outcome can be held as a null
        // constant.
        var nullableBool = typeof(bool?);
        object? filterValue = null;

        // At a filter position an unknown result is treated like false, because the constant
        // branches below then return the other operand. Elsewhere the unknown is kept through
        // UnknownOr.
        var atFilterPosition  = IsAtFilterPosition(context);

        // When both sides are constants, three-valued OR applies: TRUE if either side is true,
        // otherwise NULL if either is unknown, otherwise FALSE. So NULL OR TRUE is TRUE and NULL
        // OR FALSE is NULL.
        if (left.Expression is ConstantExpression leftConstantOperationExpression &&
            right.Expression is ConstantExpression rightConstantOperationExpression)
        {
            var leftRecordCanBeInOutput = DataUtility.ConvertToBoolean(owner, executionOptions, leftConstantOperationExpression.Value);
            var rightRecordCanBeIn = DataUtility.ConvertToBoolean(owner, executionOptions, rightConstantOperationExpression.Value);

            bool? recordCanBeInOutput;

            if (leftRecordCanBeInOutput == true || rightRecordCanBeIn == true)
            {
                recordCanBeInOutput = true;
            }
            else if (leftRecordCanBeInOutput is null || rightRecordCanBeIn is null)
            {
                recordCanBeInOutput = null;
            }
            else
            {
                recordCanBeInOutput = false;
            }

            // Holds the folded value, which may be null, as a constant of type bool?.
            var newConstantOperationExpression = Expression.Constant(recordCanBeInOutput, nullableBool);

            // UsesField is kept if either side used a field, and the flag after true is set only
            // when the folded value is unknown.
            return new (owner, executionOptions,
                newConstantOperationExpression, recordCanBeInOutput,
                left.UsesField || right.UsesField,
                true,
                recordCanBeInOutput == null, null,
                null,
                ConcatUsedFields(owner, executionOptions, [left.FieldsUsed, right.FieldsUsed]));
        }

        // Only the left side is constant, so the result depends on its truth value.
        if (left.Expression is ConstantExpression leftConstantNotOperationExpression)
        {
            var recordCanBeInOutput = DataUtility.ConvertToBoolean(owner, executionOptions, leftConstantNotOperationExpression.Value);

            // Outside a filter position, NULL OR R must still give NULL when R is false, so the
            // unknown is passed on through UnknownOr.
            if (recordCanBeInOutput is null && !atFilterPosition)
            {
                return UnknownOr(owner, executionOptions, sqlExecutionStep, right, context);
            }

            // FALSE OR R is R. At a filter position an unknown left side is also reduced to R.
            if (recordCanBeInOutput is false || recordCanBeInOutput is null)
            {
                return right;
            }

            // TRUE OR anything is TRUE, so the right side is dropped.
            return new (owner, executionOptions,
                Expression.Constant(true, nullableBool), true, false, true,
                false, null);
        }

        // Mirrors the left-constant case with the roles swapped.
        if (right.Expression is ConstantExpression rightConstantContainsExpression)
        {
            var recordCanBeInOutput = DataUtility.ConvertToBoolean(owner, executionOptions, rightConstantContainsExpression.Value);

            // Outside a filter position an unknown right constant keeps its effect through
            // UnknownOr on the left side.
            if (recordCanBeInOutput is null && !atFilterPosition)
            {
                return UnknownOr(owner, executionOptions, sqlExecutionStep, left, context);
            }

            // L OR FALSE is L, and at a filter position an unknown right side also reduces to L.
            if (recordCanBeInOutput is false || recordCanBeInOutput is null)
            {
                return left;
            }

            // L OR TRUE is TRUE.
            return new (owner, executionOptions,
                Expression.Constant(true, typeof(bool)), true, false, true,
                false, null);
        }

        // Implication-based simplification gets false for its boolean argument and the
        // filter-position flag, and its result is returned if it succeeds.
        if (TrySimplifyByImplication(
                owner,
                executionOptions,
                left,
                right,
                false,
                atFilterPosition,
                out var simplified))
        {
            return simplified;
        }

        // The comparison simplification is tried next, with the same false flag and filter
        // position.
        if (TrySimplifyComparisonsOfExpression(
                owner,
                executionOptions,
                left,
                right,
                false, atFilterPosition,
                out var simplifiedAB))
        {
            return simplifiedAB;
        }

        // The pair optimizer is only tried when both operands carry a single SimpleFilter.
        if (left.Data is SimpleFilter leftFilter &&
            right.Data is SimpleFilter rightFilter)
        {
            var isOk = TryOptimizeOrExpression(
                owner,
                executionOptions,
                sqlExecutionStep,
                left,
                leftFilter,
                right,
                rightFilter,
                context,
                out var expressionAndFilter);

            if (isOk)
            {
                // Its result is taken at a filter position, or elsewhere only when KeepsUnknown
                // accepts it for these operands. Otherwise the general OR below is built.
                if (atFilterPosition || KeepsUnknown(left, right, expressionAndFilter!))
                {
                    return expressionAndFilter!;
                }
            }
        }

        // General case: KleeneOr builds the runtime OR expression from both operand expressions.
        Expression expression = KleeneOr(owner, executionOptions, sqlExecutionStep, left.Expression, right.Expression, context);

        // The rest of the method builds filter data for the OR. Incoming filters get their
        // LogicalOperator set to Or, which changes the operand objects themselves.
        if (left.Data is SimpleFilter simpleLeftFilter &&
            right.Data is SimpleFilter simpleRightFilter)
        {
            var filterGroup = new FilterGroup(owner, executionOptions);
            filterGroup.Add(owner, executionOptions, simpleLeftFilter);
            // Only the second filter gets Or, and the first keeps its existing operator.
            simpleRightFilter.LogicalOperator = Draritix.Data.LogicalOperator.Or;
            filterGroup.Add(owner, executionOptions, simpleRightFilter);

            filterValue = filterGroup;
        }
        else if (left.Data is FilterGroup leftFilterGroup &&
                 right.Data is SimpleFilter simpleRightFilterFilter)
        {
            // A group whose filters are all OR-ed can take the new filter directly. The cast
            // requires SimpleFilters to be a List<SimpleFilter> at runtime, or it throws
            // InvalidCastException.
            if (leftFilterGroup.AllFiltersOr)
            {
                simpleRightFilterFilter.LogicalOperator = Draritix.Data.LogicalOperator.Or;
                ((List<SimpleFilter>)leftFilterGroup.SimpleFilters).Add(simpleRightFilterFilter);

                filterValue = leftFilterGroup;
            }
            else
            {
                // A mixed group is nested inside a new group so its own operators stay intact, and
                // the right filter is added after it with Or.
                var newFilterGroup = new FilterGroup(owner, executionOptions);
                newFilterGroup.AddFilterGroup(leftFilterGroup);
                simpleRightFilterFilter.LogicalOperator = Draritix.Data.LogicalOperator.Or;
                newFilterGroup.Add(owner, executionOptions, simpleRightFilterFilter);

                filterValue = newFilterGroup;
            }
        }
        else if (left.Data is SimpleFilter leftSimpleFilter &&
                 right.Data is FilterGroup rightFilterGroup)
        {
            // Mirrors the previous case, but the left filter is appended after the group's
            // existing filters.
            if (rightFilterGroup.AllFiltersOr)
            {
                leftSimpleFilter.LogicalOperator = Draritix.Data.LogicalOperator.Or;
                ((List<SimpleFilter>)rightFilterGroup.SimpleFilters).Add(leftSimpleFilter);

                filterValue = rightFilterGroup;
            }
            else
            {
                // The right group is nested first and the left filter follows, so the original
                // operand order is reversed in the group.
                var newFilterGroup = new FilterGroup(owner, executionOptions);
                newFilterGroup.AddFilterGroup(rightFilterGroup);
                leftSimpleFilter.LogicalOperator = Draritix.Data.LogicalOperator.Or;
                newFilterGroup.Add(owner, executionOptions, leftSimpleFilter);

                filterValue = newFilterGroup;
            }
        }
        else if (left.Data is FilterGroup leftFilterGroup2 &&
                 right.Data is FilterGroup rightFilterGroup2)
        {
            // Two groups are nested into a new one, the second joined with Or. Any other data
            // combination leaves filterValue null.
            var newFilterGroup = new FilterGroup(owner, executionOptions);
            newFilterGroup.AddFilterGroup(leftFilterGroup2);
            newFilterGroup.AddFilterGroup(rightFilterGroup2, Draritix.Data.LogicalOperator.Or);

            filterValue = newFilterGroup;
        }

        // The filter counts as exact only when one was built and both operands pass IsExactFilter.
        // Fields used are joined from both sides.
        return new (owner, executionOptions,
            expression, filterValue,
            left.UsesField || right.UsesField,
            filterValue is not null && IsExactFilter(left) && IsExactFilter(right),
            null, null,
            null,
            ConcatUsedFields(owner, executionOptions, [left.FieldsUsed, right.FieldsUsed]));
    }

    /// <summary>
    /// An operand is exact when its SimpleFiltersOnly flag is set and its data is a SimpleFilter or
    /// FilterGroup, or its expression is a constant.
    /// </summary>
    private static bool IsExactFilter(ExpressionAndFilter condition)
    {
        return 
            condition.SimpleFiltersOnly &&
            (condition.Data is SimpleFilter ||
             condition.Data is FilterGroup ||
             condition.Expression is ConstantExpression);
    }
}
