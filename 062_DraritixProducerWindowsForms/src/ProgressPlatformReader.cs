/*
 * Turns the slot-based rate limiters of the data providers behind a statement into progress
 * limiters, and tells whether that statement's provider supports partitions. Both public methods
 * take the active providers in preference order and keep only those that match the statement by
 * data container alias, or by name when the provider has no alias. ReadLimiters adds one entry for
 * each non-partition limiter and folds all partition limiters into a single entry at the end. No
 * state is kept between calls.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Reads the named rate limiters from the data source provider backing the statement.
    /// </summary>
    public sealed class ProgressPlatformReader
        : IProgressPlatformReader
    {
        /// <inheritdoc />
        public IReadOnlyList<ProgressLimiter> ReadLimiters(GlobalState owner, ExecutionOptions executionOptions, string dataContainerAlias, string providerName)
        {
            var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

            // The preference order here sets the order of the returned non-partition limiters.
            var providers = connectionManager.GetActiveDataProvidersSortedByPreference(owner, executionOptions);
            var platformLimiters = new List<ProgressLimiter>();

            // Collects every partition limiter across all matching providers, and the counter
            // feeds the final label.
            ProgressLimiter partitionAggregate = null;
            var partitionLimiterCount = 0;

            foreach (var provider in providers)
            {
                // Example: with alias "sales", a provider whose alias is "Sales" matches, but one
                // with no alias never matches, even when its name equals providerName.
                if (!ProviderBacksStatement(provider, dataContainerAlias, providerName))
                {
                    continue;
                }

                foreach (var slotBasedRateLimit in provider.GetSlotBasedRateLimiters(owner, executionOptions))
                {
                    // Any type other than Partition or Platform is shown with the Other scope.
                    var scope =
                        slotBasedRateLimit.Type == SlotbasedRateLimitType.Partition
                            ? ProgressLimiterScope.Partition
                            : slotBasedRateLimit.Type == SlotbasedRateLimitType.Platform
                                ? ProgressLimiterScope.SystemWide
                                : ProgressLimiterScope.Other;

                    // A concurrent repartitioning of N partitions registers N identical limiters; aggregate them
                    // into one progress limiter rather than listing each partition separately.
                    if (scope == ProgressLimiterScope.Partition)
                    {
                        partitionLimiterCount++;

                        if (partitionAggregate == null)
                        {
                            // Only the first partition limiter sets the period and allowance, and
                            // later ones add only to the usage and sleep totals. For example, 1500
                            // ms becomes 1.5 s through floating-point division.
                            partitionAggregate =
                                new ProgressLimiter
                                {
                                    Label = DataContext.Current.Translations.fenladex_querytool_progress_limiter_per_partition,
                                    Scope = ProgressLimiterScope.Partition,
                                    PeriodSeconds = slotBasedRateLimit.DurationPeriodMs / 1000.0,
                                    Allowance = slotBasedRateLimit.NumberOfSlotsInPeriod
                                };
                        }

                        // Usage takes the highest value, but sleeps are summed. For example, hits
                        // of 2, 5 and 3 give Used 5, while sleep counts of 1, 0 and 2 give 3.
                        partitionAggregate.Used = Math.Max(partitionAggregate.Used, slotBasedRateLimit.SlotsHit);
                        partitionAggregate.SleepCount += slotBasedRateLimit.TotalSleepCnt;
                        partitionAggregate.SleepMs += slotBasedRateLimit.TotalSleepDurationMs;

                        continue;
                    }

                    // Each non-partition limiter becomes its own entry, with its counters copied
                    // as they are.
                    platformLimiters.Add(
                        new ProgressLimiter
                        {
                            Label = FormatLimiterLabel(owner, executionOptions, slotBasedRateLimit),
                            Scope = scope,
                            PeriodSeconds = slotBasedRateLimit.DurationPeriodMs / 1000.0,
                            Allowance = slotBasedRateLimit.NumberOfSlotsInPeriod,
                            Used = slotBasedRateLimit.SlotsHit,
                            SleepCount = slotBasedRateLimit.TotalSleepCnt,
                            SleepMs = slotBasedRateLimit.TotalSleepDurationMs
                        });
                }
            }

            if (partitionAggregate != null)
            {
                // Replaces the provisional label with one that includes the number of merged
                // partition limiters.
                partitionAggregate.Label = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_querytool_progress_limiter_per_partition_par1,
                    partitionLimiterCount);
                // Added after the loop, so the partition aggregate is always the last entry.
                platformLimiters.Add(partitionAggregate);
            }

            // Empty when no provider matches or the matching providers have no limiters.
            return platformLimiters;
        }

        /// <inheritdoc />
        public bool SupportsPartitions(
            GlobalState owner, ExecutionOptions executionOptions, string dataContainerAlias, string providerName)
        {
            // With nothing to match on, it returns false without asking the connection manager.
            if (string.IsNullOrEmpty(dataContainerAlias) && string.IsNullOrEmpty(providerName))
            {
                return false;
            }

            var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

            var providers = connectionManager.GetActiveDataProvidersSortedByPreference(owner, executionOptions);

            foreach (var provider in providers)
            {
                // Uses the same match as ProviderBacksStatement, written out inline.
                if (!(!string.IsNullOrEmpty(dataContainerAlias)
                        && string.Equals(provider.DataContainerAlias, dataContainerAlias, StringComparison.OrdinalIgnoreCase)
                      || (string.IsNullOrEmpty(provider.DataContainerAlias)
                          && string.Equals(provider.Name, providerName, StringComparison.OrdinalIgnoreCase))))
                {
                    continue;
                }

                // The first matching provider in preference order decides, and later providers are
                // not consulted.
                return
                    provider.SupportsPartitions;
            }

            return false;
        }

        /// <summary>
        /// Whether the provider backs the statement: matched on data container alias, or on provider name when
        /// the provider has no data container alias.
        /// </summary>
        private static bool ProviderBacksStatement(IDataProvider provider, string dataContainerAlias, string providerName)
        {
            // Because && binds tighter than ||, this reads as (alias given and aliases equal) or
            // (provider has no alias and names equal), with both comparisons ignoring case.
            return !string.IsNullOrEmpty(dataContainerAlias) && string.Equals(provider.DataContainerAlias, dataContainerAlias, StringComparison.OrdinalIgnoreCase)
                   || (string.IsNullOrEmpty(provider.DataContainerAlias) && string.Equals(provider.Name, providerName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A readable label for a rate limiter: an explicit provider label when present, otherwise the limiter code,
        /// of which only the part after the last '-' is kept for a partition rate limiter.
        /// </summary>
        private static string FormatLimiterLabel(GlobalState owner, ExecutionOptions executionOptions, SlotbasedRateLimit slotBasedRateLimit)
        {
            if (!string.IsNullOrEmpty(slotBasedRateLimit.Label))
            {
                return slotBasedRateLimit.Label;
            }

            // A null code is treated as empty, so the string calls below cannot fail on it.
            var code = slotBasedRateLimit.Code ?? string.Empty;

            if (slotBasedRateLimit.Type != SlotbasedRateLimitType.Partition)
            {
                return code;
            }

            // For example, "api-orders" gives "orders", while "api-" (trailing dash) and "orders"
            // (no dash) are returned whole.
            var dashIndex = code.LastIndexOf('-');

            if (dashIndex < 0 || dashIndex >= code.Length - 1)
            {
                return code;
            }

            return code.Substring(dashIndex + 1);
        }
    }
}
