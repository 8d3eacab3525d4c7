using System;
using System.Collections.Generic;
using System.Linq;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

using DataSource = Draritix.Sql.V1.SelectStatementTree.SelectExpression.DataSource;

namespace Draritix.Sql.V1;

/// <summary>
/// Plans the order of a block of inner joins of a select by the estimates of its data sources,
/// and not in the order of the from clause: the sources are joined smallest first, as far as the
/// conditions of the joins allow. The plan executes the data sources once; the select joins them
/// in the order of the plan and then puts the columns, and without an order by the rows, back in
/// the order as written.
/// </summary>
internal sealed class SelectStatementPlanner
{
    /// <summary>
    /// Prefix of the names of the columns with the position of a row in its data source.
    /// </summary>
    private const string ROW_POSITION_COLUMN_NAME_PREFIX = "$join_order_position_";

    /// <summary>
    /// Result sets of the data sources, by data source.
    /// </summary>
    private readonly Dictionary<DataSource, FirehoseResultSet> resultSets;

    private SelectStatementPlanner(
        FirehoseResultSet                           primaryResultSet,
        List<JoinDefinition>                        joins,
        Dictionary<DataSource, FirehoseResultSet>   resultSets)
    {
        PrimaryResultSet = primaryResultSet;
        Joins            = joins;
        this.resultSets  = resultSets;
    }

    /// <summary>
    /// Result set of the data source joined first, with its alias.
    /// </summary>
    internal FirehoseResultSet PrimaryResultSet { get; }

    /// <summary>
    /// Joins in the order of the plan.
    /// </summary>
    internal List<JoinDefinition> Joins { get; }

    /// <summary>
    /// Positions in the joined rows of the columns in the order of the from clause; null when the
    /// columns need not be put back.
    /// </summary>
    internal int[] IteratorColumns { get; private set; }

    /// <summary>
    /// The join order of the plan, such as "c, a, b".
    /// </summary>
    internal string IteratorOrderStatement { get; private set; }

    /// <summary>
    /// Positions in the joined rows of the row positions of the data sources in the order of the
    /// from clause, by which the rows are put back exactly in the order as written; null when an
    /// order by orders them anyway.
    /// </summary>
    internal int[] IsIteratorOrderExact { get; private set; }

    /// <summary>
    /// Conditions of the where clause placed below the joins by the plan; null for none.
    /// </summary>
    internal HashSet<string> IteratorAttachedWhereTerms { get; private set; }

    /// <summary>
    /// Result set of a data source of the plan, with its alias; null for another data source.
    /// </summary>
    internal FirehoseResultSet Get(DataSource dataSource)
        => dataSource != null && resultSets.TryGetValue(dataSource, out var resultSet) ? resultSet : null;

    /// <summary>
    /// Plans the joins of the select; null when the select is not a block of inner joins of which
    /// each condition names its sources by alias, in which case the select joins as written.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="primaryDataSource">Data source of the from clause.</param>
    /// <param name="joins">Joins in the order of the from clause.</param>
    /// <param name="where">Condition of the where clause; null without one.</param>
    /// <param name="selectList">Parts of the select list.</param>
    /// <param name="onlyExpressionsWithoutSource">Whether the select is the only one of its statement and has an order by, so the order of the rows is set anyway.</param>
    /// <param name="isNotSingleBarePrimarySource">Whether the select has more than a bare data source and joins, such as a pivot, a row limit or a grouping.</param>
    /// <param name="executeDataSource">Executes a data source and gives its rows under its alias.</param>
    /// <param name="addRowPosition">Adds a column with the position of each row to a result set.</param>
    internal static SelectStatementPlanner Create(
        GlobalState                                         owner,
        ExecutionOptions                                    executionOptions,
        SqlExecutionStep                                    sqlExecutionStep,
        DataSource                                          primaryDataSource,
        List<JoinDefinition>                                joins,
        DraritixSQL.ExpressionContext                       where,
        List<DraritixSQL.SelectPartContext>                 selectList,
        bool                                                onlyExpressionsWithoutSource,
        bool                                                isNotSingleBarePrimarySource,
        Func<DataSource, FirehoseResultSet>                 executeDataSource,
        Func<FirehoseResultSet, string, FirehoseResultSet>  addRowPosition)
    {
        if (CostModelControl.DisableJoinOrder
            || isNotSingleBarePrimarySource
            || primaryDataSource?.QueryTree == null
            || joins == null
            || joins.Count < 2)
        {
            return null;
        }

        // The columns of all sources are put back only for an asterisk over all of them, which
        // also keeps every source from being left out of the joins. Without it, the order of the
        // rows must be set by an order by.
        var putsColumnsBack = selectList != null && selectList.Any(part => part.part()?.allColumnsSpec() is { } all && all.allColumnsSpecId()?.alias == null);

        if (!putsColumnsBack && !onlyExpressionsWithoutSource)
        {
            return null;
        }

        var sources = new List<DataSource> { primaryDataSource };

        foreach (var join in joins)
        {
            if (join.WithSource?.QueryTree == null
                || join.OnClausePredicate == null
                || join.Pivot != null
                || !(join.JoinType is JoinType.Inner or JoinType.Join or JoinType.Undefined))
            {
                return null;
            }

            sources.Add(join.WithSource);
        }

        var aliases = sources.Select(source => source.Alias).ToArray();

        if (aliases.Any(string.IsNullOrEmpty)
            || aliases.Distinct(SqlUtility.ColumnNameComparer).Count() != aliases.Length)
        {
            return null;
        }

        // Sources named by the condition of each join, as indexes in the order of the from clause.
        var predicateSources = new HashSet<int>[joins.Count];

        for (var j = 0; j < joins.Count; j++)
        {
            predicateSources[j] = GetSourcesNamed(owner, executionOptions, sqlExecutionStep, joins[j].OnClausePredicate, aliases);

            // A condition on one source only, or naming a name not of a source, such as of an
            // enclosing query, is left where it is written.
            if (predicateSources[j] == null
                || predicateSources[j].Count < 2
                || !predicateSources[j].Contains(j + 1))
            {
                return null;
            }
        }

        var resultSets = new Dictionary<DataSource, FirehoseResultSet>(ReferenceEqualityComparer.Instance);

        foreach (var source in sources)
        {
            resultSets[source] = executeDataSource(source);
        }

        var estimates = sources.Select(source => resultSets[source].GetEstimatedRows(owner, executionOptions)).ToArray();

        var order = estimates.All(estimate => estimate != null)
                        ? ChooseOrder(estimates.Select(estimate => estimate.Value).ToArray(), predicateSources)
                        : null;

        if (order == null || order.SequenceEqual(Enumerable.Range(0, sources.Count)))
        {
            // The order as written is kept; the sources are already executed.
            return new SelectStatementPlanner(resultSets[primaryDataSource], joins, resultSets);
        }

        return CreateReordered(owner, executionOptions, sqlExecutionStep, sources, joins, predicateSources, order, estimates, resultSets, putsColumnsBack, !onlyExpressionsWithoutSource, addRowPosition);
    }

