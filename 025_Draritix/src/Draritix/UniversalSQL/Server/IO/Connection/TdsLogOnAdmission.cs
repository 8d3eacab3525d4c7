using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Admission of the TDS log-ons under LogOnLimits: a connection takes a place in its lane (the
/// break-glass operators, the customers or the other addresses) and, outside the break-glass
/// lane, in the node, from the accept until its log-on has ended. Without a place it is closed.
/// </summary>
public sealed class TdsLogOnAdmission
{
  public const string LaneBreakGlass = "break_glass";
  public const string LaneCustomers = "customers";
  public const string LaneUnknown = "unknown";

  private readonly LogOnLimitsConfig config;

  private readonly object admissionLock = new();

  private readonly Dictionary<string, Window> lanes = new(StringComparer.Ordinal);

  private readonly Window node = new();

  private readonly Dictionary<IPAddress, AddressState> addresses = new();

  private long refusalCount;

  public TdsLogOnAdmission(LogOnLimitsConfig config)
  {
    this.config = config;
  }

  /// <summary>
  /// Takes a place for a log-on from the address; the place is null when the lane, the node or
  /// the address is at its limit. Returns the lane of the address.
  /// </summary>
  public string TryAdmit(GlobalState owner, ExecutionOptions executionOptions, IPAddress? remoteAddress, ServiceLoadLimits? loadLimits, DateTime nowUtc, out IDisposable? place)
  {
    place = null;

    string lane;
    LaneLimits? laneLimits;

    if (config.BreakGlass != null && remoteAddress != null && AdmissionLanes.IsBreakGlass(owner, executionOptions, loadLimits?.BreakGlass, remoteAddress))
    {
      lane = LaneBreakGlass;
      laneLimits = config.BreakGlass;
    }
    else if (config.Customers != null && remoteAddress != null && IpAddressLists.IsCustomer(remoteAddress, nowUtc))
    {
      lane = LaneCustomers;
      laneLimits = config.Customers;
    }
    else
    {
      lane = LaneUnknown;
      laneLimits = config.Unknown;
    }

    lock (admissionLock)
    {
      if (!lanes.TryGetValue(lane, out var laneWindow))
      {
        laneWindow = new Window();
        lanes[lane] = laneWindow;
      }

      bool inNode = lane != LaneBreakGlass;
      bool perAddress = lane == LaneUnknown && remoteAddress != null;
      AddressState? addressState = null;

      if (perAddress && !addresses.TryGetValue(remoteAddress!, out addressState))
      {
        addressState = new AddressState { Tokens = Math.Max(config.MaxLogOnsBurstPerAddress, config.MaxLogOnsPerSecondPerAddress), LastRefillUtc = nowUtc };
        addresses[remoteAddress!] = addressState;
      }

      addressState?.Refill(nowUtc, config.MaxLogOnsPerSecondPerAddress, Math.Max(config.MaxLogOnsBurstPerAddress, config.MaxLogOnsPerSecondPerAddress));

      if (!laneWindow.HasRoom(nowUtc, laneLimits?.MaxConcurrentRequests ?? 0, laneLimits?.MaxRequestsPerSecond ?? 0)
          || (inNode && !node.HasRoom(nowUtc, config.MaxLogOnsInProgress, config.MaxLogOnsPerSecond))
          || (addressState != null && config.MaxLogOnsInProgressPerAddress > 0 && addressState.InProgress >= config.MaxLogOnsInProgressPerAddress)
          || (addressState != null && config.MaxLogOnsPerSecondPerAddress > 0 && addressState.Tokens < 1))
      {
        return lane;
      }

      laneWindow.Take(nowUtc);

      if (inNode)
      {
        node.Take(nowUtc);
      }

      if (addressState != null)
      {
        addressState.InProgress++;
        addressState.Tokens--;
      }

      place = new Place(this, laneWindow, inNode, remoteAddress, addressState);
    }

    return lane;
  }

  /// <summary>
  /// Counts a refusal; tells to trace the first and every thousandth.
  /// </summary>
  public bool ShouldTraceRefusal(out long count)
  {
    count = Interlocked.Increment(ref refusalCount);

    return count == 1 || count % 1000 == 0;
  }

  private void Release(Window laneWindow, bool inNode, IPAddress? remoteAddress, AddressState? addressState)
  {
    lock (admissionLock)
    {
      laneWindow.InProgress--;

      if (inNode)
      {
        node.InProgress--;
      }

      if (addressState != null)
      {
        addressState.InProgress--;

        // An address without log-ons in progress and with a full bucket needs no state.
        if (addressState.InProgress == 0 && addressState.Tokens >= Math.Max(config.MaxLogOnsBurstPerAddress, config.MaxLogOnsPerSecondPerAddress) && remoteAddress != null)
        {
          addresses.Remove(remoteAddress);
        }
      }
    }
  }

  /// <summary>
  /// Log-ons in progress and started in the current second.
  /// </summary>
  private sealed class Window
  {
    public int InProgress;

    private long second;

    private int startedThisSecond;

    public bool HasRoom(DateTime nowUtc, int maxInProgress, int maxPerSecond)
    {
      long now = nowUtc.Ticks / TimeSpan.TicksPerSecond;

      if (now != second)
      {
        second = now;
        startedThisSecond = 0;
      }

      return (maxInProgress <= 0 || InProgress < maxInProgress) && (maxPerSecond <= 0 || startedThisSecond < maxPerSecond);
    }

    public void Take(DateTime nowUtc)
    {
      InProgress++;
      startedThisSecond++;
    }
  }

  /// <summary>
  /// Log-ons in progress from one address and its token bucket.
  /// </summary>
  private sealed class AddressState
  {
    public int InProgress;

    public double Tokens;

    public DateTime LastRefillUtc;

    public void Refill(DateTime nowUtc, int perSecond, int burst)
    {
      if (perSecond > 0 && nowUtc > LastRefillUtc)
      {
        Tokens = Math.Min(burst, Tokens + (nowUtc - LastRefillUtc).TotalSeconds * perSecond);
      }

      LastRefillUtc = nowUtc;
    }
  }

  /// <summary>
  /// A place taken; disposing it gives it back once.
  /// </summary>
  private sealed class Place : IDisposable
  {
    private readonly TdsLogOnAdmission admission;
    private readonly Window laneWindow;
    private readonly bool inNode;
    private readonly IPAddress? remoteAddress;
    private readonly AddressState? addressState;
    private int disposed;

    public Place(TdsLogOnAdmission admission, Window laneWindow, bool inNode, IPAddress? remoteAddress, AddressState? addressState)
    {
      this.admission = admission;
      this.laneWindow = laneWindow;
      this.inNode = inNode;
      this.remoteAddress = remoteAddress;
      this.addressState = addressState;
    }

    public void Dispose()
    {
      if (Interlocked.Exchange(ref disposed, 1) == 0)
      {
        admission.Release(laneWindow, inNode, remoteAddress, addressState);
      }
    }
  }
}
