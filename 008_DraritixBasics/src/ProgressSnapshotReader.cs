using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Reads a display snapshot of the execution steps of a statement.
/// </summary>
public sealed class ProgressSnapshotReader
{
    /// <summary>
    /// The window over which the transfer rate is measured, in seconds.
    /// </summary>
    public const double RATE_WINDOW_SECONDS = 2.0;

    /// <summary>
    /// The window over which the time awaited on the critical path is measured, in seconds.
    /// </summary>
    public const double LOAD_WINDOW_SECONDS = 5.0;

    /// <summary>
    /// The maximum number of nodes of a snapshot. Beyond this only the count is admitted.
    /// </summary>
    public const int MAX_NODES = 500;

    /// <summary>
    /// The number of siblings at each end of a long bracket of identical siblings that are read in full.
    /// </summary>
    public const int SIBLINGS_READ_IN_FULL_AT_EACH_END = 10;
    /// <summary>
    /// The maximum number of failed siblings in the middle of a long bracket that are read in full.
    /// </summary>
    public const int FAILED_SIBLINGS_READ_IN_FULL = 10;

    /// <summary>
    /// The platform reader, used to read the rate limiters of a data container. Optional.
    /// </summary>
    public IProgressPlatformReader PlatformReader { get; set; }

    /// <summary>
    /// Reads the nodes of a statement.
    /// </summary>
    public ProgressSnapshot Read(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep rootStep,
        string statement,
        DateTime? startedUtc,
        DateTime? endedUtc,
        string failureMessage
        )
    {
        // One clock reading is used for every rate window, elapsed time and awaited window in this
        // snapshot, so all nodes are measured against the same instant.
        DateTime takenUtc = DateTime.UtcNow;

        // Per-snapshot state lives in fields, so one reader must not build two snapshots at the
        // same time; every field set here is reset at the start of each read.
        rowTap = rootStep.EffectiveRowTap as ProgressRowTap;
        statementBytesInWindow = 0.0;
        // Read before the tree is walked, because ReadNode clears SecondsLeft on every node while
        // the statement or any step is paced.
        isPaced = ReadIsPaced(owner, executionOptions, rowTap);

        // Merge keys include the parent node object, and those nodes are new on every read, so
        // entries from an earlier snapshot could never match and would only keep old nodes alive.
        mergedNodes.Clear();

        ProgressSnapshot snapshot = new ProgressSnapshot
                              {
                                  Statement = statement,
                                  SqlStatementId = rootStep.SqlStatementId,
                                  StartedUtc = startedUtc ?? rootStep.StartedUtc,
                                  EndedUtc = endedUtc,

                                  TakenUtc = takenUtc,
                                  IsRunning = !endedUtc.HasValue,
                                  IsFailed = failureMessage != null,
                                  FailureMessage = failureMessage,

                                  ElapsedMs = (endedUtc ?? takenUtc).Subtract(startedUtc ?? rootStep.StartedUtc ?? takenUtc).TotalMilliseconds
                              };

        // The root starts at depth 1; children are read at depth + 1 and synthetic platform nodes
        // at their source depth + 1.
        ProgressNode tree = ReadNode(owner, executionOptions, rootStep, takenUtc, snapshot, 1);

        // Collapsing rebuilds snapshot.Nodes from the tree, so the nodes removed as pass-throughs
        // drop out of every total computed below.
        tree = CollapseInvisibleNodes(owner, executionOptions, tree, snapshot);

        snapshot.Root = tree;
        // Must follow the collapse, because it records awaited time per node id of the final node
        // list; a child that took over a larger awaited time from its parent carries that value
        // here.
        ReadAwaitedInWindow(owner, executionOptions, rootStep, snapshot, takenUtc);

        // The totals include the nodes, their summarised brackets and the nodes beneath those.
        foreach (ProgressNode node in snapshot.Nodes)
        {
            // A summarised bracket is not in snapshot.Nodes; it hangs off its standing node, so it
            // and its merged descendants are added here explicitly or their calls and bytes would
            // be missing from the totals.
            AddToTotals(snapshot, node);

            if (node.Summarised != null)
            {
                AddToTotals(snapshot, node.Summarised);

                foreach (ProgressNode step in GetCountedBeneath(node.Summarised))
                {
                    AddToTotals(snapshot, step);
                }
            }
        }

        // While running, the rate covers the last window only: 6,000,000 bytes received in the
        // last 2 seconds gives 3,000,000 bytes per second. Once ended it is the average over the
        // run; an elapsed time of zero gives 0 instead of dividing by zero.
        snapshot.BytesPerSecond = snapshot.IsRunning
                                      ? statementBytesInWindow / RATE_WINDOW_SECONDS
                                      : (snapshot.ElapsedMs > 0
                                             ? snapshot.BytesReceived * 1000.0 / snapshot.ElapsedMs
                                             : 0);

        // Without rows received on the root, use the highest number of rows handed on by its children.
        if ((tree.RowsIn ?? 0) == 0)
        {
            // Only the largest child count is used, not the sum, so two children that each handed
            // on the same 1,000 rows give 1,000 rather than 2,000.
            long inputRows = 0;

            foreach (ProgressNode child in tree.Children)
            {
                inputRows = Math.Max(inputRows, child.RowsOut ?? 0);
            }

            if (inputRows > 0)
            {
                tree.RowsIn = inputRows;
            }
        }

        // Runs after the fill-in above, so a root whose rows in were just taken from its children
        // also reports them as rows out.
        if ((tree.RowsOut ?? 0) == 0)
        {
            if ((tree.RowsIn ?? 0) > 0)
            {
                tree.RowsOut = tree.RowsIn;
            }
        }

        snapshot.RowsOut = RowsOutOf(snapshot, tree);

        // Platform nodes are added after the totals, so their calls, which copy those of the nodes
        // reaching them, are not counted twice.
        AddPlatformNodes(owner, executionOptions, snapshot);

        // Comes last, as it reads the complete node list including the platform nodes and the
        // awaited windows.
        ProgressCriticalPath.Apply(owner, executionOptions, snapshot);

        return snapshot;
    }

    /// <summary>
    /// The rows the statement handed on. Normally the rows of its root. While the statement is running and the root
    /// has handed on no rows yet, the highest number of rows handed on by any node.
    /// </summary>
    private static long RowsOutOf(ProgressSnapshot snapshot, ProgressNode root)
    {
        long rowsOut = root.RowsOut ?? 0;

        // A finished statement reports what its root handed on, even zero; the scan over all nodes
        // only approximates progress while running.
        if (rowsOut > 0 || !snapshot.IsRunning)
        {
            return rowsOut;
        }

        foreach (ProgressNode node in snapshot.Nodes)
        {
            rowsOut = Math.Max(rowsOut, node.RowsOut ?? 0);
        }

        return rowsOut;
    }

    /// <summary>
    /// Adds the statement measures of a node to the totals.
    /// </summary>
    private static void AddToTotals(ProgressSnapshot snapshot, ProgressNode node)
    {
        snapshot.Calls += node.Calls;
        snapshot.CallsInFlight += node.CallsInFlight;
        snapshot.CallsFailed += node.CallsFailed;
        snapshot.BytesReceived += node.BytesReceived;
        snapshot.BytesSent += node.BytesSent;

        // For a node reading over files its partition count stands for the files read, so it goes
        // into FilesTotal, not PartitionsTotal.
        if (node.IsOverFiles)
        {
            // The files read over, not the partitions underneath them.
            snapshot.FilesTotal += node.PartitionsTotal;
        }
        else
        {
            snapshot.PartitionsTotal += node.PartitionsTotal;
        }
    }

