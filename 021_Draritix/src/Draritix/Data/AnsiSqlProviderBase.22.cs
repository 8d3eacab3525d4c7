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

    lastErrorUtc = null;

    {
      // Cancellation during the delay surfaces as TaskCanceledException and ends the monitor
      // quietly; other exceptions propagate.
      try
      {
        int checkCount = 0;

        while (!cancellationToken.IsCancellationRequested)
        {
          CheckConnectionPool(owner, executionOptions, sqlExecutionStep);

          // The interval is set in seconds and converted to milliseconds, e.g. 30 becomes 30000.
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
            // checkCount counts consecutive nonzero results from Delay and is passed into the next
            // call; a zero result resets it.
            checkCount++;
          }
          else
          {
            checkCount = 0;
          }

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

  /// <summary>
  /// Runs the statements in array order and merges their result rows.
  /// </summary>
  protected async Task<ResultSet> ExecuteSqlStatementsAsync(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , QueryObject queryObject
      , string fullQualifiedTableName
      , string fullQualifiedName
      , (string sqlStatement, ParameterList parameterList)[] sqlStatements)
  {
    ResultSet? combinedResult = null;

    foreach (var tuple in sqlStatements)
    {
      string         sqlStatement  = tuple.sqlStatement;
      ParameterList? parameterList = tuple.parameterList;

      try
      {
        var (result, resultSet) =
          await PassthroughSqlActionTableAsync(
              owner, executionOptions, sqlExecutionStep,
              sqlStatement, parameterList, fullQualifiedTableName).ConfigureAwait(false);

        // A failure status or a missing result set is raised inside the try, so it also passes
        // through HandleException.
        if (!ActionResultStatusExtensionMethods.IsSuccessState(result) || resultSet is null)
        {
          throw new DraritixSystemException(
              owner, executionOptions
              , "itgenase554"
              , "Executing a SQL action wasn't successful and didn't throw an exception either.");
        }

        // The first statement's fields and audit information define the combined result; later
        // statements add only their rows.
        if (combinedResult == null)
        {
          combinedResult = new ResultSet(
                  owner, executionOptions
                , Manager
                , "itgenase610"
                , QueryTreeType.Passthrough
                , resultSet.Fields
                , resultSet.Data
                , resultSet.AuditInformation);
        }
        else
        {
          combinedResult.Data.AddRange(resultSet.Data);
        }
      }
      catch (Exception exception)
      {
        // Rethrows the exception returned by HandleException with its stack trace kept, so any
        // failure ends the batch and later statements never run.
        ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, null, exception, sqlStatement, parameterList)).Throw();

        throw new NeverOccurringException(
            owner, executionOptions
          , "itgenase614"
          , "An error that should never occur was raised.");
      }
    }

    /*
     * Set point in time - start
     */

    if (queryObject.PointInTime.HasValue)
    {
      // Reached only when every statement succeeded, since any failure throws out of the loop
      // first.
      ParameterList parametersSetPointInTime = new ParameterList(1);

      parametersSetPointInTime.Add(
          owner, executionOptions
        , "1"
        , "datetime"
        , null
        , null
        , false, false);

      Manager.ExecuteAction(
          owner, executionOptions, sqlExecutionStep
        , "SetPointInTime"
        , fullQualifiedName
        , parametersSetPointInTime);
    }

    // With an empty statement array no result set is built, and null is returned.
    return combinedResult!;
  }
}
