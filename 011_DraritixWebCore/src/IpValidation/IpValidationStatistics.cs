using System;

#nullable enable

namespace Draritix.Web.Core.IpValidation
{
    /// <summary>
    /// Snapshot of IP validation counters and cache state.
    /// </summary>
    /// <param name="MemoryHits">Responses reused from the memory cache.</param>
    /// <param name="Loads">Responses loaded from the backing store.</param>
    /// <param name="InsightsLoads">Responses loaded from the backing store and resolved via MaxMind Insights.</param>
    /// <param name="LocalDecisive">Requests resolved by the learned network tier, without any backing-store query.</param>
    /// <param name="MaxMindCountryQueries">Country Web Service queries sent to the backing store.</param>
    /// <param name="MaxMindInsightsQueries">MaxMind Insights queries sent to the backing store.</param>
    /// <param name="MaxMindInsightsSkipped">Country-service lookups which skipped Insights because the query budget was close to exhaustion.</param>
    /// <param name="MemoryCacheEntries">Responses in the memory cache.</param>
    /// <param name="LearnedCountryNetworks">Networks known to resolve correctly from their Country Web Service data alone.</param>
    /// <param name="LearnedInsightsNetworks">Networks resolving to <see cref="ValidateResult.INVALID" /> which nevertheless need Insights data, per the Country Web Service.</param>
    /// <param name="InsightsLeft">Insights queries left in the current budget, if known from an Insights response.</param>
    /// <param name="InsightsLeftUtc">Insights-left samples must not be older than this.</param>
    /// <param name="InsufficientFundsUtc">Insights resolution is skipped until this time, if set.</param>
    /// <param name="LowBudgetInsightsQueries">Queries skipped since <paramref name="InsightsLeft" /> dropped below the configured threshold.</param>
    public sealed record IpValidationStatistics(
        long MemoryHits,
        long Loads,
        long InsightsLoads,
        long LocalDecisive,
        long MaxMindCountryQueries,
        long MaxMindInsightsQueries,
        long MaxMindInsightsSkipped,
        int MemoryCacheEntries,
        int LearnedCountryNetworks,
        int LearnedInsightsNetworks,
        long? InsightsLeft,
        DateTime? InsightsLeftUtc,
        DateTime? InsufficientFundsUtc,
        int LowBudgetInsightsQueries);
}
