/*
 * Keeps two IP address lists, customer addresses and blocked addresses, in step with a remote
 * customer service, and reports blocks made on this server back to it. EnsureStarted runs once and
 * starts background loops through PeriodicallyAsync: one calls FetchAsync, which deserializes the
 * answer and passes it through Apply and ApplyComposed into IpAddressLists; the other, only when
 * reporting is enabled, calls FlushAsync. ReportBlock fills reportedQueue from any thread, and
 * FlushAsync drains it in batches. The loops share the static settings, httpClient and
 * watermarkUtc, and ReportBlock queues nothing until EnsureStarted or Reset has set settings.
 */
using Draritix.Basics;
using Draritix.Web.Core.GeoIp;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Application = Draritix.Basics.Application;

namespace Draritix.Web.Core;

/// <summary>
/// Exchanges the address lists with Draritix Customer Service.
///
/// Two loops run, each with its own interval: one fetches the lists, the other
/// reports the blocks in batches.
/// </summary>
public static class IpAddressListClient
{
    /// <summary>
    /// The lists path is read with GET; the blocks path receives a POST whose body is a JSON array
    /// of entries; both go through ConstructPath first.
    /// </summary>
    public const string LISTS_PATH  = "/api/system/ipvalidation/address-lists/v1";
    public const string BLOCKS_PATH = "/api/system/ipvalidation/address-blocks/v1";

    /// <summary>
    /// Maximum number of blocks sent in one batch.
    /// </summary>
    private const int MaximumReportPerPass = 10000;

    /// <summary>
    /// Filled by ReportBlock and drained by FlushAsync; entries put back after a failed send go to
    /// the back, behind any queued meanwhile.
    /// </summary>
    private static readonly ConcurrentQueue<IpAddressListEntry> reportedQueue
        = new ConcurrentQueue<IpAddressListEntry>();

    /// <summary>
    /// Records the outcome of each fetch; its State is what LastFetch exposes.
    /// </summary>
    private static readonly FetchTracker fetchTracker = new FetchTracker();

    /// <summary>
    /// Which addresses have already been reported, and until when, so the same
    /// address is not reported again each time it is blocked.
    /// </summary>
    private static readonly ConcurrentDictionary<IPAddress, DateTime> reportedUntilByAddress
        = new ConcurrentDictionary<IPAddress, DateTime>();

    /// <summary>
    /// Set from 0 to 1 by the first call to EnsureStarted that passes its checks; nothing in this
    /// class sets it back, and Reset leaves it alone.
    /// </summary>
    private static int started;

    /// <summary>
    /// While null, FetchAsync asks for the full lists; Apply sets it from answer.WatermarkUtc, so
    /// an answer without a watermark makes the next fetch ask for the full lists again.
    /// </summary>
    private static DateTime? watermarkUtc;

    /// <summary>
    /// ReportBlock copies this into a local, so all of its checks see one settings object even if
    /// Reset replaces it meanwhile.
    /// </summary>
    private static AddressListSettings settings;

    /// <summary>
    /// Shared by both loops; FetchAsync and FlushAsync throw if it is still null.
    /// </summary>
    private static HttpClient httpClient;

    /// <summary>
    /// Environment name under which fetches are tracked.
    /// </summary>
    private const string CustomerServiceEnvironment = "CustomerService";

    /// <summary>
    /// The state of the last fetch.
    /// </summary>
    public static FetchState LastFetch => fetchTracker.State;

