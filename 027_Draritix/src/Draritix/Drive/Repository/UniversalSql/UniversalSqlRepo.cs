/*
 * Presents the file-management connections of one or more databases as a single drive tree, and
 * keeps a local SQLite mapping that gives the drive stable integer ids for directories and Guid
 * ids for file versions. Construction takes the sources from environment variables or from
 * arguments and opens a connection manager per source. It gathers each visible file-management
 * connection as a partition of one DriveConnector, then creates the mapping tables and takes a
 * first change cursor. Drive operations turn back-slash drive paths into forward-slash provider
 * paths, call the connector, and then bring the Directories, Versions and Uploads tables in line.
 * Activity trackers attached to every connection manager feed the activity, call and status views,
 * and refused provider changes come back as false or 0 rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading;

using Drive;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Drive.Repository;
using Draritix.Producer;
using Microsoft.Data.Sqlite;
using ConnectionActivityColours = Draritix.Basics.ConnectionActivityColours;

namespace Draritix.Drive.Repository.UniversalSql
{
    /// <summary>
    /// Cloud-storage repository backed by the file management of the connections of one or more Draritix databases.
    /// The mapping of directories and file versions is kept locally in SQLite.
    /// </summary>
    public sealed class UniversalSqlRepo : ICloudRepo, IDriveInsight, IStepwiseSearch, IParallelContentReads, IDisposable
    {
        /// <summary>
        /// The container name that OpenSource gives a source without a settings file, and also the
        /// key under which that source's user and password are added to the credentials.
        /// </summary>
        private const string DatabaseSegment = "drive";
        private const int MaximumConnections = 1;

        /// <summary>The drive as configured by the environment; only started with a licence for the drive and an accepted agreement.</summary>
        public UniversalSqlRepo()
            : this(BuildSources(), Environment.GetEnvironmentVariable("DRARITIX_DRIVE_MAPPING_PATH"), string.Equals(Environment.GetEnvironmentVariable("DRARITIX_DRIVE_ALLOW_CHANGES"), "true", StringComparison.OrdinalIgnoreCase))
        {
            // The chained constructor has already opened every source and the mapping database by
            // now, so each refusal below disposes the trackers and the mapping connection before
            // it throws.
            if (!LicenseUtility.IsModuleLicensed(context, providerExecutionOptions, "ProdDraritixDrive"))
            {
                DriveTrace.Write("itgendrv042", LoggingLevel.Error, "The licence does not include Draritix Drive (module ProdDraritixDrive).");

                Dispose();

                throw new DriveLicenseRequiredException("The licence of this installation does not include Draritix Drive (module ProdDraritixDrive, product code PROD-DRV); the drive is not started.", null);
            }

            // The variant code is null when no licence info comes back; IsAccepted then decides on
            // that null.
            string? variantCode = LicenseUtility.GetLicenseInfo(context, providerExecutionOptions)?.VariantCode;
            bool accepted = Configuration.DriveLicenseModel.IsAccepted(variantCode, null);

            DriveTrace.Write(
                "itgendrv091", accepted ? LoggingLevel.Debug : LoggingLevel.Warning,
                $"The agreement of license variant '{variantCode}' is {(accepted ? "accepted" : "not accepted yet, in '" + Configuration.DriveLicenseModel.DefaultAcceptancePath + "'")}.");

            if (!accepted)
            {
                Dispose();

                throw new DriveLicenseRequiredException("The license agreement of Draritix Drive has not been accepted yet; open the Draritix Drive app and agree with it.", null);
            }
        }

        // Sources from the environment: the saved databases and per database the excluded top folders.
        private static IReadOnlyList<UniversalSqlSource> BuildSources()
        {
            // Only the credentials-server entries and the connect-token store use the server
            // address.
            string? server = ReadEnvironmentVariable("DRARITIX_DRIVE_CREDENTIALS_SERVER");

            // Several databases; the single segment is the fallback.
            string? databases = ReadEnvironmentVariable("DRARITIX_DRIVE_CREDENTIALS_DATABASES");

            // DRARITIX_DRIVE_CREDENTIALS_DATABASES wins over DRARITIX_DRIVE_CREDENTIALS_SEGMENT.
            // The segment is read only when the list is unset or empty. A list that deserialises
            // to null counts as an empty list.
            var saved = databases == null
                ? (ReadEnvironmentVariable("DRARITIX_DRIVE_CREDENTIALS_SEGMENT") is string one
                    ? new List<SourceEntry> { new SourceEntry { Segment = one, Name = one } }
                    : new List<SourceEntry>())
                : System.Text.Json.JsonSerializer.Deserialize<List<SourceEntry>>(databases) ?? new List<SourceEntry>();

            // Reached when neither the list nor the segment variable gave an entry, including a
            // list of "[]" or "null". The provider variable is then mandatory, and a missing
            // connection string becomes empty.
            if (saved.Count == 0)
            {
                return new[] { UniversalSqlSource.Driver(
                    ReadEnvironmentVariable("DRARITIX_DRIVE_UNIVERSALSQL_PROVIDER") ?? throw DriveFailure.Validation("itgendrv113", "Neither DRARITIX_DRIVE_CREDENTIALS_DATABASES, DRARITIX_DRIVE_CREDENTIALS_SEGMENT nor DRARITIX_DRIVE_UNIVERSALSQL_PROVIDER is set."),
                    ReadEnvironmentVariable("DRARITIX_DRIVE_UNIVERSALSQL_CONNECTION_STRING") ?? string.Empty,
                    ReadEnvironmentVariable("DRARITIX_DRIVE_UNIVERSALSQL_USER"),
                    ReadEnvironmentVariable("DRARITIX_DRIVE_UNIVERSALSQL_PASSWORD")) };
            }

            // Stays null unless the token store below is built; sources then sign in without a
            // bearer token.
            Func<string>? bearerTokenProvider = null;

            // With a signed-in account, the sources without provider and settings file get a fresh access token with each request.
            string? connectTokens = ReadEnvironmentVariable("DRARITIX_DRIVE_CONNECT_TOKENS");
            
            // The store is built only when at least one entry will go to the credentials server,
            // which is any entry with neither a provider nor a settings file. The one delegate is
            // then handed to every source built below, whatever its kind.
            if (connectTokens != null && saved.Any(e => string.IsNullOrEmpty(e.Provider) && string.IsNullOrEmpty(e.SettingsFile)))
            {
                string issuer = Configuration.ConnectTokenStore.ReadIssuer(connectTokens) ?? throw DriveFailure.Validation("itgendrv114", connectTokens + " names no Draritix Connect; sign in again in the app.");

                var store = new Configuration.ConnectTokenStore(
                    connectTokens,
                    new Configuration.ConnectClient(new System.Net.Http.HttpClient(), new Uri(issuer), server ?? throw DriveFailure.Validation("itgendrv115", "DRARITIX_DRIVE_CREDENTIALS_SERVER is needed with DRARITIX_DRIVE_CONNECT_TOKENS.")));

                // Each call asks the store for a token with CancellationToken.None, so a slow
                // refresh cannot be cancelled from here.
                bearerTokenProvider = () => store.GetAccessToken(CancellationToken.None);
            }

            var list = new List<UniversalSqlSource>();

            // Entries without a segment are skipped, yet they still count in saved.Count for the
            // error message at the end.
            foreach (var entry in saved.Where(e => !string.IsNullOrEmpty(e.Segment)))
            {
                // The settings file takes precedence over the provider, and an entry with neither
                // goes to the credentials server. Aliases default to "*" when that variable is
                // unset or empty.
                var source = !string.IsNullOrEmpty(entry.SettingsFile)
                    // A database defined in a settings file.
                    ? UniversalSqlSource.Defined(entry.Segment ?? string.Empty, entry.SettingsFile!, entry.DatabaseId ?? string.Empty)
                    : !string.IsNullOrEmpty(entry.Provider)
                        // A provider with a connection string of its own.
                        ? UniversalSqlSource.Local(entry.Segment ?? string.Empty, entry.Provider!, entry.ConnectionString ?? string.Empty)
                        // A segment of the credentials server.
                        : UniversalSqlSource.CredentialsServer(
                        entry.Segment ?? string.Empty,
                        server!,
                        ReadEnvironmentVariable("DRARITIX_DRIVE_CREDENTIALS_ALIASES") ?? "*",
                        ReadEnvironmentVariable("DRARITIX_DRIVE_UNIVERSALSQL_USER"),
                        ReadEnvironmentVariable("DRARITIX_DRIVE_UNIVERSALSQL_PASSWORD"));

                // A blank saved name falls back to the source's own Name, so every source has a
                // display name for folder prefixes and status rows.
                source.DisplayName = string.IsNullOrWhiteSpace(entry.Name) ? source.Name : entry.Name!;
                source.BearerTokenProvider = bearerTokenProvider;
                // Exclusions compare case-insensitively, and a missing list becomes an empty set
                // rather than null.
                source.ExcludedTopFolders = new HashSet<string>(entry.Excluded ?? new List<string>(), StringComparer.OrdinalIgnoreCase);

                list.Add(source);
            }

            // Thrown only when entries exist but none has a segment; for example, two such entries
            // give "holds 2 database(s)".
            return list.Count == 0
                ? throw DriveFailure.Validation("itgendrv116", $"DRARITIX_DRIVE_CREDENTIALS_DATABASES holds {saved.Count} database(s), none with a segment; sign in and add a database in the configuration app again.")
                : list;
        }

        /// <summary>The drive of one database, opened by provider name and connection string.</summary>
        public UniversalSqlRepo(string providerName, string connectionString, string user, string password, string mappingPath)
            : this(new[] { UniversalSqlSource.Driver(providerName, connectionString, user, password) }, mappingPath, allowChanges: true)
        {
        }

        /// <summary>The drive of one (virtual) database.</summary>
        public UniversalSqlRepo(UniversalSqlSource source, string mappingPath)
            : this(new[] { source }, mappingPath, allowChanges: true)
        {
        }

        /// <summary>The drive of several (virtual) databases as one; each top folder is one of them.</summary>
        public UniversalSqlRepo(IReadOnlyList<UniversalSqlSource> sources, string? mappingPath, bool allowChanges)
        {
            // An empty list is rejected before the engine is bootstrapped, so nothing needs
            // disposing on this path.
            if (sources.Count == 0) 
            {
                throw DriveFailure.System("itgendrv117", "Missing source: at least one is needed.");
            }

            (this.context, this.providerExecutionOptions) = Bootstrap();
            // The span is disposed in the finally below, even when opening a source throws
            // partway.
            TraceActivityScope activityScope = DriveTrace.StartSpan(context, providerExecutionOptions, "Open repository", "itgendrv037", ActivityKind.Internal);
           
            try
            {
                DriveTrace.Write(
                    "itgendrv038", LoggingLevel.Debug,
                    $"Open the repository over {sources.Count:N0} database(s); changes are {(allowChanges ? "allowed" : "not allowed")}.",
                    (long)sources.Count);

                // The first source reuses the connection manager of the current data context;
                // later sources get new managers bound to the same data context.
                DataContextBase producerContext = Draritix.Producer.Data.DataContext.Current;

                var partitions = new List<(string Displayname, IFileManagementProvider Provider, IReadOnlySet<string> Excluded)>();
                var usedAliases = new List<string>();

                for (int index = 0; index < sources.Count; index++)
                {
                    UniversalSqlSource source = sources[index];
                    ConnectionManager manager = index == 0 ? producerContext.GetConnectionManager(context, providerExecutionOptions) : new ConnectionManager(context, providerExecutionOptions) { DataContext = producerContext };

                    // Keyed by source.Name case-insensitively, so two sources that share a name
                    // share one slot, and the later one wins for GetStatus.
                    connectionManagers[source.Name] = manager;
                    AttachActivityTracker(source, manager);

                    long openStarted = Stopwatch.GetTimestamp();

                    // OpenSource throws when a source has no file-management connection, which
                    // ends construction with no partition for any source.
                    var connections = DriveTrace.InSpan(context, providerExecutionOptions, "Open database", "itgendrv039", () =>
                        OpenSource(manager, source, firstSource: index == 0), ActivityKind.Client);

                    DriveTrace.Write(
                        "itgendrv040", LoggingLevel.Debug,
                        $"Opened database {index + 1:N0} of {sources.Count:N0} with {connections.Count:N0} file connection(s).",
                        (long)connections.Count,
                        Stopwatch.GetElapsedTime(openStarted).TotalMilliseconds);

                    // One database keeps its connection aliases directly as top folders.
                    string prefix = string.Empty;

                    // With several databases each one gets a unique top folder from its display
                    // name; for example, two sources both shown as "Sales" become "Sales" and
                    // "Sales (2)".
                    if (sources.Count > 1)
                    {
                        prefix = UniqueSegment(usedAliases, source.DisplayName);
                        usedAliases.Add(prefix);
                    }

                    // Builds folder paths from the prefix and alias. A source "Sales" among
                    // several, with connections "Docs" and "Media", gives "Sales/Docs" and
                    // "Sales/Media". With one connection it gives just "Sales". One source with
                    // one connection sits at the root "".
                    foreach ((string alias, string providerName, IFileManagementProvider provider) in connections)
                    {
                        string union = connections.Count > 1 ? alias : string.Empty;
                        string folderPath = string.Join("/", new[] { prefix, union }.Where(e => e.Length > 0));

                        // Every partition of a source carries the same excluded-top-folder set of
                        // that source.
                        partitions.Add((folderPath, provider, source.ExcludedTopFolders));
                        // The status keeps the folder path with back slashes; GetStatus and
                        // SearchInSteps turn it back into a provider path.
                        connectionStatus.Add(new DriveConnectionStatus
                        {
                            Database = source.DisplayName,
                            DatabaseSegment = source.Name,
                            Alias = alias,
                            ProviderName = providerName,
                            FolderPath = folderPath.Replace('/', '\\')
                        });
                    }
                }

                // The connector gets allowChanges itself; IsReadOnly later asks the connector's
                // CanChange, while GetStatus reports the flag kept here.
                this.provider = new DriveConnector(context, providerExecutionOptions, partitions, allowChanges);
                this.allowChanges = allowChanges;

                // An explicit mapping path wins. Without one, the file goes under
                // LocalApplicationData/Draritix.Drive.
                string resolvedMappingPath = mappingPath ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Draritix.Drive",
                    // One database has a mapping file of its own; several databases share one.
                    sources.Count == 1 ? "mapping-" + sources[0].Name + ".db" : "mapping-databases.db");

                // The parent folder of the mapping file is created first; "." stands in when the
                // path has no directory part.
                Directory.CreateDirectory(Path.GetDirectoryName(resolvedMappingPath) ?? ".");
                mappingConnection = new SqliteConnection("Data Source=" + resolvedMappingPath);
                mappingConnection.Open();
                // Directories gives each provider path a case-insensitive unique integer id, and
                // root row 1 holds the empty path. Versions maps a drive Guid to a path and a
                // provider version. Uploads lists paths whose chunked upload is still open. The IF
                // NOT EXISTS and INSERT OR IGNORE clauses let an existing mapping file be reopened
                // unchanged.
                Execute(@"
                CREATE TABLE IF NOT EXISTS Directories (Id INTEGER PRIMARY KEY AUTOINCREMENT, Path TEXT NOT NULL UNIQUE COLLATE NOCASE);
                CREATE TABLE IF NOT EXISTS Versions (Id TEXT PRIMARY KEY, Path TEXT NOT NULL COLLATE NOCASE, ProviderVersion TEXT NOT NULL);
                CREATE INDEX IF NOT EXISTS idx_versions_path ON Versions(Path, ProviderVersion);
                CREATE TABLE IF NOT EXISTS Uploads (Path TEXT PRIMARY KEY COLLATE NOCASE);
                INSERT OR IGNORE INTO Directories (Id, Path) VALUES (1, '');");

                // A baseline cursor, so that the first GetLatestChange reports only changes made
                // after opening.
                changeCursor = this.provider.GetChanges(null).Cursor;

                DriveTrace.Write(
                    "itgendrv041", LoggingLevel.Debug,
                    $"Repository open with {connectionStatus.Count:N0} connection(s).",
                    (long)connectionStatus.Count);
            }
            finally 
            {
                activityScope?.Dispose();
            }
        }

        /* 
         * Tracks the activity of the connection manager, for the drive as a whole and per database.
         */
        private void AttachActivityTracker(UniversalSqlSource source, ConnectionManager manager)
        {
            // The whole of this drive: every database below it.
            driveActivityTracker.Attach(context, providerExecutionOptions, manager);

            // Per database: to tell which database is the busiest.
            var perDatabase = new ConnectionActivityTracker();

            // The same manager feeds both trackers, so every remote call counts once for the drive
            // and once for its own database.
            perDatabase.Attach(context, providerExecutionOptions, manager);
            
            // Keyed by source.Name like connectionManagers; GetActivity shows the display name
            // kept beside it.
            activityTrackerPerDatabase[source.Name] = perDatabase;
            activityNamePerDatabase[source.Name] = source.DisplayName;
        }

        /// <summary>The coloured usage of the drive, for a platform to draw.</summary>
        public DriveActivity GetActivity()
        {
            DateTime now = DateTime.UtcNow;
            // One timestamp serves every sample below, so the band, ratios and histories describe
            // the same moment.
            ConnectionActivityBand band = driveActivityTracker.Monitor.Sample(context, providerExecutionOptions, now);

            (byte red, byte green, byte blue) = ConnectionActivityColours.GetColourOfBand(band, false);
            (byte notAskedForRed, byte notAskedForGreen, byte notAskedForBlue) = ConnectionActivityColours.GetColourOfFetchingAhead(false);

            // The busiest database of this drive, only of interest in the drawing when there are several.
            string? busiestName = null;
            // Starts at zero and needs a strictly greater ratio, so with all databases idle
            // busiestName stays null, and on a tie the first one enumerated keeps it.
            double busiestRatio = 0.0;

            foreach (var pair in activityTrackerPerDatabase)
            {
                double ratio = pair.Value.Monitor.GetBusyRatio(context, providerExecutionOptions, now);

                if (ratio > busiestRatio)
                {
                    busiestRatio = ratio;
                    // Falls back to the tracker's key when no display name was recorded.
                    busiestName = activityNamePerDatabase.TryGetValue(pair.Key, out string? name) ? name : pair.Key;
                }
            }

            // One sample per second of the history.
            List<double> history = driveActivityTracker.Monitor.GetBusyRatioHistory(context, providerExecutionOptions, now, ActivityHistorySeconds, 1).ToList();
            // Each ratio of the history is mapped to its band colour and packed as 0xRRGGBB, one
            // colour per sample.
            List<int> colours = history.Select(ratio => ActivityColourAt(ratio)).ToList();

            // BusiestDatabase is set only when more than one database is tracked, but BusiestRatio
            // is filled in either way.
            return new DriveActivity
            {
                Band = band.ToString(),
                Red = red,
                Green = green,
                Blue = blue,
                BusyRatio = driveActivityTracker.Monitor.GetBusyRatio(context, providerExecutionOptions, now),
                WindowSeconds = driveActivityTracker.Monitor.WindowSeconds,
                InFlight = driveActivityTracker.Monitor.InFlightCount,
                BusiestDatabase = activityTrackerPerDatabase.Count > 1 ? busiestName : null,
                BusiestRatio = busiestRatio,
                History = history,
                HistoryColours = colours,
                HistoryNotAskedFor = driveActivityTracker.FetchingAheadMonitor.GetBusyRatioHistory(context, providerExecutionOptions, now, ActivityHistorySeconds, 1).ToList(),
                HistorySeconds = ActivityHistorySeconds,
                AtUtc = now,
                ChangeMarker = driveActivityTracker.GetChangeMarker(),
                NotAskedForRed = notAskedForRed,
                NotAskedForGreen = notAskedForGreen,
                NotAskedForBlue = notAskedForBlue
            };
        }

        /// <summary>The recent remote calls of the drive, for the detail view.</summary>
        public DriveActivityCalls GetCalls(TimeSpan maximumAge, int maximum, long knownMarker)
        {
            // The change marker lets a caller that passes back the last marker it saw skip the
            // rebuild of the list.
            long marker = driveActivityTracker.GetChangeMarker();

            if (marker == knownMarker)
            {
                return new DriveActivityCalls { ChangeMarker = marker, Unchanged = true };
            }

            IReadOnlyList<LoggedSessionIO> calls = driveActivityTracker.GetRecentCalls(context, providerExecutionOptions, maximumAge);
            // NotShown counts the calls cut off by maximum; for example, 25 recent calls with
            // maximum 20 give 5.
            var result = new DriveActivityCalls { ChangeMarker = marker, NotShown = Math.Max(0, calls.Count - maximum) };

            foreach (LoggedSessionIO call in calls.Take(maximum))
            {
                // A call that has not completed has no duration yet, so DurationMs stays null for
                // it, and it is never marked as failed.
                bool running = !call.IsCompleted;
                // Any of the three caches counts as a cache hit for the result text and the
                // FromCache flag.
                bool fromCache = call.FromMemoryCache || call.FromDiskCache || call.FromApplicationCache;

                // Only READ and WRITE map to "R" and "W", whatever their case; any other action
                // shows as an empty string.
                result.Calls.Add(new DriveActivityCall
                {
                    Id = call.Id,
                    StartUtc = call.ExecutionDateUtc,
                    DurationMs = running ? null : call.DurationOnClockMs,
                    Connection = call.DataContainerAlias,
                    Cause = call.GuiAction,
                    Action = string.Equals(call.Action, "READ", StringComparison.OrdinalIgnoreCase)
                        ? "R"
                        : string.Equals(call.Action, "WRITE", StringComparison.OrdinalIgnoreCase) ? "W" : string.Empty,
                    Address = call.Url,
                    // Fetching ahead, and the background activity of the platform.
                    NotAskedFor = call.Origin == SessionIOOrigin.Preemptive || DriveCause.IsBackground(call.GuiAction),
                    Result = HttpStatusTexts.GetShortText(context, providerExecutionOptions, call.HttpStatusCode, call.Successful, running, fromCache),
                    HttpStatusCode = call.HttpStatusCode,
                    Failed = !running && !call.Successful,
                    FromCache = fromCache,
                    Running = running
                });
            }

            return result;
        }

        /// <summary>What is configured and where it stands, for a platform to show.</summary>
        public DriveStatus GetStatus()
        {
            // ReadOnly reflects the flag given at construction, while IsReadOnly asks the
            // connector.
            var status = new DriveStatus { ReadOnly = !allowChanges };

            foreach (DriveConnectionStatus connection in connectionStatus)
            {
                // Back to forward slashes, as the connector's use counts and child folders are
                // keyed by provider path.
                string path = (connection.FolderPath ?? string.Empty).Replace('\\', '/');

                // Of the database the connection belongs to.
                SessionIOSummary? sessionIo = connection.DatabaseSegment != null && connectionManagers.TryGetValue(connection.DatabaseSegment, out ConnectionManager? manager)
                    ? manager.GetSessionIOSummary(context, providerExecutionOptions)
                    : null;

                // The session counters come from the connection manager of the whole database, so
                // each connection of one database shows the same totals, while Requests and
                // Partitions are per folder path.
                status.Connections.Add(new DriveConnectionStatus
                {
                    Database = connection.Database,
                    DatabaseSegment = connection.DatabaseSegment,
                    Alias = connection.Alias,
                    ProviderName = connection.ProviderName,
                    FolderPath = connection.FolderPath,
                    Requests = provider.GetUseCount(path),
                    SessionNetworkCalls = sessionIo?.NetworkCalls ?? 0,
                    SessionBytesSent = sessionIo?.BytesSent ?? 0,
                    SessionBytesReceived = sessionIo?.BytesReceived ?? 0,

                    // The folders below the path of the connection.
                    Partitions = provider.ListChildFolders(path)
                        .Select(top => new DrivePartitionStatus { Name = top.Item1, Included = top.Item2, IsDefault = top.Item3 })
                        .ToList()
                });
            }

            return status;
        }

        /// <summary>
        /// The web address of the item at the path, of the system beneath. Best effort; none at all when unavailable — a deleted item, or a
        /// connection that knows none.
        /// </summary>
        public string? GetWebAddress(string path)
        {
            try
            {
                // Only a ValidationException turns into null; any other failure of the connector
                // reaches the caller.
                return provider.GetWebAddress(ToProviderPath(path));
            }
            catch (ValidationException error)
            {
                DriveTrace.Handled("itgendrv032", error, "The web address of the item is not available; continue without one.");

                return null;
            }
        }

        /// <summary>Searches file and folder names, by breadth-first walk over the system.</summary>
        public IReadOnlyList<DriveSearchHit> Search(string query, int maximum) =>
            SearchInSteps(query, maximum).SelectMany(e => e).ToList();

        public IEnumerable<IReadOnlyList<DriveSearchHit>> SearchInSteps(string query, int maximum)
        {
            // A blank query yields no steps at all, not even an empty list.
            if (string.IsNullOrWhiteSpace(query))
            {
                yield break;
            }

            // The queue starts at the folder of each connection at depth 0; Distinct drops
            // repeated paths, such as the single root "" of a one-connection drive.
            var queue = new Queue<(string Path, int Depth)>(connectionStatus
                .Select(e => ((e.FolderPath ?? string.Empty).Replace('\\', '/'), 0))
                .Distinct());

            // visited counts listed folders against MaximumSearchInspected, and found counts hits
            // against maximum.
            int visited = 0;
            int found = 0;

            // A budget, so that a system of a great size stops the search; the hits already found stand.
            while (queue.Count > 0 && found < maximum && visited < MaximumSearchInspected)
            {
                (string path, int depth) = queue.Dequeue();

                // A folder counts against the budget before it is listed, so folders that fail to
                // list still use it up.
                visited++;

                IReadOnlyList<FileManagementEntry>? children;
                try
                {
                    // The scope tags the remote calls of the listing with the "search" cause and
                    // the query, and it ends before the results are processed.
                    using (DriveCause.Begin("search", query))
                    {
                        children = provider.ListFolder(path);
                    }
                }
                catch (ValidationException error)
                {
                    DriveTrace.Handled("itgendrv033", error, "A folder of the search could not be listed; continue with the next folder.");
                    continue; // This part of the system no longer answers; the rest still serves.
                }

                var matched = new List<DriveSearchHit>();

                // A null listing is treated as an empty folder.
                foreach (FileManagementEntry child in children ?? Array.Empty<FileManagementEntry>())
                {
                    // Names match as a substring, ignoring case by the current culture. The cap
                    // keeps the total hits at maximum even within one folder.
                    if (child.Name.Contains(query, StringComparison.CurrentCultureIgnoreCase) && found + matched.Count < maximum)
                    {
                        matched.Add(new DriveSearchHit { Path = ToDrivePath(child.Path), IsFolder = child.IsFolder });
                    }
                    // Subfolders are queued whether or not they matched. With MaximumSearchDepth
                    // 3, only folders at depths 0, 1 and 2 are listed.
                    if (child.IsFolder && depth + 1 < MaximumSearchDepth)
                    {
                        queue.Enqueue((child.Path, depth + 1));
                    }
                }

                // found is updated before the yield, so if the caller resumes, the loop condition
                // already sees the new total.
                found += matched.Count;

                // Each listed folder yields its hits, so a caller may stop early.
                yield return matched;
            }
        }

        private List<(string Alias, string ProviderName, IFileManagementProvider Provider)> OpenSource(ConnectionManager manager, UniversalSqlSource source, bool firstSource)
        {
            // Registers the data providers with this source's own manager before anything is
            // opened on it.
            Draritix.Data.Core.Providers.Providers.Register(context, providerExecutionOptions, null, manager, false, null);

            if (firstSource) 
            {
                // The licence is checked only through the first source's manager; later sources
                // rely on that check.
                LicenseUtility.CheckNewLicense(context, providerExecutionOptions, manager, ResolveLicenseKey(context, providerExecutionOptions), null, false, null);
            }

            const string driveDatabaseName = "Draritix Drive";

            if (source.SettingsFile != null)
            {
                // The connections defined in the settings file make up this database.
                ApplySettingsFile(manager, source);
            }
            else
            {
                // The source builds its container named by DatabaseSegment, so the credentials
                // added below under the same name apply to it.
                DataContainer configuredContainer = source.CreateDataContainer(context, providerExecutionOptions, DatabaseSegment);

                var database = new SerializableDatabase(
                    context, providerExecutionOptions, Guid.NewGuid(), driveDatabaseName, driveDatabaseName, driveDatabaseName,
                    1, AuthenticationMode.Default, AuthenticationMode.Default, false, true, new List<DataContainer> { configuredContainer },
                    null, null, null, null, null, false, null, null, null);
                
                // Clears every group first, so this single generated database is the only one the
                // manager knows.
                manager.DefinedDatabases.DatabaseGroups.Clear();

                manager.DefinedDatabases.DatabaseGroups.Add(new SerializableDatabaseGroup(
                    context, providerExecutionOptions, Guid.NewGuid(), driveDatabaseName, 10, null, null, null, null, null, new ObservableCollection<SerializableDatabase> { database }));

                // Chooses the generated database as the one the manager will open.
                manager.SetDatabaseFullName(context, providerExecutionOptions, database.FullName);
            }
            
            // The background OAuth provider is registered with IsOAuthAllowed as its gate, so
            // whether it may act is asked of the known-providers list.
            manager.RegisterProvider<Draritix.Data.OAuth.OAuthBackgroundProvider>(context, providerExecutionOptions, null, 10010, IsOAuthAllowed, null, false);

            var credentialsContainer = new CredentialsContainer();

            // Without a segment, the user and password of the source sign in.
            if (source.SegmentOrNull == null && !string.IsNullOrEmpty(source.User))
            {
                // Only a source without a segment and with a user name signs in with user and
                // password; segment sources get no credentials here.
                credentialsContainer.Add(context, providerExecutionOptions, DatabaseSegment, new Credentials(context, providerExecutionOptions, source.User, source.Password, null));
            }

            manager.Open(context, providerExecutionOptions, credentialsContainer, false, out bool isRetrying);

            // A null metadata result means the database could not be read, and it stops this
            // source with a validation error.
            DatabaseMetadata databaseMetadata = manager.GetDatabaseMetadata(context, providerExecutionOptions, null)
                ?? throw DriveFailure.Validation("itgendrv118", $"The metadata of {source.DisplayName} could not be retrieved.");

            var fileManagementConnectors = new List<(string Alias, string ProviderName, IFileManagementProvider Provider)>();

            // Only containers that are visible and whose originating provider offers file
            // management become drive connections, in display order, with the container key as
            // alias.
            foreach (KeyValuePair<string, DataContainerMetadata> p in databaseMetadata.DataContainersInDisplayOrder)
            {
                if (p.Value.Visible && p.Value.OriginatingProvider is IFileManagementProvider fileManagementConnection)
                {
                    fileManagementConnectors.Add((p.Key, p.Value.OriginatingProvider.Name, fileManagementConnection));
                }
            }

            // A database without any file-management connection would add nothing to the drive, so
            // it fails the whole construction.
            if (fileManagementConnectors.Count == 0) 
            {
                throw DriveFailure.Validation("itgendrv119", $"No connection of {source.DisplayName} offers file management.");
            }

            return fileManagementConnectors;
        }

        private void ApplySettingsFile(ConnectionManager manager, UniversalSqlSource source)
        {
            // A null settings file becomes an empty path, whose folder then falls back to ".".
            string filePath = source.SettingsFile ?? string.Empty;

            var settingsFiles = new SettingsFilesConfiguration();
            // The file is added as the only settings file of its own folder, with the flags as
            // given, before the manager reads the settings.
            settingsFiles.AddFolderSettingsFiles(context, providerExecutionOptions, Path.GetDirectoryName(filePath) ?? ".", new[] { new SettingsFile(filePath, 1, false) });
            manager.ReadSettingsFromFiles(context, providerExecutionOptions, settingsFiles, false, true, true, false);

            // A file that defines no database at all fails earlier and with a clearer message than
            // the id lookup below.
            if (manager.DefinedDatabases.NumberOfDefinedDatabases == 0)
            {
                throw DriveFailure.Validation("itgendrv120", $"The settings file {filePath} of {source.DisplayName} defines no databases.");
            }

            // Matches the saved DatabaseId against each database Guid as a string, ignoring case;
            // a null or empty DatabaseId matches none.
            SerializableDatabase? defined = manager.DefinedDatabases.DatabaseGroups.SelectMany(e => e.Databases).FirstOrDefault(e => string.Equals(e.Id.ToString(), source.DatabaseId, StringComparison.OrdinalIgnoreCase));

            if (defined == null)
            {
                throw DriveFailure.Validation("itgendrv121", $"The settings file {filePath} no longer defines {source.DisplayName}.");
            }

            // Chooses the matched database as the one the manager will open.
            manager.SetDatabaseFullName(context, providerExecutionOptions, defined.FullName);
        }
        
        private static string UniqueSegment(List<string> taken, string name)
        {
            // Control characters and the characters \ / : * ? " < > | become underscores, then
            // outer spaces and trailing dots are cut. For example, "Sales/EU." becomes "Sales_EU",
            // and a name with nothing left becomes "_".
            string clean = new string(name.Select(e => e < 32 || "\\/:*?\"<>|".IndexOf(e) >= 0 ? '_' : e).ToArray()).Trim().TrimEnd('.');
            clean = clean.Length == 0 ? "_" : clean;

            string segment = clean;
            // Counts up from 2 until the name is free, ignoring case; for example, with "Sales"
            // and "Sales (2)" taken, the result is "Sales (3)".
            for (int suffix = 2; taken.Contains(segment, StringComparer.OrdinalIgnoreCase); suffix++)
            {
                segment = $"{clean} ({suffix})";
            }

            return segment;
        }

        /// <summary>Bootstrap of the embedded engine for the hosts of the drive.</summary>
        public static (GlobalState Context, ExecutionOptions ProviderExecutionOptions) Bootstrap() => Configuration.DriveRuntime.Bootstrap(typeof(UniversalSqlRepo).Assembly);

        /// <summary>The license key, from the environment variable or a license file.</summary>
        internal static string? ResolveLicenseKey(GlobalState state, ExecutionOptions options)
        {
            // Choose returns null when no key source is found, and the method then returns null
            // too.
            var chosen = Configuration.DriveLicenseKeys.Choose(state, options, null);

            DriveTrace.Write(
                "itgendrv090", LoggingLevel.Debug,
                chosen == null
                    ? "The engine finds no license key: neither the environment variable DRARITIX_LICX_KEY nor a license file holds one."
                    : "The engine takes the license key from " + Draritix.Basics.LicenceKeyResolver.Describe(chosen) + ".");

            return chosen?.Key;
        }

        /*
         * Path handling. The drive uses back slashes, the providers use forward slashes; the directories keep their identifier per path.
         */

        private static string ToProviderPath(string path) => path.Replace('\\', '/');
        /// <summary>
        /// Only the separators change; no other normalisation of case or of repeated slashes is
        /// done.
        /// </summary>
        private static string ToDrivePath(string path) => path.Replace('/', '\\');

        private int RegisterDirectory(string providerPath)
        {
            // Inserts only when the path is new; the NOCASE collation makes "Docs" and "docs"
            // share one row and one id.
            Execute("INSERT OR IGNORE INTO Directories (Path) VALUES (@path)", ("@path", providerPath));

            // Reads the id back in both cases, so repeated listings give a directory the same id
            // each time.
            return Convert.ToInt32(Scalar("SELECT Id FROM Directories WHERE Path = @path", ("@path", providerPath)));
        }

        /// <summary>
        /// Null when no directory has that id.
        /// </summary>
        private string? GetDirectoryPathById(int id) => Scalar("SELECT Path FROM Directories WHERE Id = @id", ("@id", id)) as string;

        private Guid RegisterVersion(string providerPath, string providerVersion)
        {
            // An existing row for the same path and provider version is reused, so listing a
            // folder twice gives the same Guid for an unchanged file.
            if (Scalar("SELECT Id FROM Versions WHERE Path = @path AND ProviderVersion = @version", ("@path", providerPath), ("@version", providerVersion)) is string existing)
            {
                return Guid.Parse(existing);
            }

            Guid id = Guid.NewGuid();
            Execute("INSERT INTO Versions (Id, Path, ProviderVersion) VALUES (@id, @path, @version)", ("@id", id.ToString()), ("@path", providerPath), ("@version", providerVersion));

            return id;
        }

        private (string Path, string ProviderVersion)? GetKnown(Guid version)
        {
            // Unlike Execute and Scalar, this read runs under mappingLock and does not join the
            // active transaction.
            lock (mappingLock)
            {
                using var command = mappingConnection.CreateCommand();
                command.CommandText = "SELECT Path, ProviderVersion FROM Versions WHERE Id = @id";
                command.Parameters.AddWithValue("@id", version.ToString());

                using var reader = command.ExecuteReader();

                // Null when the Guid is unknown, for example after DeleteFile removed the rows of
                // its path.
                return reader.Read() ? (reader.GetString(0), reader.GetString(1)) : ((string Path, string ProviderVersion)?)null;
            }
        }
        
        /// <summary>Provides directory information based on its id.</summary>
        /// <param name="id">The id of the directory.</param>
        /// <returns>The directory information.</returns>
        public DirectoryInfo? GetDirectoryById(int id)
        {
            // An unknown id throws before any remote call.
            string? path = GetDirectoryPathById(id) ?? throw DriveFailure.Validation("itgendrv122", $"There is no directory with id {id}.");
            // A null listing means the folder is gone on the remote side, even though its id is
            // still mapped.
            IReadOnlyList<FileManagementEntry> entries = provider.ListFolder(path) ?? throw DriveFailure.Validation("itgendrv123", $"The directory with id {id} no longer exists.");

            // The listing runs before the transaction opens, so only the mapping writes run inside
            // it. The returned Name is the last path segment: "a/b/c" gives "c", and the root ""
            // gives "/". Subfolders come with empty children, and files with empty data and local
            // times.
            DriveTrace.Write(
                "itgendrv161", LoggingLevel.Debug,
                $"Directory {id:N0} is '{path}' with {entries.Count(e => e.IsFolder):N0} folder(s) and {entries.Count(e => !e.IsFolder):N0} file(s).",
                (long)entries.Count);

            // The folders and versions are registered within one transaction.
            return Transact(() => new DirectoryInfo
            {
                Id = id,
                Name = path.Length == 0 ? "/" : path.Substring(path.LastIndexOf('/') + 1),
                SubDirectories = entries.Where(e => e.IsFolder).Select(e => new DirectoryInfo
                {
                    Id = RegisterDirectory(e.Path),
                    Name = e.Name,
                    SubDirectories = new List<DirectoryInfo>(),
                    Files = new List<FileInfo>()
                }).ToList(),
                Files = entries.Where(e => !e.IsFolder).Select(e => new FileInfo
                {
                    Id = RegisterVersion(e.Path, e.Version ?? string.Empty),
                    Name = e.Name,
                    Size = e.Size,
                    Data = Array.Empty<byte>(),
                    CreationDate = e.CreatedUtc.ToLocalTime(),
                    LastModifiedDate = e.ModifiedUtc.ToLocalTime()
                }).ToList()
            });
        }
        
        // Runs the work within one transaction of the mapping database.
        private T Transact<T>(Func<T> work)
        {
            using SqliteTransaction transaction = mappingConnection.BeginTransaction();

            // Execute and Scalar attach this transaction to their commands; Microsoft.Data.Sqlite
            // refuses to run a command on a connection with a pending transaction unless the
            // command carries it.
            this.activeTransaction = transaction;

            try
            {
                // When work throws, Commit is skipped and the using disposes the transaction
                // uncommitted, which rolls back every mapping write of the call.
                T result = work();
          
                transaction.Commit();
          
                return result;          
            }
            finally 
            { 
                // Cleared on success and failure alike, so later single statements run outside any
                // transaction.
                activeTransaction = null;
            }
        }

        /// <summary>
        /// Gets the full contents of a file by the path.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        /// <returns>The file data.</returns>
        public byte[] GetFileContentsByName(string path) => provider.ReadFile(ToProviderPath(path), null, 0, int.MaxValue) ?? Array.Empty<byte>();

        /// <summary>
        /// Get the requested contents of a file by its id.
        /// </summary>
        /// <returns>The file data.</returns>
        public byte[] GetFileContentsById(Guid id, long startOffset, int nrOfBytes) => GetKnown(id) is { } known ? provider.ReadFile(known.Path, known.ProviderVersion, startOffset, nrOfBytes) ?? Array.Empty<byte>() : Array.Empty<byte>();

        /// <summary>
        /// Sets the contents of a file.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        /// <param name="version">The new file version id.</param>
        /// <param name="startOffset">The start offset where to write at.</param>
        /// <param name="size">The total number of bytes.</param>
        /// <param name="Data">The full data.</param>
        /// <returns>True when successful.</returns>
        public bool SetFileContents(string path, Guid version, long startOffset, long size, byte[] Data)
        {
            // The first chunk creates the file only when no upload is open for the path; after
            // CreateFile the file already exists and is just written to.
            string providerPath = ToProviderPath(path);

            if (!UploadChunk(providerPath, version, startOffset, size, Data, startOffset == 0 && !IsUploadOpen(providerPath)))
            {
                return false;
            }

            // The upload is done when this chunk reaches the total size; for example, size 10,
            // offset 6 and 4 bytes give 10 >= 10.
            if (startOffset + Data.Length >= size) // Last part uploaded.
            {
                // Closing the upload means a later CreateFile on this path again checks whether
                // the name is taken.
                Execute("DELETE FROM Uploads WHERE Path = @path", ("@path", providerPath));
            }

            return true;
        }

        private bool UploadChunk(string providerPath, Guid version, long startOffset, long size, byte[] chunk, bool createFile)
        {
            try
            {
                // The connector returns the entry it wrote, whose provider version is then tied to
                // the caller's Guid.
                FileManagementEntry written = provider.WriteFile(providerPath, startOffset, size, chunk, createFile);

                // INSERT OR REPLACE keys on the caller's Guid, so every chunk repoints that Guid
                // to the newest provider version.
                Execute("INSERT OR REPLACE INTO Versions (Id, Path, ProviderVersion) VALUES (@id, @path, @version)",
                    ("@id", version.ToString()), ("@path", providerPath), ("@version", written.Version ?? string.Empty));

                return true;
            }
            catch (ValidationException error)
            {
                DriveTrace.Handled("itgendrv034", error, "The file contents could not be written; the drive receives a refusal.");

                return false;
            }
        }

        /// <summary>
        /// True while a CreateFile upload on this path has not yet received its last chunk.
        /// </summary>
        private bool IsUploadOpen(string providerPath) => Scalar("SELECT 1 FROM Uploads WHERE Path = @path", ("@path", providerPath)) != null;

        /// <summary>
        /// Creates a new file.
        /// </summary>
        /// <param name="path">The path of the new file.</param>
        /// <param name="version">The file version id.</param>
        /// <param name="size">The total number of bytes.</param>
        /// <returns>True when successful.</returns>
        public bool CreateFile(string path, Guid version, long size)
        {
            string providerPath = ToProviderPath(path);

            // A null sibling listing means the parent folder is unknown, which refuses the create.
            IReadOnlyList<FileManagementEntry>? siblings = provider.ListFolder(ParentPath(providerPath));

            // An existing name is refused unless an upload on the path is still open, in which
            // case the create restarts it.
            if (siblings == null 
                || (!IsUploadOpen(providerPath) && 
                    siblings.Any(e => string.Equals(e.Name, Leaf(providerPath), StringComparison.OrdinalIgnoreCase))))  // Folder unknown, or the name taken already.
            {
                return false;
            }

            // Created empty and filled chunk by chunk through later calls; the upload is open until the last chunk arrived.
            if (!UploadChunk(providerPath, version, 0, size, Array.Empty<byte>(), createFile: true))
            {
                return false;
            }

            // Marks the upload as open so SetFileContents does not create the file again on its
            // first chunk.
            Execute("INSERT OR IGNORE INTO Uploads (Path) VALUES (@path)", ("@path", providerPath));

            return true;
        }

        /// <summary>
        /// Creates a subdirectory.
        /// </summary>
        /// <param name="path">The path of the new directory.</param>
        /// <returns>The new directory id, or 0 if not successful.</returns>
        public int CreateDirectory(string path)
        {
            try
            {
                // The created entry's own path is registered, so the returned id follows the
                // connector's spelling of the path.
                FileManagementEntry created = provider.CreateFolder(ToProviderPath(path));

                // A refusal from the connector gives 0, which never matches a directory id, since
                // root is 1 and the rest count up from it.
                return RegisterDirectory(created.Path);
            }
            catch (ValidationException error)
            {
                DriveTrace.Handled("itgendrv035", error, "The folder could not be created; the drive receives a refusal.");

                return 0;
            }
        }

        /// <summary>
        /// Deletes a file.
        /// </summary>
        /// <param name="version">The file version id.</param>
        /// <returns>True when successful.</returns>
        public bool DeleteFile(Guid version)
        {
            (string Path, string ProviderVersion)? known = GetKnown(version);

            // An unknown Guid or a refused delete leaves the mapping as it was.
            if (!known.HasValue || !Attempt(() => provider.DeleteItem(known.Value.Path)))
            {
                return false;
            }

            // Removes every version row of the path, not only the given Guid, since the file
            // itself is gone.
            Execute("DELETE FROM Versions WHERE Path = @path", ("@path", known.Value.Path));
            Execute("DELETE FROM Uploads WHERE Path = @path", ("@path", known.Value.Path));

            return true;
        }

        /// <summary>
        /// Deletes a directory.
        /// </summary>
        /// <param name="id">The id of the directory.</param>
        /// <returns>True when successful.</returns>
        public bool DeleteDirectory(int id)
        {
            string? path = GetDirectoryPathById(id);

            // The root directory cannot be deleted, and an unknown id is refused before any remote
            // call.
            if (id == RootDirectory || path == null || !Attempt(() => provider.DeleteItem(path)))
            {
                return false;
            }

            // Escaping keeps the underscores and percent signs of a real path literal in LIKE; for
            // example, "a_b" becomes "a\_b/%", which matches "a_b/x" but not "aXb/x".
            string sub = EscapeLike(path) + "/%";

            Execute("DELETE FROM Versions WHERE Path LIKE @prefix ESCAPE '\\'", ("@prefix", sub));
            Execute("DELETE FROM Uploads WHERE Path LIKE @prefix ESCAPE '\\'", ("@prefix", sub));
            // The directory's own row and every row below it are removed, while rows of sibling
            // paths that only share a prefix stay.
            Execute("DELETE FROM Directories WHERE Path = @path OR Path LIKE @prefix ESCAPE '\\'", ("@path", path), ("@prefix", sub));

            return true;
        }

        /// <summary>
        /// Move a file or folder.
        /// </summary>
        /// <param name="version">The file version id.</param>
        /// <param name="targetPath">The path of the target.</param>
        /// <returns>True when successful.</returns>
        public bool MoveFile(Guid version, string targetPath)
        {
            (string Path, string ProviderVersion)? known = GetKnown(version);
            // The target is converted once and used for both the remote move and the mapping
            // update.
            string target = ToProviderPath(targetPath);

            if (!known.HasValue || !Attempt(() => provider.MoveItem(known.Value.Path, target)))
            {
                return false;
            }

            // Every Guid mapped to the old path now points to the target, so ids handed out
            // earlier still resolve.
            Execute("UPDATE Versions SET Path = @target WHERE Path = @source", ("@target", target), ("@source", known.Value.Path));
            Execute("DELETE FROM Uploads WHERE Path = @source", ("@source", known.Value.Path));

            return true;
        }

        /// <summary>
        /// Move a file or folder.
        /// </summary>
        /// <param name="id">The directory id.</param>
        /// <param name="targetPath">The path of the target.</param>
        /// <returns>True when successful.</returns>
        public bool MoveDirectory(int id, string targetPath)
        {
            string? source = GetDirectoryPathById(id);
            string target = ToProviderPath(targetPath);

            // The root cannot be moved, and an unknown id or a refused move leaves the mapping as
            // it was.
            if (id == RootDirectory || source == null || !Attempt(() => provider.MoveItem(source, target)))
            {
                return false;
            }

            string sub = EscapeLike(source) + "/%";

            foreach (string table in new[] { "Directories", "Versions", "Uploads" })
            {
                // Rewrites the directory and everything below it. For source "A/B" and target "C",
                // "A/B/x.txt" keeps its text from position length("A/B") + 1 = 4, "/x.txt", and
                // becomes "C/x.txt". Ids stay the same, as only the Path column changes.
                Execute("UPDATE " + table + " SET Path = @target || substr(Path, length(@source) + 1) WHERE Path = @source OR Path LIKE @prefix ESCAPE '\\'",
                    ("@target", target), ("@source", source), ("@prefix", sub));
            }

            return true;
        }

        /// <summary>Provides the directory path based on its id.</summary>
        /// <param name="id">The id of the directory.</param>
        /// <returns>The full path or null if not available.</returns>
        public string? GetDirectoryPath(int id)
        {
            string? providerPath = GetDirectoryPathById(id);

            // Null for an unknown id; otherwise the stored provider path with back slashes.
            return providerPath == null ? null : ToDrivePath(providerPath);
        }

        /// <summary>Indicator if operations will make changes remote.</summary>
        public bool IsReadOnly => !provider.CanChange;

        /// <summary>Retrieves the change sequence number of the last change.</summary>
        public long GetLatestChange()
        {
            // Asks only for changes since the last cursor and advances it, so each change is
            // reported once.
            FileManagementChanges changes = provider.GetChanges(changeCursor);

            changeCursor = changes.Cursor;

            // Each changed folder is registered, so a folder that was never listed still gets an
            // id to report.
            foreach (string folderPath in changes.ChangedFolderPaths)
            {
                changedFolders.Add(RegisterDirectory(folderPath));
            }

            // The list only grows, so its length serves as the sequence number;
            // GetDirectoriesChangedSince takes it back.
            return changedFolders.Count;
        }

        /// <summary>Retrieves changes made by the service itself.</summary>
        public IReadOnlyList<int> GetDirectoriesChangedSince(long sequence)
        {
            // Skips the ids recorded before the given sequence and removes repeats; for example,
            // after a count of 3 and then 5, passing 3 returns the distinct ids at positions 3 and
            // 4. A negative sequence counts as 0.
            return changedFolders.Skip((int)Math.Max(0, sequence)).Distinct().ToList();
        }

        /// <summary>Performs one provider operation, turning a rejected change into a polite refusal instead of a crash.</summary>
        private bool Attempt(Action work)
        {
            try
            {
                // Only a ValidationException is turned into false; any other exception reaches the
                // caller.
                work();

                return true;
            }
            catch (ValidationException error)
            {
                DriveTrace.Handled("itgendrv036", error, "The change was refused by the platform; the drive receives a refusal.");

                return false;
            } 
        }

        /// <summary>The path of the container a provider path lives in: empty for the root.</summary>
        private static string ParentPath(string providerPath)
        {
            // For example, "a/b/c.txt" gives "a/b", and "c.txt" gives "", the root.
            int cut = providerPath.LastIndexOf('/');

            return cut >= 0 ? providerPath.Substring(0, cut) : string.Empty;
        }

        /// <summary>The last name of a provider path.</summary>
        private static string Leaf(string providerPath) => providerPath.Substring(providerPath.LastIndexOf('/') + 1);

        /// <summary>Escapes the backslash, the percent and the underline for a LIKE of a provider path, ready for a trailing '/%'.</summary>
        private static string EscapeLike(string path) => path.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");

        /// <summary>
        /// Runs a statement on the mapping connection, joining the transaction of Transact when one
        /// is active.
        /// </summary>
        private void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using SqliteCommand command = mappingConnection.CreateCommand();
            command.CommandText = sql;
            // Null outside Transact, so the statement then commits on its own.
            command.Transaction = activeTransaction;
            
            foreach ((string name, object value) in parameters)
            {
                command.Parameters.AddWithValue(name, value);
            }
            
            command.ExecuteNonQuery();
        }
        
        /// <summary>
        /// Returns the first column of the first row, within the active transaction when there is
        /// one.
        /// </summary>
        private object? Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            using SqliteCommand command = mappingConnection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = activeTransaction;

            foreach ((string name, object value) in parameters)
            {
                command.Parameters.AddWithValue(name, value);
            }
            
            object? result = command.ExecuteScalar();
            
            // Both no row and a NULL value give null, so callers cannot tell the two apart.
            return result == DBNull.Value ? null : result;
        }

        public void Dispose()
        {
            // Also called by the environment constructor before it throws, so it only disposes the
            // trackers and the mapping connection.
            driveActivityTracker.Dispose();

            foreach (ConnectionActivityTracker perDatabase in activityTrackerPerDatabase.Values)
            {
                perDatabase.Dispose();
            }

            mappingConnection.Dispose();
        }

        internal static string? ReadEnvironmentVariable(string name)
        {
            string? value = Environment.GetEnvironmentVariable(name);

            // An empty value is treated like an unset variable, so every check above needs only a
            // null test.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private int ActivityColourAt(double ratio)
        {
            (byte red, byte green, byte blue) = ConnectionActivityColours.GetColourOfBand(driveActivityTracker.Monitor.GetBandOfRatio(context, providerExecutionOptions, ratio, ratio > 0), false);

            // Packs the band colour as 0xRRGGBB; for example, red 0x12, green 0x34 and blue 0x56
            // give 0x123456. A ratio of exactly 0 passes false as the last argument of
            // GetBandOfRatio.
            return (red << 16) | (green << 8) | blue;
        }

        /// <summary>
        /// The gate used by the background OAuth provider that OpenSource registers.
        /// </summary>
        private bool IsOAuthAllowed() => KnownProviders.IsProviderAllowed(context, providerExecutionOptions, "OAuthHeadless");

        /// <summary>A database as saved by the configuration app.</summary>
        private sealed class SourceEntry
        {
            /// <summary>
            /// The JSON names follow the list saved by the configuration app; unknown properties
            /// are ignored and missing ones stay null.
            /// </summary>
            [JsonPropertyName("segmentName")]
            public string? Segment { get; set; }

            [JsonPropertyName("dataSourceName")]
            public string? Name { get; set; }

            [JsonPropertyName("excludedTableFilter")]
            public List<string>? Excluded { get; set; }

            [JsonPropertyName("driverName")]
            public string? Provider { get; set; }

            [JsonPropertyName("databaseConnectionString")]
            public string? ConnectionString { get; set; }

            [JsonPropertyName("settingsFileName")]
            public string? SettingsFile { get; set; }

            [JsonPropertyName("databaseId")]
            public string? DatabaseId { get; set; }
        }

        /* 
         * The constants.
         */
        private const int MaximumSearchDepth = 3;

        // The folders the search lists at most.
        private const int MaximumSearchInspected = 400;

        // 300 seconds, one sample for each of them.
        private const int ActivityHistorySeconds = 300;

        // Also the root dir from a filesystem perspective.
        private const int RootDirectory = 1;

        /// <summary>
        /// The engine state and options returned by Bootstrap, passed to nearly every engine call.
        /// </summary>
        private readonly GlobalState context;
        private readonly ExecutionOptions providerExecutionOptions;
        /// <summary>
        /// The one connector over all partitions of all sources; every drive operation goes through
        /// it.
        /// </summary>
        private readonly DriveConnector provider;
        /// <summary>
        /// One row per file connection, filled in construction order and read by GetStatus and
        /// SearchInSteps.
        /// </summary>
        private readonly List<DriveConnectionStatus> connectionStatus = new List<DriveConnectionStatus>();
        /// <summary>
        /// The connection manager of each source, keyed by source.Name, used only for the
        /// per-database session counters.
        /// </summary>
        private readonly Dictionary<string, ConnectionManager> connectionManagers = new Dictionary<string, ConnectionManager>(StringComparer.OrdinalIgnoreCase);
        private readonly bool allowChanges;
        /// <summary>
        /// Opened in the constructor and closed by Dispose; all mapping reads and writes use this
        /// one connection.
        /// </summary>
        private readonly SqliteConnection mappingConnection;
        /// <summary>
        /// Set to the baseline in the constructor and advanced by each GetLatestChange.
        /// </summary>
        private string changeCursor;
        /// <summary>
        /// Directory ids in the order their changes were found; its count is the sequence number
        /// reported to the drive.
        /// </summary>
        private readonly List<int> changedFolders = new List<int>();
        
        /* 
         * Activity tracker.
         */
        private readonly ConnectionActivityTracker driveActivityTracker = new ConnectionActivityTracker();
        /// <summary>
        /// Per-database trackers, keyed like connectionManagers and disposed with the drive
        /// tracker.
        /// </summary>
        private readonly Dictionary<string, ConnectionActivityTracker> activityTrackerPerDatabase = new Dictionary<string, ConnectionActivityTracker>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Display names for the per-database trackers, so GetActivity can name the busiest
        /// database.
        /// </summary>
        private readonly Dictionary<string, string> activityNamePerDatabase = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /*
         * The mapping database.
         */
        private readonly object mappingLock = new object();
        /// <summary>
        /// Set only while Transact runs its work, so statements in that work join the transaction.
        /// </summary>
        private SqliteTransaction? activeTransaction;
    }
}
