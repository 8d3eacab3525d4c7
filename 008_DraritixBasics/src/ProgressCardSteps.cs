using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Finds the steps of a statement's step tree that stand behind a progress card.
/// </summary>
public static class ProgressCardSteps
{
    /// <summary>
    /// Finds the step in the tree whose <see cref="SqlExecutionStep.Id"/> equals
    /// <paramref name="id"/>; depth-first through the children. Null when the tree does not
    /// contain such a step.
    /// </summary>
    /// <remarks>
    /// Every access to <see cref="SqlExecutionStep.Children"/> takes the lock on that list, because
    /// steps are concurrently mutated by the query running in the background.
    /// </remarks>
    public static SqlExecutionStep? FindStep(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? rootStep, long id)
    {
        if (rootStep is null)
        {
            return null;
        }

        if (rootStep.Id == id)
        {
            return rootStep;
        }

        // The children are copied under the lock and walked outside it, so the recursion never
        // holds a lock on one list while taking the lock of a child's list.
        List<SqlExecutionStep> children;
        lock (rootStep.Children)
        {
            // The copy is a snapshot; a child added after it is not searched in this call.
            children = rootStep.Children.ToList();
        }

        foreach (SqlExecutionStep child in children)
        {
            // The first match in depth-first order wins; if two steps share an id, the one reached
            // first is returned.
            SqlExecutionStep? found = FindStep(owner, executionOptions, child, id);

            if (found is not null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>
    /// The step(s) behind a progress card: the step itself usually. A
    /// <see cref="ProgressOperatorKind.Folded"/> node is looked up in the <paramref name="unfolded"/>
    /// snapshot and the steps of its subtree are collected. A
    /// <see cref="ProgressOperatorKind.Platform"/> card collects every step reading its data container.
    /// A card with merged nodes collects the steps below its standing node, or the steps found again
    /// under its parent when there is no standing node.
    /// </summary>
    public static IReadOnlyList<SqlExecutionStep> FindStepsOfCard(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? rootStep, long id, ProgressSnapshot? snapshot, ProgressSnapshot? unfolded = null)
    {
        ProgressNode? node = snapshot?.GetNodeById(owner, executionOptions, id);

        // A folded node without an unfolded snapshot falls through and is resolved like any other
        // card below.
        if (node?.Kind == ProgressOperatorKind.Folded
            && unfolded is not null)
        {
            return ReconnectedGridStepsOfCard(owner, executionOptions, rootStep, node, unfolded);
        }

        if (node?.Kind == ProgressOperatorKind.Platform)
        {
            //
            // A platform card stands for the data container it read: its steps are all steps
            // in the tree that read that data container.
            //
            List<SqlExecutionStep> platformSteps = new List<SqlExecutionStep>();

            // A platform card without a data container alias yields an empty list, not its own
            // step.
            if (node.DataContainerAlias is not null)
            {
                CollectStepsReadingDataContainer(owner, executionOptions, rootStep, node.DataContainerAlias, platformSteps);
            }

            return platformSteps;
        }

        if (snapshot is not null
            && node is not null
            && node.MergedNodes.Count > 0)
        {
            // A standing node is an ancestor with merged nodes of its own; when one exists the
            // card is resolved by walking down from that ancestor's steps.
            ProgressNode? standing = FoldedStandingNode(owner, executionOptions, node, snapshot);

            if (standing is not null)
            {
                return StepsOfMergedCard(owner, executionOptions, rootStep, node, standing, snapshot);
            }

            return StepsOfReconnectedCard(owner, executionOptions, rootStep, node, snapshot);
        }

        // A plain card maps onto the single step sharing its id; an id that is not in the tree
        // gives an empty list.
        SqlExecutionStep? step = FindStep(owner, executionOptions, rootStep, id);

        if (step is not null)
        {
            return [step];
        }

        return Array.Empty<SqlExecutionStep>();
    }

    /// <summary>
    /// The steps behind a folded card: the node with the same id in the unfolded snapshot and all
    /// nodes below it, each mapped onto its step in the tree.
    /// </summary>
    /// <remarks>
    /// Nodes with merged nodes are resolved as cards of the unfolded snapshot.
    /// </remarks>
    private static IReadOnlyList<SqlExecutionStep> ReconnectedGridStepsOfCard(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? rootStep, ProgressNode node, ProgressSnapshot unfolded)
    {
        List<SqlExecutionStep> merged = new List<SqlExecutionStep>();

        ProgressNode? unfoldedNode = unfolded.GetNodeById(owner, executionOptions, node.Id);

        // A node that is folded in the unfolded snapshot as well would lead straight back here, so
        // it yields no steps.
        if (unfoldedNode is null
            || unfoldedNode.Kind == ProgressOperatorKind.Folded)
        {
            return merged;
        }

        List<ProgressNode> nodes = new List<ProgressNode>();

        Dictionary<long, SqlExecutionStep>? stepsById = null;

        CollectNodes(unfoldedNode, nodes);

        foreach (ProgressNode mergedNode in nodes)
        {
            // A node with merged nodes stands for several steps, so it is resolved as a card of
            // its own rather than by its id alone.
            if (mergedNode.MergedNodes.Count > 0)
            {
                // Passing null as the unfolded snapshot keeps this call from taking the folded
                // branch again.
                merged.AddRange(FindStepsOfCard(owner, executionOptions, rootStep, mergedNode.Id, unfolded, null));

                continue;
            }

            // The id map is built lazily and once, only when at least one node is looked up by id.
            if (stepsById is null)
            {
                stepsById = new Dictionary<long, SqlExecutionStep>();
                CollectStepsById(rootStep, stepsById);
            }

            if (stepsById.TryGetValue(mergedNode.Id, out SqlExecutionStep? step))
            {
                merged.Add(step);
            }
        }

        return merged;
    }

    /// <summary>
    /// Adds the node and all nodes below it, depth-first.
    /// </summary>
    private static void CollectNodes(ProgressNode node, List<ProgressNode> nodes)
    {
        nodes.Add(node);

        foreach (ProgressNode child in node.Children)
        {
            CollectNodes(child, nodes);
        }
    }

    /// <summary>
    /// Registers the step and all steps below it by their id.
    /// </summary>
    private static void CollectStepsById(SqlExecutionStep? step, Dictionary<long, SqlExecutionStep> stepsById)
    {
        if (step is null)
        {
            return;
        }

        // A duplicate id keeps the step met last in depth-first order.
        stepsById[step.Id] = step;

        List<SqlExecutionStep> children;
        lock (step.Children)
        {
            children = step.Children.ToList();
        }

        foreach (SqlExecutionStep child in children)
        {
            CollectStepsById(child, stepsById);
        }
    }

    /// <summary>
    /// The steps of the statement's current tree behind a card with merged nodes but without a
    /// standing node, found among the children of the step of the card's parent.
    /// </summary>
    /// <remarks>
    /// A child is taken when its standing step is one of the merged nodes, or when its standing step
    /// is not claimed by any card under the parent and it has the description and parameters of a
    /// step summarised by one of the merged nodes.
    /// </remarks>
    private static IReadOnlyList<SqlExecutionStep> StepsOfReconnectedCard(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? rootStep, ProgressNode node, ProgressSnapshot snapshot)
    {
        List<SqlExecutionStep> steps = new List<SqlExecutionStep>();

        long? parentId = node.ParentId;

        if (parentId is null)
        {
            return steps;
        }

        SqlExecutionStep? parent = FindStep(owner, executionOptions, rootStep, parentId.Value);

        if (parent is null)
        {
            return steps;
        }

        // The ids the card's merged nodes carry themselves; a step standing for one of these
        // always belongs to the card.
        HashSet<long> ownIds = new HashSet<long>(node.MergedNodes.Select(mergedNode => mergedNode.Id));

        // The ids of the steps the merged nodes summarise; their description and parameters
        // identify look-alike steps that have no node of their own yet.
        HashSet<long> references = new HashSet<long>(node.MergedNodes
            .Select(mergedNode => mergedNode.Summarised?.Id)
            .WhereNotNull());

        // Every id already claimed under the parent, by this card or a sibling card; a look-alike
        // step standing for one of these is left to its own card.
        HashSet<long> stoodForIds = new HashSet<long>(ownIds);

        ProgressNode? parentNode = snapshot.GetNodeById(owner, executionOptions, parentId.Value);

        if (parentNode is not null)
        {
            foreach (ProgressNode child in parentNode.Children)
            {
                stoodForIds.Add(child.Id);
                stoodForIds.UnionWith(child.MergedNodes.Select(mergedNode => mergedNode.Id));
            }
        }

        List<SqlExecutionStep> children;
        lock (parent.Children)
        {
            children = parent.Children.ToList();
        }

        HashSet<(string Description, string Parameters)> descriptions = new HashSet<(string, string)>();

        foreach (SqlExecutionStep child in children)
        {
            // Only children of the parent are searched for the summarised steps, so a summarised
            // step elsewhere in the tree contributes no description.
            if (references.Contains(child.Id))
            {
                descriptions.Add((child.Description, child.Parameters));
            }
        }

        ProgressSnapshotReader reader = new ProgressSnapshotReader();

        foreach (SqlExecutionStep child in children)
        {
            // The match is done on the standing step of each child, and that standing step is what
            // is collected.
            SqlExecutionStep standing = reader.GetStandingStep(owner, executionOptions, child);

            if (ownIds.Contains(standing.Id)
                || (!stoodForIds.Contains(standing.Id)
                    && descriptions.Contains((child.Description, child.Parameters))))
            {
                steps.Add(standing);
            }
        }

        return steps;
    }

    /// <summary>
    /// The nearest ancestor of the node that has merged nodes; null when there is none or an
    /// ancestor is missing from the snapshot.
    /// </summary>
    private static ProgressNode? FoldedStandingNode(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, ProgressSnapshot snapshot)
    {
        long? parentId = node.ParentId;

        // The walk climbs until a root without a parent; a parent missing from the snapshot ends
        // it with null.
        while (parentId.HasValue)
        {
            ProgressNode? parent = snapshot.GetNodeById(owner, executionOptions, parentId.Value);

            if (parent is null)
            {
                return null;
            }

            if (parent.MergedNodes.Count > 0)
            {
                return parent;
            }

            parentId = parent.ParentId;
        }

        return null;
    }

    /// <summary>
    /// The steps behind a card below a standing node: starting from the steps of the standing node,
    /// every level of the path down to the card keeps the standing steps of the children that
    /// match the node on that level.
    /// </summary>
    private static IReadOnlyList<SqlExecutionStep> StepsOfMergedCard(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep? rootStep, ProgressNode node, ProgressNode standing, ProgressSnapshot snapshot)
    {
        List<ProgressNode> path = new List<ProgressNode>();

        // Builds the path from just below the standing node down to the card, top first; it stops
        // early if an ancestor is missing, leaving a shorter path.
        for (ProgressNode? current = node;
            current is not null && current.Id != standing.Id;
            current = current.ParentId.HasValue
                ? snapshot.GetNodeById(owner, executionOptions, current.ParentId.Value)
                : null)
        {
            path.Insert(0, current);
        }

        // The standing node has merged nodes, so this call resolves it through the merged-card
        // branches; the card's own path never reaches the standing node again.
        IReadOnlyList<SqlExecutionStep> steps = FindStepsOfCard(owner, executionOptions, rootStep, standing.Id, snapshot, null);

        ProgressSnapshotReader reader = new ProgressSnapshotReader();

        foreach (ProgressNode pathNode in path)
        {
            List<SqlExecutionStep> matched = new List<SqlExecutionStep>();

            foreach (SqlExecutionStep step in steps)
            {
                List<SqlExecutionStep> children;
                lock (step.Children)
                {
                    children = step.Children.ToList();
                }

                foreach (SqlExecutionStep child in children)
                {
                    SqlExecutionStep standingStep = reader.GetStandingStep(owner, executionOptions, child);

                    if (IsStepOfNode(owner, executionOptions, standingStep, pathNode))
                    {
                        matched.Add(standingStep);
                    }
                }
            }

            // Each level narrows to the matching children of the previous level; once nothing
            // matches, all later levels stay empty.
            steps = matched;
        }

        return steps;
    }

    /// <summary>
    /// Whether the step has the node's kind, step description and step parameters, and reads the
    /// node's data container when both name one.
    /// </summary>
    private static bool IsStepOfNode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, ProgressNode node)
    {
        if (ProgressOperatorClassifier.GetKind(owner, executionOptions, step) != node.Kind
            || !string.Equals(step.Description, node.StepDescription, StringComparison.Ordinal)
            || !string.Equals(step.Parameters, node.StepParameters, StringComparison.Ordinal))
        {
            return false;
        }

        // A data container mismatch rules a step out only when both the step and the node name
        // one.
        string? alias = step.LoggedSessionGalvoDor.GetFirstDataContainerAlias();

        return alias is null
            || node.DataContainerAlias is null
            || string.Equals(alias, node.DataContainerAlias, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Adds every step in the tree whose first logged session I/O went to the data container
    /// with the given alias.
    /// </summary>
    /// <remarks>
    /// <see cref="ExtensionMethods.GetFirstDataContainerAlias"/> names the data container of the
    /// step's first logged session I/O.
    /// </remarks>
    private static void CollectStepsReadingDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? rootStep, string alias, List<SqlExecutionStep> steps)
    {
        if (rootStep is null)
        {
            return;
        }

        // Only the first logged session I/O is compared, case-insensitively; a step that read the
        // container later is not collected.
        if (string.Equals(rootStep.LoggedSessionGalvoDor.GetFirstDataContainerAlias(), alias, StringComparison.OrdinalIgnoreCase))
        {
            steps.Add(rootStep);
        }

        List<SqlExecutionStep> children;
        lock (rootStep.Children)
        {
            children = rootStep.Children.ToList();
        }

        foreach (SqlExecutionStep child in children)
        {
            CollectStepsReadingDataContainer(owner, executionOptions, child, alias, steps);
        }
    }
}
