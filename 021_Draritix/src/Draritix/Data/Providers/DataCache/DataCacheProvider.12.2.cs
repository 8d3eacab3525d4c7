/*
 * Downloads replicated messages for one agreement code page by page, stores each page in the local
 * backing database, can delete each stored ID range on the remote queue, and merges
 * per-combination counts and received-date ranges into a queue metadata statistics table. The
 * license, the agreement code and a token are checked before any work, and paging and storing run
 * under a lock that serializes access to the messages table. Each page is stored locally before
 * its range is deleted remotely, and its message groups are added to a list. A finally block
 * merges that list with the rows read from the statistics table under a second lock, updating
 * matching rows and bulk-inserting new ones. Out parameters report rows, batches and the lowest
 * and highest IDs seen.
 */
using Draritix.Basics;

using Draritix.Data;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Text;

namespace Draritix.Data.Providers.DataCache {
  /// <summary>
  /// Provider for Data Cache local queues.
  /// </summary>
  public partial class DataCacheProvider : GenericServiceDataProvider {

    /// <summary>
    /// Download Data Replicator messages and store them in the database.
    /// </summary>
    /// <param name="owner">Connection to database for current execution context.</param>
    /// <param name="executionOptions">Execution options for the current execution context.</param>
    /// <param name="sqlExecutionStep">SQL execution step for logging purposes.</param>
    /// <param name="agreementCodeIdentification">Data Replicator identification license contract to download for.</param>
    /// <param name="minimumId">Optional filter for starting ID.</param>
    /// <param name="maximumId">Optional filter for ending ID.</param>
    /// <param name="getMessages">Whether to get the web hook events.</param>
    /// <param name="deleteMessages">Whether to delete the web hook events to free them up for subsequent tenants.</param>
    /// <param name="maximumNumberOfRowsToRetrieveTotal">Maximum total number of rows to download.</param>
    /// <param name="maximumNumberOfRowsToRetrievePerRequest">Maximum number of rows to retrieve in each batch request.</param>
    /// <param name="receivingUrl">Filter of receving URL within existing download.</param>
    /// <param name="action">Filter of action within existing download.</param>
    /// <param name="objectEntity">Filter of object entity within existing download.</param>
    /// <param name="applClientId">Filter of client ID within existing download.</param>
    /// <param name="providerName">Filter of provider name within existing download.</param>
    /// <param name="dataContainerId">Filter of data container identification within existing download.</param>
    /// <param name="applPartition">Filter of partition within existing download.</param>
    /// <param name="minimumDateReceivedUtc">Minimum filter date UTC-time received.</param>
    /// <param name="maximumDateReceivedUtc">Maximum filter date UTC-time received.</param>
    /// <param name="deviatingToken">If non empty, this token is used instead of the configured one.</param>
    /// <param name="rowCountDownloaded">Total number of rows downloaded.</param>
    /// <param name="minimumIdRetrieved">Minimum ID retrieved from the remote system.</param>
    /// <param name="maximumIdRetrieved">Maximum ID retrieved from the remote system.</param>
    /// <param name="batchesDownloaded">Total number of batches downloaded.</param>
    public void DownloadDataReplicatorMessages(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      /* in */ string agreementCodeIdentification,
      decimal? minimumId,
      decimal? maximumId,
      bool getMessages,
      bool deleteMessages,
      long? maximumNumberOfRowsToRetrieveTotal,
      long? maximumNumberOfRowsToRetrievePerRequest,
      string receivingUrl,
      string action,
      string objectEntity,
      string applClientId,
      string providerName,
      string dataContainerId,
      string applPartition,
      DateTime? minimumDateReceivedUtc,
      DateTime? maximumDateReceivedUtc,
      string deviatingToken,
      /* out */ out long rowCountDownloaded,
      out int? minimumIdRetrieved,
      out int? maximumIdRetrieved,
      out int batchesDownloaded) {
      // The license check comes first, so an unlicensed call throws before the agreement code, the
      // token or the database is touched.
      if (!FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions)
                                          .IsLicensed(
                                            owner, executionOptions,
                                            Application.GetMyApp(owner, executionOptions),
                                            "fenladex_data_cache_download_messages")) {
        throw new DraritixLicenseException(
          owner, executionOptions, "itgenlic475",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic475_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic475_hint"));
      }

      if (String.IsNullOrEmpty(agreementCodeIdentification)) {
        throw new DraritixSystemException(owner, executionOptions, "itgendch470", "Missing agreement code.");
      }

      // Opens the backing database up front; it is opened again before each page is stored,
      // because a long download can pass between the two.
      EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

      // tsmtot is the running start time for the logged durations. It starts here and is reset
      // before each store and each remote delete, so later batch download durations are measured
      // from the last such reset rather than from the start of the method.
      var tsmtot = DateTime.UtcNow;

      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"Retrieve Data Replicator messages for '{agreementCodeIdentification}' from ID {minimumId:N0} up to and including ID {maximumId:N0}, get {getMessages}, delete {deleteMessages}.",
        "itgendch972");

      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"Filter receiving URL: {receivingUrl}, action: {action}, object entity: {objectEntity}, client ID: {applClientId}, provider: {providerName}, data container ID: {dataContainerId}, partition: {applPartition}, minimum date received: {minimumDateReceivedUtc}, maximum date received: {maximumDateReceivedUtc}, maximum number of messages per request: {maximumNumberOfRowsToRetrievePerRequest:N0}, maximum number of messages total: {maximumNumberOfRowsToRetrieveTotal:N0}.",
        "itgendch973");

      // A non-empty deviatingToken replaces the configured Token for every remote call in this
      // run, both the retrieval pages and the range deletions.
      var tokenToUse = String.IsNullOrEmpty(deviatingToken)
        ? Token
        : deviatingToken;

