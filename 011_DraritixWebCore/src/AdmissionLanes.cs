using System.Net;
using System.Threading.RateLimiting;
using Draritix.Basics;
using Draritix.Web.Core.GeoIp;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.SearchEngineCrawler;

namespace Draritix.Web.Core;

/// <summary>
/// The administrator's ruling on who may enter and how much load is allowed. Holds the
/// currently registered limits (<see cref="ServiceLoadLimits" />) and decides on the admission
/// of a remote connection: break-glass, country blocks and remote validations.
/// </summary>
public static class AdmissionLanes {

    /// <summary>
    /// Mode value to turn the country block off.
    /// </summary>
    public const string COUNTRY_BLOCK_OFF = "Off";

    /// <summary>
    /// Mode value to block origins from countries outside the service area.
    /// </summary>
    public const string COUNTRY_BLOCK_OUTSIDE_SERVICE_AREA = "OutsideServiceArea";

    /// <summary>
    /// Mode value to block the listed countries.
    /// </summary>
    public const string COUNTRY_BLOCK_LIST = "List";

    // Replaced as a whole and read without a lock.
    private static volatile ServiceLoadLimits cCurrent;
    private static TokenBucketRateLimiter cUnknownRemoteValidationLimiter;
    private static SemaphoreSlim cUnknownRemoteValidationConcurrency;

    // Remote validations admitted and not yet released, across registrations.
    private static int cUnknownRemoteValidationsInFlight;

    // Serializes replacing the registration and the admission of remote validations.
    private static readonly object cRegisterLock = new();

    /// <summary>
    /// The limits as registered by the administrator; <see langword="null" /> when none have
    /// been registered yet.
    /// </summary>
    public static ServiceLoadLimits Current => cCurrent;

    /// <summary>
    /// Registers the administrator's limits with the admission gate of unknown connections;
    /// replacing a registered ruling resets the budget of remote validations.
    /// </summary>
    public static void Register(ServiceLoadLimits limits) {
        lock (cRegisterLock) {
            cCurrent = limits;

            UnknownLaneLimits unknown = limits.Unknown;

            cUnknownRemoteValidationLimiter = unknown is null || unknown.MaxRemoteValidationsPerMinute <= 0
                ? null
                : new TokenBucketRateLimiter(new TokenBucketRateLimiterOptions {
                    TokenLimit = unknown.MaxRemoteValidationsPerMinute,
                    TokensPerPeriod = Math.Max(1, unknown.MaxRemoteValidationsPerMinute / 60),
                    ReplenishmentPeriod = TimeSpan.FromSeconds(unknown.MaxRemoteValidationsPerMinute >= 60
                                                                   ? 1.0
                                                                   : 60.0 / unknown.MaxRemoteValidationsPerMinute),
                    QueueLimit = 0,
                    AutoReplenishment = true,
                });

            cUnknownRemoteValidationConcurrency = unknown is null || unknown.MaxConcurrentRemoteValidations <= 0
                ? null
                : new SemaphoreSlim(Math.Max(0, unknown.MaxConcurrentRemoteValidations - cUnknownRemoteValidationsInFlight),
                                    unknown.MaxConcurrentRemoteValidations);
        }
    }

    /// <summary>
    /// Whether the origin is on the administrator's emergency list; bypasses the block. Purely
    /// IP address based.
    /// </summary>
    public static bool IsBreakGlass(
        GlobalState owner,
        ExecutionOptions executionOptions,
        BreakGlassLaneLimits settings,
        IPAddress ipAddress
    ) {
        if (settings == null || ipAddress == null) {
            return false;
        }

        IPAddress normalized = IpAddressLists.Normalize(ipAddress);

        // Own networks, each behind its own switch; the explicit list below applies always.
        if (settings.IncludeDraritixLanDevices
            && NetworkUtility.IsDraritixLanExternalIpAddress(owner, executionOptions, normalized)) {
            return true;
        }

        if (settings.IncludeDraritixServers
            && NetworkUtility.IsDraritixServerIpAddress(owner, executionOptions, normalized)) {
            return true;
        }

        return (settings.IpV6Addresses ?? [])
            .Where(_address => IPAddress.TryParse(_address, out _))
            .Any(_address => IpAddressLists.Normalize(IPAddress.Parse(_address)).Equals(normalized));
    }

