// The log and debug lines that the add-in writes through its session (owner.WriteLogLine, owner.WriteDebugLine and
// (owner, executionOptions).WriteLine, in no file), written from their callers: they are the session's trace lines, written
// as DraritixTrace writes them.
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    internal static class GlobalStateLogging
    {
        internal static void WriteLogLine(this GlobalState owner, ExecutionOptions executionOptions, string message, string logbit = null, LoggingLevel logLevel = LoggingLevel.Info, string[] logAreas = null)
        {
            DraritixTrace.WriteLine(owner, executionOptions, message, logbit, logLevel, tags: logAreas);
        }

        internal static void WriteDebugLine(this GlobalState owner, ExecutionOptions executionOptions, string message, string logbit = null)
        {
            DraritixTrace.WriteLine(owner, executionOptions, message, logbit, LoggingLevel.Debug);
        }

        internal static void WriteLine(this (GlobalState Owner, ExecutionOptions ExecutionOptions) session, string message, string logbit, LoggingLevel loggingLevel, string[] tags = null)
        {
            DraritixTrace.WriteLine(session.Owner, session.ExecutionOptions, message, logbit, loggingLevel, tags: tags);
        }
    }
}