    /// <summary>
    /// Starts the exchange once, if the address lists are enabled and a shared
    /// secret is available.
    ///
    /// The address lists are fetched at the refresh interval; when reporting is
    /// enabled, the queued blocks are sent at the report interval.
    /// </summary>
    public static void EnsureStarted(GlobalState owner, ExecutionOptions executionOptions, AddressListSettings addressListSettings, GeoIpDatabaseConfig geoIpConfig)
    {
        // Returning here leaves started at 0, so a later call with usable settings and a secret
        // can still start the exchange.
        if (addressListSettings == null
         || !addressListSettings.Enable
         || string.IsNullOrEmpty(geoIpConfig?.SharedSecret))
        {
            return;
        }

        // Only the caller that moves started from 0 to 1 continues; repeated or concurrent callers
        // return, and their settings are ignored.
        if (Interlocked.CompareExchange(ref started, 1, 0) != 0)
        {
            return;
        }

        // Once this is set, ReportBlock begins queuing, even before the loops have run.
        settings = addressListSettings;
        httpClient = DraritixHttpClientFactory.CreateClient(owner, executionOptions, new DraritixHttpClientSettings());

        // The secret is captured once, so every later request of both loops sends this same bearer
        // token.
        var secret = geoIpConfig.SharedSecret;

        // The task is discarded; PeriodicallyAsync handles step failures itself. The refresh
        // interval has a floor of 30 seconds: 10 becomes 30, 120 stays 120.
        _ = Task.Run(async () =>
            await PeriodicallyAsync(
                    owner,
                    executionOptions,
                    TimeSpan.FromSeconds(Math.Max(30, addressListSettings.RefreshIntervalSec)),
                    async cancellationToken =>
                        await FetchAsync(owner, executionOptions, secret, cancellationToken))
                .ConfigureAwait(false));

        if (addressListSettings.ReportBlocks)
        {
            // The report interval is clamped to 5–60 seconds: 2 becomes 5, 300 becomes 60. Without
            // ReportBlocks no flush loop runs, and ReportBlock returns early as well, so nothing
            // is queued.
            _ = Task.Run(async () =>
                await PeriodicallyAsync(
                        owner,
                        executionOptions,
                        TimeSpan.FromSeconds(Math.Clamp(addressListSettings.ReportIntervalSec, 5, 60)),
                        async cancellationToken =>
                            await FlushAsync(owner, executionOptions, secret, cancellationToken))
                    .ConfigureAwait(false));
        }
    }

