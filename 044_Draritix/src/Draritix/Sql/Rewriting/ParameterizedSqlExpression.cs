/*
 * Holds the parts of a SQL query as separate strings (from, where, group by, order by, having),
 * plus an array of aliased columns, all fixed at construction. The base class's optimizer entry
 * points reach this node through the sealed OptimizeCore overrides. These forward to the hiding
 * Optimize methods, which return the same instance, so optimization leaves the node untouched.
 */
namespace Draritix.Sql.Rewriting
{
	using Antlr4.Runtime;
	using Draritix.Basics;
	using Draritix.Sql.V2;
	using System;

	internal sealed class ParameterizedSqlExpression : global::Expressions.NamedElement
	{
		private readonly string _fromClause;
		private readonly AliasedColumn[] _columns;
		private readonly string _whereClause;
		private readonly string _groupByClause;
		private readonly string _orderByClause;
		private readonly string _havingClause;

		public ParameterizedSqlExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, String fromClause, AliasedColumn[] columns, string whereClause, string groupByClause, string orderByClause, string havingClause)
			: base(owner, executionOptions, originalExpressionText)
		{
			_fromClause = fromClause;
			_columns = columns;
			_whereClause = whereClause;
			_groupByClause = groupByClause;
			_orderByClause = orderByClause;
			_havingClause = havingClause;
		}

		public String FromClause
		{
			get { return _fromClause; }
		}

		/// <summary>
		/// Returns the array passed to the constructor itself, so changes to its elements are seen
		/// through this node.
		/// </summary>
		public AliasedColumn[] Columns
		{
			get { return _columns; }
		}

		public string WhereClause
		{
			get { return _whereClause; }
		}

		public string GroupByClause
		{
			get { return _groupByClause; }
		}

		public string OrderByClause
		{
			get { return _orderByClause; }
		}

		public string HavingClause
		{
			get { return _havingClause; }
		}

		/// <summary>
		/// Hides the base method with a more specific return type, so callers holding this type get
		/// a ParameterizedSqlExpression back without a cast.
		/// </summary>
		new public ParameterizedSqlExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, global::Expressions.ExpressionScope scope, OptimizerMode mode)
		{
			return this;
		}

		protected sealed override global::Expressions.NamedElement OptimizeCore(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, global::Expressions.ExpressionScope scope, OptimizerMode mode)
		{
			return Optimize(owner, executionOptions, step, scope, mode);
		}

		new public ParameterizedSqlExpression Optimize(GlobalState owner, ExecutionOptions executionOptions)
		{
			return this;
		}

		protected sealed override global::Expressions.NamedElement OptimizeCore(GlobalState owner, ExecutionOptions executionOptions)
		{
			return Optimize(owner, executionOptions);
		}
	}
}
