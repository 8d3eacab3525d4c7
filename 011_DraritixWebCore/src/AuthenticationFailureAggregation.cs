using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
///     Aggregates recent authentication failures per client IP address and per customer account.
///     A record is purged when it is one hour old.
/// </summary>
public static class AuthenticationFailureAggregation
{
    /// <summary>
    ///     Threshold of distinct accounts failing from one address within the window above which a
    ///     security event is registered (itgenach138).
    /// </summary>
    internal const int ElevatedAccountThreshold = 10;

    /// <summary>
    ///     Threshold of distinct addresses failing for one account within the window above which a
    ///     security event is registered (itgenach139).
    /// </summary>
    internal const int ElevatedIpAddressThreshold = 10;

    /// <summary>
    ///     Failure count for a single tracked entry within the window above which a security event
    ///     is registered.
    /// </summary>
    internal const int ElevatedFailureThreshold = 100;

    /// <summary>
    ///     Upper limit of tracked address or account entries; when exceeded, already expired entries
    ///     are purged first and the dictionary is then cleared to cap memory consumption under attack.
    /// </summary>
    private const int MaximumTrackedEntries = 10_000;

    /// <summary>
    ///     Upper limit of distinct counterpart values tracked per entry.
    /// </summary>
    private const int MaximumTrackedValuesPerEntry = 1_000;

    private const string UnknownIpAddress = "unknown";

    /// <summary>
    /// Keys are compared ordinally, so addresses must already be in one textual form to share an
    /// entry.
    /// </summary>
    private static readonly ConcurrentDictionary<string, FailureRecord> _hasFailedAuthenticationsByIpAddress = new(StringComparer.Ordinal);

    private static readonly ConcurrentDictionary<string, FailureRecord> _hasFailedAuthenticationsByAccount = new(StringComparer.Ordinal);

    internal static readonly TimeSpan _hasFailureWindow = TimeSpan.FromHours(1);

    /// <summary>
    ///     Snapshot of the current open aggregations.
    /// </summary>
    /// <param name="top">Maximum number of items to return.</param>
    public static (
        int OpenIpAddressAggregations,
        int OpenAccountAggregations,
        int FailuresInWindow,
        IReadOnlyList<(
            string Key,
            int FailureCount,
            int DistinctCounterparts,
            DateTime StartedAtUtc)> TopIpAddresses) Snapshot(int top)
    {
        var utcNow = DateTime.UtcNow;

        var byIpAddress = new List<(
            string Key,
            int FailureCount,
            int DistinctCounterparts,
            DateTime StartedAtUtc)>();

        var failures = 0;
        var openAccounts = 0;

        foreach (var kvp in _hasFailedAuthenticationsByIpAddress)
        {
            // Expired records are skipped but not removed here; they are only removed when pruning
            // runs or when their key fails again.
            if (utcNow - kvp.Value.StartedAtUtc >= _hasFailureWindow)
            {
                continue;
            }

            // The lock matches the one taken while counting, so the failure count and distinct
            // count are read consistently.
            lock (kvp.Value)
            {
                byIpAddress.Add((kvp.Key, kvp.Value.FailureCount, kvp.Value.DistinctCounterparts.Count, kvp.Value.StartedAtUtc));

                // Failures are summed from the account records only, since every failure is
                // counted there once, while server addresses are not tracked here.
            }
        }

        foreach (var kvp in _hasFailedAuthenticationsByAccount)
        {
            if (utcNow - kvp.Value.StartedAtUtc >= _hasFailureWindow)
            {
                continue;
            }

            openAccounts++;

            lock (kvp.Value)
            {
                failures += kvp.Value.FailureCount;
            }
        }

        // A negative top yields an empty list instead of an exception from Take.
        var topIpAddresses = byIpAddress
            .OrderByDescending(_a => _a.FailureCount)
            .Take(Math.Max(0, top))
            .ToList();

        // The first count covers only unexpired address entries, not every entry in the
        // dictionary.
        return (byIpAddress.Count, openAccounts, failures, topIpAddresses);
    }

