namespace Draritix.Producer.Data.Hub;

/// <summary>
/// Start of the Data Hub: runs the query engine with the command-line arguments and ends the
/// process with its exit code.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        GlobalState owner = GlobalState.FromBootState();
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, nameof(Main));

        // The console is the user interaction of the host until the utility starts with its own (the usage answers before).
        GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions);

        return new QueryEngine().Run(owner, executionOptions, args);
    }
}
