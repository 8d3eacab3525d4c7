/*
 * Turns progress snapshots of a running statement into the bindable state of a node graph: a card
 * per operator node, tree edges from each child card to its parent card, extra edges from call
 * cards to the nodes they serve, floating labels and eye markers on the tree edges, and a two-part
 * status bar. Show is the entry point. It keeps the raw snapshot, merges it, applies the current
 * folds and asks ProgressLayout for positions. It then updates the cards in place by id, rebuilds
 * the connections from the card positions and rewrites the status. The fold methods only change
 * the fold sets, so their effect appears on the next Show or ReLayout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations; // the Producer's translations, which these texts read
using Nodify;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The state of the progress graph - the cards, the connections between them,
    /// the figures on them and the status bar - as observable properties.
    /// </summary>
    /// <remarks>
    /// The document shows a snapshot of the execution, so this state is replaced
    /// each time a new snapshot arrives. The collections are filled in place rather than exchanged, to
    /// keep the bindings to them intact.
    /// </remarks>
    public sealed class ProgressGraphViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One layout engine is kept for the life of the graph and asked for placements on every
        /// Show.
        /// </summary>
        private readonly ProgressLayout layout = new ProgressLayout();
        /// <summary>
        /// Index over Nodes by node id. Show keeps it in step with Nodes when it adds and removes
        /// cards. UpdateConnections finds both ends of each edge through it, so an edge whose node
        /// has no card is skipped.
        /// </summary>
        private readonly Dictionary<long, ProgressGraphNodeViewModel> cardsById = new Dictionary<long, ProgressGraphNodeViewModel>();
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        /// <summary>
        /// Clear restores the three status texts to these starting values: two empty texts and a
        /// null error.
        /// </summary>
        private string statusLeft = string.Empty;
        private string statusRight = string.Empty;
        private string statusError;
        /// <summary>
        /// Stays gray until the first snapshot. UpdateStatus then picks red, accent or green, and
        /// Clear does not set it back.
        /// </summary>
        private Brush statusBrush = Brushes.Gray;
        /// <summary>
        /// Set by every Show and reset by Clear, so it tells whether a snapshot is currently shown.
        /// </summary>
        private bool hasStatement;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Creates the graph state.
        /// </summary>
        public ProgressGraphViewModel(GlobalState owner, ExecutionOptions executionOptions)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
        }
        private readonly ObservableCollection<ProgressGraphNodeViewModel> nodes = new ObservableCollection<ProgressGraphNodeViewModel>();
        public ObservableCollection<ProgressGraphNodeViewModel> Nodes
        {
            get
            {
                return this.nodes;
            }
        }
        /// <summary>
        /// Unlike cards, labels and eyes, connections are emptied and rebuilt by UpdateConnections
        /// on every Show and every card move.
        /// </summary>
        private readonly ObservableCollection<ProgressGraphConnectionViewModel> connections = new ObservableCollection<ProgressGraphConnectionViewModel>();
        /// <summary>
        /// The positions and heights of the cards, by node id.
        /// </summary>
        public IReadOnlyDictionary<long, ProgressLayout.Placement> GetArrangement(GlobalState owner, ExecutionOptions executionOptions)
        {
            Dictionary<long, ProgressLayout.Placement> dictionary2;
            ProgressLayout.Placement placement;
            // Reads placements back from the cards rather than from the layout engine, so
            // positions the user dragged are included; the key is the node id and the height is
            // the card's current height.
            dictionary2 = new Dictionary<long, ProgressLayout.Placement>();
            foreach (ProgressGraphNodeViewModel node in this.Nodes)
            {
                placement = new ProgressLayout.Placement();
                placement.Id = node.Id;
                placement.X = node.Location.X;
                placement.Y = node.Location.Y;
                placement.Height = node.Height;
                dictionary2[node.Id] = placement;
            }
            return dictionary2;
        }
        public ObservableCollection<ProgressGraphConnectionViewModel> Connections
        {
            get
            {
                return this.connections;
            }
        }
        /// <summary>
        /// Labels and eyes are keyed by (child id, parent id), so the same edge in the next
        /// snapshot updates its existing item instead of adding a second one.
        /// </summary>
        private readonly Dictionary<(long SourceNodeId, long TargetNodeId), ProgressGraphLabelViewModel> labelsByEdge = new Dictionary<(long SourceNodeId, long TargetNodeId), ProgressGraphLabelViewModel>();
        private readonly Dictionary<(long SourceNodeId, long TargetNodeId), ProgressGraphEyeViewModel> eyesByEdge = new Dictionary<(long SourceNodeId, long TargetNodeId), ProgressGraphEyeViewModel>();
        /// <summary>
        /// The set that ProgressFolding reads on each Show; being a set, it holds each folded id at
        /// most once.
        /// </summary>
        private readonly HashSet<long> foldedNodeIds = new HashSet<long>();
        /// <summary>
        /// Holds both edge labels and eyes, which is why its element type is object; RemoveUnseen
        /// takes items of either kind out of it.
        /// </summary>
        private readonly ObservableCollection<object> labels = new ObservableCollection<object>();
        public ObservableCollection<object> Labels
        {
            get
            {
                return this.labels;
            }
        }
        /// <summary>
        /// The snapshot after merging and folding, which is the one the cards show; null before the
        /// first Show and after Clear.
        /// </summary>
        public ProgressSnapshot Snapshot { get; private set; }
        /// <summary>
        /// Passed to the layout only while IsWrapped is true; otherwise the layout gets null.
        /// </summary>
        public int? ColumnsPerRow { get; set; }
        public bool IsWrapped { get; set; }
        /// <summary>
        /// Besides the layout, it decides through AreColumnsBesideEachOther whether edges attach at
        /// the left and right or at the top and bottom of the cards.
        /// </summary>
        public ProgressOrientation Orientation { get; set; }
        /// <summary>
        /// Taken from ProgressLayout for the last shown snapshot and passed both to the layout and
        /// to UpdateConnections.
        /// </summary>
        public bool RowsFlowToTheRight { get; private set; }
        /// <summary>
        /// Stack of fold steps: each entry holds the ids folded together by one FoldDone or one
        /// ToggleFold, and Unfold undoes the newest entry first.
        /// </summary>
        private readonly List<List<long>> foldLayers = new List<List<long>>();
        public string StatusLeft
        {
            get
            {
                return this.statusLeft;
            }
            private set
            {
                this.SetProperty<string>(ref this.statusLeft, value, "StatusLeft");
            }
        }
        public string StatusRight
        {
            get
            {
                return this.statusRight;
            }
            private set
            {
                this.SetProperty<string>(ref this.statusRight, value, "StatusRight");
            }
        }
        public string StatusError
        {
            get
            {
                return this.statusError;
            }
            private set
            {
                this.SetProperty<string>(ref this.statusError, value, "StatusError");
            }
        }
        public Brush StatusBrush
        {
            get
            {
                return this.statusBrush;
            }
            private set
            {
                this.SetProperty<Brush>(ref this.statusBrush, value, "StatusBrush");
            }
        }
        public bool HasStatement
        {
            get
            {
                return this.hasStatement;
            }
            private set
            {
                this.SetProperty<bool>(ref this.hasStatement, value, "HasStatement");
            }
        }
        /// <summary>
        /// Returns the very set the fold methods change, typed read-only for callers.
        /// </summary>
        public IReadOnlyCollection<long> FoldedNodeIds
        {
            get
            {
                return this.foldedNodeIds;
            }
        }
        /// <summary>
        /// The snapshot as it was handed to Show, before merging and folding; ReLayout shows it
        /// again so that merging and the current folds are applied afresh.
        /// </summary>
        public ProgressSnapshot Reading { get; private set; }
        /// <summary>
        /// The snapshot after merging but before folding.
        /// </summary>
        public ProgressSnapshot Merged { get; private set; }
        public bool HasFolds
        {
            get
            {
                return this.foldedNodeIds.Count > 0;
            }
        }
        /// <summary>
        /// Folding a node pushes it as a layer of its own. Unfolding it takes it out of any layer
        /// holding it and drops layers left empty, so a later Unfold never pops a layer with
        /// nothing to restore. Example: layers [[4,5],[9]] after toggling 9 become [[4,5]].
        /// </summary>
        public void ToggleFold(GlobalState owner, ExecutionOptions executionOptions, long nodeId)
        {
            // Remove returns true only when the node was folded, which selects the unfold branch.
            if (this.foldedNodeIds.Remove(nodeId))
            {
                foreach (List<long> foldLayer in this.foldLayers)
                {
                    foldLayer.Remove(nodeId);
                }
                this.foldLayers.RemoveAll((List<long> list) => list.Count == 0);
            }
            else
            {
                this.foldedNodeIds.Add(nodeId);
                this.foldLayers.Add(new List<long> { nodeId });
            }
        }
        /// <summary>
        /// Asks ProgressFolding for the next group to fold in the currently shown snapshot and
        /// records it as one layer. Returns the number of ids in that group, or 0 when nothing is
        /// shown or nothing is left to fold.
        /// </summary>
        public int FoldDone(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (this.Snapshot == null)
            {
                return 0;
            }
            IReadOnlyList<long> nextLayerToFold = ProgressFolding.GetNextLayerToFold(owner, executionOptions, this.Snapshot, this.FoldedNodeIds);
            if (nextLayerToFold.Count == 0)
            {
                return 0;
            }
            foreach (long num in nextLayerToFold)
            {
                this.foldedNodeIds.Add(num);
            }
            // A copy is stored, so ToggleFold editing this layer later does not change the list
            // ProgressFolding returned.
            this.foldLayers.Add(nextLayerToFold.ToList<long>());
            return nextLayerToFold.Count;
        }
        /// <summary>
        /// Pops the newest layer and unfolds every id in it, returning their count, or 0 when no
        /// fold is recorded. Example: layers [[4,5],[9]] unfold 9 and return 1, leaving [[4,5]].
        /// </summary>
        public int Unfold(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (this.foldLayers.Count == 0)
            {
                return 0;
            }
            List<long> list = this.foldLayers[this.foldLayers.Count - 1];
            this.foldLayers.RemoveAt(this.foldLayers.Count - 1);
            List<long>.Enumerator enumerator = list.GetEnumerator();
            while (enumerator.MoveNext())
            {
                long num = enumerator.Current;
                this.foldedNodeIds.Remove(num);
            }
            return list.Count;
        }
        /// <summary>
        /// Removes everything that is shown.
        /// </summary>
        public void Clear(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Folds are cleared too, so the next Show starts from an unfolded graph.
            this.Nodes.Clear();
            this.Connections.Clear();
            this.Labels.Clear();
            this.labelsByEdge.Clear();
            this.eyesByEdge.Clear();
            this.cardsById.Clear();
            this.Snapshot = null;
            this.Reading = null;
            this.Merged = null;
            this.HasStatement = false;
            this.foldedNodeIds.Clear();
            this.foldLayers.Clear();
            this.StatusLeft = string.Empty;
            this.StatusRight = string.Empty;
            this.StatusError = null;
        }
        /// <summary>
        /// Places the cards again, under the current options, without showing another snapshot.
        /// </summary>
        public void ReLayout(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Dropping the moved flag lets Show put every card back on its computed position;
            // without it, dragged cards would keep their places.
            foreach (ProgressGraphNodeViewModel node in this.Nodes)
            {
                node.IsMovedByUser = false;
            }
            // With nothing shown, only the flags are reset.
            if (this.Reading != null)
            {
                ProgressSnapshot snapshot2 = this.Reading;
                this.Show(owner, executionOptions, snapshot2);
            }
        }
        public void Show(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
        {
            // Reading keeps the input as given, so ReLayout can start again from the raw snapshot
            // under new options or folds.
            this.Reading = snapshot;
            snapshot = ProgressMerging.Apply(owner, executionOptions, snapshot);
            this.Merged = snapshot;
            // Folding runs on the merged snapshot with the current fold set, and its result is
            // what every later step of Show uses.
            snapshot = ProgressFolding.Apply(owner, executionOptions, snapshot, this.FoldedNodeIds);
            this.Snapshot = snapshot;
            this.HasStatement = true;
            bool rowsHorizontally = ProgressLayout.RowsFlowToTheRight(owner, executionOptions, snapshot);
            this.RowsFlowToTheRight = rowsHorizontally;
            // The column limit reaches the layout only while wrapping is on.
            IReadOnlyDictionary<long, ProgressLayout.Placement> placements = this.layout.Place(owner, executionOptions, snapshot, this.IsWrapped ? this.ColumnsPerRow : null, rowsHorizontally, this.Orientation);
            // Collects the ids present in this snapshot, so cards of nodes that have gone can be
            // removed afterwards.
            HashSet<long> seen = new HashSet<long>();
            foreach (ProgressNode node3 in snapshot.Nodes)
            {
                seen.Add(node3.Id);
                ProgressGraphNodeViewModel card;
                // Cards are reused by id, so a node that stays across snapshots keeps its card
                // object, including its selection and moved flag.
                if (!this.cardsById.TryGetValue(node3.Id, out card))
                {
                    card = new ProgressGraphNodeViewModel(owner, executionOptions, node3.Id);
                    this.cardsById.Add(node3.Id, card);
                    this.Nodes.Add(card);
                }
                this.UpdateCard(owner, executionOptions, card, node3, snapshot);
                ProgressLayout.Placement placement;
                if (placements.TryGetValue(node3.Id, out placement))
                {
                    // Height always follows the layout, but a card the user moved keeps its
                    // position.
                    card.Height = placement.Height;
                    if (!card.IsMovedByUser)
                    {
                        card.Location = new Point(placement.X, placement.Y);
                    }
                }
            }
            // ToList takes a copy first, because Nodes is changed inside the loop.
            foreach (ProgressGraphNodeViewModel card2 in this.Nodes.Where((ProgressGraphNodeViewModel b) => !seen.Contains(b.Id)).ToList<ProgressGraphNodeViewModel>())
            {
                this.Nodes.Remove(card2);
                this.cardsById.Remove(card2.Id);
            }
            // Connections come after every card has its final location, because edge end points
            // are read from the cards.
            this.UpdateConnections(owner, executionOptions, snapshot, rowsHorizontally);
            this.UpdateStatus(owner, executionOptions, snapshot);
        }
        /// <summary>
        /// Records that the user moved the selected cards, so that a snapshot that
        /// arrives later does not immediately place them back where they were.
        /// </summary>
        public void NotifyCardsMoved(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only selected cards are flagged, matching a drag of the selection.
            foreach (ProgressGraphNodeViewModel node in this.Nodes)
            {
                if (node.IsSelected)
                {
                    node.IsMovedByUser = true;
                }
            }
            if (this.Snapshot != null)
            {
                // Edges are redrawn from the new card positions; the cards themselves are not
                // placed again.
                this.UpdateConnections(owner, executionOptions, this.Snapshot, ProgressLayout.RowsFlowToTheRight(owner, executionOptions, this.Snapshot));
            }
        }
        /// <summary>
        /// Copies one node's figures onto its card and derives the texts, fractions and brushes the
        /// card draws. For Call nodes, UpdateCallCard then overwrites the two figures lines.
        /// </summary>
        private void UpdateCard(GlobalState owner, ExecutionOptions executionOptions, ProgressGraphNodeViewModel card, ProgressNode node, ProgressSnapshot snapshot)
        {
            card.Node = node;
            card.Kind = node.Kind;
            card.GlyphKey = ProgressGlyphKeys.GetKey(owner, executionOptions, node);
            card.Title = ProgressWriter.Flatten(owner, executionOptions, node.Title);
            card.Subtitle = ProgressWriter.Flatten(owner, executionOptions, node.Subtitle);
            // A failed snapshot marks its root card failed even when the root node reports another
            // state; every other card shows its own state.
            card.State = ((node.State == ProgressNodeState.Failed) || (snapshot.IsFailed && (node.ParentId == null))) ? ProgressNodeState.Failed : node.State;
            card.CallsInFlight = node.CallsInFlight;
            card.PaceText = GetPaceText(owner, executionOptions, node);
            card.IsOverPartitions = node.IsOverPartitions;
            card.HasBuffer = node.HasBuffer;
            card.BufferText = node.HasBuffer ? ProgressDescriptor.FormatBuffer(owner, executionOptions, node.RowsBuffered, node.RowsBufferedMax) : null;
            // Buffer fill is capped at 1, so a buffer above its maximum shows as full. Example:
            // 750 of 1,000 rows gives 0.75.
            card.BufferFraction = node.HasBuffer ? Math.Min(1.0, (double) node.RowsBuffered / (double) node.RowsBufferedMax) : 0.0;
            card.ShareOfStatement = node.ShareOfStatement;
            card.IsLimiting = snapshot.LimitingNodeId == node.Id;
            card.MergedCount = node.MergedCount;
            // Lateral joins always get the fold chevron. Other nodes get it only when they are
            // foldable and have children, and Call nodes never get it.
            card.HasChevron = (node.Kind == ProgressOperatorKind.LateralJoin) || ((node.Kind != ProgressOperatorKind.Call) && node.IsFoldable && (node.Children.Count > 0));
            // The alias is shown only when it differs from the subtitle, compared without regard
            // to case, so the same name is not printed twice.
            card.LogoText = string.Equals(card.Subtitle, node.DataContainerAlias, StringComparison.OrdinalIgnoreCase) ? null : node.DataContainerAlias;
            // With rows read from files, the first line shows output rows against rows read, or
            // only the rows read when output rows are unknown. Without file reads, it shows output
            // rows, 0 when unknown, with pace.
            card.FiguresFirstLine = (((node.FileReads?.RowsRead ?? 0L) > 0L) ? (node.RowsOut.HasValue ? ProgressDescriptor.FormatRowsAndPace(owner, executionOptions, node.RowsOut.Value, node.FileReads.RowsRead, node.ElapsedMs) : ProgressDescriptor.FormatFileRows(owner, executionOptions, node.FileReads.RowsRead, node.ElapsedMs)) : ProgressDescriptor.FormatRowsAndPace(owner, executionOptions, node.RowsOut.GetValueOrDefault(), node.ElapsedMs));
            // Only nodes that made calls get a second line.
            card.FiguresSecondLine = ((node.Calls > 0) ? ProgressDescriptor.FormatCallsAndBytes(owner, executionOptions, (long) node.Calls, FormatBytes(owner, executionOptions, node.BytesMoved)) : null);
            if (node.IsOverPartitions)
            {
                // The total is clamped to at least 1, so the fractions below never divide by zero.
                // Example: 3 done and 2 active out of 10 give 0.3 and 0.2.
                long partitionsTotal = Math.Max(1L, node.PartitionsTotal);
                // Table functions show only the total. File scans show done, total and active, and
                // other partitioned nodes also show queued.
                card.PartitionsText = (node.Kind == ProgressOperatorKind.TableFunction) ? ProgressDescriptor.FormatPartitions(owner, executionOptions, node.PartitionsTotal) : (node.IsOverFiles ? ProgressDescriptor.FormatPartitions(owner, executionOptions, node.PartitionsDone, node.PartitionsTotal, node.PartitionsActive) : ProgressDescriptor.FormatPartitions(owner, executionOptions, node.PartitionsDone, node.PartitionsActive, node.PartitionsQueued, node.PartitionsTotal));
                card.PartitionsDoneFraction = ((double) node.PartitionsDone / (double) partitionsTotal);
                card.PartitionsActiveFraction = ((double) node.PartitionsActive / (double) partitionsTotal);
                card.PartitionsFailedFraction = ((double) node.PartitionsFailed / (double) partitionsTotal);
            }
            else
            {
                card.PartitionsText = null;
            }
            card.FileBytesText = ProgressDescriptor.FormatFileBytes(owner, executionOptions, node);
            card.FileIndexText = ProgressDescriptor.FormatFileIndex(owner, executionOptions, node);
            card.FileProblemText = ProgressDescriptor.FormatFileProblems(owner, executionOptions, node);
            // The file problem text turns to the error colour when the statement failed on file
            // reads or any file failed; otherwise it is dimmed.
            card.FileProblemBrush = ((node.FileReads?.FailedStatement ?? false) || ((node.FileReads?.FilesFailed ?? 0L) > 0L)) ? CreateBrush(AppTheme.ErrorText) : CreateBrush(AppTheme.DimmedText);
            card.FilePhaseText = ProgressDescriptor.FormatFilePhase(owner, executionOptions, node);
            // Elapsed time counts as at least 1 ms, so the divisions below never divide by zero,
            // and each share is capped at 1. Example: 250 ms of CPU in 1,000 ms elapsed gives
            // 0.25.
            double elapsedMs = Math.Max(1.0, (double) node.ElapsedMs);
            card.CpuFraction = Math.Min(1.0, (node.DurationCpuMs ?? 0.0) / elapsedMs);
            card.IoFraction = Math.Min(1.0, (node.DurationIoMs ?? 0.0) / elapsedMs);
            card.SleepFraction = Math.Min(1.0, ((double) node.DurationSleepBufferMs) / elapsedMs);
            card.LimiterFraction = Math.Min(1.0, ((double) node.DurationSleepLimiterMs) / elapsedMs);
            card.RefusedFraction = Math.Min(1.0, ((double) node.DurationSleepRefusedMs) / elapsedMs);
            card.PacedFraction = Math.Min(1.0, ((double) node.DurationSleepPacedMs) / elapsedMs);
            // The activity band sets the ring colour. Only Heavy and Saturated nodes also get a
            // faint tint of that colour, at 10 % opacity.
            ConnectionActivityBand band = GetActivityBand(owner, executionOptions, node);
            card.RingBrush = CreateBrush(ConnectionActivityPalette.GetColorOfBand(band));
            card.TintBrush = ((band == ConnectionActivityBand.Heavy) || (band == ConnectionActivityBand.Saturated)) ? CreateBrush(ConnectionActivityPalette.GetColorOfBand(band), 0.1) : Brushes.Transparent;
            Brush brush2;
            // The border follows card.State, which includes the root override above, not the raw
            // node state.
            switch (card.State)
            {
                case ProgressNodeState.Failed:
                    brush2 = CreateBrush(AppTheme.ErrorText);
                    break;
                case ProgressNodeState.Running:
                    brush2 = CreateBrush(AppTheme.Accent);
                    break;
                case ProgressNodeState.Skipped:
                    brush2 = CreateBrush(AppTheme.DimmedText);
                    break;
                default:
                    brush2 = CreateBrush(AppTheme.Border);
                    break;
            }
            card.BorderBrush = brush2;
            card.ToolTipLines = ProgressToolTipWriter.GetLines(owner, executionOptions, node, snapshot);
            card.ToolTipText = ProgressToolTipWriter.Write(owner, executionOptions, node, snapshot);
            // Call cards replace the figures lines written above with call counts.
            if (node.Kind == ProgressOperatorKind.Call)
            {
                this.UpdateCallCard(owner, executionOptions, card, node);
            }
        }
        /// <summary>
        /// Counts bytes in both directions and shows cached calls and refusals only when they are
        /// non-zero. It also rebuilds the limiter chips from the node's current limiters.
        /// </summary>
        private void UpdateCallCard(GlobalState owner, ExecutionOptions executionOptions, ProgressGraphNodeViewModel card, ProgressNode node)
        {
            card.FiguresFirstLine = ProgressDescriptor.FormatCallsAndBytes(owner, executionOptions, (long) node.Calls, FormatBytes(owner, executionOptions, node.BytesReceived + node.BytesSent));
            card.FiguresSecondLine = ((node.CallsFromCache > 0) ? string.Format("{0:N0} from cache", node.CallsFromCache) : null);
            card.RefusalsText = ((node.Refusals > 0) ? string.Format("{0:N0} refused", node.Refusals) : null);
            // Chips are recreated on each update instead of being matched to earlier ones.
            card.Limiters.Clear();
            foreach (ProgressLimiter limiter in node.Limiters)
            {
                card.Limiters.Add(new ProgressLimiterChipViewModel(owner, executionOptions, limiter));
            }
        }
        /// <summary>
        /// Builds one edge from each child card to its parent card, styled by the child's state and
        /// rows. Labels and eyes are kept per edge and updated in place, while the connection
        /// objects are all new. Call edges are appended at the end.
        /// </summary>
        private void UpdateConnections(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, bool rowsFlowToTheRight)
        {
            Connections.Clear();
            // seen collects the edges that got a label and hashSet2 those that got an eye; old
            // items for edges missing from them are removed afterwards.
            HashSet<(long, long)> seen = new HashSet<(long, long)>();
            HashSet<(long, long)> hashSet2 = new HashSet<(long, long)>();
            bool columnsBeside = ProgressLayout.AreColumnsBesideEachOther(this.Orientation);
            foreach (ProgressNode node in snapshot.Nodes)
            {
                // Root nodes have no parent and produce no edge, and an edge also needs both of
                // its cards to exist.
                if (node.ParentId.HasValue && this.cardsById.TryGetValue(node.Id, out var card))
                {
                    if (this.cardsById.TryGetValue(node.ParentId.Value, out var card2))
                    {
                        ProgressGraphConnectionViewModel link = new ProgressGraphConnectionViewModel(owner, executionOptions, node.Id, node.ParentId.Value);
                        // Decides which card comes first along the layout axis. Example with
                        // stacked rows: parent at Y 0 and child at Y 200, so the parent comes
                        // first. The edge then leaves the child's top edge and enters the parent's
                        // bottom edge.
                        bool parentAtLowerPosition = columnsBeside ? (card2.Location.X <= card.Location.X) : (card2.Location.Y <= card.Location.Y);
                        if (columnsBeside)
                        {
                            // Side by side, edges attach at the middle of the left or right edge
                            // of each card.
                            link.Source = new Point(card.Location.X + (parentAtLowerPosition ? 0.0 : card.Width), card.Location.Y + (card.Height / 2.0));
                            link.Target = new Point(card2.Location.X + (parentAtLowerPosition ? card2.Width : 0.0), card2.Location.Y + (card2.Height / 2.0));
                        }
                        else
                        {
                            // Stacked, edges attach at the middle of the top or bottom edge of
                            // each card.
                            link.Source = new Point(card.Location.X + (card.Width / 2.0), card.Location.Y + (parentAtLowerPosition ? 0.0 : card.Height));
                            link.Target = new Point(card2.Location.X + (card2.Width / 2.0), card2.Location.Y + (parentAtLowerPosition ? card2.Height : 0.0));
                        }
                        this.SetConnectorPositions(owner, executionOptions, link, columnsBeside, parentAtLowerPosition);
                        double num = node.RowsOut ?? 0;
                        // Thickness grows with the logarithm of the rows: 1 for up to one row, 8
                        // from a million rows on. Example: 1,000 rows give log10 3, and 3/6 = 0.5,
                        // so the thickness is 1 + 3.5 = 4.5.
                        link.Thickness = 1.0 + (7.0 * Math.Min(1.0, Math.Log10(Math.Max(1.0, num)) / 6.0));
                        // Only edges of running nodes animate.
                        link.IsFlowing = node.State == ProgressNodeState.Running;
                        Brush brush2;
                        switch (node.State)
                        {
                            case ProgressNodeState.Failed:
                                brush2 = CreateBrush(AppTheme.ErrorText);
                                break;
                            case ProgressNodeState.Running:
                                // A running edge takes the colour of its child's activity band;
                                // finished and skipped edges are both dimmed.
                                brush2 = CreateBrush(ConnectionActivityPalette.GetColorOfBand(GetActivityBand(owner, executionOptions, node)));
                                break;
                            case ProgressNodeState.Skipped:
                                brush2 = CreateBrush(AppTheme.DimmedText);
                                break;
                            default:
                                brush2 = CreateBrush(AppTheme.DimmedText);
                                break;
                        }
                        link.StrokeBrush = brush2;
                        // Without RowsOut, the edge reads 0 rows.
                        link.FirstLine = string.Format("{0:N0} rows", num);
                        // The second line prefers the current throughput of a running node, then
                        // the bytes and calls of a node that made calls, and is otherwise left
                        // empty.
                        if ((node.State == ProgressNodeState.Running) && (node.BytesPerSecond > 0.0))
                        {
                            link.SecondLine = FormatBytes(owner, executionOptions, (long) node.BytesPerSecond) + "/s";
                        }
                        else if (node.Calls > 0)
                        {
                            link.SecondLine = string.Format("{0} · {1:N0} {2}", FormatBytes(owner, executionOptions, node.BytesMoved), node.Calls, (node.Calls == 1) ? "call" : "calls");
                        }
                        else
                        {
                            link.SecondLine = null;
                        }
                        // Counts the children of the same parent, the node itself included, so 1
                        // means an only child.
                        int siblingCount = snapshot.Nodes.Count<ProgressNode>((ProgressNode j) => j.ParentId == node.ParentId);
                        // direction points from the parent's end back toward the child. It is -1
                        // when the parent comes first, so subtracting it moves out from the
                        // parent's edge toward the child.
                        double direction = parentAtLowerPosition ? -1 : 1;
                        // An only child's eye sits 22 units out from the parent's edge. With
                        // siblings, whose edges all end at the same point on the parent, each eye
                        // sits 14 units out from its own child's edge instead. Example: with the
                        // parent's bottom at Y 80 above its only child, the eye is at Y 102.
                        link.EyePosition = columnsBeside ? ((siblingCount <= 1) ? new Point((double) (link.Target.X - (direction * 22.0)), (double) link.Target.Y) : new Point((double) (link.Source.X + (direction * 14.0)), (double) link.Source.Y)) : ((siblingCount <= 1) ? new Point((double) link.Target.X, (double) (link.Target.Y - (direction * 22.0))) : new Point((double) link.Source.X, (double) (link.Source.Y + (direction * 14.0))));
                        // Labels follow the same rule but farther out: 52 from the parent's edge
                        // for an only child, or 40 from the child's edge when there are siblings.
                        double labelOffset = (siblingCount > 1) ? 40 : 52;
                        ProgressGraphNodeViewModel labelCard = (siblingCount > 1) ? card : card2;
                        if (columnsBeside)
                        {
                            double labelX = (siblingCount <= 1) ? (link.Target.X - (direction * labelOffset)) : (link.Source.X + (direction * labelOffset));
                            // Side by side, the label floats 16 units above the top of the card it
                            // is measured from.
                            link.LabelPosition = new Point(labelX, (double) (labelCard.Location.Y - 16.0));
                        }
                        else
                        {
                            double labelY = (siblingCount <= 1) ? (link.Target.Y - (direction * labelOffset)) : (link.Source.Y + (direction * labelOffset));
                            link.LabelPosition = new Point((double) ((siblingCount <= 1) ? link.Target.X : link.Source.X), labelY);
                        }
                        Connections.Add(link);
                        // Labels and eyes are updated after the edge is complete, because they
                        // read its positions, text and brush.
                        this.UpdateLabel(owner, executionOptions, link, card, card2, seen);
                        this.UpdateEye(owner, executionOptions, link, node, card, card2, hashSet2);
                    }
                }
            }
            // Edges that got no label or eye this time lose their old items, whether the edge has
            // gone or its label had no text.
            RemoveUnseen<ProgressGraphLabelViewModel>(owner, executionOptions, this.Labels, this.labelsByEdge, seen);
            RemoveUnseen<ProgressGraphEyeViewModel>(owner, executionOptions, this.Labels, this.eyesByEdge, hashSet2);
            // Call edges come last and get neither a label nor an eye.
            this.AddCallConnections(owner, executionOptions, snapshot);
        }
        /// <summary>
        /// Removes, from the shared Labels collection and from the edge index, each item whose edge
        /// is not in seen. The keys are copied first, because the dictionary changes inside the
        /// loop.
        /// </summary>
        private static void RemoveUnseen<TItem>(GlobalState owner, ExecutionOptions executionOptions, ObservableCollection<object> items, Dictionary<(long SourceNodeId, long TargetNodeId), TItem> byEdge, HashSet<(long SourceNodeId, long TargetNodeId)> seen) where TItem : class
        {
            foreach ((long SourceNodeId, long TargetNodeId) edge in byEdge.Keys.Where(key => !seen.Contains(key)).ToList())
            {
                items.Remove(byEdge[edge]);
                byEdge.Remove(edge);
            }
        }
        /// <summary>
        /// For each Call card, draws a thin edge to every served node that has a card. The edge is
        /// attached like a tree edge, by comparing the two positions along the layout axis. It is
        /// red when the call node had refusals and dimmed otherwise.
        /// </summary>
        private void AddCallConnections(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
        {
            bool columnsBeside = ProgressLayout.AreColumnsBesideEachOther(this.Orientation);
            foreach (ProgressNode node in snapshot.Nodes)
            {
                ProgressGraphNodeViewModel card;
                if (node.Kind == ProgressOperatorKind.Call && this.cardsById.TryGetValue(node.Id, out card))
                {
                    foreach (long num in node.ServedNodeIds)
                    {
                        ProgressGraphNodeViewModel card2;
                        if (this.cardsById.TryGetValue(num, out card2))
                        {
                            ProgressGraphConnectionViewModel link = new ProgressGraphConnectionViewModel(owner, executionOptions, node.Id, num);
                            if (columnsBeside)
                            {
                                // A served card at or before the call card is reached from the
                                // call card's near side. Example: call card at X 300 and served
                                // card at X 100, so the edge leaves the call card's left edge and
                                // enters the served card's right edge.
                                bool attachAtLowerSide = card2.Location.X <= card.Location.X;
                                link.Source = new Point(card.Location.X + (attachAtLowerSide ? 0.0 : card.Width), card.Location.Y + (card.Height / 2.0));
                                link.Target = new Point(card2.Location.X + (attachAtLowerSide ? card2.Width : 0.0), card2.Location.Y + (card2.Height / 2.0));
                                this.SetConnectorPositions(owner, executionOptions, link, true, attachAtLowerSide);
                            }
                            else
                            {
                                bool attachATopSide = card2.Location.Y <= card.Location.Y;
                                link.Source = new Point(card.Location.X + (card.Width / 2.0), card.Location.Y + (attachATopSide ? 0.0 : card.Height));
                                link.Target = new Point(card2.Location.X + (card2.Width / 2.0), card2.Location.Y + (attachATopSide ? card2.Height : 0.0));
                                this.SetConnectorPositions(owner, executionOptions, link, false, attachATopSide);
                            }
                            link.Thickness = 1.0;
                            link.IsCallEdge = true;
                            link.IsFlowing = node.State == ProgressNodeState.Running;
                            link.StrokeBrush = (node.Refusals > 0) ? CreateBrush(AppTheme.ErrorText) : CreateBrush(AppTheme.DimmedText);
                            link.FirstLine = null;
                            link.SecondLine = null;
                            // The label point lies midway between the two ends and 18 units above
                            // the higher end.
                            link.LabelPosition = new Point((link.Source.X + link.Target.X) / 2.0, Math.Min(link.Source.Y, link.Target.Y) - 18.0);
                            Connections.Add(link);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns the attachment choice into connector sides: Left or Right when columns stand
        /// beside each other, otherwise Top or Bottom. The target always takes the side opposite
        /// the source, and both ends share one orientation.
        /// </summary>
        private void SetConnectorPositions(GlobalState owner, ExecutionOptions executionOptions, ProgressGraphConnectionViewModel link, bool columnsBeside, bool attachAtLowerSide)
        {
            link.SourcePosition = columnsBeside ? (attachAtLowerSide ? ConnectorPosition.Left : ConnectorPosition.Right) : (attachAtLowerSide ? ConnectorPosition.Top : ConnectorPosition.Bottom);
            link.TargetPosition = columnsBeside ? (attachAtLowerSide ? ConnectorPosition.Right : ConnectorPosition.Left) : (attachAtLowerSide ? ConnectorPosition.Bottom : ConnectorPosition.Top);
            link.SourceOrientation = columnsBeside ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical;
            link.TargetOrientation = link.SourceOrientation;
        }
        /// <summary>
        /// The left text gives state, duration, throughput when known, the limiting node when it
        /// exists, and the statement. The right text gives totals, adding left-out nodes,
        /// partitions and files only when they are non-zero.
        /// </summary>
        private void UpdateStatus(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
        {
            // Failure wins over running, and a finished snapshot reads "Done in" followed by the
            // duration.
            string left = snapshot.IsFailed ? "Failed" : (snapshot.IsRunning ? "Running" : "Done in");
            string pace = (snapshot.BytesPerSecond > 0.0) ? (" · " + FormatBytes(owner, executionOptions, (long) snapshot.BytesPerSecond) + "/s") : string.Empty;
            string limit = string.Empty;
            if (snapshot.LimitingNodeId.HasValue)
            {
                // The limiting node may be absent from the snapshot; the limit part then stays
                // empty.
                ProgressNode limitingNode = snapshot.GetNodeById(owner, executionOptions, snapshot.LimitingNodeId.Value);
                if (limitingNode != null)
                {
                    limit = " · limiting: " + ProgressWriter.Flatten(owner, executionOptions, limitingNode.Title) + ((limitingNode.Subtitle == null) ? string.Empty : (" " + ProgressWriter.Flatten(owner, executionOptions, limitingNode.Subtitle)));
                }
            }
            this.StatusLeft = string.Concat(new string[] { left, " ", ProgressWriter.FormatDuration(owner, executionOptions, snapshot.ElapsedMs), pace, limit, " · ", ProgressWriter.Flatten(owner, executionOptions, snapshot.Statement) });
            this.StatusRight = string.Format("{0:N0} rows · {1} received · {2:N0} calls · {3:N0} in flight · {4:N0} nodes", new object[]
            {
                snapshot.RowsOut,
                FormatBytes(owner, executionOptions, snapshot.BytesReceived),
                snapshot.Calls,
                snapshot.CallsInFlight,
                snapshot.Nodes.Count
            }) + ((snapshot.NodesLeftOut > 0) ? string.Format(" ({0:N0} left out)", snapshot.NodesLeftOut) : string.Empty) + ((snapshot.PartitionsTotal > 0L) ? string.Format(" · {0:N0} partitions", snapshot.PartitionsTotal) : string.Empty) + ((snapshot.FilesTotal > 0L) ? string.Format(" · {0:N0} files", snapshot.FilesTotal) : string.Empty);
            string text = ProgressWriter.Flatten(owner, executionOptions, snapshot.FailureMessage);
            // Failed calls extend the failure text, or stand alone when there is none. Example: 3
            // failed calls and no message give "3 failed".
            this.StatusError = (snapshot.CallsFailed > 0) ? ((text == null) ? string.Format("{0:N0} failed", snapshot.CallsFailed) : string.Format("{0} · {1:N0} calls failed", text, snapshot.CallsFailed)) : text;
            // Red when failed, accent while running, green when done.
            this.StatusBrush = snapshot.IsFailed ? CreateBrush(AppTheme.ErrorText) : (snapshot.IsRunning ? CreateBrush(AppTheme.Accent) : CreateBrush(System.Drawing.Color.ForestGreen));
        }
        /// <summary>
        /// Divides busy time by the elapsed time, but never by less than the window, so a node that
        /// has run only briefly is not rated busy from a few milliseconds. Example: 1,500 ms busy
        /// after 2,000 ms elapsed gives 1,500/5,000 = 0.3.
        /// </summary>
        internal static double GetActivityRatio(double busyMs, double elapsedMs, double windowMs)
        {
            return busyMs / Math.Max(windowMs, elapsedMs);
        }
        /// <summary>
        /// Skipped and done nodes are idle. Nodes without calls are rated by CPU time, and nodes
        /// with calls by I/O time plus limiter and refusal waits. The ratio is Idle below 0.2,
        /// Light below 0.5, Sustained below 2, Heavy below 5 and Saturated from 5 on. Example:
        /// 30,000 ms busy after 10,000 ms elapsed gives 3.0, which is Heavy.
        /// </summary>
        private static ConnectionActivityBand GetActivityBand(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
        {
            if (node.State == ProgressNodeState.Skipped || node.State == ProgressNodeState.Done)
            {
                return ConnectionActivityBand.Idle;
            }
            double windowMs = 5000.0;
            double busyMs;
            if (node.Calls <= 0)
            {
                busyMs = node.DurationCpuMs.GetValueOrDefault();
            }
            else
            {
                busyMs = node.DurationIoMs.GetValueOrDefault() + node.DurationSleepLimiterMs + node.DurationSleepRefusedMs;
            }
            double ratio = GetActivityRatio(busyMs, node.ElapsedMs, windowMs);
            // A node with no busy time is idle whatever its elapsed time.
            if (busyMs <= 0.0)
            {
                return ConnectionActivityBand.Idle;
            }
            if (ratio < 0.2)
            {
                return ConnectionActivityBand.Idle;
            }
            if (ratio < 0.5)
            {
                return ConnectionActivityBand.Light;
            }
            if (ratio < 2.0)
            {
                return ConnectionActivityBand.Sustained;
            }
            if (ratio < 5.0)
            {
                return ConnectionActivityBand.Heavy;
            }
            return ConnectionActivityBand.Saturated;
        }
        /// <summary>
        /// Uses binary steps of 1024 and the invariant culture, so the decimal point is always a
        /// dot. GB and MB get one decimal, KB none, and plain bytes a thousands separator. Example:
        /// 1,536,000 / 1,048,576 = 1.46, printed "1.5 MB".
        /// </summary>
        public static string FormatBytes(GlobalState owner, ExecutionOptions executionOptions, long bytes)
        {
            if (bytes >= 1073741824L)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.0} GB", bytes / 1073741824.0);
            }
            if (bytes >= 1048576L)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.0} MB", bytes / 1048576.0);
            }
            if (bytes >= 1024L)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0} KB", (double) bytes / 1024.0);
            }
            return string.Format(CultureInfo.InvariantCulture, "{0:N0} B", bytes);
        }
        /// <summary>
        /// Finds or creates the eye for this edge and moves it to the edge's eye point. It colours
        /// the eye by whether the child node is peeking, sets the translated tooltip and the
        /// accessible name from both card names, and records the edge as seen.
        /// </summary>
        private void UpdateEye(GlobalState owner, ExecutionOptions executionOptions, ProgressGraphConnectionViewModel link, ProgressNode node, ProgressGraphNodeViewModel sourceCard, ProgressGraphNodeViewModel targetCard, HashSet<(long SourceNodeId, long TargetNodeId)> seen)
        {
            Translations t = DataContext.Current.Translations;
            (long, long) item = (link.SourceNodeId, link.TargetNodeId);
            ProgressGraphEyeViewModel eye;
            if (!eyesByEdge.TryGetValue(item, out eye))
            {
                eye = new ProgressGraphEyeViewModel(owner, executionOptions, node.Id);
                eyesByEdge.Add(item, eye);
                this.Labels.Add(eye);
            }
            eye.Location = link.EyePosition;
            eye.IsPeeking = node.IsPeeking;
            eye.Brush = node.IsPeeking ? CreateBrush(AppTheme.Accent) : CreateBrush(AppTheme.DimmedText);
            eye.ToolTipText = node.IsPeeking ? t.fenladex_querytool_progress_eye_on : t.fenladex_querytool_progress_eye_off;
            eye.AutomationName = StringifyFormat.FormatSafe(t.fenladex_querytool_progress_line_par2, sourceCard.AutomationName, targetCard.AutomationName);
            seen.Add(item);
        }
        /// <summary>
        /// An edge whose text is empty gets no label and is not recorded, so RemoveUnseen drops any
        /// label it had. Otherwise the label is found or created by edge, placed at the label point
        /// and framed in the edge's stroke brush. Its accessible name joins both card names with
        /// the edge figures.
        /// </summary>
        private void UpdateLabel(GlobalState owner, ExecutionOptions executionOptions, ProgressGraphConnectionViewModel link, ProgressGraphNodeViewModel sourceCard, ProgressGraphNodeViewModel targetCard, HashSet<(long SourceNodeId, long TargetNodeId)> seen)
        {
            if (string.IsNullOrEmpty(link.Text))
            {
                return;
            }
            Translations t = DataContext.Current.Translations;
            // Example: "1,200 rows" and "3 MB/s" become "1,200 rows, 3 MB/s"; without a second
            // line, only the first is used.
            string details = link.SecondLine != null ? (link.FirstLine + ", " + link.SecondLine) : (link.FirstLine ?? string.Empty);
            (long, long) item = (link.SourceNodeId, link.TargetNodeId);
            ProgressGraphLabelViewModel label;
            if (!labelsByEdge.TryGetValue(item, out label))
            {
                label = new ProgressGraphLabelViewModel(owner, executionOptions, link.SourceNodeId, link.TargetNodeId);
                labelsByEdge.Add(item, label);
                this.Labels.Add(label);
            }
            label.Location = link.LabelPosition;
            label.Text = link.Text;
            label.AutomationName = StringifyFormat.FormatSafe(t.fenladex_querytool_progress_line_figures_par3, new object[] { sourceCard.AutomationName, targetCard.AutomationName, details });
            label.BackgroundBrush = CreateBrush(AppTheme.ControlBackground);
            label.ForegroundBrush = CreateBrush(AppTheme.WindowText);
            label.BorderBrush = link.StrokeBrush;
            seen.Add(item);
        }
        /// <summary>
        /// The first matching rule wins: frozen pace, then a freeze value, then a row limit of zero
        /// or more, then the fixed rates. A negative row limit counts as none, and any other pace
        /// gives null.
        /// </summary>
        private static string GetPaceText(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
        {
            if (node.Pace == ProgressPace.Frozen)
            {
                return "frozen";
            }
            if (node.FreezeOnValue != null)
            {
                return "freeze at a value";
            }
            if (node.StopAfterRows >= 0L)
            {
                return string.Format("stop after {0:N0}", node.StopAfterRows);
            }
            switch (node.Pace)
            {
                case ProgressPace.OnePerSecond:
                    return "1 row/s";
                case ProgressPace.TenPerSecond:
                    return "10 rows/s";
                case ProgressPace.HundredPerSecond:
                    return "100 rows/s";
                case ProgressPace.ThousandPerSecond:
                    return "1.000 rows/s";
                case ProgressPace.TenThousandPerSecond:
                    return "10.000 rows/s";
                default:
                    return null;
            }
        }
        /// <summary>
        /// Converts a System.Drawing colour into a WPF brush with the given opacity and freezes it,
        /// which makes it read-only and usable from any thread. A new brush is made on every call.
        /// </summary>
        private static Brush CreateBrush(System.Drawing.Color color, double opacity = 1.0)
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            solidColorBrush.Opacity = opacity;
            solidColorBrush.Freeze();
            return solidColorBrush;
        }
        /// <summary>
        /// Raises PropertyChanged only when the value has really changed, so repeated snapshots
        /// with equal texts raise no events. The handler is copied to a local first, so a listener
        /// removed in the meantime cannot leave a null to invoke.
        /// </summary>
        private void SetProperty<T>(ref T field, T value, [CallerMemberNameAttribute] string propertyName = null)
        {
            if (object.Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged == null)
            {
                return;
            }
            propertyChanged(this, new PropertyChangedEventArgs(propertyName ?? string.Empty));
        }
    }
}