    /// <summary>
    /// Determines the window over which the critical path is measured and, per node, the time awaited for rows
    /// within that window, using the records of earlier snapshots of the same statement.
    /// </summary>
    private void ReadAwaitedInWindow(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep rootStep,
        ProgressSnapshot snapshot,
        DateTime takenUtc)
    {
        // The history holds awaited times by node id of one root step; a different root means
        // those ids do not line up, so it is dropped.
        if (rememberedRootStepId != rootStep.Id)
        {
            awaitedHistory.Clear();

            rememberedRootStepId = rootStep.Id;
        }

        // A finished statement returns before recording anything, so it neither reads nor adds to
        // the history.
        if (!snapshot.IsRunning)
        {
            // A completed statement spent all of its time on its critical path, so it is the elapsed time.
            snapshot.CriticalWindowMs = snapshot.ElapsedMs;

            return;
        }

        // Take the most recent snapshot that is at least as old as the window. A statement
        // younger than that measures its whole run.
        DateTime aged = takenUtc.AddSeconds(-LOAD_WINDOW_SECONDS);
        (DateTime Taken, Dictionary<long, double> RowsOutAwaitedMs)? baseline = null;

        // A statement that started within the last window keeps no baseline and measures from its
        // start; an unknown start is treated as old enough.
        if (snapshot.StartedUtc == null ||
            snapshot.StartedUtc.Value < aged)
        {
            foreach (var memory in awaitedHistory)
            {
                // The first record is always taken as a fallback, then each later record at least
                // the window old replaces it; the queue is oldest first, so the last such record
                // wins. With none old enough, the oldest record is the baseline.
                if (memory.Taken <= aged ||
                    !baseline.HasValue)
                {
                    baseline = memory;
                }
            }
        }

        // Without a baseline the window is the whole run, so a young statement reports its full
        // awaited time.
        snapshot.CriticalWindowMs = !baseline.HasValue
                                        ? snapshot.ElapsedMs
                                        : (takenUtc - baseline.Value.Taken).TotalMilliseconds;

        Dictionary<long, double> awaitedMsByNodeId = new Dictionary<long,double>();

        foreach (ProgressNode node in snapshot.Nodes)
        {
            RememberAwaitedTime(node);

            if (node.Summarised != null)
            {
                // The bracket shares the id of its standing node, so it is recorded under the
                // complement of that id to keep the two entries apart.
                RememberAwaitedTime(node.Summarised, ~node.Summarised.Id);

                // Nodes beneath a summarised bracket share their ids with the steps they came from
                // and are recorded too, so their in-window time can be taken from the same
                // history.
                foreach (ProgressNode counted in GetCountedBeneath(node.Summarised))
                {
                    RememberAwaitedTime(counted);
                }
            }
        }

        // Keep only the snapshots needed to measure a completed window.
        while (awaitedHistory.Count > 1 &&
               awaitedHistory.Skip(1).First().Taken <= aged)
        {
            awaitedHistory.Dequeue();
        }

        awaitedHistory.Enqueue((takenUtc, awaitedMsByNodeId));

        void RememberAwaitedTime(ProgressNode node, long? key = null)
        {
            long id = key ?? node.Id;
            if (!node.RowsOutAwaitedMs.HasValue)
            {
                return;
            }

            double awaitedMs = node.RowsOutAwaitedMs.Value;

            awaitedMsByNodeId[id] = awaitedMs;

            double awaitedBeforeMs = baseline.HasValue &&
                                     baseline.Value.RowsOutAwaitedMs.TryGetValue(id, out double earlierMs)
                                         ? earlierMs
                                         : 0;

            // Clamped at zero, because a node id can stand for fewer merged steps than in the
            // earlier snapshot, which would make the difference negative.
            node.RowsOutAwaitedInWindowMs = Math.Max(0, awaitedMs - awaitedBeforeMs);
        }
    }

    /// <summary>
    /// Collapses the pass-through nodes of the tree and rebuilds the node list of the snapshot from what remains.
    /// </summary>
    private ProgressNode CollapseInvisibleNodes(GlobalState owner, ExecutionOptions executionOptions, ProgressNode tree, ProgressSnapshot snapshot)
    {
        ProgressNode root = CollapseInvisibleNodes(tree);

        snapshot.Nodes.Clear();

        CopyNodes(owner, executionOptions, root, snapshot);

        // Cleared after CopyNodes, since the new root may be a former child that still held the id
        // of the collapsed node above it.
        root.ParentId = null;

        return root;
    }

    /// <summary>
    /// Adds a node and the nodes beneath it to the snapshot, linking each child to its parent.
    /// </summary>
    private void CopyNodes(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, ProgressSnapshot snapshot)
    {
        snapshot.Nodes.Add(node);

        foreach (ProgressNode child in node.Children)
        {
            // Set here because collapsing moves children under new parents; the ids set while
            // reading can point to removed nodes.
            child.ParentId = node.Id;

            CopyNodes(owner, executionOptions, child, snapshot);
        }
    }

