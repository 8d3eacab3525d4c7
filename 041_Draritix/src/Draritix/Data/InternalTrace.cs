/*
 * Routes internal trace output and exception logging to DraritixTrace.WriteLine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Draritix.Basics;

namespace Draritix.Data
{
	internal partial class InternalTrace
	{
		internal static bool TraceEnabled;
		internal static bool DiagnosticsEnabled;

		/// <summary>
		/// Only message is written, and a null message is passed on as it is.
		/// </summary>
		internal static void WriteTrace(GlobalState owner, ExecutionOptions executionOptions,  DraritixTraceLevel traceLevel, DraritixTraceTag traceTag, string message = null, [CallerMemberName]string secondMessage = null)
		{
			DraritixTrace.WriteLine(owner, executionOptions, message);
		}

		/// <summary>
		/// Writes the exception, with the method that saw it, to the trace.
		/// </summary>
		internal static void LogException(GlobalState owner, ExecutionOptions executionOptions, System.Exception exception, string methodName)
		{
			// Exception.ToString includes the type, message and stack trace, so for method "Load"
			// the line starts "Load: System.InvalidOperationException: ...".
			DraritixTrace.WriteLine(owner, executionOptions, $"{methodName}: {exception}");
		}
	}
}