      if (String.IsNullOrEmpty(tokenToUse)) {
        throw new ValidationException(
          owner, executionOptions,
          "itgendch471", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch471_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch471_hint"));
      }

      /*
       * This table must be accessed in an exclusive way.
       */
      lock (_cdlSyncRootChangeDataReplicatorMessages) {
        // Everything from here on runs while holding _cdlSyncRootChangeDataReplicatorMessages, so
        // two downloads in the same process do not store or delete overlapping pages at the same
        // time. The statistics lock taken in the finally block is nested inside this one.
        if (getMessages) {
          if (String.IsNullOrEmpty(tokenToUse)) {
            throw new DraritixSqlException(owner, executionOptions, "itgendch096",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch096_user_message"),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch096_hint"));
          }

          long pageSize;

          // The page size is clamped to the range 100 to 100000. A request of 250000 becomes
          // 100000, a request of 50 becomes 100, and a request of 500 stays 500. With no request,
          // DefaultNumberOfRowsToRequest supplies the value and no clamp is applied to it.
          if (maximumNumberOfRowsToRetrievePerRequest!.HasValue) {
            pageSize = maximumNumberOfRowsToRetrievePerRequest!.Value;

            if (pageSize > 100000L) {
              DraritixTrace.WriteLine(owner, executionOptions,
                $"Reduce number of messages to retrieve per request from requested {pageSize:N0} to absolute maximum of {100000:N0}.",
                "itgendch974");

              pageSize = 100000L;
            }

            if (pageSize < 100L) {
              DraritixTrace.WriteLine(owner, executionOptions,
                $"Increase number of messages to retrieve per request from requested {pageSize:N0} to absolute maximum of {100:N0}.",
                "itgendch975");

              pageSize = 100L;
            }
          } else {
            pageSize = DefaultNumberOfRowsToRequest();
          }

          // The out parameters are assigned in both branches so the method compiles and callers
          // get zero or null when nothing is downloaded. On an exception they are not returned at
          // all; the batch and row counts are attached to the exception instead.
          minimumIdRetrieved = null;
          maximumIdRetrieved = null;
          rowCountDownloaded = 0;
          batchesDownloaded = 0;

          // Resolves the queue metadata table definition and looks up its columns by name. The
          // field objects supply the column names and positions used later to read existing
          // statistics, build the update filter and values, and fill rows for the bulk insert.
          var queueMetadata
            = GetMetadataQueuesTable(
                owner, executionOptions,
                sqlExecutionStep, _backingDatabaseProvider)
              .GetObjectDefinition(owner, executionOptions, true);
          var queueMetadataFields = FetchEntityFields(
            owner, executionOptions,
            sqlExecutionStep, queueMetadata.TableName,
            queueMetadata.GetFields(owner, executionOptions, sqlExecutionStep), UseStrictColumnMatching()) !;

          var queueMetadataId = queueMetadataFields["id"];
          var queueMetadataCount = queueMetadataFields["cnt"];
          var queueMetadataDownloadCount = queueMetadataFields["download_cnt"];
          var queueMetadataDateReceivedFirst = queueMetadataFields["date_received_first"];
          var queueMetadataDateReceivedLast = queueMetadataFields["date_received_last"];
          var queueMetadataProviderName = queueMetadataFields["provider_name"];
          var queueMetadataDataContainerID = queueMetadataFields["data_container_id"];
          var queueMetadataApplPartition = queueMetadataFields["appl_partition_c"];
          var queueMetadataAction = queueMetadataFields["action"];
          var queueMetadataObjectEntity = queueMetadataFields["object_entity"];
          var queueMetadataSubObjectEntity = queueMetadataFields["subobject_entity"];

          // Declared outside the try so the finally block can merge whatever groups were
          // collected, including those from pages stored before a later page failed.
          var collectedStatistics = new List<DownloadGroupStatistics>();

          try {
            var draretroPublic = DraretroUtility.Draretro;

            var iuidPublic = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, Manager, draretroPublic);

            var wantedLanguage = executionOptions
              ?.GuiLanguage;

            // Both DRARETRO and IUID are needed for every remote call, so a missing value stops
            // the download before the first request.
            if (String.IsNullOrEmpty(draretroPublic)) {
              throw new DraritixSystemException(owner, executionOptions, "itgendch472", "Missing DRARETRO.");
            }

            if (String.IsNullOrEmpty(iuidPublic)) {
              throw new DraritixSystemException(owner, executionOptions, "itgendch473", "Missing IUID.");
            }

            // Each pass retrieves one page with the caller's filters. The loop ends on an empty or
            // null page, on a page shorter than pageSize, or when the total row limit is reached.
            // The same remote call is reused below with its two flags swapped and a null page size
            // to delete a stored range.
            var continueLoopDownloading = true;
            while (continueLoopDownloading) {
              // Download a page of events.
              var messages = CustomerServiceClientUtility.GetDataReplicatorMessages(
                owner, executionOptions, Manager, draretroPublic, iuidPublic,
                agreementCodeIdentification,
                DraritixLicenseManager.GetCurrentLicenseContractIdText(
                  owner, executionOptions), tokenToUse,
                minimumId, maximumId, true, false, pageSize,
                _backingDatabaseProvider.DataContainerId, receivingUrl,
                action, objectEntity, applClientId, providerName, dataContainerId, applPartition, minimumDateReceivedUtc,
                maximumDateReceivedUtc, wantedLanguage);

              // The batch counter is raised even when the page turns out empty. A run that finds
              // nothing on the first request therefore reports one batch and zero rows.
              ++batchesDownloaded;

              var messageDownloadDurationInMilliseconds60 = (long)(DateTime.UtcNow - tsmtot).TotalMilliseconds;

              DraritixTrace.WriteSensitiveLine(
                owner, executionOptions,
                $"Download batch #{batchesDownloaded}: Customer Service token '{tokenToUse.CutOutWithEllipsis(7)}', duration: {messageDownloadDurationInMilliseconds60:N0} ms.",
                "itgendci269", null, messageDownloadDurationInMilliseconds60);

              // Do not trace the messages as they can be confidential nor can be shared with Draritix.
              if (messages is not null ) {
                // A null page adds nothing here and is handled like an empty page below, ending
                // the loop.
                rowCountDownloaded += messages.Count;
              }

              // Builds a readable summary of this batch and of the filters in effect for the data
              // cache event log. Only filters that were supplied are appended, so a call with no
              // filters logs just the batch number, the running total and the agreement code.
              var message = new StringBuilder(256);
              message.Append($"Download batch #");
              message.AppendFormat("{0:N0}", batchesDownloaded);
              message.Append($": total downloaded ");
              message.AppendFormat("{0:N0}", rowCountDownloaded);
              message.Append($" webhook events for identification license contract '");

              message.Append(agreementCodeIdentification);
              message.Append("'");

              if (minimumId.HasValue) {
                message.Append(" from ID ");
                message.Append(minimumId);
              }

              if (maximumId.HasValue) {
                message.Append(" through ID ");
                message.Append(maximumId);
              }

              if (!String.IsNullOrEmpty(receivingUrl)) {
                message.Append(", receiving URL ");
                message.Append(receivingUrl);
              }

              if (!String.IsNullOrEmpty(action)) {
                message.Append(", action ");
                message.Append(action);
              }

              if (!String.IsNullOrEmpty(objectEntity)) {
                message.Append(", object entity ");
                message.Append(objectEntity);
              }

              if (!String.IsNullOrEmpty(applClientId)) {
                message.Append(", client ID ");
                message.Append(applClientId);
              }

              if (!String.IsNullOrEmpty(providerName)) {
                message.Append(", provider ");
                message.Append(providerName);
              }

              if (!String.IsNullOrEmpty(dataContainerId)) {
                message.Append(", data container ID ");
                message.Append(dataContainerId);
              }

              if (minimumDateReceivedUtc.HasValue) {
                message.Append(", minimum date received ");
                message.Append(minimumDateReceivedUtc);
              }

              if (maximumDateReceivedUtc.HasValue) {
                message.Append(", maximum date received ");
                message.Append(maximumDateReceivedUtc);
              }

              if (!getMessages) {
                message.Append(", do not get ");
              }

              if (!deleteMessages) {
                message.Append(", do not delete ");
              }

              if (maximumNumberOfRowsToRetrievePerRequest.HasValue) {
                message.Append(", maximum messages per request ");
                message.Append(maximumNumberOfRowsToRetrievePerRequest);
              }

              if (maximumNumberOfRowsToRetrieveTotal.HasValue) {
                message.Append(", maximum messages total ");
                message.Append(maximumNumberOfRowsToRetrieveTotal);
              }

              message.Append(".");

              var messageDataCache = message.ToString();

              // Records the download step in the data cache event log, with the duration, the
              // delete flag and the caller's ID bounds passed as extra text values.
              LogDataCacheEvent(
                owner, executionOptions, sqlExecutionStep,
                new DcEventLog(
                  owner, executionOptions, "itgendch061", messageDataCache,
                  null, null,
                  null, null, null,
                  tsmtot, $"{messageDownloadDurationInMilliseconds60}", $"{deleteMessages}", $"{minimumId}",
                  $"{maximumId}"));

              if (messages is not null
                  && messages.Any()) {
                // The lowest and highest IDs in this page define the range that is deleted
                // remotely, feed the overall minimum and maximum, and set the next starting ID
                // when nothing is deleted.
                var minId = (int)messages
                  .Select(x => x.Id)
                  .Min();
                var maxId = (int)messages
                  .Select(x => x.Id)
                  .Max();

                // Store the events into the database.
                tsmtot = DateTime.UtcNow;

                // Ensures the backing database is open again, since the remote download may have
                // taken long enough for the earlier state to change.
                EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

                // The page is stored before any remote deletion. If storing throws, the exception
                // leaves the loop before the delete call, so the messages stay on the remote queue
                // and can be fetched again.
                RegisterDataReplicatorMessages(
                  owner, executionOptions, sqlExecutionStep, batchesDownloaded, messages);

                var messageInsertDurationInMilliseconds61
                  = (long)(DateTime.UtcNow - tsmtot).TotalMilliseconds;

                LogDataCacheEvent(
                  owner, executionOptions, sqlExecutionStep,
                  new DcEventLog(
                    owner, executionOptions, "itgendch135",
                    $"Download batch #{batchesDownloaded}: stored {messages.Count:N0} web hook events in database for identification license contract '{agreementCodeIdentification}', delete {deleteMessages}.",
                    null, null,
                    null, null, null,
                    tsmtot, $"{messageInsertDurationInMilliseconds61:N0}", $"{deleteMessages}", $"{minId:N0}",
                    $"{maxId:N0}"));

                // Removes exactly the stored ID range, minId through maxId, with the same filters
                // as the download. Because those rows are gone remotely, the next page can be
                // requested with the unchanged minimumId and still returns new messages.
                if (deleteMessages) {
                  // Delete the events at Draritix.
                  tsmtot = DateTime.UtcNow;

                  DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Download batch #{batchesDownloaded}: delete Data Replicator messages from message {minId:N0} up to and including {maxId:N0}.",
                    "itgendch976");

                  CustomerServiceClientUtility.GetDataReplicatorMessages(
                    owner, executionOptions, Manager, DraretroUtility.Draretro, iuidPublic, agreementCodeIdentification,
                    DraritixLicenseManager.GetCurrentLicenseContractIdText(owner, executionOptions), tokenToUse,
                    minId, maxId, false, true, null, _backingDatabaseProvider.DataContainerId, receivingUrl, action, objectEntity, applClientId, providerName, dataContainerId, applPartition, minimumDateReceivedUtc, maximumDateReceivedUtc, wantedLanguage);

                  var messageCustomerServiceDeleteDurationInMilliseconds62
                    = (long)(DateTime.UtcNow - tsmtot).TotalMilliseconds;

                  message.Clear();

                  message.Append($"Download batch #");
                  message.Append(batchesDownloaded);
                  message.Append($": deleted web hook events on remote queue");

                  message.Append($" for identification license contract '");
                  message.Append(agreementCodeIdentification);
                  message.Append("'");

                  // The range shown is the page's own minId and maxId, but each bound is printed
                  // only when the caller supplied the matching minimumId or maximumId.
                  if (minimumId.HasValue) {
                    message.Append(" from ID ");
                    message.Append(minId);
                  }

                  if (maximumId.HasValue) {
                    message.Append(" through ID ");
                    message.Append(maxId);
                  }

                  if (!String.IsNullOrEmpty(receivingUrl)) {
                    message.Append(", receiving URL ");
                    message.Append(receivingUrl);
                  }

                  if (!String.IsNullOrEmpty(action)) {
                    message.Append(", action ");
                    message.Append(action);
                  }

                  if (!String.IsNullOrEmpty(objectEntity)) {
                    message.Append(", object entity ");
                    message.Append(objectEntity);
                  }

                  if (!String.IsNullOrEmpty(applClientId)) {
                    message.Append(", client ID ");
                    message.Append(applClientId);
                  }

                  if (!String.IsNullOrEmpty(providerName)) {
                    message.Append(", provider ");
                    message.Append(providerName);
                  }

                  if (!String.IsNullOrEmpty(dataContainerId)) {
                    message.Append(", data container ID ");
                    message.Append(dataContainerId);
                  }

                  if (minimumDateReceivedUtc.HasValue) {
                    message.Append(", minimum date received ");
                    message.Append(minimumDateReceivedUtc);
                  }

                  if (maximumDateReceivedUtc.HasValue) {
                    message.Append(", maximum date received ");
                    message.Append(maximumDateReceivedUtc);
                  }

                  if (!getMessages) {
                    message.Append(", do not get ");
                  }

                  if (!deleteMessages) {
                    message.Append(", do not delete ");
                  }

                  message.Append(".");

                  messageDataCache = message.ToString();

                  LogDataCacheEvent(
                    owner, executionOptions, sqlExecutionStep,
                    new DcEventLog(
                      owner, executionOptions, "itgendch063", messageDataCache,
                      null, null,
                      null, null, null,
                      tsmtot, $"{messageCustomerServiceDeleteDurationInMilliseconds62:N0}", $"{minId:N0}",
                      $"{maxId:N0}"));
                }

                // Keeps the overall range across all pages. Pages with IDs 1–500 and then 501–900
                // give a minimum of 1 and a maximum of 900.
                minimumIdRetrieved = minimumIdRetrieved.HasValue
                  ? Math.Min(minId, minimumIdRetrieved.Value)
                  : minId;
                maximumIdRetrieved = maximumIdRetrieved.HasValue
                  ? Math.Max(maxId, maximumIdRetrieved.Value)
                  : maxId;

                // Without remote deletion the next page starts after the highest ID of this page.
                if (!deleteMessages) {
                  // For example, a page with IDs 101 through 600 sets minimumId to 601, so the
                  // next request asks for the following IDs instead of repeating the same page.
                  minimumId = maxId + 1;
                }

                // Two messages fall in the same group when provider, data container, partition,
                // action, object entity and sub-object entity are all equal. Strings are compared
                // with ==, which is case-sensitive, and the hash combines the same six values so
                // it agrees with the equality.
                var messageGroupComparer = DerivedAnonymousTypeEqualityComparer.Create<DataReplicatorMessageGroup>(
                  new[] { new DataReplicatorMessageGroup() },
                  (x, y) => x.ProviderName == y.ProviderName
                            && x.DataContainerID == y.DataContainerID
                            && x.ApplicationPartition == y.ApplicationPartition
                            && x.Action == y.Action
                            && x.ObjectEntity == y.ObjectEntity
                            && x.SubObjectEntity == y.SubObjectEntity,
                  x => HashCode.Combine(
                    x.ProviderName, x.DataContainerID, x.ApplicationPartition, x.Action, x.ObjectEntity,
                    x.SubObjectEntity));

                // Groups this page only. A combination that appears in several pages adds one
                // statistics entry per page; those entries are summed again in the finally block
                // before the database is touched.
                var groups = messages
                  .GroupBy(
                    x => new DataReplicatorMessageGroup {
                      ProviderName = x.ProviderName, DataContainerID = x.DataContainerID,
                      ApplicationPartition = x.ApplicationPartition, Action = x.Action, ObjectEntity = x.ObjectEntity,
                      SubObjectEntity = x.SubObjectEntity
                    }, messageGroupComparer);

                // Each group records the earliest and latest DateReceivedUtc of its messages and
                // how many messages it holds. No Id is set here; the Id comes only from database
                // rows.
                foreach (var group in groups.Select(
                           grp => new DownloadGroupStatistics {
                             ProviderName = grp.Key.ProviderName, DataContainerID = grp.Key.DataContainerID,
                             ApplicationPartition = grp.Key.ApplicationPartition, Action = grp.Key.Action,
                             ObjectEntity = grp.Key.ObjectEntity, SubObjectEntity = grp.Key.SubObjectEntity,
                             DateReceivedFirstUtc = grp.Min(m => m.DateReceivedUtc),
                             DateReceivedLastUtc = grp.Max(m => m.DateReceivedUtc), Count = grp.Count()
                           })) {
                  collectedStatistics.Add(group);
                }

                // The count traced here is the running size of the collected list across all pages
                // so far, not the number of groups in this page.
                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Added {collectedStatistics.Count:N0} statistic groups on downloaded messages.",
                  "itgendch976");

                // A page shorter than pageSize means the remote side has no more matching
                // messages. For example, with pageSize 500 a page of 320 ends the loop. The break
                // skips the total limit check, and the finally block still merges the statistics.
                if (messages.Count < pageSize) {
                  DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Finish downloading messages; received {messages.Count:N0} messages which is less than page size of {pageSize:N0}. Total downloaded {rowCountDownloaded:N0} rows.",
                    "itgendch977");

                  break;
                }

                DraritixTrace.WriteLine(
                  owner, executionOptions,
                  $"Received {messages.Count:N0} messages on downloading; total downloaded {rowCountDownloaded:N0}. Page size is {pageSize:N0}. Continue downloading messages till exhausted.",
                  "itgendch978");
              } else {
                DraritixTrace.WriteLine(
                  owner, executionOptions,
                  $"Received no messages on downloading. Finish downloading. Total downloaded {rowCountDownloaded:N0}.",
                  "itgendch979");

                break;
              }

