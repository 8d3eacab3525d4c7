/*
 * Helper types for running one query part: a nested-loop join over row sources, with per-source
 * filters and optional hash lookups, outer-join padding, filtering of joined tuples, hierarchical
 * expansion of tuples, and building of named output rows. Expressions read their inputs from a
 * shared Environment2, so each step sets CurrentRow, CurrentTuple or CurrentPath before it
 * evaluates anything. JoinExecution.Join first prepares a memoized plan for every source after the
 * first through GetStage. It then recurses through JoinStage, adds the unmatched rows of right and
 * full joins, and expands the hierarchy when asked. The small classes hold the state that LINQ
 * predicates and sort-key selectors need.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2
{
    internal sealed partial class ExpressionEvaluator
    {
        private enum MatchMode
        {
            First,
            FirstAlternate,
            Second,
            SecondAlternate
        }

        /// <summary>
        /// JoinStage pads a NULL for an unmatched Left or Full source. Join keeps match flags only
        /// for Right and Full sources, so Inner and the alternate members get neither treatment.
        /// </summary>
        private enum JoinKind
        {
            Inner,
            InnerAlternate,
            /// <summary>
            /// left outer
            /// </summary>
            Left,
            Right,
            Full,
            FullAlternate
        }

        private enum ExecutionPhase
        {
            Initial,
            InitialAlternate,
            Final
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct UpperKey
        {
            public int Position;

            public string upper;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct PartBuildState
        {
            public QueryPart part;

            public Environment2 env;

            public Dictionary<string, int> index;

            public Dictionary<string, (string, object)> known;

            public Dictionary<string, (string, object)>[] OwnValues;

            public List<(ColumnReference, ColumnReference, int)> pairs;
        }

        /// <summary>
        /// Passed by ref into JoinStage, so the recursion updates the counters and the shared tuple
        /// in place instead of on a copy of the struct.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct JoinState
        {
            public int count;

            public List<RowSource[]> joined;

            /// <summary>
            /// One working array reused through the whole join; only completed tuples are cloned
            /// into joined.
            /// </summary>
            public RowSource[] tuple;

            public ExpressionPlan[] stages;

            /// <summary>
            /// One flag array per source, sized to its rows, and only for Right or Full sources;
            /// element 0 and all other sources stay null.
            /// </summary>
            public bool[][] rightMatched;

            /// <summary>
            /// Count of partial tuples made at each position, NULL-padded ones included; JoinStage
            /// throws once a position passes 300000.
            /// </summary>
            public int[] made;
        }

        private sealed partial class Projections
        {
            internal Expression2 SelectSecond((Expression2, Expression2) x) => x.Item2;

            internal string GetName(Expression2 expression) => expression.Key;

            internal HierarchyState WrapTuples(RowSource[] tuple) => new HierarchyState { CurrentRow = tuple };

            internal string GetColumnName(SelectColumn column) => column.Label;

            internal string GetFilterName(ColumnFilter filter) => filter.ColumnName;

            internal string GetFilterKey(ColumnFilter filter) => filter.ColumnName;
        }

        private sealed class PlanContext
        {
            public int width;

            public QueryDefinition query;

            public int partIndex;

            public PartRequest request;

            public PreparedPart prepared;

            /// <summary>
            /// True only when the part has exactly width columns and every one is a concrete
            /// expression: no wildcard and a non-null Source.
            /// </summary>
            internal bool AllColumnsResolved(QueryPart part) => part.Columns.Count == width && part.Columns.All(column => !column.IsWildcard && column.Source != null);

            /// <summary>
            /// Diagnostic text. It shows at most the first three column labels of the block, and
            /// "all" when no column list was requested.
            /// </summary>
            internal string Describe() => $"prepare {string.Join(",", query.Blocks[partIndex].Columns.Take(3).Select(column => column.Label))}... filters={string.Join(",", request.Filters.Select(filter => filter.ColumnName))} terms={prepared.Expressions.Count} needed={prepared.ColumnNames?.Count.ToString(CultureInfo.InvariantCulture) ?? "all"} limit={prepared.RowLimit}";
        }

        private sealed class ColumnFilterMatcher
        {
            public ColumnFilter filter;

            public PlanContext Preparer;

            /// <summary>
            /// Compares the filter's column name, ignoring case, with the label at that index in
            /// the first block only.
            /// </summary>
            internal bool MatchesColumn(int index) => string.Equals(Preparer.query.Blocks[0].Columns[index].Label, filter.ColumnName, StringComparison.OrdinalIgnoreCase);
        }

        private sealed class SourceBuildState
        {
            public ColumnSource source;

            public List<ColumnFilter> filters;

            public HashSet<string> columns;

            internal string Describe() => $"source {source.Schema} ({source.Alias ?? "sub"}) filters={string.Join(",", filters.Select(filter => filter.ColumnName))} columns={columns?.Count.ToString(CultureInfo.InvariantCulture) ?? "all"}";
        }

        /// <summary>
        /// Whether a path holds a copy of the tuple: the same row sources in the same places.
        /// </summary>
        private static bool ContainsOccurrence(List<RowSource[]> path, RowSource[] tuple) => path.Any(row => row.SequenceEqual(tuple));

        private sealed class HierarchyExpander
        {
            /// <summary>
            /// Arrays use reference equality as keys, so each cloned occurrence gets its own entry
            /// even when an equal tuple is reached by another path.
            /// </summary>
            public Dictionary<RowSource[], HierarchyPath> hierarchy;

            /// <summary>
            /// Filled in pre-order: a parent is added before any of its children, and siblings
            /// follow the ORDER BY keys.
            /// </summary>
            public List<RowSource[]> produced;

            public QueryPart part;

            public List<RowSource[]> tuples;

            /// <summary>
            /// When set, the ancestor cycle check is skipped and only the depth limit ends the
            /// recursion.
            /// </summary>
            public bool usesLevel;

            public Environment2 env;

            /// <summary>
            /// Created on first use and reused for every later candidate.
            /// </summary>
            public Func<(Expression2, bool), object> ValueSelector;

            internal void Expand(RowSource[] occurrence, HierarchyPath path)
            {
                hierarchy[occurrence] = path;
                produced.Add(occurrence);
                
                // Depth 500 bounds the recursion. Without a RightSide condition no child can be
                // found, so the occurrence is a leaf.
                if (path.Depth>= 500 || 
                    part.RightSide == null)
                {
                    return;
                }

                var reachable = new List<(RowSource[], object[])>();
                // Path used while testing candidates: one level deeper, with the current
                // occurrence as parent, but the ancestors not yet extended.
                var level     = new HierarchyPath(path.Depth + 1, occurrence, path.Ancestors);
                foreach (var candidate in tuples)
                {
                    // Skips a candidate already on the ancestor path, compared by content, so a
                    // cyclic hierarchy does not loop.
                    if (usesLevel || !ContainsOccurrence(path.Ancestors, candidate))
                    {
                        env.CurrentRow = candidate;
                        env.CurrentTuple = occurrence;
                        env.CurrentPath = level;

                        // A null or non-boolean result counts as no match.
                        var hit = part.RightSide.EvaluateChecked(env) is bool hx && hx;

                        // Cleared before the order keys are evaluated, so the keys see the
                        // candidate row and the level path but no parent tuple.
                        env.CurrentTuple = null;

                        if (hit)
                        {
                            var keys = part.OrderBy.Select(ValueSelector ??= new Func<(Expression2, bool), object>(EvaluateSelector)).ToArray();

                            reachable.Add((candidate, keys));
                        }
                    }
                }

                IEnumerable<(RowSource[], object[])> ordered = reachable;

                if (part.OrderBy.Count > 0)
                {
                    IOrderedEnumerable<(RowSource[], object[])> optic = null;

                    for (var s = 0; s < part.OrderBy.Count; s++)
                    {
                        // A new selector per key, so each delegate reads its own position in the
                        // precomputed key array.
                        var selector = new OrderKeySelector { index = s };

                        // The first key starts the ordering and each later key refines it. The
                        // keys come from the array computed once per candidate and are not
                        // evaluated again.
                        optic = optic == null
                                    ? part.OrderBy[s].Item2
                                        ? reachable.OrderByDescending(selector.FirstDescendingKey, valueComparer)
                                        : reachable.OrderBy(selector.FirstAscendingKey, valueComparer)
                                    : part.OrderBy[s].Item2
                                        ? optic.ThenByDescending(selector.NextDescendingKey, valueComparer)
                                        : optic.ThenBy(selector.NextAscendingKey, valueComparer);
                    }

                    ordered = optic ?? ordered;
                }

                foreach (var step in ordered.ToList())
                {
                    // The clone gives this occurrence its own identity in hierarchy and in the
                    // ancestor lists of its descendants.
                    var child = (RowSource[])step.Item1.Clone();

                    // Descendants see this child among their ancestors, so the cycle check stops
                    // them from reaching it again.
                    Expand(child, new HierarchyPath(path.Depth + 1, occurrence, new List<RowSource[]>(path.Ancestors) { child }));
                }
            }

            internal object EvaluateSelector((Expression2, bool) x) => x.Item1.EvaluateChecked(env);
        }

        private sealed class OrderKeySelector
        {
            public int index;

            internal object FirstDescendingKey((RowSource[], object[]) x) => x.Item2[index];

            internal object FirstAscendingKey((RowSource[], object[]) x) => x.Item2[index];

            internal object NextDescendingKey((RowSource[], object[]) x) => x.Item2[index];

            internal object NextAscendingKey((RowSource[], object[]) x) => x.Item2[index];
        }

        private sealed class DistinctFilter
        {
            public HashSet<string> seen;

            /// <summary>
            /// Used as a Where predicate: true only the first time a row's key is seen, so later
            /// duplicates drop out.
            /// </summary>
            internal bool TryAddDistinct((Dictionary<string, object>, object[]) x) => seen.Add(RowKey(x.Item1));
        }

        private sealed class ExclusionDistinctFilter
        {
            public HashSet<string> @remove;

            public HashSet<string> seen;

            /// <summary>
            /// Keeps a row only when its key is not in the exclusion set and has not been kept
            /// already.
            /// </summary>
            internal bool TryAddNotExcluded((Dictionary<string, object>, object[]) x) => !@remove.Contains(RowKey(x.Item1)) && seen.Add(RowKey(x.Item1));
        }

        private sealed class JoinExecution
        {
            public ExpressionEvaluator Owner;

            public DummyEstateContext context;

            public int depth;

            public Dictionary<string, QueryDefinition> ctes;

            public SubQueryCache state;

            public Environment2 env;

            public PartRequest[] requests;

            public ExpressionPlan[] prepared;

            public ColumnDefinition[] sources;

            public List<Expression2>[] atStage;

            public bool hierarchical;

            public QueryPart part;

            public List<Expression2> remaining;

            /// <summary>
            /// Running count of tuples that passed ApplyRemaining; it lasts across calls on the
            /// same instance.
            /// </summary>
            public decimal passed;

            /// <summary>
            /// Largest row width seen so far, used to presize the next row dictionary.
            /// </summary>
            public int rowCapacity;

            public PreparedPart request;

            public Func<Expression2, string> NameOf;

            internal ColumnDefinition CreateSource(ColumnSource source, int position) => Owner.ResolveSource(source, context, depth, ctes, state, env, requests[position]);

            /// <summary>
            /// Builds and memoizes the plan for source s. Terms that involve only this source
            /// become row filters applied once, giving RequiredPositions. The other terms stay as
            /// RequiredOperands, which are checked per joined tuple. Join pairs found by
            /// FindJoinPairs supply probe expressions and, for larger inputs, a hash index from key
            /// to row positions.
            /// </summary>
            internal ExpressionPlan GetStage(int stageIndex)
            {
                var s = stageIndex;

                if (prepared[s] != null)
                {
                    return prepared[s];
                }

                var stageTerms = new List<Expression2>();

                var sourceExpression = sources[s].Table.JoinExpression;

                if (sourceExpression != null)
                {
                    CollectColumnReferences(sourceExpression, stageTerms);
                }

                stageTerms.AddRange(atStage[s]);

                var alreadyApplied = new List<Expression2>();
                var stage = new List<Expression2>();

                foreach (var term in stageTerms)
                {
                    var stageIndices = new HashSet<int>();

                    // A term goes into alreadyApplied only when CollectStages succeeds and every
                    // stage it reports is s itself. Anything else stays in the per-tuple list.
                    if (CollectStages(term, env, stageIndices) && 
                        stageIndices.All(index => index == s))
                    {
                        alreadyApplied.Add(term);
                        continue;
                    }

                    stage.Add(term);
                }

                var admitted = new List<int>();
                var candidate = new RowSource[sources.Length];

                // Only source s is filled in the candidate tuple, so the single-source filters
                // cannot read other sources.
                for (var i = 0; i < sources[s].Rows.Count; i++)
                {
                    candidate[s]    = sources[s].Rows[i];
                    env.CurrentRow  = candidate;

                    var admit = true;

                    foreach (var filter in alreadyApplied)
                    {
                        if (!(filter.EvaluateChecked(env) is bool passes) || !passes)
                        {
                            admit = false;

                            break;
                        }
                    }

                    if (admit)
                    {
                        admitted.Add(i);
                    }
                }

                // In each pair, Item1 is evaluated against this source's rows to build the index,
                // and Item2 is the probe evaluated against the tuple built so far.
                var keys = FindJoinPairs(stage, s, env);
                Dictionary<CompositeValueKey, List<int>> index = null;

                // The index is built only when there are join pairs and more than 8 admitted rows.
                // With 5 admitted rows, for example, JoinStage scans all five for each tuple.
                if (keys.Count > 0 && admitted.Count > 8)
                {
                    index = new Dictionary<CompositeValueKey, List<int>>();

                    var probes  = keys.Select(pair => pair.Item1).ToList();
                    var scratch = new RowSource[sources.Length];

                    foreach (var i in admitted)
                    {
                        scratch[s]     = sources[s].Rows[i];
                        env.CurrentRow = scratch;

                        // A row whose composite key cannot be formed is left out of the index.
                        if (CompositeValueKey.TryCreate(probes, env, out var key))
                        {
                            var indices = new List<int>();

                            if (!index.TryGetValue(key, out indices))
                            {
                                index[key] = indices = new List<int>();
                            }

                            indices.Add(i);
                        }
                    }
                }

                return prepared[s] = new ExpressionPlan
                {
                    RequiredOperands  = stage,
                    RequiredPositions = admitted,
                    Expressions       = keys.Select(pair => pair.Item2).ToList(),
                    PositionsByKey    = index
                };
            }

            /// <summary>
            /// Prepares every stage, then drives JoinStage from each first row that passes the
            /// stage-0 terms. Afterwards it adds the unmatched rows of right and full sources, and
            /// expands the hierarchy when the part is hierarchical.
            /// </summary>
            internal List<RowSource[]> Join(IReadOnlyList<RowSource> firstRows)
            {
                var state = new JoinState
                {
                    count = sources.Length,
                    joined = new List<RowSource[]>(),
                    stages = new ExpressionPlan[sources.Length],
                    rightMatched = new bool[sources.Length][],
                    made = new int[sources.Length]
                };

                // Stage 0 needs no plan; its rows arrive already as firstRows.
                for (var i = 1; i < state.count; i++)
                {
                    state.stages[i] = GetStage(i);
                    state.rightMatched[i] = sources[i].Table.JoinType == JoinKind.Full || sources[i].Table.JoinType == JoinKind.Right
                                                ? new bool[sources[i].Rows.Count]
                                                : null;
                }

                state.tuple = new RowSource[state.count];

                foreach (var first in firstRows)
                {
                    state.tuple[0] = first;
                    env.CurrentRow = state.tuple;

                    // Later stages are never visited for a first row that fails these terms.
                    if (AllTrue(atStage[0], env))
                    {
                        JoinStage(1, ref state);
                    }
                }

                state.tuple[0] = null;

                for (var k = 1; k < state.count; k++)
                {
                    var flags = state.rightMatched[k];

                    if (flags != null)
                    {
                        for (var j = 0; j < flags.Length; j++)
                        {
                            if (!flags[j])
                            {
                                // Unmatched row of a right or full outer join: all other sources are NULL.

                                Array.Clear(state.tuple, 0, state.tuple.Length);

                                state.tuple[k] = sources[k].Rows[j];

                                // Counted like any other row at this position.
                                state.made[k]++;

                                // The join goes on from the next source. Later sources still join
                                // normally, while every earlier position stays NULL.
                                JoinStage(k + 1, ref state);
                            }
                        }
                    }
                }

                if (hierarchical)
                {
                    state.joined = ExpandHierarchy(part, env, state.joined);
                }

                return state.joined;
            }

            /// <summary>
            /// Recursive step. It places each candidate row of this source into the tuple, and
            /// recurses whenever all of the stage's operands hold. Reaching count means the tuple
            /// is complete, so it is cloned into the result.
            /// </summary>
            internal void JoinStage(int position, ref JoinState joinState)
            {
                if (position == joinState.count)
                {
                    // Cloned because the working tuple is overwritten by later iterations.
                    joinState.joined.Add((RowSource[])joinState.tuple.Clone());
                    return;
                }

                var stage = joinState.stages[position];

                if (stage == null)
                {
                    throw new DraritixSystemException(env.Context.Replica.Owner, env.Context.Replica.ExecutionOptions, "itgendmy051", "Missing stage of the join.", default, default, default, default, false, default, false);
                }

                var source           = joinState.stages[position];
                var type             = sources[position].Table.JoinType;
                var matchedRight     = joinState.rightMatched[position];

                // Index hash lookup on the stage keys, or all admitted rows of the stage when there is no index hash.

                List<int> candidates;

                // With an index, only rows sharing the probe's key are tried. If the probe key
                // cannot be formed or finds nothing, pendingIndexes is used instead.
                if (source.PositionsByKey != null)
                {
                    env.CurrentRow = joinState.tuple;
                    var probes = source.Expressions ?? throw new DraritixSystemException(env.Context.Replica.Owner, env.Context.Replica.ExecutionOptions, "itgendmy051", "Missing probe of the join.", default, default, default, default, false, default, false);

                    candidates = CompositeValueKey.TryCreate(probes, env, out var probe) && source.PositionsByKey.TryGetValue(probe, out var hits) ? hits : pendingIndexes;
                }
                else
                {
                    candidates = source.RequiredPositions;
                }

                var matched = false;

                foreach (var i in candidates)
                {
                    joinState.tuple[position] = sources[position].Rows[i];
                    env.CurrentRow            = joinState.tuple;

                    if (AllTrue(source.RequiredOperands, env))
                    {
                        matched = true;

                        if (matchedRight != null)
                        {
                            matchedRight[i] = true;
                        }

                        // Guards against runaway result sizes. The counter is per position and
                        // lasts across all first rows.
                        if (++joinState.made[position] > 300000)
                        {
                            throw new EvaluationException($"The join is too large.");
                        }

                        JoinStage(position + 1, ref joinState);
                    }
                }

                // Reset so that outer padding and later recursion see NULL for this source.
                joinState.tuple[position] = null;

                if (!matched &&
                    type is JoinKind.Left or JoinKind.Full)
                {
                    // Outer join without a match: this source stays NULL.

                    joinState.made[position]++;

                    JoinStage(position + 1, ref joinState);
                }
            }

            /// <summary>
            /// Applies the terms left after the join. Tuples pass only when every term is true, and
            /// their order is kept.
            /// </summary>
            internal List<RowSource[]> ApplyRemaining(List<RowSource[]> input)
            {
                if (remaining.Count == 0)
                {
                    return input;
                }

                var output = new List<RowSource[]>();

                foreach (var tuple in input)
                {
                    env.SetTuple(tuple);
                    // Total is the one-based number this tuple would get if it passes. For
                    // example, after two tuples have passed, the third candidate sees 3.
                    env.Total = passed + 1;

                    if (AllTrue(remaining, env))
                    {
                        output.Add(tuple);
                        passed++;
                    }
                }

                return output;
            }

            /// <summary>
            /// Builds one output row keyed by label, ignoring case. Wildcards copy source columns.
            /// Other items are evaluated only when no column list was requested or the list names
            /// them.
            /// </summary>
            internal Dictionary<string, object> BuildRow(HierarchyState current)
            {
                var result = new Dictionary<string, object>(rowCapacity, StringComparer.OrdinalIgnoreCase);

                foreach (var item in part.Columns)
                {
                    if (item.IsWildcard)
                    {
                        // asterisk <identifier> “.” “*”

                        for (var s = 0; s < sources.Length; s++)
                        {
                            // A bare wildcard takes every source. A qualified one takes only the
                            // source whose Schema matches the label, ignoring case.
                            if (item.Label == null || 
                                string.Equals(item.Label, sources[s].Table.Schema, StringComparison.OrdinalIgnoreCase))
                            {
                                foreach (var column in sources[s].Columns)
                                {
                                    // An outer-join source with no row gives null for each of its
                                    // columns.
                                    result[column] = current.CurrentRow[s]?.GetValue(column);
                                }
                            }
                        }
                    } 
                    else if (request?.ColumnNames == null ||
                             request.ColumnNames.Contains(item.Label))
                    {
                        // A repeated label gets a suffix with the current column count. If "a" is
                        // already present and the row holds 3 entries, the new key is "a#3".
                        var key    = !result.ContainsKey(item.Label) ? item.Label : $"{item.Label}#{result.Count.ToString(CultureInfo.InvariantCulture)}";
                        var column = result;
                        var name   = key;
                        var term   = item.Source ?? throw new DraritixSystemException(env.Context.Replica.Owner, env.Context.Replica.ExecutionOptions, "itgendmy052", "Missing expression of the select item.", default, default, default, default, false, default, false);

                        column[name] = term.EvaluateChecked(env);
                    }
                }

                rowCapacity = Math.Max(rowCapacity, result.Count);

                return result;
            }

            /// <summary>
            /// Evaluates the expression in the current environment and turns the result into its
            /// display string.
            /// </summary>
            internal string ToKeyString(Expression2 expression) => ToDisplayString(expression.EvaluateChecked(env));
        }

        private sealed class StageIndexMatcher
        {
            public int StageIndex;

            public Func<int, bool> Predicate;

            internal bool IsStage(int index) => index == this.StageIndex;
        }

        private sealed class AliasPredicate
        {
            public List<Expression2> @set;

            /// <summary>
            /// True when no expression in the set already has this signature as its Key.
            /// </summary>
            internal bool IsNewAlias(string signature)
            {
                var sig = signature;

                return !@set.Any(expression => expression.Key == sig);
            }
        }

        private sealed class RowValueResolver
        {
            public Dictionary<string, object> row;

            public JoinExecution Execution;

            /// <summary>
            /// Resolves an ORDER BY key against a built output row. A numeric position is taken
            /// from the row, a column reference names an output column when it has no binding in
            /// the environment, and anything else is evaluated.
            /// </summary>
            internal object ResolveValue(Expression2 expression)
            {
                if (expression is ExcludedExpression excluded &&
                    excluded.EvaluateChecked(Execution.env) is decimal number)
                {
                    // A one-based position into the row's values in enumeration order. For
                    // example, 2 gives the second value, and 0 or a number past the end gives
                    // null.
                    return row.Values.ElementAtOrDefault((int)number - 1);
                }

                // ORDER BY identifier: a SELECT item names the key.

                if (expression is ColumnReference reference &&
                    row.TryGetValue(reference.ColumnName, out var sel) &&
                    !reference.HasBinding(Execution.env))
                {
                    return sel;
                }

                return expression.EvaluateChecked(Execution.env);
            }
        }
    }

    internal static class DictionaryExtensions
    {
        /// <summary>
        /// Adds the pair only when the key is absent and reports whether it added it; an existing
        /// value is never replaced. A null key makes ContainsKey throw.
        /// </summary>
        internal static bool TryAddIfAbsent<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary[key] = value;
            return true;
        }
    }
}
