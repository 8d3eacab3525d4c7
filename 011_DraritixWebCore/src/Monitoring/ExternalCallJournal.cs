using System.Collections.Concurrent;
using System.Diagnostics;

using Draritix.Basics;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The journal of external calls of this process. Calls only originate inside a service, therefore the journal is
/// kept per service. Retrieving the journal does not alter it.
/// </summary>
public sealed class ExternalCallJournal
{
    private static readonly ConcurrentDictionary<string, ExternalCallJournal> journals = new ConcurrentDictionary<string, ExternalCallJournal>(StringComparer.Ordinal);

    /// <summary>
    /// The maximum number of remembered recent calls per service.
    /// </summary>
    public const int MAX_RECENT = 50;

    /// <summary>
    /// The number of hours of calls per service; strictly at least one day, in order to measure averages over periods
    /// of up to one day.
    /// </summary>
    public const int HORIZON_HOURS = 24;

    /// <summary>
    /// The maximum length of the text of a remembered call.
    /// </summary>
    public const int MAX_TEXT_LENGTH = 200;

    private readonly object locker = new object();

    private readonly ExternalCall[] recent = new ExternalCall[MAX_RECENT];

    private readonly Hour[] hours = new Hour[HORIZON_HOURS];

    private int nextRecent;

    private long callsSinceStart;

    private ExternalCallJournal(string service)
    {
        Service = service;

        for (int pos = 0; pos < HORIZON_HOURS; pos++)
        {
            // Marks every slot as unused, since hour number zero is a valid hour and would
            // otherwise match the default.
            hours[pos].Number = -1;
        }
    }

    /// <summary>
    /// The name of the service which uses this journal, e.g. Webservice.
    /// </summary>
    public string Service { get; }

    /// <summary>
    /// The journal of the indicated service, created empty at first use.
    /// </summary>
    public static ExternalCallJournal Of(string service)
    {
        ArgumentNullException.ThrowIfNull(service);

        // The factory may run more than once under contention, but only one journal per service
        // name is kept.
        return journals.GetOrAdd(service, _s => new ExternalCallJournal(_s));
    }

    /// <summary>
    /// The marker of the start of an external call, which <see cref="Record"/> needs in order to measure the duration
    /// of the call.
    /// </summary>
    public static (DateTime StartedUtc, long StartTimestamp) Start()
    {
        return (DateTime.UtcNow, Stopwatch.GetTimestamp());
    }

    /// <summary>
    /// The outcome of a failed external call, i.e. its type name and message.
    /// </summary>
    public static string OutcomeOf(Exception exception)
    {
        ArgumentNullException.ThrowIfNull(exception);

        return exception.GetType().Name + ": " + exception.Message;
    }

    /// <summary>
    /// Remembers an external call against the indicated start marker.
    /// </summary>
    public void Record((DateTime StartedUtc, long StartTimestamp) start, string subject, string outcome, bool failed)
    {
        // Measured before the lock, so waiting for the lock does not count towards the duration.
        double durationMs = Stopwatch.GetElapsedTime(start.StartTimestamp).TotalMilliseconds;

        ExternalCall call = new ExternalCall(start.StartedUtc, (subject ?? "-").CutOutWithEllipsis(MAX_TEXT_LENGTH), (outcome ?? "-").CutOutWithEllipsis(MAX_TEXT_LENGTH), failed, durationMs);

        // The call is counted in the hour it started, even when it ends in a later hour.
        long hourNumber = HourNumber(start.StartedUtc);

        lock (locker)
        {
            recent[nextRecent] = call;

            // Overwrites the oldest call once MAX_RECENT calls have been remembered.
            nextRecent = (nextRecent + 1) % MAX_RECENT;

            callsSinceStart++;

            // Ring of hours indexed by absolute hour number modulo the horizon; hour 100 and hour
            // 124 share slot 4.
            ref Hour hour = ref hours[hourNumber % HORIZON_HOURS];

            // A slot still holding an hour a day or more older is reset before counting, so stale
            // counters never mix into the current hour.
            if (hour.Number != hourNumber)
            {
                hour = new Hour { Number = hourNumber };
            }

            hour.Calls++;

            hour.Failures += failed ? 1 : 0;

            hour.SumMs += durationMs;

            hour.MaximumMs = Math.Max(hour.MaximumMs, durationMs);
        }
    }

    /// <summary>
    /// A snapshot of the journal at the indicated moment. Retrieving the journal does not alter it.
    /// </summary>
    public ExternalCallJournalSnapshot Snapshot(DateTime nowUtc)
    {
        long nowHour = HourNumber(nowUtc);

        List<ExternalCall> snapshotRecent = new List<ExternalCall>(MAX_RECENT);

        List<ExternalCallHour> snapshotHours = new List<ExternalCallHour>(HORIZON_HOURS);

        long snapshotCallsSinceStart;

        lock (locker)
        {
            snapshotCallsSinceStart = callsSinceStart;

            for (int n = 1 ; n <= MAX_RECENT ; n++)
            {
                // Walks backwards from the newest entry; adding MAX_RECENT keeps the index
                // non-negative, e.g. nextRecent 0 and n 1 give slot 49.
                ExternalCall call = recent[(nextRecent - n + MAX_RECENT) % MAX_RECENT];

                // Slots stay null until the ring has been filled once.
                if (call is not null)
                {
                    snapshotRecent.Add(call);
                }
            }

            // Walks the last HORIZON_HOURS hour numbers oldest first, so the snapshot lists every
            // hour in order, even those whose slot was never written.
            for (long number = nowHour - HORIZON_HOURS + 1 ; number <= nowHour ; number++)
            {
                Hour hour = hours[number % HORIZON_HOURS];

                // A slot whose number differs belongs to an older hour or is unused, and counts as
                // empty.
                bool filled = hour.Number == number && hour.Calls > 0;

                snapshotHours.Add(new ExternalCallHour(
                    new DateTime(number * TimeSpan.TicksPerHour, DateTimeKind.Utc),
                    filled ? hour.Calls : 0,

                    // The hours of a period without any call become zeroes.
                    filled ? hour.Failures : 0,
                    filled ? hour.SumMs / hour.Calls : 0,
                    filled ? hour.MaximumMs : 0));
            }
        }

        return new ExternalCallJournalSnapshot(Service, snapshotCallsSinceStart, snapshotRecent, snapshotHours);
    }

    /// <summary>
    /// The absolute number of the hour which contains the indicated moment.
    /// </summary>
    private static long HourNumber(DateTime utc)
    {
        // Hour numbers count whole hours since DateTime.MinValue, so they grow steadily and are
        // never negative for valid moments.
        return utc.Ticks / TimeSpan.TicksPerHour;
    }

    private struct Hour
    {
        public long Number;

        public long Calls;

        public long Failures;

        public double SumMs;

        public double MaximumMs;
    }
}
