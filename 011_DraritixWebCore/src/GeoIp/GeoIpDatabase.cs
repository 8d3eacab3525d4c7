/*
 * Keeps one GeoIP database edition available in the process. On first use it loads the newest
 * readable .mmdb build from the public cache folder, then refreshes it in the background from
 * MaxMind or from the customer service source, whichever the config's Source names. Each download
 * lands in a uniquely named staging file and is checked by checksum, stamp, size ratio and the
 * edition's own check. It is then renamed to a stamped .mmdb or .rejected file, reopened and
 * swapped in as the current build, and older files are pruned. The current build lives in a
 * volatile field that Install swaps under a lock, and the replaced build is disposed a minute
 * later. The same instance serves the build over HTTP to allowed clients with ETag-based 304
 * answers and records each fetch outcome for display.
 */
using Draritix.Basics;
using Draritix.Web.Core.TestEndpoint;

using MaxMind.Db;

using Microsoft.AspNetCore.Http;

using Microsoft.Extensions.Primitives;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Formats.Tar;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// One of the GeoIp databases of Draritix.
/// </summary>
/// <remarks>
/// An instance is created per <see cref="GeoIpEdition"/> and serves the builds of that edition only.
/// All behaviour is shared, the per-edition specifics live in the <see cref="GeoIpEdition"/> and the <see cref="GeoIpDatabaseConfig"/>.
/// </remarks>
public sealed class GeoIpDatabase
{
    /// <summary>
    /// Takes a database from Draritix Customer Service.
    /// </summary>
    public const string SOURCE_CUSTOMER_SERVICE = "CustomerService";

    /// <summary>
    /// Downloads a database from MaxMind.
    /// </summary>
    public const string SOURCE_MAXMIND = "MaxMind";

    /// <summary>
    /// Media type of the distributed database; it confines the distribution endpoints of all databases.
    /// </summary>
    public const string MEDIA_TYPE_DATABASE = "application/octet-stream";

    /// <summary>
    /// Extensions that tell accepted builds, rejected downloads kept for inspection, and downloads
    /// in progress apart; ExistingFiles finds files through them plus the edition's
    /// FileNamePattern.
    /// </summary>
    internal const string ExtensionDatabase = ".mmdb";
    internal const string ExtensionRejected = ".rejected";
    internal const string ExtensionStaging = ".staging";
    /// <summary>
    /// Number of full .mmdb builds the customer service path keeps on disk; the MaxMind path uses
    /// config.KeepFullBuilds (at least 1) instead.
    /// </summary>
    private const int CustomerServiceKeptFullBuilds = 2;
    /// <summary>
    /// A replaced build is disposed only after this many milliseconds (one minute), so lookups that
    /// already read the old current build can still finish on it.
    /// </summary>
    private const int DisposeDelayMs = 60000;
    /// <summary>
    /// Each download attempt gets a linked cancellation source that also cancels after this many
    /// seconds (five minutes), in addition to the caller's token.
    /// </summary>
    private const int AttemptTimeoutSec = 300;
    /// <summary>
    /// WarnAboutStaleBuild writes at most one warning per this interval, however often a stale
    /// build is asked for.
    /// </summary>
    private static readonly TimeSpan StaleWarningInterval = TimeSpan.FromHours (1);
    /// <summary>
    /// When a refresh starts, the next one is pushed this far out. A success replaces that time
    /// with the configured interval, while a failure leaves it, so a failed refresh is retried
    /// after ten minutes.
    /// </summary>
    private static readonly TimeSpan RetryDelay = TimeSpan.FromMinutes (10);

    private readonly GeoIpEdition edition;
    /// <summary>
    /// installLock guards swaps of current, loadLock guards the one-time load from the folder, and
    /// httpClientLock guards the lazy creation of the client.
    /// </summary>
    private readonly object installLock = new ();
    private readonly object loadLock = new ();
    private readonly object httpClientLock = new ();
    private readonly FetchTracker fetchTracker = new ();
    /// <summary>
    /// Volatile so readers without a lock see the latest installed build; loaded marks the one-time
    /// folder load as done and is double-checked under loadLock.
    /// </summary>
    private volatile GeoIpDatabaseBuild current;
    private volatile bool loaded;
    /// <summary>
    /// UTC ticks before which CurrentBuild starts no refresh. It is read and written with
    /// Interlocked because it is a 64-bit value shared across threads, and its start value 0 lets
    /// the first call refresh at once.
    /// </summary>
    private long nextRefreshTicks;
    /// <summary>
    /// 0 or 1. CurrentBuild sets it with CompareExchange, so at most one background refresh runs
    /// per instance; TakePerConfig clears it in its finally block.
    /// </summary>
    private int refreshing;
    /// <summary>
    /// Ticks of the last stale-build warning; 0 at start, so the first stale sighting always warns.
    /// </summary>
    private long lastStaleWarningTicks;
    /// <summary>
    /// Created on first download by CreateHttpClient and then reused for every request of this
    /// instance.
    /// </summary>
    private HttpClient httpClient;
    /// <summary>
    /// Refused distribution requests since start, used to thin out the refusal log.
    /// </summary>
    private long refusalCount;

    /// <summary>
    /// Static, so the same account and key are used by every instance, whatever its edition;
    /// RefreshFromMaxMindAsync reads it once per attempt.
    /// </summary>
    private static (string AccountId, string LicenceKey)? maxMindCredentials;

    /// <summary>
    /// Initializes an instance for an edition.
    /// </summary>
    /// <param name="edition">Edition served by the instance.</param>
    public GeoIpDatabase (GeoIpEdition edition)
    {
        this.edition = edition;
    }

    /// <summary>
    /// MaxMind account and licence key to download databases with.
    /// </summary>
    public static (string AccountId, string LicenceKey)? MaxMindCredentials
    {
        get => maxMindCredentials;

        set => maxMindCredentials = value;
    }

    /// <summary>
    /// Edition served by the instance.
    /// </summary>
    public GeoIpEdition Edition => edition;

    /// <summary>
    /// Build served at the moment, or <c>null</c> as long as no build is available yet.
    /// </summary>
    public GeoIpDatabaseBuild Current => current;

    /// <summary>
    /// State of the last fetch, shown instead of “we have nothing”.
    /// </summary>
    public FetchState LastFetch => fetchTracker.State;

    /// <summary>
    /// Returns the build in use, but only if it is allowed as a build at the moment according to <paramref name="config"/>.
    /// </summary>
    /// <param name="owner">Owning global state object.</param>
    /// <param name="executionOptions">Execution options in effect.</param>
    /// <param name="config">Database settings; <c>null</c> as long as the feature is off.</param>
    /// <returns>The build in use, or <c>null</c> as long as the feature is off or the build is too old.</returns>
    public GeoIpDatabaseBuild GetUsableBuild (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config)
    {
        // A missing config or an empty source means the feature is off: no folder load and no
        // refresh is started, and nothing is served.
        if (config is null || string.IsNullOrEmpty (config.Source))
        {
            return null;
        }

        // CurrentBuild may load from the folder synchronously and may start a background refresh,
        // but it returns the build current right now, not a build the refresh may bring later.
        GeoIpDatabaseBuild currentBuild =
            CurrentBuild (
                owner,
                executionOptions,
                config);

        if (currentBuild is null)
        {
            return null;
        }

        // A too-old build stays installed as current and is only withheld here; a newer build from
        // a refresh replaces it through Install.
        if (!IsUsable (currentBuild, config, DateTime.UtcNow))
        {
            WarnAboutStaleBuild (
                owner,
                executionOptions,
                currentBuild,
                config);

            return null;
        }

        return currentBuild;
    }

