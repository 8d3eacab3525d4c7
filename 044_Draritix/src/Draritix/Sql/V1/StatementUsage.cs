using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Records that a kind of statement is used, in the trace.
/// </summary>
internal static class StatementUsage
{
    /// <summary>
    /// Records the use of a statement, under the message code of the statement kind.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="messageCode">Message code identifying the kind of statement, such as 'itgensst025' for a select.</param>
    internal static void Register(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Statement of kind '{messageCode}' is used.", messageCode, LoggingLevel.Debug);
    }
}
