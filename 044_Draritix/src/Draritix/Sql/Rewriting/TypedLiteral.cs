/*
 * Carries a literal as an optional bool and an optional decimal in one expression node. Both are
 * stored as given and can only be read. Optimize returns the node itself, and Clone copies both
 * values into a new node.
 */
using Draritix.Basics;
using Draritix.Sql.V2;
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Sql.Rewriting
{
	internal partial class TypedLiteral : global::Expressions.OptimizableNode
	{
		public TypedLiteral (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, bool? flagValue, decimal? decimalValue)
		{
			this.flagValue = flagValue;
			// Both, one or neither value may be null. For example, (null, 2.5m) keeps FlagValue
			// null and DecimalValue at 2.5, and Clone keeps both that way.
			this.decimalValue = decimalValue;
		}

		public bool? FlagValue
		{
			get
			{
				return flagValue;
			}
		}
		public decimal? DecimalValue
		{
			get
			{
				return decimalValue;
			}
		}

		public override global::Expressions.OptimizableNode Optimize (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep step, global::Expressions.ExpressionScope scope, Draritix.Sql.V2.OptimizerMode mode)
		{
			return this;
		}

		public override global::Expressions.OptimizableNode Clone (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return new TypedLiteral(globalState, executionOptions, this.FlagValue, this.DecimalValue);
		}
	}

}
