/*
 * Copies the rows of an in-memory result set into a SQL Server table with SqlBulkCopy, one page at
 * a time, using the provider's pooled connections. The code first checks its inputs and fixes the
 * set of used column positions once. It then looks up table metadata to find the destination name.
 * Each loop pass builds a DataTable holding at most the row limit, closing early once an estimated
 * byte limit is passed, writes it over a freshly acquired connection and releases that connection.
 * Progress, byte estimates and timings feed a session I/O scope that is completed on every
 * outcome, and failures are turned into localized Draritix exceptions carrying diagnostic data
 * entries.
 */
using Draritix.Basics;

using Microsoft.Data.SqlClient;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Data.Providers.SqlServer;

public partial class SqlServerProvider : AnsiSqlProviderBase
{
    /// <summary>
    /// Inserts a table with (partial) data.
    /// </summary>
    /// <param name="owner">Owning invocation.</param>
    /// <param name="executionOptions">Context for the caller.</param>
    /// <param name="sqlExecutionStep">The SQL execution step performing the action</param>
    /// <param name="entityFields">Columns for the fields to insert.</param>
    /// <param name="inputResultSet">Result set with the structure of the values to insert.</param>
    /// <param name="maxBatchSizeRows">Maximum number of consecutive rows to insert in a batch.</param>
    /// <param name="partitionCode">The partition to insert in.</param>
    /// <param name="maxBatchRetryCount">Maximum number of retries in case of a failed batch.</param>
    /// <param name="retryBatchIntervalMs">Interval between 2 consecutive retries in case of a failed batch.</param>
    /// <param name="retryMaxBatchAcceptableFailedRows">Maximum of failed rows before considering a batch to be aborted (instead of retrying).</param>
    /// <returns>Amount of rows that were inserted and return values apart from success.</returns>
    /// <exception cref="DraritixSystemException">When no fields specified or the result set describing the source for 
    /// the insert is not complete, a standardized exception will be thrown.</exception>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Case as in ADO.NET.")]
    public override (ActionResultStatus ResultStatus, InsertResponse InsertResponse) InsertBulk(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection? entityFields,
        ResultSet? inputResultSet,
        long? maxBatchSizeRows,
        string partitionCode,
        int maxBatchRetryCount,
        int retryBatchIntervalMs,
        long retryMaxBatchAcceptableFailedRows)
    {
        // When the provider is not open, nothing below runs and control falls through to the trace
        // and the error result at the end of the method.
        if (IsOpened)
        {
            // Arguments.
            //
            if (entityFields == null)
            {
                // The argument checks run before any metadata lookup or connection use. Each has
                // its own message code, so a caller can tell which input was absent.
                throw new DraritixSystemException(owner, executionOptions, "itgenspr016", "Fields missing.");
            }

            if (inputResultSet == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenspr018", "Result set missing.");
            }

            if (inputResultSet.Data == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenspr020", "Input result set data missing.");
            }

            if (inputResultSet.Fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenspr021", "Input result set fields missing.");
            }

            // A null maxBatchSizeRows compares as false under lifted operators, so it passes this
            // check and later falls back to the provider setting. Zero and negative limits are
            // rejected.
            if (maxBatchSizeRows < 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenspr084", "The maximum bulk insert batch size must be a positive number.");
            }

            int totalRowCount = inputResultSet.Data.Count;
            // RowsInserted starts at zero and grows only after a page has been written, so on
            // failure it counts just the pages that completed.
            var insertResponse = new InsertResponse(null, 0, null);

            // With no input rows, no metadata is read and no session scope is opened. The method
            // returns success with zero rows inserted.
            if (totalRowCount != 0)
            {
                // The positions the result set declares in use are preferred. Otherwise the code
                // takes the union of positions used by any row, each only once. Sorting keeps the
                // DataTable columns, the per-row item arrays and the column mappings in the same
                // order; for example {4, 0, 2} becomes {0, 2, 4}.
                int[] positions = inputResultSet.PositionsInUse?.ToArray()
                                  ?? inputResultSet.Data.SelectMany(w => w.GetUsedPositions()).Distinct().ToArray();

                Array.Sort(positions);

                // Row limit precedence is the argument first, then the provider property, then
                // 3000.
                var maximumBatchSizeRows = maxBatchSizeRows
                                           ?? MaxNumberOfRowsInBatchedInsert
                                           ?? 3000;

                string escapedTableName = entityFields.GetFullQualifiedName(owner, executionOptions);

                // Determine metadata.
                //
                var dataContainerColumnMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, escapedTableName, true).Item2;

                if (dataContainerColumnMetadata == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenspr076",
                        $"Data container with column data could not be determined of table '{escapedTableName}'.");
                }

                // This definition supplies the destination table name, the qualified name used in
                // traces and diagnostics, and the catalog for the session scope.
                var objectDefinition = dataContainerColumnMetadata.FirstOrDefault().Value;

                // This escaped name is used as the DataTable name, the SqlBulkCopy destination,
                // the connection context label and the table name in error messages.
                var escapedDefinitionTableName = GetEscapedTableName(
                    owner, executionOptions, sqlExecutionStep, null, entityFields, objectDefinition, false)
                    ;

                string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
                string catalogName = objectDefinition.CatalogName;

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Bulk insert {inputResultSet.Data.Count:N0} rows on SQL Server " +
                    $"into '{fullQualifiedName}' with up to {maximumBatchSizeRows:N0} rows per page.",
                    "itgenspr106", LoggingLevel.Info,
                    rows: inputResultSet.Data.Count);

