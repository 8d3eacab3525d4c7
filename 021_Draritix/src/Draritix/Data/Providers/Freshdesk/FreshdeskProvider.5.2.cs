/*
 * Downloads Freshdesk tickets incrementally by update time in three passes: one over the
 * unfiltered list, one with the deleted filter and one with the spam filter. Each pass merges its
 * rows into its own dictionary keyed by ticket ID. A pass calls GetData repeatedly with a page
 * number and an updated-since starting point, and chooses per request how old a disk-cached
 * response may be from how far back that starting point lies. After each page it either moves the
 * starting point toward the latest update seen and restarts at page 1, or goes to the next page. A
 * pass ends when a short page follows a request that bypassed the cache, and every request is
 * logged as a DownloadLogEntry in the shared jru list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using Draritix.Data.Engines.Types;
using Draritix.Data.Engines.Walking;
using Draritix.Data.Interfaces;
using Draritix.Basics;
using Draritix.Data.Quack;
using Draritix.Data.Quack.Fabrics;
using Draritix.Data.Providers.OData;
using Draritix.Persistence;
using Draritix.Data.ADO.Net;
using IdentityModel.Client;
using NJsonSchema.Validation;

using Microsoft.OData.Edm;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

#pragma warning disable 1591

namespace Draritix.Data.Providers.Freshdesk
{
    /// <summary>
    /// Draritix Data Hub for information from Freshdesk.
    /// </summary>
    /// <remarks>
    /// Partition: Freshdesk subscription URL
    /// </remarks>
    public partial class FreshdeskProvider
       : ODataProvider
    {
        /// <summary>
        /// All downloads run before the method returns, since it contains no yield; only the final
        /// LINQ filtering is deferred until the caller enumerates. Throws DraritixSqlException when
        /// a row lacks id or updated_at, and DraritixSystemException when a page is not ordered by
        /// update time or no request has bypassed the cache.
        /// </summary>
        private IEnumerable<NamedArray> GetDataForAddedApplicationTableTicketsIncremental(GlobalState gs
            , ExecutionOptions? executionOptions
            , SqlExecutionStep? sqlExecutionStep
            , ObjectDefinition objectDefinition
            , JsonDatabaseColumnDefinitionCollection selectedColumns
            , Partition partition
            , ParameterList parameters
            , AdditionalResultInformation additionalResultInformation
            )
        {
            var fullyQualifiedName = objectDefinition.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep);

            // One ID shared by every log entry of this call, so the requests of all three passes
            // can be grouped together.
            var invocationId = Guid.NewGuid();

            var jsonWalkInfoList = GetJsonWalkInfoList(gs, executionOptions, selectedColumns);

            // RequestedPageSize overrides PageSize when set; the same value goes into per_page,
            // and a page holding exactly this many rows signals that more may follow.
            var pageSize = RequestedPageSize ?? PageSize;
            // Index of the row whose update time limits how far back a restart may go; the cast
            // truncates, so both 100 and 101 give 50.
            var coldPageCount = (int)(pageSize * 0.5);

            // Now floored with jrz and moved back 30 days; pages whose last update falls on or
            // after this use the one-hour back-off below, older pages one day.
            var date2Min_01Days = ExtensionMethods.Floor(DateTime.UtcNow, jrz)
                .AddDays(-30);

            // One dictionary per pass, keyed by ticket ID, so rows read again in overlapping pages
            // replace earlier copies instead of duplicating them.
            var targetTicketsRemaining = new Dictionary<long, NamedArray>(10000);
            var targetTicketsDeleted = new Dictionary<long, NamedArray>(1_000);
            var targetTicketsSpam = new Dictionary<long, NamedArray>(1_000);

            // Doubled braces keep {url_prefix}, {page} and {updated_since} as literal
            // placeholders; only this variant adds the include parameter with D.
            var urlRetrieveIncrementallyPaged = $"/tickets?{{url_prefix}}per_page={pageSize}&page={{page}}&updated_since={{updated_since}}&order_by=updated_at&order_type=asc&include={D}";
            var urlRetrieveIncrementallyPagedWithoutStats = $"/tickets?{{url_prefix}}per_page={pageSize}&page={{page}}&updated_since={{updated_since}}&order_by=updated_at&order_type=asc";

            // Each tuple holds the URL prefix, the target dictionary, the name used in partition
            // IDs and whether the include variant of the URL is used; the unfiltered pass runs
            // first, then deleted, then spam.
            var downloadGroups = new List<Tuple<string, Dictionary<long, NamedArray>, string, bool>>();
            downloadGroups.Add(new Tuple<string, Dictionary<long, NamedArray>, string, bool>(null, targetTicketsRemaining, "remaining", true));
            downloadGroups.Add(new Tuple<string, Dictionary<long, NamedArray>, string, bool>("filter=deleted&", targetTicketsDeleted, "deleted", false));
            downloadGroups.Add(new Tuple<string, Dictionary<long, NamedArray>, string, bool>("filter=spam&", targetTicketsSpam, "spam", false));
            // Used only to spread disk-cache age limits over a range of days.
            var random = new Random();

            // Counts requests that bypassed both caches; it is not reset between passes, so the
            // check after each pass counts fresh requests of that pass and all earlier ones.
            var totalDownloaded = 0;

            foreach (var downloadGroup in downloadGroups)
            {
                // The GRP- name serves as the partition ID for log entries and traces of this
                // pass.
                var downloadGroupName = "GRP-" + downloadGroup.Item3;

                var targetTickets = downloadGroup.Item2;
                
                var downloadGroupUrlPrefix = downloadGroup.Item1;
                var urlPrefix = downloadGroupUrlPrefix;
                
                // Only the tuple's fourth item decides whether the URL carries the include
                // parameter.
                var urlRetrieveIncrementallyPagedForDownloadGroup = downloadGroup.Item4
                    ? urlRetrieveIncrementallyPaged
                    : urlRetrieveIncrementallyPagedWithoutStats;
                
                // For the unfiltered pass the prefix is null, and String.Replace with a null
                // replacement removes the placeholder, so the query starts directly with per_page.
                urlRetrieveIncrementallyPagedForDownloadGroup = urlRetrieveIncrementallyPagedForDownloadGroup.Replace("{url_prefix}", urlPrefix);

                // Every pass starts at the Unix epoch floored with jrv, so its first request
                // always lands in the oldest cache-age branch.
                var startingPointForDownloadGroup = ExtensionMethods.Floor(DataUtility.StartOfUnixEpochUtc, jrv);

                var page = 1;

                // The options are cloned per pass, so cache flags changed in the loop never reach
                // the caller's executionOptions or another pass. The memory cache stays off and
                // the disk cache is tuned per request.
                var executionOptionsForDownloadGroup = executionOptions?.Clone(gs, executionOptions) ?? new ExecutionOptions(nameof(GetDataForAddedApplicationTableTicketsIncremental));
                executionOptionsForDownloadGroup.RetrieveFromHttpMemoryCache = false;
                executionOptionsForDownloadGroup.StoreInHttpMemoryCache = false;
                executionOptionsForDownloadGroup.RetrieveFromDiskCache = true;
                executionOptionsForDownloadGroup.StoreInDiskCache = true;

                // Once set, forceRefresh makes every later request of this pass bypass the disk
                // cache. forceRefreshCold records that at least one such fresh request happened,
                // which is the condition for ending on a short page.
                var forceRefresh = false;
                var forceRefreshCold = false;

                bool moreNeeded;

                do
                {
                    // A new entry per request, added to jru before the download with
                    // OperationSucceeded false; if an exception escapes, the entry stays in that
                    // state.
                    var downloadLogEntry = new DownloadLogEntry();
                    downloadLogEntry.PartitionId = downloadGroupName;
                    downloadLogEntry.StartingPoint = startingPointForDownloadGroup;
                    downloadLogEntry.InvocationId = invocationId;
                    downloadLogEntry.ProviderUrl = null;
                    downloadLogEntry.OperationSucceeded = false;
                    downloadLogEntry.TableName = objectDefinition.TableName; // Remaining and deleted share name!

                    // jru is an instance field, so adds are serialized under its own lock.
                    lock (jru)
                    {
                        jru.Add(
                            downloadLogEntry
                        );
                    }

                    downloadLogEntry.DownloadStartTime = DateTime.UtcNow;

                    // A forced refresh wins. Otherwise the branch depends on how far back the
                    // starting point lies: more than 90 days, more than 7 days, or within the last
                    // 7 days.
                    if (forceRefresh)
                    {
                        executionOptionsForDownloadGroup.RetrieveFromDiskCache = false;
                        executionOptionsForDownloadGroup.RetrieveFromDiskCacheMaxAgeSec = 0;

                        forceRefreshCold = true;

                        DraritixTrace.WriteLine(gs, executionOptions, $"Forced fetching tickets from Freshdesk API Server for group '{downloadGroupName}'.", "itgenfpr134"
                            , urlProvider: fullyQualifiedName
                            , partitionId: downloadGroupName
                        );
                    }
                    else
                    {
                        // Starting points older than 90 days accept a disk copy 70 to 99 days old;
                        // for 80 days that is 80 × 24 × 3600 = 6,912,000 seconds.
                        if (startingPointForDownloadGroup < DateTime.UtcNow.AddDays(-90))
                        {
                            var cacheAgesDays = random.Next(70, 100);

                            executionOptionsForDownloadGroup.RetrieveFromDiskCache = true;
                            executionOptionsForDownloadGroup.RetrieveFromDiskCacheMaxAgeSec = cacheAgesDays * 24 * 3600;

                            DraritixTrace.WriteLine(gs, executionOptions, $"Fetching cold tickets from disk cache for group '{downloadGroupName}'.", "itgenfpr135"
                                , urlProvider: fullyQualifiedName
                                , requestCount: cacheAgesDays
                                , partitionId: downloadGroupName
                            );
                        }
                        else if (startingPointForDownloadGroup < DateTime.UtcNow.AddDays(-7))
                        {
                            // Between 7 and 90 days back, a disk copy 7 to 9 days old is accepted.
                            var cacheAgesDays = random.Next(7, 10);

                            executionOptionsForDownloadGroup.RetrieveFromDiskCache = true;
                            executionOptionsForDownloadGroup.RetrieveFromDiskCacheMaxAgeSec = cacheAgesDays * 24 * 3600;

                            DraritixTrace.WriteLine(gs, executionOptions, $"Fetching hot tickets from disk cache for group '{downloadGroupName}'.", "itgenfpr136"
                                , urlProvider: fullyQualifiedName
                                , requestCount: cacheAgesDays
                                , partitionId: downloadGroupName
                            );
                        }
                        else
                        {
                            // Within the last 7 days the disk cache is skipped, and that request
                            // also counts as fresh for ending the pass.
                            executionOptionsForDownloadGroup.RetrieveFromDiskCache = false;
                            executionOptionsForDownloadGroup.RetrieveFromDiskCacheMaxAgeSec = 0;

                            forceRefreshCold = true;

                            DraritixTrace.WriteLine(gs, executionOptions, $"Fetching tickets updated in last {(7):N0} days directly from Freshdesk API Server for group '{downloadGroupName}'.", "itgenfpr137"
                                , urlProvider: fullyQualifiedName
                                , partitionId: downloadGroupName
                            );
                        }
                    }

                    // Records the age limit actually applied; it is zero when the cache is
                    // bypassed.
                    downloadLogEntry.SetCacheMaxAgeSec(executionOptionsForDownloadGroup.RetrieveFromDiskCacheMaxAgeSec);

                    // Latest floored update on this page; it stays at the starting point when the
                    // page is empty, which gives totalSeconds of zero.
                    var lastUpdatedAt = startingPointForDownloadGroup;

                    // Per-page trackers, for update dates and IDs alike: _01 is the first row, _02
                    // the last row, _03Max the largest value and _04Max the smallest value.
                    // _06MinSkipped is the update at row coldPageCount.
                    DateTime? date2_01Min = null;
                    DateTime? date2_02Min = null;
                    DateTime? date2_03Max = null;
                    DateTime? date2_04Max = null;
                    DateTime? date2_06MinSkipped = null;
                    
                    long? lngId2_01Min = null;
                    long? lngId2_02Min = null;
                    long? lngId2_03Max = null;
                    long? lngId2_04Max = null;

                    var totalRows = 0L;
                    var newRows = 0L;
                    var updatedRows = 0L;

                    // Holds each row's update time by position, so one call must yield no more
                    // than pageSize rows.
                    var dateAges = new DateTime[pageSize];

                    // True when neither cache may be read, so the request goes to the Freshdesk
                    // API; only such requests count toward totalDownloaded.
                    var fromCachePage = executionOptionsForDownloadGroup.RetrieveFromDiskCache == false
                                            && executionOptionsForDownloadGroup.RetrieveFromHttpMemoryCache == false;

                    if (fromCachePage)
                    {
                        totalDownloaded++;
                    }

                    ExecutionStatistics executionStatistics;

                    // The page number and starting point are passed apart from the URL template;
                    // executionStatistics reports whether the response came from cache.
                    foreach (var row in GetData(executionOptionsForDownloadGroup, urlRetrieveIncrementallyPagedForDownloadGroup, page, startingPointForDownloadGroup, downloadLogEntry, out executionStatistics, out _))
                    {
                        var id2 = DataUtility.ConvertToLong(gs, executionOptions, row["id"]);

                        if (!id2.HasValue)
                        {
                            throw new DraritixSqlException(gs, executionOptions, "itgenfpr128",
                                "Missing ticket ID value.");
                        }

                        var id = id2.Value;

                        var updatedAt2 = DataUtility.ConvertToDateTime(gs, executionOptions, row["updated_at"]);

                        if (!updatedAt2.HasValue)
                        {
                            throw new DraritixSqlException(gs, executionOptions, "itgenfpr130",
                                "Missing updated at value.");
                        }

                        // Update times are floored with jrv before every comparison, so the
                        // trackers and the starting point share one granularity.
                        var updatedAt = ExtensionMethods.Floor(updatedAt2.Value, jrv);

                        // A ticket already in the dictionary from an earlier page counts as
                        // updated, otherwise as new; the row then replaces any earlier copy.
                        if (targetTickets.ContainsKey(id))
                        {
                            updatedRows++;
                        }
                        else
                        {
                            newRows++;
                        }

                        targetTickets[id] = row;

                        if (updatedAt > lastUpdatedAt)
                        {
                            lastUpdatedAt = updatedAt;
                        }

                        // Overwritten on every row, so after the loop these hold the last row's
                        // values.
                        date2_02Min = updatedAt;
                        lngId2_02Min = id;

                        if (totalRows == 0)
                        {
                            date2_01Min = updatedAt;
                            lngId2_01Min = id;
                        }

                        if (lngId2_03Max == null || id > lngId2_03Max)
                        {
                            lngId2_03Max = id;
                        }

                        if (lngId2_04Max == null || id < lngId2_04Max)
                        {
                            lngId2_04Max = id;
                        }

                        if (date2_03Max == null || updatedAt > date2_03Max)
                        {
                            date2_03Max = updatedAt;
                        }

                        if (date2_04Max == null || updatedAt < date2_04Max)
                        {
                            date2_04Max = updatedAt;
                        }

                        dateAges[totalRows] = updatedAt;

                        if (totalRows == coldPageCount)
                        {
                            date2_06MinSkipped = updatedAt;
                        }

                        totalRows++;
                    }

                    // With ascending order_by=updated_at, the first row must carry the smallest
                    // update and the last row the largest; either mismatch stops the call. On an
                    // empty page all four stay null and both checks pass.
                    if (date2_01Min != date2_04Max)
                    {
                        throw new DraritixSystemException(gs, executionOptions, "itgenfpr151",
                            $"The first last update '{date2_01Min}' is not the minimum last update date '{date2_04Max}'.");
                    }

                    if (date2_02Min != date2_03Max)
                    {
                        throw new DraritixSystemException(gs, executionOptions, "itgenfpr152",
                            $"The first last update '{date2_02Min}' is not the minimum last update date '{date2_03Max}'.");
                    }

                    // FilterIdMax gets the smallest ID and LastIdMax the largest, following the
                    // tracker names; FilterIdMin and LastIdMin get the first and last row's ID.
                    downloadLogEntry.FilterIdMin = lngId2_01Min;
                    downloadLogEntry.LastIdMin = lngId2_02Min;
                    downloadLogEntry.FilterIdMax = lngId2_04Max;
                    downloadLogEntry.LastIdMax = lngId2_03Max;
                    downloadLogEntry.FilterUpdatedMin = date2_01Min;
                    downloadLogEntry.LastUpdatedMin = date2_02Min;
                    downloadLogEntry.FilterUpdatedMax = date2_04Max;
                    downloadLogEntry.LastUpdatedMax = date2_03Max;

                    downloadLogEntry.RowCount = totalRows;
                    downloadLogEntry.NewRowCount = newRows;
                    downloadLogEntry.UpdatedRowCount = updatedRows;

                    // Without statistics from GetData, the entry is marked as not from cache.
                    downloadLogEntry.FromCache = executionStatistics?.FromCache ?? false;
                    downloadLogEntry.FromCacheTime = executionStatistics?.CreationDateUtc;

                    // Seconds from the starting point to the last update; for example, a start at
                    // 10:00 and a last update at 10:20 give 1,200.
                    var totalSeconds = (int)(lastUpdatedAt - startingPointForDownloadGroup).TotalSeconds;
                    int backOffSeconds;

                    if (lastUpdatedAt >= date2Min_01Days)
                    {
                        backOffSeconds = (int)TimeSpan.FromHours(1).TotalSeconds;
                    }
                    else
                    {
                        backOffSeconds = (int)TimeSpan.FromDays(1).TotalSeconds;
                    }

                    // Moves the starting point when the page spans more than the back-off or when
                    // 300 pages have been read from one starting point; otherwise it pages
                    // forward. With 1,200 seconds against a one-hour back-off on page 5, it moves
                    // to page 6.
                    if (page >= 300 || totalSeconds > backOffSeconds)
                    {
                        // Only a full page with tracked dates moves the starting point; a short
                        // page keeps it and only resets page to 1.
                        if (date2_03Max != null
                            && date2_04Max != null

                            && totalRows == pageSize
                        )
                        {
                            // We fetched a full page.
                            // Continue from the last update of this page, rounded down
                            // depending on the range of updates within the page.

                            startingPointForDownloadGroup = lastUpdatedAt;

                            // The wider the page's own update range, the coarser the floor on the
                            // last update: 7 days or more uses jrz, 12 hours jry, 15 minutes jrx,
                            // 120 seconds jrw, otherwise jrv. Flooring backward makes the next
                            // request overlap this page, and the ID-keyed dictionary absorbs the
                            // repeated rows.
                            var dateMinMaxSpan = date2_03Max.Value - date2_04Max.Value;

                            if (dateMinMaxSpan.TotalDays >= 7)
                            {
                                startingPointForDownloadGroup = ExtensionMethods.Floor(startingPointForDownloadGroup, jrz);
                            }
                            else if (dateMinMaxSpan.TotalHours >= 12)
                            {
                                startingPointForDownloadGroup = ExtensionMethods.Floor(startingPointForDownloadGroup, jry);
                            }
                            else if (dateMinMaxSpan.TotalMinutes >= 15)
                            {
                                startingPointForDownloadGroup = ExtensionMethods.Floor(startingPointForDownloadGroup, jrx);
                            }
                            else if (dateMinMaxSpan.TotalSeconds >= 120)
                            {
                                startingPointForDownloadGroup = ExtensionMethods.Floor(startingPointForDownloadGroup, jrw);
                            }
                            else
                            {
                                startingPointForDownloadGroup = ExtensionMethods.Floor(startingPointForDownloadGroup, jrv);
                            }

                            // Limits how far back the floor may go: if it lands before the update
                            // of row coldPageCount, the start is raised to that update floored
                            // with jrv.
                            if (date2_06MinSkipped != null)
                            {
                                if (startingPointForDownloadGroup < date2_06MinSkipped)
                                {
                                    startingPointForDownloadGroup = ExtensionMethods.Floor(date2_06MinSkipped.Value, jrv);
                                }
                            }
                        }

                        // The page is reset whenever this branch runs, even when the starting
                        // point did not change.
                        page = 1;

                        DraritixTrace.WriteLine(gs, executionOptions, 
                            $"Page contains date last updated range {date2_04Max}..{date2_03Max} resulting from starting point {downloadLogEntry.zzFilterUpdatedMin()}. Next call starting point {startingPointForDownloadGroup}. Start at page {page:N0} for group '{downloadGroupName}'.", "itgenfpr138"
                            , urlProvider: fullyQualifiedName
                            , requestCount: page
                            , additionalDetails: $"{lastUpdatedAt}"
                            , partitionId: downloadGroupName
                        );
                        downloadLogEntry.SetRemark("itgenfpr138");
                    }
                    else
                    {
                        // Updates too close together: move to the next page.
                        
                        page++;

                        DraritixTrace.WriteLine(gs, executionOptions,
                            $"Got close together last updated {startingPointForDownloadGroup} and ended at {lastUpdatedAt} ({totalSeconds:N0} seconds). Moving to page {page:N0} for group '{downloadGroupName}'.", "itgenfpr139"
                            , urlProvider: fullyQualifiedName
                            , requestCount: page
                            , additionalDetails: $"{lastUpdatedAt}"
                            , partitionId: downloadGroupName
                        );
                        downloadLogEntry.SetRemark("itgenfpr139");
                    }

                    // A full page means more rows may exist beyond the current starting point and
                    // page.
                    moreNeeded = totalRows == pageSize;

                    if (moreNeeded)
                    {
                        DraritixTrace.WriteLine(gs, executionOptions, $"Need to fetch more rows since the page was completed filled with {pageSize:N0} rows for group '{downloadGroupName}'.", "itgenfpr140"
                            , urlProvider: fullyQualifiedName
                            , additionalDetails: $"{lastUpdatedAt}"
                            , partitionId: downloadGroupName
                        );
                        downloadLogEntry.SetContinuationRemark("itgenfpr140");
                    }
                    else if (!forceRefreshCold)
                    {
                        // A short page served from disk may be stale, so the pass runs again, and
                        // forceRefresh bypasses the cache for every remaining request.
                        forceRefresh = true;
                        moreNeeded = true;

                        DraritixTrace.WriteLine(gs, executionOptions, $"Need to fetch more tickets since the page was not full with {pageSize:N0} tickets. The page from disk cache may miss tickets that a fresh Freshdesk API request would return for group '{downloadGroupName}'.", "itgenfpr141"
                            , urlProvider: fullyQualifiedName
                            , additionalDetails: $"{lastUpdatedAt}"
                            , partitionId: downloadGroupName
                        );
                        downloadLogEntry.SetContinuationRemark("itgenfpr141");
                    }
                    else
                    {
                        // A short page after a fresh request ends the pass.
                        DraritixTrace.WriteLine(gs, executionOptions, $"No need to fetch more tickets since the page was not completed full for group '{downloadGroupName}'.", "itgenfpr142"
                            , urlProvider: fullyQualifiedName
                            , additionalDetails: $"{lastUpdatedAt}"
                            , partitionId: downloadGroupName
                        );
                        downloadLogEntry.SetContinuationRemark("itgenfpr142");
                    }

                    // FirstRowLastAtFilter records the starting point the next request will use.
                    downloadLogEntry.DownloadEndTime = DateTime.UtcNow;
                    downloadLogEntry.FirstRowLastAtFilter = startingPointForDownloadGroup;
                    downloadLogEntry.OperationSucceeded = true;
                }
                while (moreNeeded);

                DraritixTrace.WriteLine(gs, executionOptions, $"Return {targetTickets.Count:N0} tickets for group '{downloadGroupName}'.", "itgenfpr143"
                    , urlProvider: fullyQualifiedName
                    , requestCount: targetTickets.Count
                    , partitionId: downloadGroupName
                );

                // Thrown after a pass when no request so far has bypassed both caches.
                if (totalDownloaded == 0)
                {
                    throw new DraritixSystemException(gs, executionOptions, "itgenfpr150",
                     $"No fresh data was downloaded for '{downloadGroupName}'.");
                }
            }

            // The returned queries are lazy, so the predicates run against the dictionaries only
            // when the caller enumerates. With both other dictionaries holding entries, the
            // remaining tickets pass through SelectKeyNotInDeletedOrSpam and then
            // SelectKeyNotInRemaining.
            if (targetTicketsDeleted.Any() && targetTicketsSpam.Any())
            {
                return targetTicketsRemaining
                        .Where(SelectKeyNotInDeletedOrSpam)
                        .Where(SelectKeyNotInRemaining)
                        .Select(v => v.Value);
            }

            // Only deleted entries exist, so SelectKeyNotInDeleted alone filters the remaining
            // tickets.
            if (targetTicketsDeleted.Any())
            {
                return targetTicketsRemaining
                        .Where(SelectKeyNotInDeleted)
                        .Select(v => v.Value);
            }

            // Only spam entries exist, so SelectKeyNotInSpam alone filters the remaining tickets.
            if (targetTicketsSpam.Any())
            {
                return targetTicketsRemaining
                        .Where(SelectKeyNotInSpam)
                        .Select(v => v.Value);
            }

            // Neither filtered dictionary has entries, so the unfiltered tickets are returned as
            // they stand.
            return targetTicketsRemaining.Values;
        }
    }
}
