/*
 * Defines six immutable predicate nodes over BinaryExpressionBase: subquery, between, in, not,
 * comparison and binary-operator forms. Each constructor passes owner, options and the order
 * clause string to the base and stores its remaining arguments in get-only properties. Nothing is
 * validated, so null operands or arrays pass straight through. Every Optimize and Simplify returns
 * the same instance without visiting its operands, so an optimizer pass leaves each node and its
 * children exactly as built. Every GetExpressionMeta throws DraritixSystemException with its own
 * code, so any caller asking these nodes for metadata gets an exception instead of a result.
 */
using Expressions;
using Draritix.Basics;
using Draritix.Sql.Rewriting;
using Draritix.Sql.V2;

namespace App.Expressions
{
    /// <summary>
    /// Pairs a nested execution plan with a negation flag; the plan is kept as the reference passed
    /// in.
    /// </summary>
    internal sealed class SubqueryExpression : BinaryExpressionBase
    {
        public SubqueryExpression(GlobalState owner, ExecutionOptions executionOptions, string orderClause, bool isNegated, global::Draritix.Sql.Rewriting.O executionPlan)
            : base(owner, executionOptions, orderClause)
        {
            IsNegated = isNegated;
            ExecutionPlan = executionPlan;
        }

        /// <summary>
        /// Fixed at construction; nothing in this class reads it, so its effect rests entirely on
        /// the code that walks these nodes.
        /// </summary>
        public bool IsNegated
        {
            get;
        }
        public global::Draritix.Sql.Rewriting.O ExecutionPlan
        {
            get;
        }

        /// <summary>
        /// Returns this without optimizing ExecutionPlan, so the nested plan reaches later stages
        /// as it was built.
        /// </summary>
        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        /// <summary>
        /// Throws with code itgensql615 and the runtime type name; each class below uses a
        /// different code, so a logged error identifies which node was asked.
        /// </summary>
        public override ExpressionMeta GetExpressionMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, CompilerState compilerState)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql615", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }
    }
    /// <summary>
    /// Keeps the tested value and both bounds in separate slots; nothing checks that LowerBound is
    /// below UpperBound or that any of them is non-null.
    /// </summary>
    internal sealed class BetweenPredicate : BinaryExpressionBase
    {
        public BetweenPredicate(GlobalState owner, ExecutionOptions executionOptions, string orderClause, bool isNegated, ArithmeticExpression value, ArithmeticExpression lowerBound, ArithmeticExpression upperBound)
            : base(owner, executionOptions, orderClause)
        {
            IsNegated = isNegated;
            Value = value;
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public bool IsNegated
        {
            get;
        }
        public ArithmeticExpression Value
        {
            get;
        }
        public ArithmeticExpression LowerBound
        {
            get;
        }
        public ArithmeticExpression UpperBound
        {
            get;
        }

        /// <summary>
        /// Identity result; none of the three expressions are optimized through this node.
        /// </summary>
        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        /// <summary>
        /// Same failure as the other nodes, distinguished by code itgensql616.
        /// </summary>
        public override ExpressionMeta GetExpressionMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, CompilerState compilerState)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql616", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }
    }
    /// <summary>
    /// Only the array reference is stored, so later changes to the caller's array are visible
    /// through ListExpressions; an empty or null array is accepted unchanged.
    /// </summary>
    internal sealed class InPredicate : BinaryExpressionBase
    {
        public InPredicate(GlobalState owner, ExecutionOptions executionOptions, string orderClause, bool isNegated, ArithmeticExpression value, ArithmeticExpression[] listExpressions)
            : base(owner, executionOptions, orderClause)
        {
            IsNegated = isNegated;
            Value = value;
            ListExpressions = listExpressions;
        }

        public bool IsNegated
        {
            get;
        }
        public ArithmeticExpression Value
        {
            get;
        }
        public ArithmeticExpression[] ListExpressions
        {
            get;
        }

        /// <summary>
        /// Identity; the list elements are not optimized one by one here.
        /// </summary>
        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        /// <summary>
        /// Fails with code itgensql617 whenever metadata is requested.
        /// </summary>
        public override ExpressionMeta GetExpressionMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, CompilerState compilerState)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql617", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }
    }
    /// <summary>
    /// Stores a negation flag alongside the operand of a NOT node; this class does not combine the
    /// two, so both values reach consumers separately.
    /// </summary>
    internal sealed class NotExpression2 : BinaryExpressionBase
    {
        public NotExpression2(GlobalState owner, ExecutionOptions executionOptions, string orderClause, bool isNegated, ArithmeticExpression operand)
            : base(owner, executionOptions, orderClause)
        {
            IsNegated = isNegated;
            Operand = operand;
        }

        public bool IsNegated
        {
            get;
        }
        public ArithmeticExpression Operand
        {
            get;
        }

        /// <summary>
        /// Identity; a double negation is not folded away here.
        /// </summary>
        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        public override ExpressionMeta GetExpressionMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, CompilerState compilerState)
        {
            // Fails with code itgensql618.
            throw new DraritixSystemException(owner, executionOptions, "itgensql618", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }
    }
}

namespace ComparisonExpressions
{
    /// <summary>
    /// Holds two operands and a negation flag but no field for the comparison operator itself, so
    /// the node does not record which comparison it stands for.
    /// </summary>
    internal sealed class ComparisonPredicate : global::App.Expressions.BinaryExpressionBase
    {
        public ComparisonPredicate(GlobalState owner, ExecutionOptions executionOptions, string orderClause, bool isNegated, ArithmeticExpression leftOperand, ArithmeticExpression rightOperand)
            : base(owner, executionOptions, orderClause)
        {
            IsNegated = isNegated;
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
        }

        public bool IsNegated
        {
            get;
        }
        public ArithmeticExpression LeftOperand
        {
            get;
        }
        public ArithmeticExpression RightOperand
        {
            get;
        }

        /// <summary>
        /// Identity; neither operand is optimized or reordered.
        /// </summary>
        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        public override ExpressionMeta GetExpressionMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, CompilerState compilerState)
        {
            // Fails with code itgensql619.
            throw new DraritixSystemException(owner, executionOptions, "itgensql619", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }
    }
    /// <summary>
    /// Same two-operand shape as ComparisonPredicate but without an IsNegated flag, so negation
    /// cannot be carried on this node.
    /// </summary>
    internal sealed class BinaryOperatorPredicate : global::App.Expressions.BinaryExpressionBase
    {
        public BinaryOperatorPredicate(GlobalState owner, ExecutionOptions executionOptions, string orderClause, ArithmeticExpression leftOperand, ArithmeticExpression rightOperand)
            : base(owner, executionOptions, orderClause)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
        }

        public ArithmeticExpression LeftOperand
        {
            get;
        }
        public ArithmeticExpression RightOperand
        {
            get;
        }

        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ArithmeticExpression Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        public override ExpressionMeta GetExpressionMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, CompilerState compilerState)
        {
            // Fails with code itgensql620, the last of the contiguous codes used in this file.
            throw new DraritixSystemException(owner, executionOptions, "itgensql620", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }
    }
}