    /// <summary>
    /// A build is usable while its build date plus MaxAgeDays is not before now. With MaxAgeDays
    /// 30, a build 30 days and one hour old gives false; with MaxAgeDays 0, only a build dated at
    /// or after now passes.
    /// </summary>
    internal static bool IsUsable (
        GeoIpDatabaseBuild currentBuild,
        GeoIpDatabaseConfig config,
        DateTime now)
    {
        return currentBuild.BuildDateUtc.AddDays (config.MaxAgeDays) >= now;
    }

    /// <summary>
    /// A blank or whitespace EditionId in the config falls back to the edition's default id;
    /// RefreshFromMaxMindAsync escapes the result into the download path.
    /// </summary>
    internal string ConfiguredEditionId (GeoIpDatabaseConfig config)
    {
        return
            string.IsNullOrWhiteSpace (config.EditionId)
                ? edition.DefaultEditionId
                : config.EditionId;
    }

    private void WarnAboutStaleBuild (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseBuild currentBuild,
        GeoIpDatabaseConfig config)
    {
        // The last warning time is read first and then claimed with CompareExchange. If another
        // thread wrote in between, the exchange fails and this call stays silent, so at most one
        // warning is written per interval across threads.
        long currentTicks = DateTime.UtcNow.Ticks;
        long lastWarningTicks = Interlocked.Read (ref lastStaleWarningTicks);

        if (currentTicks - lastWarningTicks < StaleWarningInterval.Ticks
            || Interlocked.CompareExchange (ref lastStaleWarningTicks, currentTicks, lastWarningTicks) != lastWarningTicks)
        {
            return;
        }

        DraritixTrace.WriteLine (
            owner,
            executionOptions,
            $"The {edition.Name} build of {currentBuild.BuildDateUtc:yyyy-MM-dd} is older than {config.MaxAgeDays} days; it is not used locally until a newer build arrives.",
            "itgengip008",
            LoggingLevel.Warning,
            null,
            null,
            null,
            null,
            LoggingTags.MaxMindTags,
            null,
            null,
            null,
            null,
            null,
            currentBuild.Stamp,
            config.MaxAgeDays,
            edition.Name);
    }

    private GeoIpDatabaseBuild CurrentBuild (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config)
    {
        // Double-checked load: the first caller scans the public cache folder synchronously while
        // others wait on loadLock. loaded is set even when no build was found, so an empty folder
        // is not scanned again and later builds arrive only through a refresh.
        if (!loaded)
        {
            lock (loadLock)
            {
                if (!loaded)
                {
                    TakeFromFolder (
                        owner,
                        executionOptions,
                        PublicCacheFolder (owner, executionOptions));

                    loaded = true;
                }
            }
        }

        // A refresh starts only when its time has come and this caller wins the 0→1 exchange on
        // refreshing. TakePerConfig returns at once, because the refresh itself runs on the thread
        // pool.
        if (DateTime.UtcNow.Ticks >= Interlocked.Read (ref nextRefreshTicks) &&
            Interlocked.CompareExchange (ref refreshing, 1, 0) == 0)
        {
            TakePerConfig (
                owner,
                executionOptions,
                config);
        }

        return current;
    }

    internal static string PublicCacheFolder (
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return
            Draritix.Basics.Helpers.Environment.GetPublicCacheFolder (
                owner,
                executionOptions);
    }

    /// <summary>
    /// Stored names are edition prefix + stamp + extension; ExistingFiles reads the stamp back
    /// through group 1 of the edition's FileNamePattern, so the two must stay in step.
    /// </summary>
    internal string BuildFileName (string stamp, string extension)
    {
        return edition.FilePrefix + stamp + extension;
    }

    internal List<(string Stamp, string FilePath)> ExistingFiles (string folder, string extension)
    {
        // A missing folder yields an empty list rather than an exception, so callers treat it as
        // "no builds yet".
        var found = new List<(string Stamp, string FilePath)> ();

        if (!Directory.Exists (folder))
        {
            return found;
        }

        // The wildcard only narrows the enumeration. The pattern must then match the whole name
        // and its group 2 must equal the extension without the dot, so a name the wildcard lets
        // through but the pattern reads differently is left out.
        foreach (string filePath in Directory.EnumerateFiles (
                     folder,
                     edition.FilePrefix + "*" + extension,
                     SearchOption.TopDirectoryOnly))
        {
            Match match = edition.FileNamePattern.Match (Path.GetFileName (filePath));

            if (match.Success && match.Groups [2].Value == extension.TrimStart ('.'))
            {
                found.Add ((match.Groups [1].Value, filePath));
            }
        }

        // Ordinal descending order on the stamp string puts the highest stamp first; every caller
        // treats index 0 as the newest build.
        return found.OrderByDescending (_build => _build.Stamp, StringComparer.Ordinal).ToList ();
    }

    /// <summary>
    /// The builds kept in a folder, newest first.
    /// </summary>
    /// <param name="owner">Owning global state object.</param>
    /// <param name="executionOptions">Execution options in effect.</param>
    /// <returns>All builds kept and all builds rejected, each with its build stamp and size in bytes.</returns>
    public IReadOnlyList<(string Stamp, long Size, bool IsRejected, bool IsInUse)> DescribeBuilds (
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Reads the folder afresh on each call; current is read once, so the in-use flag is
        // consistent within one result even if Install swaps meanwhile.
        string folder =
            PublicCacheFolder (
                owner,
                executionOptions);

        string servingStamp = current?.Stamp;
        var result = new List<(string, long, bool, bool)> ();

        // One pass over accepted .mmdb files and one over .rejected files. A file that vanishes or
        // can't be read between enumeration and FileInfo raises an IOException and is skipped.
        foreach ((string extension, bool isRejected) in new []
                 {
                     (ExtensionDatabase, false),
                     (ExtensionRejected, true)
                 })
        {
            foreach ((string stamp, string filePath) in ExistingFiles (folder, extension))
            {
                long size;

                try
                {
                    size = new FileInfo (filePath).Length;
                }
                catch (IOException)
                {
                    continue;
                }

                // Only an accepted file can be in use; a rejected file with the same stamp as the
                // serving build is never flagged.
                result.Add (
                    (stamp,
                    size,
                    isRejected,
                    !isRejected && stamp == servingStamp));
            }
        }

        // The combined list is sorted again by stamp, so kept and rejected builds interleave
        // newest first.
        return result.OrderByDescending (
                         _b => _b.Item1,
                         StringComparer.Ordinal)
                     .ToList ();
    }

