/*
 * Represents a fixed scalar value in the query tree. Both optimize overloads return the node
 * itself, because it has no children to fold. Evaluation turns the value into a LINQ constant
 * expression whose metadata also carries the raw value and whether it is null.
 */
using System;
using System.Linq.Expressions;
using CaseWhenParsing;
using CaseWhenTrees;
using Draritix.Basics;
using Draritix.Sql.V2;

namespace CaseWhenModel
{
    /// <summary>
    /// Scalar value.
    /// </summary>
    internal sealed class LiteralExpression:
        QueryNode
    {
        public LiteralExpression(
                GlobalState owner,
                ExecutionOptions          executionOptions,
                String            originalExpressionText,
                object value) :
            base(
                owner,
                executionOptions,
                originalExpressionText)
        {
            // Value may be null, which is treated as an SQL null. No type check is made here, so
            // callers such as the logical folding must inspect the runtime type themselves.
            Value=value;
        }


        public object Value { get; }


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
            // Expression.Constant takes its type from the runtime value, so a null Value gives a
            // constant of type object. The value is passed again as the metadata data so parents
            // can read it without compiling the expression, and the last flag marks a null
            // literal.
            return new ExpressionMeta(owner, executionOptions, Expression.Constant(Value), Value, false, false,  Value==null);
        }
    }
}
