/*
 * Looks up MX, A and SRV records through the DnsClient library, caches the results in
 * DnsCache.Current and retries failed lookups. A public method passes a cache key (host name plus
 * a type suffix) and a getter delegate to GetDnsRecords. On a cache miss, the getter runs
 * GetDnsRecordsInternal, which retries GetDnsRecordsInternalOnceWithoutRetrySync on a thread-pool
 * task and bounds each attempt with a timeout. GetMxRecords falls back to A records when the MX
 * lookup fails or finds nothing. Successful, non-empty results are stored with an expiry that
 * DnsCache.GetPurgeableAfterUtc computes from the smallest record time-to-live.
 */
using DnsClient;
using DnsClient.Protocol;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace Draritix.Basics;

public static class nDnsQuery
{
    /// <summary>
    /// Sequential layout keeps the fields in their declared order for marshaling, and
    /// CharSet.Unicode makes the string field pName marshal as a UTF-16 string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct ARecordPtr
    {
        public IntPtr pNext;
        public string pName;
        public short wType;
        public short wDataLength;
        public int flags;
        public int dwTtl;
        public int dwReserved;
        public uint IpAddress;
    }

    /// <summary>
    /// Same header fields as ARecordPtr, in the same order, with pointer, priority, weight, port
    /// and padding fields after them in place of the IPv4 address.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SRVPtr
    {
        public IntPtr pNext;
        public string pName;
        public short wType;
        public short wDataLength;
        public int flags;
        public int dwTtl;
        public int dwReserved;
        public IntPtr pNameTarget;
        public short wPriority;
        public short wWeight;
        public short wPort;
        public short Pad;
    }

    /// <summary>
    /// Field for field identical to SRVPtr, with the same layout attributes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SRVPtrLinux
    {
        public IntPtr pNext;
        public string pName;
        public short wType;
        public short wDataLength;
        public int flags;
        public int dwTtl;
        public int dwReserved;
        public IntPtr pNameTarget;
        public short wPriority;
        public short wWeight;
        public short wPort;
        public short Pad;
    }

    /// <summary>
    /// Bit-flag values that combine with bitwise OR; DNS_QUERY_STANDARD is zero, so it adds no
    /// flag.
    /// </summary>
    private enum QueryOptions
    {
        DNS_QUERY_STANDARD = 0x00000000,
        DNS_QUERY_ACCEPT_TRUNCATED_RESPONSE = 0x00000001,
        DNS_QUERY_USE_TCP_ONLY = 0x00000002,
        DNS_QUERY_NO_RECURSION = 0x00000004,
        DNS_QUERY_BYPASS_CACHE = 0x00000008,
        DNS_QUERY_NO_WIRE_QUERY = 0x00000010,
        DNS_QUERY_NO_LOCAL_NAME = 0x00000020,
        DNS_QUERY_NO_HOSTS_FILE = 0x00000040,
        DNS_QUERY_NO_NETBT = 0x00000080,
        DNS_QUERY_WIRE_ONLY = 0x00000100,
        DNS_QUERY_RETURN_MESSAGE = 0x00000200,
        DNS_QUERY_MULTICAST_ONLY = 0x00000400,
        DNS_QUERY_NO_MULTICAST = 0x00000800,
        DNS_QUERY_TREAT_AS_FQDN = 0x00001000,
        DNS_QUERY_ADDRCONFIG = 0x00002000,
        DNS_QUERY_DUAL_ADDR = 0x00004000,
        DNS_QUERY_MULTICAST_WAIT = 0x00020000,
        DNS_QUERY_MULTICAST_VERIFY = 0x00040000,
        DNS_QUERY_DONT_RESET_TTL_VALUES = 0x00100000,
        DNS_QUERY_DISABLE_IDN_ENCODING = 0x00200000,
        DNS_QUERY_APPEND_MULTILABEL = 0x00800000,
        /// <summary>
        /// unchecked is required because 0xff000000 is above int.MaxValue, so the constant is
        /// stored as a negative int.
        /// </summary>
        DNS_QUERY_RESERVED = unchecked((int)0xff000000)
    }