    internal (GeoIpDatabaseBuild Build, string Error) DescribeDatabase (
        GlobalState owner,
        ExecutionOptions executionOptions,
        string filePath)
    {
        if (string.IsNullOrEmpty (filePath))
        {
            throw new DraritixSystemException (
                owner,
                executionOptions,
                "itgengip020",
                "Missing file path.");
        }

        // Declared outside the try so the catch can dispose a reader that opened but whose later
        // steps failed.
        Reader reader = null;

        try
        {
            // FileAccessMode.Memory reads the whole database into memory rather than reading from
            // the file on each lookup.
            reader = new Reader (
                filePath,
                FileAccessMode.Memory);

            // The metadata build date, converted to UTC, becomes the build date that IsUsable
            // compares; the file length is recorded as the build size used by the size-ratio rule.
            var build =
                edition.CreateBuild (
                    reader,
                    reader.Metadata.BuildDate.ToUniversalTime (),
                    filePath,
                    new FileInfo (filePath).Length);

            // The edition's own check returns null for a fitting build or a reason. A build that
            // fails is disposed here, so only the reason leaves this method.
            string rejectionReason = edition.Check (build);

            if (rejectionReason is not null)
            {
                build.Dispose ();

                return (null, rejectionReason);
            }

            return (build, null);
        }
        catch (Exception exception) when (
            exception is InvalidDatabaseException
            || exception is IOException
            || exception is ArgumentException
            || exception is UnauthorizedAccessException)
        {
            reader?.Dispose ();

            return (null, "The file can not be read as a MaxMind database: " + exception.Message);
        }
    }

    internal static string RejectionReason (
        string stamp,
        long size,
        (string Stamp, long Size)? newestFull,
        double minimumSizeRatio,
        double maximumSizeRatio)
    {
        // With no full build kept yet, any candidate passes: there is nothing to compare its stamp
        // or size with.
        if (newestFull is null)
        {
            return null;
        }

        // The stamp must sort ordinally after the newest full build; an equal stamp is rejected
        // too.
        if (string.CompareOrdinal (stamp, newestFull.Value.Stamp) <= 0)
        {
            return $"Build {stamp} is not newer than the newest full build {newestFull.Value.Stamp}.";
        }

        // A zero or negative size of the newest build gives ratio 1, so the size is not judged.
        // Example: newest 100,000,000 bytes and candidate 70,000,000 gives 0.7, which is rejected
        // with a minimum ratio of 0.8; both bounds are inclusive.
        double sizeRatio =
            newestFull.Value.Size <= 0
                ? 1
                : (double)size / newestFull.Value.Size;

        if (sizeRatio < minimumSizeRatio || sizeRatio > maximumSizeRatio)
        {
            return
                string.Format (
                    CultureInfo.InvariantCulture,
                    "Build {0} of {1:N0} bytes is {2:P0} of the newest full build {3}, outside {4:P0} to {5:P0}.",
                    stamp,
                    size,
                    sizeRatio,
                    newestFull.Value.Stamp,
                    minimumSizeRatio,
                    maximumSizeRatio);
        }

        return null;
    }

    internal void Install (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseBuild candidate)
    {
        GeoIpDatabaseBuild replaced;

        // Under installLock a candidate whose stamp is not newer than current is disposed and
        // dropped, so a build never goes backwards; when current is null the first candidate
        // always wins.
        lock (installLock)
        {
            replaced = current;

            if (replaced is not null && string.CompareOrdinal (candidate.Stamp, replaced.Stamp) <= 0)
            {
                candidate.Dispose ();

                return;
            }

            current = candidate;
        }

        // Logged outside the lock so tracing never holds up other installers.
        DraritixTrace.WriteLine (
            owner,
            executionOptions,
            $"{edition.Name} build {candidate.Stamp} of {candidate.Size:N0} bytes in use from '{candidate.FilePath}'.",
            "itgengip002",
            LoggingLevel.Info,
            null,
            null,
            null,
            null,
            LoggingTags.MaxMindTags,
            null,
            null,
            null,
            null,
            null,
            candidate.Stamp,
            candidate.Size,
            replaced?.Stamp);

        // The disposal task is neither awaited nor observed. It gives callers that already got the
        // old build through Current or GetUsableBuild DisposeDelayMs to finish on it.
        if (replaced is not null)
        {
            _ = Task
                .Delay (DisposeDelayMs)
                .ContinueWith (_ => replaced.Dispose (), TaskScheduler.Default);
        }
    }

