using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading.Tasks;
// ReSharper disable UseSymbolAlias
// ReSharper disable CommentTypo
// ReSharper disable UnusedMember.Local

namespace Draritix.Data.Windows
{
  /// <summary>
  /// Helper for reporting of and dealing with errors.
  /// Windows-specific version. Others are invalid.
  /// </summary>
  public sealed partial class ErrorHelper
    :
      IErrorHelper,
      ISignedHelper
  {
    /// <summary>
    /// Source in Event Log.
    /// </summary>
    public const string
      DRARITIX_EVENTLOG_SOURCE = "Draritix";

    /// <summary>
    /// We try to write to the event log. Once we encounter a technical issue, this flag is switched off.
    /// </summary>
    private static
      bool tryToWriteToEventLog = true;

#pragma warning disable SYSLIB0014 // Type or member is obsolete
    /// <summary>
    /// The source is definitely registered in the Event Log so Exists()-calls need not be made anymore..
    /// </summary>
    private static
      bool sourceDefinitelyExistsInEventLog = false;


    /// <summary>
    /// Controller for making just one call to the Draritix.net network.
    /// </summary>
    private static
      System.Threading.SemaphoreSlim includeExceptionDataInEventLogDoubleCheckedLocker = 
        new System.Threading.SemaphoreSlim(1, 1);

    /// <summary>
    /// Whether we have determined the value came back 'true'; this is only true when from within the network.
    /// </summary>
    private static
      bool includeExceptionDataInEventLogInitialized = false;

    /// <summary>
    /// Value after draritix-network check.
    /// </summary>
    private static
      bool includeExceptionDataInEventLog = false;

    /// <summary>
    /// Asynchronously get the value to exceptions in the event log.
    /// </summary>
    /// <param name="owner">Owner for sessions and connections.</param>
    /// <param name="executionOptions">Execution options optionally cloned from owner.</param>
    /// <param name="manager">Manager for the current connection.</param>
    /// <returns>Task with the result. Awaiting the result will enable usage of the result.</returns>
    private static async System.Threading.Tasks.Task<bool> GetIncludeExceptionDataInEventLog(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager)
    {
      // A missing manager is refused before the semaphore is touched, because the network check
      // needs it.
      if (manager is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "Cannot determine workspace.",
          "Provider manager not passed at execution time.");
      }

      // This is double-checked initialisation with a SemaphoreSlim rather than lock, because the
      // wait is awaited. The fast path reads the flag without waiting once it is set.
      if (!includeExceptionDataInEventLogInitialized)
      {
        // The wait honours the caller's cancellation token. Without execution options it waits
        // without a token.
        await includeExceptionDataInEventLogDoubleCheckedLocker.WaitAsync(executionOptions != null ? executionOptions.CancellationToken : System.Threading.CancellationToken.None);

        try
        {
          // This second check runs inside the semaphore, so only the first caller through makes
          // the network check and later waiters reuse its result.
          if (!includeExceptionDataInEventLogInitialized)
          {
            string draretro = Draritix.Basics.Helpers.Draretro.Draretro;
            string iuid = DraretroUtility.GetIuid(owner, executionOptions, manager);

            includeExceptionDataInEventLog =
              DraritixLicenseManager.IsWithinDraritixNetwork(
                owner,
                executionOptions,
                manager,
                draretro,
                iuid,
                true,
                true);

            // The flag is set only after a check that did not throw, so a failing check is retried
            // on the next call. A false result is cached for the rest of the process lifetime just
            // like a true one.
            includeExceptionDataInEventLogInitialized = true;
          }
        }
        finally
        {
          // The release is in finally so a throwing check cannot leave the semaphore held and
          // block every later caller.
          includeExceptionDataInEventLogDoubleCheckedLocker.Release();
        }
      }

      return includeExceptionDataInEventLog;
    }

