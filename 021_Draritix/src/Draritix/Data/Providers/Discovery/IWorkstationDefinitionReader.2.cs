using Draritix.Basics;

using System.Collections.Generic;

namespace Draritix.Data.Providers.Discovery
{
    /// <summary>
    /// Reads the configured data save and integration definitions of one hosting on the developer workstation - either
    /// in-process from the monolith, or via a tool's control plane once decomposed.
    /// Errors are reported as exceptions; the caller decides whether a failing reader is fatal or merely logged.
    /// </summary>
    public interface IWorkstationDefinitionReader
    {
        /// <summary>
        /// Name of the tool hosted: <c>dotmm</c> or <c>dotfinance</c>.
        /// </summary>
        string ToolName
        {
            // Get-only, so implementations decide the tool name and callers cannot change it
            // through this interface; nothing here checks the value against the two documented
            // names.
            get;
        }

        /// <summary>
        /// Reads the catalog of this tool. May be empty; must not return <c>null</c>.
        /// </summary>
        IEnumerable<WorkstationDefinition> Read(
            GlobalState     owner,
            ExecutionOptions executionOptions);
    }
}