    internal void TakeFromFolder (
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folder)
    {
        // Walks .mmdb files newest first and installs the first one that opens and passes the
        // edition check; each unreadable newer file is logged and skipped. Nothing is installed
        // when no file fits, and no file is moved or deleted here.
        foreach ((string stamp, string filePath) in ExistingFiles (folder, ExtensionDatabase))
        {
            (GeoIpDatabaseBuild build, string error) =
                DescribeDatabase (
                    owner,
                    executionOptions,
                    filePath);

            if (build is not null)
            {
                Install (
                    owner,
                    executionOptions,
                    build);

                return;
            }

            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"{edition.Name} build {stamp} in '{filePath}' is skipped: {error}",
                "itgengip003",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.MaxMindTags,
                null,
                null,
                null,
                null,
                null,
                stamp);
        }
    }

    internal void PruneKeptFiles (
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folder,
        int keepFullBuilds)
    {
        // Keeps the newest keepFullBuilds .mmdb files (at least one) and marks the older ones for
        // deletion. Example: keep 2 with stamps C, B, A deletes A; a rejected B is deleted too,
        // while a rejected D, newer than C, stays.
        List<(string Stamp, string FilePath)> newestFirst = ExistingFiles (folder, ExtensionDatabase);
        // The file the current build came from is never deleted, even beyond the keep count; the
        // paths are compared case-insensitively.
        string serving = current?.FilePath;

        var toDelete = newestFirst
                       .Skip (Math.Max (1, keepFullBuilds))
                       .Select (_build => _build.FilePath)
                       .ToList ();

        if (newestFirst.Count > 0)
        {
            string newestStamp = newestFirst [0].Stamp;

            // Rejected files whose stamp is at or below the newest kept build are no longer of
            // interest, so they are deleted with the old builds.
            toDelete.AddRange (
                ExistingFiles (folder, ExtensionRejected)
                    .Where (_rejected => string.CompareOrdinal (_rejected.Stamp, newestStamp) <= 0)
                    .Select (_rejected => _rejected.FilePath));
        }

        foreach (string filePath in toDelete)
        {
            if (string.Equals (filePath, serving, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // A file that can't be deleted is logged and skipped; pruning goes on with the rest
            // and tries again after the next accepted download.
            try
            {
                File.Delete (filePath);

                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"Deleted '{filePath}', which is beyond the builds kept.",
                    "itgengip017",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags);
            }
            catch (Exception exception) when (
                exception is IOException
                || exception is UnauthorizedAccessException)
            {
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"Could not delete '{filePath}': {exception.Message}",
                    "itgengip018",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags);
            }
        }
    }

    internal string AcceptDownload (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config,
        string stagingFileName,
        bool newerThanNewest,
        int keepFullBuilds)
    {
        // Works in the staging file's folder. The newest kept build's stamp and size are read
        // before the candidate is opened, because the candidate later takes a name in the same
        // folder.
        string folder = Path.GetDirectoryName (stagingFileName) ?? PublicCacheFolder (owner, executionOptions);

        (string Stamp, long Size)? newestFull =
            ExistingFiles (folder, ExtensionDatabase) is { Count: > 0 } existing
                ? (existing [0].Stamp, new FileInfo (existing [0].FilePath).Length)
                : null;

        (GeoIpDatabaseBuild candidate, string rejectionReason) =
            DescribeDatabase (owner, executionOptions, stagingFileName);

        // An unreadable download has no build stamp, so today's UTC date in yyyyMMdd form names
        // its rejected file instead.
        string stamp = candidate?.Stamp ?? DateTime.UtcNow.ToString (
                           "yyyyMMdd",
                           CultureInfo.InvariantCulture);

        // A readable download that is not newer than the newest kept build is dropped quietly for
        // either source: it is disposed, its staging file deleted and null returned, with no
        // rejected file kept.
        if (candidate is not null && newestFull is not null && string.CompareOrdinal (candidate.Stamp, newestFull.Value.Stamp) <= 0)
        {
            candidate.Dispose ();
            File.Delete (stagingFileName);

            return null;
        }

        // A non-null candidate means DescribeDatabase gave no reason, so this only adds the stamp
        // and size-ratio rule. That rule applies only when newerThanNewest is set, which the
        // MaxMind path does and the customer service path doesn't.
        if (candidate is not null && newerThanNewest)
        {
            rejectionReason =
                RejectionReason (
                    candidate.Stamp,
                    candidate.Size,
                    newestFull,
                    config.MinimumSizeRatio,
                    config.MaximumSizeRatio);
        }

        // The candidate only served the checks; it is disposed here and the file is opened again
        // under its final name further down.
        candidate?.Dispose ();

        if (rejectionReason is not null)
        {
            // Overwrite is allowed, so a later rejection with the same stamp replaces the earlier
            // rejected file.
            string rejectedFilePath = Path.Combine (folder, BuildFileName (stamp, ExtensionRejected));

            File.Move (stagingFileName, rejectedFilePath, true);

            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"{edition.Name} download {stamp} is rejected and kept as '{rejectedFilePath}': {rejectionReason}",
                "itgengip007",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.MaxMindTags,
                null,
                null,
                null,
                null,
                null,
                stamp);

            return null;
        }

        string filePath = Path.Combine (folder, BuildFileName (stamp, ExtensionDatabase));

        // Overwrite is allowed: a kept file with the same stamp would already have been dropped as
        // not newer, so this mainly covers leftovers that didn't match the pattern as a build.
        File.Move (stagingFileName, filePath, true);

        (GeoIpDatabaseBuild accepted, string error) =
            DescribeDatabase (owner, executionOptions, filePath);

        // A file that passed once but can't be reopened under its final name throws rather than
        // returning null; the refresh then fails and TakePerConfig logs it.
        if (accepted is null)
        {
            throw new DraritixSystemException (
                owner,
                executionOptions,
                "itgengip021",
                $"The {edition.Name} build '{filePath}' could not be opened after it was accepted: {error}");
        }

        // Installing before pruning makes the new file the serving path that PruneKeptFiles
        // spares. The stamp is returned once the file is renamed and reopened, whether or not
        // Install kept it.
        Install (
            owner,
            executionOptions,
            accepted);

        PruneKeptFiles (
            owner,
            executionOptions,
            folder,
            keepFullBuilds);

        return stamp;
    }

    private void TakePerConfig (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config)
    {
        // The retry time is set before the task starts. Even if refreshing is cleared by a quick
        // failure, no caller can start another refresh until RetryDelay has passed.
        Interlocked.Exchange (
            ref nextRefreshTicks,
            (DateTime.UtcNow + RetryDelay).Ticks);

        _ = Task.Run (async () =>
        {
            // Clears the ambient Activity, so the background refresh's HTTP calls and traces don't
            // attach to the request that happened to trigger it.
            Activity.Current = null;

            try
            {
                await RefreshAsync (
                    owner,
                    executionOptions,
                    config,
                    CancellationToken.None)
                    .ConfigureAwait (false);

                // Only a refresh that threw nothing gets here. The next one is due after
                // RefreshIntervalSec, but never sooner than 60 seconds: a configured 30 becomes
                // 60.
                Interlocked.Exchange (
                    ref nextRefreshTicks,
                    (DateTime.UtcNow + TimeSpan.FromSeconds (Math.Max (60, config.RefreshIntervalSec)))
                    .Ticks);
            }
            catch (Exception exception)
            {
                // Every exception is caught and logged, because nothing observes this
                // fire-and-forget task; current stays as it was.
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"Refresh of the {edition.Name} database failed; the build in use stays until the next attempt. Cause: " +
                    exception.GetMessageWithData (owner, executionOptions),
                    "itgengip009",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags);
            }
            finally
            {
                // Cleared on every path so the next due time can start a new refresh.
                Interlocked.Exchange (ref refreshing, 0);
            }
        });
    }

    /// <summary>
    /// Refreshes the database from the configured source and takes the newest correct build.
    /// </summary>
    /// <remarks>
    /// A build that can not be taken in (wrong file or wrong size) is moved to the rejected builds and not used;
    /// the build in use stays usable in that case.
    /// </remarks>
    /// <param name="owner">Owning global state object.</param>
    /// <param name="executionOptions">Execution options in effect.</param>
    /// <param name="config">Database settings.</param>
    /// <param name="cancellationToken">Token to stop the refresh with.</param>
    /// <returns>Build stamp taken in, or <c>null</c> as long as no new build is there.</returns>
    public async Task<string> RefreshAsync (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config,
        CancellationToken cancellationToken)
    {
        if (config is null)
        {
            throw new DraritixSystemException (
                owner,
                executionOptions,
                "itgengip022",
                "Missing " + edition.Name + " settings.");
        }

        string folder = PublicCacheFolder (owner, executionOptions);

        // The cache folder is created before any temporary file is written to it.
        Directory.CreateDirectory (folder);

        try
        {
            // Source is matched case-insensitively against the two known constants.
            if (string.Equals (config.Source, SOURCE_MAXMIND, StringComparison.OrdinalIgnoreCase))
            {
                return await RefreshFromMaxMindAsync (
                    owner,
                    executionOptions,
                    config,
                    folder,
                    cancellationToken)
                    .ConfigureAwait (false);
            }

            if (string.Equals (config.Source, SOURCE_CUSTOMER_SERVICE, StringComparison.OrdinalIgnoreCase))
            {
                return await RefreshFromCustomerServiceAsync (
                    owner,
                    executionOptions,
                    config,
                    folder,
                    cancellationToken)
                    .ConfigureAwait (false);
            }
        }
        catch (Exception exception)
        {
            // A failure is recorded with the HTTP status when it is an HttpRequestException, as
            // thrown by EnsureSuccessStatusCode, and then rethrown so TakePerConfig keeps the
            // retry delay.
            fetchTracker.Failed (
                config.Source,
                (int?)(exception as HttpRequestException)?.StatusCode,
                exception.Message,
                DateTime.UtcNow);

            throw;
        }

        // An unknown source is logged and recorded as failed but returns null without throwing, so
        // TakePerConfig treats it as a finished refresh and waits the full interval.
        DraritixTrace.WriteLine (
            owner,
            executionOptions,
            $"Unknown source '{config.Source}' of the {edition.Name} database; use '{SOURCE_CUSTOMER_SERVICE}' or '{SOURCE_MAXMIND}'.",
            "itgengip019",
            LoggingLevel.Warning,
            null,
            null,
            null,
            null,
            LoggingTags.MaxMindTags,
            null,
            null,
            null,
            null,
            null,
            config.Source);

        fetchTracker.Failed (config.Source, null, "Unknown source.", DateTime.UtcNow);

        return null;
    }

    private HttpClient CreateHttpClient (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Double-checked lazy creation: the fast path reads the field without the lock, and only
        // the first caller builds the client under httpClientLock.
        HttpClient client = httpClient;

        if (client is null)
        {
            lock (httpClientLock)
            {
                client = httpClient;

                if (client is null)
                {
                    client =
                        DraritixHttpClientFactory.CreateClient (
                            owner,
                            executionOptions,
                            new DraritixHttpClientSettings ());

                    httpClient = client;
                }
            }
        }

        return client;
    }

    internal static string StampFromContentDisposition (string contentDisposition)
    {
        // Finds the first ".tar.gz" preceded by exactly eight ASCII digits with an underscore
        // before them, and returns those digits. Example: "attachment; filename=X_12345678.tar.gz"
        // gives "12345678", while a name without such a run gives null.
        if (string.IsNullOrEmpty (contentDisposition))
        {
            return null;
        }

        for (int start = contentDisposition.IndexOf (".tar.gz", StringComparison.Ordinal); start >= 0; start = contentDisposition.IndexOf (".tar.gz", start + 1, StringComparison.Ordinal))
        {
            // stampStart < 1 also makes sure a character exists before the digits for the
            // underscore test, so a ".tar.gz" near the string's start is skipped.
            int stampStart = start - 8;

            if (stampStart < 1 || contentDisposition [stampStart - 1] != '_')
            {
                continue;
            }

            bool isDigits = true;

            for (int index = stampStart; index < start && isDigits; index++)
            {
                isDigits = char.IsAsciiDigit (contentDisposition [index]);
            }

            if (isDigits)
            {
                return contentDisposition.Substring (stampStart, 8);
            }
        }

        return null;
    }

    private async Task<string> RefreshFromMaxMindAsync (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config,
        string folder,
        CancellationToken cancellationToken)
    {
        (string accountId, string licenceKey)? credentials = MaxMindCredentials;

        // Missing credentials are not an exception: they are logged and recorded, and null is
        // returned, so TakePerConfig waits the normal interval.
        if (credentials is null
            || string.IsNullOrEmpty (credentials.Value.accountId)
            || string.IsNullOrEmpty (credentials.Value.licenceKey))
        {
            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"No MaxMind account or licence key to download {edition.Name} with.",
                "itgengip014",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.MaxMindTags);

            fetchTracker.Failed (SOURCE_MAXMIND, null, "No MaxMind account or licence key.", DateTime.UtcNow);

            return null;
        }

        HttpClient client = CreateHttpClient (owner, executionOptions);
        // The path ends in "suffix=", so appending "tar.gz" or "tar.gz.sha256" selects the archive
        // or its checksum file.
        string downloadUrl =
            "https://download.maxmind.com/geoip/databases/" +
            Uri.EscapeDataString (ConfiguredEditionId (config)) +
            "/download?suffix=";

        // HTTP Basic credentials: account id and licence key joined by a colon, UTF-8 encoded and
        // Base64'd; the same header value serves all three requests.
        var accountIdentifierHeader =
            new AuthenticationHeaderValue (
                "Basic",
                Convert.ToBase64String (
                    System.Text.Encoding.UTF8.GetBytes (credentials.Value.accountId + ":" + credentials.Value.licenceKey)));

        using CancellationTokenSource attemptTimeout =
            CancellationTokenSource.CreateLinkedTokenSource (cancellationToken);

        // One timeout covers the HEAD request, the checksum, the download, hashing and extraction
        // together.
        attemptTimeout.CancelAfter (TimeSpan.FromSeconds (AttemptTimeoutSec));

        string newestFullBuild;

        // A HEAD request reads only headers, to learn which build is offered without downloading
        // the archive.
        using (var metadataRequest = new HttpRequestMessage (
                   HttpMethod.Head,
                   downloadUrl + "tar.gz"))
        {
            metadataRequest.Headers.Authorization = accountIdentifierHeader;
            metadataRequest.Headers.Accept.ParseAdd ("application/gzip");
            metadataRequest.Headers.Accept.ParseAdd (MEDIA_TYPE_DATABASE);

            using HttpResponseMessage metadataResponse =
                await client.SendAsync (
                    metadataRequest,
                    attemptTimeout.Token)
                    .ConfigureAwait (false);

            metadataResponse.EnsureSuccessStatusCode ();

            // The stamp comes from the Content-Disposition file name, else from Last-Modified as a
            // UTC yyyyMMdd date. If both are missing it stays null, the comparison below is
            // skipped and the archive is downloaded.
            newestFullBuild =
                StampFromContentDisposition (metadataResponse.Content.Headers.ContentDisposition?.ToString ())
                ??
                metadataResponse.Content.Headers.LastModified?
                    .UtcDateTime.ToString (
                        "yyyyMMdd",
                        CultureInfo.InvariantCulture);
        }

        List<(string Stamp, string FilePath)> newestFirstKept = ExistingFiles (folder, ExtensionDatabase);

        // An offered build that is not newer than the newest kept one is recorded as a successful
        // fetch with nothing new, and nothing is downloaded.
        if (newestFullBuild is not null && newestFirstKept.Count > 0 && string.CompareOrdinal (newestFullBuild, newestFirstKept [0].Stamp) <= 0)
        {
            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"MaxMind offers {edition.Name} build {newestFullBuild}; the newest full build is {newestFirstKept [0].Stamp}.",
                "itgengip010",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.MaxMindTags,
                null,
                null,
                null,
                null,
                null,
                newestFullBuild);

            fetchTracker.Succeeded (SOURCE_MAXMIND, 200, false, DateTime.UtcNow);

            return null;
        }

        string checksumText;

        using (var checksumRequest = new HttpRequestMessage (
                   HttpMethod.Get,
                   downloadUrl + "tar.gz.sha256"))
        {
            checksumRequest.Headers.Authorization = accountIdentifierHeader;
            checksumRequest.Headers.Accept.ParseAdd ("text/plain");
            checksumRequest.Headers.Accept.ParseAdd (MEDIA_TYPE_DATABASE);

            using HttpResponseMessage checksumResponse =
                await client.SendAsync (
                    checksumRequest,
                    attemptTimeout.Token)
                    .ConfigureAwait (false);

            checksumResponse.EnsureSuccessStatusCode ();

            checksumText = await checksumResponse.Content
                                                 .ReadAsStringAsync (attemptTimeout.Token)
                                                 .ConfigureAwait (false);
        }

        // Takes the first space- or tab-separated token of the checksum file, lower-cased, to
        // compare with the lower-cased hex digest of the archive.
        string expectedChecksum =
            checksumText.Trim ()
                        .Split (
                            new [] { ' ', '\t' })
                        [0]
                        .ToLowerInvariant ();

        // Random GUID names with the edition prefix, so attempts and leftovers never collide with
        // FileMode.CreateNew.
        string archivePath =
            Path.Combine (
                folder,
                edition.FilePrefix
                + Guid.NewGuid ()
                      .ToString ("N")
                + ".tar.gz");

        string stagingPath =
            Path.Combine (
                folder,
                edition.FilePrefix
                + Guid.NewGuid ()
                      .ToString ("N")
                + ExtensionStaging);

        // The finally block deletes both temporary files on every path. After acceptance the
        // staging file has already been moved, so deleting it finds nothing.
        try
        {
            // ResponseHeadersRead streams the body straight to disk instead of buffering the whole
            // archive in memory.
            using (var request = new HttpRequestMessage (
                       HttpMethod.Get,
                       downloadUrl + "tar.gz"))
            {
                request.Headers.Authorization = accountIdentifierHeader;
                request.Headers.Accept.ParseAdd ("application/gzip");
                request.Headers.Accept.ParseAdd (MEDIA_TYPE_DATABASE);

                using HttpResponseMessage response =
                    await client.SendAsync (
                        request,
                        HttpCompletionOption.ResponseHeadersRead,
                        attemptTimeout.Token)
                        .ConfigureAwait (false);

                response.EnsureSuccessStatusCode ();

                using Stream source =
                    await response.Content.ReadAsStreamAsync (attemptTimeout.Token)
                                  .ConfigureAwait (false);

                using (var target = new FileStream (
                           archivePath,
                           FileMode.CreateNew,
                           FileAccess.Write,
                           FileShare.None))
                {
                    await source.CopyToAsync (
                                    target,
                                    attemptTimeout.Token)
                                .ConfigureAwait (false);
                }
            }

            // The hash covers the whole archive as written. On a mismatch nothing is extracted or
            // kept; the download is recorded as failed with status 200.
            byte[] archiveChecksum =
                await ComputeSha256Async (
                    archivePath,
                    attemptTimeout.Token)
                    .ConfigureAwait (false);

            string actualChecksum = Convert.ToHexString (archiveChecksum).ToLowerInvariant ();

            if (actualChecksum != expectedChecksum)
            {
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"{edition.Name} download has SHA-256 {actualChecksum} instead of {expectedChecksum}; it is not used.",
                    "itgengip012",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags);

                fetchTracker.Failed (
                    SOURCE_MAXMIND,
                    200,
                    "SHA-256 of the download does not match.",
                    DateTime.UtcNow);

                return null;
            }

            // False means the archive held no regular .mmdb entry; the staging file then does not
            // exist.
            if (!await ExtractDatabaseAsync (
                        archivePath,
                        stagingPath,
                        attemptTimeout.Token)
                    .ConfigureAwait (false))
            {
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    edition.Name + " download holds no .mmdb file; it is not used.",
                    "itgengip013",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags);

                fetchTracker.Failed (
                    SOURCE_MAXMIND,
                    200,
                    "The download holds no .mmdb file.",
                    DateTime.UtcNow);

                return null;
            }

            // newerThanNewest true adds the stamp and size-ratio rule; a KeepFullBuilds of 0 or
            // less still keeps one full build.
            string takenStamp =
                AcceptDownload (
                    owner,
                    executionOptions,
                    config,
                    stagingPath,
                    true,
                    Math.Max (1, config.KeepFullBuilds));

            if (takenStamp is not null)
            {
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"Downloaded {edition.Name} build {takenStamp} from MaxMind.",
                    "itgengip011",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags,
                    null,
                    null,
                    null,
                    null,
                    null,
                    takenStamp);

                fetchTracker.Succeeded (
                    SOURCE_MAXMIND,
                    200,
                    true,
                    DateTime.UtcNow);
            }
            else
            {
                fetchTracker.Failed (
                    SOURCE_MAXMIND,
                    200,
                    "The downloaded build was rejected.",
                    DateTime.UtcNow);
            }

            return takenStamp;
        }
        finally
        {
            TryDelete (archivePath);
            TryDelete (stagingPath);
        }
    }

    private static async Task<byte[]> ComputeSha256Async (string filePath, CancellationToken cancellationToken)
    {
        using var stream = new FileStream (
            filePath,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read);

        // Hashes by streaming the file rather than reading it into memory first.
        return await SHA256.HashDataAsync (
                               stream,
                               cancellationToken)
                           .ConfigureAwait (false);
    }

    internal static async Task<bool> ExtractDatabaseAsync (
        string archivePath,
        string stagingFileName,
        CancellationToken cancellationToken)
    {
        using var source = new FileStream (
            archivePath,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read);

        using var gzip = new GZipStream (
            source,
            CompressionMode.Decompress);

        // leaveOpen false, so disposing the tar reader also closes the gzip and file streams.
        using var reader = new TarReader (
            gzip,
            leaveOpen: false);

        TarEntry entry;

        // Passing false for copyData leaves each entry's DataStream reading from the archive
        // stream itself, so an entry has to be copied before the next one is fetched.
        while ((entry = await reader.GetNextEntryAsync (false, cancellationToken).ConfigureAwait (false)) is not null)
        {
            // Only regular-file entries whose name ends in .mmdb count; directories, links and
            // other entry types are skipped. The entry's name is tested but never used as a path.
            if (entry.EntryType is not (TarEntryType.V7RegularFile or TarEntryType.RegularFile)
                || !entry.Name.EndsWith (".mmdb", StringComparison.OrdinalIgnoreCase)
                || entry.DataStream is null)
            {
                continue;
            }

            // The data always goes to the given staging path, and CreateNew fails if that path
            // already exists.
            using var target = new FileStream (
                stagingFileName,
                FileMode.CreateNew,
                FileAccess.Write,
                FileShare.None);

            await entry.DataStream.CopyToAsync (
                           target,
                           cancellationToken)
                       .ConfigureAwait (false);

            // The first matching entry ends the search; any later .mmdb entries are ignored.
            return true;
        }

        return false;
    }

    private static void TryDelete (string filePath)
    {
        // Best effort: a missing file is no error, and a file that can't be deleted is left
        // behind.
        try
        {
            if (File.Exists (filePath))
            {
                File.Delete (filePath);
            }
        }
        catch (Exception exception) when (
            exception is IOException
            || exception is UnauthorizedAccessException)
        {
            // Staging file: the next attempt simply takes a new unique name.
        }
    }

    private async Task<string> RefreshFromCustomerServiceAsync (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config,
        string folder,
        CancellationToken cancellationToken)
    {
        // The same shared secret authenticates this request as a Bearer token and, on the serving
        // side, is what IsDistributionRequestAllowed checks.
        if (string.IsNullOrEmpty (config.SharedSecret))
        {
            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"No shared secret to take {edition.Name} from Draritix Customer Service with.",
                "itgengip015",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.MaxMindTags);

            fetchTracker.Failed (SOURCE_CUSTOMER_SERVICE, null, "No shared secret.", DateTime.UtcNow);

            return null;
        }

        HttpClient client = CreateHttpClient (owner, executionOptions);

        // The request path comes from the edition's DistributionPath.
        string requestUri =
            CustomerServiceClientUtility.ConstructPath (
                owner,
                executionOptions,
                edition.DistributionPath,
                null);

        string stagingFileName =
            Path.Combine (
                folder,
                edition.FilePrefix
                + Guid.NewGuid ()
                      .ToString ("N")
                + ExtensionStaging);

        using CancellationTokenSource attemptTimeout =
            CancellationTokenSource.CreateLinkedTokenSource (cancellationToken);

        attemptTimeout.CancelAfter (TimeSpan.FromSeconds (AttemptTimeoutSec));

        try
        {
            using var request = new HttpRequestMessage (HttpMethod.Get, requestUri);

            request.Headers.Authorization =
                new AuthenticationHeaderValue (
                    "Bearer",
                    config.SharedSecret);

            request.Headers.Accept.ParseAdd (MEDIA_TYPE_DATABASE);

            // The current stamp, quoted, goes out as If-None-Match; it has the same form as the
            // ETag that WriteDistributionAsync sets, so an unchanged build comes back as 304.
            string buildStamp = current?.Stamp;

            if (buildStamp is not null)
            {
                request.Headers.IfNoneMatch.Add (
                    new EntityTagHeaderValue (
                        "\"" + buildStamp + "\""));
            }

            using HttpResponseMessage response =
                await client.SendAsync (
                    request,
                    HttpCompletionOption.ResponseHeadersRead,
                    attemptTimeout.Token)
                    .ConfigureAwait (false);

            // 304 counts as a successful fetch with nothing new, and no staging file is created.
            if (response.StatusCode == HttpStatusCode.NotModified)
            {
                fetchTracker.Succeeded (SOURCE_CUSTOMER_SERVICE, (int)HttpStatusCode.NotModified, false, DateTime.UtcNow);

                return null;
            }

            // Any other non-success status throws here and is recorded as a failure by
            // RefreshAsync.
            response.EnsureSuccessStatusCode ();

            using Stream source =
                await response.Content.ReadAsStreamAsync (attemptTimeout.Token)
                              .ConfigureAwait (false);

            using (var target = new FileStream (
                       stagingFileName,
                       FileMode.CreateNew,
                       FileAccess.Write,
                       FileShare.None))
            {
                await source.CopyToAsync (
                                target,
                                attemptTimeout.Token)
                            .ConfigureAwait (false);
            }

            // newerThanNewest false: only readability, the edition check and the not-newer drop
            // apply, with no size-ratio rule; two full builds are kept.
            string takenStamp =
                AcceptDownload (
                    owner,
                    executionOptions,
                    config,
                    stagingFileName,
                    false,
                    CustomerServiceKeptFullBuilds);

            if (takenStamp is not null)
            {
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"Took {edition.Name} build {takenStamp} from Draritix Customer Service.",
                    "itgengip016",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.MaxMindTags,
                    null,
                    null,
                    null,
                    null,
                    null,
                    takenStamp);

                fetchTracker.Succeeded (SOURCE_CUSTOMER_SERVICE, (int)response.StatusCode, true, DateTime.UtcNow);
            }
            else
            {
                fetchTracker.Failed (
                    SOURCE_CUSTOMER_SERVICE,
                    (int)response.StatusCode,
                    "The build taken was rejected.",
                    DateTime.UtcNow);
            }

            return takenStamp;
        }
        finally
        {
            TryDelete (stagingFileName);
        }
    }

    /// <summary>
    /// Stamp and file path of the build to distribute, if there is a build in use that is still usable as a build.
    /// </summary>
    public (string Stamp, string FilePath)? GetServableBuild (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config)
    {
        if (config is null)
        {
            throw new DraritixSystemException (
                owner,
                executionOptions,
                "itgengip022",
                "Missing " + edition.Name + " settings.");
        }

        // Called only for its side effects, the first load and a possibly due refresh; current is
        // read again afterwards.
        CurrentBuild (owner, executionOptions, config);

        GeoIpDatabaseBuild currentBuild = current;

        // No build, or one older than MaxAgeDays, gives null, which WriteDistributionAsync answers
        // with 503.
        if (currentBuild is null || !IsUsable (currentBuild, config, DateTime.UtcNow))
        {
            return null;
        }

        return (currentBuild.Stamp, currentBuild.FilePath);
    }

    /// <summary>
    /// Determines whether a client may take the database:
    /// the owner secret is an authorization header value and either the client comes from an Draritix-owned address
    /// or its own address is listed on the settings.
    /// </summary>
    public static bool IsDistributionRequestAllowed (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config,
        string authorization,
        IPAddress clientIpAddress)
    {
        // An empty SharedSecret turns distribution off entirely, whatever the client's address.
        if (config is null
            || string.IsNullOrEmpty (config.SharedSecret)
            || clientIpAddress is null)
        {
            return false;
        }

        // The scheme must be "Bearer" followed by a space, compared case-insensitively; the token
        // after it is trimmed before matching.
        if (string.IsNullOrEmpty (authorization)
            || !authorization.StartsWith ("Bearer ", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!config.SharedSecret.IsSecretMatch (
                authorization.Substring ("Bearer ".Length)
                             .Trim ()))
        {
            return false;
        }

        // IPv4 addresses are compared in their IPv4-mapped IPv6 form, so a client and a configured
        // entry match whichever family each was written in.
        IPAddress clientIpAddressV6 =
            clientIpAddress.AddressFamily == AddressFamily.InterNetwork
                ? clientIpAddress.MapToIPv6 ()
                : clientIpAddress;

        // Addresses recognized by any of the three NetworkUtility checks are allowed without a
        // listing in the settings.
        if (NetworkUtility.IsDraritixSharedInternetExternalIpAddress (
                owner,
                executionOptions,
                clientIpAddressV6)
            || NetworkUtility.IsDraritixNonSharedInternetExternalIpAddress (
                owner,
                executionOptions,
                clientIpAddressV6)
            || NetworkUtility.IsDraritixLanExternalIpAddress (
                owner,
                executionOptions,
                clientIpAddressV6))
        {
            return true;
        }

        // A null list counts as empty and entries that don't parse are skipped; only exact address
        // equality counts, with no ranges or prefixes.
        foreach (string allowedIpV6Address in config.AllowedIpV6Addresses ?? Array.Empty<string> ())
        {
            if (IPAddress.TryParse (allowedIpV6Address, out IPAddress allowedIpAddress))
            {
                IPAddress allowedIpV6 =
                    allowedIpAddress.AddressFamily == AddressFamily.InterNetwork
                        ? allowedIpAddress.MapToIPv6 ()
                        : allowedIpAddress;

                if (allowedIpV6.Equals (clientIpAddressV6))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Records an approach refused on a distribution endpoint.
    /// </summary>
    public void TraceDistributionRefusal (
        GlobalState owner,
        ExecutionOptions executionOptions,
        string path,
        IPAddress clientIpAddress)
    {
        // Every refusal is counted, but only the 1st, 100th, 200th and so on are logged, so
        // repeated refusals don't flood the log.
        long total = Interlocked.Increment (ref refusalCount);

        if (total == 1 || total % 100 == 0)
        {
            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"Refused a request on distribution endpoint '{path}' from '{clientIpAddress}' ({total:N0} refused since start): no valid shared secret or no own address.",
                "itgengip023",
                LoggingLevel.Warning,
                null,
                clientIpAddress?.ToString (),
                null,
                total,
                LoggingTags.MaxMindTags);
        }
    }

    internal static bool IsAcceptable (string accept, string mediaType)
    {
        // No Accept header means any media type is acceptable.
        if (string.IsNullOrWhiteSpace (accept))
        {
            return true;
        }

        foreach (string acceptedType in accept.Split (','))
        {
            string mediaTypePart = acceptedType.Split (';') [0].Trim ();

            if (mediaTypePart == "*/*"
                || string.Equals (mediaTypePart, mediaType, StringComparison.OrdinalIgnoreCase)
                || (mediaTypePart.EndsWith ("/*", StringComparison.Ordinal)
                    && mediaType.StartsWith (mediaTypePart.Substring (0, mediaTypePart.Length - 1), StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Handles a distribution request on the HTTP context.
    /// </summary>
    /// <remarks>
    /// Statuses: 200 database, 304 already known, 403 no valid secret or own address, 406 media type asked other than the database one,
    /// 503 no database available.
    /// </remarks>
    /// <param name="owner">Owning global state object.</param>
    /// <param name="executionOptions">Execution options in effect.</param>
    /// <param name="httpContext">HTTP context of the request.</param>
    /// <param name="config">Database settings.</param>
    public async Task WriteDistributionAsync (
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        GeoIpDatabaseConfig config)
    {
        if (httpContext is null)
        {
            throw new DraritixSystemException (
                owner,
                executionOptions,
                "itgengip024",
                "Missing HTTP context.");
        }

        HttpResponse response = httpContext.Response;

        // Set before any check, so every answer, including 403, 406 and 503, carries no-store.
        response.Headers.CacheControl = "no-store";

        // The client address is taken from executionOptions.GuiExternalIpV6Address, not from the
        // connection itself.
        if (!IsDistributionRequestAllowed (
                owner,
                executionOptions,
                config,
                httpContext.Request.Headers.Authorization.ToString (),
                executionOptions.GuiExternalIpV6Address))
        {
            TraceDistributionRefusal (
                owner,
                executionOptions,
                httpContext.Request.Path.Value,
                executionOptions.GuiExternalIpV6Address);

            response.StatusCode = StatusCodes.Status403Forbidden;

            return;
        }

        // Authorization is checked before Accept, so an unauthorized client gets 403 whatever it
        // asks for.
        if (!IsAcceptable (httpContext.Request.Headers.Accept.ToString (), MEDIA_TYPE_DATABASE))
        {
            response.StatusCode = StatusCodes.Status406NotAcceptable;

            return;
        }

        (string Stamp, string FilePath)? build =
            config is null
                ? null
                : GetServableBuild (
                    owner,
                    executionOptions,
                    config);

        // 503 with Retry-After of 600 seconds, the same ten minutes as RetryDelay.
        if (!build.HasValue)
        {
            response.StatusCode = StatusCodes.Status503ServiceUnavailable;
            response.Headers.RetryAfter = "600";

            return;
        }

        // The ETag is the quoted stamp, the same form the fetching side sends back in
        // If-None-Match.
        string entityTag = "\"" + build.Value.Stamp + "\"";

        response.Headers.ETag = entityTag;

        // A substring test on each If-None-Match value, so a list of tags or a weak tag that
        // contains the quoted stamp also gives 304.
        if (httpContext.Request.Headers.IfNoneMatch.Any (_c => _c is not null && _c.Contains (entityTag, StringComparison.Ordinal)))
        {
            response.StatusCode = StatusCodes.Status304NotModified;

            return;
        }

        response.StatusCode = StatusCodes.Status200OK;
        response.ContentType = MEDIA_TYPE_DATABASE;
        // The download name is rebuilt from the stamp in the same form as the stored file.
        response.Headers.ContentDisposition = "attachment; filename=" + BuildFileName (build.Value.Stamp, ExtensionDatabase);

        // The file is sent from disk; aborting the request cancels the transfer.
        await response.SendFileAsync (build.Value.FilePath, httpContext.RequestAborted).ConfigureAwait (false);
    }

    /// <summary>
    /// Starts taking databases, without blocking the caller.
    /// </summary>
    /// <param name="owner">Owning global state object.</param>
    /// <param name="executionOptions">Execution options in effect.</param>
    /// <param name="config">Database settings; it having no source set starts nothing.</param>
    public void Start (
        GlobalState owner,
        ExecutionOptions executionOptions,
        GeoIpDatabaseConfig config)
    {
        // With no source set, nothing is loaded and no refresh starts.
        if (config is null || string.IsNullOrEmpty (config.Source))
        {
            return;
        }

        // Triggers the synchronous first load and a background refresh; the returned build is not
        // needed here.
        CurrentBuild (owner, executionOptions, config);
    }

    internal void ResetForTest ()
    {
        // The current build is disposed at once rather than after the delay.
        lock (installLock)
        {
            current?.Dispose ();
            current = null;
        }

        // Clearing these makes the next CurrentBuild load from the folder and start a refresh
        // again.
        loaded = false;
        Interlocked.Exchange (ref nextRefreshTicks, 0);
        Interlocked.Exchange (ref refreshing, 0);
    }

    internal void DisableLoadingForTest ()
    {
        // Marks the folder load as done and moves the refresh time to the maximum, so CurrentBuild
        // neither loads nor refreshes.
        loaded = true;
        Interlocked.Exchange (ref nextRefreshTicks, DateTime.MaxValue.Ticks);
    }
}
