/*
 * Builds high-resolution UTC timestamps from one UTC start time plus the stopwatch's elapsed time.
 */
namespace Draritix.Basics;

public class TraceStopwatch
{
    private System.Diagnostics.Stopwatch _stopwatch;
    private System.DateTime _zero;

    /// <summary>
    /// Elapsed.Ticks are 100-nanosecond TimeSpan ticks, the same unit DateTime.AddTicks expects.
    /// </summary>
    public System.DateTime DateTimeHiRes => _zero.AddTicks(_stopwatch.Elapsed.Ticks);

    public TraceStopwatch()
    {
        _stopwatch = new System.Diagnostics.Stopwatch();
        _zero = System.DateTime.UtcNow;
        _stopwatch.Start();
    }
}
