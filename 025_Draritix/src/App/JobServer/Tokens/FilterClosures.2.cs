#nullable disable
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

namespace App.JobServer.Tokens;

internal static partial class FilterClosures
{
    /// <summary>
    ///   Builds the path of the job server on the current host.
    /// </summary>
    /// <param name="currentGlobalState">State of the current global.</param>
    /// <param name="so">The execution options.</param>
    /// <param name="query">The query.</param>
    /// <param name="tdsServer">The TDS server.</param>
    /// <returns>The job server path.</returns>
    private static string BuildJobServerPath(
      GlobalState currentGlobalState,
      ExecutionOptions so,
      SqlExecutionStep query,
      ITdsServerHelper tdsServer)
    {
        // Only the host name from tdsServer is used; the other arguments are ignored. The name is
        // inserted between single quotes without escaping, so a host name must not contain a
        // quote.
        return $@"Server[@Name='{tdsServer.ServerHostName}']/JobServer";
    }
}
