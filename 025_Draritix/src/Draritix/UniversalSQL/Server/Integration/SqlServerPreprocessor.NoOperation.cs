using System.Collections.Generic;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Statements of tools that are accepted without effect.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Accepts the statement without doing anything: no result set, only the caller's DONE.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInternalNoOperation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        await System.Threading.Tasks.Task.CompletedTask;
        yield break;
    }
}