    /// <summary>
    /// Adds a synthetic node per data container reached, collecting the calls of the nodes reaching it,
    /// and reads its rate limiters when a platform reader is available.
    /// </summary>
    private void AddPlatformNodes(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        // Aliases match regardless of case, so 'Sales' and 'sales' share one platform node.
        Dictionary<string, ProgressNode> byAlias = new Dictionary<string, ProgressNode>(StringComparer.OrdinalIgnoreCase);
        // Synthetic ids count down from -1 so they never meet the ids of real steps, which are
        // assumed to be non-negative.
        long nextId = -1;

        // Enumerates a copy, because platform nodes are appended to snapshot.Nodes in the second
        // loop.
        foreach (ProgressNode node in snapshot.Nodes.ToList())
        {
            AddPeek(node, node.Id);

            if (node.Summarised != null)
            {
                // The bracket is credited to the id of its standing node, because the summarised
                // node shares that id and is not in the node list itself.
                AddPeek(node.Summarised, node.Id);

                foreach (ProgressNode counted in GetCountedBeneath(node.Summarised))
                {
                    AddPeek(counted, counted.Id);
                }
            }
        }

        foreach (ProgressNode peek in byAlias.Values)
        {
            if (PlatformReader != null &&
                peek.DataContainerAlias != null)
            {
                try
                {
                    // A failure to read limiters is traced and ignored, so one unreachable source
                    // does not stop the snapshot.
                    peek.Limiters.AddRange(PlatformReader.ReadLimiters(owner, executionOptions, peek.DataContainerAlias, peek.ProviderName));
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(owner,
                        executionOptions,
                        $"Reading the rate limiters of '{peek.DataContainerAlias}' failed with: {ex}",
                        "itgenpgs001",
                        LoggingLevel.Error,
                        null,
                        null,
                        null,
                        null,
                        LoggingTags.ExceptionHandlingTags);
                }
            }

            // The state is settled from the totals: any failed call makes it failed, then any call
            // in flight makes it running, regardless of the state set while adding.
            if (peek.CallsFailed > 0)
            {
                peek.State = ProgressNodeState.Failed;
            }
            else if (peek.CallsInFlight > 0)
            {
                peek.State = ProgressNodeState.Running;
            }
            else
            {
                peek.State = ProgressNodeState.Done;
            }

            snapshot.Nodes.Add(peek);
        }

        void AddPeek(ProgressNode node, long? serverId)
        {
            // A source with no calls gets no node, and a node that gave no alias adds nothing.
            if (node.DataContainerAlias == null ||
                node.Calls == 0)
            {
                return;
            }

            if (!byAlias.TryGetValue(node.DataContainerAlias, out ProgressNode peek))
            {
                peek = new ProgressNode
                       {
                           Id = nextId,
                           Depth = node.Depth + 1,

                           Kind = ProgressOperatorKind.Platform,
                           State = ProgressNodeState.Done,

                           Title = node.DataContainerAlias,
                           DataContainerAlias = node.DataContainerAlias,
                           ProviderName = node.ProviderName
                       };

                nextId--;

                peek.Subtitle = peek.ProviderNameUnlessSameAsAlias;
                peek.Description = peek.ProviderNameUnlessSameAsAlias == null
                                       ? $"The data container '{node.DataContainerAlias}'"
                                       : $"The data container '{node.DataContainerAlias}' on {node.ProviderName}";

                byAlias.Add(node.DataContainerAlias, peek);
            }

            // Each served node id is recorded once, even when it reaches the source through
            // several merged or counted nodes.
            if (serverId.HasValue &&
                !peek.ServedNodeIds.Contains(serverId.Value))
            {
                peek.ServedNodeIds.Add(serverId.Value);
            }

            peek.Calls += node.Calls;
            peek.CallsInFlight += node.CallsInFlight;
            peek.CallsFailed += node.CallsFailed;
            peek.CallsFromCache += node.CallsFromCache;
            peek.BytesSent += node.BytesSent;
            peek.BytesReceived += node.BytesReceived;
            peek.RoundTrips += node.RoundTrips;
            // Rates are summed across the nodes reaching the source, giving its total transfer
            // rate.
            peek.BytesPerSecond += node.BytesPerSecond;
            peek.DurationSleepLimiterMs += node.DurationSleepLimiterMs;
            peek.DurationSleepRefusedMs += node.DurationSleepRefusedMs;
            peek.Refusals += node.Refusals;

            if (node.State == ProgressNodeState.Running)
            {
                peek.State = ProgressNodeState.Running;
            }
        }
    }

    /// <summary>
    /// Reads a node and the nodes beneath it.
    /// </summary>
    private ProgressNode ReadNode(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        DateTime takenUtc,
        ProgressSnapshot snapshot,
        int depth)
    {
        ProgressNode node = new ProgressNode
                            {
                                Id = step.Id,
                                ParentId = step.ParentId,
                                Depth = depth,

                                Description = step.Description,
                                Parameters = step.Parameters,

                                StepDescription = step.Description,
                                StepParameters = step.Parameters,

                                Alias = step.Alias,

                                StartedUtc = step.StartedUtc,
                                EndedUtc = step.EndedUtc,

                                RowsIn = step.RowsIn,
                                RowsOut = step.RowsOut,

                                ColumnsIn = step.ColumnsIn,
                                ColumnsOut = step.ColumnsOut,

                                DurationCpuMs = step.StepDurationCpuMs,
                                DurationIoMs = step.StepDurationIoMs,
                                DurationSleepMs = step.StepDurationSleepMs,

                                RowsOutAwaitedMs = step.IsRowsOutAwaitedMeasured ? step.RowsOutAwaitedMs : null
                            };

        // The kind decides the title, the subtitle, the description and whether the node can
        // collapse as a pass-through.
        node.Kind = ProgressOperatorClassifier.GetKind(owner, executionOptions, step);
        node.Title = ProgressOperatorClassifier.GetTitle(owner, executionOptions, node.Kind, step.Description);
        node.Parameters = StripTitleFromParameters(owner, executionOptions, node.Title, node.Parameters);

        // A step left open takes the end of the statement, or the moment of the snapshot while the
        // statement runs, so its elapsed time stops growing after the statement ends.
        DateTime endedUtc = step.EndedUtc ?? snapshot.EndedUtc ?? takenUtc;

        node.ElapsedMs = endedUtc.Subtract(step.StartedUtc ?? endedUtc).TotalMilliseconds;

        (node.GcCollectionsGeneration0,
                node.GcCollectionsGeneration1,
                node.GcCollectionsGeneration2,
                node.GcPauseMs) = GetGarbageCollections(owner, executionOptions, step, snapshot);

        ReadGauges(owner, executionOptions, step, node);

        // Figures derived from file reads are counted as still running only while both the step
        // and the statement are open.
        ProgressFileLines.FillDerivedFigures(node, endedUtc, !step.EndedUtc.HasValue && !snapshot.EndedUtc.HasValue);

        // Must run before RowsOutOf below, which falls back to the rows received that this call
        // adds up.
        double bytesReceivedInWindow = ReadLoggedSessionGalvoDor(owner, executionOptions, step, node, takenUtc);

        ReadSleeps(owner, executionOptions, step, node);

        node.TableAlias = ProgressOperatorClassifier.GetTableAlias(owner, executionOptions, node.Kind, step);
        node.ObjectName = step.ObjectName;

        node.Subtitle = ReadSubtitle(owner, executionOptions, node);
        node.Description = ReadDescription(owner, executionOptions, node, step);

        // Rows received from calls are only a fallback for nodes without file reads; for a node
        // with file reads, 0 is passed, which yields null unless rows were handed on.
        node.RowsOut ??= RowsOutOf(owner, executionOptions, step, node.FileReads == null ? node.RowsReceived : 0);

        if (step.EndedUtc == null)
        {
            // While the step is open the rate is over the last window; once ended it becomes the
            // average over its life, and stays unset if that life measured 0 ms.
            node.BytesPerSecond = bytesReceivedInWindow / RATE_WINDOW_SECONDS;
            node.RowsPerSecond = node.ElapsedMs > 0 ? (node.RowsOut ?? 0) * 1000.0 / node.ElapsedMs : 0;
        }
        else
        if (node.ElapsedMs > 0)
        {
            node.BytesPerSecond = node.BytesReceived * 1000.0 / node.ElapsedMs;
            node.RowsPerSecond = (node.RowsOut ?? 0) * 1000.0 / node.ElapsedMs;
        }

        ReadControls(owner, executionOptions, step, node);

        // While anything is paced, time-left estimates would reflect the chosen pace rather than
        // the work, so they are dropped.
        if (isPaced)
        {
            node.SecondsLeft = null;
        }

        node.State = ReadState(owner, executionOptions, step, node, snapshot);

        // Added before the children, so snapshot.Nodes is in depth-first order and MAX_NODES
        // counts this node before any child is read.
        snapshot.Nodes.Add(node);

        List<SqlExecutionStep> children;

        // The children list is shared with the running statement, so it is copied under its own
        // lock and walked from the copy.
        lock (step.Children)
        {
            children = step.Children.ToList();
        }

        AddChildren(owner, executionOptions, node, children, takenUtc, snapshot, depth + 1);

        return node;
    }

