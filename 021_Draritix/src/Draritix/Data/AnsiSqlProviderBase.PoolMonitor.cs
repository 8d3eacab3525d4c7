/*
 * Runs a pool-monitoring loop until the token is cancelled: each pass applies pooled-connection
 * monitoring, waits the configured interval, then writes the pool counters as a debug trace. A
 * counter of consecutive non-zero delay results is passed back into each following delay call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;

using Draritix.Basics;

namespace Draritix.Data;

public abstract partial class AnsiSqlProviderBase
  : GenericConnectionDataProvider
      , IDdlProvider
, ISlowStatementProbes
{
  /// <summary>
  /// Monitors the connection pool and continuously writes stats.
  /// </summary>
  private async Task monitorAnsiSqlConnectionPool(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , CancellationToken cancellationToken)
  {
    int iterationCount = 0;

    // Cleared once before the loop starts, so no earlier value carries into this monitoring run.
    lastErrorUtc = null;

    {
      // A TaskCanceledException thrown anywhere in the loop is caught below and ends the method
      // quietly.
      try
      {
        int checkCount = 0;

        // The token is checked only between passes, so a pass that has started runs to its end
        // unless something inside it throws.
        while (!cancellationToken.IsCancellationRequested)
        {
          ApplyPooledConnectionMonitoring(owner, executionOptions, sqlExecutionStep);

          // The interval is in seconds and is converted to milliseconds, e.g. 30 becomes 30000.
          if (await ThreadUtility.Delay(owner, executionOptions, sqlExecutionStep
              , IntervalBetweenConnectionPoolMonitoringChecksSec * 1000
              , cancellationToken
              , "itgenase456"
              , "connection pool monitor"
              , null
              , null
              , checkCount
              , LoggingTags.AnsiSqlTags).ConfigureAwait(false) != 0)
          {
            // A non-zero result extends the run of consecutive non-zero results.
            checkCount++;
          }
          else
          {
            // A zero result restarts that run.
            checkCount = 0;
          }

          // Counted after the delay, so the first trace reports iteration #1; N0 formats 1234 as
          // 1,234.
          iterationCount++;

          DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"Finished iteration #{iterationCount:N0} of ANSI SQL connection pool monitor; {NumberConnectionsDefined} defined, {NumberConnectionsInUse} in use, {NumberConnectionsInUseAllTimeHigh} in use all-time high, {NumberConnectionsFree} free."
            , "itgenase286"
            , LoggingLevel.Debug
            , null
            , null
            , null
            , iterationCount
            , null
            , Name
            , null
            , null
            , DataContainerAlias
            , null
            , NumberConnectionsDefined
            , NumberConnectionsInUse
            , NumberConnectionsDefinedAllTimeHigh
            , NumberConnectionsFree
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , false
            , null
            , null);
        }
      }
      catch (TaskCanceledException)
      {
        ////No cleanup using the Dispose pattern so far.
      }
    }
  }
}
