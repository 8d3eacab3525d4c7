/*
 * Clears handled webhook messages out of the data cache's incoming-messages table in two stages.
 * MarkConsumedIncomingMessagesAsHandled runs one filtered update that sets forwarded_flag to 'Y'
 * and stamps date_forwarded on unforwarded WEBHOOK rows for a table, partition and webhook topic,
 * and returns the number of rows it changed. PurgeForwardedMessages deletes rows with
 * forwarded_flag 'Y' and a date_forwarded older than the retention cutoff, one page at a time, and
 * then sets agiz to one hour ahead so that calls before that time skip the purge. Both methods
 * hold databaseLock around their database call, and the purge also locks agiy so that only one
 * thread purges at a time.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.DataCache
{
  public partial class DataCacheProvider : GenericServiceDataProvider
  {

    /// <summary>
    /// Markeert de gepubliceerde berichten van de incoming_messages tabel voor gegeven tabel, webhook onderwerp, partition
    /// en topic welke een lagere dan wel gelijk id hebben dan gegeven.
    /// </summary>
    /// <param name="fullQualifiedName">De fully qualified name voor welke de berichten gemarkeerd dienen te worden.</param>
    /// <param name="partitionCode">De partitie voor welke de berichten gemarkeerd dienen te worden, overeenkomend met de databaase</param>
    /// <param name="webhookTopic">The webhook topic to which the messages are coupled, corresponding to datacache_incoming_messages.webhook_topic_c. Could be the same as the object entity, but also a sub object entity.</param>
    /// <param name="maxIncomingMessageId">The maximum id of the datacache_incoming_messages items update here; when not supplied,
    /// all rows for the table, partition and webhook topic will be orked off. Note that only messages with the forwarded_flag_c
    /// set to 'N' will be updated, indepentend of whether the provided id is higher.</param>
    /// <returns>Het aantal geactualiseerde rijen.</returns>
    private long MarkConsumedIncomingMessagesAsHandled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullQualifiedName, string partitionCode, string webhookTopic, long? maxIncomingMessageId)
    {
      // The whole body is wrapped so that any failure, including the argument checks below, gets
      // the three identifying arguments attached to the exception before it is rethrown.
      try
      {
        // Each missing argument throws its own message code before the database is touched, so an
        // empty value never widens the update to all tables, partitions or topics.
        if (string.IsNullOrEmpty(fullQualifiedName))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch411", "Missing fully qualified table name.");
        }

        if (string.IsNullOrEmpty(partitionCode))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch412", "Missing partition code.");
        }

        if (string.IsNullOrEmpty(webhookTopic))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch413", "Missing webhook topic.");
        }

        var database = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
        var updateObject = DC8C30E7_GetDcIncomingMessagesTableSpecification(owner, executionOptions, sqlExecutionStep, database);

        var tableDefinition = updateObject.GetObjectDefinition(owner, executionOptions, true);

        var columns = tableDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // The field collection is built from the live column list plus the primary key field, and
        // is indexed by column name in the filters below.
        var entitiesWithRequiredFields =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            tableDefinition.TableName,
            columns,
            CC_METADATA_PRIMARY_KEY_FIELD_NAME
          );

        // These three conditions always apply. Because of the 'N' filter, a second call with the
        // same arguments finds no rows and returns 0.
        var queryObject = new QueryObject();
        queryObject.AddFilter(owner, executionOptions, entitiesWithRequiredFields["type"], CompareOperator.Equals, "WEBHOOK");
        queryObject.AddFilter(owner, executionOptions, entitiesWithRequiredFields["forwarded_flag"], CompareOperator.Equals, 'N');
        queryObject.AddFilter(owner, executionOptions, entitiesWithRequiredFields["appl_partition_c"], CompareOperator.Equals, partitionCode);

        // With a null id every matching row is updated. With 500, only rows with id up to and
        // including 500 are updated, and higher ids wait for a later call.
        if (maxIncomingMessageId != null)
        {
          var filterById = new FilterGroup(owner, executionOptions);
          filterById.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "id", "decimal"), CompareOperator.LessThanOrEqual, maxIncomingMessageId.Value);
          queryObject.AddFilterGroup(filterById);
        }

        // The table name column is built directly as a DatabaseColumn with type "string" rather
        // than taken from the field collection.
        var filterTableFullName = new FilterGroup(owner, executionOptions);
        filterTableFullName.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "table_full_qualified_name", "string"), CompareOperator.Equals, fullQualifiedName);
        queryObject.AddFilterGroup(filterTableFullName);

        // The two topic conditions share one group and are joined by Or, so a row matches when
        // either object_entity or subobject_entity equals the topic.
        var filterWebhookTopic = new FilterGroup(owner, executionOptions);
        filterWebhookTopic.Add(owner, executionOptions, entitiesWithRequiredFields["object_entity"], CompareOperator.Equals, webhookTopic);
        filterWebhookTopic.Add(owner, executionOptions, entitiesWithRequiredFields["subobject_entity"], CompareOperator.Equals, webhookTopic, LogicalOperator.Or);
        queryObject.AddFilterGroup(filterWebhookTopic);

        // These are the values written to every matched row. The purge later compares
        // date_forwarded, in UTC, against its retention cutoff.
        var parameterList = new ParameterList();
        parameterList.Add(owner, executionOptions, "forwarded_flag", "char", 'Y');
        parameterList.Add(owner, executionOptions, "date_forwarded", "datetime", DateTime.UtcNow);

        EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, database, entitiesWithRequiredFields, parameterList, "itgendch738");
        EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, database, entitiesWithRequiredFields, parameterList, true);

        ResultSet resultSet = null;

        // When maxIncomingMessageId is null, the interpolated id appears as empty text in this
        // message.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Mark incoming messages as handled for table {fullQualifiedName} on partition {partitionCode} and webhook topic {webhookTopic} with an ID less or equal to {maxIncomingMessageId:N0}.",
          "itgendch942",
          LoggingLevel.Warning
        );

        (ActionResultStatus, long) update_result;
        // The update shares databaseLock with the purge's deletes, so the two never run against
        // the database at the same moment.
        lock (databaseLock)
        {
          update_result = database.Update(owner, executionOptions, sqlExecutionStep, entitiesWithRequiredFields, queryObject, parameterList, resultSet);
        }

        // The statistic is raised before the status is checked, so failed updates are counted as
        // well.
        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-consumed-mark-handled", 1L);

        var response_status = update_result.Item1;

        // A non-success status becomes an exception, so a caller only ever receives a row count
        // from a successful update.
        if (!response_status.IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch298", $"Could not update incoming messages for '{fullQualifiedName}' on partition '{partitionCode}'; status '{response_status}'.");
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Marked {update_result.Item2:N0} unhandled incoming messages for table '{fullQualifiedName}', webhook topic '{webhookTopic}', partition '{partitionCode}' as handled.",
          "itgendch943",
          LoggingLevel.Warning,
          null,
          null,
          null,
          update_result.Item2
        );

        return update_result.Item2;
      }
      catch (Exception ex)
      {
        // Each argument is added under a fixed key in ex.Data. The plain throw then rethrows the
        // original exception with its stack trace intact.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-mark-consumed-messages-full-qualified-name", fullQualifiedName, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-mark-consumed-messages-partition", partitionCode, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-mark-consumed-messages-webhook-topic", webhookTopic, false);

        throw;
      }
    }

    /// <summary>
    /// Verwijdert de geconsumeerde incoming messages voor een gegeven tabel, hingebende welke ouder zijn dan de
    /// opgegeven retentieperiode.
    /// </summary>
    /// <param name="webhookTopic">The webhook topic related to the object_entity or subobject_entity of the messages
    /// to remove.</param>
    /// <param name="maximumNumberOfSeconds">The maximum duration in seconds for the purge before stopping and remaining done at next loop.</param>
    private long PurgeForwardedMessages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataContainerIdentification, string partitionName, string webhookTopic, DcTablePartition dcTablePartition, int? maximumNumberOfSeconds)
    {
      // Both counters stay at 0 when the purge is skipped, so a skipped call returns 0.
      var deleted_total = 0L;
      var total_passes = 0;

      // This is a double-checked test. The first check avoids taking the lock while agiz is still
      // in the future. It is repeated inside the lock because a thread that was waiting may find
      // that the thread before it has just purged and moved agiz forward.
      if (agiz == null || agiz < DateTime.UtcNow)
      {
        lock (agiy)
        {
          if (agiz == null || agiz < DateTime.UtcNow)
          {
            var database = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
            var startTime = DateTime.UtcNow;
            // Without a limit, the purge may keep starting new passes for up to 14400 seconds.
            var endTime = startTime.AddSeconds(maximumNumberOfSeconds ?? 14400);

            // The cutoff is the start time minus the retention seconds, then passed through
            // Truncate with a one-day span. It is computed once, so every pass deletes against the
            // same boundary.
            var metadata_forwarded_incoming_messages_can_be_deleted_before =
              startTime
                .AddSeconds(-SecondsRetentionForwardedIncomingMessagesDefaulted)
                .Truncate(TimeSpan.FromDays(1));

            DraritixTrace.WriteLine(owner, executionOptions, $"Delete handled incoming messages older than {metadata_forwarded_incoming_messages_can_be_deleted_before} (retention period is {SecondsRetentionForwardedIncomingMessagesDefaulted} seconds).", "itgendch944", LoggingLevel.Warning);

            // No table, partition or topic filter is set here, so each pass covers all forwarded
            // rows in the table. Those arguments appear only in messages. NumberOfRows caps each
            // delete at one page.
            var queryObject = new QueryObject();
            queryObject.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "forwarded_flag", "char"), CompareOperator.Equals, 'Y');
            queryObject.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_forwarded", "datetime"), CompareOperator.LessThan, metadata_forwarded_incoming_messages_can_be_deleted_before);
            queryObject.NumberOfRows = ForwardedIncomingMessagesDeletePageSizeRows;

            var fields = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetIncomingMessagesTableName());

            // Each iteration deletes one page. The loop runs until a short page signals that no
            // rows are left, or until a pass that started after endTime completes.
            for (var passing = false; !passing;)
            {
              // Cancellation is checked before each pass, so pages that were already deleted stay
              // deleted and the totals are not logged.
              executionOptions.CancellationToken.ThrowIfCancellationRequested();

              var pass_start_time = DateTime.UtcNow;

              (ActionResultStatus, long) response;
              lock (databaseLock)
              {
                // A failing delete is recorded as an event log before the exception is rethrown. A
                // ValidationException keeps its own message code, and any other exception is
                // logged as an unhandled external error.
                try
                {
                  response = database.Delete(owner, executionOptions, sqlExecutionStep, fields, queryObject);
                }
                catch (Exception e)
                {
                  string errorMessage = e.ToString();

                  var ve = e as ValidationException;
                  DcEventLog eventLog;

                  if (ve != null)
                  {
                    eventLog = new DcEventLog(owner, executionOptions, "itgendch523", "Internal error in deleting old incoming messages.", null, null, null, null, null, pass_start_time, ve.MessageCode, errorMessage);
                  }
                  else
                  {
                    eventLog = new DcEventLog(owner, executionOptions, "itgendch527", "Unhandled external error in deleting old incoming messages.", null, null, null, null, null, pass_start_time, null, errorMessage);
                  }

                  // The partition and its table are validated before their identifiers are read,
                  // so the event log can be linked to the data container and table when a
                  // partition is given.
                  if (dcTablePartition != null)
                  {
                    dcTablePartition.Validate(owner, executionOptions);
                    dcTablePartition.Table.Validate(owner, executionOptions);

                    eventLog.DcrId = dcTablePartition.Table.DataContainer.Id;
                    eventLog.TbeId = dcTablePartition.Table.Id;
                  }

                  RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog, false);

                  throw;
                }
              }

              // The statistic counts passes, not deleted rows.
              IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-delete-old", 1L);

              var status = response;
              if (!status.Item1.IsSuccessState())
              {
                throw new DraritixSystemException(owner, executionOptions, "itgendch297", $"Could not delete handled incoming messages for '{dataContainerIdentification}' on partition '{partitionName}'; status '{status.Item1}'.");
              }

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Deleted {status.Item2} handled incoming messages for table '{dataContainerIdentification}', webhook topic '{webhookTopic}', partition '{partitionName}'.",
                "itgendch945",
                LoggingLevel.Warning
              );

              if (!status.Item1.IsSuccessState())
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Purge of old incoming messages finished since not successful.", "itgendch946", LoggingLevel.Info);

                passing = true;
              }
              else if (status.Item2 < ForwardedIncomingMessagesDeletePageSizeRows)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Purge of old incoming messags finished since last batch contained less rows than expected, indicating no more rows left to purge.", "itgendch947", LoggingLevel.Warning);

                passing = true;
              }
              else if (pass_start_time > endTime)
              {
                // The check uses the pass start time, so a pass that began just before endTime
                // still runs. The loop stops only after a full page whose start came after
                // endTime.
                DraritixTrace.WriteLine(owner, executionOptions, $"Purge of old incoming messages finished before completion, since the maximum allowed end time {endTime} has been exceeded.", "itgendch948", LoggingLevel.Info);
                passing = true;
              }
              else
              {
                passing = false;
              }

              // The totals are updated after the exit decision, so the final short page is
              // included. With a page size of 1000 and passes deleting 1000, 1000 and 350 rows,
              // the loop ends on the third pass with deleted_total 2350 and total_passes 3.
              deleted_total += status.Item2;
              total_passes++;
            }

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Deleted {deleted_total:N0} handled incoming messages older than {metadata_forwarded_incoming_messages_can_be_deleted_before} (UTC) in {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms.",
              "itgendch949",
              LoggingLevel.Warning,
              null,
              null,
              null,
              deleted_total
            );

            // agiz moves forward only after the loop finishes normally. If an exception or
            // cancellation ends the purge, agiz keeps its old value and the next call tries again
            // straight away.
            agiz = DateTime.UtcNow.AddSeconds(3600);

            DraritixTrace.WriteLine(owner, executionOptions, $"Next delete of old handled incoming messages is planned to occur after {agiz}.", "itgendch950", LoggingLevel.Warning);

            // When nothing was deleted, the event log reports that no old messages were found;
            // otherwise it reports the deleted count. Both messages include the number of passes
            // and the next check time.
            RegisterEventLog(
              owner,
              executionOptions,
              sqlExecutionStep,
              deleted_total == 0
                ? new DcEventLog(owner, executionOptions, "itgendch627", $"There are no forwarded incoming messages older than {metadata_forwarded_incoming_messages_can_be_deleted_before} (UTC) in {total_passes:N0} groups to delete. Next check at {agiz}.",
                    null, null, null, null, null, startTime)
                : new DcEventLog(owner, executionOptions, "itgendch620", $"Deleted {deleted_total:N0} forwarded incoming messages older than {metadata_forwarded_incoming_messages_can_be_deleted_before} (UTC) in {total_passes:N0} groups. Next check at {agiz}.",
                  null, null, null, null, null, startTime),
              false
            );
          }
          else
          {
            // This branch runs when another thread completed a purge while this one was waiting
            // for the lock.
            DraritixTrace.WriteLine(owner, executionOptions, $"Delete of old handled incoming messages was executed by another thread.", "itgendch951", LoggingLevel.Warning);

          }
        }
      }
      else
      {
        // This is the fast path: no lock is taken and nothing is deleted until agiz has passed.
        DraritixTrace.WriteLine(owner, executionOptions, $"Delete of old handled incoming messages skipped; will not be executed till after {agiz}.", "itgendch952", LoggingLevel.Warning);
      }

      return deleted_total;
    }
  }
}
