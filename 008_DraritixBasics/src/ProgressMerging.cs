using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Merges structurally equivalent execution nodes into a single functional node.
/// 
/// When an execution plan contains many identical operators, rendering each of them separately
/// quickly produces many lines that all say much the same thing. Similar items are shown once,
/// with the number of times they ran.
/// 
/// Merging works on a copy: the nodes of the original snapshot are left unchanged.
/// </summary>
public static class ProgressMerging
{
    /// <summary>
    /// Above this number of equivalent siblings they are always merged, up to it they only merge
    /// when at least one of them has a collapsed summary.
    /// </summary>
    public const int THRESHOLD = 8;

    /// <summary>
    /// Merges the structurally equivalent siblings throughout the tree of the snapshot.
    /// 
    /// Returns the same snapshot when nothing was merged.
    /// </summary>
    public static ProgressSnapshot Apply(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        if (snapshot.Root == null)
        {
            return snapshot;
        }

        Dictionary<long, long> mergedNodeIdByNodeId = new Dictionary<long, long>();
        ProgressNode mergedRoot = Apply(owner, executionOptions, snapshot.Root, mergedNodeIdByNodeId);
        // An unchanged root means no merge happened anywhere, so the original snapshot is returned
        // without recomputing the critical path.
        if (ReferenceEquals(mergedRoot, snapshot.Root))
        {
            return snapshot;
        }

        List<ProgressNode> mergedNodes = new List<ProgressNode>();
        AddToList(mergedRoot, mergedNodes);

        HashSet<long> isResolvedNodeId = new HashSet<long>(mergedNodes.Select(c => c.Id));

        // Platform nodes are not part of the operator tree, so they are appended, rebased
        // onto the merged nodes that replaced the nodes they serve (if any).
        foreach (ProgressNode platform in snapshot.Nodes)
        {
            // Platform nodes that already sit in the merged tree are skipped so they are not
            // listed twice.
            if (platform.Kind == ProgressOperatorKind.Platform && !isResolvedNodeId.Contains(platform.Id))
            {
                mergedNodes.Add(Rebase(platform, mergedNodeIdByNodeId));
            }
        }

        ProgressSnapshot result = new ProgressSnapshot
        {
            Statement = snapshot.Statement,

            SqlStatementId = snapshot.SqlStatementId,
            StartedUtc = snapshot.StartedUtc,
            EndedUtc = snapshot.EndedUtc,
            TakenUtc = snapshot.TakenUtc,
            ElapsedMs = snapshot.ElapsedMs,
            IsRunning = snapshot.IsRunning,
            IsFailed = snapshot.IsFailed,
            FailureMessage = snapshot.FailureMessage,

            Root = mergedRoot,
            NodesLeftOut = snapshot.NodesLeftOut,

            RowsOut = snapshot.RowsOut,
            Calls = snapshot.Calls,
            CallsInFlight = snapshot.CallsInFlight,
            CallsFailed = snapshot.CallsFailed,
            BytesReceived = snapshot.BytesReceived,
            BytesSent = snapshot.BytesSent,
            PartitionsTotal = snapshot.PartitionsTotal,
            FilesTotal = snapshot.FilesTotal,
            BytesPerSecond = snapshot.BytesPerSecond,
            CriticalWindowMs = snapshot.CriticalWindowMs,
        };

        result.Nodes.AddRange(mergedNodes);

        // The critical path is determined again over the merged copy.
        ProgressCriticalPath.Apply(
            owner,
            executionOptions,
            result);

        return result;
    }

