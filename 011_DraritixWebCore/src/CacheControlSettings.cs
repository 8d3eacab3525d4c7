using Draritix.Basics;

using Microsoft.AspNetCore.Mvc;

namespace Draritix.Web.Core;

/// <summary>
/// Contains settings about caching for Web server caching.
/// </summary>
public static class CacheControlSettings
{
    /// <summary>
    /// Name of cache profile offering to use shared-proxy cashing up to a day.
    /// </summary>
    public const string Shared1DayCacheProfileName = "Shared1Day";

    /// <summary>
    /// Name of cache profile offering to use shared-proxy cashing up to a week.
    /// </summary>
    public const string Shared7DayCacheProfileName = "Shared7Day";

    /// <summary>
    /// Name of cache profile offering to use shared-proxy cashing up to a month.
    /// </summary>
    public const string Shared30DayCacheProfileName = "Shared30Day";

    /// <summary>
    /// Name of cache profile offering to use public cashing up to a day.
    /// </summary>
    public const string Public1DayCacheProfileName = "Public1Day";

    /// <summary>
    /// Name of cache profile offering to use public cashing up to a week.
    /// </summary>
    public const string Public7DayCacheProfileName = "Public7Day";

    /// <summary>
    /// Name of cache profile offering to use public cashing up to a month.
    /// </summary>
    public const string Public30DayCacheProfileName = "Public30Day";

    /// <summary>
    /// Name of cache profile offering to use private caching up to a day.
    /// </summary>
    public const string Private1DayCacheProfileName = "Private1Day";

    /// <summary>
    /// Name of cache profile offering to use private caching up to an hour.
    /// </summary>
    public const string Private1HourCacheProfileName = "Private1Hour";

    /// <summary>
    /// Name of cache profile offering to not use caching at all.
    /// </summary>
    public const string NoCacheProfileName = "NoCache";

    /// <summary>
    /// Seconds to cache in the private cache (browser) for 1 hour.
    /// </summary>
    public const int Private1HourCacheProfileDurationSec = 1 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the private cache (browser) for 2 hours.
    /// </summary>
    public const int Private2HourCacheProfileDurationSec = 2 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the private cache (browser) for 1 day.
    /// </summary>
    public const int Private1DayCacheProfileDurationSec = 1 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the private cache (browser) for 2 days.
    /// </summary>
    public const int Private2DayCacheProfileDurationSec = 2 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 1 day.
    /// </summary>
    public const int Shared1DayCacheProfileDurationSec = 1 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 1 hour.
    /// </summary>
    public const int Shared1HourCacheProfileDurationSec = 1 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 2 hours.
    /// </summary>
    public const int Shared2HourCacheProfileDurationSec = 2 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 1 minute.
    /// </summary>
    public const int Shared1MinuteCacheProfileDurationSec = 1 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 15 minutes.
    /// </summary>
    public const int Shared15MinuteCacheProfileDurationSec = 15 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 2 days.
    /// </summary>
    public const int Shared2DayCacheProfileDurationSec = 2 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 7 days.
    /// </summary>
    public const int Shared7DayCacheProfileDurationSec = 7 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 14 days.
    /// </summary>
    public const int Shared14DayCacheProfileDurationSec = 14 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 30 days.
    /// </summary>
    public const int Shared30DayCacheProfileDurationSec = 30 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the shared (proxy) cache (2nd level cache) for 45 days.
    /// </summary>
    public const int Shared45DayCacheProfileDurationSec = 45 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 1 day.
    /// </summary>
    public const int Public1DayCacheProfileDurationSec = 1 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 1 hour.
    /// </summary>
    public const int Public1HourCacheProfileDurationSec = 1 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 2 hours.
    /// </summary>
    public const int Public2HourCacheProfileDurationSec = 2 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 1 minute.
    /// </summary>
    public const int Public1MinuteCacheProfileDurationSec = 1 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 15 minutes.
    /// </summary>
    public const int Public15MinuteCacheProfileDurationSec = 15 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 2 days.
    /// </summary>
    public const int Public2DayCacheProfileDurationSec = 2 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 7 days.
    /// </summary>
    public const int Public7DayCacheProfileDurationSec = 7 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 14 days.
    /// </summary>
    public const int Public14DayCacheProfileDurationSec = 14 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 30 days.
    /// </summary>
    public const int Public30DayCacheProfileDurationSec = 30 * 24 * 60 * 60;

