using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Deploy.Runtime;

/// <summary>
///     DNS queries for Windows platform users.
///     https://msdn.microsoft.com/en-us/library/windows/desktop/ms692485(v=vs.85).aspx
/// </summary>
public static class nDnsQuery
{
    /// <summary>
    ///     Retrieves an MX record.
    /// </summary>
    public static (int? DnsResponseCode, List<string> dnsRecords) GetMxRecords(SessionState sessionState,
        string hostName, int? maxTries, int? retryIntervalMs)
    {
        // The cache key joins host name and record type, so an MX lookup never shares an entry
        // with an A or SRV lookup of the same host.
        return GetDnsRecordsCached(sessionState, hostName, $"{hostName}-MX", maxTries, retryIntervalMs,
            GetDnsRecordsInternal);
    }

    /// <summary>
    ///     Retrieves an A record.
    /// </summary>
    public static (int? DnsResponseCode, List<string> dnsRecords) GetARecords(SessionState sessionState,
        string hostName, int? maxTries, int? retryIntervalMs)
    {
        return GetDnsRecordsCached(sessionState, hostName, $"{hostName}-A", maxTries, retryIntervalMs,
            GetDnsRecordsInternalA);
    }

    /// <summary>
    ///     Retrieves an SRV record.
    /// </summary>
    public static (int? DnsResponseCode, List<string> dnsRecords) GetSrvRecords(SessionState sessionState,
        string hostName, int? maxTries, int? retryIntervalMs)
    {
        return GetDnsRecordsCached(sessionState, hostName, $"{hostName}-SRV", maxTries, retryIntervalMs,
            GetDnsRecordsInternalSrv);
    }

