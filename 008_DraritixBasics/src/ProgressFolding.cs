using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics
{
    /// <summary>
    /// Derives folded variants of a plain driver-Print progress snapshot for the out-of-band
    /// channel. Folding only refreshes the fold flags of the snapshotted nodes; a folded node is
    /// a fresh node and every ancestor above it a fresh clone held in the derived snapshot, so the
    /// plain snapshot keeps its own tree.
    /// </summary>
    public static class ProgressFolding
    {
        /// <summary>
        /// Derives the folded snapshot per the given set of folded node ids.
        /// The default (empty) set only refreshes the "every step done/failed -> foldable" flags
        /// and folds nothing.
        /// </summary>
        public static ProgressSnapshot Apply(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, IReadOnlyCollection<long> foldedNodeIds)
        {
            // With no root there is nothing to mark or fold; the snapshot is returned unchanged.
            if (snapshot.Root == null)
            {
                return snapshot;
            }

            MarkFoldable(snapshot.Root);

            // An empty or null set still refreshes the fold flags above, which is the only effect
            // of this call on the input.
            if (foldedNodeIds == null || foldedNodeIds.Count == 0)
            {
                return snapshot;
            }

            HashSet<long> folded = new HashSet<long>(foldedNodeIds);
            Dictionary<long, long> coveredBy = new();

            ProgressNode? collapsed = Collapse(snapshot.Root, folded, coveredBy);

            // Same reference means no requested id was foldable (or none was found), so the input
            // snapshot is returned as is rather than a copy.
            if (ReferenceEquals(collapsed, snapshot.Root))
            {
                return snapshot;
            }

            // the fold targets are gone from the derived tree, so the critical path and bottleneck
            // findings are recomputed over the folded shape
            List<ProgressNode>? foldedTreeNodes = new();
            Collect(collapsed, foldedTreeNodes);

            HashSet<long>? foldedTreeIds = new(foldedTreeNodes.Select(b => b.Id));

            // Platform nodes sit outside the root tree, so they are carried over separately; those
            // already present in the folded tree are skipped to avoid duplicates.
            foreach (ProgressNode covered in snapshot.Nodes)
            {
                if (covered.Kind != ProgressOperatorKind.Platform || foldedTreeIds.Contains(covered.Id))
                {
                    continue;
                }

                // Their served-node ids may point at nodes now hidden inside a fold, so each is
                // rewritten to the fold's id.
                foldedTreeNodes.Add(RedirectServedNodes(covered, coveredBy));
            }

            ProgressSnapshot result = new()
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
                Root = collapsed,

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
                CriticalWindowMs = snapshot.CriticalWindowMs
            };
            result.Nodes.AddRange(foldedTreeNodes);

            // Runs over the result only, after Nodes is filled, because the critical path must see
            // the folded shape rather than the plain tree.
            ProgressCriticalPath.Apply(owner, executionOptions, result);

            return result;
        }

        /// <summary>
        /// True when the node and all nodes below it are done or failed; refreshes the fold
        /// flags of the whole subtree.
        /// </summary>
        public static bool IsFoldable(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
        {
            return MarkFoldable(node);
        }

        /// <summary>
        /// The next layer to escalate to: the deepest foldable nodes with children whose parent
        /// is foldable too, below the already folded targets.
        /// </summary>
        public static IReadOnlyList<long> GetNextLayerToFold(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, IReadOnlyCollection<long> foldedNodeIds)
        {
            if (snapshot.Root == null)
            {
                return Array.Empty<long>();
            }

            MarkFoldable(snapshot.Root);

            HashSet<long> folded = foldedNodeIds == null ? new HashSet<long>() : new HashSet<long>(foldedNodeIds);
            List<ProgressNode> candidates = new List<ProgressNode>();

            // a candidate is a foldable node with children whose parent is foldable too
            void Walk(ProgressNode node, ProgressNode? parent)
            {
                // Nodes inside an already folded target are not offered again, and neither is
                // anything below them.
                if (folded.Contains(node.Id))
                {
                    return;
                }

                // The root never qualifies because it has no parent; leaves never qualify because
                // folding one step gains nothing.
                if (parent != null && node.IsFoldable && parent.IsFoldable && node.Children.Count > 0)
                {
                    candidates.Add(node);
                }

                foreach (ProgressNode child in node.Children)
                {
                    Walk(child, node);
                }
            }

            Walk(snapshot.Root, null);

            if (candidates.Count == 0)
            {
                return Array.Empty<long>();
            }

            // fold the deepest layer of candidates
            int deepest = candidates.Max(b => b.Depth);

            return candidates.Where(b => b.Depth == deepest).Select(b => b.Id).ToList();
        }

        private static bool MarkFoldable(ProgressNode node)
        {
            bool foldable = node.State == ProgressNodeState.Done || node.State == ProgressNodeState.Failed;

            foreach (ProgressNode child in node.Children)
            {
                // The recursive call comes first so every child's flag is refreshed; with
                // "foldable && MarkFoldable(child)" the && would short-circuit and leave stale
                // flags below the first unfinished node.
                foldable = MarkFoldable(child) && foldable;
            }

            node.IsFoldable = foldable;

            return foldable;
        }

        // Replaces every requested foldable subtree with one fold node; the ancestors above a
        // replacement are clones with their own children list, so the original nodes are never
        // touched.
        private static ProgressNode Collapse(ProgressNode node, HashSet<long> folded, Dictionary<long, long> coveredBy)
        {
            List<ProgressNode>? folded_children = null;

            for (int i = 0; i < node.Children.Count; i = i + 1)
            {
                ProgressNode child = node.Children[i];
                // a requested node is folded as a whole when its subtree is foldable and it is
                // not a fold node already; otherwise the walk continues below it
                bool request = folded.Contains(child.Id) && child.IsFoldable && child.Kind != ProgressOperatorKind.Folded;
                ProgressNode replacement = request
                    ? FoldSubtree(child, coveredBy)
                    : Collapse(child, folded, coveredBy);

                if (ReferenceEquals(replacement, child))
                {
                    continue;
                }

                // The copy is made only on the first replaced child, so an untouched subtree
                // returns the same instance and the caller can detect "nothing folded" by
                // reference equality.
                folded_children = folded_children ?? new List<ProgressNode>(node.Children);
                folded_children[i] = replacement;
            }

            if (folded_children == null)
            {
                return node;
            }

            ProgressNode clone = node.CloneWithOwnChildren();
            clone.Children.Clear();
            clone.Children.AddRange(folded_children);

            return clone;
        }

        private static ProgressNode FoldSubtree(ProgressNode subtree, Dictionary<long, long> coveredBy)
        {
            List<ProgressNode> cover = new();
            Collect(subtree, cover);

            foreach (ProgressNode covered in cover)
            {
                // Every covered id, including the subtree root itself, maps to the fold's id; a
                // later fold of an enclosing subtree overwrites these entries with the outer id.
                coveredBy[covered.Id] = subtree.Id;
            }

            ProgressNode fold = new()
            {
                Id = subtree.Id,
                ParentId = subtree.ParentId,
                Depth = subtree.Depth,
                Kind = ProgressOperatorKind.Folded,
                State = cover.Any(b => b.State == ProgressNodeState.Failed)
                    ? ProgressNodeState.Failed
                    : ProgressNodeState.Done,
                FoldedStepCount = cover.Count,
                IsFoldable = true,
                Title = cover.Count == 1 ? "1 step" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0} steps", cover.Count),
                Subtitle = DescribeCoveredKinds(cover),
                RowsOut = subtree.RowsOut,

                RowsIn = cover.Sum(b => b.RowsIn ?? 0),
                Calls = cover.Sum(b => b.Calls),
                CallsFailed = cover.Sum(b => b.CallsFailed),
                CallsFromCache = cover.Sum(b => b.CallsFromCache),
                BytesReceived = cover.Sum(b => b.BytesReceived),
                BytesSent = cover.Sum(b => b.BytesSent),
                RoundTrips = cover.Sum(b => b.RoundTrips),
                // the longest covered step
                ElapsedMs = cover.Max(b => b.ElapsedMs),
                ShareOfStatement = cover.Sum(b => b.ShareOfStatement),
                RowsOutAwaitedMs = subtree.RowsOutAwaitedMs,
                RowsOutAwaitedInWindowMs = subtree.RowsOutAwaitedInWindowMs,
                GcCollectionsGeneration0 = subtree.GcCollectionsGeneration0,
                GcCollectionsGeneration1 = subtree.GcCollectionsGeneration1,
                GcCollectionsGeneration2 = subtree.GcCollectionsGeneration2,
                GcPauseMs = subtree.GcPauseMs,
                DurationSleepStarvedMs = cover.Sum(b => b.DurationSleepStarvedMs),
                PartitionsTotal = cover.Sum(b => b.PartitionsTotal),
                PartitionsDone = cover.Sum(b => b.PartitionsDone),
                PartitionsFailed = cover.Sum(b => b.PartitionsFailed),
                FailedMessageCode = cover.Where(b => b.FailedMessageCode != null).Select(b => b.FailedMessageCode).FirstOrDefault(),
                Description = subtree.Title + (subtree.Subtitle == null ? string.Empty : " - " + subtree.Subtitle)
            };

            // The start is the earliest known start and is set when at least one covered node has
            // started.
            if (cover.Any(b => b.StartedUtc.HasValue))
            {
                fold.StartedUtc = cover.Select(b => b.StartedUtc).WhereNotNull().Min();
            }

            // The end is set only when every covered node has ended, so one open step leaves the
            // fold without an end time.
            if (cover.All(b => b.EndedUtc.HasValue))
            {
                fold.EndedUtc = cover.Select(b => b.EndedUtc).WhereNotNull().Max();
            }

            return fold;
        }

        // rewrites served-node references of a node outside the folded tree so that each
        // covered reference resolves to its fold target
        private static ProgressNode RedirectServedNodes(ProgressNode node, Dictionary<long, long> coveredBy)
        {
            // Nodes with no covered reference are returned as the same instance, so unchanged
            // nodes are not cloned.
            if (coveredBy.Count == 0 || !node.ServedNodeIds.Any(coveredBy.ContainsKey))
            {
                return node;
            }

            List<long>? redirected = new();

            foreach (long serve in node.ServedNodeIds)
            {
                long target = coveredBy.TryGetValue(serve, out long fold) ? fold : serve;

                // Several covered ids can map to one fold, so duplicates are dropped while keeping
                // first-seen order; e.g. served ids 7, 8, 9 with 7 and 8 folded into 5 become 5,
                // 9.
                if (!redirected.Contains(target))
                {
                    redirected.Add(target);
                }
            }

            // The clone gets its own served-id list so clearing it leaves the plain snapshot's
            // node untouched.
            ProgressNode clone = node.CloneWithOwnServedNodeIds();
            clone.ServedNodeIds.Clear();
            clone.ServedNodeIds.AddRange(redirected);

            return clone;
        }

        private static string DescribeCoveredKinds(IReadOnlyCollection<ProgressNode> cover)
        {
            // Lists at most the three most common kinds, ties broken by name ignoring case; a kind
            // seen once is shown without a count.
            List<string> kinds = cover
                .GroupBy(b => b.Kind)
                .OrderByDescending(b => b.Count())
                .ThenBy(b => b.Key.ToString(), StringComparer.OrdinalIgnoreCase)
                .Take(3)
                .Select(b => b.Count() == 1 ? HumanizeKind(b.Key.ToString()) : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0} {1}", b.Count(), HumanizeKind(b.Key.ToString())))
                .ToList();

            return string.Join(", ", kinds);
        }

        private static string HumanizeKind(string name)
        {
            // Splits a PascalCase name at each upper-case letter after the first and lowers the
            // rest, e.g. "RemoteScan" becomes "Remote scan".
            System.Text.StringBuilder builder = new(name.Length + 4);
            for (int i = 0; i < name.Length; i = i + 1)
            {
                char character = name[i];
                if (i > 0 && char.IsUpper(character))
                {
                    builder.Append(' ');
                }

                builder.Append(i == 0 ? character : char.ToLowerInvariant(character));
            }

            return builder.ToString();
        }

        private static void Collect(ProgressNode node, List<ProgressNode> accumulator)
        {
            accumulator.Add(node);
            foreach (ProgressNode child in node.Children) Collect(child, accumulator);
        }
    }
}
