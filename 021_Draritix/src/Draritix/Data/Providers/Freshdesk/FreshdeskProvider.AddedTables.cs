/*
 * Serves two added tables through the provider's table hook and passes every other table to the
 * base class. For the incremental ticket table it pages through the Freshdesk ticket list three
 * times: unfiltered, deleted only and spam only. Each pass keeps an updated_since window and a
 * page number, moving the window forward by the update times it has seen. It chooses per page
 * whether disk-cached answers may be used, depending on how old the window start is. Every page
 * request is logged as a DownloadLogEntry in the shared requestHistory. The deleted and spam sets
 * are then taken out of the unfiltered set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Discretion;

namespace Draritix.Data.Providers.Freshdesk;

public partial class FreshdeskProvider : Draritix.Data.Providers.OData.JsonProviderFromHttpBase, IFileManagementProvider
{
  #region Implementation of application tables.

  /// <summary>
  /// Picks the data source by table name, ignoring case; any other table goes to the base with the
  /// original partition code rather than the validated partition.
  /// </summary>
  protected override IEnumerable<NamedArray> GetDataForAddedApplicationTables(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection allFields,
        string partitionCodeToQuery,
        QueryObject queryObject, ParameterList parameters,
        HashSet<string> selectFields,
        NamedArrayPool namedArrayPool,
        SparseArrayPool sparseArrayPool
    )
  {
    var partition =
                ValidatePartitionUse(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    partitionCodeToQuery,
                    objectDefinition,
                    queryObject,
                    parameters,
                    true
                );
    
    // A single instance is passed down to every page request of the chosen table.
    var additionalResultInformation = new AdditionalResultInformation();

    if (String.Equals(objectDefinition.TableName, IncrementalTicketsResource, StringComparison.OrdinalIgnoreCase))
    {
      return
          GetIncrementalTickets(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                allFields,
                partition,
                parameters,
                additionalResultInformation,
                namedArrayPool
          );
    }

    if (String.Equals(objectDefinition.TableName, IncrementalStatisticsResource, StringComparison.OrdinalIgnoreCase))
    {
      return
          EnumerateDownloadLog(
                owner,
                executionOptions,
                objectDefinition,
                allFields,
                partition,
                parameters,
                additionalResultInformation,
                namedArrayPool
          );
    }
    
    return
        base.GetDataForAddedApplicationTables(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            allFields,
            partitionCodeToQuery,
            queryObject,
            parameters,
            selectFields,
            namedArrayPool,
            sparseArrayPool
            );
  }

  /// <summary>
  /// Random.Shared.Next excludes max, so RandomBetween(70, 100) yields 70 to 99.
  /// </summary>
  static int RandomBetween(int min, int max)
  {
    return
        Random.Shared.Next(min, max);
  }

  /// <summary>
  /// Retrieve tickets incrementally by last update, leaving out deleted and spam tickets.
  /// </summary>
  IEnumerable<NamedArray> GetIncrementalTickets(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection allFields,
      Partition partition,
      ParameterList parameters,
      AdditionalResultInformation additionalResultInformation,
      NamedArrayPool namedArrayPool
      )
  {
    // Used only to tag the trace lines written below.
    var fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
    // One version 7 UUID per call, stored as TrackingId on every log entry, so all pages of one
    // run share it.
    var clientRequestId = Uuid7Utility.CreateNew();
    var allFieldTypes = ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, allFields);
    var pageSize = GetCalculatedPageSize(owner, executionOptions);
    // Index of the row whose update time sets the lower limit for the next window start; a page
    // size of 100 gives 50, and 101 also gives 50.
    var halfPageSize = (int)(pageSize * 0.5);

    // Irrelevant for most cases, but otherwise fetches too much.
    var minimumUpdatedAt = ExtensionMethods.Floor(DateTime.UtcNow, oneDay).AddDays(-30);

    // Keyed by ticket id, so a ticket returned again by an overlapping window replaces its older
    // row instead of adding a second one.
    var rowsRemainingTickets = new Dictionary<long, NamedArray>(10000);
    
    // Is a ticket deleted or spam does not need additional information from Freshdesk. So 
    // no stats and conversations possible for deleted/spam tickets has to be requested.
    var rowsDeletedTickets = new Dictionary<long, NamedArray>(1000);
    var rowsSpamTickets = new Dictionary<long, NamedArray>(1000);

    // Doubled braces leave literal placeholders such as {page}, filled later by Replace, while the
    // page size is fixed now; this template also asks for the stats sub-resource.
    var yetOtherUrlTemplate =
        $"/tickets?{{url_prefix}}per_page={pageSize}&page={{page}}&updated_since={{updated_since}}&order_by=updated_at&order_type=asc"
        + $"&include="
        + "stats"
        ;

    var urlTemplate =
        $"/tickets?{{url_prefix}}per_page={pageSize}&page={{page}}&updated_since={{updated_since}}&order_by=updated_at&order_type=asc";

    // Each entry holds the URL filter prefix, the dictionary that receives the group's rows, the
    // code used in logs and whether stats are requested; only the unfiltered group requests stats.
    List<Tuple<string, Dictionary<long, NamedArray>, string, bool>> prefixTargetRowsDictionaries =
        [
            new(null, rowsRemainingTickets, "remaining", true),
            new("filter=deleted&", rowsDeletedTickets, "deleted", false),
            new("filter=spam&", rowsSpamTickets, "spam", false),
        ];

    // Declared outside the group loop, so it counts across all three groups and is raised at most
    // once, on the first request made without any cache.
    var cacheSetCount = 0;

    foreach (var
               (
               filterGroupPart,
               rowsDictionary,
               filterGroupCode,
               includeStatisticsSubResource
               )
               in
               prefixTargetRowsDictionaries
            )
    {
      // For example, the deleted group logs as GRP-deleted.
      var fetchGroup = $"GRP-{filterGroupCode}";

      // /api/v2/tickets?per_page=100&page=3&updated_since=2000-01-01T01:01:01&order_by=updated_at&order_type=asc

      var partitionFetchStart = ExtensionMethods.Floor(DataUtility.StartOfUnixEpochUtc, oneSecond);

      // Replace with a null new value removes the placeholder, so the unfiltered group gets
      // "/tickets?per_page=..." and the deleted group gets "/tickets?filter=deleted&per_page=...".
      var url = (includeStatisticsSubResource ? yetOtherUrlTemplate : urlTemplate).Replace("{url_prefix}", filterGroupPart);
      var page = 1;

      // Row count of the current page; comparing it with pageSize decides whether another request
      // follows.
      long numberOfRows;

      // Page requests receive this per-group options object, whose cache flags change on every
      // page, while trace lines keep using executionOptions.
      var executionOptionsTickets = executionOptions.Clone(owner, executionOptions, "GetDataForAddedApplicationTableTicketsIncremental");

      // The memory cache stays off for the whole group; the disk cache flags set here are replaced
      // on every pass by the branch below.
      executionOptionsTickets.RetrieveFromHttpMemoryCache = false;
      executionOptionsTickets.StoreInHttpMemoryCache = false;
      executionOptionsTickets.RetrieveFromDiskCache = true;
      executionOptionsTickets.StoreInDiskCache = true;

      // fetchNew records that some page of this group came straight from the API; the group can
      // only finish once it is true.
      var fetchNew = false;
      // Set once a short page came from the disk cache, and never cleared within the group, so
      // every later page in the group also skips the cache.
      var forceFreshDataFetch = false;

      // Loop over all result pages.
      bool itHasToBeRepeated;

      do
      {
        // NextResponseAt holds the updated_since used for this page; IsFlagged stays false until
        // the page has been fully handled.
        var performanceCall =
            new DownloadLogEntry
            {
                Description2 = fetchGroup,
                NextResponseAt = partitionFetchStart,
                TrackingId = clientRequestId,
                Subject = null,
                IsFlagged = false,
                TicketType = objectDefinition.TableName,
            };

        // The entry is added to the shared history before the request and filled in afterwards,
        // outside the lock.
        lock (requestHistory)
        {
          requestHistory.Add(performanceCall);
        }

        // Holds the request start time; FirstRespondedAt below holds its end.
        performanceCall.DueByAt = DateTime.UtcNow;

        numberOfRows = 0;

        // The cache age allowed depends on the window start. A start 200 days back allows cached
        // pages up to 70 to 99 days old, a start 20 days back allows 7 to 9 days, and a start
        // within the last 7 days always queries the API. The first window starts at the Unix
        // epoch, so it takes the cold branch.
        if (forceFreshDataFetch)
        {
          executionOptionsTickets.RetrieveFromDiskCache = false;
          executionOptionsTickets.RetrieveFromDiskCacheMaxAgeSec = 0;
          fetchNew = true;
          
          DraritixTrace.WriteLine(owner, executionOptions, $"Forced fetching tickets from Freshdesk API Server for group '{fetchGroup}'.", "itgenfpr134", LoggingLevel.Info, null, null, null, null, null, null, fullQualifiedName, null, null, null, fetchGroup);
        }
        else if (partitionFetchStart < DateTime.UtcNow.AddDays(-90))
        {
          // A new random limit is drawn for each page, so the limit differs between pages and
          // between runs.
          var forstdays = RandomBetween(70, 100);
          executionOptionsTickets.RetrieveFromDiskCache = true;
          executionOptionsTickets.RetrieveFromDiskCacheMaxAgeSec = forstdays * 24 * 3600;

          DraritixTrace.WriteLine(owner, executionOptions, $"Fetching cold tickets from disk cache for group '{fetchGroup}'.", "itgenfpr135", LoggingLevel.Info, null, null, null, forstdays, null, null, fullQualifiedName, null, null, null, fetchGroup);
        }
        else if (partitionFetchStart < DateTime.UtcNow.AddDays(-7))
        {
          var days = RandomBetween(7, 10);
          executionOptionsTickets.RetrieveFromDiskCache = true;
          executionOptionsTickets.RetrieveFromDiskCacheMaxAgeSec = days * 24 * 3600;

          DraritixTrace.WriteLine(owner, executionOptions, $"Fetching hot tickets from disk cache for group '{fetchGroup}'.", "itgenfpr136", LoggingLevel.Info, null, null, null, days, null, null, fullQualifiedName, null, null, null, fetchGroup);

        }
        else
        {
          executionOptionsTickets.RetrieveFromDiskCache = false;
          executionOptionsTickets.RetrieveFromDiskCacheMaxAgeSec = 0;
          fetchNew = true;

          DraritixTrace.WriteLine(owner, executionOptions, $"Fetching tickets updated in last {7:N0} days directly from Freshdesk API Server for group '{fetchGroup}'.", "itgenfpr137", LoggingLevel.Info, null, null, null, null, null, null, fullQualifiedName, null, null, null, fetchGroup);
        }

        // Stores the allowed cache age in seconds, or 0 when the API is queried directly.
        performanceCall.GroupId = executionOptionsTickets.RetrieveFromDiskCacheMaxAgeSec;

        // Tracks the latest update time seen on this page, starting at the window start.
        var maxResultDateTime = partitionFetchStart;

        DateTime? firstLastUpdate = null;
        DateTime? currentLastLastUpdate = null;
        DateTime? pageLastUpdateMin = null;
        DateTime? pageLastUpdateMax = null;
        DateTime? maxLastUpdateDateTime = null;
        long? mixPageId = null;
        long? idLastUpdate = null;
        long? pageMinId = null;
        long? pageMaxId = null;
        var insert = 0L;
        var update = 0L;
        // One slot per row, indexed by position on the page.
        var resultDates = new DateTime[pageSize];
        
        // The first page in this run fetched without any cache raises the counter checked after
        // each group.
        if (cacheSetCount == 0 &&
            false == executionOptionsTickets.RetrieveFromDiskCache &&
            false == executionOptionsTickets.RetrieveFromHttpMemoryCache)
        {
          cacheSetCount++;
        }

        ExecutionStatistics fetchresult;

        foreach (var formalRow in FetchPage(executionOptionsTickets, url, page, partitionFetchStart, performanceCall, out fetchresult, out var problemCall))
        {
          // Every row must carry an id and an updated_at; a row missing either aborts the whole
          // table read with a translated error.
          var aid =
              DataUtility.ConvertToLong(owner, executionOptions, formalRow["id"]);

          if (!aid.HasValue)
          {
            throw new DraritixSqlException(owner, executionOptions, "itgenfpr128", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_fpr128_msg"));
          }

          var lastUpdated =
              DataUtility.ConvertToDateTime(owner, executionOptions, formalRow["updated_at"]);

          if (!lastUpdated.HasValue)
          {
            throw new DraritixSqlException(owner, executionOptions, "itgenfpr130", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_fpr130_msg"));
          }

          // Whole seconds keep the comparisons and the next updated_since on the same scale.
          var lastUpdatedFloor = ExtensionMethods.Floor(lastUpdated.Value, oneSecond);

          // An id already present means an earlier page or window of this group returned the
          // ticket.
          if (rowsDictionary.ContainsKey(aid.Value))
          {
            update += 1;
          }
          else
          {
            insert += 1;
          }

          rowsDictionary[aid.Value] = formalRow;

          if (lastUpdatedFloor > maxResultDateTime)
          {
            maxResultDateTime = lastUpdatedFloor;
          }

          currentLastLastUpdate = lastUpdatedFloor;
          idLastUpdate = aid;

          // The first row's id and time are recorded so they can be checked against the page
          // minimum below.
          if (numberOfRows == 0)
          {
            firstLastUpdate = lastUpdatedFloor;
            mixPageId = aid;
          }

          if (pageMinId == null || pageMinId > aid)
          {
            pageMinId = aid;
          }

          if (pageMaxId == null || pageMaxId < aid)
          {
            pageMaxId = aid;
          }

          if (pageLastUpdateMin == null || pageLastUpdateMin > lastUpdatedFloor)
          {
            pageLastUpdateMin = lastUpdatedFloor;
          }

          if (pageLastUpdateMax == null || pageLastUpdateMax < lastUpdatedFloor)
          {
            pageLastUpdateMax = lastUpdatedFloor;
          }

          resultDates[numberOfRows] = lastUpdatedFloor;

          // The time of the row at halfPageSize, e.g. the 51st row of a 100-row page, becomes the
          // lower limit for the next window start.
          if (numberOfRows == halfPageSize)
          {
            maxLastUpdateDateTime = lastUpdatedFloor;
          }

          numberOfRows++;
        }

        // The URL asks for ascending updated_at order, so the first row must have the earliest
        // time and the last row the latest. An empty page leaves both sides null and passes the
        // check.
        if (firstLastUpdate != pageLastUpdateMin)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenfpr151", $"The first last update '{firstLastUpdate}' is not the minimum last update date '{pageLastUpdateMin}'.");
        }

        if (currentLastLastUpdate != pageLastUpdateMax)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenfpr152", $"The first last update '{currentLastLastUpdate}' is not the minimum last update date '{pageLastUpdateMax}'.");
        }

        // Copies the page figures into the log entry; TotalSize holds updates, AttachmentCount
        // holds inserts and IsDeleted records whether the answer came from cache.
        performanceCall.ForumId = mixPageId;
        performanceCall.ParentId = idLastUpdate;
        performanceCall.AgentId = pageMinId;
        performanceCall.ProductId = pageMaxId;
        performanceCall.CreatedAt = firstLastUpdate;
        performanceCall.UpdatedAt = currentLastLastUpdate;
        performanceCall.ResolvedAt = pageLastUpdateMin;
        performanceCall.ClosedAt = pageLastUpdateMax;
        performanceCall.ConversationCount = numberOfRows;
        performanceCall.TotalSize = update;
        performanceCall.AttachmentCount = insert;
        performanceCall.IsDeleted = fetchresult?.FromCache ?? false;
        performanceCall.SyncedAt = fetchresult?.CreationDateUtc;

        // Span from the window start to the newest row, e.g. a start of 10:00:00 and a newest row
        // at 11:30:00 give 5400 seconds.
        var runTime = maxResultDateTime - partitionFetchStart;
        var runTimeSeconds = (int)runTime.TotalSeconds;
        
        // Windows reaching into the last 30 days move on after one hour of span, older ones after
        // one day.
        var minimumResultDateTimeForLowerSecondStap =
            maxResultDateTime >= minimumUpdatedAt
                ? 3600
                : 24 * 3600;

        // With the 5400 seconds above and the one-hour limit, the next request starts a new window
        // at page 1. A span of 2400 seconds instead keeps the same updated_since and asks for the
        // next page; page 300 also forces a new window.
        if (page >= 300 || runTimeSeconds > minimumResultDateTimeForLowerSecondStap)
        {
          // The window start only moves when the page was full; a short page leaves it unchanged.
          if (pageLastUpdateMax != null && pageLastUpdateMin != null && numberOfRows == pageSize)
          {
            partitionFetchStart = maxResultDateTime;
            
            // A wider spread of times on the page allows a coarser start. For example, rows from
            // 10:00:00 to 10:03:30 span 210 seconds, so a newest time of 10:03:32 is floored to
            // 10:03:30. Rows from that second onward are requested again, and the id dictionary
            // absorbs the repeats.
            var newStep = pageLastUpdateMax.Value - pageLastUpdateMin.Value;

            if (newStep.TotalDays >= 7)
            {
              partitionFetchStart = ExtensionMethods.Floor(partitionFetchStart, oneDay);
            }
            else if (newStep.TotalHours >= 12)
            {
              partitionFetchStart = ExtensionMethods.Floor(partitionFetchStart, halfDayRoundingStep);
            }
            else if (newStep.TotalMinutes >= 15)
            {
              partitionFetchStart = ExtensionMethods.Floor(partitionFetchStart, oneMinute);
            }
            else if (newStep.TotalSeconds >= 120)
            {
              partitionFetchStart = ExtensionMethods.Floor(partitionFetchStart, fiveSeconds);
            }
            else
            {
              partitionFetchStart = ExtensionMethods.Floor(partitionFetchStart, oneSecond);
            }


            // Keeps the start no earlier than the middle row's time, so the next window skips at
            // least the first half of this page. In the example, a middle row at 10:03:31 moves
            // the start to 10:03:31.
            if (maxLastUpdateDateTime.HasValue && partitionFetchStart < maxLastUpdateDateTime)
            {
              partitionFetchStart = ExtensionMethods.Floor(maxLastUpdateDateTime.Value, oneSecond);
            }
          }

          page = 1;

          DraritixTrace.WriteLine(owner, executionOptions, $"Page contains date last updated range {pageLastUpdateMin}..{pageLastUpdateMax} resulting from starting point {performanceCall.NextResponseAt}. Next call starting point {partitionFetchStart}. Start at page {page:N0} for group '{fetchGroup}'.", "itgenfpr274", LoggingLevel.Info, null, $"{maxResultDateTime}", null, page, null, null, fullQualifiedName, null, null, null, fetchGroup);

          performanceCall.Tags = "itgenfpr138";
        }
        else
        {
          page++;

          DraritixTrace.WriteLine(owner, executionOptions, $"Got close together last updated {partitionFetchStart} and ended at {maxResultDateTime} ({runTimeSeconds:N0} seconds). Moving to page {page:N0} for group '{fetchGroup}'.", "itgenfpr275", LoggingLevel.Info, null, $"{maxResultDateTime}", null, page, null, null, fullQualifiedName, null, null, null, fetchGroup);

          performanceCall.Tags = "itgenfpr139";
        }

        itHasToBeRepeated =
            false;

        // A full page always asks for more. A short page from cache is fetched again, this time
        // from the API. Only a short page fetched freshly ends the group.
        if (numberOfRows == pageSize)
        {
          itHasToBeRepeated =
              true;

          DraritixTrace.WriteLine(owner, executionOptions, $"Need to fetch more rows since the page was completed filled with {pageSize:N0} rows for group '{fetchGroup}'.", "itgenfpr276", LoggingLevel.Info, null, $"{maxResultDateTime}", null, pageSize, null, null, fullQualifiedName, null, null, null, fetchGroup);

          performanceCall.Source = "itgenfpr140";
        }
        else
        {
          if (!fetchNew)
          {
            forceFreshDataFetch =
                true;

            itHasToBeRepeated =
                true;

            DraritixTrace.WriteLine(owner, executionOptions, $"Need to fetch more tickets since the page was not full with {pageSize:N0} tickets. The page from disk cache may miss tickets that a fresh Freshdesk API request would return for group '{fetchGroup}'.", "itgenfpr277", LoggingLevel.Info, null, $"{maxResultDateTime}", null, null, null, null, fullQualifiedName, null, null, null, fetchGroup);

            performanceCall.Source = "itgenfpr141";
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"No need to fetch more tickets since the page was not completed full for group '{fetchGroup}'.", "itgenfpr278", LoggingLevel.Info, null, $"{maxResultDateTime}", null, null, null, null, fullQualifiedName, null, null, null, fetchGroup);

            performanceCall.Source = "itgenfpr142";
          }
        }

        // Stores the end time and the next window start, then sets IsFlagged to mark the entry as
        // complete.
        performanceCall.FirstRespondedAt = DateTime.UtcNow;
        performanceCall.EscalatedAt = partitionFetchStart;
        performanceCall.IsFlagged = true;
      }
      while (itHasToBeRepeated);

      DraritixTrace.WriteLine(owner, executionOptions, $"Return {rowsDictionary.Count:N0} tickets for group '{fetchGroup}'.", "itgenfpr143", LoggingLevel.Info, null, null, null, rowsDictionary.Count, null, null, fullQualifiedName, null, null, null, fetchGroup);

      // Raises an error when no page in this run so far has been fetched without cache.
      if (cacheSetCount == 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenfpr150", $"No fresh data was downloaded for '{fetchGroup}'.");
      }
    }

    // Rows of the unfiltered group whose ids also appear in the deleted or spam group are left
    // out. The result is a lazy query over the dictionaries.
    if (rowsDeletedTickets.Any() && rowsSpamTickets.Any())
    {
      return rowsRemainingTickets.Where(kvp => !rowsDeletedTickets.ContainsKey(kvp.Key)).Where(kvp => !rowsSpamTickets.ContainsKey(kvp.Key)).Select(kvp => kvp.Value);
    }

    if (rowsDeletedTickets.Any())
    {
      // The spam set is empty on this branch, so the test keeps exactly the rows that are not
      // deleted.
      return rowsRemainingTickets.Where(kvp => rowsSpamTickets.ContainsKey(kvp.Key) || !rowsDeletedTickets.ContainsKey(kvp.Key)).Select(kvp => kvp.Value);
    }

    if (rowsSpamTickets.Any())
    {
      return rowsRemainingTickets.Where(kvp => !rowsSpamTickets.ContainsKey(kvp.Key)).Select(kvp => kvp.Value);
    }

    // With no deleted or spam tickets found, the unfiltered rows are returned as they are.
    return rowsRemainingTickets.Values;

    // One page of the tickets updated since the moment given, as the template asks for it, read as the base reads a page
    // (every column, the rows at the base path of the table), with the statistics of the request and the error
    // instructions of its answer; the caller fills the entry of the page in the request history.
    List<NamedArray> FetchPage(ExecutionOptions pageExecutionOptions, string pageUrlTemplate, int pageNumber, DateTime updatedSince, DownloadLogEntry logEntry, out ExecutionStatistics pageStatistics, out ODataErrorProcessingInstructions errorProcessingInstructions)
    {
      // Seeded with the page number and passed by reference to the base reader, which may change
      // it; the value is not used afterwards.
      int pagesRetrieved = pageNumber;
      long rowsRetrieved = 0;
      var pageRows = new List<NamedArray>(pageSize);
      // For example, page 3 of the deleted group becomes
      // "/tickets?filter=deleted&per_page=100&page=3&updated_since=" followed by the URL-encoded
      // RFC 3339 UTC time.
      var pageUrl = pageUrlTemplate
          .Replace("{page}", $"{pageNumber}")
          .Replace("{updated_since}", HttpHelper.UrlEncode(owner, executionOptions, DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, updatedSince)));

      // The as cast gives a null base path when the definition is not an OData one, and
      // partition?.Code gives null without a partition. Rows are added to pageRows, and the
      // statistics and error instructions come back through the out parameters.
      GetAndReadTextFromServiceResponse(owner, pageExecutionOptions, sqlExecutionStep, pageRows, (objectDefinition as ODataObjectDefinition)?.BasePath, allFieldTypes, pageUrl, partition?.Code, objectDefinition, allFields, null, null, ref pagesRetrieved, ref rowsRetrieved, additionalResultInformation, null, true, false, null, out pageStatistics, out errorProcessingInstructions, namedArrayPool);

      return pageRows;
    }
  }

  #endregion
}