    /// <summary>
    ///     Retrieves the DNS records using the given getter.
    /// </summary>
    /// <param name="sessionState">running state</param>
    /// <param name="hostName">The hostname.</param>
    /// <param name="cacheKey">Key identifying host name and record type.</param>
    /// <param name="maxTries">Maximum number of retries before failure.</param>
    /// <param name="retryIntervalMs">Time in millisecond to wait between retry.</param>
    /// <param name="getter">Retrieves the records.</param>
    /// <returns>Result of the DNS lookup as the DNS response code and a list of items.</returns>
    private static (int? DnsResponseCode, List<string> dnsRecords) GetDnsRecordsCached(SessionState? sessionState,
        string hostName, string cacheKey, int? maxTries, int? retryIntervalMs,
        Func<SessionState?, string, int?, int?, (int? DnsResponseCode, List<string> dnsRecords)> getter)
    {
        // This method adds no caching itself: it logs the attempt and calls the getter, and on
        // failure it tags the exception with the lookup parameters.
        try
        {
            LogUtility.LogLine(sessionState,
                $"DNS records of '{hostName}'. Look up using at most {maxTries:N0} tries, each {retryIntervalMs:N0} ms apart.",
                "itgenmsi207");
            return getter(sessionState, hostName, maxTries, retryIntervalMs);
        }
        catch (Exception ex)
        {
            // Adds the lookup context to the exception data before rethrowing, so logs show which
            // host, record type and retry settings failed.
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getcached-hostname", hostName,
                false);
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getcached-cachekey", cacheKey,
                false);
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getcached-max-tries", maxTries,
                false);
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getcached-retry-interval-ms",
                retryIntervalMs, false);
            // A plain throw keeps the original stack trace of the getter's exception.
            throw;
        }
    }

    /// <summary>
    ///     Retrieves an MX record.
    /// </summary>
    /// <param name="sessionState">running state</param>
    /// <param name="hostName">The hostname.</param>
    /// <param name="maxTries">Maximum number of retries before failure; default is 2.</param>
    /// <param name="retryIntervalMs">Time in millisecond to wait between retry; default is 500 ms.</param>
    /// <returns>Result of the last DNS lookup as the DNS response code and a list of items. No response code indicates failure.</returns>
    private static (int? DnsResponseCode, List<string> dnsRecords) GetDnsRecordsInternal(SessionState? sessionState,
        string hostName, int? maxTries, int? retryIntervalMs)
    {
        // The MX, A and SRV wrappers only fix the record type, so each one matches the getter
        // delegate signature used by GetDnsRecordsCached.
        return GetDnsRecordsInternal(sessionState, hostName, maxTries, retryIntervalMs, DnsRecordType.Mx);
    }

    /// <summary>
    ///     Retrieves an A record.
    /// </summary>
    private static (int? DnsResponseCode, List<string> dnsRecords) GetDnsRecordsInternalA(SessionState? sessionState,
        string hostName, int? maxTries, int? retryIntervalMs)
    {
        return GetDnsRecordsInternal(sessionState, hostName, maxTries, retryIntervalMs, DnsRecordType.A);
    }

    /// <summary>
    ///     Retrieves an SRV record.
    /// </summary>
    private static (int? DnsResponseCode, List<string> dnsRecords) GetDnsRecordsInternalSrv(SessionState? sessionState,
        string hostName, int? maxTries, int? retryIntervalMs)
    {
        return GetDnsRecordsInternal(sessionState, hostName, maxTries, retryIntervalMs, DnsRecordType.Srv);
    }

    /// <summary>
    ///     Retrieves the DNS records based on the query type.
    /// </summary>
    /// <param name="sessionState">running state</param>
    /// <param name="hostName">The hostname.</param>
    /// <param name="maxTries">Maximum number of retries before failure; default is 2.</param>
    /// <param name="retryIntervalMs">Time in millisecond to wait between retry; default is 500 ms.</param>
    /// <param name="queryTypes">The query types.</param>
    /// <returns>Result of the last DNS lookup as the DNS response code and a list of items. No response code indicates failure.</returns>
    private static (int? DnsResponseCode, List<string> dnsRecords) GetDnsRecordsInternal(SessionState? sessionState,
        string hostName, int? maxTries, int? retryIntervalMs, DnsRecordType queryTypes)
    {
        try
        {
            // Null means use the defaults of 2 and 500 ms.
            var maxTriesInternal = maxTries ?? 2;
            var retryIntervalMsInternal = retryIntervalMs ?? 500;

            // Counts attempts made so far, not a DNS time to live.
            var ttl = 0;

            Exception previousException = null;
            // The condition is inclusive, so the loop makes maxTries + 1 attempts; with the
            // default of 2 that is 3 lookups and at most 2 sleeps of 500 ms.
            while (ttl <= maxTriesInternal)
            {
                // There is no delay before the first attempt, only between retries.
                if (ttl != 0)
                {
                    LogUtility.LogLine(sessionState,
                        $"Sleep {retryIntervalMsInternal:N0} ms before next DNS lookup of '{hostName}'.", "itgenmsi169");
                    Thread.Sleep(retryIntervalMsInternal);
                }

                try
                {
                    // Each attempt runs on a worker task so that a native call that hangs cannot
                    // block this thread for more than 15 seconds.
                    var timeout = TimeSpan.FromSeconds(15);
                    var pingTask = GetDnsRecordsInternalOnceAsync(sessionState, hostName, queryTypes);
                    // When the wait times out, the worker task is not cancelled and may still
                    // finish later, but its result is ignored.
                    var isCompletedSuccessfully = pingTask.Wait(timeout);

                    if (!isCompletedSuccessfully)
                    {
                        throw new DeployException(sessionState, "itgenmsj463",
                            $"Could not retrieve DNS information on '{hostName}' within 5 seconds.");
                    }

                    // A task that completed with a fault makes Wait throw an AggregateException,
                    // so that error and a timeout both reach the catch below and cause a retry.
                    var result = pingTask.Result;

                    // Any result that comes back counts as success and ends the retries, including
                    // the name-not-found and no-records cases, which return an empty list.
                    return result;
                }
                catch (Exception ex)
                {
                    LogUtility.LogLine(sessionState,
                        $"Retrieval of DNS type '{queryTypes}' record for '{hostName}' failed: {ex}",
                        "itgenmsi168");
                    // Only the last failure is kept; it is rethrown once every attempt has failed.
                    previousException = ex;
                }
                finally
                {
                    // The counter is incremented in finally, so it advances whether the attempt
                    // timed out or threw.
                    ttl++;
                }
            }

            throw previousException;
        }
        catch (Exception ex)
        {
            // Records the arguments as passed, so null here means the defaults were used.
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getint-hostname", hostName, false);
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getint-maxtries", maxTries, false);
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getint-retry-interval-ms",
                retryIntervalMs, false);
            ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-dns-getint-type", queryTypes, false);
            throw;
        }
    }

    /// <summary>
    ///     Retrieve (legacy) DNS records once asynchronously.
    /// </summary>
    /// <param name="sessionState">running state</param>
    /// <param name="hostName">The host name.</param>
    /// <param name="dnsRecordTypeToQuery">Type of the DNS record to query.</param>
    /// <returns>Result of the DNS query.</returns>
    private static Task<(int? DnsResponseCode, List<string> dnsRecords)> GetDnsRecordsInternalOnceAsync(
        SessionState? sessionState, string hostName, DnsRecordType dnsRecordTypeToQuery)
    {
        // Task.Run moves the blocking native query onto the thread pool so the caller can wait on
        // it with a time limit.
        return Task.Run(() => GetDnsRecordsInternalOnceSync(sessionState, hostName, dnsRecordTypeToQuery));
    }

    /// <summary>
    ///     Retrieve (legacy) DNS records once.
    /// </summary>
    /// <param name="sessionState">running state</param>
    /// <param name="hostName">The host name.</param>
    /// <param name="dnsRecordTypeToQuery">Type of the DNS record to query.</param>
    /// <returns>
    ///     The response code of the query and list of DNS records of the requested <see cref="DnsRecordType" />.
    ///     <see href="https://msdn.microsoft.com/en-us/library/windows/desktop/ms682016(v=vs.85).aspx" />
    /// </returns>
    private static (int? DnsResponseCode, List<string> dnsRecords) GetDnsRecordsInternalOnceSync(
        SessionState? sessionState, string hostName, DnsRecordType dnsRecordTypeToQuery)
    {
        try
        {
            var result = IntPtr.Zero;
            var record = IntPtr.Zero;

            // The DnsQuery_W and DnsRecordListFree functions exist only on Windows NT platforms.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                throw new DeployException(sessionState, "itgenmsi879",
                    $"The OS platform '{Environment.OSVersion.Platform}' is not supported.");
            }

            var dnsRecords = new List<string>();
            // Stays null only when the platform check or the native call throws.
            int? dnsResponseCode = null;

            try
            {
                // DnsQueryStandard lets Windows answer from its resolver cache and hosts file, not
                // only from the network.
                dnsResponseCode = (int)DnsQuery(hostName, dnsRecordTypeToQuery,
                    DnsQueryOptions.DnsQueryStandard, 0,
                    ref result, 0);
                // Zero means success; the two codes below are normal "no answer" outcomes and
                // return an empty list instead of throwing.
                if (dnsResponseCode != 0)
                {
                    switch (dnsResponseCode)
                    {
                        case DnsResponseCodes.NameNotExist:
                            LogUtility.LogLine(sessionState,
                                $"DNS name does not exist for '{hostName}' (DNS response code {dnsResponseCode:N0}).",
                                "itgenmsi177");
                            return (dnsResponseCode, dnsRecords);
                        case DnsResponseCodes.NoRecordsFound:
                            LogUtility.LogLine(sessionState,
                                $"No DNS records given for '{hostName}' (DNS response code {dnsResponseCode:N0}).",
                                "itgenmsi178");
                            return (dnsResponseCode, dnsRecords);
                        default:
                            // Any other nonzero code is wrapped and rethrown; the caller treats it
                            // as a failed attempt and retries.
                            throw new DeployException(sessionState, "itgenmsi878",
                                $"Could not retrieve DNS information on '{hostName}' (DNS response code {dnsResponseCode:N0}).");
                    }
                }

                // Counts every record in the returned chain, including records of other types such
                // as CNAME entries.
                var cnt = 0;

                switch (dnsRecordTypeToQuery)
                {
                    case DnsRecordType.A:
                        record = result;

                        // Windows returns the records as a linked list ending in a null pointer.
                        while (!record.Equals(IntPtr.Zero))
                        {
                            var recordOfCorrectType = (DnsRecordA)Marshal.PtrToStructure(record, typeof(DnsRecordA));

                            // The chain can mix record types, so only records of the requested
                            // type are read as data of that type.
                            if (recordOfCorrectType.wType == (short)dnsRecordTypeToQuery)
                            {
                                // The four address bytes are already in network byte order, which
                                // is the order this IPAddress constructor reads them in.
                                var ip = new IPAddress(recordOfCorrectType.IpAddress);
                                dnsRecords.Add(ip.ToString());
                            }

                            cnt++;

                            record = recordOfCorrectType.pNext;
                        }

                        break;
                    case DnsRecordType.Srv:
                        record = result;

                        while (!record.Equals(IntPtr.Zero))
                        {
                            var recordOfCorrectType =
                                (DnsRecordSrv)Marshal.PtrToStructure(record, typeof(DnsRecordSrv));

                            if (recordOfCorrectType.wType == (short)dnsRecordTypeToQuery)
                            {
                                // Only the target host name is kept; priority, weight and port are
                                // dropped.
                                dnsRecords.Add(Marshal.PtrToStringAuto(recordOfCorrectType.pNameTarget));
                            }

                            cnt++;

                            record = recordOfCorrectType.pNext;
                        }

                        break;
                    case DnsRecordType.Mx:
                        record = result;

                        while (!record.Equals(IntPtr.Zero))
                        {
                            var recordOfCorrectType = (DnsRecordMx)Marshal.PtrToStructure(record, typeof(DnsRecordMx));

                            if (recordOfCorrectType.wType == (short)dnsRecordTypeToQuery)
                            {
                                // Only the exchange host name is kept, in the order returned; the
                                // preference value is not used for sorting.
                                dnsRecords.Add(Marshal.PtrToStringAuto(recordOfCorrectType.pNameExchange));
                            }

                            cnt++;

                            record = recordOfCorrectType.pNext;
                        }

                        break;
                    default:
                        throw new DeployException(sessionState, "itgenmsi877",
                            $"Unsupported DNS query type '{dnsRecordTypeToQuery}'.");
                }

                LogUtility.LogLine(sessionState,
                    $"DNS response code {dnsResponseCode:N0} containing {cnt:N0} records of which {dnsRecords.Count:N0} of requested type '{dnsRecordTypeToQuery}'.",
                    "itgenmsi212");
            }
            finally
            {
                // The record list is allocated by Windows and must be freed here; the strings
                // copied into dnsRecords above are managed copies that stay valid.
                DnsRecordListFree(result, 0);
            }

            return (dnsResponseCode, dnsRecords);
        }
        catch (Exception ex)
        {
            // Data.Add throws if the key is already present on an exception that passes through
            // here a second time.
            ex.Data.Add("draritix-dns-host-name", hostName);
            // Every failure, including the unsupported-platform and unsupported-type cases,
            // reaches the caller as a DeployException that wraps the original error.
            throw new DeployException(sessionState, "itgenmsi876", "Could not retrieve DNS-information.", null, null,
                null, ex);
        }
    }

    /// <summary>
    ///     DNS response codes.
    /// </summary>
    private class DnsResponseCodes
    {
        /// <summary>
        ///     The host name does not exist in DNS table.
        /// </summary>
        public const int NameNotExist = 9003;

        /// <summary>
        ///     The query succeeded, but did not return any answers.
        /// </summary>
        public const int NoRecordsFound = 9501;

        /// <summary>
        ///     Query was cancelled by network condition.
        /// </summary>
        public const int Cancelled = 9560;
    }

    /// <summary>
    ///     DNS resource record types.
    /// </summary>
    private enum DnsRecordType
    {
        /// <summary>
        ///     IPv4 address record.
        /// </summary>
        A = 1,

        /// <summary>
        ///     Mail exchange record.
        /// </summary>
        Mx = 15,

        /// <summary>
        ///     Service locator record.
        /// </summary>
        Srv = 33
    }

    /// <summary>
    ///     DNS query options.
    /// </summary>
    private enum DnsQueryOptions
    {
        /// <summary>
        /// The unused flag values are kept for reference; only DnsQueryStandard is used.
        /// </summary>
        DnsQueryAcceptTruncatedResponse = 0x00000001,

        /// <summary>
        ///     Forces dns query to go to network.
        /// </summary>
        DnsQueryBypassCache = 0x00000008,

        DnsQueryDontResetTtlValues = 0x00100000,

        DnsQueryNoHostsFile = 0x00000040,

        DnsQueryNoLocalName = 0x00000020,

        /// <summary>
        ///     Bypasses cache lookup, if used when creating a thread system cache entry (dynamic update), the thread access
        ///     check needs to be performed
        /// </summary>
        DnsQueryNoCache = 0x00000080,

        DnsQueryUdpOnly = 0x00000004,

        DnsQueryNoWireQuery = 0x00000010,

        /// <summary>
        /// Written as a negative number so the value fits the signed int that underlies this enum.
        /// </summary>
        DnsQueryReserved = -0x1000000,

        DnsServerPurpose = 0x0200,

        /// <summary>
        ///     Performs a standard DNS query.
        /// </summary>
        DnsQueryStandard = 0x00000000,

        /// <summary>
        ///     Treats DNS name as fully qualified DNS name.
        /// </summary>
        DnsQueryTreatAsFqdn = 0x00001000,

        DnsQueryUseTcpOnly = 0x00000002,

        DnsQueryWireOnly = 0x00000100
    }

    /// <summary>
    ///     The Wide Character Set DnsQueryW function performs a DNS query for the specified resource records.
    /// </summary>
    /// <param name="pszName">DNS name as null-terminated string.</param>
    /// <param name="wType">Resource record type to query.</param>
    /// <param name="options">DNS query options.</param>
    /// <param name="pExtra">Reserved for future use.</param>
    /// <param name="ppQueryResults">Query results buffer and <see cref="DnsRecordType" />.</param>
    /// <param name="pReserved">Reserved for future use.</param>
    /// <returns>Returns a DNS response code (see <see cref="DnsResponseCodes" />) that indicates success or failure of the function.</returns>
    [DllImport("dnsapi", EntryPoint = "DnsQuery_W", ExactSpelling = true, CharSet = CharSet.Unicode,
        SetLastError = true)]
    // ReSharper disable once InconsistentNaming
    private static extern int DnsQuery(string pszName, DnsRecordType wType, DnsQueryOptions options, int pExtra,
        ref nint ppQueryResults, int pReserved);

    /// <summary>
    ///     The DnsRecordListFree function frees the entire results array of DNS records obtained from a call to the
    ///     DnsQuery function.
    /// </summary>
    /// <param name="pRecordList">Memory pointer to resource records.</param>
    /// <param name="freeType">Free type.</param>
    /// <returns>This function does not return a value.</returns>
    [DllImport("dnsapi", CharSet = CharSet.Auto, SetLastError = true)]
    // ReSharper disable once InconsistentNaming
    private static extern void DnsRecordListFree(nint pRecordList, int freeType);

    #region Structures

    /// <summary>
    ///     Structure representing DNS_A_DATA structure.
    /// </summary>
    /// <remarks>
    ///     <see href="https://msdn.microsoft.com/en-us/library/windows/desktop/ms682080(v=vs.85).aspx" />
    /// </remarks>
    // ReSharper disable once InconsistentNaming
    [StructLayout(LayoutKind.Sequential)]
    private struct DnsRecordA
    {
        /// <summary>
        ///     A pointer to the next DNS_RECORD structure in a chain of DNS_RECORD structures.
        /// </summary>
        public nint pNext;

        /// <summary>
        ///     DNS_RECORD structures describing the record to add or delete with the Dyn_UpdateZoneRecord function.
        /// </summary>
        public string pName;

        /// <summary>
        ///     Resource record type.
        /// </summary>
        public short wType;

        /// <summary>
        ///     Unused; must be zero.
        /// </summary>
        public short wDataLength;

        /// <summary>
        ///     Additional ﬂags that describe the DNS record set being modiﬁed.
        /// </summary>
        public int flags;

        /// <summary>
        ///     Original TTL of a record when it is retrieved with a DNS query.
        /// </summary>
        public int dwTtl;

        /// <summary>
        ///     Reserved for future use.
        /// </summary>
        public int dwReserved;

        /// <summary>
        ///     32-bit IP address in network byte order.
        /// </summary>
        public uint IpAddress;
    }

    /// <summary>
    ///     Structure representing DNS_SRV_DATA structure.
    /// </summary>
    /// <remarks>
    ///     <see href="https://msdn.microsoft.com/en-us/library/windows/desktop/ms682138(v=vs.85).aspx" />
    /// </remarks>
    // ReSharper disable once InconsistentNaming
    [StructLayout(LayoutKind.Sequential)]
    private struct DnsRecordSrv
    {
        /// <summary>
        ///     A pointer to the next DNS_RECORD structure in a chain of DNS_RECORD structures.
        /// </summary>
        public nint pNext;

        /// <summary>
        ///     DNS_RECORD structures describing the record to add or delete with the Dyn_UpdateZoneRecord function.
        /// </summary>
        public string pName;

        /// <summary>
        ///     Resource record type.
        /// </summary>
        public short wType;

        /// <summary>
        ///     Unused; must be zero.
        /// </summary>
        public short wDataLength;

        /// <summary>
        ///     Additional flags that describe the DNS record set being modiﬁed.
        /// </summary>
        public int flags;

        /// <summary>
        ///     Original TTL of a record when it is retrieved with a DNS query.
        /// </summary>
        public int dwTtl;

        /// <summary>
        ///     Reserved for future use.
        /// </summary>
        public int dwReserved;

        /// <summary>
        ///     IP address of the host for the SRV record the name of the target host for purposes of this SRV record.
        /// </summary>
        public nint pNameTarget;

        /// <summary>
        ///     Priority of the of the host for the SRV record the name of the target host for purposes of this SRV record.
        /// </summary>
        public short wPriority;

        /// <summary>
        ///     Weight of the of the host for the SRV record the name of the target host for purposes of this SRV record.
        /// </summary>
        public short wWeight;

        /// <summary>
        ///     Port of the of the host for the SRV record the name of the target host for purposes of this SRV record.
        /// </summary>
        public short wPort;

        /// <summary>
        ///     Padding.
        /// </summary>
        public short Pad;
    }

    /// <summary>
    ///     Structure representing DNS_MX_DATA structure.
    /// </summary>
    /// <remarks>
    ///     <see href="https://msdn.microsoft.com/en-us/library/windows/desktop/ms682098(v=vs.85).aspx" />
    /// </remarks>
    // ReSharper disable once InconsistentNaming
    [StructLayout(LayoutKind.Sequential)]
    private struct DnsRecordMx
    {
        /// <summary>
        ///     A pointer to the next DNS_RECORD structure in a chain of DNS_RECORD structures.
        /// </summary>
        public nint pNext;

        /// <summary>
        ///     DNS_RECORD structures describing the record to add or delete with the Dyn_UpdateZoneRecord function.
        /// </summary>
        public string pName;

        /// <summary>
        ///     Resource record type.
        /// </summary>
        public short wType;

        /// <summary>
        ///     Unused; must be zero.
        /// </summary>
        public short wDataLength;

        /// <summary>
        ///     Additional flags that describe the DNS record set being modiﬁed.
        /// </summary>
        public int flags;

        /// <summary>
        ///     Original TTL of a record when it is retrieved with a DNS query.
        /// </summary>
        public int dwTtl;

        /// <summary>
        ///     Reserved for future use.
        /// </summary>
        public int dwReserved;

        /// <summary>
        ///     A pointer to the string representing the host name for the MX record.
        /// </summary>
        public nint pNameExchange;

        /// <summary>
        ///     The preference for the MX record. Lower values are higher preference.
        /// </summary>
        public short wPreference;

        /// <summary>
        ///     Reserved for future use.
        /// </summary>
        public short Pad;

        /// <summary>
        /// These extra padding fields round the structure out to the size of the native MX data
        /// union; they are never read.
        /// </summary>
        public short Pad2;

        public short Pad3;
    }

    #endregion Structures
}
