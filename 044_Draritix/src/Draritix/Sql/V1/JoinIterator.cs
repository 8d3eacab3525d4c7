using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
	/// <summary>
	/// Join.
	/// </summary>
	internal partial class JoinIterator : FirehoseResultSet
	{
		private FirehoseResultSet leftFirehoseResultSet;
		private FirehoseResultSet rightFirehoseResultSet;
		private JoinDefinition join;

		private long onClauseFiltersPushed;

		/// <summary>
		/// The on clause of this join, kept to hand its conditions to the sides when the join type is
		/// converted. Null when this join was built without an on clause.
		/// </summary>
		private QueryObject onClauseQueryObject;

		/// <summary>
		/// Execution hints targeting joins. Hints which name a join set are matched against the alias of
		/// this join's right hand side.
		/// </summary>
		private JoinExecutionHint[] joinExecutionHints;

		/// <summary>
		/// Optimization goal of the query.
		/// </summary>
		private OptimizerGoal optimizerGoal;

		/// <summary>
		/// True while <see cref="ExtendMinimumFilterQueryObjectFromOnClause"/> distributes the filters of
		/// this join's own on clause; the conditions of the on clause on the side which is not preserved by
		/// an outer join are then also handed to the firehose of that side.
		/// </summary>
		private bool extendingFromOwnOnClause;

		/// <summary>
		/// Cache of resolved predicate fields.
		/// </summary>
		private List<Tuple<int, int>> predicateFieldCache;

		/// <summary>
		/// The maximum number of rows a join set materialization can use when no maximum number of rows has 
		/// been set for the query using SetFirehoseRowsMaximum.
		/// </summary>
		private static int defaultMaxNumberRowsJoinSet;

		/// <inheritdoc />
		protected override string GetPlanDescription(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			return $"{join.JoinType}{" join by"}";
		}

		/// <inheritdoc />
		protected override SqlExecutionStepKind GetPlanKind(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			return SqlExecutionStepKind.Join;
		}

		/// <inheritdoc />
		protected override string GetPlanAlgorithm(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			// Cross joins and table functions are reported before the predicate is examined, since
			// the right side is evaluated per outer row whatever the predicate holds.
			if (join.IsCrossJoin || rightFirehoseResultSet.IsTableFunction)
			{
				return "nested loop: the right side is evaluated per outer row";
			}

			if (Predicate == null)
			{
				return "nested loop: no predicate";
			}

			if (Predicate.UseFieldMatching)
			{
				// A join set hint naming the alias of the right side suppresses the reason why no
				// hash join is used.
				var joinSetHintedToSide =
					joinExecutionHints != null
					&& joinExecutionHints.OfType<JoinSetExecutionHint>().Any(
						_hint => SqlUtility.ColumnNameComparer.Equals(
							_hint.JoinAlias,
							rightFirehoseResultSet.Alias));

				var reasonHashJoinNotUsed =
					joinSetHintedToSide
						? null
						: GetFieldMatchingReasonHashJoinNotUsed(
							owner,
							executionOptions,
							this,
							"right side does not provide a merge candidate");

				return reasonHashJoinNotUsed == null
					? "index join on columns"
					: "index join on columns; " + reasonHashJoinNotUsed;
			}

			// For a full outer join no index join on expressions is offered as an alternative in
			// the description.
			return join.JoinType == JoinType.FullOuter
				? "nested loop: no equality of columns"
				: "nested loop, or index join on expressions when an equality of expressions qualifies on the rows";
		}

		/// <inheritdoc />
		protected override long? GetPlanEstimatedRows(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			return leftFirehoseResultSet.GetEstimatedRows(owner, executionOptions) * rightFirehoseResultSet.GetEstimatedRows(owner, executionOptions);
		}

		/// <summary>
		/// The cause rendered for a join which runs as a nested loop, derived from the facts this step
		/// recorded at run time: the number of predicate fields the index on expressions was refused on, and
		/// the switch itself.
		/// </summary>
		/// <param name="isRhsTableFunctionOrNestedSql">
		/// True when the right side has to be evaluated per outer row, which forces a nested loop before any
		/// other cause is taken into account.
		/// </param>
		/// <param name="sqlExecutionStep">The step of this join, carrying the recorded counters.</param>
		private string GetNestedLoopReason(
			bool isRhsTableFunctionOrNestedSql,
			SqlExecutionStep sqlExecutionStep)
		{
			if (isRhsTableFunctionOrNestedSql)
			{
				return "nested loop: the right side is evaluated per outer row";
			}

			if (Predicate == null)
			{
				return "nested loop: no predicate";
			}

			// A missing counter set or a missing counter counts as zero refusals.
			if ((sqlExecutionStep.CountersOrNull?[
				SqlExecutionCounterKind.IndexJoinsRefused] ?? 0) > 0)
			{
				return
					"nested loop: the index on expressions was refused on the rows";
			}

			return JoinOptimizationControl.DisableExpressionIndex
				? "nested loop: the index on expressions is switched off"
				: "nested loop: no equality of the two sides";
		}

		/// <inheritdoc />
		protected override IEnumerable<FirehoseResultSet> GetPlanSources(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			if (leftFirehoseResultSet != null)
			{
				yield return leftFirehoseResultSet;
			}

			if (rightFirehoseResultSet != null)
			{
				yield return rightFirehoseResultSet;
			}
		}

		/// <summary>
		/// The join definition; may be read by optimization operating code.
		/// </summary>
		internal JoinDefinition JoinDefinition => join;

		/// <summary>
		/// The left result set; may be read by optimization operating code.
		/// </summary>
		internal FirehoseResultSet LeftResultSet => leftFirehoseResultSet;

		/// <summary>
		/// The right result set; may be read by optimization operating code.
		/// </summary>
		internal FirehoseResultSet RightResultSet => rightFirehoseResultSet;

		/// <summary>
		/// Convert the join type in-place.
		/// </summary>
		/// <param name="joinType">New join type.</param>
		internal void ConvertJoinType(GlobalState owner, ExecutionOptions executionOptions, JoinType joinType)
		{
			var oldJoinType = join.JoinType;
			// The join definition is replaced before the on clause is distributed, so later pushes
			// and plan descriptions see the new join type.
			join = join.Create(joinType);

			// Conditions of the on clause which name one side only are handed to the firehose of that side
			// when the conversion newly makes the on clause reach that side.
			var queryObject = onClauseQueryObject;
			// Without a recorded on clause, or with one that has no filter groups, only the join
			// type changes.
			if (queryObject?.FilterGroups == null)
			{
				return;
			}

			// Conditions are handed on only when the new type reaches a side the old type did not;
			// a side already reached received them when the on clause was first distributed, so
			// handing them again would add them twice.
			var convertsToLeftPreserved = OnClauseReachesLeft(joinType) && !OnClauseReachesLeft(oldJoinType);
			var convertsToRightPreserved = OnClauseReachesRight(joinType) && !OnClauseReachesRight(oldJoinType);

			if (!convertsToLeftPreserved && !convertsToRightPreserved)
			{
				return;
			}

			var queryObjectLeft = new QueryObject();
			var queryObjectRight = new QueryObject();

			foreach (var filterGroup in queryObject.FilterGroups)
			{
				// Without leftOrRight, both sides are inspected.
				SetQueryObjectForFilterGroup(
					owner,
					executionOptions,
					filterGroup,
					queryObjectLeft,
					queryObjectRight,
					0,
					FilterSource.Join);
			}

			if (convertsToLeftPreserved && queryObjectLeft.HasAnyFilter)
			{
				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					$"Hand the conditions of the on clause of join '{Alias}', converted from {oldJoinType} to {joinType}, which name the left hand side '{leftFirehoseResultSet.Alias}' to its firehose.",
					"itgenjir297",
					LoggingLevel.Debug);

				leftFirehoseResultSet.ExtendMinimumFilterQueryObject(
					owner,
					executionOptions,
					queryObjectLeft,
					FilterSource.Join);
			}

			if (convertsToRightPreserved && queryObjectRight.HasAnyFilter)
			{
				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					$"Hand the conditions of the on clause of join '{Alias}', converted from {oldJoinType} to {joinType}, which name the right hand side '{rightFirehoseResultSet.Alias}' to its firehose.",
					"itgenjir298",
					LoggingLevel.Debug);

				rightFirehoseResultSet.ExtendMinimumFilterQueryObject(
					owner,
					executionOptions,
					queryObjectRight,
					FilterSource.Join);
			}
		}

		/// <summary>
		/// True when the conditions of the on clause of a join of this type are applied to the left hand
		/// side as filters before the join.
		/// </summary>
		private static bool OnClauseReachesLeft(JoinType? joinType) =>
			joinType == JoinType.Inner
			|| (joinType == JoinType.RightOuter && !JoinOptimizationControl.DisableOnClausePushDown);

		/// <summary>
		/// True when the conditions of the on clause of a join of this type are applied to the right hand
		/// side as filters before the join.
		/// </summary>
		private static bool OnClauseReachesRight(JoinType? joinType) =>
			joinType == JoinType.Inner
			|| (joinType == JoinType.LeftOuter && !JoinOptimizationControl.DisableOnClausePushDown);

		/// <summary>
		/// Predicate.
		/// </summary>
		public PredicateInformation Predicate
		{
			get;
			internal set;
		}

		/// <summary>
		/// Create a new instance.
		/// </summary>
		/// <param name="leftFirehoseResultSet">Left result set.</param>
		/// <param name="rightFirehoseResultSet">Right result set.</param>
		/// <param name="join">Join between both result sets.</param>
		/// <param name="joinExecutionHints">Execution hints targeting joins.</param>
		/// <param name="optimizerGoal">Optimization goal of the query.</param>
		public JoinIterator(
			GlobalState owner,
			ExecutionOptions executionOptions,
			Data.IProviderManager manager,
			FirehoseResultSet leftFirehoseResultSet,
			FirehoseResultSet rightFirehoseResultSet,
			JoinDefinition join,
			JoinExecutionHint[] joinExecutionHints,
			OptimizerGoal optimizerGoal)
			: base(
				owner,
				executionOptions,
				manager,
				null,
				ConcatFields(owner, executionOptions, leftFirehoseResultSet, rightFirehoseResultSet, join),
				false,
				null)
		{
			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Create {join.JoinType} join iterator with left hand side '{leftFirehoseResultSet.Alias}' and right hand side '{rightFirehoseResultSet.Alias}'.",
				"itgenjir072",
				LoggingLevel.Debug);

			this.leftFirehoseResultSet = leftFirehoseResultSet;
			this.rightFirehoseResultSet = rightFirehoseResultSet;
			this.join = join;
			this.joinExecutionHints = joinExecutionHints;
			this.optimizerGoal = optimizerGoal;
		}

		/// <inheritdoc />
		public override string DisplayName
		{
			get
			{
				var leftAlias = leftFirehoseResultSet.DisplayName;
				var rightAlias = rightFirehoseResultSet.DisplayName;

				// An empty or null display name of a side is replaced so the combined name always
				// shows both sides.
				if (string.IsNullOrEmpty(leftAlias))
				{
					leftAlias = "(left join)";
				}

				if (string.IsNullOrEmpty(rightAlias))
				{
					rightAlias = "(right join)";
				}

				return leftAlias + " > " + rightAlias;
			}
		}

		/// <inheritdoc />
		public override void ExtendMinimumFilterQueryObject(
			GlobalState owner,
			ExecutionOptions executionOptions,
			QueryObject queryObject,
			FilterSource filterSource)
		{
			// The base class gets the complete query object first; the split onto the sides
			// follows afterwards.
			base.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);

			// Split the filters into those on the left hand side and those on the right hand side.
			var queryObjectLeft = new QueryObject();
			var queryObjectRight = new QueryObject();

			if (queryObject != null
				&& queryObject.FilterGroups != null)
			{
				foreach (var filterGroup in queryObject.FilterGroups)
				{
					// Without leftOrRight, both sides are inspected.
					SetQueryObjectForFilterGroup(
						owner,
						executionOptions,
						filterGroup,
						queryObjectLeft,
						queryObjectRight,
						0,
						filterSource);
				}

				if (queryObjectLeft.HasAnyFilter
					|| queryObjectRight.HasAnyFilter)
				{
					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"Extend {join.JoinType} join '{Alias}' left '{leftFirehoseResultSet.Alias}' and right '{rightFirehoseResultSet.Alias}' hand side firehoses by additional filters in query object.",
						"itgenjir021",
						LoggingLevel.Debug);

					switch (join.JoinType)
					{
						// A full outer join falls through without handing filters to either side,
						// whatever their source.
						case JoinType.FullOuter:
							// Filters can not be applied to the firehoses of a full outer join, since
							// both sides are padded when no row qualifies.
							break;

						case JoinType.Inner:
							leftFirehoseResultSet.ExtendMinimumFilterQueryObject(
								owner,
								executionOptions,
								queryObjectLeft,
								filterSource);

							rightFirehoseResultSet.ExtendMinimumFilterQueryObject(
								owner,
								executionOptions,
								queryObjectRight,
								filterSource);

							break;

						case JoinType.LeftOuter:
							// Conditions of its own on clause on the preserved left hand side do not
							// remove rows of that side; these are padded instead.
							if (!ReferenceEquals(queryObject, onClauseQueryObject))
							{
								leftFirehoseResultSet.ExtendMinimumFilterQueryObject(
									owner,
									executionOptions,
									queryObjectLeft,
									filterSource);
							}

							// Only the conditions of its own on clause on the right hand side are handed
							// to the firehose of that side; other filters on that side would turn the
							// outer join into an inner join.
							if (extendingFromOwnOnClause
								&& queryObjectRight.HasAnyFilter)
							{
								JoinOptimizationControl.CountOnClauseFiltersPushed();
								Interlocked.Increment(ref onClauseFiltersPushed);

								DraritixTrace.WriteLine(
									owner,
									executionOptions,
									$"Hand the conditions of the on clause of {join.JoinType} join '{Alias}' which name the right hand side '{rightFirehoseResultSet.Alias}' only to its firehose.",
									"itgenjir294",
									LoggingLevel.Debug);

								rightFirehoseResultSet.ExtendMinimumFilterQueryObject(
									owner,
									executionOptions,
									queryObjectRight,
									filterSource);
							}
							break;

						// The left hand side of a right outer join is the side not preserved, so
						// it is handled like the right hand side of a left outer join.
						case JoinType.RightOuter:
							// Only the conditions of its own on clause on the left hand side are handed
							// to the firehose of that side; other filters on that side would turn the
							// outer join into an inner join.
							if (extendingFromOwnOnClause
								&& queryObjectLeft.HasAnyFilter)
							{
								JoinOptimizationControl.CountOnClauseFiltersPushed();
								Interlocked.Increment(ref onClauseFiltersPushed);

								DraritixTrace.WriteLine(
									owner,
									executionOptions,
									$"Hand the conditions of the on clause of {join.JoinType} join '{Alias}' which name the left hand side '{leftFirehoseResultSet.Alias}' only to its firehose.",
									"itgenjir295",
									LoggingLevel.Debug);

								leftFirehoseResultSet.ExtendMinimumFilterQueryObject(
									owner,
									executionOptions,
									queryObjectLeft,
									filterSource);
							}

							// Conditions of its own on clause on the preserved right hand side do not
							// remove rows of that side; these are padded instead.
							if (!ReferenceEquals(queryObject, onClauseQueryObject))
							{
								rightFirehoseResultSet.ExtendMinimumFilterQueryObject(
									owner,
									executionOptions,
									queryObjectRight,
									filterSource);
							}
							break;

						// Any join type other than full outer, inner, left outer or right outer
						// fails here, but only when at least one filter was split off for a side.
						default:
							throw new DraritixSystemException(
								owner,
								executionOptions,
								"itgensql068",
								StringifyFormat.FormatSafe("Unknown join type '{0}'.", join.JoinType));
					}
				}
				else
				{
					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"No additional filters applied to left '{leftFirehoseResultSet.Alias}' and right '{rightFirehoseResultSet.Alias}' hand side firehoses of {join.JoinType} join '{Alias}'.",
						"itgenjir022",
						LoggingLevel.Debug);
				}
			}
		}

		/// <summary>
		/// Extend the minimum criteria for this firehose by the filters of the on clause of this join.
		/// </summary>
		/// <remarks>
		/// Pushing (additional) filters from an on clause into the firehoses helps to let a remote query pass
		/// the filters on, reducing the number of gotten records.
		/// </remarks>
		/// <param name="queryObject">On clause of the join; null when no on clause was provided.</param>
		internal void ExtendMinimumFilterQueryObjectFromOnClause(
			GlobalState owner,
			ExecutionOptions executionOptions,
			QueryObject queryObject)
		{
			// The flag is set before the call so that the left outer and right outer branches of
			// ExtendMinimumFilterQueryObject can tell on clause filters from other filters.
			extendingFromOwnOnClause = !JoinOptimizationControl.DisableOnClausePushDown;
			// The on clause is kept so that ConvertJoinType can distribute it again when the join
			// type later changes.
			onClauseQueryObject = queryObject;

			try
			{
				ExtendMinimumFilterQueryObject(
					owner,
					executionOptions,
					queryObject,
					FilterSource.Join);
			}
			finally
			{
				extendingFromOwnOnClause = false;
			}
		}

		/// <summary>
		/// True when a filter on a column with this operator can be transferred to another column which is
		/// equal to it.
		/// </summary>
		private static bool IsTransferableOverEquality(CompareOperator compareOperator) =>
			compareOperator == CompareOperator.Equals
			|| compareOperator == CompareOperator.NotDistinctFrom
			|| compareOperator == CompareOperator.MoreThan
			|| compareOperator == CompareOperator.MoreThanOrEqual
			|| compareOperator == CompareOperator.LessThan
			|| compareOperator == CompareOperator.LessThanOrEqual
			|| compareOperator == CompareOperator.DistinctFrom
			|| compareOperator == CompareOperator.Between
			|| compareOperator == CompareOperator.In;

		/// <summary>
		/// Derive the filters implied by filters over columns which are compared to other columns by an
		/// equality within the same filter group.
		/// </summary>
		/// <param name="simpleFilters">Filters of the same filter group.</param>
		/// <param name="recursionLevel">Recursion level for trace output.</param>
		/// <returns>Derived filters.</returns>
		private static List<SimpleFilter> DeriveFiltersOverEqualColumns(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SimpleFilters simpleFilters,
			int recursionLevel)
		{
			var result = new List<SimpleFilter>();

			// At most 257 filters with a field are taken, one more than the accepted maximum, so
			// that a group over the limit is recognised without enumerating the whole group.
			List<SimpleFilter> filters = simpleFilters
				.Where(f => f.Field != null)
				.Take(257)
				.ToList();

			// Fewer than two filters cannot hold both an equality of columns and a filter to
			// transfer; more than 256 is refused because every filter can start its own breadth
			// first search over the equalities.
			if (filters.Count < 2
				|| filters.Count > 256)
			{	// Only 1 filter present or to many filters present to make an economic derivation.
				return result;
			}

			// Adjacency over equality of columns of the same data type.
			var neighbours = new Dictionary<DatabaseColumn, List<DatabaseColumn>>(
				TransformToExpression.DatabaseColumnInstanceComparer.Instance);

			void AddNeighbour(DatabaseColumn from, DatabaseColumn to)
			{
				if (!neighbours.TryGetValue(from, out var list))
				{
					list = new List<DatabaseColumn>();
					neighbours[from] = list;
				}

				list.Add(to);
			}

			foreach (var filter in filters)
			{
				// Only equalities between columns of the same .NET data type become edges, so a
				// derived filter never compares a value against a column of another type.
				if (filter.CompareOperator == CompareOperator.Equals
					&& filter.Value is DatabaseColumn columnRight
					&& filter.Field.DotnetDataType == columnRight.DotnetDataType
					&& filter.Field != columnRight) // No tautological equality which constrains no rows.
				{
					// Edges are added in both directions since an equality is symmetric; a filter
					// on either column can then reach the other.
					AddNeighbour(filter.Field, columnRight);
					AddNeighbour(columnRight, filter.Field);
				}
			}

			if (neighbours.Count == 0)
			{	// No equalities of columns present.
				return result;
			}

			// Derive filters over the equal columns by following the chains of equalities, applying the
			// condition of a filter to all columns which are reachable over equalities of columns.
			foreach (var filter in filters)
			{
				var column = filter.Field;

				// Filters comparing against a column are skipped, since these are the equalities
				// themselves; only filters against values are transferred to the reachable
				// columns.
				if (filter.Value is DatabaseColumn
					|| filter.Value2 is DatabaseColumn
					|| !IsTransferableOverEquality(filter.CompareOperator)
					|| !neighbours.ContainsKey(column))
				{	// Not a filter suitable for derivation.
					continue;
				}

				// Breadth first search over the equalities, starting at the column of the filter.
				var visited = new HashSet<DatabaseColumn>(
					TransformToExpression.DatabaseColumnInstanceComparer.Instance) { column };

				// The starting column is marked visited before the search, so no filter is ever
				// derived back onto the column it came from.
				var queue = new Queue<(DatabaseColumn Column, int Path)>(
					neighbours[column].Select(n => (n, 1)));

				while (queue.Count > 0)
				{
					var (current, path) = queue.Dequeue();

					// A column may be queued more than once through different chains; only its
					// first dequeue, which carries the shortest path, is handled.
					if (!visited.Add(current))
					{	// Already handled as target or visited through another path.
						continue;
					}

					// An equality filter over a single equality of columns merely repeats the equality
					// present in the query object.
					var isPresentAlready =
						path == 1
						&& filter.CompareOperator == CompareOperator.Equals;

					// Derived filters are checked against earlier results too, so two filters with
					// the same condition on columns that are equal to each other produce one
					// derived filter per target, not duplicates.
					if (!isPresentAlready
						&& !IsFilterPresent(
							filters.Concat(result),
							current,
							filter.CompareOperator,
							filter.Value,
							filter.Value2)
						&& current.DotnetDataType == column.DotnetDataType)
					{
						DraritixTrace.WriteLine(
							owner,
							executionOptions,
							$"Recursion level {recursionLevel:N0}: deriving filter '{current.NameWithSourceAlias} {filter.CompareOperator} {filter.Value}' over {path:N0} equalities of columns from '{filter}'.",
							"itgenjir083",
							LoggingLevel.Debug);

						ExpressionSimplificationControl.CountApplication("transitivity");
						result.Add(
							new SimpleFilter(
								owner,
								executionOptions,
								current,
								filter.CompareOperator,
								filter.Value,
								filter.Value2));
					}

					// Continue over the equalities of the column.
					if (neighbours.TryGetValue(current, out var next))
					{
						// Only columns not yet visited are queued; together with the check on
						// dequeue this keeps cycles of equalities from looping.
						foreach (var n in next.Where(n => !visited.Contains(n)))
						{
							queue.Enqueue((n, path + 1));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// True when the filter is already present in the filters.
		/// </summary>
		private static bool IsFilterPresent(
			IEnumerable<SimpleFilter> filters,
			DatabaseColumn column,
			CompareOperator compareOperator,
			object value,
			object value2) =>
			filters.Any(
				f =>
					f.Field != null
					&& f.CompareOperator == compareOperator
					&& string.Equals(f.Field.NameWithSourceAlias, column.NameWithSourceAlias, StringComparison.OrdinalIgnoreCase)
					&& Equals(f.Value, value)
					&& Equals(f.Value2, value2));
	}
}