    /// <summary>
    /// Merges the children of this node and follows through into the rest of the tree.
    /// Returns the same node when nothing was merged, so untouched subtrees are shared.
    /// </summary>
    private static ProgressNode Apply(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, Dictionary<long, long> mergedNodeIdByNodeId)
    {
        List<ProgressNode> children = null;

        List<List<ProgressNode>> groups = GetStructuralGroups(node.Children);

        // Groups are only built into a new child list when something merges; otherwise children
        // keep their order and are replaced one by one where a subtree changed.
        if (groups.Any(ShouldSummarise))
        {
            // At least one group is merged, the other groups are followed through one by one.
            children = new List<ProgressNode>();

            foreach (List<ProgressNode> group in groups)
            {
                if (ShouldSummarise(group))
                {
                    children.Add(Merge(owner, executionOptions, group, mergedNodeIdByNodeId, node));
                }
                else
                {
                    foreach (ProgressNode child in group)
                    {
                        children.Add(Apply(owner, executionOptions, child, mergedNodeIdByNodeId));
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < node.Children.Count; i++)
            {
                ProgressNode child = node.Children[i];
                ProgressNode mergedChild = Apply(owner, executionOptions, child, mergedNodeIdByNodeId);

                if (!ReferenceEquals(mergedChild, child))
                {
                    // The child list is copied only on the first changed child, so a subtree
                    // without changes is returned as the same instance.
                    children = children ?? new List<ProgressNode>(node.Children);
                    children[i] = mergedChild;
                }
            }
        }

        // Returning the same node lets the caller detect through reference equality that nothing
        // changed.
        if (children == null)
        {
            return node;
        }

        ProgressNode merged = node.CloneWithOwnChildren();

        merged.Children.Clear();
        merged.Children.AddRange(children);

        return merged;
    }

    /// <summary>
    /// Merges the structurally equivalent siblings of one node, following through into the
    /// children of each merged node, the same way.
    /// </summary>
    private static List<ProgressNode> MergeGroup(GlobalState owner, ExecutionOptions executionOptions, List<ProgressNode> total, Dictionary<long, long> mergedNodeIdByNodeId, ProgressNode parent)
    {
        List<ProgressNode> result = new List<ProgressNode>();

        List<List<ProgressNode>> groups = GetStructuralGroups(total);

        foreach (List<ProgressNode> group in groups)
        {
            // Merging happens whenever more than one execution is behind the group, also below the
            // threshold, because the parent was already merged.
            if (CountMergedNodes(group) > 1)
            {
                result.Add(Merge(owner, executionOptions, group, mergedNodeIdByNodeId, parent));
            }
            else
            {
                // A group of one, but it could still be a pre merged stand in, which is
                // followed through as such.
                ProgressNode node = group[0];
                // A single node that already stands in for several executions keeps its fields but
                // has its children merged again; any other node is handled as an ordinary subtree.
                ProgressNode followedThrough = node.MergedCount > 0
                    ? Merge(owner, executionOptions, node, mergedNodeIdByNodeId)
                    : Apply(owner, executionOptions, node, mergedNodeIdByNodeId);


                long? parentId = followedThrough.ParentId;
                long  parentIdRoot =  parent.Id;
                // The node may still point at its parent before merging, so it is repointed at the
                // merged parent; an unchanged node is cloned first so the original snapshot stays
                // untouched.
                if (parentId != parentIdRoot)
                {
                    if (ReferenceEquals(followedThrough, node))
                    {
                        followedThrough = node.CloneWithOwnChildren();
                    }

                    followedThrough.ParentId = parent.Id;
                }

                result.Add(followedThrough);
            }
        }

        return result;
    }

    /// <summary>
    /// Splits children into groups with the same structure, in the order in which each
    /// structure first occurs. Within a group the order of the children is preserved.
    /// </summary>
    private static List<List<ProgressNode>> GetStructuralGroups(List<ProgressNode> total)
    {
        Dictionary<string, List<ProgressNode>> groupByStructure = new Dictionary<string, List<ProgressNode>>(StringComparer.Ordinal);
        List<List<ProgressNode>> result = new List<List<ProgressNode>>();

        foreach (ProgressNode node in total)
        {
            string structure = GetStructureName(node);

            if (!groupByStructure.TryGetValue(structure, out List<ProgressNode> group))
            {
                group = new List<ProgressNode>();

                groupByStructure.Add(structure, group);
                result.Add(group);
            }

            group.Add(node);
        }

        return result;
    }

    /// <summary>
    /// Large groups are always merged. Small ones are only merged when at least one of the
    /// executions has a collapsed summary.
    /// </summary>
    private static bool ShouldSummarise(List<ProgressNode> total)
    {
        // More than THRESHOLD equivalent siblings always merge, so 9 merge while 8 only merge when
        // one of them has a summary.
        if (total.Count > THRESHOLD)
        {
            return true;
        }

        return total
            .Exists(a => a.Summarised != null);
    }

    /// <summary>
    /// Counts the actual executions, a stand in for already merged executions counts for
    /// what it replaced.
    /// </summary>
    private static int CountMergedNodes(List<ProgressNode> total)
    {
        // A node with no merged count counts as one; a summary adds its merged count on top, so a
        // stand in for 4 with a summary of 3 counts as 7.
        return total
            .Sum(s => (s.MergedCount > 0 ? s.MergedCount : 1)
                    + (s.Summarised != null ? s.Summarised.MergedCount : 0));
    }

    /// <summary>
    /// Structure is what kind of operator, with which description (and any parameters).
    /// Duration and counters are not part of it, those are summed instead.
    /// </summary>
    private static string GetStructureName(ProgressNode node)
    {
        // The separator is a control character so a description or parameter text cannot run into
        // the next part and make two different structures produce the same key.
        return string.Join(
            '\x1', 
                ((int) node.Kind).ToString(CultureInfo.InvariantCulture),
                node.Description ?? node.Title,
                node.Parameters ?? ""
        );
    }

    /// <summary>
    /// Creates one node, which stands in for all of them. Counters are added up, the elapsed
    /// time is the union of the busy periods.
    /// </summary>
    private static ProgressNode Merge(GlobalState owner, ExecutionOptions executionOptions, List<ProgressNode> total, Dictionary<long, long> mergedNodeIdByNodeId, ProgressNode parent)
    {
        ProgressNode merged = total[0].CloneWithOwnChildren();

        merged.Children.Clear();
        merged.ParentId = parent.Id;

        merged.MergedNodes.Clear();
        merged.MergedNodes.AddRange(total);

        // Despite the name this holds only the summaries, which are then added to the executions
        // to form the full set that is summed.
        List<ProgressNode> totalAndSummarised = total
            .Select(n => n.Summarised)
            .WhereNotNull()
            .ToList();

        List<ProgressNode> totalAndSummarisedAndTotal = total
            .Concat(totalAndSummarised)
            .ToList();

        merged.Summarised = null;

        // The busy time is folded into the elapsed time below. Summarised executions count too.
        merged.BusyTime = null;
        // The count is taken over the listed executions, where each collapsed summary adds its own
        // count instead of being listed again.
        merged.MergedCount = CountMergedNodes(total);

        // Failed wins over Running, Running over Done, and Done only when all are done; any other
        // mix, such as Done with NotStarted, shows as NotStarted.
        merged.State = totalAndSummarisedAndTotal.Any(r => r.State == ProgressNodeState.Failed) ? ProgressNodeState.Failed
                     : totalAndSummarisedAndTotal.Any(s => s.State == ProgressNodeState.Running) ? ProgressNodeState.Running
                     : totalAndSummarisedAndTotal.All(t => t.State == ProgressNodeState.Done) ? ProgressNodeState.Done
                     :                                              ProgressNodeState.Waiting;

        merged.RowsOut = totalAndSummarisedAndTotal.Sum(u => u.RowsOut ?? 0);
        merged.RowsIn = totalAndSummarisedAndTotal.Sum(w => w.RowsIn ?? 0);
        merged.RowsReceived = totalAndSummarisedAndTotal.Sum(y => y.RowsReceived);

        merged.Calls = totalAndSummarisedAndTotal.Sum(z => z.Calls);
        merged.CallsInFlight = totalAndSummarisedAndTotal.Sum(aa => aa.CallsInFlight);
        merged.CallsFailed = totalAndSummarisedAndTotal.Sum(ab => ab.CallsFailed);
        merged.CallsFromCache = totalAndSummarisedAndTotal.Sum(ac => ac.CallsFromCache);
        merged.BytesReceived = totalAndSummarisedAndTotal.Sum(ad => ad.BytesReceived);
        merged.BytesSent = totalAndSummarisedAndTotal.Sum(ae => ae.BytesSent);
        merged.RoundTrips = totalAndSummarisedAndTotal.Sum(af => af.RoundTrips);
        merged.Refusals = totalAndSummarisedAndTotal.Sum(ag => ag.Refusals);

        merged.ShareOfStatement = totalAndSummarisedAndTotal.Sum(ah => ah.ShareOfStatement);

        merged.PartitionsTotal = totalAndSummarisedAndTotal.Sum(ai => ai.PartitionsTotal);
        merged.PartitionsQueued = totalAndSummarisedAndTotal.Sum(aj => aj.PartitionsQueued);
        merged.PartitionsActive = totalAndSummarisedAndTotal.Sum(ak => ak.PartitionsActive);
        merged.PartitionsDone = totalAndSummarisedAndTotal.Sum(al => al.PartitionsDone);
        merged.PartitionsFailed = totalAndSummarisedAndTotal.Sum(am => am.PartitionsFailed);

        merged.RowsBuffered = totalAndSummarisedAndTotal.Sum(an => an.RowsBuffered);

        merged.ReadersMax = GetPeakOverNotEndedOrUpToPeak(totalAndSummarisedAndTotal, ao => ao.ReadersMax);
        merged.RowsBufferedMax = GetPeakOverNotEndedOrUpToPeak(totalAndSummarisedAndTotal, ap => ap.RowsBufferedMax);

        merged.BytesTotal = totalAndSummarisedAndTotal.Sum(aq => aq.BytesTotal);
        merged.BytesDone = totalAndSummarisedAndTotal.Sum(ar => ar.BytesDone);
        merged.BytesDonePerSecond = totalAndSummarisedAndTotal.Sum(@as => @as.BytesDonePerSecond);
        merged.SecondsLeft = null;

        merged.WorkUnit = totalAndSummarisedAndTotal.Any(at => at.IsOverFiles) ? SqlExecutionWorkUnit.Files
                        : default;

        // Listing and choosing times are taken as the maximum and not summed.
        merged.ListingMs = totalAndSummarisedAndTotal.Max(av => av.ListingMs);
        merged.ChoosingMs = totalAndSummarisedAndTotal.Max(ay => ay.ChoosingMs);

        merged.FileReads = null;
        foreach (ProgressNode ba in totalAndSummarisedAndTotal)
        {
            if (ba.FileReads != null)
            {
                if (merged.FileReads == null)
                {
                    merged.FileReads = ba.FileReads.Clone(owner, executionOptions);
                }
                else
                {
                    merged.FileReads.Add(owner, executionOptions, ba.FileReads);
                }
            }
        }

        merged.ElapsedMs = GetBusyTimeMs(totalAndSummarisedAndTotal);

        merged.DurationCpuMs = totalAndSummarisedAndTotal.Sum(az => az.DurationCpuMs ?? 0);
        merged.DurationIoMs = totalAndSummarisedAndTotal.Sum(be => be.DurationIoMs ?? 0);
        merged.DurationSleepMs = totalAndSummarisedAndTotal.Sum(bh => bh.DurationSleepMs ?? 0);
        merged.DurationSleepLimiterMs = totalAndSummarisedAndTotal.Sum(bm => bm.DurationSleepLimiterMs);
        merged.DurationSleepRefusedMs = totalAndSummarisedAndTotal.Sum(bn => bn.DurationSleepRefusedMs);
        merged.DurationSleepBufferMs = totalAndSummarisedAndTotal.Sum(bo => bo.DurationSleepBufferMs);
        merged.DurationSleepPacedMs = totalAndSummarisedAndTotal.Sum(br => br.DurationSleepPacedMs);
        merged.DurationSleepStarvedMs = totalAndSummarisedAndTotal.Sum(bs => bs.DurationSleepStarvedMs);

        merged.GcCollectionsGeneration0 = null;
        merged.GcCollectionsGeneration1 = null;
        merged.GcCollectionsGeneration2 = null;
        merged.GcPauseMs = null;

        foreach (ProgressNode bv in totalAndSummarisedAndTotal)
        {
            merged.AddGarbageCollections(bv.GcCollectionsGeneration0, bv.GcCollectionsGeneration1, bv.GcCollectionsGeneration2, bv.GcPauseMs);
        }

        // The awaited time stays null only when no execution reported it; otherwise missing values
        // count as zero.
        merged.RowsOutAwaitedMs = totalAndSummarisedAndTotal.Any(by => by.RowsOutAwaitedMs != null) ? totalAndSummarisedAndTotal.Sum(ce => ce.RowsOutAwaitedMs ?? 0) : null;
        merged.RowsOutAwaitedInWindowMs = totalAndSummarisedAndTotal.Any(co => co.RowsOutAwaitedInWindowMs != null) ? totalAndSummarisedAndTotal.Sum(cs => cs.RowsOutAwaitedInWindowMs ?? 0) : null;

        // The first failure code in order of the executions is kept, then the summaries.
        merged.FailedMessageCode = totalAndSummarisedAndTotal
            .Where(cy => cy.FailedMessageCode != null)
            .Select(da => da.FailedMessageCode)
            .FirstOrDefault();

        if (totalAndSummarisedAndTotal.Any(de => de.StartedUtc != null))
        {
            merged.StartedUtc = totalAndSummarisedAndTotal
                .Select(dv => dv.StartedUtc)
                .WhereNotNull()
                .Min();
        }

        // The merged node only ends when every execution has ended; one open execution keeps it
        // open.
        merged.EndedUtc = totalAndSummarisedAndTotal.All(dz => dz.EndedUtc != null)
                        ? totalAndSummarisedAndTotal
                            .Select(el => el.EndedUtc)
                            .WhereNotNull()
                            .Max()
                        : null;

        // Every execution that was merged, including the summarised ones, now maps onto
        // this node.
        foreach (ProgressNode fe in totalAndSummarisedAndTotal)
        {
            // Ids are recorded before the children are merged, so a child merged further down may
            // overwrite the mapping of its own id but never that of this level.
            mergedNodeIdByNodeId[fe.Id] = merged.Id;
        }

        merged.Children.AddRange(
            MergeGroup(
                owner, 
                executionOptions, 
                total.SelectMany(GetAllChildren).ToList(),
                mergedNodeIdByNodeId, 
                merged)
            );

        return merged;
    }

    /// <summary>
    /// A pre merged stand in is followed through into its children, with its count of
    /// executions and its busy time reset.
    /// </summary>
    private static ProgressNode Merge(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, Dictionary<long, long> mergedNodeIdByNodeId)
    {
        ProgressNode merged = node.CloneWithOwnChildren();

        merged.MergedCount = 0;
        merged.BusyTime = null;  

        merged.Children.Clear();
        merged.Children.AddRange(MergeGroup(owner, executionOptions, node.Children, mergedNodeIdByNodeId, merged));

        return merged;
    }

    /// <summary>
    /// The real children, so the direct ones and those of a possible collapsed stand in.
    /// </summary>
    private static IEnumerable<ProgressNode> GetAllChildren(ProgressNode node)
    {
        if (node.Summarised != null)
        {
            return node.Children.Concat(node.Summarised.Children);
        }

        return node.Children;
    }

    /// <summary>
    /// The union in milliseconds of the busy periods of the executions. When no execution
    /// has a start time or busy time, the longest elapsed time is used.
    /// </summary>
    private static double GetBusyTimeMs(List<ProgressNode> total)
    {
        List<(DateTime StartUtc, DateTime EndUtc)> actives = new List<(DateTime StartUtc, DateTime EndUtc)>();

        foreach (ProgressNode node in total)
        {
            // A node that carries its own busy periods is taken from those below, not from its
            // start and elapsed time, so it is never counted twice.
            if (node.BusyTime != null)
            {
                continue;
            }

            if (node.StartedUtc is DateTime startUtc)
            {
                // A negative elapsed time is clamped to zero so the interval never ends before it
                // starts.
                actives.Add((startUtc, startUtc.AddMilliseconds(Math.Max(0, node.ElapsedMs))));
            }
        }

        List<ProgressBusyTime> intervals = total
            .Select(j => j.BusyTime)
            .WhereNotNull()
            .ToList();

        if (actives.Count == 0 && intervals.Count == 0)
        {
            // Without any start time or busy periods no union can be formed, so the longest single
            // elapsed time stands in; for elapsed times 40, 75 and 10 this gives 75.
            return total.Max(k => k.ElapsedMs);
        }

        // Nodes without a start time and without busy time add nothing to the union here, so the
        // result can be shorter than their own elapsed time.
        return ProgressBusyTime.GetUnionMs(
            actives,
            intervals);
    }

    /// <summary>
    /// Peak of an indicator: the sum over the executions that have not ended, or, when that
    /// is nothing, the largest peak of any of the executions.
    /// </summary>
    private static long GetPeakOverNotEndedOrUpToPeak(List<ProgressNode> total, Func<ProgressNode, long> indicator)
    {
        long peak = total
            .Where(f => !f.EndedUtc.HasValue)
            .Sum(indicator);

        // When every execution has ended, the sum over running ones is zero, so the largest single
        // peak is shown instead; with peaks 3 and 5 both ended the result is 5, with 3 and 5 both
        // running it is 8.
        if (peak <= 0)
        {
            return total.Max(indicator);
        }

        return peak;
    }

    /// <summary>
    /// Maps the served node ids of a platform node onto the merged nodes that replaced them.
    /// Returns the same node when none of them was merged.
    /// </summary>
    private static ProgressNode Rebase(ProgressNode node, Dictionary<long, long> mergedNodeIdByNodeId)
    {
        // Without any mapping, or when none of the served ids was merged, the node is returned as
        // is and not cloned.
        if (mergedNodeIdByNodeId.Count == 0 || !node.ServedNodeIds.Any(mergedNodeIdByNodeId.ContainsKey))
        {
            return node;
        }

        List<long> servedNodeIds = new List<long>();

        foreach (long servedNodeId in node.ServedNodeIds)
        {
            long mergedId = mergedNodeIdByNodeId.TryGetValue(servedNodeId, out long merged) ? merged : servedNodeId;

            // Several served nodes may map onto one merged node; duplicates are dropped while
            // keeping the order of first occurrence.
            if (!servedNodeIds.Contains(mergedId))
            {
                servedNodeIds.Add(mergedId);
            }
        }

        // Only the served ids are given their own list, so the original node keeps its list.
        ProgressNode rebased = node.CloneWithOwnServedNodeIds();

        rebased.ServedNodeIds.Clear();
        rebased.ServedNodeIds.AddRange(servedNodeIds);

        return rebased;
    }

    /// <summary>
    /// Adds the node and its descendants in pre order.
    /// </summary>
    private static void AddToList(ProgressNode total, List<ProgressNode> list)
    {
        list.Add(total);

        foreach (ProgressNode child in total.Children)
        {
            AddToList(child, list);
        }
    }
}
