/*
 * Represents arithmetic negation of a single operand. Optimization leaves the node and its operand
 * untouched, so negation is resolved only during evaluation. A constant operand is converted to
 * decimal and negated at once, while any other operand is wrapped in a decimal conversion and a
 * LINQ Negate node. In both branches, field usage and the null flag are copied from the operand,
 * and the result is not marked as simple-filter only.
 */
using System;
using System.Linq.Expressions;
using CaseWhenParsing;
using CaseWhenTrees;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace CaseWhenModel
{
    /// <summary>
    /// Negate.
    /// </summary>
    internal sealed class NegateExpression:
        QueryNode
    {
        public NegateExpression(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String originalExpressionText,
                QueryNode subExpression) :
            base(
                owner,
                executionOptions,
                originalExpressionText)
        {
            Operand = subExpression;
        }


        public QueryNode Operand { get; }


        /// <summary>
        /// The operand is not optimized either, so literals beneath a negation are not folded by
        /// this pass.
        /// </summary>
        public override QueryNode Optimize(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep          step,
            EvaluationContext         environmentMetaDefinition,
            OptimizerMode             optimizerMode)
        {
            return this;
        }

        public override QueryNode Optimize(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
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
            ExpressionMeta sub = Operand?.Evaluate(owner, executionOptions, step, environmentMetaDefinition);

            // A constant operand is folded: ConvertToDecimal gives a nullable decimal, which is
            // negated only when it has a value. For example, 5 becomes -5 and null stays null.
            if (sub?.Expression is ConstantExpression constantSub)
            {
                Decimal? value = DataUtility.ConvertToDecimal(owner, executionOptions,constantSub.Value);

                if (value.HasValue)
                {
                    value = -value;
                }

                // The constant is typed Decimal? so that a null result still forms a valid
                // constant.
                Expression newExpression = Expression.Constant(value,
                // ReSharper disable once PossibleInvalidOperationException
                                                               typeof (Decimal?));

                // The folded number is kept as data, and the null flag is copied from the operand.
                return new ExpressionMeta(owner,
                                          executionOptions,
                                          newExpression,value,
                                          sub.UsesField,
                                          false,
                                          sub.ExpressionEvaluatesToNull);
            }
            else
            {
                // The operand is converted to decimal and the converted expression is negated
                // below.
                Expression convertedSub = Coerce.ConvertToDecimal(owner,
                                         executionOptions,
                                         sub.Expression,
                                         true);

                // Expression.Negate needs a numeric operand type, which the conversion above
                // supplies. No constant data is attached to this result.
                return new ExpressionMeta(owner,
                                          executionOptions,
                                          Expression.Negate(convertedSub),
                                          null,
                                          sub.UsesField,
                                          false,
                                          sub.ExpressionEvaluatesToNull);
            }
        }
    }
}
