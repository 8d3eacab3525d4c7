namespace Draritix.Basics;

/// <summary>
/// Accumulates I/O statistics for one specific server.
/// </summary>
public sealed class SessionIOStatistic
{
    /// <summary>
    /// Date of first execution.
    /// </summary>
    public DateTime? FirstIOExecutionDateUtc { get; private set; }

    /// <summary>
    /// Date of last execution.
    /// </summary>
    public DateTime? LastIOExecutionDateUtc { get; private set; }

    /// <summary>
    /// Number of I/O statements.
    /// </summary>
    public long IOExecutionCount { get; private set; }

    /// <summary>
    /// Total clock duration spent in milliseconds.
    /// </summary>
    public double IOExecutionDurationClockMs { get; private set; }

    /// <summary>
    /// Total bytes received.
    /// </summary>
    public long IOExecutionBytesReceived { get; private set; }

    /// <summary>
    /// Total bytes sent.
    /// </summary>
    public long IOExecutionBytesSent { get; private set; }

    /// <summary>
    /// Roundtrips made to send or receive at least one byte.
    /// </summary>
    public long IOExecutionRoundTrips { get; private set; }

    /// <summary>
    /// Rows with data retrieved.
    /// </summary>
    public long IOExecutionRowCount { get; private set; }

    /// <summary>
    /// Registers an I/O.
    /// </summary>
    public void Register(GlobalState owner,
                         ExecutionOptions executionOptions,
                         DateTime executionDateUtc,
                         double durationClockMs,
                         long? bytesReceived,
                         long? bytesSent,
                         int roundTrips,
                         long? rowCount)
    {
        // Count and duration always grow. The nullable figures add zero when absent, so a missing
        // value is indistinguishable from zero afterwards.
        IOExecutionCount++;
        IOExecutionDurationClockMs +=
          durationClockMs;

        IOExecutionBytesReceived +=
          bytesReceived.GetValueOrDefault();

        IOExecutionBytesSent +=
          bytesSent.GetValueOrDefault();

        IOExecutionRoundTrips += roundTrips;

        IOExecutionRowCount +=
          rowCount.GetValueOrDefault();

        // The first date is the one of the first registration, not the earliest date, so
        // registrations out of time order keep the first one seen.
        if (!FirstIOExecutionDateUtc.HasValue)
            FirstIOExecutionDateUtc = executionDateUtc;

        // Last date is simply the most recent call, not the maximum.
        LastIOExecutionDateUtc = executionDateUtc;
    }

    /// <summary>
    /// Clone this instance.
    /// </summary>
    public SessionIOStatistic Clone()
    {
        SessionIOStatistic result =
          new SessionIOStatistic
          {
              IOExecutionCount = IOExecutionCount,
              IOExecutionDurationClockMs = IOExecutionDurationClockMs,

              IOExecutionBytesReceived = IOExecutionBytesReceived,
              IOExecutionBytesSent = IOExecutionBytesSent,
              IOExecutionRoundTrips = IOExecutionRoundTrips,
              IOExecutionRowCount = IOExecutionRowCount,

              FirstIOExecutionDateUtc = FirstIOExecutionDateUtc,
              LastIOExecutionDateUtc = LastIOExecutionDateUtc,
          };

        return
          result;
    }

    /// <summary>
    /// Merges the statistics into a new instance.
    /// </summary>
    public SessionIOStatistic Merge(SessionIOStatistic other)
    {
        // Neither this instance nor other is changed. With other null, the result is a plain copy.
        SessionIOStatistic clone =
          Clone();

        if (other != null)
        {
            clone.IOExecutionCount += other.IOExecutionCount;
            clone.IOExecutionDurationClockMs += other.IOExecutionDurationClockMs;

            clone.IOExecutionBytesReceived += other.IOExecutionBytesReceived;
            clone.IOExecutionBytesSent += other.IOExecutionBytesSent;
            clone.IOExecutionRoundTrips += other.IOExecutionRoundTrips;
            clone.IOExecutionRowCount += other.IOExecutionRowCount;

            if (!clone.FirstIOExecutionDateUtc.HasValue)
            {
                clone.FirstIOExecutionDateUtc = other.FirstIOExecutionDateUtc;
            }
            else
            {
                // A lifted comparison with a null date is false, so a null date in other never
                // replaces a set one. The earlier of two dates is kept.
                if (clone.FirstIOExecutionDateUtc > other.FirstIOExecutionDateUtc)
                    clone.FirstIOExecutionDateUtc = other.FirstIOExecutionDateUtc;
            }

            if (!clone.LastIOExecutionDateUtc.HasValue)
            {
                clone.LastIOExecutionDateUtc = other.LastIOExecutionDateUtc;
            }
            else
            {
                // Same null rule as above. The later of the two last dates is kept.
                if (clone.LastIOExecutionDateUtc < other.LastIOExecutionDateUtc)
                    clone.LastIOExecutionDateUtc = other.LastIOExecutionDateUtc;
            }
        }

        return
          clone;
    }
}
