namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// A snapshot of the external call journal of one service. Retrieving it does not alter the journal.
/// </summary>
/// <param name="Service">The name of the service which journalled the calls, e.g. Webservice.</param>
/// <param name="CallsSinceStart">The number of calls since the service started.</param>
/// <param name="Recent">The most recent calls, most recent first.</param>
/// <param name="Hours">The hours of the journal horizon, most recent hour last, including the empty hours.</param>
public sealed record ExternalCallJournalSnapshot(string Service, long CallsSinceStart, IReadOnlyList<ExternalCall> Recent, IReadOnlyList<ExternalCallHour> Hours)
{
    /// <summary>
    /// The number of calls within the journal horizon.
    /// </summary>
    public long Calls => Hours.Sum(it => it.Calls);

    /// <summary>
    /// The number of failed calls within the journal horizon.
    /// </summary>
    public long Failures => Hours.Sum(it => it.Failures);

    /// <summary>
    /// The average duration of the calls within the journal horizon, empty when there are none.
    /// </summary>
    public double? AverageMs
    {
        get
        {
            double sum = 0;

            foreach (ExternalCallHour hour in Hours)
            {
                // Weights each hourly average by its number of calls, so the result is the average
                // over all calls rather than over hours; 2 calls of 10 ms and 8 calls of 20 ms
                // give 18, not 15.
                sum += hour.AverageMs * hour.Calls;
            }

            long calls = Calls;

            // Without calls there is no average, which also avoids dividing by zero.
            return calls == 0 ? null : sum / calls;
        }
    }

    /// <summary>
    /// The longest duration of the calls within the journal horizon, empty when there are none.
    /// </summary>
    public double? MaximumMs
    {
        get
        {
            double? maximum = null;

            foreach (ExternalCallHour hour in Hours)
            {
                // Empty hours carry a maximum of zero, so they are skipped; otherwise a zero could
                // stand for a maximum that never occurred.
                if (hour.Calls > 0 && (maximum is null || hour.MaximumMs > maximum))
                {
                    maximum = hour.MaximumMs;
                }
            }

            return maximum;
        }
    }
}