    /// <summary>
    /// Adds the child steps below a node. When there are many children, they are grouped by description and
    /// parameters; when any such group is large, each group is added with its uninteresting members folded.
    /// </summary>
    private void AddChildren(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, List<SqlExecutionStep> children, DateTime takenUtc,
        ProgressSnapshot snapshot,
        int depth)
    {
        List<List<SqlExecutionStep>> groups = null;

        // Below 21 children everything is read one by one; grouping only starts above 20.
        if (children.Count > 20)
        {
            Dictionary<(string, string), List<SqlExecutionStep>> byPlan = new Dictionary<(string, string), List<SqlExecutionStep>>();

            groups = new List<List<SqlExecutionStep>>();

            foreach (SqlExecutionStep child in children)
            {
                (string, string) plan = (child.Description, child.Parameters);

                if (!byPlan.TryGetValue(plan, out List<SqlExecutionStep> group))
                {
                    group = new List<SqlExecutionStep>();

                    byPlan.Add(plan, group);

                    groups.Add(group);
                }

                group.Add(child);
            }
        }

        // Folding is applied only when some group holds more than 20 siblings; otherwise every
        // child is read, subject to MAX_NODES.
        if (groups == null ||
            !groups.Exists(group => group.Count > 20))
        {
            foreach (SqlExecutionStep child in children)
            {
                // Past MAX_NODES a child is only counted, and nothing beneath it is read or
                // counted.
                if (snapshot.Nodes.Count >= MAX_NODES)
                {
                    snapshot.NodesLeftOut += 1;

                    continue;
                }

                node.Children.Add(ReadNode(owner,
                    executionOptions,

                    child,

                    takenUtc,
                    snapshot,
                    depth));
            }

            return;
        }

        // Groups are added one after another, so siblings of different plans that were interleaved
        // come out grouped by plan.
        foreach (List<SqlExecutionStep> group in groups)
        {
            AddChildrenInGroup(owner, executionOptions, node, group, takenUtc, snapshot, depth);
        }
    }

    /// <summary>
    /// Folds the uninteresting children of a bracket of identical siblings into one summarised node with the
    /// effort of all of them. The interesting ones - those at either end, any which is still busy and a limited
    /// number which failed - are shown as they are, each with its own rows and figures.
    /// </summary>
    private void AddChildrenInGroup(GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressNode parent,
        List<SqlExecutionStep> group,
        DateTime takenUtc,
        ProgressSnapshot snapshot,
        int depth)
    {
        // The first child shown in full carries the summarised node for the whole group; members
        // folded before it exists are only counted as left out.
        ProgressNode standing = null;
        ProgressNode counted = null;
        int failedRead = 0;
        bool failed = false;
        bool running = false;
        bool allDone = true;
        int nextOrdinal = 0;

        for (int i = 0; i < group.Count; i++)
        {
            SqlExecutionStep step = group[i];
            SqlExecutionStep standingStep = null;

            // The place of the step inside the bracket, counting the steps folded into earlier ones.
            int ordinal = nextOrdinal + 1;

            // A step already folded stands for FoldedCount siblings, so a step folded from 5 after
            // ordinal 10 takes ordinal 11 and the next one 16.
            nextOrdinal += step.FoldedCount > 0
                               ? step.FoldedCount
                               : 1;

            // The first 10 and last 10 positions and any step still open are shown in full; with
            // 25 steps, positions 10 to 14 of 0 to 24 are candidates for folding.
            bool interesting = i < SIBLINGS_READ_IN_FULL_AT_EACH_END ||
                               i >= group.Count - SIBLINGS_READ_IN_FULL_AT_EACH_END ||
                               !step.EndedUtc.HasValue;

            // Failure is looked up only while fewer than 10 middle failures have been shown;
            // afterwards failed steps are folded with the rest.
            if (!interesting &&
                failedRead < FAILED_SIBLINGS_READ_IN_FULL)
            {
                // A failed step in the middle is shown on its own, up to a limit.
                standingStep = GetStandingStep(owner, executionOptions, step);

                if (ReadFailed(owner, executionOptions, standingStep))
                {
                    interesting = true;
                    failedRead++;
                }
            }

            // An interesting step past MAX_NODES is folded like the rest, so its figures still
            // reach the summarised node.
            if (interesting && snapshot.Nodes.Count < MAX_NODES)
            {
                ProgressNode child = ReadNode(owner, executionOptions, step, takenUtc, snapshot, depth);

                child.MergedOrdinal = ordinal;

                parent.Children.Add(child);

                standing ??= child;

                continue;
            }

            if (standing == null)
            {
                snapshot.NodesLeftOut += 1;

                continue;
            }

            // The summarised node takes the id and place of the standing node, which is how
            // GetCountedBeneath's results and the awaited history are keyed to it.
            counted ??= new ProgressNode
                        {
                            Id = standing.Id,
                            ParentId = standing.ParentId,
                            Depth = standing.Depth,

                            Kind = standing.Kind,

                            Title = standing.Title,
                            Description = standing.Description,
                            Parameters = standing.Parameters,

                            StepDescription = standing.StepDescription,
                            StepParameters = standing.StepParameters
                        };

            // Reuses the standing step when it was already found for the failure check.
            standingStep ??= GetStandingStep(owner, executionOptions, step);

            ProgressNodeState state = ReadNode(owner, executionOptions, standingStep, counted, takenUtc, snapshot);

            failed |= state == ProgressNodeState.Failed;
            running |= state == ProgressNodeState.Running;
            // A folded member that is waiting makes the bracket waiting rather than done, unless
            // another member failed or is running.
            allDone &= state == ProgressNodeState.Done;
        }

        // When every member was shown in full, or none could be attached, no summarised node is
        // set.
        if (standing == null ||
            counted == null)
        {
            return;
        }

        counted.State = failed
                            ? ProgressNodeState.Failed
                            : running
                                ? ProgressNodeState.Running
                                : allDone
                                    ? ProgressNodeState.Done
                                    : ProgressNodeState.Waiting;

        standing.Summarised = counted;
    }

    /// <summary>
    /// Merges a step, its figures and the steps below it into a node.
    /// </summary>
    private ProgressNodeState ReadNode(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        ProgressNode node,
        DateTime takenUtc,
        ProgressSnapshot snapshot)
    {
        // The step's own figures are read before its children, so the node's state reflects the
        // step and not what is below it.
        ProgressNodeState state = ReadStep(owner, executionOptions, step, node, takenUtc, snapshot);

        ReadChildren(owner, executionOptions, step, node, takenUtc, snapshot);

        return state;
    }

