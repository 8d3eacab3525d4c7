/*
 * Wraps one name as an expression node that Optimize leaves unchanged. The name is set in the
 * constructor, read through Name, and passed to a new node by Clone. The string itself is shared,
 * not duplicated.
 */
using Draritix.Basics;
using Draritix.Sql.V2;
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Sql.Rewriting
{
	internal partial class NamedReference : global::Expressions.OptimizableNode
	{
		public NamedReference (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, string name)
		{
			this.name = name;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public override global::Expressions.OptimizableNode Optimize (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep step, global::Expressions.ExpressionScope scope, Draritix.Sql.V2.OptimizerMode mode)
		{
			// Returning this leaves the same instance in the tree.
			return this;
		}

		public override global::Expressions.OptimizableNode Clone (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return new NamedReference(globalState, executionOptions, this.Name);
		}
	}

}
