/*
 * Marks webhook incoming-message rows as forwarded and later deletes forwarded rows once they pass
 * a retention cutoff; both methods belong to the partial DataCacheProvider class.
 * MarkConsumedIncomingMessagesAsHandled builds a filtered update that turns forwarded_flag from
 * 'N' to 'Y' and stamps date_forwarded. PurgeOldForwardedIncomingMessages deletes rows whose
 * forwarded_flag is 'Y' and whose date_forwarded is before the cutoff, so a row can only be purged
 * after it has been marked. Both methods make their nfg calls while holding a lock on mwd. The
 * purge also keeps ngl as a next-run time, guarded by ngk, so only one thread purges at a time and
 * a completed run defers the next one by an hour.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.DataCache;

using ObfuscationAttribute = System.Reflection.ObfuscationAttribute;

// ReSharper disable All

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Returns the number of rows that nfg.Update reports as changed. The rows updated are the
    /// unforwarded WEBHOOK rows of one partition and one fully qualified table whose object or
    /// subobject entity equals webhookTopic, optionally limited to ids up to maxIncomingMessageId.
    /// An empty or null name, partition or topic throws before any query is built. Any exception,
    /// including those validation throws, passes through the catch below, which attaches the three
    /// inputs and then rethrows.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private
        long MarkConsumedIncomingMessagesAsHandled(
            GlobalState  owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep
          , string     fullQualifiedName
          , string     partitionCode
          , string     webhookTopic
          , long?      maxIncomingMessageId
        )
    {
        // The try covers the input checks too, so a missing-argument exception still gets the
        // name, partition and topic attached in the catch.
        try
        {
            if (string.IsNullOrEmpty(fullQualifiedName))
            {
                throw new
                    DraritixSystemException(
                        owner
                      , executionOptions
                      , "itgendch411"
                      , "Missing fully qualified table name."
                    );
            }

            if (string.IsNullOrEmpty(partitionCode))
            {
                throw new
                    DraritixSystemException(
                        owner
                      , executionOptions
                      , "itgendch412"
                      , "Missing partition code."
                    );
            }

            if (string.IsNullOrEmpty(webhookTopic))
            {
                throw new
                    DraritixSystemException(
                        owner
                      , executionOptions
                      , "itgendch413"
                      , "Missing webhook topic."
                    );
            }

            // The definition is resolved in two steps: first through nfg for this execution step,
            // then on the result with true. Its table name and fields then feed the typed column
            // list below.
            var objectDefinition = GetObjectDefinition(
                owner
              , executionOptions
              , sqlExecutionStep
              , nfg
            ).
            GetObjectDefinition(
                owner
              , executionOptions
              , true
            );

            // columnDefinitions is indexed by column name in the filters and is passed to the
            // schema checks and to Update, so every filter and set column refers to this one list.
            var columnDefinitions =
                GetTypesafeParameterList(
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , objectDefinition.TableName
                  , objectDefinition.GetFields(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                    )
                  , GetParseEnvironment()
                );

            var queryObject =
                new QueryObject();

            // Only rows of type WEBHOOK qualify. Rows of other types are never marked by this
            // method.
            queryObject.
                AddFilter(
                    owner
                  , executionOptions
                  , columnDefinitions["type"]
                  , CompareOperator.Equal
                  , "WEBHOOK"
                );

            // Limiting the update to 'N' rows means a repeated call does not touch rows that are
            // already marked. Their date_forwarded therefore keeps its first value, and that value
            // is what the purge's retention cutoff measures from.
            queryObject.
                AddFilter(
                    owner
                  , executionOptions
                  , columnDefinitions["forwarded_flag"]
                  , CompareOperator.Equal
                  , 'N'
                );

            // Restricts the update to the caller's partition. partitionCode has already been
            // checked to be non-empty.
            queryObject.
                AddFilter(
                    owner
                  , executionOptions
                  , columnDefinitions["appl_partition_c"]
                  , CompareOperator.Equal
                  , partitionCode
                );

            // With no bound, every matching unforwarded row is marked. With a bound, for example
            // 500, rows with id 501 or higher stay 'N' for a later call.
            if (maxIncomingMessageId != null)
            {
                // The id column is built here as a decimal DatabaseColumn instead of being taken
                // from columnDefinitions.
                var filterGroupMaximumTime =
                    new FilterGroup(
                        owner
                      , executionOptions
                    );

                filterGroupMaximumTime.
                    Add(
                        owner
                      , executionOptions
                      , new
                            DatabaseColumn(
                                owner
                              , executionOptions
                              , "id"
                              , "decimal"
                            )
                      , CompareOperator.LessOrEqual
                      , maxIncomingMessageId.Value
                    );

                queryObject.AddFilterGroup(filterGroupMaximumTime);
            }

            // The table name filter sits in its own group and compares table_full_qualified_name,
            // so rows of other tables that share the partition and topic are left alone.
            var filterGroupFullQualifiedNameTableName =
                new FilterGroup(
                    owner
                  , executionOptions
                );

            filterGroupFullQualifiedNameTableName.
                Add(
                    owner
                  , executionOptions
                  , new DatabaseColumn(
                        owner
                      , executionOptions
                      , "table_full_qualified_name"
                      , "string"
                    )
                  , CompareOperator.Equal
                  , fullQualifiedName
                );

            queryObject.
                AddFilterGroup(
                    filterGroupFullQualifiedNameTableName
                );

            // This group holds two conditions. Because the second is added with
            // LogicalOperator.Or, a row matches when either object_entity or subobject_entity
            // equals webhookTopic.
            var filterGroupObject =
                new FilterGroup(
                    owner
                  , executionOptions
                );

            filterGroupObject.
                Add(
                    owner
                  , executionOptions
                  , columnDefinitions["object_entity"]
                  , CompareOperator.Equal
                  , webhookTopic
                );

            filterGroupObject
                .Add(
                    owner
                  , executionOptions
                  , columnDefinitions["subobject_entity"]
                  , CompareOperator.Equal
                  , webhookTopic
                  , LogicalOperator.Or
                );

            queryObject.
                AddFilterGroup(
                    filterGroupObject
                );

            // The two set values are exactly what the purge query later filters on: forwarded_flag
            // 'Y' and date_forwarded.
            var setColumnValues =
                new ParameterList();

            setColumnValues.
                Add(
                    owner
                  , executionOptions
                  , "forwarded_flag"
                  , "char"
                  , 'Y'
                );

            // The timestamp is taken in UTC, which matches the UtcNow-based cutoff that
            // PurgeOldForwardedIncomingMessages compares it against.
            setColumnValues.
                Add(
                    owner
                  , executionOptions
                  , "date_forwarded"
                  , "datetime"
                  , DateTime.UtcNow
                );

            // Both CheckTableSchema overloads receive the column list and the set values before
            // the update is sent. If either throws, no rows are changed.
            CheckTableSchema(
                owner
              , executionOptions
              , sqlExecutionStep
              , nfg
              , columnDefinitions
              , setColumnValues
              , "itgendch738"
            );

            CheckTableSchema(
                owner
              , executionOptions
              , sqlExecutionStep
              , nfg
              , columnDefinitions
              , setColumnValues
              , true
            );

            // Passed to Update as null, so the update gets no parameter result set.
            ResultSet parameterResultSet = null;

            // When maxIncomingMessageId is null, the interpolation prints nothing for the bound.
            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , $"Mark incoming messages as handled for table {fullQualifiedName} on partition {partitionCode} and webhook topic {webhookTopic} " +
                $"with an ID less or equal to {maxIncomingMessageId:N0}" +
                "."
              , "itgendch942"
            );

            (ActionResultStatus actionResultStatus, long noRowsUpdated) ResultUpdate;

            // The Update runs under mwd, the same lock the purge takes around each Delete batch.
            // Within this process, marking and deleting therefore never use nfg at the same time.
            lock (mwd)
            {
                ResultUpdate = nfg.Update(
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , columnDefinitions
                  , queryObject
                  , setColumnValues
                  , parameterResultSet
                );
            }

            // One access is counted per call, not per row. The count happens before the status
            // check, so failed updates are counted as well.
            LogFunctionalAccess(
                owner
              , executionOptions
              , sqlExecutionStep
              , "count-metadata-incoming-messages-consumed-mark-handled"
              , 1
            );

            var ar = ResultUpdate.actionResultStatus;

            // A non-success status becomes an exception carrying the table, partition and status.
            // The caller never receives a row count from an unsuccessful update.
            if (!ar.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner
                  , executionOptions
                  , "itgendch298"
                  , $"Could not update incoming messages for '{fullQualifiedName}' on partition '{partitionCode}'" +
                    $"; status '{ar}'."
                );
            }

            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , $"Marked {ResultUpdate.noRowsUpdated:N0} unhandled incoming messages for table '{fullQualifiedName}'" +
                $", webhook topic '{webhookTopic}', partition '{partitionCode}' as handled."
              , "itgendch943"
            );

            // The result may be zero when no unforwarded rows match, and that is still a success.
            return ResultUpdate.noRowsUpdated;
        }
        catch (Exception exception)
        {
            // Context is added to the exception's Data under fixed keys so that handlers further
            // up can see which table, partition and topic failed. The bare throw afterwards keeps
            // the original stack trace.
            exception.
                Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-data-cache-mark-consumed-messages-full-qualified-name"
                  , fullQualifiedName);
            exception.
                Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-data-cache-mark-consumed-messages-partition"
                  , partitionCode);
            exception.
                Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-data-cache-mark-consumed-messages-webhook-topic"
                  , webhookTopic);

            throw;
        }
    }

    /// <summary>
    /// Deletes forwarded rows older than the retention cutoff in batches and returns the total
    /// deleted. It returns 0 when the run is skipped because ngl is still in the future, or when
    /// another thread has already done the run. The delete query filters only on forwarded_flag and
    /// date_forwarded. fullQualifiedName, partitionCode and webhookTopic appear only in messages,
    /// and tablePartition only adds ids to the error event, so rows are purged across all tables
    /// and partitions. The caller's maximumTimeInSeconds limits how long new batches keep starting.
    /// </summary>
    private
        long
        PurgeOldForwardedIncomingMessages(
            GlobalState     owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep
          , string          fullQualifiedName
          , string          partitionCode
          , string          webhookTopic
          , DcTablePartition tablePartition
          , int?            maximumTimeInSeconds
        )
    {
        // Both counters stay at zero when the purge is skipped, and that zero is what the method
        // returns.
        var totalRowsDeleted =
            0L;

        var noBatchesDeleted =
            0;

        // Perform synchronization of multiple threads in a single process
        if (!ngl.HasValue ||
            ngl < DateTime.UtcNow
           )
        {
            // Double-checked locking: the unlocked test skips the lock while ngl lies in the
            // future, and the repeat test inside ngk stops a thread that waited on the lock from
            // purging again right after another thread has set ngl. ngk is taken before mwd here,
            // so any other code that holds both locks should take them in the same order.
            lock (ngk)
            {
                if (!ngl.HasValue ||
                    ngl < DateTime.UtcNow
                   )
                {
                    var stopWatch =
                        DateTime.UtcNow;

                    // Sets the time after which no new batch starts. With maximumTimeInSeconds
                    // null, the default is 4 * 60 * 60 = 14400 seconds, so a batch starting more
                    // than four hours after stopWatch is the last one.
                    var maximumTimeToKeepFrontierTimestamp =
                        stopWatch.
                            AddSeconds(
                                maximumTimeInSeconds
                              ?? 4 * 60 * 60
                            );

                    // The cutoff is now minus the retention seconds, passed to Floor with a
                    // one-day span. For example, with a retention of 604800 seconds (seven days)
                    // and a run at noon, the value before Floor is noon seven days earlier.
                    var deleteUpToIncluding =
                        (
                            stopWatch.
                                AddSeconds(
                                    -SecondsRetentionForwardedIncomingMessagesDefaulted
                                )
                        ).
                        Floor(
                            TimeSpan.FromDays(
                                1
                            )
                        );

                    DraritixTrace.WriteLine(
                        owner
                      , executionOptions
                      , $"Delete handled incoming messages older than {deleteUpToIncluding} (retention period is {SecondsRetentionForwardedIncomingMessagesDefaulted} seconds)."
                      , "itgendch944"
                    );

                    var queryObjectDelete =
                        new QueryObject();

                    // Only rows marked 'Y' by MarkConsumedIncomingMessagesAsHandled are eligible.
                    // Unforwarded rows are never deleted here, whatever their age.
                    queryObjectDelete.
                        AddFilter(
                            owner
                          , executionOptions
                          , new DatabaseColumn(
                                owner
                              , executionOptions
                              , "forwarded_flag"
                              , "char"
                            )
                          , CompareOperator.Equal
                          , 'Y'
                        );

                    queryObjectDelete.
                        AddFilter(
                            owner
                          , executionOptions
                          , new DatabaseColumn(
                                owner
                              , executionOptions
                              , "date_forwarded"
                              , "datetime"
                            )
                          , CompareOperator.LessThan
                          , deleteUpToIncluding
                        );

                    // The query's row count is set to the batch size. The loop below treats a
                    // result smaller than GetMaximumBatchRows() as the last batch.
                    queryObjectDelete.NumberOfRows =
                        GetMaximumBatchRows();

                    var batchDone =
                        false;

                    // The loop always runs at least once, so a completed run counts at least one
                    // batch even when nothing is deleted.
                    while (!batchDone)
                    {
                        var start =
                            DateTime.UtcNow;

                        (ActionResultStatus actionResultStatus, long noRowsUpdated) ResultUpdate;

                        // mwd is held for one batch at a time, not for the whole purge.
                        // MarkConsumedIncomingMessagesAsHandled can therefore update between
                        // batches.
                        lock (mwd)
                        {
                            try
                            {
                                ResultUpdate =
                                    nfg.Delete(
                                        owner
                                      , executionOptions
                                      , sqlExecutionStep
                                      , GetIncomingMessagesFields(
                                            owner
                                          , executionOptions
                                          , sqlExecutionStep
                                          , GetIncomingMessagesTableName()
                                        )
                                      , queryObjectDelete
                                    );
                            }
                            catch (Exception exception)
                            {
                                // On failure, an event is logged with a code that depends on the
                                // exception type, and then the exception is rethrown. Because the
                                // throw leaves the loop before ngl is set, the next call tries the
                                // purge again instead of waiting an hour.
                                var exceptionToString =
                                    exception.ToString();

                                DcEventLog newDcEventLog;

                                // For a ValidationException, the event gets its MessageCode. Any
                                // other exception is logged under a separate code with a null
                                // message code. Both events carry the batch start time and the
                                // full exception text.
                                if (exception is ValidationException validationException)
                                {
                                    newDcEventLog = new DcEventLog(
                                        owner
                                      , executionOptions
                                      , "itgendch523"
                                      , "Internal error in deleting old incoming messages."
                                      , null
                                      , null
                                      , null
                                      , null
                                      , null
                                      , start
                                      , validationException.MessageCode
                                      , exceptionToString
                                    );
                                }
                                else
                                {
                                    newDcEventLog = new DcEventLog(
                                        owner
                                      , executionOptions
                                      , "itgendch527"
                                      , "Unhandled external error in deleting old incoming messages."
                                      , null
                                      , null
                                      , null
                                      , null
                                      , null
                                      , start
                                      , null
                                      , exceptionToString
                                    );
                                }

                                // When a table partition is given, the event is tied to its data
                                // container and table ids. Without one, those ids stay unset.
                                if (tablePartition != null)
                                {
                                    newDcEventLog.DcrId =
                                        tablePartition.Table.DataContainer.Id;
                                    newDcEventLog.TbeId =
                                        tablePartition.Table.Id;
                                }

                                LogEvent(
                                    owner
                                  , executionOptions
                                  , sqlExecutionStep
                                  , newDcEventLog
                                  , false
                                );

                                throw;
                            }
                        }

                        // One access is counted per batch, so a purge of three batches adds three.
                        LogFunctionalAccess(
                            owner
                          , executionOptions
                          , sqlExecutionStep
                          , "count-metadata-incoming-messages-delete-old"
                          , 1
                        );

                        var ar = ResultUpdate.actionResultStatus;

                        // A non-success status throws here, and ngl stays unchanged.
                        if (!ar.IsSuccessState())
                        {
                            throw new
                                DraritixSystemException(
                                    owner
                                  , executionOptions
                                  , "itgendch297"
                                  , $"Could not delete handled incoming messages for '{fullQualifiedName}' on partition '{partitionCode}'" +
                                    $"; status '{ar}'."
                                );
                        }

                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , $"Deleted {ResultUpdate.noRowsUpdated} " +
                            $"handled incoming messages for table '{fullQualifiedName}', " +
                            $"webhook topic '{webhookTopic}', " +
                            $"partition '{partitionCode}'."
                          , "itgendch945"
                        );

                        if (!ResultUpdate.actionResultStatus.IsSuccessState())
                        {
                            DraritixTrace.WriteLine(
                                owner
                              , executionOptions
                              , $"Purge of old incoming messages " +
                                $"finished since not successful."
                              , "itgendch946"
                            );

                            batchDone = true;
                        }
                        else if (ResultUpdate.noRowsUpdated < GetMaximumBatchRows())
                        {
                            DraritixTrace.WriteLine(
                                owner
                              , executionOptions
                              , $"Purge of old incoming messags " +
                                $"finished " +
                                $"since last batch contained less rows than expected, indicating no more rows left to purge."
                              , "itgendch947"
                            );

                            batchDone = true;
                        }
                        else if (start > maximumTimeToKeepFrontierTimestamp)
                        {
                            DraritixTrace.WriteLine(
                                owner
                              , executionOptions
                              , $"Purge of old incoming messages " +
                                $"finished before completion, " +
                                $"since the maximum allowed end time {maximumTimeToKeepFrontierTimestamp} has been exceeded."
                              , "itgendch948"
                            );

                            batchDone = true;
                        }
                        else
                        {
                            batchDone = false;
                        }

                        // The rows from the final batch are added as well, because these two lines
                        // run after batchDone is decided.
                        totalRowsDeleted += ResultUpdate.noRowsUpdated;
                        noBatchesDeleted++;
                    }

                    DraritixTrace.WriteLine(
                        owner
                      , executionOptions
                      , $"Deleted {totalRowsDeleted:N0} handled incoming messages older than {deleteUpToIncluding} (UTC) in {(DateTime.UtcNow - stopWatch).TotalMilliseconds:N0} ms."
                      , "itgendch949"
                    );

                    // After a completed run, the next purge is allowed 3600 seconds, that is one
                    // hour, later. Calls in between take the skip branch without locking.
                    ngl =
                        DateTime.UtcNow.
                            AddSeconds(
                                3_600
                            );

                    DraritixTrace.WriteLine(
                        owner
                      , executionOptions
                      , $"Next delete of old handled incoming messages is planned to occur after {ngl}."
                      , "itgendch950"
                    );

                    // The event code distinguishes an empty run from one that deleted rows. Both
                    // events report the batch count and the next check time, with stopWatch as the
                    // start time.
                    var eventLog =
                        totalRowsDeleted == 0
                            ? new DcEventLog(
                                  owner
                                , executionOptions
                                , "itgendch627"
                                , $"There are no forwarded incoming messages older than {deleteUpToIncluding} (UTC)" +
                                  $" in {noBatchesDeleted:N0} groups to delete." +
                                  $" Next check at {ngl}."
                                , null
                                , null
                                , null
                                , null
                                , null
                                , stopWatch
                            )
                            : new DcEventLog(
                                  owner
                                , executionOptions
                                , "itgendch620"
                                , $"Deleted {totalRowsDeleted:N0} forwarded incoming messages older than {deleteUpToIncluding} (UTC)" +
                                  $" in {noBatchesDeleted:N0} groups." +
                                  $" Next check at {ngl}."
                                , null
                                , null
                                , null
                                , null
                                , null
                                , stopWatch
                            );

                    LogEvent(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , eventLog
                      , false
                    );
                }
                else
                {
                    // Reached when a thread waited on ngk while another thread completed the purge
                    // and moved ngl forward.
                    DraritixTrace.WriteLine(
                        owner
                      , executionOptions
                      , "Delete of old handled incoming messages " +
                        "was executed by another thread."
                      , "itgendch951"
                    );
                }
            }
        }
        else
        {
            // The fast path taken while ngl is in the future. It returns 0 without touching the
            // database or either lock.
            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , $"Delete of old handled incoming messages " +
                $"skipped; will not be executed till after {ngl}."
              , "itgendch952"
            );
        }

        // The sum of all batch counts from this call, or 0 when this thread did not run the purge.
        return totalRowsDeleted;
    }
}
