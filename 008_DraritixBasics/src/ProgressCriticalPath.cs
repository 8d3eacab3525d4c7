using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Picks the critical path of a statement out of its progress tree: from the root, each step
/// descends into the child with the largest awaited time, as long as that exceeds the own time
/// of the current node. The end of the path is where the time went.
/// </summary>
public static class ProgressCriticalPath
{
    /// <summary>
    /// The share of the statement's span the own time of the end of the path must reach at least
    /// for the path to be reported.
    /// </summary>
    public const double MINIMUM_SHARE = 0.10;

    /// <summary>
    /// Marks the cards on the critical path and the limiting node at its end.
    /// </summary>
    /// <remarks>
    /// Awaited time is taken from <see cref="ProgressNode.RowsOutAwaitedMs"/> when available, otherwise
    /// from the elapsed time of the node. A running statement compares the figures within the
    /// critical window. A platform card serving the end of the path is added to the path, and
    /// becomes the limiting node when it had refusals or a binding limiter.
    /// </remarks>
    public static void Apply(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        // Results of an earlier run are cleared first, so an early return leaves the snapshot with
        // no path and no limiting node.
        snapshot.CriticalPathNodeIds.Clear();
        snapshot.LimitingNodeId = null;
        snapshot.IsCriticalPathMeasured = false;

        ProgressNode? root = snapshot.Root;

        if (root is null)
        {
            return;
        }

        bool isRunning = snapshot.IsRunning;
        double elapsedMs = Math.Max(0, snapshot.ElapsedMs);
        // While running, figures are compared over the last critical-window milliseconds, capped
        // at the elapsed time; e.g. a 30000 ms window after 12000 ms gives a 12000 ms span.
        double spanMs = isRunning
            && snapshot.CriticalWindowMs > 0
                ? Math.Min(snapshot.CriticalWindowMs, elapsedMs)
                : elapsedMs;
        // The window is written back so readers see the span actually used.
        snapshot.CriticalWindowMs = spanMs;

        Dictionary<ProgressNode, (double FromStart, double InWindow)> awaited = new Dictionary<ProgressNode, (double, double)>();
        Dictionary<long, ProgressNode> treeNodesById = new Dictionary<long, ProgressNode>();

        double AwaitedMs(ProgressNode node, bool inWindow)
        {
            if (node.RowsOutAwaitedMs.HasValue)
            {
                double awaitedMs = node.RowsOutAwaitedMs.Value;

                if (!inWindow)
                {
                    return awaitedMs;
                }

                // Without an in-window figure, the awaited time is capped at the span as an upper
                // estimate.
                return node.RowsOutAwaitedInWindowMs ?? Math.Min(awaitedMs, spanMs);
            }

            if (!inWindow)
            {
                return node.ElapsedMs;
            }

            if (!node.StartedUtc.HasValue)
            {
                return 0;
            }

            DateTime startedUtc = node.StartedUtc.Value;
            DateTime endedUtc = node.EndedUtc ?? snapshot.TakenUtc;
            // Guards the subtraction: when the span reaches back before the earliest DateTime, the
            // window starts at DateTime.MinValue instead of throwing.
            DateTime windowStartUtc = snapshot.TakenUtc.Ticks > TimeSpan.FromMilliseconds(spanMs).Ticks
                ? snapshot.TakenUtc.AddMilliseconds(-spanMs)
                : DateTime.MinValue;
            DateTime fromUtc = startedUtc > windowStartUtc ? startedUtc : windowStartUtc;

            return Math.Max(0, (endedUtc - fromUtc).TotalMilliseconds);
        }

        double FigureMs((double FromStart, double InWindow) figures)
        {
            if (!isRunning)
            {
                return figures.FromStart;
            }

            return figures.InWindow;
        }

        double OwnFigureMs(ProgressNode node)
        {
            if (!isRunning)
            {
                return node.OwnMs;
            }

            return node.OwnInWindowMs;
        }

        void ComputeAwaited(ProgressNode node, bool isRoot)
        {
            // A node met twice in the tree keeps its first entry in the id lookup.
            if (!treeNodesById.ContainsKey(node.Id))
            {
                treeNodesById.Add(node.Id, node);
            }

            (double FromStart, double InWindow) figures = isRoot
                ? (elapsedMs, spanMs)
                : (AwaitedMs(node, false), AwaitedMs(node, true));

            awaited[node] = figures;

            double childrenFromStart = 0;
            double childrenInWindow = 0;

            foreach (ProgressNode child in node.Children)
            {
                ComputeAwaited(child, false);

                childrenFromStart += awaited[child].FromStart;
                childrenInWindow += awaited[child].InWindow;
            }

            // Own time is what is left after the children's awaited time; overlapping children can
            // exceed the parent, hence the floor at zero. E.g. 800 ms awaited with children 300
            // and 600 gives 0.
            node.OwnMs = Math.Max(0, figures.FromStart - childrenFromStart);
            node.OwnInWindowMs = isRunning
                ? Math.Max(0, figures.InWindow - childrenInWindow)
                : node.OwnMs;
            node.ShareOfStatement = elapsedMs > 0
                ? Math.Min(1, node.OwnMs / elapsedMs)
                : 0;
        }

        // Must run after ComputeAwaited, since it reads the own times of the served nodes from the
        // id lookup.
        void ComputePlatformCardOwn(ProgressNode node)
        {
            double ownMs = 0;
            double ownInWindowMs = 0;

            foreach (long servedId in node.ServedNodeIds)
            {
                if (treeNodesById.TryGetValue(servedId, out ProgressNode? served))
                {
                    ownMs += served.OwnMs;
                    ownInWindowMs += served.OwnInWindowMs;
                }
            }

            node.OwnMs = Math.Min(elapsedMs, ownMs);
            node.OwnInWindowMs = isRunning
                ? Math.Min(spanMs, ownInWindowMs)
                : node.OwnMs;
            node.ShareOfStatement = elapsedMs > 0
                ? Math.Min(1, node.OwnMs / elapsedMs)
                : 0;
        }

        ComputeAwaited(root, true);

        //
        // A platform card's own time is the own time of the nodes it serves, summed and
        // capped at the statement's time.
        //
        foreach (ProgressNode node in snapshot.Nodes)
        {
            if (node.Kind == ProgressOperatorKind.Platform)
            {
                ComputePlatformCardOwn(node);
            }
        }

        //
        // Descend into the heaviest child as long as it was awaited longer than the own time
        // of the current node.
        //
        List<ProgressNode> path = new List<ProgressNode>{ root };
        ProgressNode current = root;

        while (true)
        {
            ProgressNode? heaviest = null;
            double heaviestFigure = 0;

            foreach (ProgressNode child in current.Children)
            {
                double value = FigureMs(awaited[child]);

                // Strictly greater: on a tie the earlier child wins, and children with a zero
                // figure are never chosen.
                if (value > heaviestFigure)
                {
                    heaviest = child;
                    heaviestFigure = value;
                }
            }

            // The descent stops where the node's own time is at least as large as any child's
            // wait, so the end of the path is where the time was spent.
            if (heaviest is null
                || heaviestFigure <= OwnFigureMs(current))
            {
                break;
            }

            path.Add(heaviest);
            current = heaviest;
        }

        // No path is reported when it never left the root, when there is no span, or when its end
        // holds under 10% of the span; e.g. a 20000 ms span needs at least 2000 ms of own time.
        if (current == root
            || spanMs <= 0
            || OwnFigureMs(current) < MINIMUM_SHARE * spanMs)
        {
            return;
        }

        snapshot.CriticalPathNodeIds.AddRange(path.Select(p => p.Id));
        // The path counts as measured only when its end had a rows-out awaited figure rather than
        // an elapsed time.
        snapshot.IsCriticalPathMeasured = current.RowsOutAwaitedMs.HasValue;
        snapshot.LimitingNodeId = current.Id;

        //
        // A platform card serving the end of the path joins the path; it becomes the limiting
        // node when it refused work or one of its limiters was binding.
        //
        ProgressNode? served = snapshot.Nodes
            .FirstOrDefault(candidate => candidate.Kind == ProgressOperatorKind.Platform
                && candidate.ServedNodeIds.Contains(current.Id));

        if (served is not null)
        {
            snapshot.CriticalPathNodeIds.Add(served.Id);

            if (served.Refusals > 0
                || served.Limiters.Exists(limiter => limiter.IsBinding))
            {
                snapshot.LimitingNodeId = served.Id;
            }
        }
    }

