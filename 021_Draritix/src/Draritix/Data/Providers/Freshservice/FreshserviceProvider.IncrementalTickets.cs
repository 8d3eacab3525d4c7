/*
 * Reads all Freshservice tickets by paging through them in ascending updated_at order, once for
 * every ticket and once each for deleted and spam tickets. Each page is requested through a URL
 * template with the updated_since and page placeholders filled in, and disk caching is allowed for
 * older pages. Each page request is logged as an audit entry in the shared fetchLog. The rows are
 * kept in one dictionary per group, keyed by ticket id, so a ticket seen on more than one page
 * keeps its latest state. The all-tickets group is returned with ids from the deleted and spam
 * groups filtered out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Discretion;
using global::Draritix.Basics;
using Draritix.Data.Providers.OData;
using LoggingLevel = Draritix.Basics.LoggingLevel;

namespace Draritix.Data.Providers.Freshservice
{
  public partial class FreshserviceProvider : JsonProviderFromHttpBase
  {
    /// <summary>
    /// Returns ticket rows for the table; the result is a deferred query over the dictionaries
    /// filled here, or their value collection, so it is only evaluated when the caller enumerates
    /// it.
    /// </summary>
    private IEnumerable<NamedArray> GetTicketsIncremental(
      GlobalState context,
      ExecutionOptions options,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition tableDefinition,
      JsonDatabaseColumnDefinitionCollection columns,
      Partition partition,
      ParameterList parameters,
      AdditionalResultInformation AdditionalInformation,
      NamedArrayPool namedArrayPool)
    {
      var tableFullName = tableDefinition.GetFullQualifiedName(context, options, sqlExecutionStep);

      // One UUIDv7 for the whole call, stored as AuditId in every audit entry so all page requests
      // of this load can be grouped.
      var idCacheLoad = Uuid7Utility.CreateNew();
      var columnInformations =
        ParameterTreeBuilder.GetJsonWalkInfoList(context, options, columns);

      var pageSize = GetCalculatedPageSize(context, options);
      // Row index at which the middle of a full page is sampled; for a page size of 100 this is
      // 50, the 51st row.
      var fetchSizeToCompensateDeleteAndSpam = (int)(pageSize * 0.5);

      // now is floored with weekRounding and is used only to derive the 30-day boundary that picks
      // the allowed time window per page.
      var now = ExtensionMethods.Floor(DateTime.UtcNow, weekRounding);
      // Older than 30 days in cache.
      var normalCacheStaleMaximumInclusive = now.AddDays(-30);

      var rowsTickets = new Dictionary<long, NamedArray>(10000);
      var rowsDeletedTickets = new Dictionary<long, NamedArray>(1000);
      var rowsSpamTickets = new Dictionary<long, NamedArray>(1000);
      // The doubled braces stay literal in the interpolated string, so {url_prefix}, {page} and
      // {updated_since} remain placeholders while the page size is filled in now.
      var urlTicketsRetrieveStatistics = $"/tickets?{{url_prefix}}per_page={pageSize}&page={{page}}&updated_since={{updated_since}}&order_by=updated_at&order_type=asc&include=stats";
      var urlTicketsNoStatistics        = $"/tickets?{{url_prefix}}per_page={pageSize}&page={{page}}&updated_since={{updated_since}}&order_by=updated_at&order_type=asc";

      // Each tuple holds the URL filter prefix, the dictionary that collects that group's rows,
      // the group label for logs and audit, and whether ticket statistics are requested; a null
      // prefix makes string.Replace remove the {url_prefix} placeholder.
      var filtersAndObjects = 
        new List<Tuple<string, Dictionary<long, NamedArray>, string, bool>>
        {
          // No filter; all remaining tickets.
          new(null, rowsTickets, "remaining", true),
          new("filter=deleted&", rowsDeletedTickets, "deleted", false),
          new("filter=spam&", rowsSpamTickets, "spam", false)
        };

      // Set to a value > 0 when pages are requested fresh from the Freshservice API.
      var retrievedFreshDataCount = 0;

      // Groups run one after another; all state declared inside this loop starts over for each
      // group, while retrievedFreshDataCount keeps counting across groups.
      foreach (var filterAndObject in filtersAndObjects)
      {
        // Label used as ProviderTableName in the audit entries and in every trace line of this
        // group.
        var groupShort = $"GRP-{filterAndObject.Item3}";
        var rowsSub = filterAndObject.Item2;
        var urlTicketsPattern = (filterAndObject.Item4 ? urlTicketsRetrieveStatistics : urlTicketsNoStatistics).Replace("{url_prefix}", filterAndObject.Item1);

        // Used only in the trace text; the 7-day boundary that decides a fresh fetch is written
        // directly in the condition below.
        var minimumStartingPointToFetchInDays = 7;

        // The first request of each group starts at the Unix epoch, so it covers every ticket, and
        // its age sends it to the cold disk-cache branch.
        var startOfUnixEpoch = ExtensionMethods.Floor(DataUtility.StartOfUnixEpochUtc, fineRounding);
        var startingPointLastUpdatedLastDateIncremental = startOfUnixEpoch;
        var initialPageNumber = 1;

        // Per-group options object whose cache flags are changed before each page request; the
        // page fetch gets it next to the original options.
        ExecutionOptions prdaExecutionOptionsPageCache = options.Clone(context, options, "GetDataForAddedApplicationTableTicketsIncremental");

        // Remove options from the incremental calls which are undesirable.
        prdaExecutionOptionsPageCache.RetrieveFromHttpMemoryCache = false;
        prdaExecutionOptionsPageCache.StoreInHttpMemoryCache = false;

        // Prefer the disk cache over the Freshservice API.
        prdaExecutionOptionsPageCache.RetrieveFromDiskCache = true;

        // Store disk cache afterwards since we have the options handy.
        prdaExecutionOptionsPageCache.StoreInDiskCache      = true;

        // freshDataFetched is set once any page of this group went to the API; forceFreshData,
        // once set, stays set for the rest of the group.
        var freshDataFetched = false;
        var forceFreshData = false;
        var fetchMore = false;

        do
        {
          // One audit entry per page request, recording the starting point it used; it is added
          // before the fetch and marked finished at the end of the iteration.
          var parametersAudit = new PendingItem
                                {
                                  ProviderTableName   = groupShort,
                                  ProviderTableDate   = startingPointLastUpdatedLastDateIncremental,
                                  AuditId             = idCacheLoad,
                                  DataCached          = null,
                                  IsFinished          = false,
                                  SchemaName          = tableDefinition.TableName
                                };

          // fetchLog is a provider field, so additions to it are made under a lock on the list
          // itself.
          lock (fetchLog)
          {
            fetchLog.Add(parametersAudit);
          }

          parametersAudit.ExecutionStartDateTime = DateTime.UtcNow;

          long ticketCounts = 0;

          // Picks the cache policy from the starting point: forced refetches and starting points
          // within the last 7 days go to the API, older ones may use the disk cache with a maximum
          // age picked at random.
          if (forceFreshData)
          {
            prdaExecutionOptionsPageCache.RetrieveFromDiskCache = false;
            prdaExecutionOptionsPageCache.RetrieveFromDiskCacheMaxAgeSec = 0;
            freshDataFetched = true;

            DraritixTrace.WriteLine(context, options, $"Forced fetching tickets from Freshservice API Server for group '{groupShort}'.", "itgenfsr134", LoggingLevel.Debug, null, null, null, null, null, null, tableFullName, null, null, null, groupShort);
          }
          else if (startingPointLastUpdatedLastDateIncremental < DateTime.UtcNow.AddDays(-90))
          {
            // Tickets last updated more than 90 days ago.
            var ageInDays = RandomBetween(70, 100);

            prdaExecutionOptionsPageCache.RetrieveFromDiskCache = true;
            // The maximum age is turned into seconds; 80 days gives 80 * 86400 = 6,912,000.
            prdaExecutionOptionsPageCache.RetrieveFromDiskCacheMaxAgeSec = ageInDays * 24 * 3600;

            DraritixTrace.WriteLine(context, options, $"Fetching cold tickets from disk cache for group '{groupShort}'.", "itgenfsr135", LoggingLevel.Debug, null, null, null, ageInDays, null, null, tableFullName, null, null, null, groupShort);
          }
          else if (startingPointLastUpdatedLastDateIncremental < DateTime.UtcNow.AddDays(-7))
          {
            // Tickets last updated more than 7 days ago.
            var ageInDays = RandomBetween(7, 10);

            prdaExecutionOptionsPageCache.RetrieveFromDiskCache = true;
            prdaExecutionOptionsPageCache.RetrieveFromDiskCacheMaxAgeSec = ageInDays * 24 * 3600;

            DraritixTrace.WriteLine(context, options, $"Fetching hot tickets from disk cache for group '{groupShort}'.", "itgenfsr136", LoggingLevel.Debug, null, null, null, ageInDays, null, null, tableFullName, null, null, null, groupShort);
          }
          else
          {
            prdaExecutionOptionsPageCache.RetrieveFromDiskCache = false;
            prdaExecutionOptionsPageCache.RetrieveFromDiskCacheMaxAgeSec = 0;
            freshDataFetched = true;

            DraritixTrace.WriteLine(context, options, $"Fetching tickets updated in last {minimumStartingPointToFetchInDays:N0} days directly from Freshservice API Server for group '{groupShort}'.", "itgenfsr137", LoggingLevel.Debug, null, null, null, null, null, null, tableFullName, null, null, null, groupShort);
          }

          // Zero whenever the page is requested from the API.
          parametersAudit.MaxDataCachedAgeSec = prdaExecutionOptionsPageCache.RetrieveFromDiskCacheMaxAgeSec;

          // Starts at the starting point, so the covered span computed after the page is never
          // negative.
          var highestUpdatedAt               = startingPointLastUpdatedLastDateIncremental;
          DateTime? firstUpdatedAt           = null;
          DateTime? lastUpdatedAt            = null;
          DateTime? minimumUpdatedAt         = null;
          DateTime? maximumUpdatedAt         = null;
          DateTime? middleUpdatedAt          = null;

          long? idFirstUpdatedAt             = null;
          long? idLastUpdatedAt              = null;
          long? idMinimum                    = null;
          long? idMaximum                    = null;

          long alreadyKnownCount = 0;
          long newCount = 0;
          // Indexed by row position, so a page is expected to return at most pageSize rows.
          var updatedAtValues = new DateTime[pageSize];

          // Is the page requested fresh from the Freshservice API?
          if (prdaExecutionOptionsPageCache.RetrieveFromDiskCache == false &&
              prdaExecutionOptionsPageCache.RetrieveFromHttpMemoryCache == false)
          {
            retrievedFreshDataCount++;
          }

          ExecutionStatistics additionalFreshserviceApiInformation;
          ODataErrorProcessingInstructions errorProcessingInstructions;

          // The out values are read only after the loop has consumed every row of the page.
          foreach (var freshserviceRow in
                   GetTicketsIncrementalPage(
                     context,
                     options,
                     sqlExecutionStep,
                     tableDefinition,
                     columns,
                     partition,
                     AdditionalInformation,
                     "tickets[*]",
                     columnInformations,
                     pageSize,
                     prdaExecutionOptionsPageCache,
                     urlTicketsPattern,
                     initialPageNumber,
                     startingPointLastUpdatedLastDateIncremental,
                     parametersAudit,
                     out additionalFreshserviceApiInformation,
                     out errorProcessingInstructions,
                     namedArrayPool))
          {
            // A row without a numeric id cannot be keyed, so the whole load fails.
            var freshserviceTicketID = DataUtility.ConvertToLong(context, options, freshserviceRow["id"]);

            if (!freshserviceTicketID.HasValue)
            {
              throw
                new DraritixSqlException(context, options, "itgenfsr128",
                                                Helpers.Translations.GetTranslationOfKey(context, options, "fenladex_fsr128_msg"));
            }

            // updated_at drives paging, so a row without it also fails the load.
            var freshserviceTicketUpdatedDateTime = DataUtility.ConvertToDateTime(context, options, freshserviceRow["updated_at"]);
            if (!freshserviceTicketUpdatedDateTime.HasValue)
            {
              throw
                new DraritixSqlException(context, options, "itgenfsr130",
                                                Helpers.Translations.GetTranslationOfKey(context, options, "fenladex_fsr130_msg"));
            }

            // All dates used for comparing and restarting are floored to fineRounding.
            var updatedAtRounded = ExtensionMethods.Floor(freshserviceTicketUpdatedDateTime.Value, fineRounding);

            // Represent cached ticket state.
            if (rowsSub.ContainsKey(freshserviceTicketID.Value))
            {
              alreadyKnownCount++;
            }
            else
            {
              // Count number of new rows.
              newCount++;
            }

            // Overwrite previous ticket state.
            rowsSub[freshserviceTicketID.Value] = freshserviceRow;

            if (updatedAtRounded > highestUpdatedAt)
            {
              highestUpdatedAt = updatedAtRounded;
            }

            lastUpdatedAt = updatedAtRounded;
            idLastUpdatedAt = freshserviceTicketID;

            // Only the first row of the page sets the first values.
            if (ticketCounts == 0)
            {
              firstUpdatedAt = updatedAtRounded;
              idFirstUpdatedAt = freshserviceTicketID;
            }

            if (idMinimum == null
                || idMinimum > freshserviceTicketID)
            {
              idMinimum = freshserviceTicketID;
            }

            if (idMaximum == null
                || idMaximum < freshserviceTicketID)
            {
              idMaximum = freshserviceTicketID;
            }

            if (minimumUpdatedAt == null
                || minimumUpdatedAt > updatedAtRounded)
            {
              minimumUpdatedAt = updatedAtRounded;
            }

            if (maximumUpdatedAt == null
                || maximumUpdatedAt < updatedAtRounded)
            {
              maximumUpdatedAt = updatedAtRounded;
            }

            updatedAtValues[ticketCounts] = updatedAtRounded;

            // Samples updated_at of the row at half the page size; a page shorter than that leaves
            // it null.
            if (ticketCounts == fetchSizeToCompensateDeleteAndSpam)
            {
              middleUpdatedAt = updatedAtRounded;
            }

            ticketCounts++;
          }

          // With order_type=asc the first row must carry the lowest and the last row the highest
          // updated_at; an empty page leaves all four values null and passes.
          if (firstUpdatedAt != minimumUpdatedAt)
          {
            throw
              new DraritixSystemException(context, options, "itgenfsr151",
                                               $"The first last update '{firstUpdatedAt}' is not the minimum last update date '{minimumUpdatedAt}'.");
          }

          if (lastUpdatedAt != maximumUpdatedAt)
          {
            throw
              new DraritixSystemException(context, options, "itgenfsr152",
                                               $"The first last update '{lastUpdatedAt}' is not the minimum last update date '{maximumUpdatedAt}'.");
          }

          parametersAudit.IdFirstInPage  = idFirstUpdatedAt;
          parametersAudit.IdLastInPage   = idLastUpdatedAt;
          parametersAudit.IdMinimum      = idMinimum;
          parametersAudit.IdMaximum      = idMaximum;

          parametersAudit.FirstUpdatedAtInPage = firstUpdatedAt;
          parametersAudit.LastUpdatedAtInPage  = lastUpdatedAt;
          parametersAudit.MinimumUpdatedAt     = minimumUpdatedAt;
          parametersAudit.MaximumUpdatedAt     = maximumUpdatedAt;

          parametersAudit.RecordCount             = ticketCounts;
          parametersAudit.RecordCountAlreadyKnown = alreadyKnownCount;
          parametersAudit.RecordCountNew          = newCount;

          parametersAudit.FromCache               = additionalFreshserviceApiInformation != null ? additionalFreshserviceApiInformation.FromCache : false;
          parametersAudit.ActualFromDateTime      = additionalFreshserviceApiInformation?.CreationDateUtc;

          // Span covered since the starting point; starting at 10:00:00 with a highest value of
          // 11:30:00 gives 5,400 seconds.
          var secondsCovered = (int)(highestUpdatedAt - startingPointLastUpdatedLastDateIncremental).TotalSeconds;

          int maximumSecondsCovered;
          var pageNumberRequested = initialPageNumber;

          // Pages reaching the last 30 days (counted from the week-floored now) may span at most
          // one hour before a restart; older pages may span one day.
          if (highestUpdatedAt >= normalCacheStaleMaximumInclusive)
          {
            maximumSecondsCovered = 3600;
          }
          else
          {
            maximumSecondsCovered = 86400;
          }

          // Restarts from a later updated_since once page 300 is reached or the span exceeds the
          // window; 5,400 seconds against a one-hour window restarts, 1,800 seconds moves to the
          // next page.
          if (initialPageNumber >= 300 || secondsCovered > maximumSecondsCovered)
          {
            // Only a full page moves the starting point; a short page keeps it and only resets the
            // page number.
            if (maximumUpdatedAt.HasValue && minimumUpdatedAt.HasValue && ticketCounts == pageSize)
            {
              // The new starting point is the highest updated_at, floored more coarsely the wider
              // the page spread; a spread of 3 hours chooses quarterHourRounding.
              startingPointLastUpdatedLastDateIncremental = highestUpdatedAt;

              var spreadInPage = maximumUpdatedAt.Value - minimumUpdatedAt.Value;

              if (spreadInPage.TotalDays >= 7)
              {
                startingPointLastUpdatedLastDateIncremental = ExtensionMethods.Floor(startingPointLastUpdatedLastDateIncremental, weekRounding);
              }
              else if (spreadInPage.TotalHours >= 12)
              {
                startingPointLastUpdatedLastDateIncremental = ExtensionMethods.Floor(startingPointLastUpdatedLastDateIncremental, halfDayRounding);
              }
              else if (spreadInPage.TotalMinutes >= 15)
              {
                startingPointLastUpdatedLastDateIncremental = ExtensionMethods.Floor(startingPointLastUpdatedLastDateIncremental, quarterHourRounding);
              }
              else if (spreadInPage.TotalSeconds >= 120)
              {
                startingPointLastUpdatedLastDateIncremental = ExtensionMethods.Floor(startingPointLastUpdatedLastDateIncremental, twoMinuteRounding);
              }
              else
              {
                startingPointLastUpdatedLastDateIncremental = ExtensionMethods.Floor(startingPointLastUpdatedLastDateIncremental, fineRounding);
              }

              // Do not restart before the middle of the page.
              if (middleUpdatedAt.HasValue && startingPointLastUpdatedLastDateIncremental < middleUpdatedAt)
              {
                startingPointLastUpdatedLastDateIncremental = ExtensionMethods.Floor(middleUpdatedAt.Value, fineRounding);
              }
            }

            // A new updated_since starts its own result list, so paging begins again at page 1.
            initialPageNumber = 1;

            DraritixTrace.WriteLine(context, options, $"Page contains date last updated range {minimumUpdatedAt}..{maximumUpdatedAt}" +
                                                       $" resulting from starting point {parametersAudit.ProviderTableDate}." +
                                                       $" Next call starting point {startingPointLastUpdatedLastDateIncremental}." +
                                                       $" Start at page {initialPageNumber:N0} for group '{groupShort}'.", "itgenfsr228", LoggingLevel.Debug, null, $"{highestUpdatedAt}", null, initialPageNumber, null, null, tableFullName, null, null, null, groupShort);

            parametersAudit.Reasoning = "itgenfsr138";
          }
          else
          {
            // Same updated_since, next page.
            initialPageNumber++;

            DraritixTrace.WriteLine(context, options, $"Got close together last updated {startingPointLastUpdatedLastDateIncremental} and ended at {highestUpdatedAt}" +
                                                       $" ({secondsCovered:N0} seconds)." +
                                                       $" Moving to page {initialPageNumber:N0} for group '{groupShort}'.", "itgenfsr229", LoggingLevel.Debug, null, $"{highestUpdatedAt}", null, initialPageNumber, null, null, tableFullName, null, null, null, groupShort);

            parametersAudit.Reasoning = "itgenfsr139";
          }

          // A full page means more tickets may follow.
          fetchMore = ticketCounts == pageSize;

          // Full set of data fetched; need to fetch more.
          if (fetchMore)
          {
            DraritixTrace.WriteLine(context, options, $"Need to fetch more rows since the page was completed filled with {pageSize:N0} rows for group '{groupShort}'.", "itgenfsr230", LoggingLevel.Debug, null, $"{highestUpdatedAt}", null, pageSize, null, null, tableFullName, null, null, null, groupShort);

            parametersAudit.NeedsMoreData = "itgenfsr140";
          }
          else if(freshDataFetched == false)
          {
            // Lesser set of data fetched.
            // Re-retrieve from the Freshservice API in case cache was outdated.
            forceFreshData = true;
            fetchMore = true;
            // Request the same short page again instead of the next one.
            initialPageNumber = Math.Min(initialPageNumber, pageNumberRequested);

            DraritixTrace.WriteLine(context, options, $"Need to fetch more tickets since the page was not full with {pageSize:N0} tickets. The page from disk cache may miss tickets that a fresh Freshservice API request would return for group '{groupShort}'.", "itgenfsr231", LoggingLevel.Debug, null, $"{highestUpdatedAt}", null, null, null, null, tableFullName, null, null, null, groupShort);

            parametersAudit.NeedsMoreData = "itgenfsr141";
          }
          else
          {
            DraritixTrace.WriteLine(context, options, $"No need to fetch more tickets since the page was not completed full for group '{groupShort}'.", "itgenfsr232", LoggingLevel.Debug, null, $"{highestUpdatedAt}", null, null, null, null, tableFullName, null, null, null, groupShort);

            parametersAudit.NeedsMoreData = "itgenfsr142";
          }

          parametersAudit.ExecutionEndDateTime = DateTime.UtcNow;
          // Records the starting point the next request will use.
          parametersAudit.LastUpdatedAt = startingPointLastUpdatedLastDateIncremental;
          parametersAudit.IsFinished = true;
        }
        while (fetchMore);

        DraritixTrace.WriteLine(context, options, $"Return {rowsSub.Count:N0} tickets for group '{groupShort}'.", "itgenfsr143", LoggingLevel.Debug, null, null, null, rowsSub.Count, null, null, tableFullName, null, null, null, groupShort);

        // Because the count is cumulative, this check fails only if no page in this group or any
        // earlier group came from the API.
        if (retrievedFreshDataCount == 0)
        {
          throw
            new DraritixSystemException(context, options, "itgenfsr150", $"No fresh data was downloaded for '{groupShort}'.");
        }
      }

      // Unfortunately uses quite some memory and time; C# is not a functional language and this is not always efficient in C#.
      bool hasDeleted = rowsDeletedTickets.Any();
      bool hasSpam    = rowsSpamTickets.Any();

      if (hasDeleted && hasSpam)
      {
        // Deferred query: the filtering runs when the caller enumerates it, in the dictionary's
        // enumeration order.
        return
          (from rowTicket in rowsTickets
           where !rowsDeletedTickets.ContainsKey(rowTicket.Key)
           where !rowsSpamTickets.ContainsKey(rowTicket.Key)
           select rowTicket.Value);
      }

      if (hasDeleted)
      {
        return
          (from rowTicket in rowsTickets
           where !rowsDeletedTickets.ContainsKey(rowTicket.Key)
           select rowTicket.Value);
      }

      if (hasSpam)
      {
        return
          (from rowTicket in rowsTickets
           where !rowsSpamTickets.ContainsKey(rowTicket.Key)
           select rowTicket.Value);
      }

      // No deleted or spam tickets were found, so every collected row is returned.
      return rowsTickets.Values;
    }
  }
}