              // The total limit is checked only after a full page is processed, so the downloaded
              // count can pass it by up to one page. With a limit of 700 and a page size of 500,
              // the loop stops after two pages with 1000 rows.
              if (maximumNumberOfRowsToRetrieveTotal != null
                  && rowCountDownloaded >= maximumNumberOfRowsToRetrieveTotal) {
                break;
              }
            }
          } catch (Exception ex) {
            // Attaches how far the download got to the exception's Data before rethrowing. The
            // bare throw keeps the original stack trace for the caller.
            ex.Data.AddOrKeepUntyped(
              owner, executionOptions, "draritix-data-cache-download-batch", batchesDownloaded);

            ex.Data.AddOrKeepUntyped(
              owner, executionOptions, "draritix-data-cache-download-row-count", rowCountDownloaded);

            throw;
          } finally {
            // The merge runs on normal completion and also after an exception, as long as at least
            // one page produced groups. Statistics for pages already stored are therefore not lost
            // when a later page fails.
            if (collectedStatistics.Count > 0) {
              DraritixTrace.WriteLine(owner, executionOptions,
                $"Merge {collectedStatistics.Count:N0} statistic groups on downloaded message with database contents.",
                "itgendch980");

              var tsmt = DateTime.UtcNow;

              // Only one thread can update this table. This is not a big issue as the individual events have been consumed from the downloaded queue and should be handled by the consumer.
              lock (_eventLogLockObject) {
                // The wait for the statistics lock is traced, because every downloader in the
                // process queues here behind one another.
                var now = DateTime.UtcNow;

                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Acquired load statistics lock. Took {(now - tsmt).TotalMilliseconds:N0} ms.",
                  "itgendch981");

                // We cannot depend on the uniqueness violations of the database because timestamps are part of the key structure.
                DraritixTrace.WriteLine(owner, executionOptions,
                  "Get current statistics on incoming messages from database.",
                  "itgendch982");

                // Reads the statistics table rows through the backing provider, with no filter
                // object passed. The merge compares these rows against the groups collected in
                // memory.
                var (fetchStatisticsStatus, fetchStatisticsResult, fetchStatisticsPagingInfo)
                  = _backingDatabaseProvider.Fetch(
                    owner, executionOptions, sqlExecutionStep, queueMetadataFields, null, null, false, false, 0, false);

                CountProviderCall(
                  owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-fetch-statistics");

                // A failed read stops the merge before any update or insert, so the table is not
                // partly changed on bad input.
                if (!fetchStatisticsStatus.IsSuccessState()) {
                  throw new DraritixSystemException(
                    owner, executionOptions, "itgendch303",
                    $"Invalid result status '{fetchStatisticsStatus}' for retrieval of incoming message statistics.");
                }

                // Column positions are resolved once by name in the fetched result, so reading
                // each row does not depend on the column order of the table definition.
                var queueMetadataIdPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataId.Name, true);
                var queueMetadataCountPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataCount.Name, true);
                var queueMetadataDownloadCountPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataDownloadCount.Name, true);
                var queueMetadataProviderNamePosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataProviderName.Name, true);
                var queueMetadataDataContainerIDPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataDataContainerID.Name, true);
                var queueMetadataApplPartitionPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataApplPartition.Name, true);
                var queueMetadataActionPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataAction.Name, true);
                var queueMetadataObjectEntityPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataObjectEntity.Name, true);
                var queueMetadataSubObjectEntityPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataSubObjectEntity.Name, true);
                var queueMetadataDateReceivedFirstPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataDateReceivedFirst.Name, true);
                var queueMetadataDateReceivedLastPosition
                  = fetchStatisticsResult.Fields.GetPositionByColumnNameSafe(
                    owner, executionOptions, queueMetadataDateReceivedLast.Name, true);

                // Use aggregation on local values; SQL driver does not offer it.
                var groupsCurrent = new Dictionary<string, DownloadGroupStatistics>();

                // noDate, the time the merge started, stands in for a null first or last received
                // date in a database row.
                var noDate = DateTime.UtcNow;

                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Load {fetchStatisticsResult.Data.Count:N0} incoming message statistics from database in memory.",
                  "itgendch983");

                var groupsAdded = 0;
                var groupsUpdated = 0;
                var groupsTotal = fetchStatisticsResult.Data.Count;

                // Builds an in-memory index of the existing statistics rows keyed by their six
                // grouping values. Each row raises exactly one of groupsAdded or groupsUpdated.
                foreach (var group in fetchStatisticsResult.Data) {
                  var gId = DataUtility.ConvertToDecimal(owner, executionOptions, group[queueMetadataIdPosition]);
                  var gCountDownload = DataUtility.ConvertToInt32(owner, executionOptions, group[queueMetadataCountPosition])
                    .GetValueOrDefault();
                  var gCountDownload1 = DataUtility.ConvertToInt32(
                    owner, executionOptions, group[queueMetadataDownloadCountPosition]).GetValueOrDefault();
                  var gProviderName
                    = DataUtility.ConvertToString(
                      owner, executionOptions, group[queueMetadataProviderNamePosition])!;
                  var gDataContainerID
                    = DataUtility.ConvertToString(
                      owner, executionOptions, group[queueMetadataDataContainerIDPosition])!;
                  var gApplPartition
                    = DataUtility.ConvertToString(
                      owner, executionOptions, group[queueMetadataApplPartitionPosition])!;
                  // A null action in the database is read as 'C', so such a row matches collected
                  // groups whose action is 'C'.
                  var gAction
                    = DataUtility.ConvertToChar(
                      owner, executionOptions, group[queueMetadataActionPosition]) ?? 'C';
                  var gObjectEntity
                    = DataUtility.ConvertToString(
                      owner, executionOptions, group[queueMetadataObjectEntityPosition])!;
                  var gSubObjectEntity
                    = DataUtility.ConvertToString(
                      owner, executionOptions, group[queueMetadataSubObjectEntityPosition])!;
                  var gDateReceivedFirstUtc
                    = DataUtility.ConvertToDateTime(
                      owner, executionOptions, group[queueMetadataDateReceivedFirstPosition]);
                  var gDateReceivedLastUtc
                    = DataUtility.ConvertToDateTime(
                      owner, executionOptions, group[queueMetadataDateReceivedLastPosition]);

                  // Each component gets its own prefix character in the key. Provider p, container
                  // c, partition x, action C, object o and sub-object s give "!p/@c/#x/$C/%o/^s".
                  // The lookup in the update loop builds the key in exactly this format and must
                  // stay identical, or existing rows will not be found.
                  var identification = $"!{gProviderName}/@{gDataContainerID}/#{gApplPartition}/${gAction}/%{gObjectEntity}/^{gSubObjectEntity}";

                  if (!groupsCurrent
                        .TryGetValue(identification, out var existingGroup)) {
                    existingGroup = new DownloadGroupStatistics {
                      ProviderName = gProviderName, DataContainerID = gDataContainerID,
                      ApplicationPartition = gApplPartition, Action = gAction, ObjectEntity = gObjectEntity,
                      SubObjectEntity = gSubObjectEntity, DateReceivedFirstUtc = gDateReceivedFirstUtc ?? noDate,
                      DateReceivedLastUtc = gDateReceivedLastUtc ?? noDate, Count = gCountDownload,
                      Id = gId, DownloadCount = gCountDownload1
                    };

                    groupsCurrent.AddSafe(owner, executionOptions, identification, existingGroup);
                    ++groupsAdded;
                  } else {
                    // Only reached when the table holds several rows with the same six values. The
                    // group keeps the Id of the first such row and folds the later rows' counts
                    // and dates into it, so a later update writes the combined totals onto that
                    // one row.
                    existingGroup.DateReceivedFirstUtc = DateMin(existingGroup.DateReceivedFirstUtc, gDateReceivedFirstUtc ?? noDate);
                    existingGroup.DateReceivedLastUtc = DateMax(existingGroup.DateReceivedLastUtc, gDateReceivedLastUtc ?? noDate);
                    existingGroup.Count += gCountDownload;
                    existingGroup.DownloadCount += gCountDownload1;
                    ++groupsUpdated;
                  }
                }

                // groupsUpdated counts rows that shared a key with an earlier row. A value above
                // zero means the table held duplicate combinations, and they were folded together
                // above.
                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Database has {groupsTotal:N0} statistic groups: {groupsUpdated:N0} messages were updates (should be 0), {groupsAdded} were unique statistic groups.",
                  "itgendch984");

                if (groupsTotal != groupsAdded + groupsUpdated) {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    "*** WARNING. The total of number of rows should equal the rows added and updated.",
                    "itgendch985"); 
                }

                if (groupsUpdated != 0) {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    "*** WARNING. The total of number of rows updated should be zero.",
                    "itgendch986"); 
                }

                // Sums the rows affected by the updates below, for the closing trace.
                var newGroupsUpdatedCount = 0L;

                var comparer = DerivedAnonymousTypeEqualityComparer.Create<DataReplicatorMessageGroup>(
                  new[] { new DataReplicatorMessageGroup() },
                  (x, y) => x.ProviderName == y.ProviderName
                            && x.DataContainerID == y.DataContainerID
                            && x.ApplicationPartition == y.ApplicationPartition
                            && x.Action == y.Action
                            && x.ObjectEntity == y.ObjectEntity
                            && x.SubObjectEntity == y.SubObjectEntity,
                  x => HashCode.Combine(
                    x.ProviderName, x.DataContainerID, x.ApplicationPartition, x.Action, x.ObjectEntity,
                    x.SubObjectEntity));

                /*
                 * There may be remaining duplicates; add them together again.
                 */
                var collectedStatisticsNew 
                  = collectedStatistics
                    .GroupBy(
                      x => new DataReplicatorMessageGroup {
                        ProviderName = x.ProviderName, DataContainerID = x.DataContainerID,
                        ApplicationPartition = x.ApplicationPartition, Action = x.Action, ObjectEntity = x.ObjectEntity,
                        SubObjectEntity = x.SubObjectEntity
                      }, comparer)
                    .Select(
                      grp => new DownloadGroupStatistics {
                        ProviderName = grp.Key.ProviderName, DataContainerID = grp.Key.DataContainerID,
                        ApplicationPartition = grp.Key.ApplicationPartition, Action = grp.Key.Action,
                        ObjectEntity = grp.Key.ObjectEntity, SubObjectEntity = grp.Key.SubObjectEntity,
                        DateReceivedFirstUtc = grp.Min(m => m.DateReceivedFirstUtc),
                        DateReceivedLastUtc = grp.Max(m => m.DateReceivedLastUtc), Count = grp.Sum(m => m.Count),
                        DownloadCount = grp.Sum(m => m.DownloadCount)
                      })
                    .ToList();
                
                // Holds collected groups with no matching database row. They are inserted in one
                // bulk call after all updates have run.
                var collectedStatisticsNew2 = new List<DownloadGroupStatistics>();

                /*
                 * Perform update for statistics updates.
                 */
                LogDataCacheEvent(
                  owner, executionOptions, sqlExecutionStep, collectedStatistics, collectedStatisticsNew.Count);
                
                // Each merged group either updates its existing row or is queued for insert.
                // Groups are matched by the case-sensitive string key built from the six grouping
                // values.
                foreach (var grp in collectedStatisticsNew) {
                  if (groupsCurrent
                      .TryGetValue(
                        $"!{grp.ProviderName}/@{grp.DataContainerID}/#{grp.ApplicationPartition}/${grp.Action}/%{grp.ObjectEntity}/^{grp.SubObjectEntity}", 
                        out var existingGroup)) {
                    // Update provider distinct count is not exactly integer math - but good enough.
                    var combinedCount = existingGroup.Count + grp.Count;
                    // Counts are added to the stored totals rather than replacing them, so
                    // statistics build up across download runs. Example: a stored count of 40 plus
                    // a collected 12 gives 52.
                    var combinedDownloadCount = existingGroup.DownloadCount + grp.DownloadCount;
                                           
                    // The first received date is the earlier of the stored and collected values,
                    // and the last received date below is the later of the two, so the stored
                    // range only ever widens.
                    var combinedDateReceivedFirst = existingGroup.DateReceivedFirstUtc < grp.DateReceivedFirstUtc
                      ? existingGroup.DateReceivedFirstUtc
                      : grp.DateReceivedFirstUtc;
                                           
                    var combinedDateReceivedLast = existingGroup.DateReceivedLastUtc > grp.DateReceivedLastUtc
                      ? existingGroup.DateReceivedLastUtc
                      : grp.DateReceivedLastUtc;

                    // The update targets one row by the Id taken from the database index, and sets
                    // both dates and both counts through extraValues with their type names.
                    var filter = new QueryObject();
                    filter.AddFilter(
                      owner, executionOptions,
                      queueMetadataId, CompareOperator.Equals, existingGroup.Id, null);

                    var extraValues = new ParameterList();
                    extraValues.Add(
                      owner, executionOptions, queueMetadataDateReceivedFirst.Name, "datetime", combinedDateReceivedFirst);
                    extraValues.Add(
                      owner, executionOptions, queueMetadataDateReceivedLast.Name, "datetime", combinedDateReceivedLast);

                    extraValues.Add(owner, executionOptions, queueMetadataCount.Name, "int32", combinedCount);
                    extraValues.Add(owner, executionOptions, queueMetadataDownloadCount.Name, "int32", combinedDownloadCount);

                    ResultSet updatedRows = null;

                    // MakeTransactionalSafe and EnlistTransactionIfRequired run on the same fields
                    // and values immediately before each Update, in this order.
                    MakeTransactionalSafe(
                      owner, executionOptions, sqlExecutionStep, _backingDatabaseProvider,
                      queueMetadataFields, extraValues, "itgendch744");

                    EnlistTransactionIfRequired(
                      owner, executionOptions, sqlExecutionStep, _backingDatabaseProvider,
                      queueMetadataFields, extraValues, true);

                    var (statusUpdate, rowsUpdated)
                      = _backingDatabaseProvider.Update(
                        owner, executionOptions, sqlExecutionStep,
                        queueMetadataFields, filter, extraValues, updatedRows);

                    CountProviderCall(
                      owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-update-statistics");

                    if (!statusUpdate.IsSuccessState()) {
                      throw new DraritixSystemException(
                        owner, executionOptions, "itgendch305",
                        $"Invalid result status '{statusUpdate}' for update of incoming message statistics.");
                    }

                    // The filter selects a single Id, so more than one changed row is treated as
                    // an error. Zero changed rows passes without an error and adds nothing to
                    // newGroupsUpdatedCount.
                    if (rowsUpdated > 1) {
                      throw new DraritixSystemException(
                        owner, executionOptions, "itgendch302",
                        $"Update of incoming message statistics changed unrealistic number of {rowsUpdated:N0} records.");
                    }

                    newGroupsUpdatedCount += rowsUpdated;
                  } else {
                    DraritixTrace.WriteLine(owner, executionOptions,
                      $"Register new group to load into database for provider {grp.ProviderName}, data container ID {grp.DataContainerID}, partition {grp.ApplicationPartition}, object {grp.ObjectEntity} and sub-object {grp.SubObjectEntity}.",
                      "itgendch987");

                    // This check compares the grouping strings case-insensitively. Two collected
                    // groups that differ only in letter case pass the case-sensitive lookup above
                    // as separate keys, but are stopped here with itgendch389 instead of reaching
                    // the insert.
                    var existingStatisticGroup = collectedStatisticsNew2.FirstOrDefault(
                      statisticGroup => StringComparer.OrdinalIgnoreCase.Equals(
                        statisticGroup.ProviderName, grp.ProviderName) && StringComparer.OrdinalIgnoreCase.Equals(
                        statisticGroup.DataContainerID, grp.DataContainerID) && StringComparer.OrdinalIgnoreCase.Equals(
                        statisticGroup.ApplicationPartition, grp.ApplicationPartition) && statisticGroup.Action == grp.Action && StringComparer.OrdinalIgnoreCase.Equals(
                        statisticGroup.ObjectEntity, grp.ObjectEntity) && StringComparer.OrdinalIgnoreCase.Equals(
                        statisticGroup.SubObjectEntity, grp.SubObjectEntity));

                    if (existingStatisticGroup is not null) {
                      // Both rows are traced in full before the exception, so the two conflicting
                      // combinations can be compared from the trace.
                      var existingStatisticRow = $"#{existingStatisticGroup.Id}/dc={existingStatisticGroup.DataContainerID}/ac={existingStatisticGroup.Action}/pr={existingStatisticGroup.ProviderName}/ob={existingStatisticGroup.ObjectEntity}/sob={existingStatisticGroup.SubObjectEntity}/ptn={existingStatisticGroup.ApplicationPartition}/cnt={existingStatisticGroup.Count}/dct={existingStatisticGroup.DownloadCount}/drf={existingStatisticGroup.DateReceivedFirstUtc}/drl={existingStatisticGroup.DateReceivedLastUtc}";
                      var newStatisticRow = $"#{grp.Id}/dc={grp.DataContainerID}/ac={grp.Action}/pr={grp.ProviderName}/ob={grp.ObjectEntity}/sob={grp.SubObjectEntity}/ptn={grp.ApplicationPartition}/cnt={grp.Count}/dct={grp.DownloadCount}/drf={grp.DateReceivedFirstUtc}/drl={grp.DateReceivedLastUtc}";

                      DraritixTrace.WriteLine(owner, executionOptions,
                        "Existing combination of statistics to load: " + existingStatisticRow,
                        "itgendch988");
                      
                      DraritixTrace.WriteLine(owner, executionOptions,
                        "New combination of statistics to load: " + newStatisticRow,
                        "itgendch989");
                      
                      throw new DraritixSystemException(owner, executionOptions, "itgendch389", $"There is already a statistic group registered to be loaded into database for provider {grp.ProviderName}, data container ID {grp.DataContainerID}, partition {grp.ApplicationPartition}, object {grp.ObjectEntity} and sub-object {grp.SubObjectEntity}. Trying to load it twice will generate a uniqueness violation.");
                    }

                    collectedStatisticsNew2.Add(grp);
                    
                    var newStatisticRow1 = $"#{grp.Id}/dc={grp.DataContainerID}/ac={grp.Action}/pr={grp.ProviderName}/ob={grp.ObjectEntity}/sob={grp.SubObjectEntity}/ptn={grp.ApplicationPartition}/cnt={grp.Count}/dct={grp.DownloadCount}/drf={grp.DateReceivedFirstUtc}/drl={grp.DateReceivedLastUtc}";

                    DraritixTrace.WriteLine(owner, executionOptions,
                      "Add new statistic to load: " + newStatisticRow1,
                      "itgendch990");
                  }
                }
                
                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Updated {newGroupsUpdatedCount:N0} existing statistic groups in the database.",
                  "itgendch991");

                /*
                 * Perform insert of missing statistics.
                 */
                if (collectedStatisticsNew2.Count > 0) {
                  // New statistics rows are built in a result set that uses a copy of the metadata
                  // column definitions, then inserted in bulk.
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"Upload {collectedStatisticsNew2.Count:N0} new statistic groups into the database.",
                    "itgendch992");

                  var queueMetadataFieldsInsert = new DatabaseColumnDefinitionCollection(
                    owner, executionOptions, queueMetadataFields.Values);

                  var queueMetadataInsert = new ResultSet(owner, executionOptions, Manager);
                  queueMetadataInsert.Fields = queueMetadataFieldsInsert;

                  var queueMetadataFieldsInsertCount
                    = queueMetadataFieldsInsert.Count;

                  var noParameters = new ParameterList();

                  // FetchStatistics fills noParameters with name/value pairs. These are mapped to
                  // column positions in the insert fields and copied into every new row as its
                  // starting values.
                  FetchStatistics(
                    owner, executionOptions, sqlExecutionStep, _backingDatabaseProvider, noParameters, false);

                  var noParametersValues = noParameters
                    .NameValues
                    .ToDictionarySafe(
                      owner, executionOptions,
                      nv => queueMetadataFieldsInsert.GetPositionByColumnNameSafe(owner, executionOptions, nv.Key, true),
                      nv => nv.Value);

                  foreach (var group in collectedStatisticsNew2) {
                    // The array capacity is the number of those starting values plus the ten
                    // columns set explicitly below. The explicit values are written after the
                    // starting values, so a group's own value wins when both target the same
                    // column.
                    var count = noParametersValues.Count + 10;

                    // Begin with +10 for parameter constants.
                    ISparseArray resultSetValues
                      = new SparseArray(owner, executionOptions, count, queueMetadataFieldsInsertCount);

                    foreach (var p in noParametersValues) {
                      resultSetValues[p.Key] = p.Value;
                    }

                    resultSetValues[queueMetadataProviderName.Position] = group.ProviderName;
                    resultSetValues[queueMetadataDataContainerID.Position] = group.DataContainerID;
                    resultSetValues[queueMetadataApplPartition.Position] = group.ApplicationPartition;
                    resultSetValues[queueMetadataAction.Position] = group.Action;
                    resultSetValues[queueMetadataObjectEntity.Position] = group.ObjectEntity;
                    resultSetValues[queueMetadataSubObjectEntity.Position] = group.SubObjectEntity;
                    resultSetValues[queueMetadataDateReceivedFirst.Position] = group.DateReceivedFirstUtc;
                    resultSetValues[queueMetadataDateReceivedLast.Position] = group.DateReceivedLastUtc;
                    resultSetValues[queueMetadataCount.Position] = group.Count;
                    resultSetValues[queueMetadataDownloadCount.Position] = group.DownloadCount;

                    queueMetadataInsert.Data.Add(resultSetValues);
                  }

                  // Below statement necessary, as the resultset can be 'processed' by the specific providers.
                  Manager
                    .CompleteAudit(
                      owner, executionOptions, queueMetadataInsert, _backingDatabaseProvider, null,
                      PreferFreshConnection(), "repository");

                  // Holds the bulk insert duration for the event log entry written after the
                  // insert.
                  var messageInsertDurationInMilliseconds63 = 0D;

                  {
                    var tsmtotBatch = DateTime.UtcNow;

                    // The bulk insert uses FetchBatchSize for batching. A status that is not a
                    // success stops here with itgendch373 before the event is logged.
                    var (statusInsert, insertResponse) = _backingDatabaseProvider.InsertBulk(
                      owner, executionOptions, sqlExecutionStep, queueMetadataFields, queueMetadataInsert, FetchBatchSize(), null);

                    CountProviderCall(
                      owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-insert-bulk-statistics");

                    if (!statusInsert.IsSuccessState()) {
                      throw new DraritixSystemException(
                        owner, executionOptions, "itgendch373",
                        $"Result status for table '{queueMetadataFields.FullQualifiedName}' must be successful, but it was '{statusInsert}'.");
                    }

                    messageInsertDurationInMilliseconds63
                      = (DateTime.UtcNow - tsmtotBatch).TotalMilliseconds;

                    // Logs how many statistics rows the insert reported as written, with the
                    // insert duration.
                    LogDataCacheEvent(
                      owner, executionOptions, sqlExecutionStep,
                      new DcEventLog(
                        owner, executionOptions, "itgendch374",
                        $"Stored {insertResponse.RowsInserted:N0} incoming message statistics in my local queue in database.",
                        null, null,
                        null, null, null,
                        tsmtot, $"{messageInsertDurationInMilliseconds63:N0}", $"{insertResponse.RowsInserted}"));
                  }
                }
              }
            }
          }
        } else {
          // When getMessages is false nothing is downloaded, stored, deleted or merged, and the
          // caller gets zero counts and no ID range.
          minimumIdRetrieved = null;
          maximumIdRetrieved = null;
          rowCountDownloaded = 0;
          batchesDownloaded = 0;
        }
      }
    }
  }
}
