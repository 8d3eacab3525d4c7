/*
 * Stands for a column in an expression tree by join alias, column name and an optional numeric
 * index. The three values are fixed when the node is built and can only be read. Optimize gives
 * back the same node, and Clone builds a new node with the same alias, name and index.
 */
using Draritix.Basics;
using Draritix.Sql.V2;
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Sql.Rewriting
{
	internal partial class ColumnReference : global::Expressions.OptimizableNode
	{
		public ColumnReference (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, string joinAlias, string columnName, int? columnIndex)
		{
			this.joinAlias = joinAlias;
			this.columnName = columnName;
			// A null index stays null here and is passed on as null by Clone.
			this.columnIndex = columnIndex;
		}

		public string JoinAlias
		{
			get
			{
				return joinAlias;
			}
		}
		public string ColumnName
		{
			get
			{
				return columnName;
			}
		}
		public int? ColumnIndex
		{
			get
			{
				return columnIndex;
			}
		}

		public override global::Expressions.OptimizableNode Optimize (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep step, global::Expressions.ExpressionScope scope, Draritix.Sql.V2.OptimizerMode mode)
		{
			return this;
		}

		public override global::Expressions.OptimizableNode Clone (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return new ColumnReference(globalState, executionOptions, this.JoinAlias, this.ColumnName, this.ColumnIndex);
		}
	}

}
