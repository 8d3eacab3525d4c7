using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Net.Sockets;
using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Keeps lists of IP addresses in memory and based on it determines whether they are on their list.
///
/// Used, among other things, for...
/// 1. Recognizing customers by their IP address, including their preferred language.
/// 2. Being included in a list of blocked IP addresses of the local or a remote Draritix API Server
///    (see <see cref="BlockedAddressEntry.UntilUtc"/>).
///
/// The in-memory state is immutable for reads: readers work on the current snapshot through a
/// volatile reference, while updaters build a new snapshot under a lock and publish it by swapping
/// that reference.
/// </summary>
public static class IpAddressLists {

    /* Containing current client IP addresses of customers. */
    private static volatile FrozenDictionary<System.Net.IPAddress, DateTime> cCustomerAddressesByValidUntilMoment = FrozenDictionary<System.Net.IPAddress, DateTime>.Empty;

    /* Containing blocked IP addresses outside our user base. */
    private static volatile FrozenDictionary<System.Net.IPAddress, BlockedAddressEntry> cBlockedAddressesByValidUntilMoment = FrozenDictionary<System.Net.IPAddress, BlockedAddressEntry>.Empty;

    /* Preferred language per IP address of the customer. */
    private static volatile FrozenDictionary<System.Net.IPAddress, string> cCustomerLanguageCodesByAddress = FrozenDictionary<System.Net.IPAddress, string>.Empty;

    // All updates; reads never take the lock.
    private static readonly object cUpdateLock = new object();

    // Number of attempts refused per IP address since start or after the block has expired.
    private static readonly ConcurrentDictionary<System.Net.IPAddress, Int64> cBlockedAttemptsByIpAddress = new ConcurrentDictionary<System.Net.IPAddress, Int64>();

    // One log message for the first refused attempt, one for every hundredth.
    internal const Int32 cLogEveryNthRefusedAttempt = 100;

    /// <summary>
    /// Canonical representation of an IP address for counting, to not wrongly count the same origin
    /// once as IPv4 and once as its IPv4-mapped IPv6 form.
    /// </summary>
    public static System.Net.IPAddress Normalize(System.Net.IPAddress ipAddress) {
        if (ipAddress.AddressFamily != AddressFamily.InterNetwork) {
            return ipAddress;
        }

        return ipAddress.MapToIPv6();
    }

    /// <summary>
    /// Determines whether the provided IP address is on the list of valid users (customers).
    /// </summary>
    public static Boolean IsCustomer(System.Net.IPAddress ipAddress, DateTime utcNow) {
        return cCustomerAddressesByValidUntilMoment.TryGetValue(Normalize(ipAddress), out DateTime validUntilMomentUtc)
            && validUntilMomentUtc > utcNow;
    }

    /// <summary>
    /// Language to use for a login from the provided IP address. <see langword="null"/> when the
    /// address is unknown or its entry has expired.
    /// </summary>
    public static string GetCustomerLanguageCode(System.Net.IPAddress ipAddress, DateTime utcNow) {
        System.Net.IPAddress normalized = Normalize(ipAddress);

        return cCustomerLanguageCodesByAddress.TryGetValue(normalized, out string languageCode)
            && cCustomerAddressesByValidUntilMoment.TryGetValue(normalized, out DateTime validUntilMomentUtc)
            && validUntilMomentUtc > utcNow
                ? languageCode
                : null;
    }

