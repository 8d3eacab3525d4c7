/*
 * Wraps a fixed value as an arithmetic expression node: both Optimize overloads hand back the same
 * instance, and CreateMeta emits a LINQ constant node carrying that value.
 */
namespace App.Expressions
{
	using Antlr4.Runtime;
	using System.Linq.Expressions;
	using global::Expressions;
	using Draritix.Basics;
	using Draritix.Data;
	using Draritix.Sql.Rewriting;
	using Draritix.Sql.V2;
	using ExpressionMeta = Draritix.Sql.V2.ExpressionMeta;

	internal sealed class ConstantValueExpression : ArithmeticExpression
	{
		private readonly object _value;

		public ConstantValueExpression(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string originalExpressionText, object value) : base(owner, executionOptions, originalExpressionText)
		{
			_value = value;
		}

		public object Value
		{
			get { return _value; }
		}

		public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, ExpressionScope scope, OptimizerMode mode)
		{
			return this;
		}

		public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions)
		{
			return this;
		}

		public override ExpressionMeta CreateMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, CompilerState compilerState)
		{
			// Expression.Constant takes the runtime type of Value, or object when Value is null;
			// the null check fills the slot that the negate and not nodes read back as
			// ExpressionEvaluatesToNull.
			return new ExpressionMeta(owner, executionOptions, Expression.Constant(Value), Value, false, false, Value == null, null);
		}
	}
}
