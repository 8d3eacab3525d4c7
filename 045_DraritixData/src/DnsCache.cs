using Draritix.Basics;

using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
///     Bijhoudt een cache van IP adressen met MX records per domeinnaam.
/// </summary>
internal class DnsCache : StorageEntryCollection<string, StorageEntry<DnsCacheEntryValue>, DnsCacheEntryValue>
{
    /// <summary>
    /// Entries expire after an hour; 3600 seconds is passed to the base constructor as the
    /// lifetime.
    /// </summary>
    private const int DNS_CACHE_LIFETIME_SEC = 3600; // 1 hour.
    private static DnsCache current;
    private static readonly object currentDoubleCheckedLocker = new object();

    /// <summary>
    ///     Constructor.
    /// </summary>
    public DnsCache() : base(DNS_CACHE_LIFETIME_SEC, true, null, 900L)
    {
    }

    /// <summary>
    ///     Returns the current instance (singleton).
    /// </summary>
    /// <value>Current instance</value>
    public static DnsCache Current
    {
        // The unlocked null test keeps the common path lock-free once the instance exists; the
        // second test under the lock stops two threads that both saw null from each creating an
        // instance.
        get
        {
            // Double-Checked Locking
            if (current == null)
                lock (currentDoubleCheckedLocker)
                {
                    // Only the first thread to take the lock creates the instance; any later
                    // thread that enters finds it set.
                    if (current == null) current = new DnsCache();
                }

            return current;
        }
    }
}

/// <summary>
///     DNS value.
/// </summary>
internal class DnsCacheEntryValue
{
    /// <summary>
    ///     Construction.
    /// </summary>
    /// <param name="hostName">IP address or DNS domain.</param>
    /// <param name="dnsEntries">IP addresses with the MX records.</param>
    public DnsCacheEntryValue(string hostName, List<string> dnsEntries)
    {
        HostName   = hostName;
        DnsEntries = dnsEntries;
    }

    /// <summary>
    ///     Hostname.
    /// </summary>
    public string HostName { get; set; }

    /// <summary>
    ///     IP addresses with the MX records.
    /// </summary>
    public List<string> DnsEntries { get; set; }
}
