/*
 * Caches online help tips per string key, each entry pairing a fingerprint with an
 * OnlineHelpTipsResponse, in one process-wide instance reached through Current. The constants
 * configure the base collection, and GetLifetimeSec picks between a short and a long lifetime.
 */
using System;

namespace Draritix.Basics;

internal class CustomerServiceTipCache : StorageEntryCollection<string /* key */, StorageEntry<CustomerServiceTipCacheEntryValue>, CustomerServiceTipCacheEntryValue>
{
    /// <summary>
    /// 60 * 60 * 10 = 36000 seconds.
    /// </summary>
    private const int CUSTOMER_SERVICE_RECENT_TIP_CACHE_LIFETIME_SEC = 60 * 60 * 10; // 10 hour

    /// <summary>
    /// 60 * 60 * 24 * 7 = 604800 seconds; this is the lifetime handed to the base constructor.
    /// </summary>
    private const int CUSTOMER_SERVICE_TIP_CACHE_LIFETIME_SEC = 60 * 60 * 24 * 7; // 7 day

    private const bool CUSTOMER_SERVICE_TIP_CACHE_AUTO_PURGE = true;

    private const long CUSTOMER_SERVICE_TIP_CACHE_AUTO_PURGE_INTERVAL_COUNT = 250;

    /// <summary>
    /// 60 * 60 = 3600 seconds.
    /// </summary>
    private const long CUSTOMER_SERVICE_TIP_CACHE_AUTO_PURGE_INTERVAL_SEC = 60 * 60; // 1 hour

    private static CustomerServiceTipCache current;

    /// <summary>
    /// Constructor.
    /// </summary>
    public CustomerServiceTipCache() : base (
        CUSTOMER_SERVICE_TIP_CACHE_LIFETIME_SEC,
        CUSTOMER_SERVICE_TIP_CACHE_AUTO_PURGE,
        CUSTOMER_SERVICE_TIP_CACHE_AUTO_PURGE_INTERVAL_COUNT,
        CUSTOMER_SERVICE_TIP_CACHE_AUTO_PURGE_INTERVAL_SEC
        )
    {
    }

    public static CustomerServiceTipCache Current
    {
        get
        {
            if (current == null)
            {
                // The second null check inside the lock makes two threads that both saw null
                // create only one instance.
                lock (currentDoubleCheckedLocker)
                {
                    // Double checking idiom.
                    if (current == null)
                    {
                        current = new CustomerServiceTipCache();
                    }
                }
            }

            return current;
        }
    }

    public static int GetLifetimeSec (GlobalState owner, ExecutionOptions executionOptions, bool needsRecentTips)
    {
        // needsRecentTips true gives 36000 seconds, false gives 604800; owner and executionOptions
        // do not affect the result.
        return
            needsRecentTips
            ? CustomerServiceTipCache.CUSTOMER_SERVICE_RECENT_TIP_CACHE_LIFETIME_SEC
            : CustomerServiceTipCache.CUSTOMER_SERVICE_TIP_CACHE_LIFETIME_SEC
            ;
    }

    /// <summary>
    /// Single object which is used for synchronization for thread safety.
    /// </summary>
    private static readonly object currentDoubleCheckedLocker = new();
}

class CustomerServiceTipCacheEntryValue
{
    public CustomerServiceTipCacheEntryValue (string fingerprint, OnlineHelpTipsResponse tips)
    {
        Fingerprint = fingerprint;
        Tips = tips;
    }

    public string Fingerprint { get; set; }

    public OnlineHelpTipsResponse Tips { get; set; }
}