    /// <summary>
    /// Updates the preferred language per known IP address. When <paramref name="replace"/> is set
    /// the language list is replaced by the provided rows and IP addresses not part of it lose
    /// their language. Otherwise only the provided rows are merged into the existing list.
    /// </summary>
    public static void MergeCustomerLanguages(IEnumerable<CustomerAddressRow> rows, Boolean replace) {
        lock (cUpdateLock) {
            FrozenDictionary<System.Net.IPAddress, string> currentLanguageCodes = cCustomerLanguageCodesByAddress;
            Dictionary<System.Net.IPAddress, string> mergedLanguageCodes = replace && currentLanguageCodes.Count > 0
                ? new Dictionary<System.Net.IPAddress, string>()
                : null;

            foreach (CustomerAddressRow row in rows) {
                System.Net.IPAddress normalized = Normalize(row.Address);

                if (!String.IsNullOrEmpty(row.LanguageCode)) {
                    mergedLanguageCodes ??= replace
                        ? new Dictionary<System.Net.IPAddress, string>()
                        : new Dictionary<System.Net.IPAddress, string>(currentLanguageCodes);

                    mergedLanguageCodes[normalized] = row.LanguageCode;
                } else if (!replace && currentLanguageCodes.ContainsKey(normalized)) {
                    mergedLanguageCodes ??= new Dictionary<System.Net.IPAddress, string>(currentLanguageCodes);

                    mergedLanguageCodes.Remove(normalized);
                }
            }

            if (mergedLanguageCodes != null) {
                cCustomerLanguageCodesByAddress = mergedLanguageCodes.ToFrozenDictionary();
            }
        }
    }

    /// <summary>
    /// Until when the provided IP address is blocked (and refused), <see langword="null"/>
    /// when it is not blocked.
    /// </summary>
    public static DateTime? GetBlockedUntil(System.Net.IPAddress ipAddress, DateTime utcNow) {
        return GetBlock(ipAddress, utcNow)?.UntilUtc;
    }

    /// <summary>
    /// The active block of the provided IP address, <see langword="null"/> when it is not
    /// blocked. The reason and origin are available to explain a refusal.
    /// </summary>
    public static BlockedAddressEntry GetBlock(System.Net.IPAddress ipAddress, DateTime utcNow) {
        return cBlockedAddressesByValidUntilMoment.TryGetValue(Normalize(ipAddress), out BlockedAddressEntry block)
            && block.UntilUtc > utcNow
                ? block
                : null;
    }

    /// <summary>
    /// Counts a refused attempt of the blocked IP address.
    /// Logs the first refused attempt and every hundredth after that.
    /// </summary>
    public static Int64 RegisterRefusedAttempt(
        GlobalState owner,
        ExecutionOptions executionOptions,
        System.Net.IPAddress ipAddress,
        BlockedAddressEntry block,
        string channel) {
        System.Net.IPAddress normalized = Normalize(ipAddress);
        Int64 count = cBlockedAttemptsByIpAddress.AddOrUpdate(normalized, 1, (_, existing) => existing + 1);

        if (count != 1 && count % cLogEveryNthRefusedAttempt != 0) {
            return count;
        }

        bool isLocalBlock = ! IpAddressListClient.IsOwnOrigin(owner, executionOptions, block.Origin);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Refused {channel} attempt {count:N0} of '{normalized}', blocked until {block.UntilUtc:yyyy-MM-dd HH:mm:ss} (UTC) {(isLocalBlock ? "elsewhere" : "here")} by '{block.Origin ?? "unknown"}' for {block.ReasonCode ?? "unknown"}.",
            isLocalBlock ? "itgengip034" : "itgengip035",
            LoggingLevel.Warning,
            null,
            normalized.ToString(),
            null,
            count,
            null,
            null, null, null, null, null,
            block.Origin, block.ReasonCode, channel,
            null, null, null, null, null, null, null,
            null, null, null,
            normalized);

