using DnsClient;

using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Draritix.Data
{
    /// <summary>
    /// Implements the execution of a DNS lookup.
    /// </summary>
    public static class nDnsQuery
    {
        [Flags]
        private enum DNS_QUERY_OPTIONS : int
        {
            DNS_QUERY_STANDARD = 0,
            DNS_QUERY_ACCEPT_TRUNCATED_RESPONSE = 1 << 0,
            DNS_QUERY_USE_TCP_ONLY = 1 << 1,
            DNS_QUERY_NO_RECURSION = 1 << 2,
            DNS_QUERY_BYPASS_CACHE = 1 << 3,
            DNS_QUERY_NO_WIRE_QUERY = 1 << 4,
            DNS_QUERY_NO_LOCAL_NAME = 1 << 5,
            DNS_QUERY_NO_HOSTS_FILE = 1 << 6,
            DNS_QUERY_NO_NETBT = 1 << 7,
            DNS_QUERY_WIRE_ONLY = 1 << 8,
            DNS_QUERY_RETURN_MESSAGE = 1 << 9,
            DNS_QUERY_MULTICAST_ONLY = 1 << 10,
            DNS_QUERY_NO_MULTICAST = 1 << 11,
            DNS_QUERY_TREAT_AS_FQDN = 1 << 12,
            DNS_QUERY_ADDRCONFIG = 1 << 13,
            DNS_QUERY_DUAL_ADDR = 1 << 14,
            DNS_QUERY_MULTICAST_WAIT = 1 << 17,
            DNS_QUERY_MULTICAST_VERIFY = 1 << 18,
            DNS_QUERY_DONT_RESET_TTL_VALUES = 1 << 20,
            DNS_QUERY_DISABLE_IDN_ENCODING = 1 << 21,
            DNS_QUERY_APPEND_MULTILABEL = 1 << 23,
            DNS_QUERY_RESERVED = unchecked((int)0xFF000000),
        }

        #region DNS

        /// <summary>
        /// DNS record types.
        /// </summary>
        private enum DNSTypes
        {
            /// <summary>
            /// Values are the DNS record type codes. Only A, MX and SRV are accepted by
            /// GetDnsRecordsInternalOnceWithoutRetrySync.
            /// </summary>
            A = 1,
            NS = 2,
            MD = 3,
            MF = 4,
            CNAME = 5,
            SOA = 6,
            MB = 7,
            MG = 8,
            MR = 9,
            NULL = 10,
            WKS = 11,
            PTR = 12,
            HINFO = 13,
            MINFO = 14,
            MX = 15,
            TEXT = 16,
            RP = 17,
            AFSDB = 18,
            X25 = 19,
            ISDN = 20,
            RT = 21,
            SIG = 24,
            KEY = 25,
            AAAA = 28,
            LOC = 29,
            NXT = 30,
            SRV = 33,
            ATMA = 34,
            NAPTR = 35,
            DNAME = 39,
            DS = 43,
            RRSIG = 46,
            NSEC = 47,
            DNSKEY = 48,
            DHCID = 49,
            NSEC3 = 50,
            NSEC3PARAM = 51,
            TLSA = 52,
            IXFR = 251,
            AXFR = 252,
            ANY = 255,
            WINS = 65281,
            WINSR = 65282,
        }

        /// <summary>
        /// Logical structure for DNS records
        /// defined for export.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DNS_RECORD
        {
            /// <summary>
            /// pointer to next record
            /// </summary>
            public nint pNext;

            /// <summary>
            /// DNS name
            /// </summary>
            public string pName;

            public short wType;
            public short wDataLength;

            /// <summary>
            /// flags bitfield
            /// </summary>
            public int flags;

            /// <summary>
            /// time to live
            /// </summary>
            public int dwTtl;

            /// <summary>
            /// reserved for internal use
            /// </summary>
            public int dwReserved;

            public nint Data;

            public short wPriority; // priority

            public short wWeight; // weight

            public short wPort; // requested port

            public short Pad; // keep ptrs DWORD aligned
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DNSSRVDATAW
        {
            public nint pNext;

            public string pName;

            public short wType;

            public short wDataLength;

            public int flags;

            public int dwTtl;

            public int dwReserved;

            public nint pNameTarget; // pointer to target host name

            public short wPriority; // priority

            public short wWeight; // weight

            public short wPort; // requested port

            public short Pad; // keep ptrs DWORD aligned
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DNS_A_RECORD
        {
            public nint pNext;

            public string pName;

            public short wType;

            public short wDataLength;

            public int flags;

            public int dwTtl;

            public int dwReserved;

            public uint IpAddress;
        }

        #endregion DNS

        /// <summary>
        /// Lookup (with or without retry) in cache and/or DNS using getter.
        /// </summary>
        /// <param name="owner">Owner of the current 'execution'.</param>
        /// <param name="executionOptions">Options for this execution which can imply additional trace.</param>
        /// <param name="hostName">Name to lookup.</param>
        /// <param name="cacheKey">Key to use within the cache.</param>
        /// <param name="maxTries">Maximum number of tries to use in the lookup operation; if failed, an exception is raised unless the result without errors is different from the empty list.</param>
        /// <param name="retryIntervalMs">Number of miliseconds to sleep before each subsequent retry.</param>
        /// <param name="maxDurationLookupMs">Duration after which a single lookup is stopped and considered unsuccessful.</param>
        /// <param name="getter">Getter to use for implementing lookup logic.</param>
        /// <returns>Tuple of Boolean to indicate if the result comes without incidents, such as time-outs or DNS-problems, and the records retrieved.</returns>
        /// <exception cref="DraritixSystemException">On usage problems.</exception>
        private static (bool, List<string>) Lookup(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            string cacheKey,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs,
            Func<GlobalState, ExecutionOptions, string, int?, int?, int?, (bool, List<string>)> getter)
        {
            // Arguments are checked before the cache is read, so a missing getter is reported even
            // when a cached value exists.
            if (getter is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendqy015", "Missing getter.");
            }

            if (string.IsNullOrEmpty(hostName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendqy016", "Missing host name.");
            }

            // The cache key is required separately from the host name, so that different record
            // types for one host get different entries.
            if (string.IsNullOrEmpty(cacheKey))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendqy017", "Missing cache key.");
            }

            List<string> dnsEntries = null;

            bool hasLookupCompletelySucceeded = false;

            var found = false;
            
            var cacheEntry = DnsCache.Current.LookupEntry(cacheKey);

            // A cache entry whose Value is null counts as a miss, so the getter runs as though
            // nothing had been stored.
            if (cacheEntry is not null)
            {
                var storageEntry = cacheEntry.Value;

                if (storageEntry is not null)
                {
                    dnsEntries = storageEntry.DnsEntries;
                    found = true;
                    hasLookupCompletelySucceeded = true;
                }
            }

            // Only execute on first call; consecutive result from cache. And, do not remember empty lists.
            if (!found)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"DNS records of '{hostName}' not yet in cache on cache key '{cacheKey}'. Look up using at most {maxTries:N0} tries, each {retryIntervalMs:N0} ms apart.", "itgendqy006", dataProducerId: hostName);

                // Trace which getter is used to retrieve remote DNS values.
                if (getter == GetMxRecordsDefaultImplementation)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Use default getter for MX-type DNS records.", "itgendqy018", dataProducerId: hostName);
                }
                else if (getter == GetARecordsDefaultImplementation)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Use default getter for A-type DNS records.", "itgendqy019", dataProducerId: hostName);
                }
                else if (getter == GetSrvRecordsDefaultImplementation)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Use default getter for SRV-type DNS records.", "itgendqy020", dataProducerId: hostName);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Use other getter for DNS records.", "itgendqy021", dataProducerId: hostName);
                }

                //
                // Take value from the getter.
                //
                (hasLookupCompletelySucceeded, dnsEntries) = getter(owner, executionOptions, hostName, maxTries, retryIntervalMs, maxDurationLookupMs);

                // Only a fully successful, non-empty result is cached. Failed and empty results
                // are not stored, so every later call with the same key queries DNS again instead
                // of serving a remembered "nothing".
                if (hasLookupCompletelySucceeded && dnsEntries is not null && dnsEntries.Any())
                {
                    var storage = new StorageEntry<DnsCacheEntryValue>(
                        new DnsCacheEntryValue(cacheKey, dnsEntries),
                        null, null);

                    // Cache keys carry a type suffix, for example "example.com-MX" or
                    // "example.com-A". The A fallback in GetMxRecords and GetARecords use the same
                    // key, so each fills the cache for the other.
                    DnsCache.Current.Store(owner, executionOptions, cacheKey, storage);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Memorized {dnsEntries.Count:N0} DNS records for cache key '{cacheKey}'.", "itgendqy022", dataProducerId: hostName);
                }
                else if (!hasLookupCompletelySucceeded)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine DNS records for '{hostName}' with cache key '{cacheKey}'.", "itgendqy023", dataProducerId: hostName);
                }
                else if (dnsEntries is null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine DNS records for '{hostName}' with cache key '{cacheKey}'.", "itgendqy024", dataProducerId: hostName);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine DNS records for '{hostName}' with cache key '{cacheKey}'.", "itgendqy025", dataProducerId: hostName);
                }
            }

            // On a cache hit the success flag is always true. On a miss it is whatever the getter
            // returned, which can be true with an empty list.
            return (hasLookupCompletelySucceeded, dnsEntries);
        }

        private static (bool, List<string>) GetMxRecordsDefaultImplementation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs)
        {
            return GetDnsRecordsInternal(
                owner,
                executionOptions,
                hostName,
                maxTries,
                retryIntervalMs,
                maxDurationLookupMs,
                DNSTypes.MX);
        }

        private static (bool, List<string>) GetSrvRecordsDefaultImplementation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs)
        {
            return GetDnsRecordsInternal(
                owner,
                executionOptions,
                hostName,
                maxTries,
                retryIntervalMs,
                maxDurationLookupMs,
                DNSTypes.SRV);
        }

        private static (bool, List<string>) GetARecordsDefaultImplementation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs)
        {
            return GetDnsRecordsInternal(
                owner,
                executionOptions,
                hostName,
                maxTries,
                retryIntervalMs,
                maxDurationLookupMs,
                DNSTypes.A);
        }

        private static (bool, List<string>) GetDnsRecordsInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs,
            DNSTypes queryTypes)
        {
            // Defaults when the caller passes null: 2 tries, 500 ms between them, 2500 ms per try.
            // With the defaults and two timed-out tries, the caller waits about 2500 + 500 + 2500
            // = 5500 ms before the exception.
            int ltMaxTries = maxTries ?? 2;
            int ltRetryIntervalMs = retryIntervalMs ?? 500;
            int ltMaxDurationLookupMs = maxDurationLookupMs ?? 2500;

            int currentTry = 0;
            Exception check = null;
            bool result = false;
            List<string> records = new List<string>();

            // A try that ends without error but returns false is retried like one that threw. Only
            // a true result ends the loop early.
            while (currentTry < ltMaxTries)
            {
                // The pause comes before every try except the first, so n tries give n - 1 pauses.
                if (currentTry > 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Sleep {ltRetryIntervalMs:N0} ms before next DNS lookup of '{hostName}'.", "itgendqy007", dataProducerId: hostName, executionId: (long)ltRetryIntervalMs);

                    ThreadUtility.Sleep(owner, executionOptions, null, ltRetryIntervalMs, "itgendqy032", "dns query");
                }

                try
                {
                    TimeSpan maxTime = TimeSpan.FromMilliseconds(ltMaxDurationLookupMs);

                    // The query runs on the thread pool so that Wait can put a time bound on it.
                    // Wait returns false on timeout and leaves the task running.
                    Task<(bool, List<string>)> waitingTask = GetDnsRecordsInternalOnceWithoutRetryAsync(owner, executionOptions, hostName, queryTypes);

                    // If the task faulted, Wait throws an AggregateException that wraps the
                    // original error. It is caught below like the timeout exception.
                    if (!waitingTask.Wait(maxTime))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendqy008", $"Could not retrieve DNS information on '{hostName}' within {maxTime.TotalMilliseconds:N0} milliseconds.");
                    }

                    (result, records) = waitingTask.Result;

                    // A false result falls through to the next try. When the tries run out, the
                    // last records, possibly empty, are returned with false.
                    if (result)
                    {
                        return (result, records);
                    }
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of DNS type '{queryTypes}' record for '{hostName}' failed: {ex}", "itgendqy008", dataProducerId: hostName);
                    // Only the most recent exception is kept, and it is never cleared by a later
                    // try that fails without throwing. After the loop, any exception seen in any
                    // try is thrown instead of returning the false result.
                    check = ex;
                }
                finally
                {
                    // The counter is incremented in finally so that it advances on success, on
                    // failure and on exception alike.
                    currentTry++;
                }
            }

            if (check is not null)
            {
                throw check;
            }

            return (result, records);
        }

        private static Task<(bool, List<string>)> GetDnsRecordsInternalOnceWithoutRetryAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            DNSTypes queryTypes)
        {
            // Each call starts a fresh task. Nothing here cancels it when the caller stops
            // waiting.
            return Task.Run(() => GetDnsRecordsInternalOnceWithoutRetrySync(owner, executionOptions, hostName, queryTypes));
        }

        private static (bool, List<string>) GetDnsRecordsInternalOnceWithoutRetrySync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            DNSTypes queryTypes)
        {
            // If available, we start our outside call to the operating system as external transaction.
            var transaction = executionOptions?.StartElasticApmExternalTransactionLocked(
                owner,
                "DNS",
                $"DNS {queryTypes.ToString().Replace("DNS_TYPE_", "")}",
                hostName,
                "request",
                "dns");

            Exception errorToTrace = null;
            bool? outcome = null;

            try
            {
                // The client does no retries or caching of its own. Retries, spacing and caching
                // are handled by GetDnsRecordsInternal and Lookup, so the two layers do not
                // multiply.
                var options = new LookupClientOptions
                {
                    Timeout = new TimeSpan(0, 0, 3),
                    Retries = 0,
                    UseCache = false,
                    CacheFailedResults = false,
                };
                // A new client is built per try, so every try starts without any state from the
                // previous one.
                var lookup = new LookupClient(options);

                QueryType type;

                // Only A, SRV and MX are mapped. Any other DNSTypes value throws here and is
                // counted as a failed try by the retry loop.
                switch (queryTypes)
                {
                    case DNSTypes.A:
                        type = QueryType.A;
                        break;

                    case DNSTypes.SRV:
                        type = QueryType.SRV;
                        break;

                    case DNSTypes.MX:
                        type = QueryType.MX;
                        break;

                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgendqy026", $"Unsupported query type '{queryTypes}'.", valueFor: hostName);
                }

                // The query class is fixed to IN.
                var result = lookup.Query(hostName, type, QueryClass.IN);

                // Success means only that the response carries no error. An answer section with no
                // matching records still gives true with an empty list.
                bool retrievalResult = !result.HasError;

                var records = new List<string>();

                switch (type)
                {
                    case QueryType.A:
                        // Only records of the requested type are kept. Other answer records, such
                        // as aliases, are skipped.
                        foreach (var record in result.Answers.ARecords())
                        {
                            records.Add(record.Address.ToString());
                        }

                        break;

                    case QueryType.SRV:
                        foreach (var record in result.Answers.SrvRecords())
                        {
                            // Only the target host of each SRV record is kept. Priority, weight
                            // and port are dropped.
                            records.Add(record.Target.ToString());
                        }

                        break;

                    case QueryType.MX:
                        foreach (var record in result.Answers.MxRecords())
                        {
                            // Only the exchange host is kept, and the answer order is preserved.
                            // MX preference is not used for sorting.
                            records.Add(record.Exchange.ToString());
                        }

                        break;

                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgendqy027", $"Unsupported query type '{queryTypes}'.", valueFor: hostName);
                }

                return (retrievalResult, records);
            }
            catch (Exception ex)
            {
                errorToTrace = ex;
                // Outcome stays null on success and becomes false only when an exception escapes,
                // so a response that carries an error is still reported to APM without a failure
                // outcome.
                outcome = false;

                // The host name is attached to the exception data before rethrowing, so callers
                // further up can see which host failed.
                ex.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-producer-dns-host-name",
                        hostName);

                throw;
            }
            finally
            {
                // If available, signal the outside world that we've finished working on an external call.
                if (executionOptions is not null)
                {
                    // The transaction is ended in finally, so it is closed on both the return path
                    // and the throw path. With no execution options, no transaction is started and
                    // none is ended.
                    executionOptions
                        .EndElasticApmExternalTransactionLocked(
                            owner,
                            transaction,
                            errorToTrace,
                            outcome);
                }
            }
        }

        /// <summary>
        /// Get MX-records from either cache or using DNS.
        /// </summary>
        /// <param name="owner">Owner of the current 'execution'.</param>
        /// <param name="executionOptions">Options for this execution which can imply additional trace.</param>
        /// <param name="hostName">Name to lookup.</param>
        /// <param name="maxTries">Maximum number of tries to use in the lookup operation; if failed, an exception is raised unless the result without errors is different from the empty list.</param>
        /// <param name="retryIntervalMs">Number of miliseconds to sleep before each subsequent retry.</param>
        /// <param name="maxDurationLookupMs">Duration after which a single lookup is stopped and considered unsuccessful.</param>
        /// <returns>Tuple of boolean, true for success, and list of mail records.</returns>
        /// <exception cref="DraritixSystemException">On usage problems.</exception>
        public static (bool, List<string>) GetMxRecords(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs)
        {
            var (resultOfMail, entriesMail) = Lookup(
                owner,
                executionOptions,
                hostName,
                hostName + "-MX" /* Retrieval of MX-records for example.com. */,
                maxTries,
                retryIntervalMs,
                maxDurationLookupMs,
                GetMxRecordsDefaultImplementation);
            
            // The fallback runs when the MX lookup failed, returned null, or returned no records.
            // A successful but empty MX answer therefore also falls back to A records.
            if (!resultOfMail || entriesMail is null || !entriesMail.Any())
            {
                List<string> entriesAddress;

                if (!resultOfMail)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Undeteremined; {entriesMail?.Count:N0} MX-type records determined. Fallback to A-type DNS-records for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.", "itgendqy011", dataProducerId: hostName);
                }
                else if (entriesMail is null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No MX-type records found. Fallback to A-type DNS-records for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.", "itgendqy028", dataProducerId: hostName);
                }
                else if (!entriesMail.Any())
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No MX-type records found. Fallback to A-type DNS-records for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.", "itgendqy029", dataProducerId: hostName);
                }
                
                (resultOfMail, entriesAddress) = Lookup(
                    owner, 
                    executionOptions,
                    hostName,
                    hostName + "-A" /* A-type records for example.com. */,
                    maxTries, retryIntervalMs, maxDurationLookupMs,
                    GetARecordsDefaultImplementation);

                // After the fallback, the returned list holds IP addresses, not exchanger host
                // names. The tuple itself does not tell a caller which kind it got.
                entriesMail = entriesAddress;

                if (!resultOfMail)
                {
                    // These traces only report what was found. The A lookup's result is returned
                    // as it is, whether empty or not.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Undetermined; no usable MX-type records. And {entriesAddress?.Count:N0} A-type DNS-records determined for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.", "itgendqy012", dataProducerId: hostName);
                }
                else if (entriesAddress is null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No usable MX-type records. And {entriesAddress?.Count:N0} A-type DNS-records found for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.", "itgendqy013", dataProducerId: hostName);
                }
                else if (!entriesAddress.Any())
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No usable MX-type records. And {entriesAddress?.Count:N0} A-type DNS-records found for host name '{hostName}' in {maxTries} tries with interval of {retryIntervalMs:N0} ms.", "itgendqy014", dataProducerId: hostName);
                }
            }

            // If the MX lookup gave records, they are returned and no A lookup is made. An
            // exception from either lookup propagates out of this method.
            return (resultOfMail, entriesMail);
        }

        /// <summary>
        /// Lookup A-records.
        /// </summary>
        /// <param name="owner">Owner of the current 'execution'.</param>
        /// <param name="executionOptions">Options for this execution which can imply additional trace.</param>
        /// <param name="hostName">Name to lookup.</param>
        /// <param name="maxTries">Maximum number of tries to use in the lookup operation.</param>
        /// <param name="retryIntervalMs">Number of miliseconds to sleep before each subsequent retry.</param>
        /// <param name="maxDurationLookupMs">Duration after which a single lookup is stopped and considered unsuccessful.</param>
        /// <returns>Tuple of boolean, true for success, and list of address records.</returns>
        /// <exception cref="DraritixSystemException">On usage problems.</exception>
        public static (bool, List<string>) GetARecords(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs)
        {
            var (resultOfAddress, records) = Lookup(
                owner,
                executionOptions,
                hostName,
                hostName + "-A" /* A-type records for example.com. */,
                maxTries, retryIntervalMs, maxDurationLookupMs,
                GetARecordsDefaultImplementation);

            return (resultOfAddress, records);
        }

        /// <summary>
        /// Lookup SRV-records.
        /// </summary>
        /// <param name="owner">Owner of the current 'execution'.</param>
        /// <param name="executionOptions">Options for this execution which can imply additional trace.</param>
        /// <param name="hostName">Name to lookup.</param>
        /// <param name="maxTries">Maximum number of tries to use in the lookup operation.</param>
        /// <param name="retryIntervalMs">Number of miliseconds to sleep before each subsequent retry.</param>
        /// <param name="maxDurationLookupMs">Duration after which a single lookup is stopped and considered unsuccessful.</param>
        /// <returns>Tuple of boolean, true for success, and list of service record targets.</returns>
        /// <exception cref="DraritixSystemException">On usage problems.</exception>
        public static (bool, List<string>) GetSrvRecords(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string hostName,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs)
        {
            var (resultOfAddress, records) = Lookup(
                owner,
                executionOptions,
                hostName,
                hostName + "-SRV" /* SRV-type records for example.com. */,
                maxTries, retryIntervalMs, maxDurationLookupMs,
                GetSrvRecordsDefaultImplementation);

            return (resultOfAddress, records);
        }
    }
}
