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

        // Ctrl+C and SIGTERM stop the run in order; a run that does not stop within the budget is ended with the signal's code.
        ConsoleSignalHandler.Install(owner, executionOptions, (exitOwner, exitExecutionOptions, exitCode) => GenericUIHelper.HardExitApplicationBoot(exitOwner, exitExecutionOptions, exitCode));

        return new QueryEngine().Run(owner, executionOptions, args);
    }
}
