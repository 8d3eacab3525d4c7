using System;
using System.Text;

namespace Draritix.Web.Core.RequestThrottling.ConcurrentRequests;

/// <summary>
/// Details of an active request.
/// </summary>
public class ThrottleActiveRequest
{
  private const string TimestampFormat = "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff";

  /// <summary>
  /// Only start delays longer than one second are shown in Label.
  /// </summary>
  private static readonly System.TimeSpan Threshold = new(hours: 0, minutes: 0, seconds: 1);

  /// <summary>
  /// Url of executed request.
  /// </summary>
  public string? Url { get; private set; }

  /// <summary>
  /// Timestamp (UTC) of start of task.
  /// </summary>
  public DateTime StartTaskUtc { get; private set; }

  /// <summary>
  /// Timestamp (UTC) of end of task.
  /// </summary>
  public DateTime? EndTaskUtc { get; internal set; }

  /// <summary>
  /// Timestamp (UTC) of acquire thread.
  /// </summary>
  public DateTime? StartAcquireUtc { get; private set; }

  /// <summary>
  /// Interval between receiving a request and permission to start the work.
  /// </summary>
  public TimeSpan? IntervalBetweenRequestAndPermission =>
    StartAcquireUtc == null
      ? null
      : StartTaskUtc - StartAcquireUtc!.Value;

  /// <summary>
  /// Interval between permission to start and indication that work is done.
  /// </summary>
  public TimeSpan? ExecutionInterval =>
    EndTaskUtc == null
      ? null
      : EndTaskUtc!.Value - StartTaskUtc;

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="startTaskUtc">Timestamp (UTC) of start of task.</param>
  /// <param name="endTaskUtc">Timestamp (UTC) of end of task.</param>
  /// <param name="url">Url of executed request.</param>
  /// <param name="startAcquireUtc">Timestamp at which the request got permission to continue.</param>
  public ThrottleActiveRequest(DateTime startTaskUtc, DateTime? endTaskUtc, string url, DateTime startAcquireUtc)
  {
    // The constructor always sets StartAcquireUtc, so IntervalBetweenRequestAndPermission is only
    // null if it is later cleared.
    StartTaskUtc = startTaskUtc;
    EndTaskUtc = endTaskUtc;
    StartAcquireUtc = startAcquireUtc;
    Url = url;
  }

  /// <summary>
  /// Label for a specific active request.
  /// </summary>
  public string Label
  {
    get
    {
      StringBuilder message = new StringBuilder(128);

      // Finished and running requests use different wording; EndTaskUtc is settable internally, so
      // the same object can change from running to ended.
      if (EndTaskUtc.HasValue)
      {
        message.Append("Request started ");
        message.Append(StartTaskUtc.ToString(TimestampFormat));
        message.Append(" and ended ");
        message.Append(EndTaskUtc.Value.ToString(TimestampFormat));
      }
      else
      {
        message.Append("Request running since ");
        message.Append(StartTaskUtc.ToString(TimestampFormat));
      }

      TimeSpan? delayToStart = this.IntervalBetweenRequestAndPermission;

      // A null delay compares as false, so the delay text is omitted.
      if (delayToStart > Threshold)
      {
        message.Append(", delay to start ");
        message.Append(' ');
        // Example: acquired at 10:00:00 and started at 10:00:02.5 gives "delay to start  2.5
        // seconds", with two spaces from the separate space append.
        message.Append(delayToStart.Value.TotalSeconds);
        message.Append(" seconds");
      }

      message.Append(" for ");
      // A null Url appends nothing, leaving "for ." at the end.
      message.Append(Url);
      message.Append('.');

      return message.ToString();
    }
  }
}
