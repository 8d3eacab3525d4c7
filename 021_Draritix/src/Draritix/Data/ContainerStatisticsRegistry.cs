using System.Collections.Concurrent;

namespace Draritix.Data
{
    /// <summary>
    /// Immutable statistics snapshot of one container. Times are in milliseconds.
    /// Minimum/maximum were dropped: in the previous overview they were effectively
    /// noise (pool wait minimum 0 – mostly rentals without contention).
    /// </summary>
    public readonly record struct ContainerFigures(
        long Count,
        double PoolWaitMeanMs, double PoolWaitStandardDeviationMs,
        double ToFirstRowMeanMs, double ToFirstRowStandardDeviationMs,
        double FetchWaitMeanMs,
        double DurationMeanMs, double DurationStandardDeviationMs,
        double RowsMean);

    /// <summary>
    /// Statistics per container (provider/alias). Bounded: once the maximum number of
    /// distinct containers is reached, combinations that grow are dropped, because a
    /// new container is re-created on every call and storing/printing those empty
    /// containers costs more than it yields.
    /// </summary>
    public sealed class ContainerStatisticsRegistry(int maximumContainers)
    {
        private readonly ConcurrentDictionary<(string, string), Accumulators> _statistics = new();

        public bool Add(
            string providerName, string providerAlias,
            double poolWaitMs, double toFirstRowMs, double fetchWaitMs, double durationMs, long rows)
        {
            var key = (providerName, providerAlias);

            // Only grow (new containers) within the bound; existing ones keep updating.
            if (!_statistics.TryGetValue(key, out var accumulators))
            {
                // Past the bound a sample for a new key is dropped and false returned, while
                // existing keys still update. The check and the add are separate steps, not one
                // atomic step.
                if (_statistics.Count >= maximumContainers) return false;
                // GetOrAdd ensures callers racing on the same new key share one Accumulators
                // instance, so no sample lands in an orphaned object.
                accumulators = _statistics.GetOrAdd(key, _ => new Accumulators());
            }

            // Non-blocking: if another thread is currently printing the statistics overview the
            // accumulators are enumerated. Simply waiting there would delay the very first
            // provider load by seconds while the singleton statistics are persisted, which made
            // any time limit on the load flaky. In that rare case the sample is dropped instead –
            // statistics are an overview, not an accounting.
            if (!Monitor.TryEnter(accumulators))
            {
                // False here means the same as at the bound: the sample was not recorded.
                return false;
            }

            try
            {
                // NaN marks a phase that was not measured. Skipping it keeps the mean from turning
                // NaN, so this accumulator may hold fewer samples than Duration.
                if (!double.IsNaN(poolWaitMs))
                {
                    accumulators.PoolWait.Add(poolWaitMs);
                }

                if (!double.IsNaN(toFirstRowMs))
                {
                    accumulators.ToFirstRow.Add(toFirstRowMs);
                }

                if (!double.IsNaN(fetchWaitMs))
                {
                    accumulators.FetchWait.Add(fetchWaitMs);
                }

                // Duration and Rows receive every accepted sample, which is why Get reports
                // Duration.Count as the container count.
                accumulators.Duration.Add(durationMs);
                accumulators.Rows.Add(rows);
            }
            finally
            {
                Monitor.Exit(accumulators);
            }

            return true;
        }

        /// <summary>All containers with their figures, deterministic order (provider, then alias).</summary>
        public IReadOnlyList<(string ProviderName, string ProviderAlias, ContainerFigures Figures)> GetAll()
        {
            var containers = new List<(string, string, ContainerFigures)>();
            // Keys is a snapshot, so containers added meanwhile may be missing. Ordinal comparison
            // keeps the order independent of culture.
            foreach (var key in _statistics.Keys.OrderBy(_k => _k.Item1, StringComparer.Ordinal)
                         .ThenBy(_k => _k.Item2, StringComparer.Ordinal))
            {
                var figures = Get(key.Item1, key.Item2);
                if (figures is not null) containers.Add((key.Item1, key.Item2, figures.Value));
            }

            return containers;
        }

        /// <summary>
        /// Snapshot for one container while holding the lock, so concurrent updates
        /// cannot tear counts/means while a statistics overview is printed.
        /// </summary>
        public ContainerFigures? Get(string providerName, string providerAlias)
        {
            if (!_statistics.TryGetValue((providerName, providerAlias), out var accumulators))
            {
                return null;
            }

            // This is the same monitor Add enters with TryEnter, so Add calls made while the
            // snapshot is taken drop their samples rather than wait.
            lock (accumulators)
            {
                return new ContainerFigures(
                    accumulators.Duration.Count,
                    accumulators.PoolWait.Mean,
                    accumulators.PoolWait.StandardDeviation,
                    accumulators.ToFirstRow.Mean,
                    accumulators.ToFirstRow.StandardDeviation,
                    accumulators.FetchWait.Mean,
                    accumulators.Duration.Mean,
                    accumulators.Duration.StandardDeviation,
                    accumulators.Rows.Mean);
            }
        }

        /// <summary>
        /// Each instance is also the lock object guarding its own statistics. All reads and writes
        /// of these fields must hold it.
        /// </summary>
        private sealed class Accumulators
        {
            public readonly RunningStatistic PoolWait = new();
            public readonly RunningStatistic ToFirstRow = new();
            public readonly RunningStatistic FetchWait = new();
            public readonly RunningStatistic Duration = new();
            public readonly RunningStatistic Rows = new();
        }
    }
}