    /// <summary>
    ///     Registers an authentication failure from the client IP address of the execution.
    ///     Failures from a server address of Draritix are not aggregated per IP address.
    /// </summary>
    /// <param name="accountName">Account name the authentication failed for.</param>
    /// <param name="originCode">Origin code of failed authentications.</param>
    /// <param name="owner">Owner of executions.</param>
    /// <param name="executionOptions">Execution options to determine client IP address.</param>
    public static void RecordFailure(GlobalState owner, ExecutionOptions executionOptions, string? accountName, string originCode)
    {
        var endUserIpAddress = EndUserIpAddressForwarding.GetEndUserIpV6Address(executionOptions);
        // All failures whose client address cannot be determined share the one key "unknown".
        var endUserIpAddressString = endUserIpAddress?.ToString()
                                     ?? UnknownIpAddress;

        // Null or whitespace account names all share one empty key; others are trimmed and
        // lower-cased so case variants count as the same account.
        var normalizedAccount = NormalizeAccount(accountName);
        var utcNow = DateTime.UtcNow;

        // Failures from a server address are still counted per account, but never per address, so
        // such an address cannot trip the per-address threshold.
        var isNotFromDraritixServer = !NetworkUtility.IsDraritixServerIpAddress(owner, executionOptions, endUserIpAddress);

        (int FailureCount, int DistinctCounterparts, bool HasJustExceededThresholds) ipAddressAggregation = isNotFromDraritixServer
                                                                                                                 ? TrackThresholdsExceeded(_hasFailedAuthenticationsByIpAddress, endUserIpAddressString, normalizedAccount, utcNow, ElevatedAccountThreshold)
                                                                                                                 : (0, 0, false);

        // For the account key the counterpart is the address, the reverse of the per-address call
        // above.
        var accountAggregation = TrackThresholdsExceeded(_hasFailedAuthenticationsByAccount, normalizedAccount, endUserIpAddressString, utcNow, ElevatedIpAddressThreshold);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Failed log-on from '{endUserIpAddressString}' due to {originCode}: within the hour {ipAddressAggregation.FailureCount:N0} failures for {ipAddressAggregation.DistinctCounterparts:N0} accounts from this address, {accountAggregation.FailureCount:N0} failures from {accountAggregation.DistinctCounterparts:N0} addresses for this account.",
            "itgenach091",
            LoggingLevel.Info,
            counter: ipAddressAggregation.FailureCount,
            label: originCode,
            label2: ipAddressAggregation.DistinctCounterparts,
            label3: accountAggregation.DistinctCounterparts,
            account: normalizedAccount,
            ipAddress: endUserIpAddress
        );

        if (ipAddressAggregation.HasJustExceededThresholds)
        {
            var message = $"Address '{endUserIpAddressString}' failed to log on {ipAddressAggregation.FailureCount:N0} times for {ipAddressAggregation.DistinctCounterparts:N0} accounts within one hour, the last due to {originCode}.";

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message,
                "itgenach138",
                LoggingLevel.Info,
                counter: ipAddressAggregation.FailureCount,
                label: ipAddressAggregation.DistinctCounterparts,
                ipAddress: endUserIpAddress
            );

