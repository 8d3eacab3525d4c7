using Elastic.Apm.Api;
using Elastic.Apm.Logging;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Draritix.Basics
{
  /// <summary>
  /// Adapter between the Elastic APM .NET Agent, which logs via <see cref="Elastic.Apm.Logging.IApmLogger" />,
  /// and Draritix SQL's trace log.
  /// </summary>
  public class ElasticApmLogCatcher : IApmLogger
  {
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;

    /// <summary>
    /// The minimum log level which will be written to the permanent log.
    /// </summary>
    public LogLevel MinLogLevelWriteToTrace { get; set; } = LogLevel.Information;

    /// <summary>
    /// The minimum log level which will result in a thrown <see cref="DraritixSystemException" />.
    /// </summary>
    public LogLevel MinLogLevelFail { get; set; } = LogLevel.Error;


    /// <summary>
    /// Creates a new log catcher.
    /// </summary>
    /// <param name="owner">The owner of the current thread.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="minLogLevelWriteToTrace">If non-<c>null</c>, overrules the minimum log level which will be written to the permanent log.</param>
    /// <param name="minLogLevelFail">If non-<c>null</c>, the minimum log level which will result in a thrown <see cref="DraritixSystemException" />.</param>
    public ElasticApmLogCatcher(GlobalState owner, ExecutionOptions executionOptions, LogLevel? minLogLevelWriteToTrace, LogLevel? minLogLevelFail)
    {
      this.owner = owner;
      this.executionOptions = executionOptions;

      if (minLogLevelWriteToTrace.HasValue)
      {
        MinLogLevelWriteToTrace = minLogLevelWriteToTrace.Value;
      }

      if (minLogLevelFail.HasValue)
      {
        MinLogLevelFail = minLogLevelFail.Value;
      }
    }

    /// <inheritdoc />
    bool IApmLogger.IsEnabled(Elastic.Apm.Logging.LogLevel level)
    {
      // Always enabled, so filtering happens in Log, where the level can be compared with both
      // minimums.
      return true;
    }

    // IApmLogger generic Log overload.
    // Cannot be inlined due to it being a generic function.

    /// <inheritdoc />
    void IApmLogger.Log<TState>(Elastic.Apm.Logging.LogLevel level, TState state, Exception ex, Func<TState, Exception, String> formatter)
    {
      // Oh this is a nasty piece of guessing what the logging class is doing.
      //
      // Do investigate whether its an Transaction as that's only visible at the event.
      string logCode;
      bool enabledMinTrace;
      bool enabledMinFail;

      // Guessing about log levels.
      if (level == Elastic.Apm.Logging.LogLevel.None)
      {
        enabledMinTrace = false;
        enabledMinFail = false;
      }
      else
      {
        // Levels are compared as enum values, so any level at or above the configured minimum is
        // written or fails; with the defaults, Information and up reach the trace and Error and up
        // throw.
        enabledMinTrace = level >= MinLogLevelWriteToTrace;
        enabledMinFail = level >= MinLogLevelFail;
      }

      var message = formatter(state, ex);

      LoggingLevel logLevel;
      switch (level)
      {
        case Elastic.Apm.Logging.LogLevel.Trace:
          logLevel = LoggingLevel.Debug; // No trace needed anyway.

          // The message text is compared exactly, so a changed wording from the agent falls back
          // to the connection code below.
          if (message == "Initialization - Agent.Setup called")
          {
            logCode = "itgeneam013"; // Initializing APM Agent.
          }
          else
          {
            logCode = "itgeneam005"; // Connected to APM Server.
          }

          break;
        case Elastic.Apm.Logging.LogLevel.Debug:
          logLevel = LoggingLevel.Debug;
          logCode = "itgeneam004"; // Logging debug data.

          break;
        case Elastic.Apm.Logging.LogLevel.Information:
          logLevel = LoggingLevel.Info;
          logCode = "itgeneam003"; // Logging trace data.

          break;
        case Elastic.Apm.Logging.LogLevel.Warning:
          logLevel = LoggingLevel.Warning;
          logCode = "itgeneam001"; // Logging warnings.

          break;
        case Elastic.Apm.Logging.LogLevel.Error:
          logLevel = LoggingLevel.Error;
          logCode = "itgeneam002"; // Logging errors.

          break;
        case Elastic.Apm.Logging.LogLevel.Critical:
          logLevel = LoggingLevel.Failure;
          logCode = "itgeneam006"; // Logging fatal errors.

          break;
        case Elastic.Apm.Logging.LogLevel.None:
          logLevel = LoggingLevel.Debug;
          logCode = "itgeneam007"; // Logging data.

          break;
        default:
          logLevel = LoggingLevel.Unknown;
          logCode = "itgeneam008"; // Logging unknown.

          // An unrecognised level is always written to the trace but never throws, so an
          // unexpected value from the agent cannot stop processing.
          enabledMinTrace = true;
          enabledMinFail = false;

          break;
      }

      ExecutionOptions useExecutionOptions;

      // When neither minimum is reached, the formatted message is dropped and nothing is thrown.
      if (enabledMinTrace || enabledMinFail)
      {
        // Guessing about whether the sender was a transaction.
        if (state is ReadOnlyCollection<KeyValuePair<string, object>> keyValues)
        {
          // Keys the state does not contain give a default pair, whose null value leaves these
          // variables null.
          var scope = keyValues.FirstOrDefault(x => x.Key == "Scope").Value as string;
          var displayName = keyValues.FirstOrDefault(x => x.Key == "DisplayName").Value as string;
          var transaction = keyValues.FirstOrDefault(x => x.Key == "Transaction" || x.Key == "TransactionValue").Value as ITransaction;

          if (transaction != null)
          {
            // Set transaction for transaction tracing.
            useExecutionOptions = executionOptions.Clone(owner, executionOptions, "Log");
            useExecutionOptions.SetElasticApmTransactionLocked(owner, transaction);
          }
          else
          {
            useExecutionOptions = executionOptions;
          }

          // Bulk messages from the activity listener skip the trace but can still throw below when
          // the fail level is reached.
          if (scope == "ElasticActivityListener" && displayName == "bulk")
          {
            // Not a good point to log. Too frequent.
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              useExecutionOptions,
              message,
              code: logCode,
              level: logLevel,
              tags: LoggingTags.ElasticApmTags
            );
          }
        }
        else
        {
          useExecutionOptions = executionOptions;

          DraritixTrace.WriteLine(
            owner,
            useExecutionOptions,
            message,
            code: logCode,
            level: logLevel,
            tags: LoggingTags.ElasticApmTags
          );
        }

        // Throwing here happens after the trace write, so the failing message is also in the log.
        if (enabledMinFail)
        {
          var errorText = new StringBuilder(128);

          // An empty or null message still gives a readable exception text.
          if (string.IsNullOrEmpty(message))
          {
            errorText.Append("Unqualified error");
          }
          else
          {
            errorText.Append(message);
          }

          if (ex != null)
          {
            errorText.Append(": ");
            errorText.Append(ex.Message);
          }

          var offered = errorText.ToString();

          throw
            new DraritixSystemException(
              owner,
              useExecutionOptions,
              logCode,
              offered);
        }
      }
    }
  }
}