                // The input field count is recorded only as diagnostic data when the insert fails.
                var fieldCountInput = inputResultSet.Fields.Count;

                // The scope is opened before the try block so that the finally block can always
                // complete it. The using declaration disposes it when the method leaves.
                using var sessionIOScope = BeginSessionIO(
                    owner, executionOptions, sqlExecutionStep, "WRITE",
                    "Insert bulk", catalogName, null, fullQualifiedName,
                    null, null, null);

                var sessionIOScopeStartedUtc = sessionIOScope.StartedUtc;

                // These three values hold the outcome that the finally block reports. The success
                // path clears the message and the catch block fills it.
                string? excMessage = "UNSET-SqlServerProvider";
                string? excMessageCode = null;
                bool success = false;

                // Running totals across all pages: estimated bytes, pages written, and the input
                // row count used to extrapolate pages and remaining time.
                long allBytesTransferred = 0;
                var allPageCount = 0;
                var allInputCount = (long)inputResultSet.Data.Count;

                // The "last" values describe the current or most recent page and are attached to
                // the exception if that page fails. lastStart is the absolute index of the first
                // row not yet written.
                string? columnMappingInformation = null;
                int? lastProcessedRowCount = null;
                long? lastSizeEstimateBytes = null;
                int lastStart = 0;
                // The connection is declared outside the loop so the catch block can report the
                // most recent one, even after it has been released.
                Connection? connection = null;