    /// <summary>
    /// Numeric DNS resource record type codes; only A, MX and SRV are mapped to a DnsClient
    /// QueryType, and any other value throws itgendqy026 in the synchronous lookup.
    /// </summary>
    private enum DNS_TYPE
    {
        DNS_TYPE_A = 1,
        DNS_TYPE_NS = 2,
        DNS_TYPE_MD = 3,
        DNS_TYPE_MF = 4,
        DNS_TYPE_CNAME = 5,
        DNS_TYPE_SOA = 6,
        DNS_TYPE_MB = 7,
        DNS_TYPE_MG = 8,
        DNS_TYPE_MR = 9,
        DNS_TYPE_NULL = 10,
        DNS_TYPE_WKS = 11,
        DNS_TYPE_PTR = 12,
        DNS_TYPE_HINFO = 13,
        DNS_TYPE_MINFO = 14,
        DNS_TYPE_MX = 15,
        DNS_TYPE_TEXT = 16,
        DNS_TYPE_RP = 17,
        DNS_TYPE_AFSDB = 18,
        DNS_TYPE_X25 = 19,
        DNS_TYPE_ISDN = 20,
        DNS_TYPE_RT = 21,
        DNS_TYPE_SIG = 24,
        DNS_TYPE_KEY = 25,
        DNS_TYPE_AAAA = 28,
        DNS_TYPE_LOC = 29,
        DNS_TYPE_NXT = 30,
        DNS_TYPE_SRV = 33,
        DNS_TYPE_ATMA = 34,
        DNS_TYPE_NAPTR = 35,
        DNS_TYPE_DNAME = 39,
        DNS_TYPE_DS = 43,
        DNS_TYPE_RRSIG = 46,
        DNS_TYPE_NSEC = 47,
        DNS_TYPE_DNSKEY = 48,
        DNS_TYPE_DHCID = 49,
        DNS_TYPE_NSEC3 = 50,
        DNS_TYPE_NSEC3PARAM = 51,
        DNS_TYPE_TLSA = 52,
        DNS_TYPE_IXFR = 251,
        DNS_TYPE_AXFR = 252,
        DNS_TYPE_ANY = 255,
        DNS_TYPE_WINS = 65281,
        DNS_TYPE_WINSR = 65282
    }

