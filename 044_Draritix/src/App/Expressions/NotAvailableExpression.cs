/*
 * Represents an expression node that only holds a left and a right operand and is never rewritten:
 * optimizing or simplifying returns the same instance, while asking for its metadata always throws
 * a "Not available." system exception. A static constructor looks up a reflection method handle
 * once per type.
 */
using Draritix.Basics;
using System;
using Draritix.Sql.V2;
using System.Reflection;

namespace App.Expressions
{
    internal sealed partial class NotAvailableExpression : a.Expression
    {
        public a.Expression LeftOperand
        {
            get
            {
                return asd;
            }
        }
        public a.Expression RightOperand
        {
            get
            {
                return ase;
            }
        }
        /// <summary>
        /// The operands are stored exactly as passed; the other arguments go to the base
        /// expression.
        /// </summary>
        public NotAvailableExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, a.Expression leftOperand, a.Expression rightOperand) : base(owner, executionOptions, originalExpressionText)
        {
            asd = leftOperand;
            ase = rightOperand;
        }

        /// <summary>
        /// Returning this leaves both operands unoptimized too.
        /// </summary>
        public override a.Expression Optimize(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, A.ExecutionContext executionContext, OptimizerMode optimizerMode)
        {
            return this;
        }
        public override a.Expression Simplify(GlobalState globalState, ExecutionOptions executionOptions)
        {
            return this;
        }
        public override ExpressionMeta GetExpressionMeta(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, A.MetaContext metaContext)
        {
            // The exception includes this node's runtime type name.
            throw new DraritixSystemException(globalState, executionOptions, "itgensql611", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }

        static NotAvailableExpression()
        {
            // The empty Type array selects the parameterless GetValueOrDefault overload, not the
            // one that takes a default value.
            nullableBooleanGetValueOrDefaultMethodInfo = typeof(Nullable<bool>).GetMethod("GetValueOrDefault", new Type[0]);
        }
    }
}
