/*
 * Shared cloud helpers that limit when consultancy subscriptions may be used, build per-day
 * license usage statistics and chart data from them, classify exceptions, cache the list of
 * supported cultures, and wrap data enumerations so that their outcome is recorded once they
 * finish. Usage data flows one way: ExtractLicenseUsageStatistics writes one
 * ClientDayUsageStatistics per date into a license's Statistics map,
 * GetTodaysLicenseUsageStatistics fetches or creates today's entry there, and
 * GetLicenseUsageStatisticsData reads the entries for 1, 7 and 30 day windows and turns each
 * metric into percentages through MetricToPercentage. The only mutable shared state is the
 * supported culture cache, built once under a lock. The retrieval wrappers capture a start time
 * and, when the sequence completes, pass the row counts, API counts and any exception to trace
 * logging, central monitoring, the response cache and request statistics.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core.CentralizedMonitoring;
using Draritix.Web.Core.RequestStatistics;
using Draritix.Web.Core.ResponseCache;
using Microsoft.AspNetCore.Http;

using System.Collections.Concurrent;
using System.Net;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Common methods and properties.
/// </summary>
public static class SharedUtility
{
    /// <summary>
    /// Maps a table name to the message code used when a data guard fetch from that table fails.
    /// Several plain tables and their cs_api_ counterparts get distinct codes. The dictionary uses
    /// the default string comparer, so lookups are ordinal and case-sensitive and must match the
    /// table name exactly.
    /// </summary>
    private static readonly Dictionary<string, string> dataGuardFetchFailedTableNameToMessageCodes =
        new()
        {
            {"cs_parties", "itgendby002"},
            {"cs_api_parties", "itgendby011"},
            {"cs_pool_identities", "itgendby003"},
            {"cs_api_pool_identities", "itgendby012"},
            {"cs_party_databases", "itgendby004"},
            {"cs_api_party_databases", "itgendby013"},
            {"cs_api_pde_data_containers", "itgendby030"},
            {"cs_api_pcr_partitions", "itgendby031"},
            {"cs_pty_dcr", "itgendby006"},
            {"cs_applications", "itgendby007"},
            {"cs_api_applications", "itgendby015"},
            {"cs_application_modules", "itgendby008"},
            {"cs_api_application_modules", "itgendby016"},
            {"cs_logging", "itgendby009"},
            {"cs_api_logging", "itgendby017"},
            {"cs_invoices", "itgendby010"},
            {"cs_api_invoices", "itgendby018"},
            {"cs_party_users", "itgendby005"},
            {"cs_api_party_users", "itgendby019"},
            {"cs_api_ip_address_usage_r", "itgendby025"}
        };

    /// <summary>
    /// Returns the shared dictionary instance itself and not a copy, so any change a caller makes
    /// to it is seen by every later lookup in the process.
    /// </summary>
    public static Dictionary<string, string> DataGuardFetchFailedTableNameToMessageCodes => dataGuardFetchFailedTableNameToMessageCodes;

    public const string DATA_PLATFORM_OTHER = "other";

    /// <summary>
    /// Lock object that serialises the one-time build of supportedCultures in GetSupportedCultures.
    /// </summary>
    private static readonly object initializationSyncRoot = new();

    /// <summary>
    /// Stays null until the first GetSupportedCultures call finishes and is never rebuilt after
    /// that, so later calls get the first result whatever arguments they pass.
    /// </summary>
    private static string[]? supportedCultures = null;

    /// <summary>
    /// Checks if the current moment is between 7 AM and 10 PM for consultancy subscriptions older than 180 days.
    /// Exception otherwise.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="httpContext">Http context.</param>
    /// <param name="manager">Manager.</param>
    /// <param name="databaseConnectionInfo">Database connection information.</param>
    /// <param name="timeZone">Time zone to use or null to determine.</param>
    public static void CheckAcceptableTimeOfUse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        IProviderManager manager,
        DatabaseConnectionInfo databaseConnectionInfo,
        string? timeZone = null)
    {
        // Forwards to the address-based overload, using the GUI external IPv6 address and port
        // from the execution options as the client location for the time zone lookup.
        CheckAcceptableTimeOfUse(
            owner,
            executionOptions,
            manager,
            databaseConnectionInfo,
            executionOptions.GuiExternalIpV6Address,
            executionOptions.GuiExternalIpV6Port,
            timeZone);
    }

    /// <summary>
    /// Checks if the current moment is between 7 AM and 10 PM for consultancy subscriptions older than 180 days.
    /// Exception otherwise.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Manager.</param>
    /// <param name="databaseConnectionInfo">Database connection information.</param>
    /// <param name="actualClientIpV6Address">Client address to use.</param>
    /// <param name="actualClientIpV6Port">Client port to use.</param>
    /// <param name="timeZone">Time zone to use or null to determine.</param>
    public static void CheckAcceptableTimeOfUse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        DatabaseConnectionInfo databaseConnectionInfo,
        IPAddress? actualClientIpV6Address,
        ushort? actualClientIpV6Port,
        string? timeZone = null)
    {
        // The rule applies only when the license product code equals this exact string and the
        // party is more than 180 days old. A missing license skips the check. A missing creation
        // date is replaced by DateTime.MinValue, which makes the age huge, so the check applies.
        // For example, a party created 200 days ago is checked, while one created exactly 180.0
        // days ago is not, because the comparison is strictly greater.
        if (databaseConnectionInfo.License?.AgreementProductCode == "SUBAACON18" &&
            (DateTime.UtcNow - (databaseConnectionInfo.DatePartyCreatedUtc ?? DateTime.MinValue)).TotalDays > 180
        )
        {
            // When the caller passes no zone, or an empty one, it is taken from the product
            // information returned by the customer service location validation.
            if (String.IsNullOrEmpty(timeZone))
            {
                // These two values are fetched here only to be passed on to ValidateForLocation
                // below.
                var draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptions);

                var iuid = IuidUtility.GetIuid(
                    owner,
                    executionOptions,
                    null,
                    manager,
                    draretro);

                // Validates using the explicit client address and port. The GUI language falls
                // back to KnownLanguages.DefaultLanguageCode, and itgencsu006 is passed as the
                // message code for this call.
                var productInfo =
                    CustomerServiceClientUtility.ValidateForLocation(
                        owner,
                        executionOptions,
                        null,
                        draretro,
                        iuid,
                        null,
                        true,
                        actualClientIpV6Address,
                        actualClientIpV6Port,
                        true,
                        null,
                        null,
                        executionOptions.GuiLanguage ?? KnownLanguages.DefaultLanguageCode,
                        "itgencsu006");

                // A null product info, or one with no zone, leaves timeZone null. A null local
                // time from the conversion below then raises the system exception.
                timeZone = productInfo?.TimeZone;
            }

            // Converts the current moment into the local time of the resolved zone, which is
            // passed on as an IANA zone name.
            var now = Timezones.GetCurrentDateTimeAtIanaTimezone(
                owner,
                executionOptions,
                timeZone);

            // When the local time cannot be found, use is refused with system error itgencsu001
            // instead of being allowed.
            if (now == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencsu001",
                    $"Could not determine local time in time zone '{timeZone}'.");
            }

            var nowValue = now.Value;
            // Seconds since local midnight, truncated to whole seconds. For example, 06:59:59.9
            // gives 25199, which is below the 07:00 limit of 25200 and is rejected.
            var secondsToday = (int)nowValue.TimeOfDay.TotalSeconds;

            // Every gated use is logged at Info level, with the billing id, local time and zone,
            // before the allow or deny decision is made.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The consultancy subscription '{databaseConnectionInfo.License?.BillingId}' is used at local time {now} in time zone '{timeZone}'.",
                "itgencsu002",
                LoggingLevel.Info);

            // The lower bound is inclusive: at 07:00:00 the value 25200 is not below 25200, so use
            // is allowed, while 06:59:59 is rejected with a translated message and hint that carry
            // the billing id.
            if (secondsToday < (int)(new TimeSpan(7, 0, 0).TotalSeconds))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgencsu003",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csu003_msg"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csu003_hint"),
                    parameter1: databaseConnectionInfo.License?.BillingId);
            }

            // The upper bound is also inclusive: 22:00:00 gives 79200, which is not greater than
            // 79200, so use is allowed, while 22:00:01 is rejected. The allowed window is 07:00:00
            // to 22:00:00 local time.
            if (secondsToday > (int)(new TimeSpan(22, 0, 0).TotalSeconds))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgencsu004",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csu004_msg"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csu004_hint"),
                    parameter1: databaseConnectionInfo.License?.BillingId);
            }
        }
    }

    /// <summary>
    /// Retrieves the statistics for currently registered licenses and adds them to the structures to retain it in memory.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="statisticsForLicense">Containing memory structure.</param>
    /// <param name="licenseContractCode">Contract code of the license.</param>
    /// <param name="licenseUsageStatistics">Output from <code>draritix.usage_statistics_v</code>.</param>
    public static void ExtractLicenseUsageStatistics(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ClientLicenseUsageStatistics statisticsForLicense,
        string licenseContractCode,
        LicenseUsageStatisticsModel[]? licenseUsageStatistics)
    {
        // Every usage row must belong to one of these three fixed provider groups. Fresh rows feed
        // the row, byte, duration and request totals, response cache rows feed the same totals on
        // the cache side, and Platform rows feed only the API call and API row counts. Contains
        // uses ordinal, case-sensitive matching.
        var freshProviderNames = new string[]
        {
            "AppOnlineData", "BridgeOnlineOdata4", "CloudData", "DataAccessPointData", "McpOdata4",
            "UniversalSQLServerData"
        };

        var cacheProviderNames = new string[]
        {
            "BridgeOnlineOdata4ZipOutCache", "CloudZipOutCache", "DataAccessPointZipOutCache", "McpOdata4ZipOutCache"
        };

        var platformProviderNames = new string[]
        {
            "Platform"
        };

        // A null input leaves statisticsForLicense unchanged, including any entries already in it.
        if (licenseUsageStatistics != null)
        {
            // GroupBy reads the whole input on the first iteration of the loop below. A single row
            // without an execution date therefore throws itgencsu005 before any day has been
            // written.
            var perDayUsageStatistics = licenseUsageStatistics.GroupBy(a => a.DateExecutionUtc ?? throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsu005",
                "Execution date is missing."));

            foreach (var byDay in perDayUsageStatistics)
            {
                // A row with no provider name, or an unknown one, throws itgencsu007. Days already
                // processed in earlier iterations stay written in the statistics.
                if (byDay.Any(a =>
                        a.ProviderName == null ||
                        !freshProviderNames.Contains(a.ProviderName) && !cacheProviderNames.Contains(a.ProviderName) &&
                        !platformProviderNames.Contains(a.ProviderName)
                    ))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgencsu007",
                        "Unexpected provider group in usage statistics.");
                }

                // Each total sums the matching rows of one day. For example, a day with a
                // CloudData row of 100 rows and a CloudZipOutCache row of 40 rows gives rowsFresh
                // 100 and rowsFromResponseCache 40.
                var rowsFromResponseCache = byDay.Where(a => cacheProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.RowCount);
                var rowsFresh = byDay.Where(a => freshProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.RowCount);
                // The Rest counters are always zero in this method. Only the cache and fresh
                // splits are filled from the input.
                var rowsRest = 0L;

                var bytesFromResponseCache = byDay.Where(a => cacheProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.Bytes);
                var bytesFresh = byDay.Where(a => freshProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.Bytes);
                var bytesRest = 0L;

                var durationMsFromResponseCache = byDay.Where(a => cacheProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.DurationMs);
                var durationMsFresh = byDay.Where(a => freshProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.DurationMs);
                var durationMsRest = 0.0;

                var numberOfRequestsFromResponseCache = byDay.Where(a => cacheProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.RequestCount);
                var numberOfRequestsFresh = byDay.Where(a => freshProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.RequestCount);
                var numberOfRequestsRest = 0L;

                // Both API splits come from the Platform rows only, read from separate cache and
                // fresh columns of those same rows.
                var numberOfApiCallsFromCache = byDay.Where(a => platformProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.ApiCallsFromCacheCount);
                var numberOfApiCallsFresh = byDay.Where(a => platformProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.ApiCallsFreshCount);
                var numberOfApiCallsRest = 0L;

                var numberOfApiRowsFromCache = byDay.Where(a => platformProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.ApiRowsFromCacheCount);
                var numberOfApiRowsFresh = byDay.Where(a => platformProviderNames.Contains(a.ProviderName))
                    .Sum(a => a.ApiRowsFreshCount);
                var numberOfApiRowsRest = 0L;

                // Takes the latest last-execution time of the day. Max skips nulls and returns
                // null only when all of them are null, in which case the current UTC time is used.
                var lastUse = byDay.Max(a => a.DateLastExecutionUtc) ??
                              DateTime.UtcNow;

                // Assigning through the indexer replaces any existing entry for that date rather
                // than merging into it, so running the method again on the same input overwrites
                // the entry and does not double it. The constructor arguments are positional and
                // mostly long, with cache before fresh before rest in each triple, so a swapped
                // pair would still compile and silently misreport.
                statisticsForLicense.Statistics[byDay.Key] = new(
                    lastUse,

                    rowsFromResponseCache,
                    rowsFresh,
                    rowsRest,

                    bytesFromResponseCache,
                    bytesFresh,
                    bytesRest,

                    durationMsFromResponseCache,
                    durationMsFresh,
                    durationMsRest,

                    numberOfRequestsFromResponseCache,
                    numberOfRequestsFresh,
                    numberOfRequestsRest,

                    numberOfApiCallsFromCache,
                    numberOfApiCallsFresh,
                    numberOfApiCallsRest,

                    numberOfApiRowsFromCache,
                    numberOfApiRowsFresh,
                    numberOfApiRowsRest
                );
            }
        }
    }

    /// <summary>
    /// Retrieves the current day statistics for a license.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="databaseConnectionInfo">Database connection information.</param>
    /// <param name="statisticsForLicense">Usage statistics.</param>
    /// <returns>Today's usage statistics for a license.</returns>
    public static ClientDayUsageStatistics GetTodaysLicenseUsageStatistics(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseConnectionInfo databaseConnectionInfo,
        ClientLicenseUsageStatistics statisticsForLicense
    )
    {
        // Days are UTC calendar dates, matching the keys read by GetLicenseUsageStatisticsData.
        // The day boundary is therefore UTC midnight, not local midnight.
        var today = DateTime.UtcNow.Date;

        // Returns the existing entry for today so callers keep adding to the same object. If there
        // is none, an empty entry built from today's date is added and returned.
        var todaysStatisticsForLicense = statisticsForLicense.Statistics.GetOrAdd(
            today,
            a => new(today)
        );

        return todaysStatisticsForLicense;
    }

    /// <summary>
    /// Converts usage data into percentages for the chart.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="data">Usage data.</param>
    /// <param name="retrieveFreshFunc">Function to get the fresh value in the data rows.</param>
    /// <param name="retrieveResponseCacheFunc">Function to get the requests served from response cache in the data rows.</param>
    /// <param name="maxFreshPerDay">Maximum fresh value per day.</param>
    /// <param name="maxTotalPerDay">Maximum total value per day.</param>
    /// <param name="numberOfDaysMeasured">Number of days measured in <paramref name="data"/>.</param>
    /// <param name="licenseUsageDisplayFactor">Rescaling of usage.</param>
    /// <param name="labelFormatter">To change the format of the returned labels.</param>
    /// <returns>Percentages of daily usage.</returns>
    public static (decimal Percentage, string Label, decimal Percentage2, string Label2) MetricToPercentage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ClientDayUsageStatistics[] data,
        Func<ClientDayUsageStatistics, long> retrieveFreshFunc,
        Func<ClientDayUsageStatistics, long> retrieveResponseCacheFunc,
        long maxFreshPerDay,
        long maxTotalPerDay,
        int numberOfDaysMeasured,
        decimal licenseUsageDisplayFactor,
        Func<decimal, decimal, decimal, string>? labelFormatter = null)
    {
        // Treats zero measured days as one so the divisions below never divide by zero. With no
        // days the sums are zero anyway.
        var numberOfDaysMeasuredSave = (numberOfDaysMeasured == 0 ? 1 : numberOfDaysMeasured);

        // Fresh data is data not previously stored in response cache.
        decimal freshValue = data.Sum(retrieveFreshFunc);

        // Served by response cache.
        decimal responseCacheValue = data.Sum(retrieveResponseCacheFunc);

        // Total value in the period.
        var totalValue = freshValue + responseCacheValue;

        // Average daily usage as a percentage of the daily maximum, scaled by the display factor.
        // For example, a factor of 1, a fresh total of 3000 over 3 days and a maximum of 2000 per
        // day give 100*3000/3/2000 = 50. A maximum of 0 yields the fixed value 1.0 instead of
        // dividing.
        var freshPercentage = (maxFreshPerDay == 0
            ? 1.0m
            : licenseUsageDisplayFactor * 100 * freshValue / numberOfDaysMeasuredSave / maxFreshPerDay);

        // The total compares fresh plus cache usage with the total daily maximum, using the same
        // formula and the same zero-maximum rule as the fresh percentage.
        var totalPercentage = (maxTotalPerDay == 0
            ? 1.0m
            : licenseUsageDisplayFactor * 100 * totalValue / numberOfDaysMeasuredSave / maxTotalPerDay);

        string freshPercentageLabel, totalPercentageLabel;

        // A custom formatter receives the percentage rounded to one decimal, with midpoints away
        // from zero (33.35 becomes 33.4), then the scaled daily average and the maximum, so it can
        // convert units such as bytes to megabytes.
        if (labelFormatter != null)
        {
            freshPercentageLabel = labelFormatter(Decimal.Round(freshPercentage, 1, MidpointRounding.AwayFromZero),
                licenseUsageDisplayFactor * freshValue / numberOfDaysMeasuredSave, maxFreshPerDay);
            totalPercentageLabel = labelFormatter(Decimal.Round(totalPercentage, 1, MidpointRounding.AwayFromZero),
                licenseUsageDisplayFactor * totalValue / numberOfDaysMeasuredSave, maxTotalPerDay);
        }
        else
        {
            // The default label shows the rounded percentage, then the scaled daily average and
            // the maximum, both formatted with N0, which groups digits and has no decimals in the
            // current culture.
            freshPercentageLabel =
                $"{Decimal.Round(freshPercentage, 1, MidpointRounding.AwayFromZero)}% ({licenseUsageDisplayFactor * freshValue / numberOfDaysMeasuredSave:N0} / {maxFreshPerDay:N0})";
            totalPercentageLabel =
                $"{Decimal.Round(totalPercentage, 1, MidpointRounding.AwayFromZero)}% ({licenseUsageDisplayFactor * totalValue / numberOfDaysMeasuredSave:N0} / {maxTotalPerDay:N0})";
        }

        // The returned percentages are unrounded; only the labels are rounded. The fresh pair
        // comes first and the total pair second.
        return (freshPercentage, freshPercentageLabel, totalPercentage, totalPercentageLabel);
    }

    /// <summary>
    /// Retrieves the <code>chartDashboardResponse</code> data in the format that can be used by the CloudGui.
    /// This overload uses some default maximum values.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="statistics">Licensed accounts with statistics.</param>
    /// <param name="licenseUsageDisplayFactor">Scaling of usage.</param>
    /// <param name="maxBytesFreshPerDayDefault">Default maximum of fresh bytes per day.</param>
    /// <param name="maxBytesTotalPerDayDefault">Default maximum of total bytes per day.</param>
    /// <param name="maxRequestsFreshPerDayDefault">Default maximum of fresh requests per day.</param>
    /// <param name="maxRequestsTotalPerDayDefault">Default maximum of total requests per day.</param>
    /// <param name="maxRowsFreshPerDayDefault">Default maximum of fresh rows per day.</param>
    /// <param name="maxRowsTotalPerDayDefault">Default maximum of total rows per day.</param>
    /// <param name="maxDurationMsFreshPerDayDefault">Default maximum of fresh duration milliseconds per day.</param>
    /// <param name="maxDurationMsTotalPerDayDefault">Default maximum of total duration milliseconds per day.</param>
    /// <param name="maxApiCallsFreshPerDayDefault">Default maximum of fresh API calls per day.</param>
    /// <param name="maxApiCallsTotalPerDayDefault">Default maximum of total API calls per day.</param>
    /// <param name="maxApiRowsFreshPerDayDefault">Default maximum of fresh API rows per day.</param>
    /// <param name="maxApiRowsTotalPerDayDefault">Default maximum of total API rows per day.</param>
    /// <returns>Usage in the <code>chartDashboardResponse</code> format.</returns>
    public static ChartDashboardResponse GetLicenseUsageStatisticsData(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConcurrentDictionary<string, ClientLicenseUsageStatistics> statistics,
        decimal licenseUsageDisplayFactor,
        long maxBytesFreshPerDayDefault,
        long maxBytesTotalPerDayDefault,
        long maxRequestsFreshPerDayDefault,
        long maxRequestsTotalPerDayDefault,
        long maxRowsFreshPerDayDefault,
        long maxRowsTotalPerDayDefault,
        long maxDurationMsFreshPerDayDefault,
        long maxDurationMsTotalPerDayDefault,
        long maxApiCallsFreshPerDayDefault,
        long maxApiCallsTotalPerDayDefault,
        long maxApiRowsFreshPerDayDefault,
        long maxApiRowsTotalPerDayDefault)
    {
        // Only one license is charted: the first entry the dictionary enumerates, and
        // ConcurrentDictionary defines no enumeration order by key or by insertion. An empty
        // dictionary yields a null Value and falls through to the hidden default response.
        var firstLicenseStatistics = statistics.FirstOrDefault().Value;

        if (firstLicenseStatistics != null)
        {
            var forLicenceWithName = firstLicenseStatistics.LicenseContractCode;

            // Twelve bar labels: bytes, requests, rows, API calls, API rows and duration, each
            // with fresh first and then all. The value and label arrays built below must keep
            // exactly this order.
            var labels = new List<string>()
            {
                DefaultCloudTranslations.fenladex_bol_fresh_bytes(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_all_bytes(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_fresh_requests(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_all_requests(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_fresh_rows(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_all_rows(owner, executionOptions),

                DefaultCloudTranslations.fenladex_bol_fresh_api_calls(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_all_api_calls(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_fresh_api_rows(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_all_api_rows(owner, executionOptions),

                DefaultCloudTranslations.fenladex_bol_fresh_duration(owner, executionOptions),
                DefaultCloudTranslations.fenladex_bol_all_duration(owner, executionOptions)
            };
            var datasets = new List<ChartDataSet>();

            // Today's UTC date, the same key used by GetTodaysLicenseUsageStatistics.
            var today = DateTime.UtcNow.Date;

            // Yields the stored days on or after the window start. Days with no entry are not
            // filled in, and dates after today are not excluded.
            IEnumerable<ClientDayUsageStatistics> ContiguousStatistics(
                int numberOfDaystoInclude,
                IEnumerable<KeyValuePair<DateTime, ClientDayUsageStatistics>> data)
            {
                // For a window of 7 days with today the 10th, firstDate is the 4th, so the 4th to
                // the 10th inclusive are kept. A window of 1 day keeps only today.
                var firstDate = today.AddDays(-1 * (numberOfDaystoInclude - 1));

                foreach (var (key, value) in data)
                {
                    if (key < firstDate)
                    {
                        continue;
                    }

                    yield return value;
                }
            }

            // ToArray takes each window's days at this moment. The array length, meaning the
            // number of days that actually have data, becomes the divisor in MetricToPercentage. A
            // 30-day window with only 3 recorded days is therefore averaged over 3 days, not 30.
            var chartGroups = new (int Order, string Label, int NumberOfDays)[]
            {
                (2, DefaultCloudTranslations.fenladex_bol_last_30_days(owner, executionOptions), 30),
                (1, DefaultCloudTranslations.fenladex_bol_last_7_days(owner, executionOptions), 7),
                (0, DefaultCloudTranslations.fenladex_bol_today(owner, executionOptions), 1)
            }
                .Select(g => (g.Order, g.Label, ContiguousStatistics(g.NumberOfDays, firstLicenseStatistics.Statistics).ToArray()))
                .ToList();

            // Sorting by Order puts the datasets in the order Today, last 7 days, last 30 days,
            // although the groups are declared in the reverse order.
            chartGroups.Sort((a, b) => Comparer<int>.Default.Compare(a.Order, b.Order));

            foreach (var (chartGroup, chartGroupLabel, ownStatisticsForLicense) in chartGroups)
            {
                // Bytes use the per-license maximum when it is set and the passed default
                // otherwise. The label divides the values by 1024 twice, so 52,428,800 bytes
                // appear as 50.
                var (freshBytesPercentageValue, freshBytesPercentageLabel, totalBytesPercentageValue,
                    totalBytesPercentageLabel) = MetricToPercentage(
                    owner,
                    executionOptions,
                    ownStatisticsForLicense,
                    a => a.BytesFresh,
                    a => a.BytesFromResponseCache,
                    firstLicenseStatistics.MaxBytesFreshPerDay ?? maxBytesFreshPerDayDefault,
                    firstLicenseStatistics.MaxBytesPerDay ?? maxBytesTotalPerDayDefault,
                    ownStatisticsForLicense.Length,
                    licenseUsageDisplayFactor,
                    (percentage, actual, maximum) =>
                        $"{DefaultCloudTranslations.fenladex_bol_usage_mb_par3(owner, executionOptions).FormatSafe(percentage, actual / 1024 / 1024, maximum / 1024 / 1024)}");

                // Requests, rows, API calls and API rows use the default label format, with the
                // same per-license-or-default choice of maximum.
                var (freshRequestPercentageValue, freshRequestPercentageLabel, totalRequestPercentageValue,
                    totalRequestPercentageLabel) = MetricToPercentage(
                    owner,
                    executionOptions,
                    ownStatisticsForLicense,
                    a => a.RequestCountFresh,
                    a => a.RequestCountFromResponseCache,
                    firstLicenseStatistics.MaxRequestsFreshPerDay ?? maxRequestsFreshPerDayDefault,
                    firstLicenseStatistics.MaxRequestsPerDay ?? maxRequestsTotalPerDayDefault,
                    ownStatisticsForLicense.Length,
                    licenseUsageDisplayFactor);

                var (freshRowPercentageValue, freshRowPercentageLabel, totalRowPercentageValue,
                    totalRowPercentageLabel) = MetricToPercentage(
                    owner,
                    executionOptions,
                    ownStatisticsForLicense,
                    a => a.RowsFresh,
                    a => a.RowsFromResponseCache,
                    firstLicenseStatistics.MaxRowsFreshPerDay ?? maxRowsFreshPerDayDefault,
                    firstLicenseStatistics.MaxRowsPerDay ?? maxRowsTotalPerDayDefault,
                    ownStatisticsForLicense.Length,
                    licenseUsageDisplayFactor);

                // Durations are cast to long per day before summing, which drops fractional
                // milliseconds. The label divides by 1000 to show seconds.
                var (freshDurationMsPercentageValue, freshDurationMsPercentageLabel, totalDurationMsPercentageValue,
                    totalDurationMsPercentageLabel) = MetricToPercentage(
                    owner,
                    executionOptions,
                    ownStatisticsForLicense,
                    a => (long)a.DurationMsFresh,
                    a => (long)a.DurationMsFromResponseCache,
                    firstLicenseStatistics.MaxDurationMsFreshPerDay ?? maxDurationMsFreshPerDayDefault,
                    firstLicenseStatistics.MaxDurationMsPerDay ?? maxDurationMsTotalPerDayDefault,
                    ownStatisticsForLicense.Length,
                    licenseUsageDisplayFactor,
                    (percentage, actual, maximum) =>
                        $"{DefaultCloudTranslations.fenladex_bol_usage_sec_par3(owner, executionOptions).FormatSafe(percentage, actual / 1000, maximum / 1000)}");

                var (freshApiCallsPercentageValue, freshApiCallsPercentageLabel, totalApiCallsPercentageValue,
                    totalApiCallsPercentageLabel) = MetricToPercentage(
                    owner,
                    executionOptions,
                    ownStatisticsForLicense,
                    a => a.ApiCallsCountFresh,
                    a => a.ApiCallsCountFromResponseCache,
                    firstLicenseStatistics.MaxApiCallsFreshPerDay ?? maxApiCallsFreshPerDayDefault,
                    firstLicenseStatistics.MaxApiCallsPerDay ?? maxApiCallsTotalPerDayDefault,
                    ownStatisticsForLicense.Length,
                    licenseUsageDisplayFactor);

                var (freshApiRowsPercentageValue, freshApiRowsPercentageLabel, totalApiRowsPercentageValue,
                    totalApiRowsPercentageLabel) = MetricToPercentage(
                    owner,
                    executionOptions,
                    ownStatisticsForLicense,
                    a => a.ApiRowsCountFresh,
                    a => a.ApiRowsCountFromResponseCache,
                    firstLicenseStatistics.MaxApiRowsFreshPerDay ?? maxApiRowsFreshPerDayDefault,
                    firstLicenseStatistics.MaxApiRowsPerDay ?? maxApiRowsTotalPerDayDefault,
                    ownStatisticsForLicense.Length,
                    licenseUsageDisplayFactor);

                // Values and labels follow the same twelve-slot order as labels, so bar i of every
                // dataset matches label i.
                var datasetEntry = new ChartDataSet(
                    chartGroupLabel,
                    new decimal[]
                    {
                        freshBytesPercentageValue, totalBytesPercentageValue,
                        freshRequestPercentageValue, totalRequestPercentageValue,
                        freshRowPercentageValue, totalRowPercentageValue,

                        freshApiCallsPercentageValue, totalApiCallsPercentageValue,
                        freshApiRowsPercentageValue, totalApiRowsPercentageValue,

                        freshDurationMsPercentageValue, totalDurationMsPercentageValue
                    },
                    new[]
                    {
                        freshBytesPercentageLabel, totalBytesPercentageLabel,
                        freshRequestPercentageLabel, totalRequestPercentageLabel,
                        freshRowPercentageLabel, totalRowPercentageLabel,

                        freshApiCallsPercentageLabel, totalApiCallsPercentageLabel,
                        freshApiRowsPercentageLabel, totalApiRowsPercentageLabel,

                        freshDurationMsPercentageLabel, totalDurationMsPercentageLabel
                    }
                );

                datasets.Add(datasetEntry);
            }

            // A bar chart whose title is formatted with the license contract code.
            var chartResponse = new ChartDashboardResponse(
                "bar",
                labels.ToArray(),
                datasets.ToArray(),
                DefaultCloudTranslations
                    .fenladex_bol_percentage_of_daily_maximum_par1(owner, executionOptions).FormatSafe(
                        forLicenceWithName));

            // The loop always adds one dataset for each of the three windows, so Show is true
            // whenever a license was found.
            chartResponse.Show = datasets.Count > 0;

            return chartResponse;
        }

        // With no license to show, an empty bar chart is returned with Show off.
        var chartResponseDefault =
            new ChartDashboardResponse("bar", null, null, null);

        chartResponseDefault.Show = false;

        return chartResponseDefault;
    }

    /// <summary>
    /// Flags exceptions as internal to Cloud.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="ex">Exception on which to flag.</param>
    /// <returns><canode>true</canode> if internal exception, <canode>false</canode> otherwise.</returns>
    public static bool IsCloudInternalSqlException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception? ex)
    {
        // A null exception is never internal.
        if (ex == null)
        {
            return false;
        }

        // Only DraritixSqlException values can count as internal. Any other exception type returns
        // false even when it carries the flag.
        if (ex is not DraritixSqlException)
        {
            return false;
        }

        // Only the presence of the key in Exception.Data matters. The value stored under it is not
        // read, so even a false or null value counts as internal.
        if (ex.Data.Contains("draritix-is-cloud-internal"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Configures the supported language codes for the cloud GUI.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="defaultLanguageCode">Default language.</param>
    /// <param name="supportedLanguageCodes">Supported languages.</param>
    /// <returns>Supported cultures.</returns>
    public static string[] GetSupportedCultures(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string defaultLanguageCode,
        IEnumerable<string>? supportedLanguageCodes
    )
    {
        // Double-checked initialisation: the first caller's arguments decide the cached cultures
        // for the life of the process.
        if (supportedCultures == null)
        {
            lock (initializationSyncRoot)
            {
                // Another thread may have finished the build while this one waited for the lock,
                // in which case its result is returned unchanged.
                if (supportedCultures != null)
                {
                    return supportedCultures;
                }

                var supportedCulturesList = new List<string>(10);

                var chains = new List<string>();

                // The default language always comes first. Other codes equal to it are skipped,
                // but duplicates among the other codes are kept.
                chains.Add(defaultLanguageCode);

                if (supportedLanguageCodes != null)
                {
                    chains.AddRange(
                        supportedLanguageCodes
                            .Where(a => a != defaultLanguageCode)
                            .ToArray());
                }

                foreach (var supportedLanguageCode in chains)
                {
                    // Matching is case-sensitive: "en" and "nl" expand to the neutral code plus
                    // two regional cultures, while any other code, including "EN", is added as
                    // given. For example, default "nl" with ["en", "nl", "de"] gives nl, nl-NL,
                    // nl-BE, en, en-GB, en-US, de.
                    switch (supportedLanguageCode)
                    {
                        case "en":
                            supportedCulturesList.Add(supportedLanguageCode);
                            supportedCulturesList.Add("en-GB");
                            supportedCulturesList.Add("en-US");
                            break;
                        case "nl":
                            supportedCulturesList.Add(supportedLanguageCode);
                            supportedCulturesList.Add("nl-NL");
                            supportedCulturesList.Add("nl-BE");
                            break;
                        default:
                            supportedCulturesList.Add(supportedLanguageCode);
                            break;
                    }
                }

                // The cache is set only once the list is complete, so no thread sees a partly
                // built array.
                supportedCultures = supportedCulturesList.ToArray();
            }
        }

        return supportedCultures;
    }

    /// <summary>
    /// Verifies if the error is recoverable and if retry may work.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="messageCode">Message code.</param>
    /// <returns><canode>true</canode> if recoverable, <canode>false</canode> if unrecoverable, <canode>null</canode> if unknown.</returns>
    public static bool? IsDataGuardExceptionRecoverable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string messageCode)
    {
        // Only this one code is known to be unrecoverable. Every other code returns null, meaning
        // unknown, and never true, so callers must handle null.
        if (messageCode == "itgenlic571")
        {
            return false;
        }

        return null;
    }

    /// <summary>
    /// Wraps an asynchronous sequence so that its outcome is recorded when it finishes. The start
    /// time is taken when this method runs, not when enumeration begins, so any wait before the
    /// caller enumerates is included in the logged duration.
    /// </summary>
    public static IAsyncEnumerable<T> FinallyWithRegisterSessionIo<T>(
        this IAsyncEnumerable<T> list,
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        HttpContext httpContext,
        IProviderManager manager,
        IDraritixRequestStatistics requestStatisticsService,
        IDraritixResponseCache responseCache,
        IDraritixCentralizedMonitoring monitoring,
        long bytesReceived,
        string fullTableNameForLogging,
        string freshDataProviderName,
        string url)
    {
        var fetchStartUtc = DateTime.UtcNow;

        // Finally passes the item count, completion time, estimated size and any exception to the
        // callback. The wrapped sequence replaces list and is what the method returns.
        list = list.Finally(
            owner,
            executionOptions,
            async finallyResult =>
        {
            await DoesFinallyWithRegisterSessionIo(
                owner,
                executionOptions,
                sqlExecutionStep,
                httpContext,
                manager,
                requestStatisticsService,
                responseCache,
                monitoring,
                bytesReceived,
                fullTableNameForLogging,
                freshDataProviderName,
                url,
                finallyResult.ItemCount,
                fetchStartUtc,
                finallyResult.DateCompletionUtc,
                finallyResult.EstimatedSizeBytes,
                finallyResult.Exception);
        });

        return list;
    }

    /// <summary>
    /// Synchronous counterpart of the asynchronous overload above, with the same start-time capture
    /// and the same recording callback.
    /// </summary>
    public static IEnumerable<T> FinallyWithRegisterSessionIo<T>(
        this IEnumerable<T> list,
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        HttpContext httpContext,
        IProviderManager manager,
        IDraritixRequestStatistics requestStatisticsService,
        IDraritixResponseCache responseCache,
        IDraritixCentralizedMonitoring monitoring,
        long bytesReceived,
        string fullTableNameForLogging,
        string freshDataProviderName,
        string url)
    {
        var fetchStartUtc = DateTime.UtcNow;

        list = list.Finally(
            owner,
            executionOptions,
            async finallyResult =>
            {
                await DoesFinallyWithRegisterSessionIo(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    httpContext,
                    manager,
                    requestStatisticsService,
                    responseCache,
                    monitoring,
                    bytesReceived,
                    fullTableNameForLogging,
                    freshDataProviderName,
                    url,
                    finallyResult.ItemCount,
                    fetchStartUtc,
                    finallyResult.DateCompletionUtc,
                    finallyResult.EstimatedSizeBytes,
                    finallyResult.Exception);
            });

        return list;
    }

    /// <summary>
    /// Records the outcome of one data retrieval. The outer try catches every failure, logs it as
    /// itgencsu017 and reports it to the provider manager, so errors in this bookkeeping are not
    /// rethrown from it.
    /// </summary>
    private static async Task DoesFinallyWithRegisterSessionIo(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        HttpContext httpContext,
        IProviderManager manager,
        IDraritixRequestStatistics? requestStatisticsService,
        IDraritixResponseCache? responseCache,
        IDraritixCentralizedMonitoring? monitoring,
        long bytesReceived,
        string fullTableNameForLogging,
        string freshDataProviderName,
        string url,
        long totalNumberOfRows,
        DateTime dateStartUtc,
        DateTime dateEndUtc,
        long estimatedSizeBytes,
        Exception? exception)
    {
        try
        {
            // The execution step is ended before any of its totals are read below.
            sqlExecutionStep.End(
                owner,
                executionOptions,
                null, null, null, null, null, null);

            // A new id that links the trace entry, the inner warning and the unexpected-exception
            // report for this retrieval.
            Guid? ackSeqNo = Draritix.Basics.Uuid7Utility.CreateNew();

            // Elapsed time from the wrapper's start to the sequence's completion, in milliseconds.
            // It is used in the messages, the trace entry and monitoring.
            var totalMilliseconds =
                (dateEndUtc - dateStartUtc).TotalMilliseconds;

            var numberOfApiCalls = sqlExecutionStep.TotalApiCallsActual;
            var numberOfApiCallsFromCache = sqlExecutionStep.TotalApiCallsFromCache;

            var numberOfApiRows = sqlExecutionStep.TotalApiRowsActual;
            var numberOfApiRowsFromCache = sqlExecutionStep.TotalApiRowsFromCache;

            string errorMessage;
            bool isSuccess;
            string errorMessageCode;
            string messageCode;

            // Any exception marks the retrieval as failed and selects the failure message key and
            // code itgencsu010. Otherwise the success key and itgencsu011 are used. Both messages
            // are filled with the row count, table name and duration.
            if (exception != null)
            {
                var message = exception.Message;

                isSuccess = false;
                messageCode = "fenladex_bridge_log_failed_retrieval_of_par3";

                errorMessage =
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, messageCode).FormatSafe(
                        totalNumberOfRows,
                        fullTableNameForLogging,
                        totalMilliseconds);

                errorMessageCode = "itgencsu010";
            }
            else
            {
                isSuccess = true;

                messageCode = "fenladex_bridge_log_success_retrieval_of_par3";

                errorMessage =
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, messageCode).FormatSafe(
                        totalNumberOfRows,
                        fullTableNameForLogging,
                        totalMilliseconds);

                errorMessageCode = "itgencsu011";
            }

            var sequenceQueryRows = sqlExecutionStep.TotalRowsIn;
            // Integer division truncates, so 1535 bytes are reported as 1 kilobyte.
            var sequenceQueryKilobytes = sqlExecutionStep.TotalBytesIn / 1024;

            // This first monitoring update runs outside the inner try. If it fails, control goes
            // to the outer catch, and the trace entry, response cache properties and request
            // statistics below are all skipped.
            if (monitoring != null)
            {
                await monitoring.SetMonitoredRequestSqlRows(
                    owner, executionOptions,
                    httpContext,
                    totalNumberOfRows,
                    sequenceQueryRows,
                    numberOfApiCalls, numberOfApiCallsFromCache, numberOfApiRows, numberOfApiRowsFromCache,
                    sequenceQueryKilobytes);
            }

            // The audit status combines success with whether any rows arrived. For example, a
            // failure after 0 rows gives itgencsu014, and a success with rows gives itgencsu013.
            string auditRequestStatus;
            if (isSuccess)
            {
                if (totalNumberOfRows == 0)
                {
                    auditRequestStatus = "itgencsu012"; // EMPTY
                }
                else
                {
                    auditRequestStatus = "itgencsu013"; // SUCCESS
                }
            }
            else
            {
                if (totalNumberOfRows == 0)
                {
                    auditRequestStatus = "itgencsu014"; // EMPTY_ERROR
                }
                else
                {
                    auditRequestStatus = "itgencsu015"; // ERROR
                }
            }

            // Debug-level trace entry carrying the id, duration, row count, table name and success
            // flag.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                errorMessage,
                auditRequestStatus,
                LoggingLevel.Debug,
                null,
                ackSeqNo.ToString(),
                totalMilliseconds,
                totalNumberOfRows,
                null,
                null,
                fullTableNameForLogging,
                null,
                null,
                null,
                null,
                isSuccess);

            // Failures while recording the monitoring phase are logged with the id and reported,
            // but they do not stop the response cache and request statistics updates that follow.
            try
            {
                if (monitoring != null)
                {
                    await monitoring.AddMonitoredRequestPhase(
                        owner, executionOptions,
                        errorMessageCode,
                        httpContext,
                        "DataRetrieval",
                        errorMessage,
                        messageCode,
                        totalNumberOfRows,
                        fullTableNameForLogging,
                        totalMilliseconds,
                        null, null, null, null, null, null, null,
                        totalNumberOfRows,
                        fullTableNameForLogging,
                        totalMilliseconds,
                        null, null, null, null, null,
                        null,
                        totalNumberOfRows,
                        fullTableNameForLogging,
                        url
                    );

                    await monitoring.SetMonitoredRequestSqlRows(
                        owner, executionOptions,
                        httpContext,
                        totalNumberOfRows,
                        sequenceQueryRows,
                        numberOfApiCalls, numberOfApiCallsFromCache, numberOfApiRows, numberOfApiRowsFromCache,
                        sequenceQueryKilobytes);
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Ignoring exception when handling finally on data retrieval: {ex}. Original exception: {exception}",
                    "itgencsu016",
                    LoggingLevel.Warning,
                    value: ackSeqNo.ToString()
                );

                manager.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    ackSeqNo,
                    ex);
            }

            // Counts are stored as strings under fixed property names. Each of the three services
            // is optional and is skipped when null.
            if (responseCache != null)
            {
                responseCache.AddAdditionalProperty(owner, executionOptions, "NumberOfRows",
                    totalNumberOfRows.ToString());
                responseCache.AddAdditionalProperty(owner, executionOptions, "NumberOfApiCallsActual",
                    numberOfApiCalls.ToString());
                responseCache.AddAdditionalProperty(owner, executionOptions, "NumberOfApiCallsFromCache",
                    numberOfApiCallsFromCache.ToString());
                responseCache.AddAdditionalProperty(owner, executionOptions, "NumberOfApiRowsActual",
                    numberOfApiRows.ToString());
                responseCache.AddAdditionalProperty(owner, executionOptions, "NumberOfApiRowsFromCache",
                    numberOfApiRowsFromCache.ToString());
            }

            // On success, ErrorMessage holds the success text and ErrorMessageCode holds
            // itgencsu011. These fields record the outcome either way, not only errors.
            if (requestStatisticsService != null)
            {
                requestStatisticsService.RowCount = totalNumberOfRows;
                requestStatisticsService.ApiCallsActual = numberOfApiCalls;
                requestStatisticsService.ApiCallsFromCache = numberOfApiCallsFromCache;
                requestStatisticsService.ApiRowsActual = numberOfApiRows;
                requestStatisticsService.ApiRowsFromCache = numberOfApiRowsFromCache;
                requestStatisticsService.IsSuccess = isSuccess;
                requestStatisticsService.ErrorMessage = errorMessage;
                requestStatisticsService.ErrorMessageCode = errorMessageCode;
                requestStatisticsService.LoggingTableName = fullTableNameForLogging;
                requestStatisticsService.LoggingProviderName = freshDataProviderName;
            }
        }
        catch (Exception ex)
        {
            // The id created inside the try is out of scope here, so the report is made without
            // one.
            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Ignoring exception when handling finally on data retrieval: {ex}. Original exception: {exception}",
                "itgencsu017",
                LoggingLevel.Warning
            );

            manager.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                ex);
        }
    }
}