    /// <summary>
    /// The plan which joins the sources in the order chosen.
    /// </summary>
    private static SelectStatementPlanner CreateReordered(
        GlobalState                                         owner,
        ExecutionOptions                                    executionOptions,
        SqlExecutionStep                                    sqlExecutionStep,
        List<DataSource>                                    sources,
        List<JoinDefinition>                                joins,
        HashSet<int>[]                                      predicateSources,
        int[]                                               order,
        long?[]                                             estimates,
        Dictionary<DataSource, FirehoseResultSet>           resultSets,
        bool                                                putsColumnsBack,
        bool                                                putsRowsBack,
        Func<FirehoseResultSet, string, FirehoseResultSet>  addRowPosition)
    {
        var widths = sources.Select(source => resultSets[source].FieldCount).ToArray();

        if (putsRowsBack)
        {
            for (var i = 0; i < sources.Count; i++)
            {
                resultSets[sources[i]] = addRowPosition(resultSets[sources[i]], ROW_POSITION_COLUMN_NAME_PREFIX + i);
            }
        }

        // The join of each source after the first has the one condition that names it and the
        // sources joined before it.
        var newJoins = new List<JoinDefinition>(joins.Count);
        var joined   = new HashSet<int> { order[0] };
        var used     = new bool[joins.Count];

        for (var k = 1; k < order.Length; k++)
        {
            var source = order[k];

            joined.Add(source);

            var predicate = Enumerable.Range(0, joins.Count).First(j => !used[j] && predicateSources[j].IsSubsetOf(joined));

            used[predicate] = true;

            newJoins.Add(
                new JoinDefinition(
                    source == 0 ? null : joins[source - 1].FromSource,
                    sources[source],
                    joins[predicate].OnClausePredicate,
                    JoinType.Inner,
                    false,
                    null)
                {
                    CheckPredicateRowwiseAfterLoad = true
                });
        }

        var plan = new SelectStatementPlanner(resultSets[sources[order[0]]], newJoins, resultSets)
                   {
                       IteratorOrderStatement = string.Join(", ", order.Select(i => sources[i].Alias))
                   };

        if (putsColumnsBack)
        {
            // The joined rows hold the columns of the sources in the order of the plan, each
            // source followed by its row position when the rows are put back.
            var offsets = new int[sources.Count];
            var offset  = 0;

            foreach (var source in order)
            {
                offsets[source] = offset;
                offset         += resultSets[sources[source]].FieldCount;
            }

            plan.IteratorColumns = Enumerable.Range(0, sources.Count)
                                             .SelectMany(i => Enumerable.Range(offsets[i], widths[i]))
                                             .ToArray();

            plan.IsIteratorOrderExact = putsRowsBack
                                            ? Enumerable.Range(0, sources.Count).Select(i => offsets[i] + widths[i]).ToArray()
                                            : null;
        }

        CostModelControl.CountJoinOrderChosen();
        sqlExecutionStep?.Counters.Increment(SqlExecutionCounterKind.JoinOrdersChosenByEstimate);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Join in the order {plan.IteratorOrderStatement} by the estimated rows {string.Join(", ", order.Select(i => $"{sources[i].Alias} {estimates[i]:N0}"))}, not in the order of the from clause.",
            "itgensse281",
            LoggingLevel.Debug);