    /// <summary>
    /// When the MX lookup fails or yields no entries, the method replaces the result with an A
    /// lookup under the separate cache key hostName + "-A". The returned list then holds
    /// IPv6-formatted addresses instead of mail exchanger names, and the caller cannot tell which
    /// kind it received. Example: "mx.example" checks key "mx.example-MX" first, then
    /// "mx.example-A".
    /// </summary>
    public static (bool Success, List<string> DnsEntries) GetMxRecords(GlobalState owner,
        ExecutionOptions executionOptions, string hostName,
        int? maxTries, int? retryIntervalMs, int? maxDurationLookupMs)
    {
        var (success, dnsEntries) =
            GetDnsRecords(owner, executionOptions, hostName, hostName + "-MX", maxTries, retryIntervalMs,
                maxDurationLookupMs, GetMxRecordsInternal);

        // A successful lookup with at least one entry skips the whole fallback and is returned as
        // it is.
        if (!success || dnsEntries == null || !dnsEntries.Any())
        {
            // The three branches only choose the log message and level: a failure logs a warning,
            // while a null or empty list logs at debug level.
            if (!success)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Undeteremined; {dnsEntries?.Count:N0} MX-type records determined. Fallback to A-type DNS-records for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.",
                    "itgendqy011",
                    LoggingLevel.Warning,
                    null,
                    hostName,
                    retryIntervalMs);
            }
            else if (dnsEntries == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"No MX-type records found. Fallback to A-type DNS-records for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.",
                    "itgendqy028",
                    LoggingLevel.Debug,
                    null,
                    hostName,
                    retryIntervalMs);
            }
            else if (!dnsEntries.Any())
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"No MX-type records found. Fallback to A-type DNS-records for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.",
                    "itgendqy029",
                    LoggingLevel.Debug,
                    null,
                    hostName,
                    retryIntervalMs);
            }

            (success, dnsEntries) =
                GetDnsRecords(owner, executionOptions, hostName, hostName + "-A", maxTries, retryIntervalMs,
                    maxDurationLookupMs,
                    GetARecordsInternal);

            // These branches only log; the A result is returned whatever it holds, including a
            // failure or an empty list.
            if (!success)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Undetermined; no usable MX-type records. And {dnsEntries?.Count:N0} A-type DNS-records determined for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.",
                    "itgendqy012",
                    LoggingLevel.Warning,
                    null,
                    hostName,
                    retryIntervalMs);
            }
            else if (dnsEntries == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"No usable MX-type records. And {dnsEntries?.Count:N0} A-type DNS-records found for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.",
                    "itgendqy013",
                    LoggingLevel.Debug,
                    null,
                    hostName,
                    retryIntervalMs);
            }
            else if (!dnsEntries.Any())
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"No usable MX-type records. And {dnsEntries?.Count:N0} A-type DNS-records found for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.",
                    "itgendqy014",
                    LoggingLevel.Debug,
                    null,
                    hostName,
                    retryIntervalMs);
            }
        }

        // The tuple is either the MX result or, after the fallback, the A result.
        return (success, dnsEntries);
    }

    /// <summary>
    /// A thin wrapper around GetDnsRecords with the cache key suffix "-A"; there is no fallback.
    /// </summary>
    public static (bool Success, List<string> DnsEntries) GetARecords(GlobalState owner,
        ExecutionOptions executionOptions, string hostName,
        int? maxTries, int? retryIntervalMs, int? maxDurationLookupMs)
    {
        var (success, dnsEntries) =
            GetDnsRecords(owner, executionOptions, hostName, hostName + "-A", maxTries, retryIntervalMs,
                maxDurationLookupMs, GetARecordsInternal);

        return (success, dnsEntries);
    }

    /// <summary>
    /// A thin wrapper around GetDnsRecords with the cache key suffix "-SRV"; entries are SRV target
    /// host names.
    /// </summary>
    public static (bool Success, List<string> DnsEntries) GetSrvRecords(GlobalState owner,
        ExecutionOptions executionOptions, string hostName,
        int? maxTries, int? retryIntervalMs, int? maxDurationLookupMs)
    {
        var (success, dnsEntries) =
            GetDnsRecords(owner, executionOptions, hostName, hostName + "-SRV", maxTries, retryIntervalMs,
                maxDurationLookupMs, GetSrvRecordsInternal);

        return (success, dnsEntries);
    }

    /// <summary>
    /// Serves from DnsCache when an unexpired entry exists under cacheKey, otherwise calls getter
    /// and stores the result. Only successful, non-empty results are cached, so empty and failed
    /// lookups are repeated on every call. Getter, host name and cache key must be non-empty or a
    /// DraritixSystemException is thrown.
    /// </summary>
    private static (bool Success, List<string>? DnsEntries) GetDnsRecords(GlobalState owner,
        ExecutionOptions executionOptions, string hostName, string? cacheKey,
        int? maxTries, int? retryIntervalMs, int? maxDurationLookupMs,
        Func<GlobalState, ExecutionOptions, string, int?, int?, int?, (bool Success, List<string>? DnsEntries, int?
            TimeToLiveSec)>
            getter)
    {
        // Validation happens before the cache is touched, so invalid input throws even if a cached
        // entry exists.
        if (getter == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendqy015", "Missing getter.");
        }

        if (string.IsNullOrEmpty(hostName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendqy016", "Missing host name.");
        }

        if (string.IsNullOrEmpty(cacheKey))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendqy017", "Missing cache key.");
        }

        // The method returns these defaults (null entries, failure) only if neither the cache nor
        // the getter sets them.
        List<string> dnsEntries = null;
        bool success = false;

        // Memorized?

        var memorizedRecord = DnsCache.Current.LookupEntry(cacheKey);

        // Set only on a usable cache hit; it decides below whether the getter runs.
        var lookupFromCache = false;

        if (memorizedRecord != null)
        {
            // An expired entry is treated as a miss: the code only logs here and falls through to
            // a fresh lookup.
            if (memorizedRecord.IsPurgeable())
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Cached DNS records of '{hostName}' on cache key '{cacheKey}' expired at {memorizedRecord.GetPurgeableAfterUtc():yyyy-MM-dd HH:mm:ss} UTC after a time-to-live of {memorizedRecord.Value?.TimeToLiveSec:N0} seconds and are looked up again.",
                    "itgendqy035",
                    LoggingLevel.Debug,
                    objectName: hostName,
                    objectProperties: memorizedRecord.Value?.TimeToLiveSec);
            }
            else
            {
                var cached = memorizedRecord.Value;

                // An unexpired record whose Value is null also counts as a miss, because
                // lookupFromCache stays false.
                if (cached != null)
                {
                    dnsEntries = cached.DnsEntries;
                    lookupFromCache = true;
                    success = true;
                }
            }
        }

        if (!lookupFromCache)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"DNS records of '{hostName}' not available from cache on cache key '{cacheKey}'. Look up using at most {maxTries:N0} tries, each {retryIntervalMs:N0} ms apart.",
                "itgendqy006",
                LoggingLevel.Debug,
                null,
                hostName,
                retryIntervalMs);

            // Delegates built from the same static method compare equal, so this chain only picks
            // a log message for the built-in getters; it does not change behaviour.
            if (getter == GetMxRecordsInternal)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Use default getter for MX-type DNS records.",
                    "itgendqy018",
                    LoggingLevel.Debug,
                    null,
                    hostName);
            }
            else if (getter == GetARecordsInternal)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Use default getter for A-type DNS records.",
                    "itgendqy019",
                    LoggingLevel.Debug,
                    null,
                    hostName);
            }
            else if (getter == GetSrvRecordsInternal)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Use default getter for SRV-type DNS records.",
                    "itgendqy020",
                    LoggingLevel.Debug,
                    null,
                    hostName);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Use other getter for DNS records.",
                    "itgendqy021",
                    LoggingLevel.Debug,
                    null,
                    hostName);
            }

            (success, dnsEntries, int? timeToLiveSec) =
                getter(owner, executionOptions, hostName, maxTries, retryIntervalMs, maxDurationLookupMs);

            // Empty lists are never stored, so a name with no records (including NXDOMAIN) is
            // queried again on every call.
            if (success && dnsEntries != null && dnsEntries.Any())
            {
                // t is the UTC expiry passed to the storage entry, and purgeableAfterSec is the
                // lifetime in seconds that is logged; both come from the record time-to-live,
                // which may be null.
                var (t, purgeableAfterSec) = DnsCache.GetPurgeableAfterUtc(timeToLiveSec);

                var cacheEntryValue = new DnsCacheEntryValue(cacheKey, dnsEntries, timeToLiveSec);
                var storageEntry = new StorageEntry<DnsCacheEntryValue>(cacheEntryValue, t);

                DnsCache.Current.Store(owner, executionOptions, cacheKey, storageEntry);

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Memorized {dnsEntries.Count:N0} DNS records for cache key '{cacheKey}' for {purgeableAfterSec:N0} seconds on a reported time-to-live of {timeToLiveSec:N0} seconds, expiring at {t:yyyy-MM-dd HH:mm:ss} UTC.",
                    "itgendqy022",
                    LoggingLevel.Debug,
                    null,
                    hostName,
                    null,
                    dnsEntries.Count,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    timeToLiveSec,
                    purgeableAfterSec);
            }
            else if (!success)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Could not determine DNS records for '{hostName}' with cache key '{cacheKey}'.",
                    "itgendqy023",
                    LoggingLevel.Warning,
                    null,
                    hostName);
            }
            else if (dnsEntries == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Could not determine DNS records for '{hostName}' with cache key '{cacheKey}'.",
                    "itgendqy024",
                    LoggingLevel.Debug,
                    null,
                    hostName);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Could not determine DNS records for '{hostName}' with cache key '{cacheKey}'.",
                    "itgendqy025",
                    LoggingLevel.Debug,
                    null,
                    hostName);
            }
        }

        // On a cache hit, the result is the cached DnsEntries list with success set to true.
        return (success, dnsEntries);
    }

    /// <summary>
    /// Each of the three Internal wrappers fixes one DNS_TYPE, so GetDnsRecords can receive them as
    /// getters with the same delegate signature.
    /// </summary>
    private static (bool Succes, List<string> DnsRecords, int? TimeToLiveSec) GetMxRecordsInternal(GlobalState owner,
        ExecutionOptions executionOptions, string hostName, int? maxTries,
        int? retryIntervalMs, int? maxDurationLookupMs) =>
        GetDnsRecordsInternal(owner, executionOptions, hostName, maxTries, retryIntervalMs, maxDurationLookupMs,
            DNS_TYPE.DNS_TYPE_MX);

    private static (bool Succes, List<string> DnsRecords, int? TimeToLiveSec) GetSrvRecordsInternal(
        GlobalState owner,
        ExecutionOptions executionOptions, string hostName, int? maxTries,
        int? retryIntervalMs, int? maxDurationLookupMs) =>
        GetDnsRecordsInternal(owner, executionOptions, hostName, maxTries, retryIntervalMs, maxDurationLookupMs,
            DNS_TYPE.DNS_TYPE_SRV);

    private static (bool Succes, List<string> DnsRecords, int? TimeToLiveSec) GetARecordsInternal(
        GlobalState owner,
        ExecutionOptions executionOptions, string hostName, int? maxTries,
        int? retryIntervalMs, int? maxDurationLookupMs) =>
        GetDnsRecordsInternal(owner, executionOptions, hostName, maxTries, retryIntervalMs, maxDurationLookupMs,
            DNS_TYPE.DNS_TYPE_A);

    private static (bool Succes, List<string> DnsEntries, int? TimeToLiveSec) GetDnsRecordsInternal(GlobalState owner,
        ExecutionOptions executionOptions, string hostName, int? maxTries,
        int? retryIntervalMs, int? maxDurationLookupMs, DNS_TYPE queryTypes)
    {
        // Defaults apply when the caller passes null: 2 tries, 500 ms between them and 2500 ms per
        // attempt. With these, the worst case is about 2500 + 500 + 2500 = 5500 ms.
        var mt = maxTries ?? 2;
        var ri = retryIntervalMs ?? 500;
        var mdlm = maxDurationLookupMs ?? 2500;

        var tries = 0;

        Exception lastException = null;

        var success = false;
        List<string> dnsRecords = new();
        int? timeToLiveSec = null;

        // If mt is zero or negative, the loop never runs and the method returns failure with an
        // empty list and no time-to-live.
        while (tries < mt)
        {
            // The sleep runs before every try except the first, so there is no wait after the
            // final attempt.
            if (tries != 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Sleep {ri:N0} ms before next DNS lookup of '{hostName}'.",
                    "itgendqy007",
                    LoggingLevel.Debug,
                    null,
                    hostName,
                    ri);

                ThreadBasicUtility.Sleep(owner, executionOptions, ri, "itgendqy032", "dns query", null, null, tries,
                    out _, out _, out _);
            }

            try
            {
                var maxDurationTimeSpan = TimeSpan.FromMilliseconds(mdlm);

                var task = GetDnsRecordsInternalOnceWithoutRetryAsync(owner, executionOptions, hostName, queryTypes,
                    mdlm);

                // Task.Wait with a timeout only stops waiting; the lookup task keeps running,
                // although its own CancelAfter with the same duration bounds it too. A faulted or
                // cancelled task makes Wait throw an AggregateException, which the catch below
                // handles.
                if (!task.Wait(maxDurationTimeSpan))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendqy008",
                        $"Could not retrieve DNS information on '{hostName}' within {maxDurationTimeSpan.TotalMilliseconds:N0} milliseconds.");
                }

                (success, dnsRecords, timeToLiveSec) = task.Result;

                // The first successful attempt is returned at once, even if it has no records.
                if (success)
                {
                    return (success, dnsRecords, timeToLiveSec);
                }

                // An unsuccessful answer (a DNS error other than NXDOMAIN) records no exception
                // and moves on to the next try; the finally block still increments tries.
                continue;
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieval of DNS type '{queryTypes}' record for '{hostName}' failed: {ex}",
                    "itgendqy036",
                    LoggingLevel.Warning,
                    null,
                    hostName);

                // The exception is passed through GetUnwrappedAggregateException, and the result
                // is what gets kept and rethrown.
                var aggregateException = ex.GetUnwrappedAggregateException(owner, executionOptions);

                lastException = aggregateException;

                // Only a requested cancellation stops the retries early. ExceptionDispatchInfo
                // rethrows with the original stack trace preserved; other exceptions lead to
                // another try.
                if (executionOptions.CancellationToken.IsCancellationRequested)
                {
                    ExceptionDispatchInfo.Capture(aggregateException).Throw();
                }
            }
            finally
            {
                // This runs on every exit from an iteration (continue, return or exception), so
                // each attempt counts exactly once.
                tries++;
            }
        }

        // lastException is never cleared, so if any earlier try threw, the method throws even when
        // a later try returned an unsuccessful answer without an exception.
        if (lastException != null)
        {
            throw lastException;
        }

        return (success, dnsRecords, timeToLiveSec);
    }

    private static Task<(bool Success, List<string> DnsRecords, int? TimeToLiveSec)>
        GetDnsRecordsInternalOnceWithoutRetryAsync(GlobalState owner, ExecutionOptions executionOptions,
            string hostName, DNS_TYPE queryTypes, int maxDurationLookupMs)
    {
        // Shutdown only produces a log entry; the lookup below is still started.
        if (BaseSystemHelper.IsShuttingDown)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                "No DNS lookup of '" + hostName + "' started: the process is shutting down.",
                "itgendqy034",
                LoggingLevel.Debug,
                objectName: hostName);
        }

        // If the cancellation token is already cancelled, Task.Run returns a cancelled task
        // without running the lookup, and the caller's Wait then throws.
        return Task.Run(() =>
            GetDnsRecordsInternalOnceWithoutRetrySync(owner, executionOptions, hostName, queryTypes,
                maxDurationLookupMs), executionOptions.CancellationToken);
    }

    /// <summary>
    /// Keeps the smallest time-to-live seen so far; null means no record yet. Example: 300 then 60
    /// gives 60, then 120 still gives 60. With no records the result stays null.
    /// </summary>
    private static int? Minimize(int? ttl, int ttlIter)
    {
        return !ttl.HasValue
            ? ttlIter
            : Math.Min(ttl.Value, ttlIter);
    }

    private static (bool Succes, List<string> DnsRecords, int? TimeToLiveSec) GetDnsRecordsInternalOnceWithoutRetrySync(
        GlobalState owner, ExecutionOptions executionOptions,
        string hostName, DNS_TYPE queryTypes, int maxDurationLookupMs)
    {
        // Opens an external-transaction trace activity named after the record type, for example
        // "DNS MX". The finally block closes it on both the return and the throw path.
        var trace = executionOptions.StartActivityExternalTransactionLocked(
            owner, "DNS",
            "DNS " + queryTypes.ToString().Replace("DNS_TYPE_", ""), hostName, "request",
            "dns");

        Exception lastException = null;
        // Only the catch sets this to false; on a normal return it is still null when the activity
        // ends.
        bool? success = null;

        try
        {
            var lookupOptions = new LookupClientOptions();

            lookupOptions.Timeout = TimeSpan.FromMilliseconds(maxDurationLookupMs);
            // Retries are turned off here because GetDnsRecordsInternal does its own retrying with
            // a sleep in between.
            lookupOptions.Retries = 0;

            // The library cache is disabled, so DnsCache with its time-to-live handling is the
            // only caching layer.
            lookupOptions.UseCache = false;
            lookupOptions.CacheFailedResults = false;

            var lookup = new LookupClient(lookupOptions);

            QueryType queryType;

            // Translates the private DNS_TYPE into DnsClient's QueryType; this is the place to
            // extend when another record type is supported.
            switch (queryTypes)
            {
                case DNS_TYPE.DNS_TYPE_A:
                    queryType = QueryType.A;
                    break;
                case DNS_TYPE.DNS_TYPE_MX:
                    queryType = QueryType.MX;
                    break;
                case DNS_TYPE.DNS_TYPE_SRV:
                    queryType = QueryType.SRV;
                    break;
                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgendqy026",
                        $"Unsupported query type '{queryTypes}'.",
                        naturalKey: hostName);
            }

            IDnsQueryResponse result;
            // The linked source cancels the query either when the caller's token is cancelled or
            // after maxDurationLookupMs, whichever comes first. Disposing it after the query
            // releases the timer.
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken))
            {
                cts.CancelAfter(maxDurationLookupMs);

                // Blocking on the async query is done on the thread-pool thread started by
                // Task.Run, not on the caller's thread.
                result = lookup.QueryAsync(hostName, queryType, QueryClass.IN, cts.Token).GetAwaiter().GetResult();
            }

            // NXDOMAIN counts as a successful answer with no records, so it is not retried, and
            // GetMxRecords then falls back to A. Any other error code, such as ServerFailure,
            // makes the attempt unsuccessful and leads to another try.
            bool success2 = !result.HasError || result.Header.ResponseCode == DnsHeaderResponseCode.NotExistentDomain;

            if (result.HasError)
            {
                // A nonexistent domain logs at debug level; other error codes log as warnings.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"DNS lookup of type '{queryTypes}' for '{hostName}' answered with response code '{result.Header.ResponseCode}': {result.ErrorMessage}",
                    "itgendqy031",
                    success2 ? LoggingLevel.Debug : LoggingLevel.Warning,
                    objectName: hostName,
                    objectProperties: result.Header.ResponseCode.ToString());
            }

            var dnsRecords = new List<string>();
            int? timeToLiveSec = null;

            switch (queryType)
            {
                case QueryType.A:
                    foreach (var record in result.Answers.ARecords())
                    {
                        dnsRecords.Add(record.Address.MapToIPv6().ToString());
                        timeToLiveSec = Minimize(timeToLiveSec, record.InitialTimeToLive);
                    }

                    break;
                case QueryType.SRV:
                    foreach (var record in result.Answers.SrvRecords())
                    {
                        // Only the target host name is kept; priority, weight and port are
                        // dropped.
                        dnsRecords.Add(record.Target.ToString());
                        timeToLiveSec = Minimize(timeToLiveSec, record.InitialTimeToLive);
                    }

                    break;
                case QueryType.MX:
                    foreach (var record in result.Answers.MxRecords())
                    {
                        // Only the exchange host name is kept, in answer order; the preference
                        // value is dropped.
                        dnsRecords.Add(record.Exchange.ToString());
                        timeToLiveSec = Minimize(timeToLiveSec, record.InitialTimeToLive);
                    }

                    break;
                // Not reachable after the first switch, which already rejects every other type.
                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgendqy027",
                        $"Unsupported query type '{queryTypes}'.",
                        naturalKey: hostName);
            }

            DraritixTrace.WriteLine(owner, executionOptions,
                $"DNS lookup of type '{queryTypes}' for '{hostName}' returned {dnsRecords.Count:N0} records with a time-to-live of {timeToLiveSec:N0} seconds.",
                "itgendqy010",
                LoggingLevel.Debug,
                null,
                hostName,
                null,
                dnsRecords.Count,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                timeToLiveSec);

            // The answer's success flag is returned together with the records and the smallest
            // time-to-live.
            return (success2, dnsRecords, timeToLiveSec);
        }
        catch (Exception ex)
        {
            // These locals are read by the finally block to close the trace activity as failed.
            lastException = ex;
            success = false;

            // Attaches the host name to the exception's Data under a fixed key before it
            // propagates. The bare throw keeps the original stack trace.
            ex.Data.AddOrKeepUntyped(
                owner, executionOptions, "draritix-producer-dns-host-name", hostName, false);

            throw;
        }
        finally
        {
            executionOptions.EndActivityExternalTransactionLocked(
                owner,
                trace,
                lastException,
                success
            );
        }
    }
}
