/*
 * Stores a flag that defaults to true in an expression node. Optimize returns the node unchanged,
 * and Clone rebuilds it from IsEnabled.
 */
using Draritix.Basics;
using Draritix.Sql.V2;
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Sql.Rewriting
{
	internal partial class OptionalFlag : global::Expressions.OptimizableNode
	{
		public OptionalFlag (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, bool? isEnabled)
		{
			// A null argument becomes true, so null and true give equal nodes. For example, new
			// OptionalFlag(g, o, null).IsEnabled is true.
			this.isEnabled = isEnabled ?? true;
		}

		public bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
		}

		public override global::Expressions.OptimizableNode Optimize (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep step, global::Expressions.ExpressionScope scope, Draritix.Sql.V2.OptimizerMode mode)
		{
			return this;
		}

		public override global::Expressions.OptimizableNode Clone (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return new OptionalFlag(globalState, executionOptions, this.IsEnabled);
		}
	}

}