    /// <summary>
    /// Correct an exception for being out of resources?
    /// </summary>
    /// <param name="owner">Owner for sessions and connections.</param>
    /// <param name="executionOptions">Execution options optionally cloned from owner.</param>
    /// <param name="manager">Manager for the current connection.</param>
    /// <param name="exceptionRaised">Exception to correct.</param>
    public void CorrectForOutOfResources(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, ref Exception exceptionRaised)
    {
      // A handle kind counts as nearly exhausted once more than half of its maximum is in use.
      // With 6000 of 10000 GDI handles in use, 12000 > 10000, so the exception is wrapped.
      if (BaseSystemHelper.GdiHandlesInUse * 2 > BaseSystemHelper.GdiHandlesMax)
      {
        // The original exception is kept as the inner exception, so callers receive a replacement
        // through the ref parameter and lose no detail.
        exceptionRaised =
          new DraritixSqlException(
            owner,
            executionOptions,
            "GDI handles have almost reached their maximum.",
            manager.GetTranslationOfKey(owner, executionOptions, "CausedBy"),
            manager.GetTranslationOfKey(owner, executionOptions, "OutOfResources"),
            null,
            null,
            exceptionRaised);
      }

      // This check runs after the GDI check and wraps whatever that check produced. When both
      // limits are near, the user-handle exception is outermost, the GDI one is inside it, and the
      // original exception is innermost.
      if (BaseSystemHelper.UserHandlesInUse * 2 > BaseSystemHelper.UserHandlesMax)
      {
        exceptionRaised =
          new DraritixSqlException(
            owner,
            executionOptions,
            "User handles have almost reached their maximum.",
            manager.GetTranslationOfKey(owner, executionOptions, "CausedBy"),
            manager.GetTranslationOfKey(owner, executionOptions, "OutOfResources"),
            null,
            null,
            exceptionRaised);
      }
    }

