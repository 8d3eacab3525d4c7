/*
 * Bulk-inserts the rows of a result set into an Oracle table through array binding, drops a column
 * only when it exists, and exposes private get/set accessors over provider settings. InsertBulk
 * checks its inputs and collects the column positions that any row uses. It works out each
 * column's destination metadata and bind type once, then splits the rows into pages. Each page
 * builds a fresh command whose parameters each hold one array of values for one column, and runs
 * it once. Every value passes through CheckAllowedColumnValue, which turns Guids into dash-free
 * hex text. The pooled connection, the session IO scope and the bulk-insert counters are settled
 * in a finally block whether the pages succeed or fail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Oracle;
using Microsoft.CSharp.RuntimeBinder;
using Oracle.ManagedDataAccess.Client;


namespace Draritix.Data.Windows.Providers.Oracle
{
    /// <summary>
    /// Provides access to an Oracle RDBMS via the standard client.
    /// </summary>
    public partial class OracleProvider : AnsiSqlProviderBaseAutoResolve
    {
        /// <summary>
        /// Bulk insert the rows of a result set into a table using array binding.
        /// </summary>
        /// <param name="owner">Owning/requesting object.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step for which a resource will be acquired.</param>
        /// <param name="entityFields">Destination columns.</param>
        /// <param name="inputResultSet">Source data.</param>
        /// <param name="maxBatchSizeRows">(optional) Maximum number of rows in a batch.</param>
        /// <param name="partitionCode">(optional) Partition code to use; use null to use the default partition.</param>
        /// <returns>Response information.</returns>
        public override (ActionResultStatus, InsertResponse) InsertBulk(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            ResultSet inputResultSet,
            long? maxBatchSizeRows = null,
            string partitionCode = null,
            int maxBatchRetryCount = 0,
            int retryBatchIntervalMs = 1000,
            long retryMaxBatchAcceptableFailedRows = 0)
        {
            // When the provider is not open, the call returns a failed status with a trace instead
            // of throwing, unlike the argument checks below, which all throw.
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Insert bulk not possible since provider not open.", "itgenora164");

                return (ActionResultStatus.Failed, InsertResponse.ACTION_FAILED);
            }

            if (entityFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora062", "Fields missing.");
            }

            if (inputResultSet == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora063", "Result set missing.");
            }

            if (inputResultSet.Data == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora064", "Input result set data missing.");
            }

            if (inputResultSet.Fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora065", "Input result set fields missing.");
            }

            // A lifted comparison with a null maxBatchSizeRows is false, so only an explicit value
            // of zero or less is rejected; null falls through to the defaults chosen further down.
            if (maxBatchSizeRows < 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora109", "The maximum bulk insert batch size must be a positive number.");
            }

            int numberOfRows = inputResultSet.Data.Count;
            var responses = new InsertResponse();

            // An empty result set succeeds with an empty response before any metadata lookup or
            // connection is made.
            if (numberOfRows == 0)
            {
                return (ActionResultStatus.Succeeded, responses);
            }

            // All columns used in the rows.
            var usedColumns = (from e
                    in inputResultSet.Data
                from ut
                    in e.GetUsedPositions()
                select ut
                ).Distinct();

            // Distinct positions from every row are sorted so the insert's column list, its
            // parameter names and the bind arrays all share one index; for example, rows using
            // {3,0} and {1,3} give [0,1,3].
            var usedColumnArray = usedColumns.ToArray();
            Array.Sort(usedColumnArray);

            // Is sorted at this moment and unique.
            int numberOfDataFields = usedColumnArray.Length;
            // Rows exist but none uses any column, so nothing is inserted and RowsInserted stays
            // zero.
            if (numberOfDataFields == 0)
            {
                return (ActionResultStatus.Succeeded, responses);
            }

            // Batch size comes from the argument, then the base class setting, then 1000; for
            // example, 2,500 rows with neither set run as pages of 1,000, 1,000 and 500.
            long maxNumberOfRowsInBatchedInsert = maxBatchSizeRows ?? base.MaxNumberOfRowsInBatchedInsert ?? 1000;

            var dataContainerColumnMetadata =
                GetObjectMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    entityFields.FullQualifiedName,
                    true).Item2;

            // A null set of column-data containers means the table's columns cannot be resolved,
            // so the insert stops before any connection is taken.
            if (dataContainerColumnMetadata == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora100", $"Data container with column data could not be determined of table '{entityFields.FullQualifiedName}'.");
            }

            // Only the first container's definition is used; it supplies the escaped table name,
            // the full name for traces and the destination column definitions.
            ObjectDefinition objectDefinition = dataContainerColumnMetadata.FirstOrDefault().Value;

            var escapedFullQualifiedTableName = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, null, entityFields, objectDefinition);

            var fullQualifiedTableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Bulk insert {inputResultSet.Data.Count:N0} rows on Oracle RDBMS into '{fullQualifiedTableName}' with {maxNumberOfRowsInBatchedInsert:N0} rows per page.",
                "itgenora125",
                rowsHandled: inputResultSet.Data.Count,
                loggingLevel: LoggingLevel.Debug,
                objectFilter: fullQualifiedTableName
            );

            // These five arrays are parallel, indexed by the position in the sorted used-column
            // list, filled once and reused for every page.
            var usedColumnParameterNames = new string[numberOfDataFields];
            var usedColumnEscapedNames = new string[numberOfDataFields];
            var usedColumnProviderTypes = new string[numberOfDataFields];
            var usedColumnProviderTypeSampleValues = new object[numberOfDataFields];
            var usedColumnSummaryPerUsedColumn = new string[numberOfDataFields];

            var columnDefinitions = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            for (int q = 0; q < numberOfDataFields; q++)
            {
                var inputColumnNr = usedColumnArray[q];
                var sourceColumn = inputResultSet.Fields[inputColumnNr];
                // The destination column is found by the source field's name and may be absent;
                // the null-conditional reads below then pass null as its database type.
                var destinationColumn = columnDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                    owner,
                    executionOptions,
                    sourceColumn.Name);

                // Names in the insert's column list come from the source fields, not from the
                // destination definitions.
                usedColumnEscapedNames[q] =
                    GetEscapedIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sourceColumn.Name);

                usedColumnParameterNames[q] = GetSqlParameterName(owner, executionOptions, "i", q);
                // A null bind type name selects the by-value path later, where the parameter is
                // built from a sample value instead of an Oracle type set by name; the summary
                // shows it as "by value".
                usedColumnProviderTypes[q] =
                    OracleProviderUtility.GetBulkInsertBindTypeName(
                       destinationColumn?.OriginalDatabaseDataType
                       ?? destinationColumn?.DatabaseDataType,
                       sourceColumn.DotnetDataType
                    );

                // The sample value for the column's .NET type is the fallback template for a page
                // where every value of that column is null.
                usedColumnProviderTypeSampleValues[q] = DataUtility.GetTypeSampleValue(owner, executionOptions, sourceColumn.DotnetDataType);
                // Each entry reads name, database type and .NET type, then the bind type; a column
                // with no destination definition shows "?" for its database type.
                usedColumnSummaryPerUsedColumn[q] =
                    $"{sourceColumn.Name} {destinationColumn?.OriginalDatabaseDataType ?? destinationColumn?.DatabaseDataType ?? "?"}/{sourceColumn.DotnetDataType ?? "?"}: {usedColumnProviderTypes[q] ?? "by value"}";
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Bulk insert into '{fullQualifiedTableName}' binds the columns as: {string.Join(", ", usedColumnSummaryPerUsedColumn)}.",
                "itgenora857",
                loggingLevel: LoggingLevel.Debug,
                objectFilter: fullQualifiedTableName
            );

            // One statement text serves all pages; with array binding the single values clause is
            // applied to every bound row of a page.
            string insertBase =
                $"{GetSqlPrefixInsert(owner, executionOptions, null)} {escapedFullQualifiedTableName} ({string.Join(", ", usedColumnEscapedNames)}) values ({string.Join(", ", usedColumnParameterNames)})";

            using SessionIOScope sessionIOScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", "Insert bulk", "DEFAULT", null, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

            // Durations are measured from the session scope's start, so they include connection
            // acquisition and every page.
            DateTime startedUtc = sessionIOScope.StartedUtc;
            // This marker stays in place until success clears it or a failure replaces it with
            // exception text; the finally block reports whatever it holds.
            string outputState = "UNSET-OracleProvider";
            string outputErrorCode = null;
            bool sucessfulIo = false;
            long estimateSizeBytes = 0;

            // Page state lives outside the try so the catch can name the failing row range and the
            // finally block can count pages.
            int pageNumber = 0;
            int startPosition = 0;
            int rowCountThisBatch = 0;
            // Tells the catch whether the failing page had reached execution or failed while
            // values were being converted and bound.
            bool sqlExecutionPerformed = false;

            // Stays null until acquired, so the finally block releases only a connection that was
            // actually obtained.
            Connection conn = null;

            try
            {
                conn =  AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), fullQualifiedTableName, $"InsertBulk", 3985));

                // startPosition advances at the end of each page body, not in the loop header, so
                // it still points at the failing page's first row when an exception leaves the
                // loop.
                for (startPosition = 0; startPosition < numberOfRows; )
                {
                    // For 2,500 rows in pages of 1,000, the third page gets Min(1000, 2500 - 2000)
                    // = 500 rows; the result never exceeds the int row count, so the cast keeps
                    // the value.
                    rowCountThisBatch = (int)Math.Min(maxNumberOfRowsInBatchedInsert, numberOfRows - startPosition);
                    // Reset per page so a binding failure on a later page is not reported as an
                    // executed statement.
                    sqlExecutionPerformed = false;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Bulk insert into '{fullQualifiedTableName}', page #{pageNumber:N0} with {rowCountThisBatch:N0} rows.",
                        "itgenora127",
                        objectFilter: fullQualifiedTableName,
                        rowsHandled: pageNumber
                    );

                    // A new command is built for each page because its parameters carry arrays
                    // sized to that page.
                    using (var icmdInsert =
                        this.CreateCommand(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            conn,
                            SequenceNumber)
                    )
                    {
                        icmdInsert.CommandText = insertBase;

                        // Collects the names handed out for this command so parameter-name
                        // normalization can keep them distinct.
                        var distinctParameterNames = new HashSet<string>(numberOfDataFields);

                        for (int fld = 0; fld < numberOfDataFields; fld++)
                        {
                            int columnPosition = usedColumnArray[fld];
                            var column = inputResultSet.Fields[columnPosition];
                            var columnDataType = column.DotnetDataType;

                            // Holds this page's values for one column and becomes that parameter's
                            // value.
                            object[] array = new object[rowCountThisBatch];

                            // The first non-null converted value serves as the type template for a
                            // by-value parameter.
                            object nonNullValueType = null;

                            // Set per column and per page, so a long string switches only the
                            // current page's binding to a large-object type.
                            bool containsStrings = false;
                                    
                            for (int rowNr = 0; rowNr < rowCountThisBatch; rowNr++)
                            {
                                // Extract value from results for row.
                                object val = inputResultSet.Data[startPosition + rowNr][columnPosition];

                                // The size estimate uses the raw value before checks and
                                // conversion, and accumulates over all columns and pages for
                                // progress reporting.
                                estimateSizeBytes += SizeUtility.GetEstimateSizeBytes(owner, executionOptions, val);

                                // The row number passed is rows already inserted plus the offset
                                // in this page, which gives a zero-based position across the whole
                                // input; the column number is the input position.
                                val = CheckAllowedColumnValue(owner, executionOptions, val, responses.RowsInserted + rowNr, columnPosition, column, entityFields.FullQualifiedName);

                                // Fancy and/or different types need to be converted.
                                val = DataUtility.ConvertTo(owner, executionOptions, columnDataType, val);

                                // Booleans are bound as the text "Y" or "N".
                                if (val is bool bln)
                                {
                                    val = bln ? "Y" : "N";
                                }

                                // A string of 3,001 characters marks the column for this page; one
                                // of exactly 3,000 does not.
                                if (val is string valStr && valStr.Length > 3000)
                                {
                                    containsStrings = true;
                                }

                                if (nonNullValueType == null
                                    && val != null)
                                {
                                    nonNullValueType = val;
                                }

                                // If OrclDbType is used, the value may not be null; convert to a DbNull. 
                                array[rowNr] = val ?? DBNull.Value;
                            } // Rows in batch.

                            // Falls back to the sample value when every value of the column in
                            // this page is null.
                            object parameterValueType = nonNullValueType ?? usedColumnProviderTypeSampleValues[fld];

                            IDbDataParameter parameter;

                            try
                            {
                                var providerTypeAsStr = usedColumnProviderTypes[fld];
                                
                                // A named bind type exists, so a plain provider parameter is
                                // created and typed by name.
                                if (providerTypeAsStr != null)
                                {
                                    parameter = icmdInsert.CreateParameter();
                                    parameter.ParameterName =
                                        DataUtility.NormalizeParameterName(
                                            owner,
                                            executionOptions,
                                            usedColumnParameterNames[fld],
                                            distinctParameterNames,
                                            SqlPrefixParameter,
                                            "c"
                                        );

                                    // Only Varchar2 and NVarchar2 are widened, to Clob and NClob;
                                    // any other named type keeps its name even when long strings
                                    // occur.
                                    if (containsStrings && providerTypeAsStr == "Varchar2")
                                    {
                                        providerTypeAsStr = "Clob";
                                    }
                                    else if (containsStrings && providerTypeAsStr == "NVarchar2")
                                    {
                                        providerTypeAsStr = "NClob";
                                    }

                                    // The Oracle type is applied through the facade, using the
                                    // type's name as text.
                                    OracleAssemblyFacade.SetOracleType(parameter, providerTypeAsStr);
                                }
                                else
                                {
                                    // by value
                                    Parameter sqlParameter = new Parameter(
                                        owner,
                                        executionOptions,
                                        usedColumnParameterNames[fld],
                                        columnDataType,
                                        parameterValueType,
                                        false,
                                        null,
                                        false
                                    );

                                    // By value: the parameter is derived from a Parameter
                                    // description built with the first non-null or sample value.
                                    parameter =
                                        CreateParameter(
                                            owner,
                                            executionOptions,
                                            icmdInsert,
                                            sqlParameter,
                                            usedColumnParameterNames[fld],
                                            parameterValueType ?? DBNull.Value,
                                            distinctParameterNames
                                        );

                                    // Long strings force Clob; a column with no non-null value and
                                    // no sample value is typed Varchar2.
                                    if (containsStrings)
                                    {
                                        OracleAssemblyFacade.SetOracleTypeClob(parameter);
                                    }
                                    else if (parameterValueType == null)
                                    {
                                        OracleAssemblyFacade.SetOracleTypeVarchar2(parameter);
                                    }
                                }

                                // The page's array replaces whatever value the parameter was
                                // created with.
                                parameter.Value = array;
                            }
                            catch (Exception ex)
                            {
                                // A binding failure names the column, its type and the one-based
                                // row range; for example, startPosition 1000 with 500 rows gives
                                // "rows 1,001 to 1,500". The outer catch wraps this exception
                                // again.
                                throw new DraritixSystemException(owner, executionOptions, "itgenora855",
                                     $"Could not bind the values of column '{column.Name}' with type '{columnDataType}' for rows {startPosition + 1:N0} to {startPosition + rowCountThisBatch:N0}."
                                     , inner: ex);
                            }
                            
                            // Parameters are added in used-column order, which matches the values
                            // clause.
                            icmdInsert.Parameters.Add(parameter);
                        }

                        // https://docs.oracle.com/en/database/oracle/oracle-database/21/odpnt/InsertBulk.html
                        ((dynamic)icmdInsert).ArrayBindCount = rowCountThisBatch;

                        // The flag is set just before execution; ArrayBindCount, set above through
                        // dynamic binding, makes the command take that many entries from each
                        // array.
                        sqlExecutionPerformed = true;
                        icmdInsert.ExecuteNonQuery();

                    } // using

                    // Row and page counters advance only after a page executes without an
                    // exception.
                    responses.RowsInserted += rowCountThisBatch;
                    startPosition += rowCountThisBatch;
                    pageNumber++;

                    sessionIOScope.ReportProgress(owner, executionOptions, responses.RowsInserted, estimateSizeBytes);

                    // Elapsed time is cumulative from the scope start, not per page.
                    double dblDuration = (DateTime.UtcNow - startedUtc).TotalMilliseconds;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Bulk inserted {responses.RowsInserted:N0} of {numberOfRows:N0} rows into '{fullQualifiedTableName}' in {dblDuration:N0} ms on connection ID #{conn.Id:N0}.",
                        "itgenora128", durationMs: dblDuration, rowsHandled: responses.RowsInserted
                    );
                }

                // Reached only after every page ran; clearing the state marks the IO as
                // successful.
                outputState = null;
                outputErrorCode = null;
                sucessfulIo = true;
            }
            catch (Exception e)
            {
                outputState = e.ToString();
                // This state and code are provisional and are replaced below by those of the
                // wrapped exception.
                outputErrorCode = e.GetMessageCode(owner, executionOptions, "itgenora168");
                sucessfulIo = false;

                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);

                // rowCountThisBatch is still zero only if the failure came before the first page
                // was sized, for example while acquiring the connection, and then the message
                // names all rows; a failure on the third page of 2,500 rows in pages of 1,000
                // reads "rows 2,001 to 2,500 of 2,500".
                var rowText = rowCountThisBatch == 0 ? $"{numberOfRows:N0} rows" : $"rows {startPosition + 1:N0} to {startPosition + rowCountThisBatch:N0} of {numberOfRows:N0}";
                // The timeout figure is SequenceNumber, the same value the command-timeout
                // accessors below read and write.
                string timeoutText = Data.Providers.Oracle.OracleErrorUtility.ExceptionIndicatesCommandTimeout(owner, executionOptions, e) ? $" within {SequenceNumber:N0} seconds" : string.Empty;
                string succeededRowsText;

                // If the failing page's statement had been started, the text says the error-free
                // rows of that page were inserted as well as any earlier pages; otherwise it
                // mentions only earlier pages, or nothing when there were none.
                if (sqlExecutionPerformed)
                {
                    succeededRowsText =
                        responses.RowsInserted > 0
                            ? $"{responses.RowsInserted:N0} rows before them and the rows among them without an error were inserted"
                            : "rows among them without an error were inserted";
                }
                else
                {
                    succeededRowsText =
                        responses.RowsInserted > 0
                            ? $"{responses.RowsInserted:N0} rows before them were inserted"
                            : string.Empty;
                }

                // The postfix is empty only when the page never executed and no earlier page was
                // inserted.
                string postfix =
                    succeededRowsText.Length > 0
                        ? $"; the {succeededRowsText}"
                        : string.Empty;

                var convertedEx =
                    new DraritixSystemException(owner, executionOptions, "itgenora066",
                        $"Could not bulk insert {rowText} into the table '{fullQualifiedTableName}'{timeoutText}{postfix}."
                        , inner: e
                    );

                // Context is attached to the exception's Data: table, total rows, input field
                // count, start time as yyyyMMddHHmmssfff text, page reached, rows inserted and the
                // timeout in seconds.
                convertedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-table-name", fullQualifiedTableName);
                convertedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-row-count", (long)numberOfRows);
                convertedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-field-count", inputResultSet.Fields.Count);
                convertedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-start-utc", startedUtc.ToString("yyyyMMddHHmmssfff"));
                convertedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-page", pageNumber);
                convertedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-rows-inserted", responses.RowsInserted);
                convertedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-timeout-sec", SequenceNumber);

                // The session scope records the wrapped exception's text and message code, not the
                // original's.
                outputState = convertedEx.ToString();
                outputErrorCode = convertedEx.MessageCode;

                throw convertedEx;
            }
            finally
            {
                if (conn != null)
                {
                    // The connection goes back to the pool on success and on failure.
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, conn);
                }

                double durationTotalMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;
                // CPU time is a fixed share of the total and IO time is the rest; with a
                // multiplier of 0.2, 2,000 ms splits into 400 ms CPU and 1,600 ms IO.
                double durationCpuMs = durationTotalMs * BaseSystemHelper.DurationCpuMultiplierDb;
                double durationIoMs = durationTotalMs - durationCpuMs;
                double durationWaitMs = 0;

                // Provider-wide counters are updated on failure too; the page count adds only
                // pages that executed without an exception.
                BulkInsertRowCount += responses.RowsInserted;
                BulkInsertDurationTotalMs += durationTotalMs;

                if (durationTotalMs > BulkInsertDurationMaxMs)
                {
                    BulkInsertDurationMaxMs = durationTotalMs;
                }

                BulkInsertCount++;
                BulkInsertPageCount += pageNumber;

                // A bulk insert reads no rows, so none are reported as retrieved.
                long rowsRetrieved = 0;
                int numberOfPages = pageNumber;

                // The error argument is null; the message code goes in as the id, and the state
                // carries the exception text when the insert failed.
                sessionIOScope.Complete(
                    owner, executionOptions,
                    durationTotalMs: durationTotalMs,
                    durationCpuMs: durationCpuMs,
                    durationIoMs: durationIoMs,
                    durationWaitMs: durationWaitMs,
                    successful: sucessfulIo,
                    state: outputState,
                    error: null,
                    id: outputErrorCode,
                    rowsRetrieved: rowsRetrieved,
                    estimateSizeBytes: estimateSizeBytes,
                    numberOfPages: numberOfPages,
                    rowsWritten: responses.RowsInserted
                );
            }

            // Reached only when every page succeeded, because the catch always rethrows.
            return (ActionResultStatus.Succeeded, responses);
        }

        /// <summary>
        /// The base method is called with the original value and its return value is not used; the
        /// value returned here is the input unchanged except for Guids.
        /// </summary>
        protected override object CheckAllowedColumnValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            object val,
            long rowNumber,
            int columnNumber,
            Draritix.Data.Providers.DatabaseColumn databaseColumn,
            string fullQualifiedTableName = null
        )
        {
            base.CheckAllowedColumnValue(
                owner,
                executionOptions,
                val,
                rowNumber,
                columnNumber,
                databaseColumn,
                fullQualifiedTableName
            );

            // Need the digits without dashes.
            //
            // Probably not the case in a primary key, but it is used in some cases for a column with this name.
            // Need to verify the actual type.
            if (val is Guid guid)
            {
                // The "N" format gives 32 hex digits with no dashes or braces.
                val = guid.ToString("N");
            }

            return val;
        }

        /// <summary>
        /// Catalog and schema must be empty; only a table name and a column name are accepted.
        /// </summary>
        public override ActionResultStatus EnsureColumnDropped(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string nonStandardizedPartitionCode,
            string nonStandardizedCatalogName,
            string nonStandardizedSchemaName,
            string nonStandardizedTableName,
            string nonStandardizedColumnName,
            SqlExecutionStep sqlExecutionStep
        )
        {
            if (string.IsNullOrEmpty(nonStandardizedTableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora069", "Table name missing.");
            }

            if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora143", "Oracle Native does not support catalogs.", objectFilter: nonStandardizedCatalogName);
            }

            if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora144", "Oracle Native does not support schemas.", objectFilter: nonStandardizedSchemaName);
            }

            if (string.IsNullOrEmpty(nonStandardizedColumnName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora070", "Column name missing.");
            }

            // Standardized names become text literals that are compared with the dictionary view,
            // while escaped names go into the DDL.
            var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, false);
            var escapedTableName =
                GetEscapedIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    standardizedTableName
                );

            var standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, false);
            var escapedColumnName =
                GetEscapedIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    standardizedColumnName
                );

            // The parameter list stays empty because the names are inlined as literals.
            var parameters = new ParameterList();

            // The PL/SQL block counts matching rows in user_tab_columns, which covers the current
            // user's tables, and drops the column only when exactly one is found, so a missing
            // column does not raise an error.
            StringBuilder builder = new StringBuilder(256);
            builder.AppendLine("declare");
            builder.AppendLine("  l_cnt integer;");
            builder.AppendLine("begin");
            builder.AppendLine("  select count(*)");
            builder.AppendLine("  into   l_cnt ");
            builder.AppendLine("  from   user_tab_columns tcn");
            builder.AppendLine($"  where  tcn.table_name  = {ValueAsSqlValue(owner, executionOptions, standardizedTableName, "varchar2")}");
            builder.AppendLine($"  and    tcn.column_name = {ValueAsSqlValue(owner, executionOptions, standardizedColumnName, "varchar2")}");
            builder.AppendLine($"  ;");
            builder.AppendLine("  if l_cnt = 1");
            builder.AppendLine("  then");
            // DDL inside PL/SQL has to run through execute immediate; the escaped names are
            // embedded in its quoted statement text.
            builder.AppendLine($"    execute immediate 'alter table {escapedTableName} drop column {escapedColumnName}';");
            builder.AppendLine("  end if;");
            builder.AppendLine("end;");

            var sql = builder.ToString();

            // Interning maps equal names to one object across the process, so drops on the same
            // table, and then on the same column name, run one at a time; the table lock is always
            // taken before the column lock.
            lock (string.Intern("ddl" + standardizedTableName))
            {
                lock (string.Intern("ddl"+standardizedColumnName))
                {
                    try
                    {
                        // Only the status is returned; the last argument labels the action with
                        // the table and column names.
                        return PassthroughSqlAction(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sql,
                            parameters,
                            $"{standardizedTableName}.{standardizedColumnName}"
                        ).Item1;
                    }
                    finally
                    {
                        // The fields cache is cleared even when the action throws, so later
                        // metadata lookups read the table's columns again.
                        ClearFieldsCache(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            standardizedTableName
                        );
                    }
                }
            }
        }

        /// <summary>
        /// The owner, options and step parameters are not used; each accessor in this group reads
        /// or writes the matching property directly.
        /// </summary>
        private bool GetReturnNullOnOra22288(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return ReturnNullOnOra22288;
        }

        private void SetReturnNullOnOra22288(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value)
        {
            ReturnNullOnOra22288 = value;
        }

        private bool GetAddStatementCacheSizeToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return AddStatementCacheSizeToConnectionString;
        }

        private void SetAddStatementCacheSizeToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value)
        {
            AddStatementCacheSizeToConnectionString = value;
        }

        private int GetStatementCacheSizeInConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return StatementCacheSizeInConnectionString;
        }

        private void SetStatementCacheSizeInConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int value)
        {
            StatementCacheSizeInConnectionString = value;
        }

        private bool GetAddSelfTuningToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return AddSelfTuningToConnectionString;
        }

        private void SetAddSelfTuningToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value)
        {
            AddSelfTuningToConnectionString = value;
        }

        private bool GetSelfTuningValueToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return SelfTuningValueToConnectionString;
        }

        private void SetSelfTuningValueToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value)
        {
            SelfTuningValueToConnectionString = value;
        }

        private int GetCommandTimeoutSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The command timeout in seconds is stored in SequenceNumber, which InsertBulk also
            // passes when it creates each command.
            return this.SequenceNumber;
        }

        private void SetCommandTimeoutSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int value)
        {
            this.SequenceNumber = value;
        }

        /// <summary>
        /// Only a getter for the fetch size is present here.
        /// </summary>
        private int GetDataReaderFetchSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return DataReaderFetchSizeBytes;
        }
    }
}
