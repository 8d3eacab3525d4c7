/*
 * Inserts every row of a result set into one Oracle table in pages, using array binding.
 * InsertBulk checks its inputs and resolves the table metadata, then works out a bind plan for
 * each column once and builds one parameterized INSERT. For each page it collects each column's
 * values into an array, binds the arrays and runs the statement on a single pooled connection. A
 * failure is rethrown with the failing row range, a timeout hint, how many rows were kept and any
 * per-row failures; the finally block releases the connection and reports duration, bytes, pages
 * and rows to the session IO scope. The file also converts GUID column values to text, drops a
 * column only if it exists through a PL/SQL block run under keyed locks, and supplies the SQL that
 * checks whether an index exists.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Providers.Oracle;

public partial class OracleCoreProvider : AnsiSqlProviderBase
{
    /// <summary>
    /// Returns Error with ACTION_FAILED only when the provider is not open, and throws for missing
    /// inputs or a non-positive page size. Otherwise it returns Successful with RowsInserted equal
    /// to the number of rows written; on any failure during the inserts it throws.
    /// </summary>
    public override (ActionResultStatus, InsertResponse) InsertBulk(
        GlobalState                    owner,
        ExecutionOptions               executionOptions,
        SqlExecutionStep               sqlExecutionStep,
        EntityFieldCollection          entityFields,
        ResultSet                      inputResultSet,
        long?                          maxBatchSizeRows,
        string                         partitionCode,
        int                            maxBatchRetryCount,
        int                            retryBatchIntervalMs,
        long                           retryMaxBatchAcceptableFailedRows
    )
    {
        // A closed provider is reported as a traced error status rather than an exception, before
        // any argument is checked.
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Insert bulk not possible since provider not open.",
                "itgenora801",
                LoggingLevel.Error
            );

            return (ActionResultStatus.Error, InsertResponse.ACTION_FAILED);
        }

        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora765",
                "Fields missing."
            );
        }

        if (inputResultSet == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora766",
                "Result set missing."
            );
        }

        if (inputResultSet.Data == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora767",
                "Input result set data missing."
            );
        }

        if (inputResultSet.Fields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora768",
                "Input result set fields missing."
            );
        }

        // A null maxBatchSizeRows passes this check because a lifted comparison with null is
        // false; only 0 or negative values throw.
        if (maxBatchSizeRows < 1)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora769",
                $"The maximum bulk insert batch size must be a positive number."
            );
        }

        int nrRowsInResultSet = inputResultSet.Data.Count;

        // RowsInserted starts at 0 and grows by pageRows only after a page has run without error.
        InsertResponse result = new InsertResponse(null, 0, null);

        // An empty result set succeeds before any metadata lookup or connection use.
        if (nrRowsInResultSet == 0)
        {
            return (ActionResultStatus.Successful, result);
        }

        // Uses PositionsInUse when the result set provides it; otherwise takes the union of the
        // positions used in every row. Sorting fixes the column order in the SQL, e.g. rows using
        // {3,0} and {0,5} give [0,3,5].
        int [] usedPositionsInResultSet = inputResultSet.PositionsInUse?.ToArray() ??
                                          inputResultSet.Data.SelectMany(w => w.GetUsedPositions()).Distinct().ToArray();
        Array.Sort(usedPositionsInResultSet);

        int nrColumns = usedPositionsInResultSet.Length;

        // A result set whose rows use no positions also succeeds with zero rows.
        if (nrColumns == 0)
        {
            return (ActionResultStatus.Successful, result);
        }

        // Page size falls back from the argument to the provider's MaxNumberOfRowsInBatchedInsert
        // and then to 1000.
        long pageSize = maxBatchSizeRows ?? MaxNumberOfRowsInBatchedInsert ?? 1000;

        DataContainerColumnMetadata dataContainerColumnMetadata =
            GetObjectMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields.GetFullQualifiedName(owner, executionOptions),
                true
            )
            .Item2;

        if (dataContainerColumnMetadata == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora770",
                $"Data container with column data could not be determined of table '{entityFields.FullQualifiedName}'."
            );
        }

        // The value of the first metadata entry serves as the table definition for names, column
        // types and the IO scope.
        ObjectDefinition tableDefinition =
            dataContainerColumnMetadata
                .FirstOrDefault()
                .Value;

        // tableName is the escaped form written into the SQL text. escapedTableName is the fully
        // qualified name used in traces, the connection context, the IO scope and the exception
        // data.
        string tableName =
            GetEscapedTableName(
                owner,
                executionOptions,
                sqlExecutionStep,
                null,
                entityFields,
                tableDefinition
            );

        string escapedTableName = tableDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Bulk insert {nrRowsInResultSet:N0} rows on Oracle into '{escapedTableName}' using array binding with up to {pageSize:N0} rows per page.",
            "itgenora771",
            LoggingLevel.Debug,
            rows: nrRowsInResultSet,
            tableName: escapedTableName
        );

        // Build the column list once (values vary per batch).

        string[] columnNames = new string[nrColumns];
        // These parallel arrays share the index iColumn, which maps to
        // usedPositionsInResultSet[iColumn]. They are filled once and reused for every page.
        string[] columnBindings = new string[nrColumns];
        OracleDbType?[] columnOracleDataTypes = new OracleDbType?[nrColumns];
        object[] columnTypeSamples = new object[nrColumns];
        string[] columnTypeInfos = new string[nrColumns];

        DatabaseColumnDefinitionCollection databaseColumnDefinitions = tableDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        for (int iColumn = 0; iColumn < nrColumns; iColumn++)
        {
            DatabaseColumn inputData = inputResultSet.Fields[usedPositionsInResultSet[iColumn]];

            // The database column is found by the input column's name and may be null. In that
            // case columnType is null and the bind type depends on the .NET type alone.
            DatabaseColumn databaseColumnDefinition = databaseColumnDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                owner,
                executionOptions,
                inputData.Name,
                false
            );

            // Prefers the original database type name over the mapped one.
            string columnType = databaseColumnDefinition?.OriginalDatabaseDataType ??
                                databaseColumnDefinition?.DatabaseDataType;
            
            // A null bind type name means the column is bound by value further on, with the type
            // inferred from a sample value.
            string bindTypeName = OracleProviderUtility.GetBulkInsertBindTypeName(
                columnType,
                inputData.DotnetDataType
            );

            columnNames[iColumn] = GetEscapedIdentifier(
                owner,
                executionOptions,
                sqlExecutionStep,
                inputData.Name,
                false,
                false
            );

            // Placeholder names come from the prefix "i" and the column index, so every page uses
            // the same names and the same SQL text.
            columnBindings[iColumn] = GetSqlParameterName(owner, executionOptions, "i", iColumn, null);
            // The bind type name must match an OracleDbType member name, or Enum.Parse throws
            // here, before any connection is acquired.
            columnOracleDataTypes[iColumn] = bindTypeName != null ? (OracleDbType) Enum.Parse(typeof(OracleDbType), bindTypeName) : null;
            // The sample value is the type hint for by-value binding when a page holds no non-null
            // value for the column.
            columnTypeSamples[iColumn] =
                DataUtility.GetTypeSampleValue(owner, executionOptions, inputData.DotnetDataType);
            // Each entry reads as name, database type/.NET type, then the bind type or "by value".
            // Unknown types show as "?".
            columnTypeInfos[iColumn] = $"{inputData.Name} {(columnType ?? "?")}/{(inputData.DotnetDataType ?? "?")}: {bindTypeName ?? "by value"}";
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Bulk insert into '{escapedTableName}' binds the columns as: {string.Join(", ", columnTypeInfos)}.",
            "itgenora856",
            LoggingLevel.Debug,
            tableName: escapedTableName
        );

        // The statement holds one row's worth of placeholders; ArrayBindCount makes Oracle run it
        // once for each array element.
        Span<string> sqlParts =
        [
            GetSqlPrefixInsert(owner, executionOptions, null),
            " ",
            tableName,
            " (",
            string.Join(", ", columnNames),
            ") values (",
            string.Join(", ", columnBindings),
            ")"
        ];

        string sql = string.Concat(sqlParts);

        using SessionIOScope sessionIOScope =
            BeginSessionIO(
                owner,
                executionOptions,
                sqlExecutionStep,
                "WRITE",
                $"Insert bulk",
                "DEFAULT",
                null,
                tableDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                null
            );

        // All durations, including the per-page trace, are measured from the scope's start time.
        DateTime started = sessionIOScope.StartedUtc;
        // The marker text stays only if neither the try nor the catch assigns it. Success sets it
        // to null and failure sets it to the exception text, and the finally block passes it to
        // Complete.
        string last_exception = "UNSET-OracleCoreProvider";
        string last_exception_message_code = null;
        bool succeeded = false;
        long bytesInserted = 0L;
        int pagesInserted = 0;

        // The connection stays null until it is acquired, so the finally block releases only a
        // connection that was obtained.
        Connection connection = null;
        // rowsInsertedTotal is the offset of the current page's first row. pageRows and
        // commandCreatedInPage are declared outside the try so the catch can describe the failing
        // page.
        int rowsInsertedTotal = 0;
        int pageRows = 0;
        bool commandCreatedInPage = false;

        try
        {
            // A single pooled connection serves every page.
            connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), escapedTableName, "InsertBulk"));

            while (rowsInsertedTotal < nrRowsInResultSet)
            {
                // With 2500 rows and a page size of 1000, the pages hold 1000, 1000 and 500 rows.
                // The cast is safe because the minimum cannot exceed the remaining int row count.
                pageRows = (int)Math.Min(pageSize, nrRowsInResultSet - rowsInsertedTotal);

                // Reset for each page, so a failure while binding is known not to have sent this
                // page's statement.
                commandCreatedInPage = false;
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Bulk insert into '{escapedTableName}', page #{pagesInserted:N0} with {pageRows:N0} rows.",
                    "itgenora773",
                    LoggingLevel.Debug,
                    tableName: escapedTableName,
                    rows: pagesInserted
                );

                // A fresh command is created per page and disposed at the end of the using block,
                // even when execution throws.
                using (IDbCommand cmd = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, PendingValue))
                {
                    cmd.CommandText = sql;

                    // The name set is shared by every column of this command, so normalized
                    // parameter names stay unique within it.
                    HashSet<string> parameterNameUsageSet = new HashSet<string>(nrColumns);

                    for (int iColumn = 0; iColumn < nrColumns; iColumn++)
                    {
                        int columnPos = usedPositionsInResultSet[iColumn];
                        DatabaseColumn databaseColumn = inputResultSet.Fields[columnPos];
                        // DotnetDataTypeChecked is the target type for converting every value of
                        // this column.
                        string dotnetDataType = databaseColumn.DotnetDataTypeChecked;

                        // Gather the values for this column across the page rows.

                        object[] pageValues = new object[pageRows];
                        object firstValue = null;
                        bool hasLargeStringValue = false;
                        for (int iPageRow = 0; iPageRow < pageRows; iPageRow++)
                        {
                            // The value's absolute row index is the page offset plus the row
                            // within the page.
                            object colValue = inputResultSet.Data[rowsInsertedTotal + iPageRow][columnPos];
                            // Byte estimates are taken before conversion and add up across pages,
                            // including the rows of a page that later fails.
                            bytesInserted += SizeUtility.GetEstimateSizeBytes(owner, executionOptions, colValue);

                            // result.RowsInserted equals rowsInsertedTotal here, so the row number
                            // passed is the zero-based absolute row index.
                            colValue = CheckAllowedColumnValue(
                                owner,
                                executionOptions,
                                colValue,
                                result.RowsInserted + iPageRow,
                                columnPos,
                                databaseColumn,
                                entityFields.GetFullQualifiedName(owner, executionOptions)
                            );

                            colValue = DataUtility.ConvertTo(
                                owner,
                                executionOptions,
                                dotnetDataType,
                                colValue
                            );

                            // Booleans are stored as the strings "Y" and "N".
                            if (colValue is bool colValueTyped)
                            {
                                colValue = colValueTyped ? "Y" : "N";
                            }

                            // A single string over 3000 characters switches the whole column, for
                            // this page only, to a LOB bind type.
                            if (colValue is string colValueStr &&
                                colValueStr.Length > 3000)
                            {
                                hasLargeStringValue = true;
                            }

                            // The first non-null value in the page acts as the type hint for
                            // by-value binding.
                            if (firstValue == null && colValue != null)
                            {
                                firstValue = colValue;
                            }

                            // Nulls become DBNull.Value, so every array element carries a value.
                            pageValues[iPageRow] = colValue ?? DBNull.Value;
                        }

                        object effectiveValue = firstValue ?? columnTypeSamples[iColumn];

                        IDbDataParameter parameter;

                        try
                        {
                            // Columns with a known bind type get their OracleDbType set directly;
                            // the others go through the generic CreateParameter path.
                            if (columnOracleDataTypes[iColumn].HasValue)
                            {
                                OracleDbType effectiveOracleDbType = columnOracleDataTypes[iColumn].GetValueOrDefault();
                                parameter = cmd.CreateParameter();
                                parameter.ParameterName = DataUtility.NormalizeParameterName(
                                    owner,
                                    executionOptions,
                                    columnBindings[iColumn],
                                    parameterNameUsageSet,
                                    SqlPrefixParameter,
                                    "c"
                                );

                                // Only NVarchar2 and Varchar2 are widened, to NClob and Clob;
                                // other types stay as they are. Because this is decided per page,
                                // the same column can be bound differently on different pages.
                                if (hasLargeStringValue && effectiveOracleDbType == OracleDbType.NVarchar2)
                                {
                                    effectiveOracleDbType = OracleDbType.NClob;
                                }
                                else if (hasLargeStringValue && effectiveOracleDbType == OracleDbType.Varchar2)
                                {
                                    effectiveOracleDbType = OracleDbType.Clob;
                                }

                                if (parameter is OracleParameter oraParam)
                                {
                                    oraParam.OracleDbType = effectiveOracleDbType;
                                }
                            }
                            else
                            {
                                // The Parameter is built from the first non-null value or the
                                // sample so CreateParameter can infer a type. After that, large
                                // strings force Clob, and a column with neither a value nor a
                                // sample falls back to Varchar2.
                                Parameter param = new Parameter(
                                    owner,
                                    executionOptions,
                                    columnBindings[iColumn],
                                    dotnetDataType,
                                    effectiveValue
                                );

                                parameter = CreateParameter(
                                    owner,
                                    executionOptions,
                                    cmd,
                                    param,
                                    columnBindings[iColumn],
                                    effectiveValue ?? DBNull.Value,
                                    parameterNameUsageSet
                                );

                                if (parameter is OracleParameter oraParam)
                                {
                                    if (hasLargeStringValue)
                                    {
                                        oraParam.OracleDbType = OracleDbType.Clob;
                                    }
                                    else if (effectiveValue == null)
                                    {
                                        oraParam.OracleDbType = OracleDbType.Varchar2;
                                    }
                                }
                            }

                            // Replaces the single value with the page array, which supplies one
                            // element per row under array binding.
                            parameter.Value = pageValues;
                        }
                        catch (Exception ex)
                        {
                            // Wraps binding errors with a one-based row range; the second page of
                            // 1000 rows reads as rows 1,001 to 2,000.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenora854",
                                $"Could not bind the values of column '{databaseColumn.Name}' with type '{dotnetDataType}' for rows {rowsInsertedTotal + 1:N0} to {rowsInsertedTotal + pageRows:N0}.",
                                null,
                                null,
                                null,
                                ex
                            );
                        }

                        cmd.Parameters.Add(parameter);
                    }

                    // ArrayBindCount must equal the array lengths. A command that is not an
                    // OracleCommand throws here, before anything is executed.
                    if (cmd is OracleCommand oracleCommand)
                    {
                        oracleCommand.ArrayBindCount = pageRows;
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenora780",
                            "Command is not an Oracle command; array binding is not possible."
                        );
                    }

                    // Set just before execution, so the catch knows the statement may have written
                    // some rows and may carry per-row failures.
                    commandCreatedInPage = true;
                    cmd.ExecuteNonQuery();
                } // Dispose via using end.

                // Counters advance only after the page runs without error, so on failure they
                // count only completed pages.
                result.RowsInserted += pageRows;

                rowsInsertedTotal += pageRows;
                pagesInserted++;

                sessionIOScope.ReportProgress(owner, executionOptions, result.RowsInserted, bytesInserted, 0);

                // The elapsed time covers the whole operation so far, not just this page.
                double pageDurationMs = (DateTime.UtcNow - started).TotalMilliseconds;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Bulk inserted {result.RowsInserted:N0} of {nrRowsInResultSet:N0} rows into '{escapedTableName}' in {pageDurationMs:N0} ms on connection ID #{connection.Id:N0}.",
                    "itgenora776",
                    LoggingLevel.Debug,
                    null,
                    null,
                    pageDurationMs,
                    rows: result.RowsInserted
                );
            }

            last_exception = null;
            last_exception_message_code = null;
            succeeded = true;
        }
        catch (Exception e)
        {
            // Recorded at once, so the finally block still reports this error if building the
            // wrapped exception throws.
            last_exception = e.ToString();
            last_exception_message_code = e.GetMessageCode(owner, executionOptions, "itgenora802");
            succeeded = false;

            AddProviderPropertiesToException(
                owner,
                executionOptions,
                sqlExecutionStep,
                null,
                e
            );

            // pageRows is 0 only when the failure comes before the first page is sized, for
            // example while acquiring the connection; the message then names all rows.
            string affectedRows = pageRows == 0 ?
                $"{nrRowsInResultSet:N0} rows" :
                $"rows {rowsInsertedTotal + 1:N0} to {rowsInsertedTotal + pageRows:N0} of {nrRowsInResultSet:N0}";

            // Adds the PendingValue seconds to the message only when the error shows a command
            // timeout.
            string timeoutDuration = OracleErrorUtility.ExceptionIndicatesCommandTimeout(
                    owner,
                    executionOptions,
                    e
                ) ?
                $" within {PendingValue:N0} seconds" :
                string.Empty;

            // If the page was executed, the message says its error-free rows were inserted along
            // with any earlier pages. Otherwise it mentions only the earlier pages, or nothing
            // when there were none.
            string rowsKeptInserted = commandCreatedInPage ?
                result.RowsInserted > 0 ?
                    $"; the {result.RowsInserted:N0} rows before them and the rows among them without an error were inserted" :
                    "; the rows among them without an error were inserted" :
                result.RowsInserted > 0 ?
                    $"; the {result.RowsInserted:N0} rows before them were inserted" :
                    string.Empty;

            // Per-row failures are extracted only for an executed page, with rowsInsertedTotal as
            // the offset to its first row.
            List<Exception> rowFailures =
                commandCreatedInPage ?
                    OracleErrorUtility.GetArrayBindRowFailures(
                        owner,
                        executionOptions,
                        e,
                        rowsInsertedTotal,
                        escapedTableName
                    ) :
                    null;

            // Outside a transaction, a commit is tried so the page's error-free rows are kept. If
            // the commit fails, the row failures are dropped and the original exception becomes
            // the inner one.
            if (rowFailures != null && ActiveTransaction == null && !TryCommit(owner, executionOptions, sqlExecutionStep, connection))
            {
                rowFailures = null;
            }

            // The inner exception is an AggregateException of the row failures when there are any;
            // otherwise it is the original exception.
            DraritixSystemException exception = new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora777",
                $"Could not bulk insert {affectedRows} into the table '{escapedTableName}'{timeoutDuration}{rowsKeptInserted}.",
                null,
                null,
                null,
                rowFailures is not null ?
                    new AggregateException(rowFailures) :
                    e
            );

            if (rowFailures is not null)
            {
                // The applied and attempted row counts are added only when per-row failures were
                // found; attempted runs through the end of the failing page.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-rows-applied", result.RowsInserted);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-rows-attempted", rowsInsertedTotal + pageRows);
            }

            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-table-name", escapedTableName);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-row-count", (long)nrRowsInResultSet);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-field-count", inputResultSet.Fields.Count);
            // The start time is stored as a compact UTC text such as yyyyMMddHHmmssfff.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-start-utc", started.ToString("yyyyMMddHHmmssfff"));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-page", pagesInserted);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-rows-inserted", result.RowsInserted);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-timeout-sec", PendingValue);
            
            // The wrapped exception's text and message code replace the earlier ones for reporting
            // in the finally block.
            last_exception = exception.ToString();
            last_exception_message_code = exception.MessageCode;

            throw exception;
        }
        finally
        {
            // The connection goes back to the pool on success and on failure alike.
            if (connection != null)
            {
                ReleasePooledConnection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    connection
                );
            }

            double durationTotalMs = (DateTime.UtcNow - started).TotalMilliseconds;

            // Splits the total duration between database and provider by DurationCpuMultiplierDb;
            // with 1000 ms and a multiplier of 0.8, that gives 800 ms and 200 ms.
            double durationMssql = durationTotalMs * BaseSystemHelper.DurationCpuMultiplierDb;
            double durationProvider = durationTotalMs - durationMssql;
            double durationExternal = 0; // All used by the database server locally.

            // Registers rows, pages and whole milliseconds whether the insert succeeded or failed.
            RegisterBulkInsert(result.RowsInserted, pagesInserted, (long)durationTotalMs);

            // The number of tables inserted is reported as 0.
            long tablesInserted = 0;
            int pages = pagesInserted;

            sessionIOScope.Complete(
                owner,
                executionOptions,
                durationTotalMs,
                durationMssql,
                durationProvider,
                durationExternal,
                succeeded,
                null,
                last_exception,
                last_exception_message_code,
                null,
                tablesInserted,
                bytesInserted,
                pages,
                result.RowsInserted
            );
        }

        // Reached only after every page has run, because failures leave through the rethrow in the
        // catch.
        return (ActionResultStatus.Successful, result);
    }
        
    /// <summary>
    /// Converts a column value into a form the dialect accepts; GUIDs are converted to text without separators.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execute options.</param>
    /// <param name="val">Original value.</param>
    /// <param name="rowNumber">Row counter.</param>
    /// <param name="columnNumber">Column counter.</param>
    /// <param name="databaseColumn">Column property.</param>
    /// <param name="fullQualifiedTableName">Fully qualified name of the table.</param>
    /// <returns>Compatible value.</returns>
    [return: NotNullIfNotNull("val")]
    protected override object CheckAllowedColumnValue(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        object               val,
        long                 rowNumber,
        int                  columnNumber,
        DatabaseColumn       databaseColumn,
        string               fullQualifiedTableName)
    {
        // The base checks run first; the value returned below is the incoming value, with only
        // GUIDs changed.
        base.CheckAllowedColumnValue(owner, executionOptions, val, rowNumber, columnNumber, databaseColumn, fullQualifiedTableName);

        if (val is Guid guidVal)
        {
            // The "N" format gives 32 hexadecimal digits with no hyphens or braces.
            val = guidVal.ToString("N");
        }

        return val;
    }

    /// <summary>
    /// Checks the names, building no SQL if one is missing or if a catalog or schema is given. It
    /// then drops the column from the current user's table only when the column exists, and returns
    /// the status of the passthrough call.
    /// </summary>
    public override ActionResultStatus EnsureColumnDropped(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        string               nonStandardizedPartitionCode,
        string               nonStandardizedCatalogName,
        string               nonStandardizedSchemaName,
        string               nonStandardizedTableName,
        string               nonStandardizedColumnName,
        SqlExecutionStep     sqlExecutionStep)
    {
        if (String.IsNullOrEmpty(nonStandardizedTableName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora781",
                $"Table name missing."
            );
        }

        if (!String.IsNullOrEmpty(nonStandardizedCatalogName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora795",
                $"Oracle Core does not support catalogs.",
                nonStandardizedCatalogName
            );
        }

        if (!String.IsNullOrEmpty(nonStandardizedSchemaName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora796",
                $"Oracle Core does not support schemas.",
                nonStandardizedSchemaName
            );
        }

        if (String.IsNullOrEmpty(nonStandardizedColumnName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenora782",
                $"Column name missing."
            );
        }

        // Standardized names are compared as text against the data dictionary; their escaped forms
        // go into the ALTER statement.
        string    standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName);
        string    escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName, false, false);
        string    standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName);
        string    escapedColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedColumnName, false, false);
        ParameterList parameters = new ParameterList();

        StringBuilder sqlBuilder = new StringBuilder(256);

        // Oracle does not support the SQL-92 "IF ... EXISTS" PSM statement; guard the
        // DDL with an anonymous PL/SQL block checking the data dictionary.

        sqlBuilder.AppendLine("declare");
        sqlBuilder.AppendLine("  l_cnt integer;");
        sqlBuilder.AppendLine("begin");
        sqlBuilder.AppendLine("  select count(*)");
        sqlBuilder.AppendLine("  into   l_cnt ");
        sqlBuilder.AppendLine("  from   user_tab_columns tcn");
        // Both names are embedded as varchar2 literals, so the parameter list passed along stays
        // empty.
        sqlBuilder.AppendLine($"  where  tcn.table_name  = {ValueAsSqlValue(owner, executionOptions, standardizedTableName, "varchar2")}");
        sqlBuilder.AppendLine($"  and    tcn.column_name = {ValueAsSqlValue(owner, executionOptions, standardizedColumnName, "varchar2")}");
        sqlBuilder.AppendLine("  ;");
        // l_cnt is 1 only when the column is present in the named table; when it is absent, the
        // block does nothing and still succeeds.
        sqlBuilder.AppendLine("  if l_cnt = 1");
        sqlBuilder.AppendLine("  then");
        // DDL cannot appear as a static statement in PL/SQL, so it runs through execute immediate
        // with the escaped names inside a quoted literal.
        sqlBuilder.AppendLine($"    execute immediate 'alter table {escapedTableName} drop column {escapedColumnName}';");
        sqlBuilder.AppendLine("  end if;");
        sqlBuilder.AppendLine("end;");
        string sql = sqlBuilder.ToString();

        using KeyedLock.Releaser tableLock = KeyedLock.Enter($"ddl{standardizedTableName}");
        using KeyedLock.Releaser columnLock = KeyedLock.Enter($"ddl{standardizedColumnName}");

        // The locks on the table key and then the column key are held until the method returns, so
        // DDL on the same keys within this process runs one at a time.
        try
        {
            return PassthroughSqlAction(
                owner,
                executionOptions,
                sqlExecutionStep,
                sql,
                parameters,
                $"{standardizedTableName}.{standardizedColumnName}"
            ).resultStatus;
        }
        finally
        {
            // The cached fields of the table are cleared even when the drop fails, so later
            // lookups read the current columns.
            ClearFieldsCache(owner, executionOptions, sqlExecutionStep, standardizedTableName);
        }
    }

    /// <summary>
    /// Index statements are supported, and index names count as unique within a schema.
    /// </summary>
    protected override bool SupportsIndexStatements => true;

    protected override bool IndexNameIsScopedToSchema => true;

    protected override string GetIndexExistsSql(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           standardizedSchemaName,
        string           standardizedTableName,
        string           standardizedIndexName)
    {
        // The index existence check comes entirely from the shared Oracle utility, driven by the
        // three standardized names.
        return OracleProviderUtility.GetIndexExistsStatement(
            standardizedSchemaName,
            standardizedTableName,
            standardizedIndexName
        );
    }
}