    /// <summary>
    /// Set basic metrics for userbase category.
    /// </summary>
    /// <param name="owner">Owner for sessions and connections.</param>
    /// <param name="executionOptions">Execution options optionally cloned from owner.</param>
    /// <param name="manager">Manager for the current connection.</param>
    /// <param name="metrics">Metrics to receive metrics.</param>
    /// <param name="assemblyInfo">Implementing assembly to use.</param>
    /// <param name="raiseExceptionOnFailure">Raise failures of retrieving any metric?</param>
    public void SetUserbaseMetricsBasics(GlobalState owner,
      ExecutionOptions executionOptions,
      IBasicProviderManager manager,
      Dictionary<string, object> metrics,
      AssemblyInfo assemblyInfo,
      bool raiseExceptionOnFailure)
    {
      // Each metric group has its own try block, so a failure in one group does not prevent the
      // later groups from being collected unless raising is requested.
      try
      {
        metrics.AddOrKeep(owner, executionOptions, "GdiInUse", BaseSystemHelper.GdiHandlesInUse);
        metrics.AddOrKeep(owner, executionOptions, "GdiMax", BaseSystemHelper.GdiHandlesMax);

        metrics.AddOrKeep(owner, executionOptions, "UserInUse", BaseSystemHelper.UserHandlesInUse);
        metrics.AddOrKeep(owner, executionOptions, "UserMax", BaseSystemHelper.UserHandlesMax);
      }
      catch (Exception)
      {
        if (raiseExceptionOnFailure)
        {
          throw;
        }
      }

      try
      {
        metrics.AddOrKeep(owner, executionOptions, "VirtualMachine", BaseSystemHelper.IsVirtualMachine);
      }
      catch (Exception)
      {
        if (raiseExceptionOnFailure)
        {
          throw;
        }
      }

      try
      {
        string npfs =
          StringifyFormat.JoinNull(
            ", ",
            SystemUtility.GetNETFrameworkVersions(
              out int releaseId,
              out int isWow64));

        metrics.AddOrKeep(owner, executionOptions, "NetReleaseId", releaseId);
        metrics.AddOrKeep(owner, executionOptions, "NetFramework", npfs);
        metrics.AddOrKeep(owner, executionOptions, "NetFrameworkHistory", StringifyFormat.JoinNull(", ", SystemUtility.GetNetFrameworkUpdateHistory()));
        metrics.AddOrKeep(owner, executionOptions, "Is64BitOperatingSystem", Environment.Is64BitOperatingSystem);
        metrics.AddOrKeep(owner, executionOptions, "Is64BitProcess", Environment.Is64BitProcess);
        metrics.AddOrKeep(owner, executionOptions, "ProcessorCount", Environment.ProcessorCount);
      }
      catch (Exception)
      {
        if (raiseExceptionOnFailure)
        {
          throw;
        }
      }

      try
      {
        metrics.AddOrKeep(owner, executionOptions, "ExecutableFileName", BaseSystemHelper.ExecutableFileName);
      }
      catch (Exception)
      {
        if (raiseExceptionOnFailure)
        {
          throw;
        }
      }

      try
      {
        string summary =
          GetEventLogSummary(
            owner,
            executionOptions,
            ".",
            15);

        // An empty summary, for example after a failed log listing, is not added as a metric.
        if (!String.IsNullOrEmpty(summary))
        {
          metrics.AddOrKeep(owner, executionOptions, "EventLogSummary", summary);
        }
      }
      catch (Exception)
      {
        if (raiseExceptionOnFailure)
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Write an exception to the EventLog.
    /// </summary>
    /// <param name="owner">Owner for sessions and connections.</param>
    /// <param name="executionOptions">Execution options optionally cloned from owner.</param>
    /// <param name="manager">Manager for the current connection.</param>
    /// <param name="exception">Exception causing failure.</param>
    /// <param name="level">Level of the issue.</param>
    /// <param name="applicationName">Name of the application.</param>
    /// <param name="ignoreExceptions">Whether to ignore exceptions during logging.</param>
    public async Task WriteExceptionToEventLog(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, Exception exception, LoggingLevel level, string applicationName, bool ignoreExceptions)

    {
      // Once a security or invalid-operation failure has turned this flag off, nothing in this
      // class turns it back on, so event log writing stays off for the rest of the process.
      if (!tryToWriteToEventLog)
      {
        return;
      }

      try
      {
        EventLogEntryType
          entryToUse;

        switch (level)
        {
          case LoggingLevel.Debug:
          case LoggingLevel.Debug:
          case LoggingLevel.Info:
            entryToUse = EventLogEntryType.Information;
            break;

          case LoggingLevel.Warning:
            entryToUse = EventLogEntryType.Warning;
            break;

          default:
            entryToUse = EventLogEntryType.Error;
            break;
        }

        // seems to find the event source, but still gives an exception, so we still need catching exceptions.
        if (!sourceDefinitelyExistsInEventLog && System.Diagnostics.EventLog.SourceExists("Draritix"))
        {
          sourceDefinitelyExistsInEventLog = true;
        }

        if (!sourceDefinitelyExistsInEventLog)
        {
          // Creating a source needs rights the process may lack. The resulting SecurityException
          // lands in the catch below and turns off further writes.
          System.Diagnostics.EventLog.CreateEventSource(DRARITIX_EVENTLOG_SOURCE, "Application");
          sourceDefinitelyExistsInEventLog = true;
        }

        // The initial capacity is an estimate from the message and stack trace lengths. The
        // null-conditional operators make it 4 when there is no exception.
        StringBuilder
          sb =
            new StringBuilder(
              4
              + (exception?.Message?.Length ?? 0)
              + (exception?.StackTrace?.Length ?? 0)
            );

        // Specific types come before the general Exception case, which matches any non-null
        // exception. A null exception matches no case and adds no header.
        switch(exception)
        {
          case SecurityException sce:
            sb.AppendLine("--- Security Exception ---");
            sb.AppendLine(sce.PermissionState);
            break;

          case ValidationException bribetra:
            sb.AppendLine("--- Validation Exception ---");
            break;

          case Exception e:
            sb.AppendLine("--- Execution Exception ---");
            break;
        }

        switch (exception)
        {
          case DraritixException gidbe:
            sb.AppendLine("ID = " + gidbe.Id);
            break;
        }

        switch (exception)
        {
          case DbException dbe:
            sb.AppendLine("--- Exception in Oracle data access ---");
            break;
        }

        // Full exception text, including the stack trace, is written only when the process is
        // inside the network. Otherwise only the ID and the message passed through
        // ToSafeMessageForEventLog are written.
        bool includeExceptionData =
          await GetIncludeExceptionDataInEventLog(owner, executionOptions, manager);

        if (includeExceptionData)
        {
          sb.AppendLine(exception.ToString());
        }
        else
        {
          switch (exception)
          {
            case DraritixException gidbe:
              sb.AppendFormatLine("ID = {0}", gidbe.Id);
              sb.AppendFormatLine(": {0}", ToSafeMessageForEventLog(gidbe.Message));
              break;

            case Exception e:
              sb.AppendFormatLine(": {0}", ToSafeMessageForEventLog(e.Message));
              break;
          }
        }

        // When exceptions are to be ignored, the write goes to the source named by
        // EventLogUtility.SourceNameNonBlocking instead of the registered source.
        string
          usedLogSource =
            ignoreExceptions
              ? EventLogUtility.SourceNameNonBlocking
              : DRARITIX_EVENTLOG_SOURCE;

        EventLog.WriteEntry(
          usedLogSource,
          $"{applicationName}. Message raised:\n{sb}",
          entryToUse
          );
      }
      catch (SecurityException)
      {
        // Missing rights turn off further writes and are swallowed whatever ignoreExceptions says.
        tryToWriteToEventLog = false;
        // No rights to write. 
      }
      catch (InvalidOperationException)
      {
        // Writing is turned off before the rethrow, so even a caller that sees this exception gets
        // no further event log writes.
        tryToWriteToEventLog = false;

        if (!ignoreExceptions)
        {
          throw;
        }
        // Source already exists and is connected to another log.
      }
      catch (Exception)
      {
        // Other failures leave writing switched on, so later calls try again.
        if (!ignoreExceptions)
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Cache of last summary extracted from the event log.
    /// </summary>
    private static
      string
        lastEventLogSummaryCache;

    /// <summary>
    /// Cache of last summary extracted from the event log valid until this time.
    /// </summary>
    private static
      DateTime
        lastEventLogSummaryCacheValidTillUtc;

    /// <summary>
    /// Lifetime of the cache.
    /// </summary>
    private const
      int
        EVENT_LOG_SUMMARY_CACHE_LIFETIME_MSEC =
          // Changed from 800 to 2500 to make retrieval more likely part of same engine execution.
          2500;

    /// <summary>
    /// Performance lock.
    /// </summary>
    private static
      readonly
      object
        lastEventLogSummaryCacheDoubleCheckedLocker =
          new Object();

    /// <summary>
    /// Load the event log cache.
    /// </summary>
    /// <param name="owner">Owner for sessions and connections.</param>
    /// <param name="executionOptions">Execution options optionally cloned from owner.</param>
    /// <param name="hostName">Name of the computer to test, if not local.</param>
    /// <param name="minutes">Backwards in event log in minutes.</param>
    private static void LoadEventLogSummaryCache(GlobalState owner, ExecutionOptions executionOptions, string hostName, int minutes)
    {
      EventLog[] availLogs;

      try
      {
        availLogs = EventLog.GetEventLogs(hostName);
      }
      catch (SystemException)
      {
        // Mono version of .Net does not support retrieval of the Windows event logs.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Non-Windows system?");

        lastEventLogSummaryCache = String.Empty;

        // When the logs cannot be listed, an empty summary is cached for an hour so the failing
        // call is not repeated on each request. The caller then adds no summary metric, because
        // the summary is empty.
        lastEventLogSummaryCacheValidTillUtc = DateTime.UtcNow.AddHours(1);

        return;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Selecting event logs on '{hostName}': '{StringifyFormat.JoinNull("; ", availLogs.Select(x => x.Log))}");

      StringBuilder
        resultAll =
          new StringBuilder(128);

      foreach (EventLog myLog in availLogs)
      {
        bool reportEventLogEntries;

        // The listed logs are skipped. Every other log, including the named standard ones, falls
        // through to the default and is reported.
        switch (myLog.Log)
        {
          case "Draritix":
          case "DraritixGui":
          case "MsSqlServer":
          case "SQLAgent":
          case "DataLinkExpress":
          case "HTTPERR":
          case "Microsoft-AzureAD-Management":
          case "SMTPSVC":
          case "SQLEXPRESS":
            reportEventLogEntries = false;
            break;

          case "Application":
          case "System":
          case "Security":
          default:
            reportEventLogEntries = true;
            break;
        }

        if (reportEventLogEntries)
        {
          int
            eventsTotal = 0,
            eventsSelected = 0;

          try
          {
            EventLogEntryCollection entries = myLog.Entries;

            eventsTotal = entries.Count;

            resultAll.AppendFormatLine("Event log {0} on '{1}' for past {2} minutes.\n", myLog.Log, hostName, minutes);

            // The limit uses local time, because TimeGenerated is in local time. With minutes 15
            // at 10:30, entries from 10:15 onward are kept.
            DateTime limit = DateTime.Now.AddMinutes(-minutes);

            eventsSelected = 0;

            // Entries are walked from newest to oldest, and the loop stops at the first entry
            // older than the limit. This relies on entries being stored in time order.
            for (int i = entries.Count - 1; i >= 0; i--)
            {
              EventLogEntry entry = entries[i];

              if (entry.TimeGenerated >= limit)
              {
                // Entries from these sources are skipped but do not stop the loop, so older
                // qualifying entries are still reported.
                switch (entry.Source)
                {
                  case "WLMS":
                  case "Optimizer Statistics":

                  case "Redirector":
                    break;

                  default:
                    resultAll.AppendFormatLine(
                      "[{0}] Cat. {1} by {2} in {3} at {4}:\n{5}\n{6}\n",
                      entry.EntryType,
                      entry.Category,
                      entry.UserName,
                      entry.Source,
                      entry.TimeGenerated,
                      entry.Message,
                      StringifyFormat.JoinNull(",", entry.ReplacementStrings));

                    eventsSelected++;
                    break;
                }
              }
              else
              {
                break;
              }
            }
          }
          catch (SecurityException)
          {
            // We are running as a service and we have not the right for that event log.
          }
          catch (InvalidOperationException)
          {
            // Edge 15 gives this one: invalid operation.
          }
          catch (ArgumentException)
          {
            // IIS under Windows 2019 gives this one: No Windows event log.
          }

          if (eventsTotal != 0 || eventsSelected != 0)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              StringifyFormat.FormatSafe(
                "{0} events in log '{1}', of which {2} selected.",
                eventsTotal,
                myLog.Log,
                eventsSelected));
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              StringifyFormat.FormatSafe(
                "Event log '{0}' empty.",
                myLog.Log));
          }
        }
      }

      lastEventLogSummaryCache = resultAll.ToString();

      // The cache stays valid for 2500 ms, so repeated metric collection within one execution
      // reads the logs only once.
      lastEventLogSummaryCacheValidTillUtc = DateTime.UtcNow.AddMilliseconds(EVENT_LOG_SUMMARY_CACHE_LIFETIME_MSEC);
    }

    /// <summary>
    /// Get a summary of event log for the provided host.
    /// </summary>
    /// <param name="owner">Owner for sessions and connections.</param>
    /// <param name="executionOptions">Execution options optionally cloned from owner.</param>
    /// <param name="hostName">Name of the computer to test, if not local.</param>
    /// <param name="minutes">Backwards in event log in minutes.</param>
    /// <returns>Event log summary.</returns>
    public string GetEventLogSummary(GlobalState owner, ExecutionOptions executionOptions, string hostName = ".", int minutes = 15)
    {
      // The unlocked read is the fast path while the cache is valid. The cache does not depend on
      // hostName or minutes: within its lifetime every caller gets the last result, whatever
      // arguments it passes.
      if (DateTime.UtcNow <= lastEventLogSummaryCacheValidTillUtc)
      {
        return lastEventLogSummaryCache;
      }

      lock (lastEventLogSummaryCacheDoubleCheckedLocker)
      {
        // This second check under the lock lets only one caller reload, while concurrent callers
        // reuse its result.
        if (DateTime.UtcNow <= lastEventLogSummaryCacheValidTillUtc)
        {
          return lastEventLogSummaryCache;
        }

        LoadEventLogSummaryCache(owner, executionOptions, hostName, minutes);

        return lastEventLogSummaryCache;
      }
    }
#pragma warning restore SYSLIB0014 // Type or member is obsolete

    /// <summary>
    /// Callback of the function to retrieve the last SQL statement executed.
    /// </summary>
    Func<GlobalState, ExecutionOptions, string> IErrorHelper.LastErrorStatementCallBack
    {
      // The callback is stored in static state on SystemUtility, so setting it through any
      // instance affects all of them.
      get => SystemUtility.GetLastErrorStatementCallBack;
      set => SystemUtility.GetLastErrorStatementCallBack = value;
    }
  }
}
