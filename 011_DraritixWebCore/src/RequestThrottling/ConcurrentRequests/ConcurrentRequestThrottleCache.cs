using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.RequestThrottling.ConcurrentRequests;

/// <summary>
/// Rate limiting with concurrent requests.
/// </summary>
internal class ConcurrentRequestThrottleCache
{
  // Time (seconds) after last request in which concurrent throttling is remained, also when inactive.
  // Time (seconds) = 30 min.
  private const int InactiveThrottleRetentionSeconds = 30 * 60;

  // Interval (seconds) to check for inactive throttles.
  // Time (seconds): = 5 min.
  private const int CleanupIntervalSeconds = 5 * 60;

  /// <summary>
  /// Keys are "configuration name$identifier", so the same identifier under two configurations gets
  /// two separate throttles. Values are tasks so the cache can hand out an awaitable result, and
  /// cleanup only inspects entries whose task completed successfully.
  /// </summary>
  private readonly ConcurrentDictionary<string, Task<ConcurrentRequestThrottle>> throttlesByQualifier = new();

  private long nextCleanupTicks;
  private int cleaningFlag;

  /// <summary>
  /// Returns the request throttler. Also handles inactive throttles.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="httpContext">The HTTP context.</param>
  /// <param name="cfg">Throttle configuration.</param>
  /// <param name="throttleIdentifier">Identifier to throttle.</param>
  /// <param name="maxConcurrentRequests">The count of requests allowed concurrently.</param>
  /// <param name="semaphoreStyle">Style of the semaphore.</param>
  /// <param name="licenseContractCode">Identifier of the contract.</param>
  /// <returns>Corresponding semaphore. Is created if necessary.</returns>
  public Task<ConcurrentRequestThrottle> GetThrottle(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, RequestThrottleConfiguration cfg, string throttleIdentifier, int maxConcurrentRequests, string semaphoreStyle, string licenseContractCode)
  {
    // Cleanup runs on the request path before the lookup, so a cache that receives no calls is
    // never pruned.
    this.CleanInactiveThrottles(owner, executionOptions);

    // Example: configuration "Api" and identifier "abc" give the key "Api$abc".
    string qualifier = $"{cfg.Name}${throttleIdentifier}";

    // GetOrAdd may run the factory more than once under contention; only one instance is stored
    // and returned to every caller, and the extra throttles are dropped without shutdown.
    return throttlesByQualifier.GetOrAdd(
      qualifier,
      _ => Task.FromResult(
        new ConcurrentRequestThrottle(
          owner,
          executionOptions,
          cfg,
          throttleIdentifier,
          maxConcurrentRequests,
          semaphoreStyle,
          licenseContractCode)));
  }

  /// <summary>
  /// Checks if the cleaning of <see cref="GetThrottle(GlobalState, ExecutionOptions, HttpContext, RequestThrottleConfiguration, string, int, string, string)"/>
  /// needs to be performed and cleans the throttles that are no longer used.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  private void CleanInactiveThrottles(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Lock-free time check to avoid unnecessary locking.
    DateTime utcNow = DateTime.UtcNow;
    // Before the first call nextCleanupTicks is zero, so the first request always runs a cleanup
    // pass.
    if (utcNow.Ticks < Interlocked.Read(ref nextCleanupTicks))
    {
      return;
    }

    // Start cleaning, wrapped in a mutex (so: only once per interval).
    if (Interlocked.CompareExchange(ref cleaningFlag, 1, 0) != 0)
    {
      // Another thread holds the flag and is already cleaning; this caller skips rather than
      // waits.
      return;
    }

    try
    {
      // Double-check since may have acquired while waiting for Interlock.
      if (utcNow.Ticks < Interlocked.Read(ref nextCleanupTicks))
      {
        // A thread that finished cleaning may have moved the next cleanup time past this caller's
        // timestamp in the meantime.
        return;
      }

      // The next time is set before scanning, so a failing pass still waits a full interval (5
      // minutes) before the next try.
      Interlocked.Exchange(ref nextCleanupTicks, utcNow.AddSeconds(CleanupIntervalSeconds).Ticks);

      foreach (KeyValuePair<string, Task<ConcurrentRequestThrottle>> throttleKeyValuePair in throttlesByQualifier)
      {
        Task<ConcurrentRequestThrottle> throttleTask = throttleKeyValuePair.Value;

        if (throttleTask.IsCompletedSuccessfully)
        {
          ConcurrentRequestThrottle throttle = throttleTask.Result;

          TimeSpan throttleInactive = utcNow - throttle.LastTouchUtc;
          // Both conditions are needed: 30 minutes since the last request start, and nothing in
          // flight, so a long-running request keeps its throttle.
          if (throttleInactive.TotalSeconds >= InactiveThrottleRetentionSeconds && throttle.IsIdle)
          {
            // Removing by key and value only removes this exact entry; if a new throttle replaced
            // it under the same key it stays.
            if (throttlesByQualifier.TryRemove(throttleKeyValuePair))
            {
              // The returned task is not awaited; shutdown continues in the background while the
              // request proceeds.
              throttle.UnregisterSemaphore(owner, executionOptions);
            }
          }
        }
      }
    }
    finally
    {
      // Releasing in finally keeps a thrown exception from blocking cleanup forever.
      Interlocked.Exchange(ref cleaningFlag, 0);
    }
  }
}
