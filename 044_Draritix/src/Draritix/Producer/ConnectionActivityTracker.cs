using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Keeps track of the remote activity of the attached connection managers.
/// </summary>
public sealed class ConnectionActivityTracker : IDisposable
{
  private readonly object                    lockObject = new object();
  private readonly List<ConnectionManager>   managers = new List<ConnectionManager>();
  private readonly ConnectionActivityMonitor monitor = new ConnectionActivityMonitor();

  // Calls originating from prefetching are additionally tracked apart.
  private readonly ConnectionActivityMonitor fetchingAheadMonitor = new ConnectionActivityMonitor();

  private GlobalState       attachedOwner;
  private ExecutionOptions  attachedExecutionOptions;

  /// <summary>
  /// The remote activity of the attached connection managers.
  /// </summary>
  public ConnectionActivityMonitor Monitor
  {
    get
    {
      return monitor;
    }
  }

  /// <summary>
  /// The remote activity originating from prefetching.
  /// </summary>
  public ConnectionActivityMonitor FetchingAheadMonitor
  {
    get
    {
      return fetchingAheadMonitor;
    }
  }

  /// <summary>
  /// Starts monitoring the remote activity of a connection manager.
  /// </summary>
  /// <param name="owner">
  /// The global state, used for logging when detaching fails on dispose.
  /// </param>
  /// <param name="executionOptions">
  /// The execution options, used for logging when detaching fails on dispose.
  /// </param>
  /// <param name="manager">The connection manager to monitor.</param>
  public void Attach(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager)
  {
    // A null manager is ignored rather than rejected, so callers may pass an optional manager
    // directly.
    if ((manager == null))
    {
      return;
    }

    lock (lockObject)
    {
      // Attaching the same manager twice would subscribe the handler twice and count every call
      // double; the check keeps one subscription per manager.
      if (managers.Contains(manager))
      {
        return;
      }

      // Only the most recent owner and options are kept; Dispose uses them for logging regardless
      // of which manager they came with.
      this.attachedOwner               = owner;
      this.attachedExecutionOptions    = executionOptions;

      managers.Add(manager);
      manager.ExternalRequest += ExternalRequest;
    }
  }

  /// <summary>
  /// Stops monitoring the remote activity of a connection manager.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="manager">The connection manager to no longer monitor.</param>
  public void Detach(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager)
  {
    if ((manager == null))
    {
      return;
    }

    lock (lockObject)
    {
      // Unsubscribing only after a successful removal keeps subscriptions and the list in step;
      // detaching an unknown manager does nothing.
      if (managers.Remove(manager))
      {
        manager.ExternalRequest -= ExternalRequest;
      }
    }
  }

  /// <summary>
  /// Retrieves the total number of changes of the session I/O histories of the monitored connection managers.
  /// </summary>
  public long GetChangeMarker()
  {
    // The sum is a change marker only: callers can compare two results to spot new activity, but
    // it does not identify which manager changed.
    long                         result = 0;

    lock (lockObject)
    {
      foreach (ConnectionManager manager in managers)
      {
        result +=
          manager.SessionGalvoDor.Changes;
      }
    }

    return result;
  }

  /// <summary>
  /// Retrieves the Universal SQL statement associated with a statement id,
  /// from the query plan cache of the monitored connection managers.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="statementId">The statement identifier.</param>
  public string GetUniversalSqlStatement(GlobalState owner, ExecutionOptions executionOptions, System.Guid statementId)
  {
    List<ConnectionManager>      managersSnapshot;

    // The list is copied under the lock and searched outside it, so slow cache enumeration does
    // not block Attach, Detach or the event handler.
    lock (lockObject)
    {
      managersSnapshot =
        new List<ConnectionManager>(managers);
    }

    foreach (ConnectionManager manager in managersSnapshot)
    {
      foreach (var entry in manager.SqlEngine.QueryPlanCache)
      {
        if (entry.Value.Id == statementId)
        {
          return entry.Value.SqlStatement;
        }
      }
    }

    // Null means no monitored manager has a cached plan with this id.
    return null;
  }

