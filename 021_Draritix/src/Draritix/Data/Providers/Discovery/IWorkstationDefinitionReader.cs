/*
 * Contract for a source that yields workstation definitions and names its tool.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Discovery;

public interface IWorkstationDefinitionReader
{
    public string ToolName { get; }

    public IEnumerable<WorkstationDefinition> Read(
        GlobalState owner,
        ExecutionOptions executionOptions);
}
