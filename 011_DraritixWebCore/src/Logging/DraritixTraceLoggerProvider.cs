/*
 * Connects Microsoft.Extensions.Logging to DraritixTrace. Each logger keeps its category and
 * forwards Warning-and-above entries, plus Information from the hosting lifetime and Kestrel
 * categories, as one formatted trace line. Microsoft log levels are mapped to lower Draritix
 * levels, except for a failed antiforgery validation, which is raised to Failure. Every logger
 * writes with one static owner and execution options created once for the provider.
 */
using System;
using System.Text;
using Draritix.Basics;
using Microsoft.Extensions.Logging;

namespace Draritix.Web.Core.Logging;

/// <summary>
/// Defines a logger provider for <see cref="DraritixTrace"/>. Integrates the Microsoft logging
/// streams in the idea of Draritix diagnostics.
/// </summary>
internal sealed class DraritixTraceLoggerProvider : ILoggerProvider
{
    /// <summary>
    /// Created once and shared by all loggers, so no per-request context is available to these
    /// trace lines.
    /// </summary>
    private static readonly GlobalState DefaultOwner = GlobalState.ForEvent(nameof(DraritixTraceLoggerProvider));

    private static readonly ExecutionOptions DefaultExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(DefaultOwner, null, null, false, "ExecutionOptionsLogger");

    public ILogger CreateLogger(string categoryName)
    {
        return new DraritixTraceLogger(categoryName);
    }

    public void Dispose() { }

    private sealed class DraritixTraceLogger: ILogger
    {
        internal DraritixTraceLogger(string category)
        {
            _category = category;
        }

        private readonly string _category;

        /// <summary>
        /// Scopes are not supported; callers get null and scope state never reaches the trace.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            // No logic regarding scope implemented.
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Information is kept only for the two startup-related category prefixes, matched
            // ordinally; Debug and Trace are always dropped.
            return logLevel >= LogLevel.Warning || (logLevel == LogLevel.Information && (_category.StartsWith("Microsoft.Hosting.Lifetime", StringComparison.Ordinal) || _category.StartsWith("Microsoft.AspNetCore.Server.Kestrel", StringComparison.Ordinal)));
        }

        private const string AnitForgeryLoggerCategory = "Microsoft.AspNetCore.Antiforgery.DefaultAntiforgery";

        private const int AntiForgeryTokenValidationFailedEventId = 8;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Log checks IsEnabled itself because callers may call Log without asking first.
            if (!IsEnabled(logLevel))
            {
                return;
            }

            try
            {
                // Builds "category [eventId] message", with the exception text on a following line
                // when an exception is present.
                StringBuilder sb = new StringBuilder(256);
                {
                    sb.Append(_category);
                    sb.Append(' ');
                    sb.Append('[');
                    sb.Append(eventId.Id);
                    sb.Append("]");
                    sb.Append(' ');

                    sb.Append(formatter(state, exception));

                    if (exception != null)
                    {
                        sb.AppendLine();
                        sb.Append(exception);
                    }
                }

                // Levels are shifted down one step, e.g. Error becomes Warning and Warning becomes
                // Info; the enabled Information entries become Debug.
                LoggingLevel lvl = logLevel switch
                                   {
                                       LogLevel.Critical => LoggingLevel.Warning,
                                       LogLevel.Error => LoggingLevel.Warning,
                                       LogLevel.Warning => LoggingLevel.Info,
                                       _ => LoggingLevel.Debug
                                   };

                // A Warning from the default antiforgery logger with event id 8 is raised to
                // Failure, so failed token validations stand out.
                if (logLevel == LogLevel.Warning && eventId.Id == AntiForgeryTokenValidationFailedEventId && _category == AnitForgeryLoggerCategory)
                {
                    lvl = LoggingLevel.Failure;
                }

                DraritixTrace.WriteLine(DraritixTraceLoggerProvider.DefaultOwner, DraritixTraceLoggerProvider.DefaultExecutionOptions, sb.ToString(), "itgenwtl001", lvl, null, null, null, null, LoggingTags.UniversalSqlServerTags);
            }
            catch (Exception)
            {
                // Connectivity to the subsystems used could fail; don't want recursion.
            }

        }
    }
}