        return plan;
    }

    /// <summary>
    /// The cheapest order of the sources found, as indexes in the order of the from clause: the
    /// greedy order, smallest source first, improved by a search of at most the maximum number of
    /// join orders. An order is possible when each source after the first is joined with exactly one
    /// condition, naming it and sources joined before it. Null when the greedy order is not possible.
    /// </summary>
    private static int[] ChooseOrder(long[] estimates, HashSet<int>[] predicateSources)
    {
        var count = estimates.Length;

        // The order as written is always possible and is kept unless another order is cheaper.
        var best     = Enumerable.Range(0, count).ToArray();
        var bestCost = GetCost(best, estimates);

        var greedy = GetGreedyOrder(estimates, predicateSources);

        if (greedy == null)
        {
            return null;
        }

        var greedyCost = GetCost(greedy, estimates);

        if (greedyCost < bestCost)
        {
            best     = greedy;
            bestCost = greedyCost;
        }

        var maximumOrders = CostModelControl.JoinOrderMaximumOrders;

        if (maximumOrders > 0)
        {
            var ordersConsidered = 0;
            var current          = new List<int>(count);
            var placed           = new bool[count];

            void Search()
            {
                if (ordersConsidered >= maximumOrders)
                {
                    return;
                }

                if (current.Count == count)
                {
                    ordersConsidered++;

                    var cost = GetCost(current, estimates);

                    if (cost < bestCost)
                    {
                        best     = current.ToArray();
                        bestCost = cost;
                    }

                    return;
                }

                for (var source = 0; source < count; source++)
                {
                    if (placed[source] || (current.Count > 0 && !CanJoinNext(current, source, predicateSources)))
                    {
                        continue;
                    }

                    placed[source] = true;
                    current.Add(source);

                    Search();

                    current.RemoveAt(current.Count - 1);
                    placed[source] = false;
                }
            }

            Search();
        }

        return best;
    }

    /// <summary>
    /// The smallest source first, then each time the smallest source that can be joined next;
    /// null when no source can be joined next.
    /// </summary>
    private static int[] GetGreedyOrder(long[] estimates, HashSet<int>[] predicateSources)
    {
        var count = estimates.Length;
        var order = new List<int>(count);

        while (order.Count < count)
        {
            var next = Enumerable.Range(0, count)
                                 .Where(source => !order.Contains(source) && (order.Count == 0 || CanJoinNext(order, source, predicateSources)))
                                 .OrderBy(source => estimates[source])
                                 .ThenBy(source => source)
                                 .Select(source => (int?)source)
                                 .FirstOrDefault();

            if (next == null)
            {
                return null;
            }

            order.Add(next.Value);
        }

        return order.ToArray();
    }

    /// <summary>
    /// Whether exactly one condition names the source and only sources joined before it, so the
    /// source is joined on it. A condition is used when its last source is joined, so every
    /// condition is used exactly once.
    /// </summary>
    private static bool CanJoinNext(IReadOnlyCollection<int> joined, int source, HashSet<int>[] predicateSources)
    {
        var conditions = 0;

        foreach (var named in predicateSources)
        {
            if (named.Contains(source) && named.All(other => other == source || joined.Contains(other)))
            {
                conditions++;
            }
        }

        return conditions == 1;
    }

    /// <summary>
    /// Estimated rows handled by the joins of the order: each join is taken to give as many rows as
    /// the larger of its inputs, as a join over a key does.
    /// </summary>
    private static double GetCost(IReadOnlyList<int> order, long[] estimates)
    {
        double rows = estimates[order[0]];
        double cost = 0;

        for (var k = 1; k < order.Count; k++)
        {
            rows  = Math.Max(rows, estimates[order[k]]);
            cost += rows;
        }

        return cost;
    }

    /// <summary>
    /// Indexes of the sources whose aliases qualify the columns of the condition; null when a
    /// column is not qualified with the alias of a source or the condition holds a subquery.
    /// </summary>
    private static HashSet<int> GetSourcesNamed(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IParseTree tree, string[] aliases)
    {
        var result = new HashSet<int>();

        bool Walk(IParseTree node)
        {
            switch (node)
            {
                case DraritixSQL.SelectStatementContext:
                    return false;

                case DraritixSQL.FieldIdentifierContext fieldIdentifier:
                {
                    var qualifier = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier), false);
                    var index     = qualifier == null ? -1 : Array.FindIndex(aliases, alias => SqlUtility.ColumnNameComparer.Equals(alias, qualifier));

                    if (index < 0)
                    {
                        return false;
                    }

                    result.Add(index);

                    return true;
                }
            }

            for (var i = 0; i < node.ChildCount; i++)
            {
                if (!Walk(node.GetChild(i)))
                {
                    return false;
                }
            }

            return true;
        }

        return Walk(tree) ? result : null;
    }
}
