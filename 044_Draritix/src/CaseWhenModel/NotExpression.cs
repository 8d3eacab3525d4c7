/*
 * Represents logical NOT over one operand. Both optimize overloads return the node unchanged and
 * leave the operand unoptimized. Evaluation folds a constant operand into a nullable Boolean
 * constant and otherwise wraps the operand's expression in a LINQ Not node. In both branches,
 * field usage and the null flag are copied from the operand, and the result is not marked as
 * simple-filter only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using CaseWhenParsing;
using CaseWhenTrees;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace CaseWhenModel
{
    /// <summary>
    /// Logical not.
    /// </summary>
    internal sealed class NotExpression:
        BooleanExpression
    {
        public NotExpression(
                GlobalState owner,
                ExecutionOptions          executionOptions,
                String            originalExpressionText,
                QueryNode subBooleanExpression) :
            base(
                owner,
                executionOptions,
                originalExpressionText)
        {
            Operand = subBooleanExpression;
        }


        public QueryNode Operand { get; }


        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        public override QueryNode Optimize(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep          step,
            EvaluationContext         environmentMetaDefinition,
            OptimizerMode             optimizerMode)
        {
            // Returning this keeps the operand as parsed, so NOT is resolved only in Evaluate.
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

            // A constant operand is folded, e.g. a true constant becomes a false constant.
            if (sub?.Expression is ConstantExpression constantSub)
            {
                // A null or unconvertible operand stays null; NOT NULL therefore folds to NULL.
                Expression newExpression =
                    Expression.Constant(!DataUtility.ConvertToBoolean(owner, executionOptions, constantSub.Value), typeof(Boolean?));

                // The folded value is not passed as data here, unlike the literal and negate
                // cases.
                return new ExpressionMeta(owner,
                                          executionOptions,
                                          newExpression,null,
                                          sub.UsesField,
                                          false,
                                          sub.ExpressionEvaluatesToNull);
            }
            else
            {
                // Expression.Not is a logical NOT for a Boolean operand and a bitwise complement
                // for an integer one, so the operand expression's type decides the meaning.
                return new ExpressionMeta(owner,
                                          executionOptions,
                                          Expression.Not(sub?.Expression),
                                          null,
                                          sub.UsesField,
                                          false,
                                          sub.ExpressionEvaluatesToNull);
            }
        }
    }
}
