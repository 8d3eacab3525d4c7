// The trace line's form and time stamp that the model selection's background refreshes write, in no file of 054, written
// from their callers.
using System;

namespace Draritix.Producer.Composition
{
  internal static class LoggerControl
  {
    /// <summary>
    /// A trace line: the time, the window's name and the message.
    /// </summary>
    public const string TraceFormat = "{0} {1}: {2}";

    /// <summary>
    /// The time of day to the millisecond, for example 14:03:27.512.
    /// </summary>
    public static string GetTimeWithMilliseconds(this DateTime time)
    {
      return time.ToString("HH:mm:ss.fff");
    }
  }
}
