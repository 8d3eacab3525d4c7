/*
 * Works out which filters, column lists and row limits can be handed to a query block's data
 * sources, and builds per-source requests from equalities in a block. PreparePushDown takes a
 * PartRequest for one block, maps each filter to exactly one output column, checks it with
 * GetPushDownExpression and CanPushDownFilter, narrows the column set using ORDER BY references,
 * and adds the limit only when CanPushDownLimit holds. BuildSourceRequests works from a block's
 * conditions and join expressions: it spreads known column values across equality pairs, then
 * gives each source its filters and the columns that GetUsedColumnsByAlias finds through
 * TryCollectColumns. The names set by SetPushDownColumns are shared state read later by
 * GetPushDownExpression. SourceHasColumn, constant evaluation and hierarchy expansion support
 * these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Dummy;

namespace Discretion2
{
    internal sealed partial class ExpressionEvaluator
    {
        /// <summary>
        /// Takes a factory rather than a string, so a message (such as a Describe method passed as
        /// a delegate) is only built when tracing is active for the push-down options.
        /// </summary>
        private static void WriteTrace(Func<string> messageFactory)
        {
            ExecutionOptions executionOptions = PushDownExecutionOptions;

            if (DraritixTrace.GetActive(globalState, executionOptions))
            {
                DraritixTrace.WriteLine(globalState, executionOptions, messageFactory(), "itgendmy063", LoggingLevel.Debug);
            }
        }

        internal void SetPushDownColumns(string[] columns)
        {
            // A null array gives an empty set, so GetPushDownExpression then never unwraps an
            // aggregate; lookups ignore case.
            registeredNames = new HashSet<string>(columns ?? Array.Empty<string>(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// For a column whose source is max or min over an argument and whose label was registered,
        /// returns the aggregate's argument, so the filter is applied to that argument; every other
        /// column returns its own source. Example: label "Total" registered with source max(amount)
        /// gives amount; label "Total" not registered gives max(amount).
        /// </summary>
        private Expression2 GetPushDownExpression(SelectColumn column)
        {
            if (column.Source is AggregateExpression aggregate
                && aggregate.Argument != null
                && (string.Equals(aggregate.Name, "max", StringComparison.OrdinalIgnoreCase) || string.Equals(aggregate.Name, "min", StringComparison.OrdinalIgnoreCase))
                && registeredNames.Contains(column.Label))
            {
                return aggregate.Argument;
            }

            return column.Source;
        }

        /// <summary>
        /// Rejects blocks with window functions, hierarchical clauses (LeftSide is the start
        /// condition in ExpandHierarchy), right or full joins, an aggregate without grouping,
        /// expressions whose columns cannot be collected, and any row-number or level use.
        /// isAggregateArgument is true when the expression came from unwrapping min or max.
        /// </summary>
        private static bool CanPushDownFilter(QueryPart part, Expression2 expression, bool isAggregateArgument)
        {
            if (part.WindowFunctions.Count > 0
                || part.RightSide != null
                || part.LeftSide != null
                || part.Sources.Any(source => source.JoinType == JoinKind.Right || source.JoinType == JoinKind.Full))
            {
                return false;
            }

            bool isGrouped = part.GroupBy.Count > 0 || part.GroupingSets != null;

            // An aggregate with no grouping folds all input rows into one, so removing input rows
            // would change that single result.
            if (part.HasAggregate && !isGrouped)
            {
                return false;
            }

            List<ColumnReference> columns = new List<ColumnReference>();

            if (!CollectColumnReferences(expression, columns))
            {
                return false;
            }

            // Row numbers and levels depend on which rows reach the block, so filtering earlier
            // would change them.
            if (part.Columns.Any(column => column.Source != null && ReferencesRownumOrLevel(column.Source))
                || part.Where != null && ReferencesRownumOrLevel(part.Where))
            {
                return false;
            }

            // For grouped blocks every grouping set must contain either the whole expression or
            // each column it references. Example: GROUP BY a, b with a filter on a + b passes
            // because a and b are both in the set; GROUPING SETS ((a), (b)) with a filter on a
            // fails on the second set. Unwrapped aggregate arguments skip this check.
            if (isGrouped && !isAggregateArgument)
            {
                List<List<Expression2>> groupingSets = part.GroupingSets;

                if (groupingSets == null)
                {
                    // A plain GROUP BY is treated as a single grouping set.
                    groupingSets = new List<List<Expression2>>();
                    groupingSets.Add(part.GroupBy);
                }

                return groupingSets.All(set =>
                    set.Any(item => item.Key == expression.Key)
                    || columns.All(column => set.Any(item => item.Key == column.Key)));
            }

            return true;
        }

        /// <summary>
        /// A limit is passed down only for one block with no ORDER BY, DISTINCT, window function,
        /// aggregate, grouping, offset, hierarchical clause, right or full join, and no row-number
        /// or level reference; any of these could make the first N source rows differ from the
        /// first N result rows.
        /// </summary>
        private static bool CanPushDownLimit(QueryDefinition query, QueryPart part)
        {
            if (query.Blocks.Count == 1
                && query.OrderBy.Count == 0
                && !part.Distinct
                && part.WindowFunctions.Count == 0
                && !part.HasAggregate
                && part.GroupBy.Count == 0
                && part.GroupingSets == null
                && part.Offset == null
                && part.RightSide == null
                && part.LeftSide == null)
            {
                if (!part.Sources.Any(source => source.JoinType == JoinKind.Right || source.JoinType == JoinKind.Full))
                {
                    if (!part.Columns.Any(column => column.Source != null && ReferencesRownumOrLevel(column.Source)))
                    {
                        return part.Where == null || !ReferencesRownumOrLevel(part.Where);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when there is no request, the request is empty, a block has unresolved
        /// columns, or nothing could be pushed; otherwise the PreparedPart holds pushed filters,
        /// column names and row limit.
        /// </summary>
        private PreparedPart PreparePushDown(QueryDefinition query, int partIndex, PartRequest request)
        {
            PlanContext context = new PlanContext();
            context.query = query;
            context.partIndex = partIndex;
            context.request = request;

            if (context.request == null || context.request.IsEmpty)
            {
                return null;
            }

            QueryPart part = context.query.Blocks[context.partIndex];
            context.prepared = new PreparedPart();
            // The first block's column count fixes the range of output positions a filter is
            // matched against.
            context.width = context.query.Blocks[0].Columns.Count;

            if (!context.query.Blocks.All(context.AllColumnsResolved))
            {
                return null;
            }

            foreach (ColumnFilter filter in context.request.Filters)
            {
                ColumnFilterMatcher matcher = new ColumnFilterMatcher();
                matcher.Preparer = context;
                matcher.filter = filter;

                List<int> positions = Enumerable.Range(0, matcher.Preparer.width).Where(matcher.MatchesColumn).ToList();

                // A filter is pushed only when it matches exactly one output position; zero or
                // several matches drop it.
                if (positions.Count == 1)
                {
                    Expression2 expression = GetPushDownExpression(part.Columns[positions[0]]);

                    // The third argument is true only when GetPushDownExpression returned an
                    // unwrapped argument instead of the column's own source.
                    if (expression != null && CanPushDownFilter(part, expression, !ReferenceEquals(expression, part.Columns[positions[0]].Source)))
                    {
                        matcher.Preparer.prepared.Expressions.Add(new PushedFilter(expression, matcher.filter));
                    }
                }
            }

            // Column narrowing applies only to a single non-distinct block, where requested names
            // map straight onto output columns.
            if (context.request.Columns != null && context.query.Blocks.Count == 1 && !part.Distinct)
            {
                // Labels must be unique ignoring case. Example: two columns both labelled "id"
                // give one distinct label against a width of 2, so no narrowing happens.
                if (part.Columns.Select(column => column.Label).Distinct(StringComparer.OrdinalIgnoreCase).Count() == context.width)
                {
                    HashSet<string> columnNames = new HashSet<string>(context.request.Columns, StringComparer.OrdinalIgnoreCase);

                    // Columns referenced by ORDER BY are added to the requested ones; an
                    // ExcludedExpression or an item whose columns cannot be collected sets
                    // columnNames to null, which leaves all columns requested.
                    foreach ((Expression2, bool) orderItem in context.query.OrderBy)
                    {
                        Expression2 orderExpression = orderItem.Item1;
                        List<(ColumnReference, bool)> referenced = new List<(ColumnReference, bool)>();

                        if (orderExpression is ExcludedExpression || !TryCollectColumns(orderExpression, referenced, false))
                        {
                            columnNames = null;
                            break;
                        }

                        columnNames.UnionWith(referenced.Select(x => x.Item1.ColumnName));
                    }

                    context.prepared.ColumnNames = columnNames;
                }
            }

            if (context.request.Limit.HasValue && CanPushDownLimit(context.query, part))
            {
                context.prepared.RowLimit = context.request.Limit;
            }

            WriteTrace(context.Describe);

            // Each of the three outcomes alone is enough to return the prepared part.
            if (context.prepared.Expressions.Count != 0 || context.prepared.ColumnNames != null || context.prepared.RowLimit.HasValue)
            {
                return context.prepared;
            }

            return null;
        }

        /// <summary>
        /// Walks an expression tree and appends each ColumnReference with the current nested flag;
        /// returns false when any branch cannot be walked. The subquery of a LookupExpression is
        /// walked with nested set to true, so its references are marked as inner. In the default
        /// case a null child list makes the whole walk fail, so an expression type with no
        /// GetChildren result blocks collection.
        /// </summary>
        private static bool TryCollectColumns(Expression2 expression, List<(ColumnReference, bool)> columns, bool nested)
        {
            switch (expression)
            {
                case ColumnReference reference:
                    columns.Add((reference, nested));
                    return true;

                case AggregateExpression aggregate:
                    return (aggregate.Argument == null || TryCollectColumns(aggregate.Argument, columns, nested))
                        && aggregate.ExtraArguments.All(argument => TryCollectColumns(argument, columns, nested))
                        && aggregate.OrderKeys.All(x => TryCollectColumns(x.Item1, columns, nested));

                case GroupingExpression grouping:
                    return TryCollectColumns(grouping.Argument, columns, nested);

                case ListExpression list:
                    return list.Operands.All(operand => TryCollectColumns(operand, columns, nested));

                case LookupExpression lookup:
                    return (lookup.LeftOperand == null || TryCollectColumns(lookup.LeftOperand, columns, nested))
                        && TryCollectColumns(lookup.Subquery, columns, true);

                default:
                    IEnumerable<Expression2> children = expression.GetChildren();
                    return children != null && children.All(child => TryCollectColumns(child, columns, nested));
            }
        }

        /// <summary>
        /// Query overload: common tables and source scopes are walked as nested; blocks with
        /// hierarchical clauses, their own ORDER BY or wildcard columns make the walk fail, since
        /// their column use cannot be listed.
        /// </summary>
        private static bool TryCollectColumns(QueryDefinition query, List<(ColumnReference, bool)> columns, bool nested)
        {
            foreach (QueryDefinition subquery in query.CommonTables.Values)
            {
                if (!TryCollectColumns(subquery, columns, true))
                {
                    return false;
                }
            }

            foreach (QueryPart part in query.Blocks)
            {
                if (part.RightSide != null
                    || part.LeftSide != null
                    || part.OrderBy.Count > 0
                    || part.Columns.Any(column => column.IsWildcard))
                {
                    return false;
                }

                // Output columns, WHERE, offset, GROUP BY and grouping-set items are visited
                // together; absent WHERE or offset entries are null and skipped by the null check.
                IEnumerable<Expression2> expressions = part.Columns
                    .Select(column => column.Source)
                    .Concat(new Expression2[] { part.Where, part.Offset })
                    .Concat(part.GroupBy);

                IEnumerable<Expression2> groupingExpressions = part.GroupingSets?.SelectMany(set => set) ?? Enumerable.Empty<Expression2>();

                foreach (Expression2 expression in expressions.Concat(groupingExpressions))
                {
                    if (expression != null && !TryCollectColumns(expression, columns, nested))
                    {
                        return false;
                    }
                }

                foreach (ColumnSource source in part.Sources)
                {
                    if (source.JoinExpression != null && !TryCollectColumns(source.JoinExpression, columns, nested)
                        || !source.Expressions.All(expression => TryCollectColumns(expression, columns, nested))
                        || source.Scope != null && !TryCollectColumns(source.Scope, columns, true))
                    {
                        return false;
                    }
                }
            }

            // The query's ORDER BY is visited last, after every block passed.
            return query.OrderBy.All(x => TryCollectColumns(x.Item1, columns, nested));
        }

        /// <summary>
        /// Returns a map from table alias to the column names used under that alias, or null when
        /// the walk fails or a non-nested reference has no alias and so cannot be attributed. The
        /// block is wrapped in a temporary single-block query, with the order items as its ORDER
        /// BY, so the query walker covers them too. Example: t.a, t.b and u.c give {t: {a, b}, u:
        /// {c}}.
        /// </summary>
        private static Dictionary<string, HashSet<string>> GetUsedColumnsByAlias(QueryPart part, List<Expression2> order)
        {
            List<(ColumnReference, bool)> columns = new List<(ColumnReference, bool)>();
            QueryDefinition query = new QueryDefinition();
            query.Blocks.Add(part);

            if (order != null)
            {
                foreach (Expression2 expression in order)
                {
                    query.OrderBy.Add((expression, false));
                }
            }

            if (!TryCollectColumns(query, columns, false))
            {
                return null;
            }

            Dictionary<string, HashSet<string>> result = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

            foreach ((ColumnReference reference, bool nested) in columns)
            {
                if (reference.TableAlias == null)
                {
                    // Unqualified references inside nested queries are skipped; qualified nested
                    // ones are still counted under their alias.
                    if (nested)
                    {
                        continue;
                    }

                    return null;
                }

                if (!result.TryGetValue(reference.TableAlias, out HashSet<string> names))
                {
                    result[reference.TableAlias] = names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                }

                names.Add(reference.ColumnName);
            }

            return result;
        }

        /// <summary>
        /// Returns one slot per source, where null means no request for that source. Schemas act as
        /// aliases: an empty or duplicate schema stops early with every slot still null.
        /// </summary>
        private PartRequest[] BuildSourceRequests(QueryPart part, List<Expression2> conditions, List<Expression2> order, Environment2 environment)
        {
            PartBuildState state = default;
            state.part = part;
            state.env = environment;

            PartRequest[] requests = new PartRequest[state.part.Sources.Count];
            state.index = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < state.part.Sources.Count; i++)
            {
                if (state.part.Sources[i].Schema.Length == 0 || !state.index.TryAdd(state.part.Sources[i].Schema, i))
                {
                    return requests;
                }
            }

            // known holds column values that hold for the whole block; OwnValues holds values that
            // apply only to one source's join; pairs holds column pairs tagged with -1 for block
            // conditions or the source index for that source's join expression.
            state.known = new Dictionary<string, (string, object)>(StringComparer.OrdinalIgnoreCase);
            state.OwnValues = new Dictionary<string, (string, object)>[state.part.Sources.Count];
            state.pairs = new List<(ColumnReference, ColumnReference, int)>();

            for (int i = 0; i < state.OwnValues.Length; i++)
            {
                state.OwnValues[i] = new Dictionary<string, (string, object)>(StringComparer.OrdinalIgnoreCase);
            }

            foreach (Expression2 condition in conditions)
            {
                CollectJoinConditions(condition, -1, ref state);
            }

            for (int i = 0; i < state.part.Sources.Count; i++)
            {
                Expression2 joinExpression = state.part.Sources[i].JoinExpression;

                if (joinExpression != null)
                {
                    List<Expression2> joinConditions = new List<Expression2>();
                    // Each join expression is broken into a list of items, each fed to
                    // CollectJoinConditions with the index of the source that owns the join.
                    CollectColumnReferences(joinExpression, joinConditions);

                    foreach (Expression2 joinCondition in joinConditions)
                    {
                        CollectJoinConditions(joinCondition, i, ref state);
                    }
                }
            }

            // Values spread along pairs in both directions until a pass adds nothing, for at most
            // 8 passes. Example: with a.x = 5 known and block pairs (a.x, b.y) and (b.y, c.z), the
            // first pass gives b.y = 5 and c.z = 5 through the updated dictionary; a longer chain
            // would stop at the pass limit.
            bool changed = true;

            for (int pass = 0; changed && pass < 8; pass++)
            {
                changed = false;

                foreach ((ColumnReference first, ColumnReference second, int sourceIndex) in state.pairs)
                {
                    foreach ((ColumnReference from, ColumnReference to) in new[] { (first, second), (second, first) })
                    {
                        if (state.known.TryGetValue(QualifiedKey(from), out (string, object) value) && from.TableAlias != null && to.TableAlias != null)
                        {
                            int target = state.index[to.TableAlias];

                            // Values from block conditions or InnerAlternate and FullAlternate
                            // joins become known block-wide. Otherwise a value is only kept when
                            // the pair belongs to the target source's own join and comes from a
                            // different source, and it is stored in that source's OwnValues so it
                            // filters only that source.
                            if (sourceIndex < 0
                                || state.part.Sources[sourceIndex].JoinType == JoinKind.InnerAlternate
                                || state.part.Sources[sourceIndex].JoinType == JoinKind.FullAlternate)
                            {
                                changed |= state.known.TryAdd(QualifiedKey(to), (to.ColumnName, value.Item2));
                            }
                            else if (sourceIndex == target && state.index[from.TableAlias] != target)
                            {
                                changed |= state.OwnValues[target].TryAdd(QualifiedKey(to), (to.ColumnName, value.Item2));
                            }
                        }
                    }
                }
            }

            Dictionary<string, HashSet<string>> usedColumns = null;
            bool usedColumnsDetermined = false;

            for (int i = 0; i < state.part.Sources.Count; i++)
            {
                SourceBuildState sourceState = new SourceBuildState();
                sourceState.source = state.part.Sources[i];

                // Sources with a Name, with neither scope nor alias, or aliased dual or sys.dual
                // get no request.
                if (sourceState.source.Name != null
                    || sourceState.source.Scope == null && sourceState.source.Alias == null
                    || string.Equals(sourceState.source.Alias, "dual", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(sourceState.source.Alias, "sys.dual", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Entries are matched by keys whose text starts with the source's lower-case
                // schema and a dot.
                string prefix = sourceState.source.Schema.ToLowerInvariant() + ".";
                sourceState.filters = new List<ColumnFilter>();

                foreach (KeyValuePair<string, (string, object)> entry in state.known.Concat(state.OwnValues[i]))
                {
                    // Known values come before own values, and only the first value per column
                    // name is kept, ignoring case.
                    if (entry.Key.StartsWith(prefix, StringComparison.Ordinal)
                        && !sourceState.filters.Any(filter => string.Equals(filter.ColumnName, entry.Value.Item1, StringComparison.OrdinalIgnoreCase)))
                    {
                        sourceState.filters.Add(new ColumnFilter(entry.Value.Item1, entry.Value.Item2, null, null));
                    }
                }

                // Used columns are computed once, and only if some source gets past the skip test
                // above.
                if (!usedColumnsDetermined)
                {
                    usedColumns = GetUsedColumnsByAlias(state.part, order);
                    usedColumnsDetermined = true;
                }

                // A null column set leaves the source's columns unrestricted.
                sourceState.columns = usedColumns != null && usedColumns.TryGetValue(sourceState.source.Schema, out HashSet<string> columns) ? columns : null;

                WriteTrace(sourceState.Describe);

                if (sourceState.filters.Count > 0 || sourceState.columns != null)
                {
                    requests[i] = new PartRequest(sourceState.filters, sourceState.columns, null);
                }
            }

            return requests;
        }

        /// <summary>
        /// Returns the schema of the one source that has the column; null when any source's answer
        /// is unknown, when two sources have it, or when none has it.
        /// </summary>
        private static string FindSourceAlias(ColumnReference reference, QueryPart part, Environment2 environment)
        {
            string alias = null;

            foreach (ColumnSource source in part.Sources)
            {
                bool? hasColumn = SourceHasColumn(source, reference.ColumnName, environment);

                if (!hasColumn.HasValue)
                {
                    return null;
                }

                if (hasColumn.Value)
                {
                    if (alias != null)
                    {
                        return null;
                    }

                    alias = source.Schema;
                }
            }

            return alias;
        }

        /// <summary>
        /// Gives the first block's labels, or null when there are no blocks or a wildcard makes the
        /// names unknown.
        /// </summary>
        private static IEnumerable<string> GetOutputColumnNames(QueryDefinition query)
        {
            if (query.Blocks.Count != 0 && !query.Blocks[0].Columns.Any(column => column.IsWildcard))
            {
                return query.Blocks[0].Columns.Select(column => column.Label);
            }

            return null;
        }

        /// <summary>
        /// Three-way answer: true or false when the column list is known, null when it cannot be
        /// determined. Scopes and environment scopes use their output labels; known tables are
        /// checked directly; otherwise a compiled view definition is tried.
        /// </summary>
        private static bool? SourceHasColumn(ColumnSource source, string name, Environment2 environment)
        {
            if (source.Name != null)
            {
                return null;
            }

            IEnumerable<string> columns;

            if (source.Scope != null)
            {
                columns = GetOutputColumnNames(source.Scope);
            }
            else
            {
                if (source.Alias == null)
                {
                    return null;
                }

                if (string.Equals(source.Alias, "dual", StringComparison.OrdinalIgnoreCase) || string.Equals(source.Alias, "sys.dual", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if (environment.Scopes.TryGetValue(source.Alias, out QueryDefinition definition))
                {
                    columns = GetOutputColumnNames(definition);
                }
                else
                {
                    string tableName = environment.Context.Replica.HasTable(source.Alias)
                        ? source.Alias
                        : environment.Context.Replica.HasTable(source.Alias + "_v")
                            ? source.Alias + "_v"
                            : null;

                    if (tableName != null)
                    {
                        // A table column also matches when prefixed by the primary key name's part
                        // before its first underscore. Example: primary key "cust_id" gives prefix
                        // "cust", so name "name" matches column "cust_name". Without a primary key
                        // the prefix is empty and the second test compares against "_" plus the
                        // name.
                        string prefix = environment.Context.Replica.PrimaryKey(tableName)?.Split('_')[0] ?? string.Empty;

                        return environment.Context.Replica.Columns(tableName).Any(column =>
                            string.Equals(column, name, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(column, prefix + "_" + name, StringComparison.OrdinalIgnoreCase));
                    }

                    ExpressionEvaluator evaluator = DummyEstateViewDefinitions.GetCompiledQuery(source.Alias, environment.Context.Replica.DataFolders);
                    columns = evaluator == null ? null : GetOutputColumnNames(evaluator.Definition);
                }
            }

            if (columns != null)
            {
                return columns.Any(column => string.Equals(column, name, StringComparison.OrdinalIgnoreCase));
            }

            return null;
        }

        /// <summary>
        /// Returns true only for a non-null normalized value; the listed exception types give
        /// false, while any other exception propagates to the caller.
        /// </summary>
        private static bool TryEvaluateConstant(Expression2 expression, Environment2 environment, out object value)
        {
            try
            {
                value = NormalizeValue(expression.EvaluateChecked(environment));
                return value != null;
            }
            catch (Exception ex) when (ex is EvaluationException
                                       || ex is InvalidCastException
                                       || ex is FormatException
                                       || ex is OverflowException
                                       || ex is ArgumentException
                                       || ex is NullReferenceException
                                       || ex is IndexOutOfRangeException
                                       || ex is KeyNotFoundException
                                       || ex is InvalidOperationException
                                       || ex is DivideByZeroException)
            {
                value = null;
                return false;
            }
        }

        private static object BoxBoolean(bool value)
        {
            // Returns one of two stored boxed objects, so repeated results reuse the same
            // instances instead of boxing again.
            return value ? boxedTrue : boxedFalse;
        }

        /// <summary>
        /// A non-boolean or false result stops with false; an empty list gives true; exceptions
        /// from evaluation are not caught.
        /// </summary>
        private static bool AllTrue(List<Expression2> conditions, Environment2 environment)
        {
            foreach (Expression2 condition in conditions)
            {
                object result = condition.EvaluateChecked(environment);

                if (!(result is bool isTrue) || !isTrue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For each input tuple, evaluates the start condition with that tuple as the current row,
        /// and expands only tuples where it yields true, beginning at level 1 with a path holding
        /// just that row. The environment's PlanByRow points at a map keyed by array identity, and
        /// the current row is restored afterwards.
        /// </summary>
        private static List<RowSource[]> ExpandHierarchy(QueryPart part, Environment2 environment, List<RowSource[]> tuples)
        {
            HierarchyExpander expander = new HierarchyExpander();
            expander.part = part;
            expander.tuples = tuples;
            expander.env = environment;
            expander.hierarchy = new Dictionary<RowSource[], HierarchyPath>(ReferenceRowComparer.Instance);
            expander.produced = new List<RowSource[]>();
            // usesLevel is true only when the right-side expression references the level.
            expander.usesLevel = expander.part.RightSide != null && ReferencesLevel(expander.part.RightSide);

            RowSource[] previousRow = expander.env.CurrentRow;
            expander.env.PlanByRow = expander.hierarchy;

            foreach (RowSource[] tuple in expander.tuples)
            {
                expander.env.CurrentRow = tuple;
                expander.env.CurrentPath = null;

                if (expander.part.LeftSide != null)
                {
                    object start = expander.part.LeftSide.EvaluateChecked(expander.env);

                    if (!(start is bool isStart) || !isStart)
                    {
                        continue;
                    }
                }

                // Array.Clone is shallow, so the expanded row is a new array holding the same
                // RowSource objects as the input tuple.
                RowSource[] row = (RowSource[])tuple.Clone();
                expander.Expand(row, new HierarchyPath(1, null, new List<RowSource[]> { row }));
            }

            expander.env.CurrentRow = previousRow;
            expander.env.CurrentPath = null;

            return expander.produced;
        }

        /// <summary>
        /// A row counts as present only when some path entry has the same length and holds the very
        /// same RowSource object at each position; equal-looking but distinct objects do not match.
        /// </summary>
        private static bool PathContains(List<RowSource[]> path, RowSource[] candidate)
        {
            foreach (RowSource[] row in path)
            {
                if (row.Length == candidate.Length)
                {
                    bool same = true;

                    for (int i = 0; i < row.Length && same; i++)
                    {
                        same = ReferenceEquals(row[i], candidate[i]);
                    }

                    if (same)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on the text of the expression's key, so any occurrence of the marker anywhere in
        /// the key counts, nested uses included.
        /// </summary>
        private static bool ReferencesLevel(Expression2 expression)
        {
            return expression.Key.Contains("col:.level");
        }
    }
}