    /// <summary>
    /// The last node on the critical path that is not a platform card; null when there is none.
    /// </summary>
    public static ProgressNode? GetEnd(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        // Walks from the end, skipping a platform card added after the limiting node.
        for (int i = snapshot.CriticalPathNodeIds.Count - 1; i >= 0; i--)
        {
            ProgressNode? node = snapshot.GetNodeById(owner, executionOptions, snapshot.CriticalPathNodeIds[i]);

            if (node is not null
                && node.Kind != ProgressOperatorKind.Platform)
            {
                return node;
            }
        }

        return null;
    }

    /// <summary>
    /// The own time of a card: over the whole statement when it finished, within the critical
    /// window while it still runs.
    /// </summary>
    public static double GetOwnInSpanMs(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, ProgressNode node)
    {
        if (!snapshot.IsRunning)
        {
            return node.OwnMs;
        }

        return node.OwnInWindowMs;
    }

    /// <summary>
    /// The titles of the cards on the critical path, separated by ' › ' in the fashion of a
    /// breadcrumb. Null where no path was measured.
    /// </summary>
    public static string? GetPathText(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        if (snapshot.CriticalPathNodeIds.Count == 0)
        {
            return null;
        }

        // Ids with no node in the snapshot are skipped rather than shown as blanks.
        return string.Join(" › ", snapshot.CriticalPathNodeIds
                .Select(id => snapshot.GetNodeById(owner, executionOptions, id))
                .WhereNotNull()
                .Select(node => ProgressWriter.Flatten(owner, executionOptions, node.Title))
            );
    }
}