        return count;
    }

    /// <summary>
    /// Number of known customer IP addresses and of blocked IP addresses.
    /// </summary>
    public static (Int32 cCustomerAddressCount, Int32 cBlockedAddressCount) Count => (
        cCustomerAddressesByValidUntilMoment.Count,
        cBlockedAddressesByValidUntilMoment.Count
    );

    /// <summary>
    /// Installs new content for the two lists. With <paramref name="replace"/> set to
    /// <c>true</c> the current content is removed first; otherwise the new content is added to it.
    /// </summary>
    public static void Merge(
        IEnumerable<(System.Net.IPAddress ipAddress, DateTime validUntilMomentUtc)> customerEntries,
        IEnumerable<(System.Net.IPAddress ipAddress, DateTime validUntilMomentUtc)> blockedEntries,
        Boolean replace,
        DateTime utcNow
    ) {
        MergeRows(
            customerEntries,
            blockedEntries.Select(_block => new BlockedAddressRow(_block.ipAddress, _block.validUntilMomentUtc, Origin: null, ReasonCode: null, ChangedUtc: utcNow)),
            replace,
            utcNow);
    }

    /// <summary>
    /// Installs new content for the two lists. With <paramref name="replace"/> set to
    /// <c>true</c> the current customer content is removed first; otherwise the new content is
    /// added to it. A block of an IP address already present only extends its time whenever
    /// later.
    ///
    /// The reason and origin are carried along per IP address and only overwritten by a known
    /// value. Newly added and extended blocks are traced (see also <see cref="AddLocalBlock"/>).
    /// </summary>
    public static void MergeRows(
        IEnumerable<(System.Net.IPAddress ipAddress, DateTime validUntilMomentUtc)> customerEntries,
        IEnumerable<BlockedAddressRow> blockedEntries,
        Boolean replace,
        DateTime utcNow
    ) {
        // Newly added or extended blocks, traced after the lock is released.
        List<(System.Net.IPAddress ipAddress, BlockedAddressEntry entry, DateTime? previousUntilUtc)> addedBlocks = [];

        lock (cUpdateLock) {
            FrozenDictionary<System.Net.IPAddress, DateTime> baselineCustomers =
                replace ? FrozenDictionary<System.Net.IPAddress, DateTime>.Empty : cCustomerAddressesByValidUntilMoment;

            cCustomerAddressesByValidUntilMoment = ToExpiryLookup(baselineCustomers, customerEntries, utcNow, preferLonger: false);

            Dictionary<System.Net.IPAddress, BlockedAddressEntry> mergedBlocks = new(
                cBlockedAddressesByValidUntilMoment.Where(_entry => _entry.Value.UntilUtc > utcNow));

            foreach (BlockedAddressRow row in blockedEntries) {
                if (row.UntilUtc <= utcNow) {
                    continue;
                }

                System.Net.IPAddress normalized = Normalize(row.Address);

                // Per IP address the longest active block wins, also against a shorter block of
                // the same synchronization. The reason and origin of the existing block are kept
                // whenever the new row does not carry them.
                if (!mergedBlocks.TryGetValue(normalized, out BlockedAddressEntry existing)
                    || existing.UntilUtc < row.UntilUtc) {
                    mergedBlocks[normalized] = new BlockedAddressEntry(
                        row.UntilUtc,
                        row.ReasonCode ?? existing?.ReasonCode,
                        row.Origin ?? existing?.Origin);

                    addedBlocks.Add((normalized, mergedBlocks[normalized], existing?.UntilUtc));
                }
            }

            cBlockedAddressesByValidUntilMoment = mergedBlocks.ToFrozenDictionary();

            // Counters of expired blocks start fresh.
            foreach (System.Net.IPAddress ipAddress in cBlockedAttemptsByIpAddress.Keys.Where(_address => !mergedBlocks.ContainsKey(_address)).ToList()) {
                cBlockedAttemptsByIpAddress.TryRemove(ipAddress, out _);
            }

            // A new block starts counting its refused attempts at the first one.
            foreach ((System.Net.IPAddress ipAddress, BlockedAddressEntry _, DateTime? _) in addedBlocks) {
                cBlockedAttemptsByIpAddress.TryRemove(ipAddress, out _);
            }
        }

        if (addedBlocks.Count > 0) {
            TraceAdded(addedBlocks);
        }
    }

    /// <summary>
    /// Reports the newly added and extended blocks.
    /// </summary>
    private static void TraceAdded(List<(System.Net.IPAddress ipAddress, BlockedAddressEntry entry, DateTime? previousUntilUtc)> added) {
        GlobalState owner = GlobalState.ForMethod(nameof(MergeRows));

        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(TraceAdded));

        foreach ((System.Net.IPAddress ipAddress, BlockedAddressEntry entry, DateTime? previousUntilUtc) in added) {
            bool isLocalBlock = ! IpAddressListClient.IsOwnOrigin(owner, executionOptions, entry.Origin);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"{(previousUntilUtc == null ? "Added" : "Extended")} '{ipAddress}' {(previousUntilUtc == null ? "to" : "on")} the blocked addresses until {entry.UntilUtc:yyyy-MM-dd HH:mm:ss} (UTC), blocked {(isLocalBlock ? "elsewhere" : "here")} by '{entry.Origin ?? "unknown"}' for {entry.ReasonCode ?? "unknown"}.",
                "itgengip033",
                LoggingLevel.Warning,
                null,
                ipAddress.ToString(),
                null,
                null,
                null,
                null, null, null, null, null,
                entry.Origin, entry.ReasonCode, isLocalBlock ? "elsewhere" : "here",
                null, null, null, null, null, null, null,
                null, null, null,
                ipAddress);
        }
    }

    /// <summary>
    /// Blocks the provided IP address immediately in the client memory with the own origin,
    /// without requiring a synchronization of the address lists with the API Server.
    /// </summary>
    public static void AddLocalBlock(System.Net.IPAddress ipAddress, DateTime untilUtc, DateTime utcNow, String reasonCode = null) {
        GlobalState owner = GlobalState.ForMethod(nameof(AddLocalBlock));

        ExecutionOptions executionOptions =
            ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(AddLocalBlock));

        MergeRows(
            [],
            [new BlockedAddressRow(ipAddress, untilUtc, Origin: IpAddressListClient.GetOwnOrigin(owner, executionOptions), ReasonCode: reasonCode, ChangedUtc: utcNow)],
            replace: false,
            utcNow);
    }

    /// <summary>
    /// Merges the provided entries into a snapshot of non-expired entries. With
    /// <paramref name="preferLonger"/> set an IP address keeps its latest expiry moment.
    /// </summary>
    private static FrozenDictionary<System.Net.IPAddress, DateTime> ToExpiryLookup(
        FrozenDictionary<System.Net.IPAddress, DateTime> current,
        IEnumerable<(System.Net.IPAddress ipAddress, DateTime expiryMomentUtc)> entries,
        DateTime utcNow,
        Boolean preferLonger) {
        Dictionary<System.Net.IPAddress, DateTime> merged = new(current.Where(_entry => _entry.Value > utcNow));

        foreach ((System.Net.IPAddress ipAddress, DateTime expiryMomentUtc) in entries) {
            if (expiryMomentUtc <= utcNow) {
                continue;
            }

            System.Net.IPAddress normalized = Normalize(ipAddress);

            if (!preferLonger || !merged.TryGetValue(normalized, out DateTime existing) || existing < expiryMomentUtc) {
                merged[normalized] = expiryMomentUtc;
            }
        }

        return merged.ToFrozenDictionary();
    }

    /// <summary>
    /// Testing support.
    /// </summary>
    internal static void TestingReset() {
        lock (cUpdateLock) {
            cCustomerAddressesByValidUntilMoment = FrozenDictionary<System.Net.IPAddress, DateTime>.Empty;
            cBlockedAddressesByValidUntilMoment = FrozenDictionary<System.Net.IPAddress, BlockedAddressEntry>.Empty;
            cCustomerLanguageCodesByAddress = FrozenDictionary<System.Net.IPAddress, string>.Empty;

            cBlockedAttemptsByIpAddress.Clear();
        }
    }
}