                try
                {
                    // Each pass writes one page and advances by the rows actually placed in it.
                    // For example, 2,500 rows with a 1,000-row limit and no byte limit give pages
                    // of 1,000, 1,000 and 500.
                    while (lastStart < totalRowCount)
                    {
                        // Cancellation is checked only between pages. A write that is already
                        // running is not interrupted here.
                        executionOptions.CancellationToken.ThrowIfCancellationRequested();

                        // Select data to insert.
                        //
                        long todoCount = Math.Min(
                            totalRowCount - lastStart,
                            maximumBatchSizeRows);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Bulk insert " +
                            $"at most {todoCount:N0} rows " +
                            $"as page #{allPageCount:N0} " +
                            $"with at most {maximumBatchSizeRows:N0} rows " +
                            $"and at most {MaxSizeBytesInBatchedInsert:N0} bytes.",
                            "itgenspr107", LoggingLevel.Info,
                            tableName: fullQualifiedName);

                        // The DataTable and its columns are rebuilt for every page in sorted
                        // position order. Each column's .NET type is resolved from the field's
                        // DotnetDataType.
                        DataTable insertion = new DataTable(escapedDefinitionTableName);
                        int ordinal = 0;

                        StringBuilder columnMappingInformationBuilder = new StringBuilder(64);

                        foreach (var columnData in positions.Select(w => inputResultSet.Fields[w]))
                        {
                            insertion.Columns.Add(
                                columnData.Name,
                                DotnetDataType.GetType(
                                owner, executionOptions,
                                columnData.DotnetDataType, false));

                            // The mapping text lists ordinal, name and type for each column. It is
                            // attached to bulk copy exceptions to show which source column sits at
                            // which position.
                            columnMappingInformationBuilder.Append($"{ordinal:N0}:{columnData.Name} ({columnData.DotnetDataType})");
                            ordinal++;
                        }

                        columnMappingInformation = columnMappingInformationBuilder.ToString();

                        // Fill the data table.
                        //

                        // Skip and Take avoids 'List' to preserve memory.
                        //
                        var sareaInputTodo = inputResultSet.Data.Skip(lastStart).Take((int)maximumBatchSizeRows);

                        // The page counters are reset for each page, so they describe only the
                        // page that is being built or written.
                        lastSizeEstimateBytes = 0;
                        lastProcessedRowCount = 0;

                        foreach (var serray in sareaInputTodo)
                        {
                            // One array per row, in position order, so each item lines up with its
                            // DataTable column.
                            object[] items = new object[positions.Length];

                            for (var p = 0; p < positions.Length; p++)
                            {
                                int position = positions[p];
                                var value = serray[position];
                                // The size is estimated on the raw value before it is checked. It
                                // counts toward both the page limit and the overall bytes-sent
                                // total.
                                var sizeEstimateBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, value);
                                allBytesTransferred += sizeEstimateBytes;
                                lastSizeEstimateBytes += sizeEstimateBytes;

                                // The row index passed is absolute: lastStart plus the rows
                                // already added, so the third row of a page starting at 2,000 is
                                // reported as 2,002. The returned value replaces the input, and
                                // null becomes DBNull.Value because a DataTable row stores nulls
                                // that way.
                                value = CheckAllowedColumnValue(
                                    owner, executionOptions,
                                    value,
                                    lastStart + insertion.Rows.Count,
                                    position,
                                    inputResultSet.Fields[position],
                                    escapedTableName);

                                items[p] = value ?? DBNull.Value;
                            }

                            insertion.Rows.Add(items);

                            // The row that crosses the byte limit is still kept, and then the page
                            // closes. For example, with a 1,000,000-byte limit and rows of about
                            // 300,000 bytes, four rows go in. When no byte limit is set, only the
                            // row limit applies.
                            if (MaxSizeBytesInBatchedInsert != null && lastSizeEstimateBytes > MaxSizeBytesInBatchedInsert)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    $"Bulk insert data size " +
                                    $"limited to {MaxSizeBytesInBatchedInsert:N0} bytes. " +
                                    $"Only {insertion.Rows.Count:N0} rows included.",
                                    "itgenspr108", LoggingLevel.Info,
                                    tableName: fullQualifiedName,
                                    rows: insertion.Rows.Count);
                                break;
                            }
                        }

                        // The row count of this page is kept for error messages that say how many
                        // rows the failing page held.
                        lastProcessedRowCount = insertion.Rows.Count;

                        // A pooled connection is taken for each page. The finally block below
                        // returns it even when the write fails.
                        connection = AcquirePooledConnection(
                            owner, executionOptions, sqlExecutionStep,
                            new ConnectionContext(GetUserLogOnCode(owner, executionOptions), escapedDefinitionTableName, "InsertBulk"));

                        // Per-page start time, used only for the trace of how long this page took.
                        var loopStartTimeUtc = DateTime.UtcNow;

                        try
                        {
                            //  https://learn.microsoft.com/en-us/dotnet/api/system.data.sqlclient.sqlbulkcopy
                            var snc = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection) as SqlConnection;

                            if (snc == null)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenspr090", "No SQL Server connection on bulk insert.");
                            }

                            if (String.IsNullOrEmpty(snc.ConnectionString))
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenspr091", "No SQL Server connection string on bulk insert.");
                            }

                            // The timeout comes from the provider setting. The bulk copy object is
                            // created and disposed once per page.
                            using var sqlCopy = new SqlBulkCopy(snc);
                            sqlCopy.BulkCopyTimeout = this.commandTimeoutForBatchedInsertSec;
                            sqlCopy.DestinationTableName = escapedDefinitionTableName;

                            // Columns are mapped by name, each source column to a destination
                            // column of the same name. Field names must therefore match the
                            // table's column names.
                            foreach (var columnData in positions.Select(w => inputResultSet.Fields[w]))
                            {
                                string colName = columnData.Name;
                                sqlCopy.ColumnMappings.Add(colName, colName);
                            }

                            try
                            {
                                try
                                {
                                    // BatchSize is left at its default, so the whole page is sent
                                    // as a single SqlBulkCopy batch. The value is still recorded
                                    // in the error data below.
                                    sqlCopy.WriteToServer(insertion);
                                }
                                catch (SqlException e)
                                {
                                    // Every SqlException from the write is traced with its number
                                    // before being handled by number.
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"Error #{e.Number:N0} on bulk insert: {e}",
                                        "itgenspr109", LoggingLevel.Error,
                                        tableName: fullQualifiedName);

                                    switch (e.Number)
                                    {
                                        // The first run of digits in the message is taken as a
                                        // one-based column number and made zero-based; for example
                                        // 3 gives index 2. That index selects an entry in
                                        // SqlBulkCopy's non-public sorted mappings, whose column
                                        // name and length are then read by reflection. If any of
                                        // these fields cannot be read, the original exception is
                                        // rethrown unchanged.
                                        case 4815:
                                            var zeroBasedIndex = Convert.ToInt32(Regex.Match(e.Message, @"\d+").Value) - 1;

                                            // _sortedColumnMappings.
                                            var _sortedColumnMappings = typeof(SqlBulkCopy)
                                                .GetField("_sortedColumnMappings", BindingFlags.NonPublic | BindingFlags.Instance)
                                                ?.GetValue(sqlCopy);

                                            var _items = ((object[]?)_sortedColumnMappings?.GetType()
                                                .GetField("_items", BindingFlags.NonPublic | BindingFlags.Instance)
                                                ?.GetValue(_sortedColumnMappings))
                                                ;

                                            if (_items == null)
                                            {
                                                throw;
                                            }

                                            var _metadata = _items[zeroBasedIndex].GetType()
                                                    .GetField("_metadata", BindingFlags.NonPublic | BindingFlags.Instance)
                                                    ?.GetValue(_items[zeroBasedIndex])
                                                ;

                                            if (_metadata == null)
                                            {
                                                throw;
                                            }

                                            string? column = (string?)_metadata.GetType()
                                                .GetField("column", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                                ?.GetValue(_metadata);

                                            int length;

                                            if (_metadata.GetType()
                                                    .GetField("length", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                                    ?.GetValue(_metadata) is int tmpLength)
                                            {
                                                length = tmpLength;
                                            }
                                            else
                                            {
                                                throw;
                                            }

                                            // The column name is stored under both a
                                            // bulk-copy-specific key and a generic SQL column key.
                                            // Other handlers can then find it either way.
                                            e.Data.AddOrKeepUntyped(
                                                owner, executionOptions,
                                                "draritix-sqlserver-bulk-copy-column-name", column);
                                            e.Data.AddOrKeepUntyped(
                                                owner, executionOptions,
                                                "draritix-exception-sql-column-name", column);
                                            e.Data.AddOrKeepUntyped(
                                                owner, executionOptions,
                                                "draritix-sqlserver-bulk-copy-length", length);

                                            // The localized message and hint are filled with the
                                            // column and length, and the SqlException becomes the
                                            // inner exception. This exception is not a
                                            // SqlException, so the outer catch treats it as a
                                            // non-SQL failure with code itgenspr019.
                                            throw new DraritixSqlException(owner, executionOptions, "itgenspr017",
                                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr017_user_message_par2"), column, length),
                                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr017_hint_par1"), length),
                                                null, null, e);

                                        // The column and table names are parsed from the start of
                                        // the message text and attached to the exception before it
                                        // is wrapped in a localized DraritixSqlException.
                                        case 515:
                                            var matchNull = Regex.Match(e.Message, "^Cannot insert the value NULL into column '([^']+)', table '([^']+)';");

                                            if (matchNull.Groups.Count == 3)
                                            {
                                                string sqlColumn = matchNull.Groups[1].Value;
                                                string sqlTable = matchNull.Groups[2].Value;

                                                e.Data.AddOrKeepUntyped(
                                                    owner, executionOptions,
                                                    "draritix-sqlserver-bulk-copy-column-name", sqlColumn);
                                                e.Data.AddOrKeepUntyped(
                                                    owner, executionOptions,
                                                    "draritix-exception-sql-column-name", sqlColumn);
                                                e.Data.AddOrKeepUntyped(
                                                    owner, executionOptions,
                                                    "draritix-exception-sql-table-name", sqlTable);

                                                throw new DraritixSqlException(owner, executionOptions, "itgenspr092",
                                                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr092_user_message_par1"), sqlColumn),
                                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr092_hint"),
                                                    null, sqlColumn, e);
                                            }

                                            throw;

                                        // Writes one error trace line for each entry in the
                                        // exception's error collection, then rethrows the original
                                        // exception.
                                        case 40197:
                                            if (e.Errors != null)
                                            {
                                                foreach (var error in e.Errors)
                                                {
                                                    if (error is SqlException isqe)
                                                    {
                                                        DraritixTrace.WriteLine(
                                                            owner, executionOptions,
                                                            $"{e}: number {e.Number:N0}.",
                                                            "itgenspr110", LoggingLevel.Error);
                                                    }
                                                    else
                                                    {
                                                        DraritixTrace.WriteLine(
                                                            owner, executionOptions,
                                                            e.ToString(),
                                                            "itgenspr111", LoggingLevel.Error);
                                                    }
                                                }
                                            }

                                            throw;

                                        // Any other SQL error number is rethrown unchanged, after
                                        // the trace above.
                                        default:
                                            throw;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Every exception leaving the write gets the bulk copy batch size,
                                // timeout and column mapping text, then is rethrown. This includes
                                // the Draritix exceptions created in the handler above.
                                e.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-sqlserver-bulk-copy-batch-size", sqlCopy.BatchSize);
                                e.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-sqlserver-bulk-copy-timeout", sqlCopy.BulkCopyTimeout);
                                e.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-sqlserver-bulk-copy-column-mapping", columnMappingInformation);

                                throw;
                            }
                        }
                        finally
                        {
                            // The connection is released whether or not the write succeeded. The
                            // variable still refers to it, so the catch block can report its
                            // details.
                            ReleasePooledConnection(
                                owner, executionOptions, sqlExecutionStep,
                                connection);
                        }

                        // These counters advance only after a write has succeeded.
                        insertResponse.RowsInserted += insertion.Rows.Count;
                        allPageCount++;

                        // Reports cumulative rows and estimated bytes to the session scope after
                        // each page.
                        sessionIOScope.ReportProgress(
                            owner, executionOptions,
                            insertResponse.RowsInserted,
                            allBytesTransferred,
                            0);

                        double executionDurationMilliseconds = (DateTime.UtcNow - sessionIOScopeStartedUtc).TotalMilliseconds;
                        double singleExecutionDurationMilliseconds = (DateTime.UtcNow - loopStartTimeUtc).TotalMilliseconds;
                        // Extrapolates linearly from progress so far. For example, 10,000 input
                        // rows with 2,000 inserted in 2 pages over 4,000 ms give about 10 pages
                        // expected, 20,000 ms in total and 16,000 ms remaining. The byte check
                        // runs only after a row has been added, so that limit never cuts a page to
                        // zero rows.
                        long allPageCountExpected = (long)(allPageCount * ((double)allInputCount / insertResponse.RowsInserted));
                        double allDurationMillisecondsExpected = executionDurationMilliseconds * ((double)allInputCount / insertResponse.RowsInserted);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Bulk inserted {insertion.Rows.Count:N0} rows in {allPageCount:N0} pages " +
                            $"out of approximately {allPageCountExpected:N0} " +
                            $"in {executionDurationMilliseconds:N0} ms. " +
                            $"Expected remaining time is {allDurationMillisecondsExpected - executionDurationMilliseconds:N0} ms. " +
                            $"Last page took {singleExecutionDurationMilliseconds:N0} ms on connection ID #{connection.Id:N0}. " +
                            $"Estimated size of page is {lastSizeEstimateBytes:N0} bytes.",
                            "itgenspr112", LoggingLevel.Info,
                            rows: insertion.Rows.Count,
                            tableName: fullQualifiedName);

                        // Advancing by the rows actually written means rows left out by the byte
                        // limit start the next page.
                        lastStart += insertion.Rows.Count;
                    }

                    // Reached only after every page has been written. The finally block then
                    // reports success with no message.
                    excMessage = null;
                    excMessageCode = null;
                    success = true;
                }
                catch (Exception ex)
                {
                    // The original exception's messages are captured first. Later they are
                    // overwritten with the wrapper's messages, so the finally block reports the
                    // exception that is actually thrown.
                    excMessage = ex.GetAllMessages(owner, executionOptions);
                    excMessageCode = ex.GetMessageCode(owner, executionOptions, "itgenspr131");
                    success = false;
                    // Provider properties are added to the original exception, which becomes the
                    // inner exception of the wrapper below.
                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                    // A cancellation requested through the caller's token is rethrown as it is. An
                    // OperationCanceledException without such a request is wrapped like any other
                    // failure.
                    if (ex is OperationCanceledException && executionOptions.CancellationToken.IsCancellationRequested)
                    {
                        throw;
                    }

                    string messageCode;
                    string message;
                    string? messageHints;

                    bool displaysAsSource = false;

                    if (ex is SqlException sqlWcfException)
                    {
                        // Number -2 is the SqlClient timeout. The message and code depend on
                        // whether any page had been written before it, and report the failing
                        // page's row count and the configured timeout.
                        if (sqlWcfException.Number == -2)
                        {
                            displaysAsSource = true;

                            if (allPageCount == 0)
                            {
                                message = StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_spr057_msg_variant1_par2"),
                                    lastProcessedRowCount, escapedDefinitionTableName, commandTimeoutForBatchedInsertSec);
                            }
                            else
                            {
                                message = StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_spr057_msg_variant2_par4"),
                                    lastProcessedRowCount, escapedDefinitionTableName, commandTimeoutForBatchedInsertSec, allPageCount);
                            }

                            // The 600-second threshold selects the message code and hint. For
                            // example, a 300-second timeout on the first page gives itgenspr057,
                            // and a 900-second timeout after two pages gives itgenspr059.
                            if (commandTimeoutForBatchedInsertSec < 600)
                            {
                                messageCode = allPageCount == 0 ? "itgenspr057" : "itgenspr058";
                                messageHints = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_spr057_hint");
                            }
                            else
                            {
                                messageCode = allPageCount == 0 ? "itgenspr056" : "itgenspr059";
                                messageHints = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_spr056_hint");
                            }
                        }
                        else
                        {
                            // Any other SQL error gets a generic message with the failing page's
                            // row count and the table name, and no hint.
                            messageCode = "itgenspr055";
                            message = StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_spr055_msg_par2"),
                                lastProcessedRowCount, escapedDefinitionTableName);
                            messageHints = null;
                        }
                    }
                    else
                    {
                        // Non-SQL failures, including the Draritix exceptions raised for specific
                        // bulk copy errors, share this message code and message.
                        messageCode = "itgenspr019";
                        message = StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_spr019_msg_par2"),
                            lastProcessedRowCount, escapedDefinitionTableName);

                        messageHints = null;
                    }

                    // Non-timeout SQL errors become a ValidationException. Timeouts and all
                    // non-SQL failures become a DraritixSystemException, with the original as
                    // inner exception.
                    var nex = ex is SqlException ses && !displaysAsSource
                        ? new ValidationException(
                            owner, executionOptions,
                            messageCode, message, messageHints,
                            innerException: ex)
                        : new DraritixSystemException(
                            owner, executionOptions,
                            messageCode, message, messageHints,
                            innerException: ex);

                    // Diagnostic entries are attached to the wrapper so a handler can see how far
                    // the insert got and with which settings. The row and byte limit entries hold
                    // the provider's default values.
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-table-name", fullQualifiedName);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-escaped-table-name", escapedDefinitionTableName);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-timeout-sec", commandTimeoutForBatchedInsertSec);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-max-size-rows", DefaultMaxNumberOfRowsInBatchedInsert);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-max-size-bytes", DefaultMaxSizeBytesInBatchedInsert);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-field-count-input", fieldCountInput);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-all-row-count-input", totalRowCount);
                    // The start time is written in a compact form down to milliseconds.
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-all-start-utc", sessionIOScopeStartedUtc.ToString("yyyyMMddHHmmssfff"));
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-all-bytes-sent", allBytesTransferred);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-all-row-count-handled", insertResponse.RowsInserted);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-dml-batch-rows-applied", insertResponse.RowsInserted);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-all-page-count-handled", allPageCount);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-last-row-count", lastProcessedRowCount);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-last-byte-count", lastSizeEstimateBytes);
                    nex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-sqlserver-insert-bulk-last-start-row", lastStart);

                    // Connection details are attached only if a connection was acquired, which
                    // means at least one page reached that point.
                    if (connection != null)
                    {
                        nex.Data.AddOrKeepUntyped(
                            owner, executionOptions,
                            "draritix-sqlserver-insert-bulk-connection-created-utc", connection.CreatedUtc.ToString("yyyyMMddHHmmssfff"));
                        nex.Data.AddOrKeepUntyped(
                            owner, executionOptions,
                            "draritix-sqlserver-insert-bulk-connection-id", connection.Id);
                        nex.Data.AddOrKeepUntyped(
                            owner, executionOptions,
                            "draritix-sqlserver-insert-bulk-connection-label", connection.GetLabel(owner, executionOptions, sqlExecutionStep));
                        nex.Data.AddOrKeepUntyped(
                            owner, executionOptions,
                            "draritix-sqlserver-insert-bulk-connection-number-usage", connection.NumberOfUsages);
                        nex.Data.AddOrKeepUntyped(
                            owner, executionOptions,
                            "draritix-sqlserver-insert-bulk-connection-usage-duration", connection.UsageDurationMs);
                        nex.Data.AddOrKeepUntyped(
                            owner, executionOptions,
                            "draritix-sqlserver-insert-bulk-connection-usage-percentage", connection.UsagePercentage);
                    }

                    // These are updated so the finally block completes the session scope with the
                    // wrapper's message and code.
                    excMessage = nex.GetAllMessages(owner, executionOptions);
                    excMessageCode = nex.MessageCode;

                    throw nex;
                }
                finally
                {
                    // The CPU share is estimated with a fixed multiplier and the rest counts as
                    // wait time; user time is zero. For example, 1,000 ms with a multiplier of
                    // 0.25 gives 250 ms CPU and 750 ms wait.
                    var executionDurationMilliseconds = (DateTime.UtcNow - sessionIOScopeStartedUtc).TotalMilliseconds;
                    var executionDurationMillisecondsCpu = executionDurationMilliseconds * BaseSystemHelper.DurationCpuMultiplierDb;
                    var executionDurationMillisecondsWait = executionDurationMilliseconds - executionDurationMillisecondsCpu;
                    var executionDurationMillisecondsUser = 0d;

                    // The rows, pages and duration are registered on every outcome, including
                    // partial progress on failure.
                    this.RegisterBulkInsert(insertResponse.RowsInserted, allPageCount, (long)executionDurationMilliseconds);

                    // Each page counts as one round trip. Bytes received are zero, and bytes sent
                    // is the estimated total, not a measured count.
                    sessionIOScope.Complete(
                        owner, executionOptions,
                        executionDurationMilliseconds,
                        executionDurationMillisecondsCpu, executionDurationMillisecondsWait, executionDurationMillisecondsUser,
                        success, null, excMessage, excMessageCode, null,
                        bytesReceived: 0,
                        bytesSent: allBytesTransferred,
                        roundTrips: allPageCount, insertResponse.RowsInserted);
                }
            }

            // Success is returned both after all pages are written and for input without rows.
            return (ActionResultStatus.Successful, insertResponse);
        }

        // The provider is not open: the call is traced at info level and ends with an error status
        // and InsertResponse.ACTION_FAILED.
        DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Insert bulk not possible since provider not open.",
            "itgenspr124", LoggingLevel.Info);

        return (ActionResultStatus.Error, InsertResponse.ACTION_FAILED);
    }
}