    /// <summary>
    /// Merges the figures of the step itself into a node.
    /// </summary>
    private ProgressNodeState ReadStep(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        ProgressNode node,
        DateTime takenUtc,
        ProgressSnapshot snapshot)
    {
        // The figures the node had before this step, to tell what this step added.
        int callsBefore = node.Calls;
        int failedBefore = node.CallsFailed;

        long rowsReceivedBefore = node.RowsReceived;

        long partitionsTotalBefore = node.PartitionsTotal;
        long partitionsFailedBefore = node.PartitionsFailed;

        ReadGauges(owner, executionOptions, step, node);
        ReadLoggedSessionGalvoDor(owner, executionOptions, step, node, takenUtc);
        ReadSleeps(owner, executionOptions, step, node);

        // Uses only the rows received by this step's calls, not those already on the merged node.
        long rowsOut = step.RowsOut ?? RowsOutOf(owner, executionOptions, step, node.RowsReceived - rowsReceivedBefore) ?? 0;

        node.RowsOut = (node.RowsOut ?? 0) + rowsOut;
        node.RowsIn = (node.RowsIn ?? 0) + (step.RowsIn ?? 0);

        node.DurationCpuMs = (node.DurationCpuMs ?? 0) + (step.StepDurationCpuMs ?? 0);
        node.DurationIoMs = (node.DurationIoMs ?? 0) + (step.StepDurationIoMs ?? 0);
        node.DurationSleepMs = (node.DurationSleepMs ?? 0) + (step.StepDurationSleepMs ?? 0);

        (int? gc0,
            int? gc1,
            int? gc2,
            double? pauseMs) = GetGarbageCollections(owner, executionOptions, step, snapshot);

        node.AddGarbageCollections(gc0, gc1, gc2, pauseMs);

        if (step.IsRowsOutAwaitedMeasured)
        {
            node.RowsOutAwaitedMs = (node.RowsOutAwaitedMs ?? 0) + step.RowsOutAwaitedMs;
        }

        DateTime endedUtc = step.EndedUtc ?? snapshot.EndedUtc ?? takenUtc;

        double stepMs = endedUtc.Subtract(step.StartedUtc ?? takenUtc).TotalMilliseconds;

        // An unfolded step counts as 1; a folded one as the number of siblings it stands for.
        int foldedCount = step.FoldedCount > 0 ? step.FoldedCount : 1;

        // A folded step stands for several siblings and its duration is their total, so each of them
        // is taken to have run for an equal part of it.
        double apportionedMs = stepMs;

        // Ten folded steps with a total DurationMs of 1,000 count as running 100 ms each for
        // elapsed time, while their full 1,000 ms goes to the share and busy time.
        if (step.FoldedCount > 0 &&
            step.DurationMs.HasValue)
        {
            apportionedMs = step.DurationMs.Value;

            stepMs = apportionedMs / step.FoldedCount;
        }

        node.ElapsedMs = Math.Max(node.ElapsedMs, stepMs);

        // Capped at foldedCount, so a folded step of 3 siblings adds at most 3.0 even when its
        // duration exceeds the statement's.
        node.ShareOfStatement += snapshot.ElapsedMs > 0
                                     ? Math.Min(foldedCount, apportionedMs / snapshot.ElapsedMs)
                                     : 0;

        if (step.StartedUtc.HasValue)
        {
            node.BusyTime ??= new ProgressBusyTime();

            // For a folded step the busy interval runs from its start over its total duration
            // instead of to its end.
            node.BusyTime.Add(step.StartedUtc.Value, step.FoldedCount > 0 && step.DurationMs.HasValue
                                                        ? step.StartedUtc.Value.AddMilliseconds(step.DurationMs.Value)
                                                        : endedUtc);
        }

        // The first start and the last end of the steps merged are those of the node. A node stays open
        // while any of its steps is open.
        if (step.StartedUtc.HasValue &&
            (node.StartedUtc == null ||
             step.StartedUtc < node.StartedUtc))
        {
            node.StartedUtc = step.StartedUtc;
        }

        // Once a merged step is open, the end stays null; only while all steps so far ended is it
        // moved to the latest end.
        if (node.MergedCount == 0 ||
            node.EndedUtc != null)
        {
            node.EndedUtc = step.EndedUtc.HasValue &&
                            node.EndedUtc.HasValue &&
                            step.EndedUtc.Value <= node.EndedUtc.Value
                                ? node.EndedUtc
                                : step.EndedUtc;
        }

        node.MergedCount += foldedCount;

        bool failedNow = node.CallsFailed > failedBefore ||
                         node.PartitionsFailed > partitionsFailedBefore;
        // Only what this step added counts, so a merged node already busy from earlier steps can
        // still see this step as waiting.
        bool noCallsYet = rowsOut == 0 &&
                          node.Calls == callsBefore &&
                          node.PartitionsTotal == partitionsTotalBefore;

        return ReadState(failedNow, step.EndedUtc.HasValue, noCallsYet, snapshot);
    }

    /// <summary>
    /// Merges the steps beneath a step into nodes beneath its node. Steps under the same parent node with the same
    /// kind, description and parameters are merged into one node.
    /// </summary>
    private void ReadChildren(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        ProgressNode node,
        DateTime takenUtc,
        ProgressSnapshot snapshot)
    {
        // The list is a reused field; ReadChildren is not re-entered, as ReadStep does not read
        // children.
        pendingChildren.Clear();

        QueueChildren(step, node);

        while (pendingChildren.Count > 0)
        {
            (SqlExecutionStep child, ProgressNode parent) = pendingChildren[^1];

            pendingChildren.RemoveAt(pendingChildren.Count - 1);

            // Pass-through steps are skipped, so a child and its descendants merge by the step
            // that does the work.
            SqlExecutionStep standingChild = GetStandingStep(owner, executionOptions, child);

            ProgressOperatorKind kind = ProgressOperatorClassifier.GetKind(owner, executionOptions, standingChild);

            (ProgressNode Parent, ProgressOperatorKind Kind, string Description, string Parameters) key =
                (parent,
                    kind,
                    standingChild.Description,
                    standingChild.Parameters);

            // The key includes the parent node object, so identical steps merge only under the
            // same merged parent, across all folded siblings.
            if (!mergedNodes.TryGetValue(key, out ProgressNode current))
            {
                current = new ProgressNode
                          {
                              Id = standingChild.Id,
                              ParentId = parent.Id,
                              Depth = parent.Depth + 1,

                              Kind = kind,

                              Description = standingChild.Description,
                              Parameters = standingChild.Parameters,

                              StepDescription = standingChild.Description,
                              StepParameters = standingChild.Parameters,

                              Alias = standingChild.Alias,

                              ColumnsIn = standingChild.ColumnsIn,
                              ColumnsOut = standingChild.ColumnsOut
                          };

                current.Title = ProgressOperatorClassifier.GetTitle(owner, executionOptions, kind, standingChild.Description);
                current.Parameters = StripTitleFromParameters(owner, executionOptions, current.Title, current.Parameters);

                mergedNodes.Add(key, current);

                parent.Children.Add(current);
            }

            bool first = current.MergedCount == 0;

            ProgressNodeState state = ReadStep(owner, executionOptions, standingChild, current, takenUtc, snapshot);

            // The first step sets the state outright; later steps combine with it so that one
            // failure or one running step decides.
            current.State = first
                                ? state
                                : Merge(current.State, state);

            // Table alias, subtitle and description come from the first merged step only.
            if (first)
            {
                current.TableAlias = ProgressOperatorClassifier.GetTableAlias(owner, executionOptions, kind, standingChild);
                current.ObjectName = standingChild.ObjectName;

                current.Subtitle = ReadSubtitle(owner, executionOptions, current);
                current.Description = ReadDescription(owner, executionOptions, current, standingChild);
            }

            QueueChildren(standingChild, current);
        }
    }