    /// <summary>
    /// Seconds to cache in the public cache (downstream, client) for 45 days.
    /// </summary>
    public const int Public45DayCacheProfileDurationSec = 45 * 24 * 60 * 60;

    /// <summary>
    /// Registers the named profiles that controllers refer to by name. AddSafe receives the owner
    /// and options, so duplicate names are handled by it rather than by a plain dictionary add.
    /// </summary>
    public static void AddCacheProfiles(GlobalState owner, ExecutionOptions executionOptions, IDictionary<string, CacheProfile> cacheProfiles)
    {
        // The Shared profiles set no Location, so CacheProfile's default location applies; only
        // the Duration differs from the Public ones. Shared1Day is 1 * 24 * 60 * 60 = 86400
        // seconds.
        cacheProfiles.AddSafe(owner, executionOptions, Shared1DayCacheProfileName, new CacheProfile
        {
            Duration = Shared1DayCacheProfileDurationSec
        });
        // 7 * 86400 = 604800 seconds.
        cacheProfiles.AddSafe(owner, executionOptions, Shared7DayCacheProfileName, new CacheProfile
        {
            Duration = Shared7DayCacheProfileDurationSec
        });
        // 30 * 86400 = 2592000 seconds, well inside int range; even the 45 day constant is only
        // 3888000.
        cacheProfiles.AddSafe(owner, executionOptions, Shared30DayCacheProfileName, new CacheProfile
        {
            Duration = Shared30DayCacheProfileDurationSec
        });

        // Location Any lets both the browser and shared proxies store the response, emitted as
        // public caching.
        cacheProfiles.AddSafe(owner, executionOptions, Public1DayCacheProfileName, new CacheProfile
        {
            Duration = Public1DayCacheProfileDurationSec,
            Location = ResponseCacheLocation.Any
        });
        cacheProfiles.AddSafe(owner, executionOptions, Public7DayCacheProfileName, new CacheProfile
        {
            Duration = Public7DayCacheProfileDurationSec,
            Location = ResponseCacheLocation.Any
        });
        // Same 2592000 seconds as Shared30Day, but with an explicit Any location.
        cacheProfiles.AddSafe(owner, executionOptions, Public30DayCacheProfileName, new CacheProfile
        {
            Duration = Public30DayCacheProfileDurationSec,
            Location = ResponseCacheLocation.Any
        });

        // Location Client limits storage to the browser, emitted as private caching, so proxies
        // must not keep per-user responses.
        cacheProfiles.AddSafe(owner, executionOptions, Private1DayCacheProfileName, new CacheProfile
        {
            Duration = Private1DayCacheProfileDurationSec,
            Location = ResponseCacheLocation.Client
        });
        // 3600 seconds; the 2 hour and 2 day private constants exist but have no profile
        // registered here.
        cacheProfiles.AddSafe(owner, executionOptions, Private1HourCacheProfileName, new CacheProfile
        {
            Duration = Private1HourCacheProfileDurationSec,
            Location = ResponseCacheLocation.Client
        });

        // Duration 0 with None and NoStore means no cache may store the response at all; keep
        // NoStore, or a zero duration alone may still allow storage with revalidation.
        cacheProfiles.AddSafe(owner, executionOptions, NoCacheProfileName, new CacheProfile
        {
            Duration = 0,
            Location = ResponseCacheLocation.None,
            NoStore = true
        });
    }
}
