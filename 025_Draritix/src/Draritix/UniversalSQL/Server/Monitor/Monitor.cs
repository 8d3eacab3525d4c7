// Stand-in: the monitor shell of the server. The shell's command grammar (UniversalShell) is not in
// the sources, so MonitorShellVisitor is left out of the build and no shell can be served on the
// monitor end point; Start refuses in the code's own error style.
using System.Net;

using Draritix.Basics;
using Draritix.UniversalSQL.Server.Statistics;

namespace Draritix.UniversalSQL.Server.Monitor;

internal static class Monitor
{
    /// <summary>
    /// Would serve the monitor shell on <paramref name="endPoint"/>; refuses, as the shell is not
    /// available in this build.
    /// </summary>
    public static Task Start(GlobalState owner, ExecutionOptions executionOptions, IPEndPoint endPoint, string hostName, ServerConnectionStatisticsList? statistics, CancellationTokenSource tokenSource)
        => Task.FromException(new DraritixSystemException(owner, executionOptions, "itgenpgm999", $"The monitor shell is not available in this build, so nothing listens on {endPoint}."));
}