    /// <summary>
    /// Queues the children of a step for merging under a node, so they are taken in their original order.
    /// </summary>
    private void QueueChildren(SqlExecutionStep step, ProgressNode node)
    {
        int before = pendingChildren.Count;

        lock (step.Children)
        {
            foreach (SqlExecutionStep other in step.Children)
            {
                pendingChildren.Add((other, node));
            }
        }

        // Children are pushed then reversed, so popping from the end yields them in their original
        // order.
        pendingChildren.Reverse(before, pendingChildren.Count - before);
    }

    /// <summary>
    /// Combines the states of two merged steps: failed wins, then running; done only when both are done.
    /// </summary>
    private static ProgressNodeState Merge(ProgressNodeState state, ProgressNodeState other)
    {
        if (state == ProgressNodeState.Failed ||
            other == ProgressNodeState.Failed)
        {
            return ProgressNodeState.Failed;
        }

        if (state == ProgressNodeState.Running ||
            other == ProgressNodeState.Running)
        {
            return ProgressNodeState.Running;
        }

        // Anything but two done states, such as done and waiting, gives waiting.
        if (state != ProgressNodeState.Done ||
            other != ProgressNodeState.Done)
        {
            return ProgressNodeState.Waiting;
        }

        return ProgressNodeState.Done;
    }

    /// <summary>
    /// All nodes beneath a summarised node, depth first.
    /// </summary>
    public static IEnumerable<ProgressNode> GetCountedBeneath(ProgressNode counted)
    {
        foreach (ProgressNode child in counted.Children)
        {
            yield return child;

            foreach (ProgressNode grand in GetCountedBeneath(child))
            {
                yield return grand;
            }
        }
    }

    /// <summary>
    /// The step that stands for a sibling: descends through single children as long as the step is a pass-through.
    /// </summary>
    public SqlExecutionStep GetStandingStep(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sibling)
    {
        SqlExecutionStep step = sibling;

        while (true)
        {
            SqlExecutionStep only = null;
            int siblings;

            // The child list is read under its lock, and the single child is copied out through a
            // reused one-element buffer.
            lock (step.Children)
            {
                siblings = step.Children.Count;

                if (siblings == 1)
                {
                    step.Children.CopyTo(onlyChild, 0);

                    only = onlyChild[0];
                }
            }

            ProgressOperatorKind kind = ProgressOperatorClassifier.GetKind(owner, executionOptions, step);

            // The descent stops at the first step that has several or no children, makes calls,
            // has partitions or is not a pass-through kind.
            if (only == null ||
                !IsPassThroughBracket(kind,
                    siblings,
                    step.LoggedSessionGalvoDor.Count,
                    step.GaugesOrNull?.PartitionsTotal ?? 0,
                    step.ColumnsIn,
                    step.ColumnsOut
                ))
            {
                return step;
            }

            step = only;
        }
    }

    /// <summary>
    /// Whether a step failed: a partition of it failed, or one of its completed calls was unsuccessful.
    /// </summary>
    private static bool ReadFailed(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        if ((step.GaugesOrNull?.PartitionsFailed ?? 0) > 0)
        {
            return true;
        }

        // The count is read without the lock just to skip the copy; the list itself is copied
        // under its lock.
        if (step.LoggedSessionGalvoDor.Count == 0)
        {
            return false;
        }

        List<LoggedSessionIO> logged;

        lock (step.LoggedSessionGalvoDor)
        {
            logged = step.LoggedSessionGalvoDor.ToList();
        }

        // Calls still in flight do not count as failed.
        return logged.Exists(call => call.IsCompleted &&
                                     !call.Successful);
    }

    /// <summary>
    /// The garbage collections during a step. For a step still open in a completed snapshot, those recorded
    /// on the step. Otherwise, those so far.
    /// </summary>
    private static (int? Generation0, int? Generation1, int? Generation2, double? PauseMs) GetGarbageCollections(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        ProgressSnapshot snapshot)
    {
        // An open step in an ended statement uses the figures recorded on the step, so collections
        // after the statement ended are not charged to it.
        if (!step.EndedUtc.HasValue &&
            snapshot.EndedUtc.HasValue)
        {
            return (step.GcCollectionsGeneration0,
                    step.GcCollectionsGeneration1,
                    step.GcCollectionsGeneration2,
                    step.GcPauseMs);
        }

        return step.GetGarbageCollectionsSoFar(owner, executionOptions);
    }

    /// <summary>
    /// The rows a step has handed on, as far as known at the moment of the snapshot: those handed on so far,
    /// otherwise the rows received, otherwise unknown.
    /// </summary>
    private static long? RowsOutOf(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        long rowsReceived)
    {
        long fromRetrieval = step.RowsOutSoFar;

        // Rows handed on so far win over rows received; 0 handed on falls back to received, and 0
        // received gives null, not 0.
        if (fromRetrieval > 0)
        {
            return fromRetrieval;
        }

        if (rowsReceived != 0)
        {
            return rowsReceived;
        }

        return null;
    }