  /// <summary>
  /// Retrieves the recently executed calls of the monitored connection managers.
  /// </summary>
  /// <param name="owner">The global state used for logging.</param>
  /// <param name="executionOptions">The execution options used for logging.</param>
  /// <param name="maximumAge">The maximum age of the calls to retrieve.</param>
  /// <returns>
  /// The recently executed calls,
  /// most recently executed first.
  /// </returns>
  public IReadOnlyList<LoggedSessionIO> GetRecentCalls(GlobalState owner, ExecutionOptions executionOptions, TimeSpan maximumAge)
  {
    List<ConnectionManager>      managersSnapshot;

    lock (lockObject)
    {
      managersSnapshot =
        new List<ConnectionManager>(managers);
    }

    // Calls exactly at the threshold are included; with a maximum age of five minutes, a call
    // executed five minutes ago still appears.
    DateTime                     thresholdUtc =
      DateTime.UtcNow - maximumAge;

    var                          result = new List<LoggedSessionIO>();

    foreach (ConnectionManager manager in managersSnapshot)
    {
      // A failure while reading one manager is logged and skipped, so the remaining managers still
      // contribute calls.
      try
      {
        foreach (LoggedSessionIO sessionIO in manager.SessionGalvoDor.GetHistory())
        {
          if (sessionIO.ExecutionDateUtc >= thresholdUtc)
          {
            result.Add(sessionIO);
          }
        }
      }
      catch (Exception exc)
      {
        DraritixTrace.WriteLine
          (
            owner,
            executionOptions,
            $"Reading the calls of a connection manager failed with: {exc}.",
            "itgenacm003",
            LoggingLevel.Error,
            tags: LoggingTags.ExceptionHandlingTags
          );
      }
    }

    // The comparison is reversed to give newest first; List.Sort is not stable, so calls with
    // equal times may come back in any order.
    result.Sort((c, d) => d.ExecutionDateUtc.CompareTo(c.ExecutionDateUtc));

    return result;
  }

  private void ExternalRequest(object                   sender,
                               StatusChangeEventArgs    args)
  {
    try
    {
      // Event types are enumeration values and compared by value.
      if (args.EventType == EventType.ExternalRequestStarted)
      {
        // The start time carried by the event is preferred; the current time is used only when
        // none was supplied.
        DateTime startedUtc =
          args.Data is DateTime dto
            ? dto
            : DateTime.UtcNow;

        monitor.NoticeCallStarted(args.Owner, args.ExecutionOptions, startedUtc);
      }
      else if (args.EventType == EventType.ExternalRequestEnded)
      {
        // The call leaves the in-flight set even when no logged data comes with it; only calls
        // with a LoggedSessionIO count as completed.
        monitor.NoticeCallNoLongerInFlight(args.Owner, args.ExecutionOptions);

        if (args.Data is LoggedSessionIO loggedSessionIO)
        {
          monitor.NoticeCallCompleted
            (
              args.Owner,
              args.ExecutionOptions,
              loggedSessionIO.ExecutionDateUtc,
              loggedSessionIO.DurationOnClockMs.GetValueOrDefault()
            );

          // Prefetching calls are noticed in both monitors, so the main monitor holds all calls
          // and the other only this subset.
          if (loggedSessionIO.Origin == SessionIOOrigin.Preemptive)
          {
            fetchingAheadMonitor.NoticeCallCompleted
              (
                args.Owner,
                args.ExecutionOptions,
                loggedSessionIO.ExecutionDateUtc,
                loggedSessionIO.DurationOnClockMs.GetValueOrDefault()
              );
          }
        }
      }
    }
    catch (Exception exc)
    {
      // Exceptions never escape the handler, which keeps a monitoring failure from disturbing the
      // connection manager raising the event.
      DraritixTrace.WriteLine
        (
          args.Owner,
          args.ExecutionOptions,
          $"Taking note of a platform call failed with: {exc}.",
          "itgenacm017",
          LoggingLevel.Error,
          tags: LoggingTags.ExceptionHandlingTags
        );
    }
  }

  /// <summary>
  /// Stops monitoring the remote activity of all attached connection managers.
  /// </summary>
  public void Dispose()
  {
    lock (lockObject)
    {
      foreach (ConnectionManager              manager in managers)
      {
        try
        {
          manager.ExternalRequest -= ExternalRequest;
        }
        catch (Exception exc)
        {
          // Failures can only be logged once some Attach has stored an owner and options;
          // otherwise they are dropped silently.
          if (this.attachedOwner != null && this.attachedExecutionOptions != null)
          {
            DraritixTrace.WriteLine
              (
                this.attachedOwner,
                this.attachedExecutionOptions,
                $"Detaching from a connection manager failed with: {exc}.",
                "itgenacm018",
                LoggingLevel.Error,
                tags: LoggingTags.ExceptionHandlingTags
              );
          }
        }
      }

      // The list is cleared even when some unsubscribes failed, so a later Attach of the same
      // manager subscribes it again.
      managers.Clear();
    }
  }
}
