namespace Draritix.Producer;

using Draritix.Basics;

/// <summary>
/// Represents a console form in an interactive console program.
/// </summary>
public abstract class ConsoleForm
{
    /// <summary>
    /// Shows the form in a blocking manner.
    /// </summary>
    /// <param name="owner">Owner instances.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>True</returns>
    public abstract bool Show(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions);
}
