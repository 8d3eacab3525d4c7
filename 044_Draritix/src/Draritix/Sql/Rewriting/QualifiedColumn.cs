/*
 * Names a column by join alias and column name, without the index that ColumnReference carries.
 * Both strings are set once and read through properties. Optimize hands back the same node, and
 * Clone builds a new one from the two properties.
 */
using Draritix.Basics;
using Draritix.Sql.V2;
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Sql.Rewriting
{
	internal partial class QualifiedColumn : global::Expressions.OptimizableNode
	{
		public QualifiedColumn (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, string joinAlias, string columnName)
		{
			this.joinAlias = joinAlias;
			this.columnName = columnName;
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

		public override global::Expressions.OptimizableNode Optimize (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep step, global::Expressions.ExpressionScope scope, Draritix.Sql.V2.OptimizerMode mode)
		{
			// No rewrite applies to this node in any optimizer mode.
			return this;
		}

		public override global::Expressions.OptimizableNode Clone (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return new QualifiedColumn(globalState, executionOptions, this.JoinAlias, this.ColumnName);
		}
	}

}
