/*
 * Models a binary AND or OR over two child nodes. Optimize first optimizes both children. When
 * constant folding is requested, it collapses the node whenever one or both children are literals;
 * otherwise it rebuilds a node with the optimized children. Evaluate works on the children's
 * metadata: constant operands are folded with three-valued logic, and other operands produce a
 * LINQ And or Or expression plus any filter groups and field equality comparisons that can be
 * pushed down.
 */
using System.Linq;
using CaseWhenParsing;
using CaseWhenTrees;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using System;
using System.Linq.Expressions;

namespace CaseWhenModel
{
    /// <summary>
    /// Binary and/or.
    /// </summary>
    internal sealed class LogicalExpression:
        BooleanExpression
    {
        public LogicalExpression(
                GlobalState owner,
                ExecutionOptions          executionOptions,
                String            originalExpressionText,
                LogicalOperator logicalOperator,
                QueryNode binaryLeftSubExpression,
                QueryNode binaryRightSubExpression) :
            base(
                owner,
                executionOptions,
                originalExpressionText)
        {
            Operator = logicalOperator;
            Left     = binaryLeftSubExpression;
            Right    = binaryRightSubExpression;
        }

        /// <summary>
        /// The folding Optimize handles And and Or and throws for anything else, while Evaluate
        /// treats every value other than And as Or.
        /// </summary>
        public LogicalOperator Operator { get; }

        public QueryNode Left { get; }

        public QueryNode Right { get; }


        public override QueryNode Optimize(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep          step,
            EvaluationContext         environmentMetaDefinition,
            OptimizerMode             optimizerMode)
        {
            // Children are optimized first so that a subtree which has already collapsed into a
            // literal can be folded at this level.
            QueryNode optimizedLeft  = Left.Optimize( owner, executionOptions, step, environmentMetaDefinition, optimizerMode);
            QueryNode optimizedRight = Right.Optimize(owner, executionOptions, step, environmentMetaDefinition, optimizerMode);

            // Folding happens only when the ConstantFolding bit is set in the mode mask; other
            // bits are ignored here.
            if ((optimizerMode & OptimizerMode.ConstantFolding) == OptimizerMode.ConstantFolding)
            {
                switch (Operator)
                {
                    case LogicalOperator.And:
                        // With two boolean literals the node folds to one literal, e.g. true AND
                        // false gives false. If either literal is not a boolean, control falls
                        // through to the one-side checks below.
                        if (optimizedLeft is LiteralExpression expressionLeftScalar && optimizedRight is LiteralExpression expressionRightScalar)
                        {
                            if (expressionLeftScalar.Value is Boolean valueLeft && expressionRightScalar.Value is Boolean valueRight)
                            {
                                return new LiteralExpression(owner, executionOptions, OriginalExpressionText, valueLeft && valueRight);
                            }
                        }

                        // A left literal decides the AND on its own: true yields the right side
                        // unchanged, false and null both yield a false literal, and any other
                        // value throws. For example, null AND x folds to false.
                        if (optimizedLeft is LiteralExpression optimizedLeftScalar)
                        {
                            switch (optimizedLeftScalar.Value)
                            {
                                case Boolean valueLeft when valueLeft:
                                    return optimizedRight;

                                case Boolean valueLeft when !valueLeft:
                                    return new LiteralExpression(owner, executionOptions, OriginalExpressionText, false);

                                case null:
                                    return new LiteralExpression(owner, executionOptions, OriginalExpressionText, false);

                                default:
                                    throw new DraritixSystemException(owner, executionOptions, "itgenepn002",
                                                                       "Expected boolean on the left side.");
                            }
                        }

                        // Reached only when the left side is not a literal; the same rules are
                        // mirrored for a right literal.
                        if (optimizedRight is LiteralExpression optimizedRightScalar)
                        {
                            switch (optimizedRightScalar.Value)
                            {
                                case Boolean valueRight when valueRight:
                                    return optimizedLeft;

                                case Boolean valueRight when !valueRight:
                                    return new LiteralExpression(owner, executionOptions, OriginalExpressionText, false);

                                case null:
                                    return new LiteralExpression(owner, executionOptions, OriginalExpressionText, false);

                                default:
                                    throw new DraritixSystemException(owner, executionOptions, "itgenepn003",
                                                                       "Expected boolean on the right side.");
                            }
                        }

                        // Neither side is a literal, so the node is rebuilt with the optimized
                        // children below.
                        break;

                    case LogicalOperator.Or:
                        // With both sides literal, two booleans fold, e.g. false OR true gives
                        // true. A null side is dropped and the other literal is returned, e.g.
                        // null OR false gives false. Any other values throw.
                        if (optimizedLeft is LiteralExpression logicalLeftScalar && optimizedRight is LiteralExpression logicalRightScalar)
                        {
                            if (logicalLeftScalar.Value is Boolean valueLeft && logicalRightScalar.Value is Boolean valueRight)
                            {
                                return new LiteralExpression(owner, executionOptions, OriginalExpressionText, valueLeft || valueRight);
                            }

                            if (logicalLeftScalar.Value == null)
                            {
                                return optimizedRight;
                            }

                            if (logicalRightScalar.Value == null)
                            {
                                return optimizedLeft;
                            }

                            throw new DraritixSystemException(owner, executionOptions, "itgenepn004",
                                                               "Expected booleans on both sides.");
                        }

                        // A left literal true decides the whole OR. Any other left literal,
                        // including false, null or a non-boolean, is dropped and the right side is
                        // returned as is.
                        if (optimizedLeft is LiteralExpression optimizedLeftLogicalScalar &&
                            optimizedLeftLogicalScalar.Value is Boolean optimizedLeftLogicalBoolean &&
                            optimizedLeftLogicalBoolean)
                        {
                            return new LiteralExpression(owner, executionOptions, OriginalExpressionText, true);
                        }
                        else if (optimizedLeft is LiteralExpression optimizedLeftLogicalScalarFollowUp)
                        {
                            return optimizedRight;
                        }

                        // Reached only when the left side is not a literal; the same rules apply
                        // to a right literal.
                        if (optimizedRight is LiteralExpression optimizedRightLogicalScalar &&
                            optimizedRightLogicalScalar.Value is Boolean optimizedRightLogicalBoolean &&
                            optimizedRightLogicalBoolean)
                        {
                            return new LiteralExpression(owner, executionOptions, OriginalExpressionText, true);
                        }
                        else if (optimizedRight is LiteralExpression optimizedRightLogicalScalarFollowUp)
                        {
                            return optimizedLeft;
                        }


                        break;

                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenepn005", "Unexpected logical operator.");
                }
            }

            // A new node is built rather than changing this one, so the unoptimized tree stays
            // intact.
            return new LogicalExpression(owner, executionOptions, OriginalExpressionText, Operator, optimizedLeft, optimizedRight);
        }

        /// <summary>
        /// Optimizes the children without any folding and returns a new node, even when both
        /// children are literals.
        /// </summary>
        public override QueryNode Optimize(GlobalState owner, ExecutionOptions executionOptions)
        {
            QueryNode expressionLeft  = Left.Optimize( owner, executionOptions);
            QueryNode expressionRight = Right.Optimize(owner, executionOptions);

            return new LogicalExpression(owner, executionOptions, OriginalExpressionText, Operator, expressionLeft, expressionRight);
        }

        /// <summary>
        /// Determine the expression meta data: usability, filterability, ... The expressions are assumed to
        /// be optimized.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="step">Current execution step.</param>
        public override ExpressionMeta Evaluate(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep          step,
            EvaluationScope           environmentMetaDefinition)
        {
            // Both children are evaluated before any folding, so an error in either child surfaces
            // even when the other side alone would decide the result.
            ExpressionMeta metaLeft  = Left.Evaluate( owner, executionOptions, step, environmentMetaDefinition);
            ExpressionMeta metaRight = Right.Evaluate(owner, executionOptions, step, environmentMetaDefinition);

            if (Operator == LogicalOperator.And)
            {
                if (metaLeft.Expression is ConstantExpression constantLeftExpression)
                {
                    if (metaRight.Expression is ConstantExpression constantRightExpression)
                    {
                        // ConvertToBoolean yields a nullable result, and a missing value is
                        // treated as unknown below.
                        Boolean? leftValue = DataUtility.ConvertToBoolean(owner, executionOptions,constantLeftExpression.Value);
                        Boolean? rightValue = DataUtility.ConvertToBoolean(owner, executionOptions,constantRightExpression.Value);

                        // Two constants under AND: false if either is false, otherwise unknown if
                        // either is null. For example, true and null gives null, and false and
                        // null gives false.
                        Boolean? value = leftValue == false || rightValue== false
                            ? false
                            : (!leftValue.HasValue || !rightValue.HasValue)
                                ? (Boolean?) null
                                : true;

                        // The folded constant is typed Boolean? so that a null result still forms
                        // a valid constant. The value is also kept as data, and the last flag
                        // marks an unknown result.
                        return new ExpressionMeta(owner,
                                                  executionOptions,
                                                  Expression.Constant(value,
                                                                      typeof (Boolean?)),
                                                  value,
                                                  false,
                                                  true,
                                                  !value.HasValue);
                    }
                }

                // Only the left side is constant here. Anything other than true, including null
                // and values that do not convert, makes the AND false, while true leaves the right
                // side's metadata as the result. For example, null AND x gives false here, whereas
                // the two-constant case above gives null for true AND null.
                if (metaLeft.Expression is ConstantExpression constantLeft)
                {
                    Boolean? leftValue = DataUtility.ConvertToBoolean(owner, executionOptions,constantLeft.Value);

                    return leftValue != true
                               ? new ExpressionMeta(owner,
                                                    executionOptions,
                                                    Expression.Constant(false,
                                                                        typeof (Boolean)),
                                                    false,
                                                    false,
                                                    true,
                                                    false)
                               : metaRight;
                }

                // Mirror case for a constant right side when the left side is not constant.
                if (metaRight.Expression is ConstantExpression constantRight)
                {
                    Boolean? rightValue = DataUtility.ConvertToBoolean(owner, executionOptions,constantRight.Value);

                    return rightValue != true
                               ? new ExpressionMeta(owner,
                                                    executionOptions,
                                                    Expression.Constant(false,
                                                                        typeof (Boolean)),
                                                    false,
                                                    false,
                                                    true,
                                                    false)
                               : metaLeft;
                }

                // Builds the pushdown filter for the AND from the children's data, which may be a
                // single SimpleFilter, a FilterGroup, or neither.
                FilterGroup andFilter;

                // Two simple filters go side by side into one new group.
                if (metaLeft.Data is SimpleFilter simpleLeft && metaRight.Data is SimpleFilter simpleRight)
                {
                    andFilter = new FilterGroup(owner, executionOptions);
                    andFilter.Add(owner, executionOptions, simpleLeft);
                    andFilter.Add(owner, executionOptions, simpleRight);
                }
                else if (metaLeft.Data is FilterGroup groupLeft)
                {
                    // A left group is nested inside a new group. The right side is added as its
                    // own nested group, with a single simple filter wrapped in a group first. If
                    // the right side carries no filter, the result holds just the left group.
                    andFilter = new FilterGroup(owner, executionOptions);
                    andFilter.FilterGroups.Add(groupLeft);

                    if (metaRight.Data is SimpleFilter simpleRightOnly)
                    {
                        FilterGroup rightGroup = new FilterGroup(owner, executionOptions);
                        rightGroup.SimpleFilters?.Add(simpleRightOnly);
                        andFilter.FilterGroups.Add(rightGroup);
                    }
                    else if (metaRight.Data is FilterGroup groupRightWithLeft)
                    {
                        andFilter.FilterGroups.Add(groupRightWithLeft);
                    }
                }
                else if (metaRight.Data is FilterGroup groupRight)
                {
                    // Here the left side is not a group. A left simple filter is wrapped in its
                    // own group and placed before the right group, which keeps left-to-right
                    // order.
                    andFilter = new FilterGroup(owner, executionOptions);

                    if (metaLeft.Data is SimpleFilter simpleLeftOnly)
                    {
                        FilterGroup leftGroup = new FilterGroup(owner, executionOptions);
                        leftGroup.SimpleFilters?.Add(simpleLeftOnly);
                        andFilter.FilterGroups.Add(leftGroup);
                    }

                    andFilter.FilterGroups.Add(groupRight);
                }
                else if (metaLeft.Data is SimpleFilter singleLeft)
                {
                    // Only one side supplies a filter. Every row that passes the AND must also
                    // pass that side, so this one filter alone still applies.
                    andFilter = new FilterGroup(owner, executionOptions);
                    andFilter.Add(owner, executionOptions, singleLeft);
                }
                else if (metaRight.Data is SimpleFilter singleRight)
                {
                    andFilter = new FilterGroup(owner, executionOptions);
                    andFilter.Add(owner, executionOptions, singleRight);
                }
                else
                {
                    // Neither side yields a filter, so no pushdown data is attached.
                    andFilter = null;
                }

                FieldEqualityComparisons fieldEqualityComparisons;

                // Field equality comparisons are merged when both sides have at least one: the
                // lists are concatenated and stay complete only if both were complete. For
                // example, two complete comparisons on the left and one incomplete on the right
                // give three, marked incomplete.
                if (metaLeft.FieldEqualityComparisons != null &&
                    metaRight.FieldEqualityComparisons != null &&
                    metaLeft.FieldEqualityComparisons.Count > 0 &&
                    metaRight.FieldEqualityComparisons.Count > 0)
                {
                    fieldEqualityComparisons = new FieldEqualityComparisons(metaLeft.FieldEqualityComparisons.Concat(metaRight.FieldEqualityComparisons),
                                                                            metaLeft.FieldEqualityComparisons.FiltersComplete && metaRight.FieldEqualityComparisons.FiltersComplete);
                }
                else if (metaLeft.FieldEqualityComparisons != null)
                {
                    // Otherwise the left set is copied whenever it is non-null, even if it is
                    // empty, and marked incomplete because the right side's condition is not
                    // represented in it.
                    fieldEqualityComparisons = new FieldEqualityComparisons(metaLeft.FieldEqualityComparisons, false);
                }
                else if (metaRight.FieldEqualityComparisons != null)
                {
                    // Reached only when the left set is null; the right set is copied and likewise
                    // marked incomplete.
                    fieldEqualityComparisons = new FieldEqualityComparisons(metaRight.FieldEqualityComparisons, false);
                }
                else
                {
                    fieldEqualityComparisons = null;
                }

                // Expression.And on Boolean operands is a logical AND that evaluates both sides.
                // Field usage is combined with OR and simple-filter-only status with AND, and the
                // null-evaluation argument is passed as null.
                return new ExpressionMeta(owner,
                                          executionOptions,
                                          Expression.And(metaLeft.Expression,
                                                         metaRight.Expression),
                                          andFilter,
                                          metaLeft.UsesField || metaRight.UsesField,
                                          metaLeft.SimpleFiltersOnly && metaRight.SimpleFiltersOnly,
                                          null,
                                          fieldEqualityComparisons);
            }

            // From here on the operator is treated as OR. Two constants fold so that the result is
            // null only when both are null, true when either is true, and false otherwise. For
            // example, null OR false gives false, and null OR null gives null.
            if (metaLeft.Expression is ConstantExpression constantLeft2)
            {
                if (metaRight.Expression is ConstantExpression constantRight)
                {
                    Boolean? leftValue  = DataUtility.ConvertToBoolean(owner, executionOptions,constantLeft2.Value);
                    Boolean? rightValue = DataUtility.ConvertToBoolean(owner, executionOptions,constantRight.Value);

                    Boolean? value = (!leftValue.HasValue && !rightValue.HasValue)
                                          ? null
                                          : ((leftValue!=null && leftValue.Value) || (rightValue!=null && rightValue.Value))
                                              ? (Boolean?) true
                                              : false;

                    // Unlike the AND fold, field usage is carried over from the children here.
                    return new ExpressionMeta(owner,
                                              executionOptions,
                                              Expression.Constant(value,
                                                                  typeof (Boolean?)),
                                              value,
                                              metaLeft.UsesField || metaRight.UsesField,
                                              true,
                                              !value.HasValue);
                }
            }

            // With only the left side constant, true decides the OR as a true constant. False,
            // null or an unconvertible value leaves the right side's metadata as the result.
            if (metaLeft.Expression is ConstantExpression constantLeft3)
            {
                Boolean? leftValue = DataUtility.ConvertToBoolean(owner, executionOptions,constantLeft3.Value);

                return leftValue != true
                           ? metaRight
                           : new ExpressionMeta(owner,
                                                executionOptions,
                                                Expression.Constant(true,
                                                                    typeof (Boolean)),
                                                true,
                                                false,
                                                true,
                                                false);
            }

            // Mirror case for a constant right side when the left side is not constant.
            if (metaRight.Expression is ConstantExpression constantRight2)
            {
                Boolean? rightValue = DataUtility.ConvertToBoolean(owner, executionOptions,constantRight2.Value);

                return rightValue != true
                           ? metaLeft
                           : new ExpressionMeta(owner,
                                                executionOptions,
                                                Expression.Constant(true,
                                                                    typeof (Boolean)),
                                                true,
                                                false,
                                                true,
                                                false);
            }

            FilterGroup orFilter;

            // An OR filter is built only from two simple filters. The left one is added as is, and
            // the right one gets its operator set to Or so the group reads left OR right. Any
            // group operand yields no pushdown filter.
            if (metaLeft.Data is SimpleFilter filterLeft && metaRight.Data is SimpleFilter filterRight)
            {
                orFilter = new FilterGroup(owner, executionOptions);
                orFilter.Add(owner, executionOptions,filterLeft);

                SimpleFilter filterRightClone = filterRight;
                filterRightClone.LogicalOperator = LogicalOperator.Or;

                orFilter.Add(owner, executionOptions, filterRightClone);
            }
            else
            {
                orFilter = null;
            }

            // Expression.Or on Boolean operands is a logical OR that evaluates both sides. No
            // field equality comparisons are passed for an OR.
            return new ExpressionMeta(owner,
                                      executionOptions,
                                      Expression.Or(metaLeft.Expression,
                                                    metaRight.Expression),
                                      orFilter,
                                      metaLeft.UsesField || metaRight.UsesField,
                                      metaLeft.SimpleFiltersOnly && metaRight.SimpleFiltersOnly);
        }
    }
}