            // The address string is passed as the subject of the event, and no account is
            // attached.
            SecurityEventRegistration.Register(owner, executionOptions, "itgenach092", message, endUserIpAddressString, ipAddressAggregation.FailureCount, null);
        }

        if (accountAggregation.HasJustExceededThresholds)
        {
            var message = $"An account failed to log on {accountAggregation.FailureCount:N0} times from {accountAggregation.DistinctCounterparts:N0} addresses within one hour, the last from '{endUserIpAddressString}' due to {originCode}.";

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message,
                "itgenach139",
                LoggingLevel.Info,
                account: normalizedAccount,
                counter: accountAggregation.FailureCount,
                label: accountAggregation.DistinctCounterparts,
                ipAddress: endUserIpAddress
            );

            // The normalized account is passed both as the subject and as the account of the
            // event.
            SecurityEventRegistration.Register(owner, executionOptions, "itgenach093", message, normalizedAccount, accountAggregation.FailureCount, normalizedAccount);
        }
    }

    /// <summary>
    ///     Counts a failure for a tracked key and the distinct number of counterpart values.
    /// </summary>
    internal static (int FailureCount, int DistinctCounterparts, bool HasJustExceededThresholds) TrackThresholdsExceeded(ConcurrentDictionary<string, FailureRecord> p_coll, string key, string counterpartValue, DateTime utcNow, int thresholdElevatedCounterparts)
    {
        // Pruning runs before adding, so the dictionary holds at most about 10,000 entries plus
        // those added concurrently.
        if (p_coll.Count > MaximumTrackedEntries)
        {
            // The expired entries are copied to a list first so the dictionary is not changed
            // while it is being enumerated. Removing by key and value leaves an entry in place if
            // another thread has replaced its record meanwhile.
            foreach (var kvp in p_coll.Where(_h => utcNow - _h.Value.StartedAtUtc >= _hasFailureWindow).ToList())
            {
                p_coll.TryRemove(kvp);
            }

            if (p_coll.Count > MaximumTrackedEntries)
            {
                // Clearing drops unexpired entries too, so their counts and reported flags restart
                // from zero.
                p_coll.Clear();
            }
        }

        // An expired record is replaced by a fresh one here rather than reset, so each window is
        // fixed from the first failure after expiry, not sliding. The replacement also clears
        // WasReported, so a key can raise a security event again once per hour at most.
        var record = p_coll.AddOrUpdate(
            key,
            _k => new(utcNow),
            (_m, _n) => utcNow - _n.StartedAtUtc >= _hasFailureWindow
                            ? new FailureRecord(utcNow)
                            : _n);

        // HashSet and the counters are not thread-safe; all reads and writes of a record's fields
        // are made under a lock on the record itself.
        lock (record)
        {
            record.FailureCount++;

            // Once 1,000 values are held, new values are ignored, so the distinct count stays at
            // 1,000 from then on while failures keep counting.
            if (record.DistinctCounterparts.Count < MaximumTrackedValuesPerEntry)
            {
                record.DistinctCounterparts.Add(counterpartValue);
            }

            // A record reports only once per window: when its distinct counterparts first exceed
            // the threshold (the 11st distinct account or address for a threshold of 10) or its
            // failures first exceed 100 (the 101st failure).
            var hasJustExceededThresholds = !record.WasReported && (record.DistinctCounterparts.Count > thresholdElevatedCounterparts ||
                                            record.FailureCount > ElevatedFailureThreshold);

            if (hasJustExceededThresholds)
            {
                record.WasReported = true;
            }

            return (record.FailureCount, record.DistinctCounterparts.Count, hasJustExceededThresholds);
        }
    }

    internal static string NormalizeAccount(string? accountName)
    {
        // Lower-casing uses the invariant culture so the key does not depend on the server's
        // culture.
        return string.IsNullOrWhiteSpace(accountName) ? string.Empty : accountName.Trim().ToLowerInvariant();
    }

    internal sealed class FailureRecord
    {
        private readonly DateTime _startedAtUtc;

        private int _failureCount;

        private readonly HashSet<string> _distinctCounterparts = new(StringComparer.Ordinal);

        private bool _wasReported;

        public FailureRecord(DateTime timestampUtc)
        {
            _startedAtUtc = timestampUtc;
        }

        public DateTime StartedAtUtc => _startedAtUtc;

        public int FailureCount
        {
            get => _failureCount;
            set => _failureCount = value;
        }

        public HashSet<string> DistinctCounterparts => _distinctCounterparts;

        public bool WasReported
        {
            get => _wasReported;
            set => _wasReported = value;
        }
    }
}
