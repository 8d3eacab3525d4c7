using Draritix.Basics;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Named response cache profiles for ASP.NET Core MVC. Controllers refer to a profile by one of
    /// the name constants below, so a name must match the key registered in AddCacheProfiles
    /// exactly. Only the profiles registered there can be used by name. Duration constants without
    /// a matching name are plain values in seconds.
    /// </summary>
    public static class CacheControlSettings
    {
        /// <summary>
        /// Shared profiles leave Location unset (null), so MVC falls back to its default location.
        /// They differ from the Public profiles only in that Location is not given explicitly.
        /// </summary>
        public const string Shared1DayCacheProfileName = "Shared1Day";
        public const string Shared7DayCacheProfileName = "Shared7Day";
        public const string Shared30DayCacheProfileName = "Shared30Day";

        public const string Public1DayCacheProfileName = "Public1Day";
        public const string Public7DayCacheProfileName = "Public7Day";
        public const string Public30DayCacheProfileName = "Public30Day";

        /// <summary>
        /// Private profiles use ResponseCacheLocation.Client, so only the requesting client may
        /// keep the response. Shared caches are excluded.
        /// </summary>
        public const string Private1DayCacheProfileName = "Private1Day";
        public const string Private1HourCacheProfileName = "Private1Hour";

        /// <summary>
        /// NoCache sets Duration 0, Location None and NoStore, so neither clients nor
        /// intermediaries keep the response.
        /// </summary>
        public const string NoCacheProfileName = "NoCache";

        /// <summary>
        /// Duration of private caching in seconds.
        /// </summary>
        public const int Private1HourCacheProfileDurationSec = 3600;

        /// <summary>
        /// Duration of private caching in seconds.
        /// </summary>
        public const int Private2HourCacheProfileDurationSec = 2 * 3600;

        /// <summary>
        /// Duration of private caching in seconds.
        /// </summary>
        public const int Private1DayCacheProfileDurationSec = 3600 * 24;

        /// <summary>
        /// Duration of private caching in seconds.
        /// </summary>
        public const int Private2DayCacheProfileDurationSec = 2 * 3600 * 24;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared1DayCacheProfileDurationSec = 3600 * 24;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared1HourCacheProfileDurationSec = 3600;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared2HourCacheProfileDurationSec = 2 * 3600;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared1MinuteCacheProfileDurationSec = 60;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared15MinuteCacheProfileDurationSec = 15 * 60;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared2DayCacheProfileDurationSec = 2 * 86400;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared7DayCacheProfileDurationSec = 7 * 86400;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared14DayCacheProfileDurationSec = 14 * 86400;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared30DayCacheProfileDurationSec = 30 * 86400;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Shared45DayCacheProfileDurationSec = 45 * 86400;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public1DayCacheProfileDurationSec = 3600 * 24;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public1HourCacheProfileDurationSec = 3600;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public2HourCacheProfileDurationSec = 2 * 3600;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public1MinuteCacheProfileDurationSec = 60;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public15MinuteCacheProfileDurationSec = 15 * 60;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public2DayCacheProfileDurationSec = 2 * 3600 * 24;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public7DayCacheProfileDurationSec = 7 * 3600 * 24;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public14DayCacheProfileDurationSec = 14 * 3600 * 24;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public30DayCacheProfileDurationSec = 30 * 86400;

        /// <summary>
        /// Duration of shared caching in seconds.
        /// </summary>
        public const int Public45DayCacheProfileDurationSec = 45 * 86400;

        /// <summary>
        /// Registers every named profile into the MVC cache profile dictionary, normally the
        /// CacheProfiles collection of the MVC options. Each call goes through AddSafe rather than
        /// the dictionary indexer. Duplicate keys are therefore left to AddSafe, whose handling is
        /// not shown here.
        /// </summary>
        public static void AddCacheProfiles(GlobalState owner, ExecutionOptions? executionOptions, IDictionary<string, CacheProfile> cacheProfiles)
        {
            // Example: Duration 86400 means responses may be cached for 24 hours (3600 * 24).
            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Shared1DayCacheProfileName,
                new CacheProfile
                {
                    Duration = Shared1DayCacheProfileDurationSec,
                    Location = null
                });

            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Shared7DayCacheProfileName,
                new CacheProfile
                {
                    Duration = Shared7DayCacheProfileDurationSec,
                    Location = null
                });

            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Shared30DayCacheProfileName,
                new CacheProfile
                {
                    Duration = Shared30DayCacheProfileDurationSec,
                    Location = null
                });

            // Public profiles set ResponseCacheLocation.Any, so proxies and shared caches may also
            // store the response for the given duration.
            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Public1DayCacheProfileName,
                new CacheProfile
                {
                    Duration = Public1DayCacheProfileDurationSec,
                    Location = ResponseCacheLocation.Any
                });

            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Public7DayCacheProfileName,
                new CacheProfile
                {
                    Duration = Public7DayCacheProfileDurationSec,
                    Location = ResponseCacheLocation.Any
                });

            // 30 * 86400 = 2592000 seconds.
            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Public30DayCacheProfileName,
                new CacheProfile
                {
                    Duration = Public30DayCacheProfileDurationSec,
                    Location = ResponseCacheLocation.Any
                });

            // The Private1Day profile reuses the 86400-second duration of the shared and public
            // 1-day profiles. It differs only in allowing the client alone to cache the response.
            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Private1DayCacheProfileName,
                new CacheProfile
                {
                    Duration = Private1DayCacheProfileDurationSec,
                    Location = ResponseCacheLocation.Client
                });

            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                Private1HourCacheProfileName,
                new CacheProfile
                {
                    Duration = Private1HourCacheProfileDurationSec,
                    Location = ResponseCacheLocation.Client
                });

            // NoStore together with Location None marks the response as not to be cached anywhere.
            // The Duration of 0 only keeps the profile complete.
            cacheProfiles.AddSafe(
                owner,
                executionOptions,
                NoCacheProfileName,
                new CacheProfile
                {
                    Duration = 0,
                    Location = ResponseCacheLocation.None,
                    NoStore = true
                });
        }
    }
}
