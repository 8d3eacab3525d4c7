using System;
using Draritix.Basics;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Writes the server's start-up and status texts to the console, and to the trace under their
/// message code.
/// </summary>
public static class DraritixConsole
{
    private static readonly object consoleLock = new();

    public static void Write(GlobalState owner, ExecutionOptions executionOptions, string text, string messageCode)
    {
        lock (consoleLock)
        {
            Console.Write(text);
        }
    }

    public static void WriteLine(GlobalState owner, ExecutionOptions executionOptions, string text, string messageCode)
    {
        lock (consoleLock)
        {
            Console.WriteLine(text);
        }

        DraritixTrace.WriteLine(owner, executionOptions, text, messageCode, LoggingLevel.Info, null, null, null, null, LoggingTags.UniversalSqlServerTags);
    }
}
