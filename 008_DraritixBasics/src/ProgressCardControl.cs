namespace Draritix.Basics;

/// <summary>
/// Finds the control of a card of a progress snapshot: the control of its step, or for a card
/// that stands for several steps, the control that the card shares with all of them.
/// </summary>
public static class ProgressCardControl
{
    /// <summary>
    /// The control of the card; null without a row tap.
    /// </summary>
    /// <param name="tap">Row tap of the running statement.</param>
    /// <param name="root">Root step of the statement.</param>
    /// <param name="cardId">Id of the card.</param>
    /// <param name="snapshot">The snapshot that holds the card.</param>
    public static ProgressStepControl GetControlOfCard(GlobalState owner, ExecutionOptions executionOptions, ProgressRowTap tap, SqlExecutionStep root, long cardId, ProgressSnapshot snapshot)
    {
        if (tap == null)
        {
            return null;
        }

        ProgressNode card = snapshot?.GetNodeById(owner, executionOptions, cardId);

        List<long> stepIds = new List<long>();

        if (card != null)
        {
            CollectStepIds(card, stepIds);
        }

        // A card of one step is controlled through the step itself.
        if (card == null || root == null || stepIds.Count <= 1)
        {
            return tap.GetControl(owner, executionOptions, cardId);
        }

        Dictionary<long, SqlExecutionStep> stepsById = new Dictionary<long, SqlExecutionStep>();

        foreach (SqlExecutionStep step in root.GetSqlExecutionStepsInTree(owner, executionOptions))
        {
            stepsById.TryAdd(step.Id, step);
        }

        List<SqlExecutionStep> steps = stepIds
            .Distinct()
            .Where(stepsById.ContainsKey)
            .Select(stepId => stepsById[stepId])
            .ToList();

        return tap.GetGroupControl(owner, executionOptions, card, GetCommonAncestorId(steps), steps);
    }

    /// <summary>
    /// The ids of the steps a card stands for: those of the nodes merged into it, or its own.
    /// </summary>
    private static void CollectStepIds(ProgressNode node, List<long> stepIds)
    {
        if (node.MergedNodes.Count == 0)
        {
            stepIds.Add(node.Id);
            return;
        }

        foreach (ProgressNode merged in node.MergedNodes)
        {
            CollectStepIds(merged, stepIds);
        }
    }

    /// <summary>
    /// The id of the nearest step above all given steps, under which further steps of the card
    /// appear; null when they have none in common.
    /// </summary>
    private static long? GetCommonAncestorId(List<SqlExecutionStep> steps)
    {
        if (steps.Count == 0)
        {
            return null;
        }

        for (SqlExecutionStep candidate = steps[0].Parent; candidate != null; candidate = candidate.Parent)
        {
            if (steps.All(step => IsBelow(step, candidate)))
            {
                return candidate.Id;
            }
        }

        return null;
    }

    private static bool IsBelow(SqlExecutionStep step, SqlExecutionStep ancestor)
    {
        for (SqlExecutionStep parent = step.Parent; parent != null; parent = parent.Parent)
        {
            if (ReferenceEquals(parent, ancestor))
            {
                return true;
            }
        }

        return false;
    }
}
