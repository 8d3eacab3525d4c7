using System;
using System.Diagnostics;
using System.Text;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// A <see cref="TraceListener"/> that taps the application's own trace output into a <see cref="TraceRing"/> for the <c>/internal/admin</c> view.
///
/// <para>Each trace message is expected to be one compact JSON object; it is kept as-is, not parsed into fields. Should a producer issue a partial write, the fragment is buffered and completed by the next line, so one JSON object still lands as one line.</para>
///
/// <para>Thread-safe: traces arrive from worker threads.</para>
/// </summary>
public sealed class AdminTraceListener : TraceListener
{
  public const string LISTENER_NAME = "draritix-cloud-search-admin";

  // Per-thread partial-write buffer. Within one thread the partial writes and
  // their completing WriteLine come from the same trace call, so no other
  // message can interleave inside the buffer.
  [ThreadStatic]
  private static StringBuilder? _partial;

  private readonly TraceRing _ring;
  private readonly EventWriter? _events;

  public AdminTraceListener(TraceRing ring, EventWriter? events)
    : base(LISTENER_NAME)
  {
    _ring = ring;
    _events = events;
  }

  public override bool IsThreadSafe => true;

  /// <summary>
  /// Adds <paramref name="listener"/> to the global trace listener collection
  /// (idempotent, one listener per name).
  /// </summary>
  public static void Register(AdminTraceListener listener)
  {
    // Matching is by name rather than instance, so registering a second listener object still
    // leaves only one in the collection.
    foreach (var existing in Trace.Listeners)
    {
      if (existing is TraceListener l && l.Name == LISTENER_NAME)
      {
        return;
      }
    }

    Trace.Listeners.Add(listener);
  }

  public override void Write(string? message)
  {
    // Empty writes are dropped so they never allocate the per-thread buffer.
    if (string.IsNullOrEmpty(message))
    {
      return;
    }

    (_partial ??= new StringBuilder()).Append(message);
  }

  public override void WriteLine(string? message)
  {
    var line = message ?? string.Empty;
    // Joins any buffered partial writes from this thread with the closing line, then clears the
    // buffer so the next record starts empty.
    if (_partial is not null && _partial.Length > 0)
    {
      line = _partial.Append(line).ToString();
      _partial.Clear();
    }

    Accept(line);
  }

  /// <summary>
  /// Stores one completed trace record.
  /// </summary>
  public void Accept(string line)
  {
    // Records that are empty or do not start with a brace are discarded, so plain text traces
    // never reach the ring or the event writer.
    if (line.Length == 0 || line[0] != '{')
    {
      return; // not a structured record
    }

    // Every structured record enters the ring, whatever its level; only the event forwarding below
    // is filtered.
    _ring.Add(line);

    // Only genuine problems are offered to the event writer; trace chatter
    // would otherwise exhaust its backlog.
    if (_events is not null && TraceLine.IsEventLevel(TraceLine.PeekLevel(line)))
    {
      _events.Offer(line);
    }
  }
}
