/*
 * Builds the arithmetic negation of one operand node. CreateMeta first asks the operand for its
 * meta. It then either folds a constant operand into a negated decimal constant, or wraps the
 * operand's expression in a decimal conversion and a LINQ negate node.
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

	internal sealed class NegateExpression : ArithmeticExpression
	{
		private readonly ArithmeticExpression _operand;

		public NegateExpression(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string originalExpressionText, ArithmeticExpression subExpression) : base(owner, executionOptions, originalExpressionText)
		{
			_operand = subExpression;
		}

		public ArithmeticExpression Operand
		{
			get { return _operand; }
		}

		/// <summary>
		/// Returns this instance as is; the operand is not optimized here.
		/// </summary>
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

			if (result?.Expression is ConstantExpression asConstant)
			{
				// Example: a constant 5 folds to a decimal? constant of -5, and newValue carries
				// -5 as well; a conversion result of null stays null.
				var newDecimal = DataUtility.ConvertToDecimal(owner, executionOptions, asConstant.Value);

				if (newDecimal != null)
				{
					newDecimal = -newDecimal;
				}

				newExpression = Expression.Constant(
					newDecimal,
					typeof(decimal?));

				newValue = newDecimal;
			}
			else
			{
				// Converts the operand to a decimal before the negate node is
				// built; the negate node is built on the converted value.
				var asDecimal = Coerce.ConvertToDecimal(
					owner, executionOptions,
					result.Expression,
					true);

				newExpression = Expression.Negate(asDecimal);
				// No compile-time value is known for a non-constant operand, so the meta carries
				// null.
				newValue = null;
			}

			// UsesField and ExpressionEvaluatesToNull are taken from the operand's meta unchanged.
			return new ExpressionMeta(owner, executionOptions, newExpression, newValue, result.UsesField, false, result.ExpressionEvaluatesToNull, null);
		}
	}
}