    /// <summary>
    /// Country block code when the provided origin is blocked, <see langword="null" /> when it
    /// passes through. An origin from the United States of America or of unknown country always
    /// passes. Otherwise origins outside the service area are blocked when that mode is active,
    /// or a country of the administrator's list when that mode is active. A blocked origin still
    /// passes when <paramref name="isPublishedCrawler" /> recognizes it as a published crawler.
    /// </summary>
    public static string GetCountryBlockCode(
        GlobalState owner,
        ExecutionOptions executionOptions,
        CountryBlockSettings settings,
        IpValidationConfig ipValidationConfig,
        IPAddress ipAddress,
        Func<IPAddress, bool> isPublishedCrawler
    ) {
        if (settings == null
            || String.Equals(settings.Mode, COUNTRY_BLOCK_OFF, StringComparison.OrdinalIgnoreCase)
            || ipAddress == null) {
            return null;
        }

        GeoIpCountry country = GeoIpCountryDatabase.Lookup(owner, executionOptions, ipValidationConfig?.GeoIpDatabase, ipAddress);

        // No country known is left to the unknown lane and its own limits.
        if (country?.IsoCode == null || String.Equals(country.IsoCode, CountryInfo.UnitedStatesofAmerica.IsoCode, StringComparison.OrdinalIgnoreCase)) {
            return null;
        }

        string code = null;

        if (String.Equals(settings.Mode, COUNTRY_BLOCK_OUTSIDE_SERVICE_AREA, StringComparison.OrdinalIgnoreCase)) {
            (bool accepted, string reason, _) = IpValidationUtility.DetermineCountryOnlyAcceptance(
                new IpValidationOutcome(owner, executionOptions, IpAddressLists.Normalize(ipAddress), "mmd", "itgenivn229") { CountryIsoCode = country.IsoCode },
                rejectUnknownCountry: false);

            code = accepted ? null : reason;
        } else if (String.Equals(settings.Mode, COUNTRY_BLOCK_LIST, StringComparison.OrdinalIgnoreCase)) {
            code = (settings.BlockedCountryIsoCodes ?? [])
                .Contains(country.IsoCode, StringComparer.OrdinalIgnoreCase) ? "itgenivn232" : null;
        }

        return code != null && isPublishedCrawler != null && isPublishedCrawler(ipAddress) ? null : code;
    }

    /// <summary>
    /// Whether the origin belongs to a known search engine crawler, unless the use of search
    /// engine crawlers is turned off.
    /// </summary>
    public static bool IsPublishedCrawler(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IpValidationConfig ipValidationConfig,
        IPAddress ipAddress
    ) {
        if (!(ipValidationConfig?.UseSearchEngineCrawlers ?? true)) {
            return false;
        }

        return SearchEngineCrawlerUtility.GetSearchEngine(owner, executionOptions, null, ipValidationConfig, ipAddress) != null;
    }

    /// <summary>
    /// Admits a validation towards the remote internet databases out of the tier of unknown
    /// connections, within its concurrency and rate limits. <see langword="false" /> means
    /// one of these limits has been reached.
    /// </summary>
    public static bool TryEnterRemoteValidation() {
        lock (cRegisterLock) {
            SemaphoreSlim concurrency = cUnknownRemoteValidationConcurrency;
            TokenBucketRateLimiter limiter = cUnknownRemoteValidationLimiter;

            if (concurrency != null && !concurrency.Wait(0)) {
                return false;
            }

            if (limiter != null) {
                using RateLimitLease lease = limiter.AttemptAcquire(1);

                if (!lease.IsAcquired) {
                    concurrency?.Release();
                    return false;
                }
            }

            cUnknownRemoteValidationsInFlight++;
            return true;
        }
    }

    /// <summary>
    /// Releases a remote validation slot of the tier of unknown connections.
    /// </summary>
    public static void ExitRemoteValidation() {
        lock (cRegisterLock) {
            cUnknownRemoteValidationsInFlight--;

            if (cUnknownRemoteValidationConcurrency != null
                && cUnknownRemoteValidationsInFlight < cCurrent.Unknown.MaxConcurrentRemoteValidations) {
                cUnknownRemoteValidationConcurrency.Release();
            }
        }
    }

    /// <summary>
    /// Testing support.
    /// </summary>
    internal static void TestingReset() {
        lock (cRegisterLock) {
            cCurrent = null;
            cUnknownRemoteValidationLimiter = null;
            cUnknownRemoteValidationConcurrency = null;
            cUnknownRemoteValidationsInFlight = 0;
        }
    }
}