    /// <summary>
    /// Whether the statement or any step is paced at something other than the default or full speed.
    /// </summary>
    private static bool ReadIsPaced(GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressRowTap rowTap)
    {
        if (rowTap == null)
        {
            return false;
        }

        // A statement pace of Full or FullSpeed is not paced; any other pace on the statement or
        // one control is.
        if (rowTap.StatementPace != ProgressPace.Inherited &&
            rowTap.StatementPace != ProgressPace.FullSpeed)
        {
            return true;
        }

        foreach (ProgressStepControl control in rowTap.GetControls(owner, executionOptions).Values)
        {
            if (control.Pace != ProgressPace.Inherited &&
                control.Pace != ProgressPace.FullSpeed)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes the leading part of the parameters up to the first ';' when the title already contains it.
    /// Returns null when nothing remains.
    /// </summary>
    private static string StripTitleFromParameters(GlobalState owner, ExecutionOptions executionOptions, string title, string parameters)
    {
        if (string.IsNullOrEmpty(title) ||
            string.IsNullOrEmpty(parameters))
        {
            return parameters;
        }

        int separator = parameters.IndexOf(';');

        // A separator at position 0 leaves nothing to match, so the parameters stay as they are.
        if (separator <= 0)
        {
            return parameters;
        }

        string prefix = parameters.Substring(0, separator).Trim();

        // The comparison ignores case, so the title "Read Orders" strips "orders; top 10" to "top
        // 10".
        if (prefix.Length == 0 ||
            title.IndexOf(prefix, StringComparison.OrdinalIgnoreCase) < 0)
        {
            return parameters;
        }

        string suffix = parameters.Substring(separator + 1).Trim();

        return suffix.Length == 0
                    ? null
                    : suffix;
    }

    /// <summary>
    /// The subtitle of a node, depending on its kind.
    /// </summary>
    private string ReadSubtitle(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
    {
        switch (node.Kind)
        {
            case ProgressOperatorKind.TableRead:
            case ProgressOperatorKind.TableFunction:
            case ProgressOperatorKind.Write:
                return ReadDataContainer(owner, executionOptions, node);

            case ProgressOperatorKind.ResultSet:
                return node.TableAlias;

            case ProgressOperatorKind.SelectPartitions:
                return node.ObjectName ?? node.Parameters;

            case ProgressOperatorKind.Projection:
                return node.ColumnsIn != null && node.ColumnsOut != null
                           ? $"{node.ColumnsOut:N0} of {node.ColumnsIn:N0} columns"
                           : node.Parameters;

            default:
                return node.Parameters;
        }
    }

    private string ReadDataContainer(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
    {
        string dataSourceAlias = node.DataContainerAlias;
        string objectName = node.ObjectName;

        // Without an alias the object name is shown, or the table alias when that is missing too;
        // both may be null.
        if (string.IsNullOrEmpty(dataSourceAlias))
        {
            return objectName ?? node.TableAlias;
        }

        if (string.IsNullOrEmpty(objectName))
        {
            return dataSourceAlias;
        }

        if (!string.IsNullOrEmpty(node.TableAlias))
        {
            // With "a", "b" and "t" this gives "a · b (t)".
            return $"{dataSourceAlias} {"·"} {objectName} ({node.TableAlias})";
        }

        return $"{dataSourceAlias} {"·"} {objectName}";
    }

    /// <summary>
    /// The description of a node, depending on its kind; otherwise the description of the step.
    /// </summary>
    private string ReadDescription(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, SqlExecutionStep step)
    {
        switch (node.Kind)
        {
            case ProgressOperatorKind.TableRead:
            case ProgressOperatorKind.TableFunction:
            case ProgressOperatorKind.Write:
            {
                string read = ReadDataContainer(owner, executionOptions, node);

                // Falls back to the step description only when the container text is null.
                return read != null
                           ? "Data container I/O on " + read
                           : step.Description;
            }

            case ProgressOperatorKind.ResultSet:
                return ReadResultSet(owner, executionOptions, node, step);

            default:
                return step.Description;
        }
    }

    /// <summary>
    /// The description of a result set node. A step described as data container I/O is described as the rows
    /// handed on instead.
    /// </summary>
    private static string ReadResultSet(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, SqlExecutionStep step)
    {
        string description = step.Description;

        // The ordinal prefix check matches the text ReadDescription builds for data container
        // nodes.
        if (description == null ||
            !description.StartsWith("Data container I/O on", StringComparison.Ordinal))
        {
            return description;
        }

        if (node.TableAlias != null)
        {
            return "The rows of the result set '" + node.TableAlias + "', handed on";
        }

        return "The rows of a query, handed on as a result set";
    }

    /// <summary>
    /// The file reads and gauges recorded against a step, on its node.
    /// </summary>
    private void ReadGauges(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, ProgressNode node)
    {
        SqlExecutionFileReads fileReads = step.FileReadsOrNull;

        if (fileReads != null)
        {
            // The first step's reads are cloned, so adding later merged steps never changes the
            // step's own record.
            if (node.FileReads == null)
            {
                node.FileReads = fileReads.Clone(owner, executionOptions);
            }
            else
            {
                // A merged node carries the reads of all of its steps.
                node.FileReads.Add(owner, executionOptions, fileReads);
            }
        }

        SqlExecutionGauges gauges = step.GaugesOrNull;

        if (gauges == null)
        {
            return;
        }

        node.PartitionsTotal += gauges.PartitionsTotal;
        node.PartitionsQueued += gauges.PartitionsQueued;
        node.PartitionsActive += gauges.PartitionsActive;
        node.PartitionsDone += gauges.PartitionsDone;
        node.PartitionsFailed += gauges.PartitionsFailed;

        // Reader and buffer maximums take the largest of the merged steps; counts are summed.
        node.ReadersMax = Math.Max(node.ReadersMax, gauges.ReadersMax);

        node.RowsBuffered += gauges.RowsBuffered;
        node.RowsBufferedMax = Math.Max(node.RowsBufferedMax, gauges.RowsBufferedMax);

        node.BytesTotal += gauges.BytesTotal;
        node.BytesDone += gauges.BytesDone;

        // An unknown work unit never overwrites a known one; among known ones the last step read
        // wins.
        if (gauges.WorkUnit != SqlExecutionWorkUnit.Partitions)
        {
            node.WorkUnit = gauges.WorkUnit;
        }
    }

    /// <summary>
    /// The calls of a step. Returns the bytes received within the last window, to compute the transfer rate with.
    /// </summary>
    private double ReadLoggedSessionGalvoDor(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        ProgressNode node,
        DateTime takenUtc)
    {
        // The count is read without the lock only to skip the copy; the list is copied under its
        // own lock.
        if (step.LoggedSessionGalvoDor.Count == 0)
        {
            return 0;
        }

        List<LoggedSessionIO> logged;

        lock (step.LoggedSessionGalvoDor)
        {
            logged = step.LoggedSessionGalvoDor.ToList();
        }

        DateTime windowStart = takenUtc.AddSeconds(-RATE_WINDOW_SECONDS);

        double bytesInWindow = 0;

        foreach (LoggedSessionIO call in logged)
        {
            // Every logged call counts, in flight or completed, cached or not.
            node.Calls += 1;

            if (call.RowCount != null)
            {
                node.RowsReceived += call.RowCount.Value;
            }

            if (!call.IsCompleted)
            {
                node.CallsInFlight += 1;
            }
            else
            if (!call.Successful)
            {
                node.CallsFailed += 1;

                node.FailedMessageCode ??= call.ErrorMessageCode;
            }

            if (call.FromMemoryCache ||
                call.FromDiskCache ||
                call.FromApplicationCache)
            {
                node.CallsFromCache += 1;
            }

            node.BytesSent += call.BytesSent ?? 0;
            node.BytesReceived += call.BytesReceived ?? 0;
            node.RoundTrips += call.RoundTrips ?? 0;

            node.DataContainerAlias ??= call.DataContainerAlias;
            node.ProviderName ??= call.ProviderName;

            // Only completed calls with a known byte count feed the rate window.
            if (!call.IsCompleted ||
                call.BytesReceived == null)
            {
                continue;
            }

            DateTime startedUtc = call.ExecutionDateUtc;
            DateTime endedUtc = startedUtc.AddMilliseconds(call.DurationOnClockMs ?? 0);

            if (endedUtc <= windowStart ||
                startedUtc >= takenUtc)
            {
                continue;
            }

            // At least 1 ms, so a call with no duration still counts in full when it lies in the
            // window rather than dividing by zero.
            double totalMs = Math.Max(1, (endedUtc - startedUtc).TotalMilliseconds);

            DateTime overlapStart = startedUtc > windowStart
                                        ? startedUtc
                                        : windowStart;
            DateTime overlapEnd = endedUtc < takenUtc
                                      ? endedUtc
                                      : takenUtc;

            double overlapMs = Math.Max(0, (overlapEnd - overlapStart).TotalMilliseconds);

            // Bytes are spread evenly over the call: 4,000 bytes over 4 s with 1 s inside the
            // window adds 1,000.
            bytesInWindow += call.BytesReceived.Value * overlapMs / totalMs;
        }

        // Every read, including those of folded and merged steps, adds to the statement total,
        // which holds the bytes of this snapshot only since Read resets it.
        statementBytesInWindow += bytesInWindow;

        return bytesInWindow;
    }

    /// <summary>
    /// The time a step slept, by cause.
    /// </summary>
    private void ReadSleeps(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, ProgressNode node)
    {
        if (step.Sleeps.Count == 0)
        {
            return;
        }

        List<SqlExecutionSleep> sleeps;

        lock (step.Sleeps)
        {
            sleeps = step.Sleeps.ToList();
        }

        foreach (SqlExecutionSleep sleep in sleeps)
        {
            double milliseconds = sleep.ActualDurationMs;

            ProgressSleepCause cause = ProgressSleepClassifier.GetCause(owner, executionOptions, sleep.MessageCodeOrigin);

            // Sleep causes other than these five are not counted on the node.
            switch (cause)
            {
                case ProgressSleepCause.OurLimiter:
                    node.DurationSleepLimiterMs += milliseconds;
                    break;

                case ProgressSleepCause.RefusedByPlatform:
                    node.DurationSleepRefusedMs += milliseconds;
                    // Each refused sleep counts as one refusal as well as adding its time.
                    node.Refusals += 1;
                    break;

                case ProgressSleepCause.Buffer:
                    node.DurationSleepBufferMs += milliseconds;
                    break;

                case ProgressSleepCause.Paced:
                    node.DurationSleepPacedMs += milliseconds;
                    break;

                case ProgressSleepCause.Starved:
                    node.DurationSleepStarvedMs += milliseconds;
                    break;
            }
        }
    }

    /// <summary>
    /// The state of a step.
    /// </summary>
    private ProgressNodeState ReadState(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        ProgressNode node,
        ProgressSnapshot snapshot)
    {
        bool failed = node.CallsFailed > 0 ||
                      node.PartitionsFailed > 0;

        bool completed = step.EndedUtc != null;
        // A node is waiting only when it has no rows out, no calls and no partitions.
        bool noCallsYet = node.RowsOut.GetValueOrDefault() == 0 &&
                          node.Calls == 0 &&
                          node.PartitionsTotal == 0;

        return ReadState(failed, completed, noCallsYet, snapshot);
    }

    /// <summary>
    /// The state of a node from whether it failed, completed or has done anything yet, and from the state of
    /// the statement.
    /// </summary>
    private static ProgressNodeState ReadState(bool failed, bool completed, bool noCallsYet, ProgressSnapshot snapshot)
    {
        // Order matters: a failure wins over completion, and an ended step is done even in a
        // failed statement.
        if (failed)
        {
            return ProgressNodeState.Failed;
        }

        if (completed)
        {
            return ProgressNodeState.Done;
        }

        // An open step in a failed statement is failed even if it never started.
        if (snapshot.IsFailed)
        {
            return ProgressNodeState.Failed;
        }

        if (noCallsYet)
        {
            return ProgressNodeState.Waiting;
        }

        // A step left open in a statement that has ended is done.
        if (snapshot.EndedUtc.HasValue)
        {
            return ProgressNodeState.Done;
        }

        return ProgressNodeState.Running;
    }

    /// <summary>
    /// The root step of which the records of earlier snapshots are kept.
    /// </summary>
    private long? rememberedRootStepId;

    /// <summary>
    /// The bytes received by the statement within the last rate window.
    /// </summary>
    private double statementBytesInWindow;

    /// <summary>
    /// The row tap of the statement, if any.
    /// </summary>
    private ProgressRowTap rowTap;

    /// <summary>
    /// Whether the statement or any of its steps is paced.
    /// </summary>
    private bool isPaced;

    /// <summary>
    /// The records of the last snapshots: per node the time awaited for rows, so it can be measured over a window.
    /// </summary>
    private readonly Queue<(DateTime Taken, Dictionary<long, double> RowsOutAwaitedMs)> awaitedHistory = new();

    /// <summary>
    /// The steps still to be merged, with the node to merge them under.
    /// </summary>
    private readonly List<(SqlExecutionStep Step, ProgressNode Parent)> pendingChildren = new List<(SqlExecutionStep Step, ProgressNode Parent)>();

    /// <summary>
    /// The merged nodes of a snapshot by parent, kind, description and parameters.
    /// </summary>
    private readonly Dictionary<(ProgressNode Parent, ProgressOperatorKind Kind, string Description, string Parameters), ProgressNode> mergedNodes = new();

    /// <summary>
    /// Buffer to copy a single child into.
    /// </summary>
    private readonly SqlExecutionStep[] onlyChild = new SqlExecutionStep[1];

    /// <summary>
    /// Replaces each pass-through node by its single child, which takes over its place, its folded count,
    /// its merge ordinal, its summarised bracket and, when larger, its time awaited for rows.
    /// </summary>
    internal static ProgressNode CollapseInvisibleNodes(ProgressNode node)
    {
        for (int i = 0; i < node.Children.Count; i++)
        {
            // Children are collapsed first, so a chain of pass-throughs collapses from the bottom
            // and the counts of folded nodes add up.
            node.Children[i] = CollapseInvisibleNodes(node.Children[i]);
        }

        if (!IsPassThroughNode(node))
        {
            return node;
        }

        ProgressNode child = node.Children[0];

        // The child counts the removed node and every node that node had already folded.
        child.FoldedNodes += node.FoldedNodes + 1;

        child.ParentId = node.ParentId;

        // An ordinal of 0 means none was set, so the child keeps its own.
        if (node.MergedOrdinal > 0)
        {
            child.MergedOrdinal = node.MergedOrdinal;
        }

        if (node.Summarised != null)
        {
            child.Summarised = node.Summarised;
        }

        double? above = node.RowsOutAwaitedMs;
        // A missing awaited time on the child is taken as -1, so any known time from above
        // replaces it; a missing time above never does.
        double belowX = child.RowsOutAwaitedMs.GetValueOrDefault(-1);

        if (above > belowX)
        {
            child.RowsOutAwaitedMs = above;
        }

        return child;
    }

    /// <summary>
    /// Whether a node is a pass-through: it reached no data container and is a pass-through bracket.
    /// </summary>
    internal static bool IsPassThroughNode(ProgressNode node)
    {
        // A node that reached a data container is never removed, so its calls still show on its
        // own.
        if (node.DataContainerAlias != null)
        {
            return false;
        }

        return IsPassThroughBracket(node.Kind, node.Children.Count, node.Calls,
            node.PartitionsTotal, node.ColumnsIn, node.ColumnsOut
        );
    }

    /// <summary>
    /// Whether a step with a single child, no calls and no partitions adds nothing: a result set, or a
    /// projection keeping all columns.
    /// </summary>
    private static bool IsPassThroughBracket(ProgressOperatorKind kind,
        int children,
        int calls,
        long partitionsTotal,
        int? columnsIn,
        int? columnsOut
        )
    {
        if (children != 1)
        {
            return false;
        }

        if (calls != 0)
        {
            return false;
        }

        if (partitionsTotal != 0)
        {
            return false;
        }

        if (kind == ProgressOperatorKind.ResultSet)
        {
            return true;
        }

        // A projection is a pass-through only when both column counts are known and equal.
        return kind == ProgressOperatorKind.Projection &&
               columnsIn != null &&
               columnsOut != null &&
               columnsIn == columnsOut;
    }

    /// <summary>
    /// The pace, row limit, freeze value and peeking of a step as controlled through the row tap.
    /// </summary>
    private void ReadControls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, ProgressNode node)
    {
        // Without a row tap or a control for the step, the node keeps its defaults.
        ProgressStepControl control = rowTap?.FindControl(owner, executionOptions, step.Id);

        if (control == null)
        {
            return;
        }

        node.Pace = control.Pace;
        node.StopAfterRows = control.StopAfterRows;
        node.FreezeOnValue = control.FreezeOnValue;
        node.IsPeeking = control.IsPeeking;
    }
}
