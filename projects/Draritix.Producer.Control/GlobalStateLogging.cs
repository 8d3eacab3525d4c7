// The log and debug lines that the add-in writes through its session (owner.WriteLogLine and owner.WriteDebugLine, in no
// file), written from their callers: they are the session's trace lines, written as DraritixTrace writes them.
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
    }
}
