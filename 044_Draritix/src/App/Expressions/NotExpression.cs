/*
 * Builds the logical negation of one operand node. CreateMeta gets the operand's meta and folds a
 * constant operand into a negated boolean constant. Otherwise it applies a LINQ Not node to the
 * operand's expression. Both Optimize overloads return the instance unchanged.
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
	using System.Collections.Generic;
	using ExpressionMeta = Draritix.Sql.V2.ExpressionMeta;

	internal sealed class NotExpression : BooleanExpression
	{
		private readonly ArithmeticExpression _operand;

		public NotExpression(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string originalExpressionText, ArithmeticExpression subBooleanExpression) : base(owner, executionOptions, originalExpressionText)
		{
			_operand = subBooleanExpression;
		}

		public ArithmeticExpression Operand
		{
			get { return _operand; }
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
			ExpressionMeta result = Operand?.CreateMeta(owner, executionOptions, step, compilerState);

			Expression newExpression;
			object newValue;

			if (result?.Expression is ConstantExpression asConstant) // Incoming value is already constant: fold constants.
			{
				// A null or unconvertible constant folds to null. Example: true gives false, null
				// gives null.
				var asBoolean = DataUtility.ConvertToBoolean(owner, executionOptions, asConstant.Value);
				// The folded node is typed bool when a value exists and bool? when it is null, so
				// the two folded outcomes differ in static type.
				newExpression = asBoolean.HasValue
					? Expression.Constant(!asBoolean.Value, typeof(bool))
					: Expression.Constant(null, typeof(bool?));

				// Unlike the negate node, the folded result is not copied into newValue; only the
				// constant node carries it.
				newValue = null;
			}
			else
			{
				newExpression = Expression.Not(result?.Expression);
				newValue = null;
			}

			// UsesField and ExpressionEvaluatesToNull pass through from the operand's meta.
			return new ExpressionMeta(owner, executionOptions, newExpression, newValue, result.UsesField, false, result.ExpressionEvaluatesToNull, null);
		}
	}
}
