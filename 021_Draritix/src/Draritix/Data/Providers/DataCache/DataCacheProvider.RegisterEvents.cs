/*
 * Writes a batch of queued event log entries into the event log table of the backing database and,
 * when due, refreshes the heartbeat row of the current session. Each event row is built in a fixed
 * column order that a column definition array, a result set and a fallback parameter list all
 * share, so the position of each value decides which column it lands in. Rows go through a per-row
 * check, then an audit pass, then one bulk insert. If the bulk insert throws, the code tries to
 * write a single diagnostic row and then rethrows the original exception. The heartbeat step runs
 * whether or not any events were queued, and it requires exactly one session row to change.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Data provider for access to a Data Cache database.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Takes the queued entries from eventLogs and the provider that receives the inserts. Every
    /// row of one call shares the timestamps, SQL user, host name and session values captured once
    /// before the loop, so all rows written together carry identical audit values. Throws
    /// DraritixSystemException when the bulk insert or the heartbeat update reports a non-success
    /// status, or when the heartbeat update touches a row count other than one.
    /// </summary>
    [Obfuscation(
        Feature = "renaming",
        Exclude = true
    )]
    private void RegisterEvents(
        GlobalState                owner,
        ExecutionOptions           executionOptions,
        SqlExecutionStep           sqlExecutionStep,
        AnsiSqlProviderBase        backingDatabaseProvider,
        ConcurrentQueue <DcEventLog> eventLogs
    )
    {
        // A null queue and an empty queue both fail this pattern. In either case nothing is
        // inserted and registerEventsCallCount stays unchanged, but execution still falls through
        // to the heartbeat check further down.
        if (eventLogs is { Count: not 0 })
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"Register {eventLogs?.Count:N0} events.", "itgendci035");

            // Both times are captured once per call. The local time goes into date created and
            // date modified of every bulk row. The UTC time is used for those two columns only in
            // the fallback diagnostic row built in the catch block.
            DateTime          dateStartedLocalDateTime      = DateTime.Now;
            DateTime          dateStartedUtcDateTime        = DateTime.UtcNow;

            // result0092 holds the SQL user from TryGetSqlUser, and errorMessage0092 holds the
            // host name from TryGetHostName. A null from either becomes an empty string, so the
            // Truncate(60) calls later always act on a non-null value.
            string            result0092                    = TryGetSqlUser(owner, executionOptions, sqlExecutionStep) ?? string.Empty;
            string            errorMessage0092              = TryGetHostName(owner, executionOptions, sqlExecutionStep) ?? string.Empty;

            // Manager.SessionId fills the session created and session modified columns, cut to 240
            // characters. A null id becomes an empty string.
            string            createdSessionNumber          = Manager.SessionId                ?? string.Empty;
            // The result of SessionNumberOf fills the transaction created and transaction modified
            // columns as it is, with no fallback for null.
            string?           sessionNumberText             = SessionNumberOf(                  owner, executionOptions, sqlExecutionStep);

            // Each initializer below post-increments this counter, so the columns get ordinals 0
            // through 28 in declaration order. After the array is built the counter holds 29.
            int               columnOrdinal0092             = 0;

            // Defines the 29 event log columns. Rows are positional, so this order must match the
            // order in which the loop adds values to each row. For example, index 12 is guid and
            // index 13 is date_started, which receive eventLog.Guid.ToString() and
            // eventLog.DateStartedUtc. The first nineteen names pass through
            // GetIdentifierWithStandardizedCasing, while the ten audit column names come from the
            // Get...ColumnName helpers. The columns marked nullable: false are txt, guid,
            // date_started and all ten audit columns.
            DatabaseColumn[] databaseColumnDefinitions0092 =
            {
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "txt"),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "dcr_id"),
                    "decimal",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "tbe_id"),
                    "decimal",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "tpn_id"),
                    "decimal",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "tpt_id"),
                    "decimal",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "ptn_id"),
                    "decimal",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "dcr_label"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "tbe_label"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "tpn_label"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "tpt_label"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "ptn_label"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "category_code"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "guid"),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "date_started"),
                    "datetime",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "free_field_1"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "free_field_2"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "free_field_3"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "free_field_4"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    BackingDatabaseProvider
                        .GetIdentifierWithStandardizedCasing(owner, executionOptions, "free_field_5"),
                    "string",
                    null
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetDateCreatedColumnName(owner, executionOptions),
                    "datetime",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetCreatedByColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetCreatedAtColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetSessionCreatedColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetTransactionCreatedColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetDateModifiedColumnName(owner, executionOptions),
                    "datetime",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetModifiedByColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetModifiedAtColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetSessionModifiedColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                ),
                new(
                    owner,
                    executionOptions,
                    columnOrdinal0092++,
                    GetTransactionModifiedColumnName(owner, executionOptions),
                    "string",
                    null,
                    nullable: false
                )
            };

            // Exposes the same array as a sequence so that it can feed both the row-check column
            // collection and the entity field collection below.
            IEnumerable<DatabaseColumn> eventFlowDatabaseColumnDefinition =
                databaseColumnDefinitions0092;

            // Only SqlUtility.CheckRow in the loop uses this collection; it receives each row
            // together with these definitions.
            DatabaseColumnDefinitionCollection eventFlowColumns8391 =
                new(
                    owner,
                    executionOptions,
                    eventFlowDatabaseColumnDefinition
                );

            // Binds the column definitions to the table named by GetEventLogTableName. InsertBulk
            // and the single-row Insert fallback both target this collection, and its
            // FullQualifiedName appears in the failure messages.
            var eventFlowEntityFields8391 =
                CreateEntityFieldCollection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    GetEventLogTableName(),
                    eventFlowDatabaseColumnDefinition,
                    null
                );

            // Collects every event row in memory, so that one audit call and one bulk insert can
            // handle the whole batch.
            ResultSet resultSet0092 =
                new(
                    owner,
                    executionOptions,
                    Manager,
                    0
                );

            // The fields come from the entity field collection's column list rather than from the
            // raw array, so they describe the same columns as bound to the target table.
            resultSet0092.Fields =
                new DatabaseColumnDefinitionCollection(
                    owner,
                    executionOptions,
                    eventFlowEntityFields8391.GetDatabaseColumnList()
                );

            // Starts empty. One sparse array per queued entry is appended, in the order the queue
            // yields them.
            resultSet0092.Data =
                new List<ISparseArray>();

            // Zero-based row index handed to CheckRow. It advances only after a row has been
            // added, so it always equals that row's position in resultSet0092.Data.
            long loopIteration0092 = 0L;

            // Enumerating a ConcurrentQueue walks a snapshot and removes nothing. Entries enqueued
            // during the loop are not written in this call.
            foreach (
                DcEventLog eventLog0092
                    in eventLogs
            )
            {
                // Each free-text value longer than 240 characters is traced and then shortened
                // with CutOutWithEllipsis(240). A value of exactly 240 characters passes through
                // untouched. A null value also passes through, because a null Length makes the
                // comparison false. For example, a 300-character text is traced once and then
                // replaced by the CutOutWithEllipsis output.
                string? shortenedTxt0092 = eventLog0092.Txt;

                if (shortenedTxt0092?.Length > 240)
                {
                    // The trace message contains the full, untruncated value, so an overlong text
                    // appears completely in the trace output.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log text '{shortenedTxt0092}'.", "itgendci036");

                    shortenedTxt0092 =
                        shortenedTxt0092.CutOutWithEllipsis(240);
                }

                // The category code gets the same 240-character limit as the text. Unlike the
                // text, it gets no second Truncate call when it is added to the row.
                string? shortenedCategoryCode0092 = eventLog0092.CategoryCode;

                if (shortenedCategoryCode0092?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log category code '{shortenedCategoryCode0092}'.", "itgendci037");

                    shortenedCategoryCode0092 =
                        shortenedCategoryCode0092.CutOutWithEllipsis(240);
                }

                // The five free fields follow the same pattern. Each has its own trace code, so a
                // trace line shows which field was cut.
                string? shortenedFreeField1 = eventLog0092.FreeField1;

                if (shortenedFreeField1?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log free field 1 '{shortenedFreeField1}'.", "itgendci038");

                    shortenedFreeField1 =
                        shortenedFreeField1.CutOutWithEllipsis(240);
                }

                string? shortenedFreeField2 =
                    eventLog0092.FreeField2;

                if (shortenedFreeField2?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log free field 2 '{shortenedFreeField2}'.", "itgendci039");

                    shortenedFreeField2 =
                        shortenedFreeField2.CutOutWithEllipsis(240);
                }

                string? shortenedFreeField3 =
                    eventLog0092.FreeField3;

                if (shortenedFreeField3?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log free field 3 '{shortenedFreeField3}'.", "itgendci040");

                    shortenedFreeField3 =
                        shortenedFreeField3.CutOutWithEllipsis(240);
                }

                string? shortenedFreeField4 =
                    eventLog0092.FreeField4;

                if (shortenedFreeField4?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log free field 4 '{shortenedFreeField4}'.", "itgendci041");

                    shortenedFreeField4 =
                        shortenedFreeField4.CutOutWithEllipsis(240);
                }

                string? shortenedFreeField5 =
                    eventLog0092.FreeField5;

                if (shortenedFreeField5?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log free field 5 '{shortenedFreeField5}'.", "itgendci042");

                    shortenedFreeField5 =
                        shortenedFreeField5.CutOutWithEllipsis(240);
                }

                // The five label values are limited in the same way. The numeric id fields of the
                // entry are passed to the row without any check.
                string? startDcrLabel = eventLog0092.DcrLabel;

                if (startDcrLabel?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log dcr label '{startDcrLabel}'.", "itgendci043");

                    startDcrLabel =
                        startDcrLabel.CutOutWithEllipsis(240);
                }

                string? startTbeLabel = eventLog0092.TbeLabel;

                if (startTbeLabel?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log tbe label '{startTbeLabel}'.", "itgendci044");

                    startTbeLabel =
                        startTbeLabel.CutOutWithEllipsis(240);
                }

                string? startTpnLabel = eventLog0092.TpnLabel;

                if (startTpnLabel?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log tpn label '{startTpnLabel}'.", "itgendci045");

                    startTpnLabel =
                        startTpnLabel.CutOutWithEllipsis(240);
                }

                string? startTptLabel = eventLog0092.TptLabel;

                if (startTptLabel?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log tpt label '{startTptLabel}'.", "itgendci046");

                    startTptLabel =
                        startTptLabel.CutOutWithEllipsis(240);
                }

                string? startPtnLabel = eventLog0092.PtnLabel;

                if (startPtnLabel?.Length > 240)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Truncating event log ptn label '{startPtnLabel}'.", "itgendci047");

                    startPtnLabel =
                        startPtnLabel.CutOutWithEllipsis(240);
                }

                // Builds one row whose values are added in exactly the column order of the
                // definitions array. Inserting, removing or reordering an Add here without the
                // matching column change shifts every later value into the wrong column.
                ISparseArray newArray =
                    new SparseArray();

                // Truncate(240) is applied on top of the earlier ellipsis cut. Of the per-entry
                // strings, only the text gets this second limit.
                newArray.Add(owner, executionOptions,
                    shortenedTxt0092.Truncate(240)
                );

                // The ids dcr_id through ptn_id fill positions 1 to 5 unchanged, matching the
                // decimal columns at those ordinals.
                newArray.Add(owner, executionOptions,
                    eventLog0092.DcrId
                );

                newArray.Add(owner, executionOptions,
                    eventLog0092.TbeId
                );

                newArray.Add(owner, executionOptions,
                    eventLog0092.TpnId
                );

                newArray.Add(owner, executionOptions,
                    eventLog0092.TptId
                );

                newArray.Add(owner, executionOptions,
                    eventLog0092.PtnId
                );

                newArray.Add(owner, executionOptions,
                    startDcrLabel
                );

                newArray.Add(owner, executionOptions,
                    startTbeLabel
                );

                newArray.Add(owner, executionOptions,
                    startTpnLabel
                );

                newArray.Add(owner, executionOptions,
                    startTptLabel
                );

                newArray.Add(owner, executionOptions,
                    startPtnLabel
                );

                newArray.Add(owner, executionOptions,
                    shortenedCategoryCode0092
                );

                // The Guid is stored in its string form, matching the string type declared for the
                // guid column.
                newArray.Add(owner, executionOptions,
                    eventLog0092.Guid.ToString()
                );

                // The entry's DateStartedUtc goes into date_started. The audit date columns below
                // use the call-wide local time captured before the loop instead.
                newArray.Add(owner, executionOptions,
                    eventLog0092.DateStartedUtc
                );

                newArray.Add(owner, executionOptions,
                    shortenedFreeField1
                );

                newArray.Add(owner, executionOptions,
                    shortenedFreeField2
                );

                newArray.Add(owner, executionOptions,
                    shortenedFreeField3
                );

                newArray.Add(owner, executionOptions,
                    shortenedFreeField4
                );

                newArray.Add(owner, executionOptions,
                    shortenedFreeField5
                );

                // Positions 19 to 23 are the created audit columns: the local time, the SQL user
                // and host name each cut to 60 characters, the session id cut to 240, and the
                // session number text.
                newArray.Add(owner, executionOptions,
                    dateStartedLocalDateTime
                );

                newArray.Add(owner, executionOptions,
                    result0092.Truncate(
                        60
                    )
                );

                newArray.Add(owner, executionOptions,
                    errorMessage0092.Truncate(
                        60
                    )
                );

                newArray.Add(owner, executionOptions,
                    createdSessionNumber.Truncate(
                        240
                    )
                );

                newArray.Add(owner, executionOptions,
                    sessionNumberText
                );

                // Positions 24 to 28 repeat the same five values for the modified audit columns,
                // so a new row's modified values equal its created values.
                newArray.Add(owner, executionOptions,
                    dateStartedLocalDateTime
                );

                newArray.Add(owner, executionOptions,
                    result0092.Truncate(
                        60
                    )
                );

                newArray.Add(owner, executionOptions,
                    errorMessage0092.Truncate(
                        60
                    )
                );

                newArray.Add(owner, executionOptions,
                    createdSessionNumber.Truncate(
                        240
                    )
                );

                newArray.Add(owner, executionOptions,
                    sessionNumberText
                );

                ISparseArray eventFlowData8391 =
                    newArray;

                // Each row is passed to CheckRow with its index, the column definitions, the
                // operation name insert and the event log table name. The row is added to the
                // result set only after this call returns.
                SqlUtility.CheckRow(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    eventFlowData8391,
                    eventFlowColumns8391,
                    loopIteration0092,
                    null,
                    null,
                    true,
                    "insert",
                    GetEventLogTableName()
                );

                resultSet0092.Data.Add(
                    eventFlowData8391
                );

                loopIteration0092++;
            }

            // Runs once over the whole result set, after all rows are built and before any insert.
            // It receives the backing provider, the event log table name and the label repository.
            // The bulk insert sends whatever the result set holds after this call.
            Manager.CompleteAudit(
                owner,
                executionOptions,
                resultSet0092,
                backingDatabaseProvider,
                null,
                GetEventLogTableName(),
                "repository"
            );

            // Declared outside the try so the status can be checked afterwards. Because the catch
            // always ends in a rethrow, the check below is reached only when InsertBulk returned
            // normally.
            ActionResultStatus bulkResultStatus;

            // InsertBulk sends the result set in pages of BackingBulkInsertPageSizeRows rows, and
            // its second return value is discarded.
            try
            {
                // Try bulk insert

                (bulkResultStatus, _) =
                    backingDatabaseProvider.InsertBulk(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        eventFlowEntityFields8391,
                        resultSet0092,
                        BackingBulkInsertPageSizeRows,
                        null
                    );

                // The statistic counts bulk insert calls, not rows, so a batch of 500 entries adds
                // 1. It is increased whenever InsertBulk does not throw, even if its status is not
                // successful.
                IncreaseStatistic(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-bulk-register-event-log-entries",
                    1L
                );
            }
            catch (Exception e8391)
            {
                // Runs after the bulk insert throws. It tries to write one diagnostic row
                // describing the failure through a single-row Insert into the same table. The
                // queued entries themselves are not retried.
                try
                {
                    // Parameters are added by name in the same order as the column definitions, 29
                    // in all. The ids, labels and free fields are all null.
                    ParameterList parameters8391 = new();

                    // The text embeds the exception's full ToString output, including its stack
                    // trace, and is then limited by Truncate(240).
                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "txt",
                        "string",
                        ($"Could not register events using bulk insert. Please analyze. Error: {e8391}")
                        .Truncate(240)
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "dcr_id",
                        "decimal",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "tbe_id",
                        "decimal",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "tpn_id",
                        "decimal",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "tpt_id",
                        "decimal",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "ptn_id",
                        "decimal",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "dcr_label",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "tbe_label",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "tpn_label",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "tpt_label",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "ptn_label",
                        "string",
                        null
                    );

                    // A fixed category code sets this diagnostic row apart from regular entries,
                    // which take their category code from the queued entry.
                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "category_code",
                        "string",
                        "itgendch339"
                    );

                    // date_started takes the local call time, while the created and modified dates
                    // of this row take the UTC time captured alongside it.
                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "date_started",
                        "datetime",
                        dateStartedLocalDateTime
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "free_field_1",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "free_field_2",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "free_field_3",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "free_field_4",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        "free_field_5",
                        "string",
                        null
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetDateCreatedColumnName(owner, executionOptions),
                        "datetime",
                        dateStartedUtcDateTime
                    );

                    // The created and modified audit values match those of the bulk rows, apart
                    // from the dates. The SQL user and host name are cut to 60 characters, the
                    // session id to 240, and the session number text is unchanged.
                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetCreatedByColumnName(owner, executionOptions),
                        "string",
                        result0092.Truncate(
                            60
                        )
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetCreatedAtColumnName(owner, executionOptions),
                        "string",
                        errorMessage0092.Truncate(
                            60
                        )
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetSessionCreatedColumnName(owner, executionOptions),
                        "string",
                        createdSessionNumber.Truncate(
                            240
                        )
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetTransactionCreatedColumnName(owner, executionOptions),
                        "string",
                        sessionNumberText
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetDateModifiedColumnName(owner, executionOptions),
                        "datetime",
                        dateStartedUtcDateTime
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetModifiedByColumnName(owner, executionOptions),
                        "string",
                        result0092.Truncate(
                            60
                        )
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetModifiedAtColumnName(owner, executionOptions),
                        "string",
                        errorMessage0092.Truncate(
                            60
                        )
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetSessionModifiedColumnName(owner, executionOptions),
                        "string",
                        createdSessionNumber.Truncate(
                            240
                        )
                    );

                    parameters8391.Add(
                        owner,
                        executionOptions,
                        GetTransactionModifiedColumnName(owner, executionOptions),
                        "string",
                        sessionNumberText
                    );

                    ParameterList ticketParameters8391 =
                        parameters8391;

                    (ActionResultStatus ticketActionResultStatus8391, _) =
                        backingDatabaseProvider.Insert(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            eventFlowEntityFields8391,
                            ticketParameters8391, null, null, null
                        );

                    // The statistic is counted after Insert returns and before its status is
                    // checked, so an unsuccessful status still increases it by 1.
                    IncreaseStatistic(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "count-metadata-register-events",
                        1L
                    );

                    // A non-success status throws here, but the enclosing catch catches that
                    // exception and only traces it, so it never replaces the bulk insert
                    // exception.
                    if (!ticketActionResultStatus8391.IsSuccessState())
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch340",
                            $"Result status for table '{eventFlowEntityFields8391.FullQualifiedName}' must be successful, but it was '{ticketActionResultStatus8391}'."
                        );
                    }
                }
                catch (Exception e8391X)
                {
                    // Any failure of the diagnostic insert is traced and then swallowed, so the
                    // exception rethrown below is always the one from the bulk insert.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Single row insert of failure message event failed too. Exception: {e8391X}",
                        "itgendci048"
                    );
                }

                // Rethrows the bulk insert exception with its original stack trace. In that case
                // registerEventsCallCount is not increased and the heartbeat step is skipped for
                // this call.
                throw;
            }

            // Handles InsertBulk returning normally with a non-success status. Unlike the
            // exception path, this path writes no diagnostic row before throwing.
            if (!bulkResultStatus.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch024",
                    $"Result status for table '{eventFlowEntityFields8391.FullQualifiedName}' must be successful, but it was '{bulkResultStatus}'."
                );
            }

            // Counts only calls whose events were written by a bulk insert that reported success.
            // Calls with no events, or with a failed insert, leave it unchanged.
            registerEventsCallCount++;
        }

        // Runs on every call that gets this far, with or without events, whenever the repository
        // is not null and IsDue returns true for the EventLogMemoryCacheFlushIntervalSec interval.
        // A null repository skips the heartbeat entirely.
        if (masterAccessRepository != null && masterAccessRepository.IsDue(EventLogMemoryCacheFlushIntervalSec))
        {
            // RegisterHeartBeat runs before LastHeartBeatDate, HeartBeatCount and CpuTimeSeconds
            // are read below, so the update writes their values as they stand after this call.
            masterAccessRepository.RegisterHeartBeat(owner, executionOptions);

            // The session table is addressed through RepositoryName. Only the four columns added
            // next are declared on it, and their names are used as given rather than passed
            // through the casing helper.
            EntityFieldCollection sessionEntityFields =
                CreateEntityFieldCollection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    RepositoryName
                );

            // The code column identifies the session row. The other three columns receive the
            // heartbeat values.
            DatabaseColumn codeColumn =
                sessionEntityFields.Add(
                    owner,
                    executionOptions,
                    new DatabaseColumn(owner, executionOptions, "code", "string", null, null)
                );

            DatabaseColumn dateLastHeartBeatColumn =
                sessionEntityFields.Add(
                    owner,
                    executionOptions,
                    new DatabaseColumn(owner, executionOptions, "date_last_heart_beat", "datetime", null, null)
                );

            DatabaseColumn countHeartBeatColumn =
                sessionEntityFields.Add(
                    owner,
                    executionOptions,
                    new DatabaseColumn(owner, executionOptions, "cnt_heart_beat", "decimal", null, null)
                );

            DatabaseColumn cpuTimeSecColumn =
                sessionEntityFields.Add(
                    owner,
                    executionOptions,
                    new DatabaseColumn(owner, executionOptions, "cpu_time_sec", "decimal", null, null)
                );

            // The filter compares code with the repository's SessionCode, so the update is aimed
            // at this session's row only.
            QueryObject sessionQuery = new();

            sessionQuery.AddFilter(
                owner,
                executionOptions,
                codeColumn,
                CompareOperator.Equals,
                masterAccessRepository.SessionCode
            );

            // Holds the new values for date_last_heart_beat, cnt_heart_beat and cpu_time_sec,
            // keyed by the names of the columns just added.
            ParameterList heartBeatParameters = new();

            heartBeatParameters.Add(
                owner,
                executionOptions,
                dateLastHeartBeatColumn.Name,
                "datetime",
                masterAccessRepository.LastHeartBeatDate
            );

            heartBeatParameters.Add(
                owner,
                executionOptions,
                countHeartBeatColumn.Name,
                "decimal",
                masterAccessRepository.HeartBeatCount
            );

            heartBeatParameters.Add(
                owner,
                executionOptions,
                cpuTimeSecColumn.Name,
                "decimal",
                masterAccessRepository.CpuTimeSeconds
            );

            // These two helpers receive the same entity fields and parameter list, one with a
            // fixed string code and one with true. They run before Update, so anything they add to
            // the list is written in the same update.
            EnsureColumnsAndAddStringParameter(
                owner,
                executionOptions,
                sqlExecutionStep,
                backingDatabaseProvider,
                sessionEntityFields,
                heartBeatParameters,
                "itgendch793"
            );

            EnsureColumnsAndAddBoolParameter(
                owner,
                executionOptions,
                sqlExecutionStep,
                backingDatabaseProvider,
                sessionEntityFields,
                heartBeatParameters,
                true
            );

            (ActionResultStatus updateResultStatus, long rowsUpdated) =
                backingDatabaseProvider.Update(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sessionEntityFields,
                    sessionQuery,
                    heartBeatParameters,
                    null
                );

            // A failed update status throws before the row count is checked.
            if (!updateResultStatus.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch791",
                    $"Invalid result status '{updateResultStatus}' when updating session row."
                );
            }

            // Exactly one row must change. A count of 0 means no row has this session code, and 2
            // or more means the code matched several rows. Both cases throw, with the count in the
            // message.
            if (rowsUpdated != 1L)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch792",
                    $"Invalid number of {rowsUpdated:N0} session rows updated."
                );
            }
        }
    }
}
