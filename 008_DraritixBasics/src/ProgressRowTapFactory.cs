namespace Draritix.Basics;

/// <summary>
/// Creates the row tap of a statement.
/// </summary>
public static class ProgressRowTapFactory
{
    /// <summary>
    /// Creates the row tap of a statement.
    /// </summary>
    /// <param name="owner">Owner session.</param>
    /// <param name="executionOptions">Execution options in effect.</param>
    /// <param name="rowFormatter">Rendering of the rows.</param>
    /// <param name="startingPace">Pace at statement level.</param>
    public static ProgressRowTap CreateForStatement(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProgressRowFormatter rowFormatter,
        ProgressPace startingPace)
    {
        var tap = new ProgressRowTap(
            owner,
            executionOptions,
            rowFormatter);

        // Frozen goes through FreezeEverything so the release order is set to hold. Only setting
        // the pace would leave the release order at its initial value of minus one.
        if (startingPace == ProgressPace.Frozen)
        {
            tap.FreezeEverything(
                owner,
                executionOptions,
                true);
        }
        else if (startingPace != ProgressPace.Inherited)
        {
            tap.StatementPace = startingPace;
        }

        return tap;
    }
}
