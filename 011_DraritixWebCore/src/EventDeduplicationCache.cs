using System;
using System.Collections.Concurrent;


namespace Draritix.Web.Core;

/// <summary>
/// Cache of event occurrences, used to drop repeats of an event within a period from traces and
/// from notifications.
///
/// Entries are left in the cache after their lifetime expired; they are dropped lazily, when a
/// new occurrence arrives after a grace period.
/// </summary>
public sealed class EventDeduplicationCache
{
  /// <summary>
  /// Per name, the last registered occurrence and the moment it expires, which is that occurrence
  /// plus the lifetime given at that time.
  /// </summary>
  private readonly ConcurrentDictionary<string, (DateTime lastOccurrenceDateUtc, DateTime lastOccurrenceDateUtcExpiry)> _eventLifetimes = new ConcurrentDictionary<string, (DateTime, DateTime)>();
  private const int _KEEP_EXPIRED_EVENTS_SEC = 300;
  private DateTime _removeExpiredEventOccurrencesThresholdDateUtc = DateTime.MinValue;

  /// <summary>
  /// Determines whether an event occurrence with a name should be registered, based on the other
  /// occurrences with that name.
  ///
  /// In other words, is this the first occurrence within a period after the last occurrence with
  /// that name?
  ///
  /// Side effect: when the event is not registered to be duplicate, the expiry of the name is
  /// extended.
  /// </summary>
  /// <param name="occurrenceDateUtc">Date of the current occurrence.</param>
  /// <param name="key">Name of the event.</param>
  /// <param name="lifetimeSec">Number of seconds after which an occurrence is no longer considered a duplicate occurrence.</param>
  /// <param name="timeAgoLastSeenSec">If the key was registered with the cache, the number of seconds since the last occurrence. If not registered at all, 0.</param>
  /// <param name="seenBefore">Whether the key was present in the cache before.</param>
  public bool ShouldRegister(
      DateTime occurrenceDateUtc
    , string key
    , int lifetimeSec
    , out double timeAgoLastSeenSec
    , out bool seenBefore
    )
  {
    // The lock makes the lookup and the update one step; the concurrent dictionary alone would let
    // two threads both register the same name, and it also guards the clean-up threshold field.
    lock (_eventLifetimes)
    {
      // Drops expired events from the cache.
      RemoveExpiredEvents(occurrenceDateUtc: occurrenceDateUtc);

      // The expiry uses the lifetime of this call, so calls with different lifetimes for one name
      // each set their own expiry.
      var thresholdDateUtc = occurrenceDateUtc.AddSeconds(lifetimeSec);

      // Never register if within lifetimeSec.
      if (_eventLifetimes.TryGetValue(key, out (DateTime lastOccurrenceDateUtc, DateTime lastOccurrenceDateUtcExpiry) value))
      {
        seenBefore = true;
        timeAgoLastSeenSec = (occurrenceDateUtc - value.lastOccurrenceDateUtc).TotalSeconds;

        // Suppressed occurrences do not move the last occurrence, so the window does not slide:
        // with a lifetime of 60, a last occurrence at 10:00:00 drops one at 10:00:59 and registers
        // one at 10:01:00. An occurrence dated before the last one gives a negative age and is
        // dropped too.
        if (timeAgoLastSeenSec < lifetimeSec)
        {
          // Do not register an event.
          return false;
        }

        // Register an event, since the last occurrence is too long ago.
        _eventLifetimes[key] = (lastOccurrenceDateUtc: occurrenceDateUtc, lastOccurrenceDateUtcExpiry: thresholdDateUtc);

        return true;
      }

      seenBefore = false;
      timeAgoLastSeenSec = 0;

      _eventLifetimes[key] = (lastOccurrenceDateUtc: occurrenceDateUtc, lastOccurrenceDateUtcExpiry: thresholdDateUtc);

      return true;
    }
  }

  /// <summary>
  /// Forgets a name, so that the next occurrence with that name registers as if the name was never
  /// seen before.
  /// </summary>
  public void Forget(string key)
  {
    lock (_eventLifetimes)
    {
      _eventLifetimes.TryRemove(key, out _);
    }
  }

  /// <summary>
  /// Removes expired entries from the cache.
  ///
  /// It is executed about once for every <see cref="_KEEP_EXPIRED_EVENTS_SEC"/> seconds which pass.
  /// </summary>
  private void RemoveExpiredEvents(DateTime occurrenceDateUtc)
  {
    // Performance improvement.
    if (occurrenceDateUtc < _removeExpiredEventOccurrencesThresholdDateUtc)
    {
      return;
    }

    // Only remove once for 5 minutes.
    _removeExpiredEventOccurrencesThresholdDateUtc = occurrenceDateUtc.AddSeconds(_KEEP_EXPIRED_EVENTS_SEC);

    foreach (var pair in _eventLifetimes)
    {
      // Expiry is judged by the stored expiry, not by the lifetime of the current call.
      if (occurrenceDateUtc >= pair.Value.lastOccurrenceDateUtcExpiry)
      {
        _eventLifetimes.TryRemove(pair.Key, out _);
      }
    }
  }
}