    /// <summary>
    /// The do-while runs the step once at once and then after each tick; no token reaches
    /// WaitForNextTickAsync, so nothing here stops the loop.
    /// </summary>
    private static async Task PeriodicallyAsync(GlobalState owner, ExecutionOptions executionOptions, TimeSpan interval, Func<CancellationToken, Task> step)
    {
        // Clearing Activity.Current keeps this loop's requests from being attributed to whatever
        // activity was current when Task.Run captured the context.
        Activity.Current = null;

        // If a step runs longer than the interval, PeriodicTimer holds at most one missed tick, so
        // the next step starts at once and missed ticks don't pile up.
        using var timer = new PeriodicTimer(interval);

        do
        {
            try
            {
                // Each step gets its own 60-second budget; a timeout surfaces as an exception
                // caught below.
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));

                await step(cts.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Every failure is only logged as a warning; the loop keeps running, and lists
                // already merged stay as they are.
                DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"Exchanging the address lists with Draritix Customer Service failed; the lists held stay in use. Cause: {ex.GetMessageWithData(owner, executionOptions)}",
                    "itgengip025",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags);
            }
        }
        while (await timer.WaitForNextTickAsync().ConfigureAwait(false));
    }

    /// <summary>
    /// Fetches the lists: the full lists, or the changes since <see cref="watermarkUtc" />.
    /// </summary>
    private static async Task FetchAsync(GlobalState owner, ExecutionOptions executionOptions, string secret, CancellationToken cancellationToken)
    {
        if (httpClient == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgengip026", "Missing HTTP client.");
        }

        var path = CustomerServiceClientUtility.ConstructPath(owner, executionOptions, LISTS_PATH, null);

        // The watermark is written in the round-trip "o" format and escaped, as it contains
        // characters such as colons.
        if (watermarkUtc != null)
        {
            path += "&since=" + Uri.EscapeDataString(watermarkUtc.Value.ToString("o", CultureInfo.InvariantCulture));
        }

        using var request = new HttpRequestMessage(HttpMethod.Get, path);

        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", secret);
        request.Headers.Accept.ParseAdd("application/json");

        try
        {
            using var response = await httpClient
                .SendAsync(request, cancellationToken)
                .ConfigureAwait(false);

            // A 503 counts as a soft failure: it is recorded and returns without throwing, so the
            // loop logs no warning and the watermark stays.
            if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                fetchTracker.Failed(CustomerServiceEnvironment, (int)response.StatusCode, "Draritix Customer Service is busy or has no lists yet.", DateTime.UtcNow);

                return;
            }

            // Any other failing status throws HttpRequestException, which the filter below records
            // with its status code.
            response.EnsureSuccessStatusCode();

            var content = await response.Content
                .ReadAsStringAsync(cancellationToken)
                .ConfigureAwait(false);

            // Empty content or a JSON null literal gives null here rather than an exception.
            var answer = JsonConvert.DeserializeObject<IpAddressListsAnswer>(content);

            if (answer == null)
            {
                fetchTracker.Failed(CustomerServiceEnvironment, (int)response.StatusCode, "Empty answer.", DateTime.UtcNow);

                return;
            }

            // Merging comes before Succeeded, so success is recorded only after the merge; if
            // Apply throws, the tracker is not updated and the loop logs the error.
            Apply(answer, DateTime.UtcNow);

            // The data flag is true for a complete answer or any list with entries; a change
            // answer with no entries is a success without data.
            fetchTracker.Succeeded(CustomerServiceEnvironment, (int)response.StatusCode, answer.Complete || answer.Lists.Values.Any(list => list.Entries.Count > 0), DateTime.UtcNow);

            // Count is a pair: Item1 holds customer addresses, Item2 blocked addresses.
            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"Address lists merged: {(answer.Complete ? "complete" : "changes")}, now {IpAddressLists.Count.Item1:N0} customer and {IpAddressLists.Count.Item2:N0} blocked addresses.",
                "itgengip027",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.MaxMindTags);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            // Only HttpRequestException carries a status code; timeouts and JSON errors are
            // recorded with null. Rethrowing still lets the loop log the warning.
            fetchTracker.Failed(CustomerServiceEnvironment, (int?)(ex as HttpRequestException)?.StatusCode, ex.Message, DateTime.UtcNow);

            throw;
        }
    }

    /// <summary>
    /// Sends the queued blocks as one batch to Draritix Customer Service. When
    /// sending fails, the blocks are queued again.
    /// </summary>
    private static async Task FlushAsync(GlobalState owner, ExecutionOptions executionOptions, string secret, CancellationToken cancellationToken)
    {
        // At most 10000 entries per pass: with 25000 queued, three passes send 10000, 10000 and
        // 5000.
        var changes = new List<IpAddressListEntry>();

        while (changes.Count < MaximumReportPerPass && reportedQueue.TryDequeue(out var entry))
        {
            changes.Add(entry);
        }

        // Nothing queued: no request.
        if (changes.Count == 0)
        {
            return;
        }

        if (httpClient == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgengip026", "Missing HTTP client.");
        }

        using var request = new HttpRequestMessage(HttpMethod.Post, CustomerServiceClientUtility.ConstructPath(owner, executionOptions, BLOCKS_PATH, null));

        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", secret);
        request.Headers.Accept.ParseAdd("application/json");

        // The whole batch travels as one JSON array in a single request.
        request.Content = new StringContent(JsonConvert.SerializeObject(changes), Encoding.UTF8, "application/json");

        HttpResponseMessage sent;

        try
        {
            sent = await httpClient
                .SendAsync(request, cancellationToken)
                .ConfigureAwait(false);
        }
        catch
        {
            // On a transport error or timeout the batch goes back to the queue, to be sent on a
            // later pass.
            foreach (var entry in changes)
            {
                reportedQueue.Enqueue(entry);
            }

            throw;
        }

        // sent is assigned inside the try so the catch can re-queue; this using disposes the
        // response once its status is checked.
        using var response = sent;

        if (!response.IsSuccessStatusCode)
        {
            foreach (var entry in changes)
            {
                reportedQueue.Enqueue(entry);
            }

            // Called only after re-queuing, so the batch is kept while the thrown exception still
            // reaches the loop's warning.
            response.EnsureSuccessStatusCode();
        }
    }

    /// <summary>
    /// Called when an IP address is blocked: a block that lasts at least
    /// <c>MinimumPropagatedBlockSec</c> is queued for reporting to Draritix
    /// Customer Service, unless the address belongs to Draritix itself.
    ///
    /// <c>utcNow</c> is supplied by the caller.
    /// </summary>
    public static void ReportBlock(IPAddress ipAddress, DateTime untilUtc, string reasonCode, DateTime utcNow)
    {
        var current = settings;

        // With MinimumPropagatedBlockSec 600, a block ending in 300 seconds is dropped and one
        // ending in 900 passes; dropped blocks are not recorded below.
        if (current == null
         || !current.ReportBlocks
         || ipAddress == null
         || (untilUtc - utcNow).TotalSeconds < current.MinimumPropagatedBlockSec)
        {
            return;
        }

        // The normalized address is both the dedup key and the text that is reported.
        var normalized = IpAddressLists.Normalize(ipAddress);

        // ReSharper disable once InconsistentlySynchronizedField
        if (reportedUntilByAddress.TryGetValue(normalized, out var reportedUntil) && reportedUntil >= untilUtc)
        {
            // If a block was already reported until two hours from now, a new one ending in one
            // hour is skipped, while one ending in three hours goes on.
            return;
        }

        // A fresh owner and options are built per call for the address checks and the log lines
        // below.
        var localOwner = GlobalState.ForMethod(nameof(ReportBlock));

        var localExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(localOwner, null, null, true, nameof(ReportBlock));

        // This is recorded before the Draritix check, so a Draritix address is checked and logged
        // only once per block end time.
        reportedUntilByAddress[normalized] = untilUtc;

        // Addresses of the own infrastructure or servers are only logged, never queued.
        if (NetworkUtility.IsDraritixInfrastructureIpAddress(localOwner, localExecutionOptions, normalized)
         || NetworkUtility.IsDraritixServerIpAddress(localOwner, localExecutionOptions, normalized))
        {
            DraritixTrace.WriteLine(localOwner,
                localExecutionOptions,
                $"Not reporting the block of '{normalized}' for {reasonCode} to the other servers: the address is of Draritix.",
                "itgengip032",
                LoggingLevel.Info,
                null,
                normalized.ToString(),
                null,
                null,
                LoggingTags.MaxMindTags,
                null, null, null, null, null,
                reasonCode,
                null, null, null, null, null, null, null, null, null,
                null, null, null,
                normalized);

            return;
        }

        // The origin is the same string IsOwnOrigin compares against, so an entry can be matched
        // to the server that sent it.
        var origin = GetOwnOrigin(localOwner, localExecutionOptions);

        // The entry waits in the queue until the next FlushAsync pass.
        reportedQueue.Enqueue(new IpAddressListEntry {
            Address = normalized.ToString(),
            UntilUtc = untilUtc,
            ReasonCode = reasonCode,
            Origin = origin
        });

        DraritixTrace.WriteLine(localOwner,
            localExecutionOptions,
            $"Reporting the block of '{normalized}' until {untilUtc:yyyy-MM-dd HH:mm:ss} (UTC) for {reasonCode} by '{origin}' to Draritix Customer Service, which passes it to every server.",
            "itgengip031",
            LoggingLevel.Info,
            null,
            normalized.ToString(),
            null,
            null,
            LoggingTags.MaxMindTags,
            null, null, null, null, null,
            reasonCode,
            origin,
            null, null, null, null, null, null, null, null,
            null, null, null,
            normalized);
    }

    /// <summary>
    /// The sending server: machine name plus application name.
    /// </summary>
    public static string GetOwnOrigin(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Machine name and application name, joined by one space.
        return $"{DeviceInfoUtility.MachineNameFullLower} {Application.GetApplicationName(owner, executionOptions)}";
    }

    /// <summary>
    /// Whether a received entry originates from this server.
    /// </summary>
    public static bool IsOwnOrigin(GlobalState owner, ExecutionOptions executionOptions, string origin)
    {
        // A null origin never matches; case is ignored, so "WEB01 App" matches "web01 app".
        return origin != null
         && string.Equals(origin, GetOwnOrigin(owner, executionOptions), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Applies an answer to the held lists.
    /// </summary>
    public static void Apply(IpAddressListsAnswer answer, DateTime utcNow)
    {
        // Entries missing their time or with an address that does not parse are skipped without
        // notice.
        var customers = new List<CustomerAddressRow>();
        var blocked = new List<BlockedAddressRow>();
        // Three months is kept when the answer has no customers list or the list gives no
        // LookbackMonths.
        var lookbackMonths = 3;

        if (answer.Lists.TryGetValue("customers", out var customerList))
        {
            lookbackMonths = customerList.LookbackMonths ?? 3;

            foreach (var entry in customerList.Entries)
            {
                if (entry.LastSeenUtc != null && IPAddress.TryParse(entry.Address, out var ipAddress))
                {
                    customers.Add(new CustomerAddressRow(ipAddress, entry.LastSeenUtc.Value, entry.LanguageCode));
                }
            }
        }

        if (answer.Lists.TryGetValue("blocked", out var blockedList))
        {
            foreach (var entry in blockedList.Entries)
            {
                if (entry.UntilUtc != null && IPAddress.TryParse(entry.Address, out var ipAddress))
                {
                    // utcNow is passed so each row is built against the same moment.
                    blocked.Add(new BlockedAddressRow(ipAddress, entry.UntilUtc.Value, entry.ReasonCode, entry.Origin, utcNow));
                }
            }
        }

        // A complete answer replaces the held lists; a change answer is merged into them.
        ApplyComposed(lookbackMonths, customers, blocked, answer.Complete, utcNow);

        // The next fetch asks only for the changes since this watermark.
        watermarkUtc = answer.WatermarkUtc;
    }

    /// <summary>
    /// Merges composed customer and blocked rows into the held lists.
    /// </summary>
    public static void ApplyComposed(int lookbackMonths, IEnumerable<CustomerAddressRow> customers, IEnumerable<BlockedAddressRow> blocked, bool replace, DateTime utcNow)
    {
        // The rows are enumerated twice, for MergeRows and for the languages, so a lazy sequence
        // is materialized once; a List is used as is.
        var customerList = customers is List<CustomerAddressRow> list ? list : customers.ToList();

        // A customer address is kept until last seen plus lookbackMonths; AddMonths clamps to
        // month end, so day 31 plus three months gives the last day of a shorter month.
        IpAddressLists.MergeRows(
            customerList.Select(row => (row.Address, row.LastSeenUtc.AddMonths(lookbackMonths))),
            blocked,
            replace,
            utcNow);

        // The same replace flag applies, so a complete answer replaces the languages too.
        IpAddressLists.MergeCustomerLanguages(customerList, replace);
    }

    /// <summary>For tests: resets the held lists and the state.</summary>
    internal static void Reset(AddressListSettings addressListSettings)
    {
        // started and httpClient keep their values, so loops already running go on with the reset
        // state.
        watermarkUtc        = null;
        settings            = addressListSettings;
        reportedUntilByAddress.Clear();

        fetchTracker.TestingReset();

        // Drains the queue entry by entry, so blocks left from earlier tests don't reach a later
        // flush.
        while (reportedQueue.TryDequeue(out _))
        {
            // ReSharper disable once EmptyEmbeddedStatement
        }
    }

    /// <summary>For tests: the number of blocks still waiting.</summary>
    internal static int ReportedQueueCount => reportedQueue.Count;
}
