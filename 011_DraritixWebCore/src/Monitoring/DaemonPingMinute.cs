/*
 * Counts the daemon pings of one measurement minute with Interlocked increments, so any thread may
 * record at any time. RecordReceived updates both the totals and a counter array per port, Record
 * counts the outcomes of sending, and AddTo copies the counts above zero into a dictionary of
 * extras, with the per-port names ending in the port number.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The daemon pings of the measurement minute: pings sent, failed and skipped, and per port
/// the pings received, what they started, what was merged, what came from an unknown sender,
/// and from how many senders.
/// </summary>
public sealed class DaemonPingMinute
{
  public const int MAXIMUM_SENDERS = 100;

  /// <summary>
  /// Per port, four counters in the order received, started, merged and unknown, which is the order
  /// of the names in AddTo, and a set of sender keys whose values are unused.
  /// </summary>
  private readonly ConcurrentDictionary<int, (long[] counters, ConcurrentDictionary<int, byte> senders)> _byPort = new();

  public void RecordReceived(int port, bool startedCycle, bool unknownSender, IPAddress sender)
  {
    var (counters, senders) = _byPort.GetOrAdd(port, _ => (new long[4], new ConcurrentDictionary<int, byte>()));

    Interlocked.Increment(ref Received);
    Interlocked.Increment(ref counters[0]);

    // A received ping counts either as starting a cycle or as merged, so started plus merged
    // equals received.
    if (startedCycle)
    {
      Interlocked.Increment(ref StartedCycle);
      Interlocked.Increment(ref counters[1]);
    }
    else
    {
      Interlocked.Increment(ref Merged);
      Interlocked.Increment(ref counters[2]);
    }

    if (unknownSender)
    {
      Interlocked.Increment(ref UnknownSender);
      Interlocked.Increment(ref counters[3]);
    }

    // The count check limits the set to about MAXIMUM_SENDERS; mapping to IPv6 gives an IPv4
    // address and its IPv4-mapped form the same key.
    if (sender != null && senders.Count < MAXIMUM_SENDERS)
    {
      senders.TryAdd(sender.MapToIPv6().GetHashCode(), 0);
    }
  }

  public long Sent;
  public long Failed;
  public long Skipped;
  public long Received;
  public long StartedCycle;
  public long Merged;
  public long UnknownSender;

  public void Record(DaemonPingOutcome outcome)
  {
    switch (outcome)
    {
      case DaemonPingOutcome.Sent:
        Interlocked.Increment(ref Sent);
        break;

      case DaemonPingOutcome.Failed:
        Interlocked.Increment(ref Failed);
        break;

      // Any outcome other than Sent or Failed counts as skipped.
      default:
        Interlocked.Increment(ref Skipped);
        break;
    }
  }

  public void AddTo(IDictionary<string, object> extras)
  {
    foreach (var (name, value) in new (string name, long value)[]
                                  { ("daemon_pings_sent", Interlocked.Read(ref Sent)), ("daemon_pings_failed", Interlocked.Read(ref Failed)), ("daemon_pings_skipped", Interlocked.Read(ref Skipped)), ("daemon_pings_received", Interlocked.Read(ref Received)), ("daemon_pings_started", Interlocked.Read(ref StartedCycle)), ("daemon_pings_merged", Interlocked.Read(ref Merged)), ("daemon_pings_unknown", Interlocked.Read(ref UnknownSender)) })
    {
      // Counts of zero are left out, so an idle minute adds no keys.
      if (value > 0)
      {
        extras[name] = value;
      }
    }

    foreach (var (port, (counters, senders)) in _byPort)
    {
      // For port 5000, the received count is written as daemon_pings_received_5000.
      var suffix = "_" + port.ToString(CultureInfo.InvariantCulture);
      var names = new[] { "daemon_pings_received", "daemon_pings_started", "daemon_pings_merged", "daemon_pings_unknown" };

      for (var index = 0; index < names.Length; index++)
      {
        var value = Interlocked.Read(ref counters[index]);

        if (value > 0)
        {
          extras[names[index] + suffix] = value;
        }
      }

      if (!senders.IsEmpty)
      {
        extras["daemon_pings_senders" + suffix] = (long)senders.Count;
      }
    }
  }
}
