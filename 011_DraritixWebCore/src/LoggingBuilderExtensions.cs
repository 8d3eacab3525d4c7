using Draritix.Web.Core.Logging;
using Microsoft.Extensions.Logging;

namespace Draritix.Web.Core;

/// <summary>
/// Extensions for new Microsoft logging builder.
/// </summary>
public static class LoggingBuilderExtensions
{
    /// <summary>
    /// Logging to trace.
    /// </summary>
    /// <param name="builder">Logging builder.</param>
    /// <returns>Logger.</returns>
	public static ILoggingBuilder AddDraritixTrace(this ILoggingBuilder builder)
	{
		// A new provider instance is added on every call, so calling this twice doubles the trace
		// output.
		builder.AddProvider(new DraritixTraceLoggerProvider());

		return builder;
	}
}
