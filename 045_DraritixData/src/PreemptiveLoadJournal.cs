using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Het journaal van gelezen objecten: welke objecten wanneer gelezen werden, als grond voor de kans dat zij
/// opnieuw gelezen worden.
/// </summary>
public sealed class PreemptiveLoadJournal
{
    /// <summary>
    /// The three weights add up to 1.0, so the Math.Min cap only matters if the weights change.
    /// </summary>
    private const double WEIGHT_SAME_DAY_IN_PREVIOUS_WEEK = 0.5;
    private const double WEIGHT_SAME_DAY_IN_PREVIOUS_MONTH = 0.3;
    private const double WEIGHT_SAME_DAY_IN_WEEK_AFTER_CANCELLATION_KEY_MONTH_DAY = 0.2;
    /// <summary>
    /// Used as days, not weeks: nowUtc.AddDays(-7).
    /// </summary>
    private const double PARKING_WEEKS = 7;
    /// <summary>
    /// Bewaartermijn in dagen: oudere waarnemingen worden bij het toevoegen niet opgenomen.
    /// </summary>
    private const double AGING_CAP_DAYS = 8;

    private readonly object _syncRoot = new();
    private readonly List<PreemptiveLoadJournalEntry> _entries = new();
    private DateTime? _loadedUtc;

    /// <summary>Moment waarop voor het laatst waarnemingen toegevoegd werden.</summary>
    public DateTime? LoadedUtc
    {
        get => _loadedUtc;
        private set => _loadedUtc = value;
    }

    public int Count
    {
        get
        {
            lock (_syncRoot)
            {
                return _entries.Count;
            }
        }
    }

    /// <returns>Het aantal vermeldingen na het toevoegen. Vermeldingen buiten de bewaartermijn worden overgeslagen.</returns>
    public int Add(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<PreemptiveLoadJournalEntry> entriesToAdd)
    {
        if (entriesToAdd is null)
        {
            return Count;
        }

        // The cutoff is taken once before the lock, so every entry in one call is judged against
        // the same moment.
        DateTime oldestAcceptable = DateTime.UtcNow.AddDays(-AGING_CAP_DAYS);

        lock (_syncRoot)
        {
            foreach (PreemptiveLoadJournalEntry entry in entriesToAdd)
            {
                if (entry is null ||
                    entry.OccurredUtc < oldestAcceptable)
                {
                    continue;
                }

                _entries.Add(entry);
            }

            // Set even when no entry was accepted, so it marks the last Add call rather than the
            // last accepted entry.
            LoadedUtc = DateTime.UtcNow;

            return _entries.Count;
        }
    }

    /// <summary>
    /// De kans dat het object in het onderhavige venster gelezen wordt.
    ///
    /// Een gewicht wordt toegevoegd als er een waarneming is:
    /// - binnen het venster rond hetzelfde moment een dag eerder;
    /// - binnen het venster rond hetzelfde moment een week eerder;
    /// - ergens in de afgelopen week.
    /// </summary>
    public double GetProbability(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition? objectDefinition,
        string? partitionCode,
        DateTime nowUtc,
        double windowMin)
    {
        if (objectDefinition is null)
        {
            return 0;
        }

        List<PreemptiveLoadJournalEntry> matching;

        lock (_syncRoot)
        {
            // Matches are copied under the lock so the weighting below runs without holding it.
            matching = _entries
                .Where(e => Matches(e, objectDefinition, partitionCode))
                .ToList();
        }

        if (matching.Count == 0)
        {
            return 0;
        }

        // Zero or negative minutes fall back to 60. Example: windowMin 30 accepts reads within ±30
        // minutes of the reference moment.
        var window = TimeSpan.FromMinutes(windowMin > 0 ? windowMin : 60);

        // Despite the name, the reference is one day earlier. Example: now Tue 09:00, window 60, a
        // read Mon 08:20 adds 0.5.
        bool sameWeekdayPreviousWeek = matching.Any(e =>
            Near(e.OccurredUtc, nowUtc.AddDays(-1), window));

        bool sameWeekdayPreviousMonth = matching.Any(e =>
            Near(e.OccurredUtc, nowUtc.AddDays(-PARKING_WEEKS), window));

        // Any read within the last 7 days adds 0.2, so any recent match gives at least 0.2.
        bool cancellationKeyWeekDayDayMonthInWeekAfter = matching.Any(e =>
            e.OccurredUtc >= nowUtc.AddDays(-PARKING_WEEKS));

        double probability =
            (sameWeekdayPreviousWeek ? WEIGHT_SAME_DAY_IN_PREVIOUS_WEEK : 0) +
            (sameWeekdayPreviousMonth ? WEIGHT_SAME_DAY_IN_PREVIOUS_MONTH : 0) +
            (cancellationKeyWeekDayDayMonthInWeekAfter ? WEIGHT_SAME_DAY_IN_WEEK_AFTER_CANCELLATION_KEY_MONTH_DAY : 0);

        return Math.Min(1.0, probability);
    }

    public void Clear(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (_syncRoot)
        {
            _entries.Clear();
            LoadedUtc = null;
        }
    }

    private static bool Matches(
        PreemptiveLoadJournalEntry entry,
        ObjectDefinition objectDefinition,
        string? partitionCode)
    {
        if (!string.Equals(entry.TableName, objectDefinition.TableName, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!string.IsNullOrEmpty(entry.SchemaName) &&
            !string.Equals(entry.SchemaName, objectDefinition.SchemaName, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!string.IsNullOrEmpty(entry.CatalogName) &&
            !string.Equals(entry.CatalogName, objectDefinition.CatalogName, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // A missing partition code on either side matches any partition.
        if (!string.IsNullOrEmpty(partitionCode) &&
            !string.IsNullOrEmpty(entry.PartitionCode) &&
            !string.Equals(entry.PartitionCode, partitionCode, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        return true;
    }

    private static bool Near(
        DateTime a,
        DateTime b,
        TimeSpan window)
    {
        // Duration makes the comparison symmetric, so reads before and after the reference moment
        // both count.
        return (a - b).Duration() <= window;
    }
}
