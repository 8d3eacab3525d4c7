/*
 * Keeps one fixed bool in an expression node. The value is set once, read through Enabled, left as
 * is by Optimize and copied into a fresh node by Clone.
 */
using Draritix.Basics;
using Draritix.Sql.V2;
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Sql.Rewriting
{
	internal partial class BooleanLiteral : global::Expressions.OptimizableNode
	{
		/// <summary>
		/// Only enabled is kept. The global state and options are passed in but not stored.
		/// </summary>
		public BooleanLiteral (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, bool enabled)
		{
			this.enabled = enabled;
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
		}

		public override global::Expressions.OptimizableNode Optimize (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep step, global::Expressions.ExpressionScope scope, Draritix.Sql.V2.OptimizerMode mode)
		{
			return this;
		}

		public override global::Expressions.OptimizableNode Clone (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return new BooleanLiteral(globalState, executionOptions, this.Enabled);
		}
	}

}
