/*
 * Inserts a result set into a MySQL table in pages, each sent as one multi-row parameterised
 * insert, and also supplies the provider's catalogue queries and enum parsing. InsertBulk checks
 * its inputs, picks the used columns, and resolves the table through the object metadata. It then
 * slices the rows into pages limited by a row count, by a cap of 60,000 parameters, and by an
 * optional estimated byte size. When a page throws, the exception is tagged with the rows already
 * applied. IsInnoDbOrClusterTable, reading the table's storage engine on its own pooled
 * connection, decides whether the exception is also marked as leaving the rest unapplied. Unique
 * and foreign keys are read from information_schema; the foreign key reader takes the unique keys
 * result as input, and each reader returns null instead of throwing when retrieval fails.
 */
using Draritix.Basics;
using Npgsql;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Draritix.Data.Providers.MySql
{
    /// <summary>
    /// Implements access to MySQL.
    /// </summary>
    public partial class MySqlProvider : AnsiSqlProviderBase
    {
        /// <summary>
        /// Tries to insert a result set into the table/view of an entity.
        /// </summary>
        /// <returns>Results indicating whether the insert has been executed properly.</returns>
        public override (ActionResultStatus ResultStatus, InsertResponse InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
        {
            // A provider that is not open reports an error status instead of throwing, unlike the
            // argument checks below.
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Insert bulk not possible since provider not open.", "itgenmsr079", LoggingLevel.Warning);
                // The shared failure response is returned here, not the fresh one created further
                // down.
                return(ActionResultStatus.Error, InsertResponse.ACTION_FAILED);
            }

            if (entityFields is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr070", "Fields missing.");
            }

            if (inputResultSet is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr071", "Result set missing.");
            }

            if (inputResultSet.Data is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr072", "Input result set data missing.");
            }

            if (inputResultSet.Fields is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr073", "Input result set fields missing.");
            }

            // For a nullable long the comparison is false when the value is null, so a missing
            // batch size passes and falls back to the provider defaults below.
            if (maxBatchSizeRows < 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr074", "The maximum bulk insert batch size must be a positive number.");
            }

            // The row count is taken once; the paging loop relies on it and not on later changes
            // to the list.
            var recordCount = inputResultSet.Data.Count;

            // Starts with zero rows inserted; this response also serves as the success result for
            // empty input.
            InsertResponse insertResponse = new InsertResponse(null, 0L, null);

            if (recordCount == 0)
            {
                // With no rows, no metadata lookup or statement is sent to the server.
                return (ActionResultStatus.Successful, insertResponse);
            }

            // Get all used columns of the input result set.

            var usedPositions =
                inputResultSet.PositionsInUse?.ToArray() ??
                inputResultSet.Data.SelectMany(w => w.GetUsedPositions()).Distinct().ToArray();

            // Sorting gives the insert column list and every values tuple the same ascending
            // column order. For example, used positions {4, 1, 3} become 1, 3, 4.
            Array.Sort(usedPositions);

            var usedColumnCount = usedPositions.Length;

            // When no column is used in any row, the method ends successfully with zero rows
            // inserted.
            if (usedColumnCount == 0)
            {
                return (ActionResultStatus.Successful, insertResponse);
            }

            // Get escaped table name.

            var dataContainerColumnMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityFields.GetFullQualifiedName(owner, executionOptions), true).Item2;

            // Only the second item of the metadata lookup is used; without it neither the escaped
            // table name nor the engine check can be resolved.
            if (dataContainerColumnMetadata is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenmsr075",
                    $"Data container with column data could not be determined of table '{entityFields.FullQualifiedName}'."
                    );
            }

            // The first entry of the container metadata supplies the object definition used for
            // naming, logging and the engine check.
            var dataContainer = dataContainerColumnMetadata.FirstOrDefault();

            var objectDefinition = dataContainer.Value;

            var escapedTableName =
                GetEscapedTableName(
                    owner, executionOptions, sqlExecutionStep
                    , null // schemaName
                    , entityFields
                    , objectDefinition
                    , false // withUnionPartition
                    )
                ;

            // This name is used for trace messages and as the statement label passed to
            // PassthroughSqlAction.
            var tableFullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // Go through the pages.

            var recordsPerPage = maxBatchSizeRows ?? MaxNumberOfRowsInBatchedInsert ?? DefaultMaxNumberOfRowsInBatchedInsert ?? 1000;

            // Cap the number of parameters of a single page.

            const long CONST_MAX_INSERT_PARAMETERS = 60000;

            // Worked example: with 7 used columns, 60000 / 7 gives 8,571 rows per page. With more
            // than 60,000 columns the division yields 0, and Math.Max raises it to 1.
            var maxRecordsPerPageToSupportMaximumNumberOfParameters =
                Math.Max(
                    1
                    , (long)(CONST_MAX_INSERT_PARAMETERS / usedColumnCount)
                );

            // The page size is the smaller of the configured row count and the parameter-based
            // cap, and at least 1. For example, 1000 configured rows with 100 columns give
            // min(1000, 600) = 600.
            var effectiveRecordsPerPage =
                Math.Max(
                    1,
                    Math.Min(
                        recordsPerPage,
                        maxRecordsPerPageToSupportMaximumNumberOfParameters));

            DraritixTrace.WriteLine(owner, executionOptions, $"Bulk insert {recordCount:N0} rows on MySQL into '{tableFullQualifiedName}' with up to {effectiveRecordsPerPage:N0} rows per page.", "itgenmsr076",
                                     LoggingLevel.Debug, numberOfRows: recordCount, sqlStatement: tableFullQualifiedName);

            // Parameter name of the input data based on the input result set dot net data types.

            var inputColumnNames = new String[usedColumnCount];

            // Column names come from the input result set fields at the sorted positions and are
            // escaped as identifiers, so they must match the target table's column names.
            for (int i = 0; i < usedColumnCount; i++)
            {
                inputColumnNames[i] = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, inputResultSet.Fields[usedPositions[i]].Name, false, false);
            }

            // The prefix is the same for every page; only the values part is rebuilt per page.
            var pagePrefix =
                GetSqlPrefixInsert(owner, executionOptions, null)
                + " "
                + escapedTableName
                + " ("
                + String.Join(", ", inputColumnNames)
                + ") values ";

            // Counts successful pages; it is passed to RegisterBulkInsert at the end.
            int pageNumber = 0;

            // The duration of the pages, counted with the rows and pages once every page succeeded.
            double durationTotalMs = 0;

            // Index of the first input row not yet sent. It advances only after a page succeeds,
            // so it always equals insertResponse.RowsInserted.
            int nextFreeRecordId = 0;

            // Each iteration builds and executes one page; a failure ends the method by an early
            // return or an exception.
            while (nextFreeRecordId < recordCount)
            {
                // The page duration covers building the statement as well as running it.
                var startOfThisPage = DateTime.UtcNow;

                var stringBuilderValues = new StringBuilder(4096);
                // Capacity is sized for a full page, or for the remaining rows if fewer are left.
                // For example, 250 remaining rows at 3 columns give 750 parameters.
                var parameterList = new ParameterList((int)Math.Min(effectiveRecordsPerPage, recordCount - nextFreeRecordId) * usedColumnCount);

                // The parameter offset restarts at 0 on every page, so parameter names repeat
                // between pages but are unique within one statement.
                int thisParameterOffset = 0;

                int actualRecordsPerPage = 0;

                // The estimated byte size is summed per page, not across the whole insert.
                long totalInputSizeBytes = 0;

                // The loop stops at the page size or at the end of the input, whichever comes
                // first; the byte limit below can stop it earlier.
                for (long i = 0;
                     i < effectiveRecordsPerPage && (nextFreeRecordId + i) < recordCount;
                     i++)
                {
                    var dataRow = inputResultSet.Data[nextFreeRecordId + (int)i];

                    // A comma separator is added only before the second and later tuples of the
                    // page.
                    if (actualRecordsPerPage > 0)
                    {
                        stringBuilderValues.Append(", ");
                    }

                    stringBuilderValues.Append('(');

                    for (int j = 0; j < usedColumnCount; j++)
                    {
                        var positionInDataRow = usedPositions[j];
                        var inputColumn = inputResultSet.Fields[positionInDataRow];

                        // The cell is read by its position in the input row, not by its index in
                        // usedPositions.
                        var cellValue = dataRow[positionInDataRow];

                        // The size is estimated on the raw value, before the check and conversion
                        // below.
                        totalInputSizeBytes += SizeUtility.GetEstimateSizeBytes(owner, executionOptions, cellValue);

                        // The row number passed is the absolute index in the input. For example,
                        // on the second page of 1000-row pages, the third row gives 1000 + 2 =
                        // 1002.
                        cellValue = CheckAllowedColumnValue(owner, executionOptions, cellValue, insertResponse.RowsInserted + actualRecordsPerPage, positionInDataRow, inputColumn, entityFields.GetFullQualifiedName(owner, executionOptions));

                        var dataType = inputColumn.DotnetDataTypeChecked;
                        // The value is converted to the input field's .NET type so that it matches
                        // the type declared on its parameter.
                        cellValue = DataUtility.ConvertTo(owner, executionOptions, dataType, cellValue);

                        // The name is derived from the page-wide offset, so row r and column j of
                        // a page with c columns use offset r * c + j.
                        var parameterName = GetSqlParameterName(owner, executionOptions, "i", thisParameterOffset);

                        if (j > 0)
                        {
                            stringBuilderValues.Append(", ");
                        }

                        stringBuilderValues.Append(parameterName);

                        // The value goes in as a parameter, never as literal SQL text; only the
                        // parameter name appears in the statement.
                        parameterList.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterName, dataType, cellValue));

                        thisParameterOffset++;
                    }

                    // The row is counted only after its tuple is closed, so the byte check below
                    // always leaves the current row in the page.
                    stringBuilderValues.Append(')');
                    actualRecordsPerPage++;

                    // The break comes after the row that crosses the byte limit has been added, so
                    // a page always holds at least one row and the loop keeps advancing, even when
                    // a single row exceeds the limit.
                    if (MaxSizeBytesInBatchedInsert is not null
                     && totalInputSizeBytes > MaxSizeBytesInBatchedInsert)
                    {
                        break;
                    }
                }

                // An example of the result is: insert prefix, table, (a, b) values (p0, p1), (p2,
                // p3).
                string sql = pagePrefix + stringBuilderValues.ToString();

                try
                {
                    // Execute the query.

                    var actionResult =
                        PassthroughSqlAction(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , sql
                            , parameterList
                            , tableFullQualifiedName
                        );

                    // A non-success status from the execution is passed through with the rows of
                    // the earlier pages; the rows of this page are not counted.
                    if (!actionResult.resultStatus.IsSuccessState())
                    {
                        return (actionResult.resultStatus, insertResponse);
                    }
                }
                catch (Exception exc) when (exc is not OperationCanceledException)
                {
                    // Report the rows of the earlier pages; the rest is marked as not applied
                    // when the storage engine of the table rolls back a failed statement completely.

                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-rows-applied", insertResponse.RowsInserted);

                    // The engine is queried only when a page throws. For InnoDB or NDB tables the
                    // failed statement is taken as fully rolled back, so the rows from this page
                    // onward are marked as not applied.
                    if (IsInnoDbOrClusterTable(owner, executionOptions, sqlExecutionStep, objectDefinition))
                    {
                        exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-rest-not-applied", true);
                    }

                    // The original exception is rethrown with its stack trace, now carrying the
                    // added data entries.
                    throw;
                }

                // Both counters move by the rows actually put into the page, which can be fewer
                // than the page size when the byte limit stopped the page early.
                insertResponse.RowsInserted += actualRecordsPerPage;
                nextFreeRecordId += actualRecordsPerPage;

                pageNumber++;

                // Only successful pages reach this point, so failed pages never add to the
                // registered duration.
                var durationMilliseconds = (DateTime.UtcNow - startOfThisPage).TotalMilliseconds;

                durationTotalMs += durationMilliseconds;

                DraritixTrace.WriteLine(owner, executionOptions, $"Bulk inserted page #{pageNumber:N0} with {actualRecordsPerPage:N0} rows into '{tableFullQualifiedName}'; {insertResponse.RowsInserted:N0} of {recordCount:N0} rows done.", "itgenmsr077",
                                         LoggingLevel.Debug, numberOfRows: insertResponse.RowsInserted, sqlStatement: tableFullQualifiedName);
            }

            // Statistics are registered only when every page has succeeded.
            RegisterBulkInsert(insertResponse.RowsInserted, pageNumber, (long)durationTotalMs);

            return (ActionResultStatus.Successful, insertResponse);
        }

        /// <summary>
        /// Resolves whether the storage engine of a table rolls back a failed statement completely.
        /// </summary>
        /// <remarks>
        /// The storage engine is read from the information_schema at the moment of failure.
        /// Should the read not succeed, the outcome stays unknown.
        /// </remarks>
        /// <param name="owner">Draritix state.</param>
        /// <param name="executionOptions">Execution and security constraints to use during the retry.</param>
        /// <param name="sqlExecutionStep">Step being executed.</param>
        /// <param name="objectDefinition">Definition of the table the statement inserts into.</param>
        /// <returns><c>true</c> when the table uses the InnoDB or NDB storage engine.</returns>
        private bool IsInnoDbOrClusterTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
        {
            // The connection is kept outside the try so that the finally block can release it even
            // when acquisition or the query fails.
            Connection connection = null;

            try
            {
                // A separate pooled connection is used for the catalogue read, apart from the one
                // whose insert failed.
                connection = AcquirePooledConnection(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , new ConnectionContext(
                        GetUserLogOnCode(owner, executionOptions)
                        , catalogReadLabel
                        , "FailedInsertKeepsNoRows"
                        )
                );

                // The schema defaults to the database of the user; a NULL schema would compare as not equal.

                var parameterTableName = GetSqlParameterName(owner, executionOptions, "t", 0);
                // Table and schema are bound as parameters rather than concatenated into the query
                // text.
                var parameterSchemaName = GetSqlParameterName(owner, executionOptions, "s", 0);

                var parameters = new ParameterList();
                parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterTableName, "string", objectDefinition.TableName));
                parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterSchemaName, "string", objectDefinition.SchemaName));

                // When the schema name is null, coalesce falls back to database(), the current
                // database of the connection.
                var engineResult = RetrieveSimpleResultSet(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , connection
                    , "select engine from information_schema.tables where table_schema = coalesce(" + parameterSchemaName + ", database()) and table_name = " + parameterTableName
                    , parameters
                    , description: "information_schema.tables"
                );

                // When no row matches, the engine is null and the method returns false.
                var engine = engineResult.Data.FirstOrDefault()?[0] as string;

                // The engine name is compared without regard to case; any engine other than InnoDB
                // or ndbcluster returns false.
                return string.Equals(engine, "InnoDB", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(engine, "ndbcluster", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception exc) when (exc is not OperationCanceledException)
            {
                // Without a clear statement the outcome stays unknown.

                DraritixTrace.WriteLine(owner, executionOptions, $"The storage engine of '{objectDefinition.TableName}' could not be read; the rows of the failed insert stay of unknown outcome: {exc.Message}", "itgenmsr091", LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);

                // A failed read is logged and treated like a non-rolling-back engine, so the
                // rest-not-applied tag is simply left off.
                return false;
            }
            finally
            {
                // Release happens only when acquisition succeeded; the connection goes back to the
                // pool on success and on failure alike.
                if (connection is not null)
                {
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
                }
            }
        }

        /// <summary>
        /// Provides a query to get the metadata of the available objects.
        /// </summary>
        /// <value>A SQL statement.</value>
        protected override string SqlGetNativeRoutines => $@"select /* itgenmsr080 */ rtn.routine_catalog catalog_name
,      rtn.routine_schema      schema_name
,      null                    package_name
,      rtn.routine_name        routine_name
,      lower(rtn.routine_type) object_type
,      rtn.dtd_identifier      return_data_type
,      null                    overload
from   information_schema.routines rtn
";

        /// <summary>
        /// Provides a query to get the body of available named object.
        /// </summary>
        /// <value>A SQL statement.</value>
        protected override string SqlGetNativeRoutineBodySource => $@"select /* itgenmsr082 */ rtn.routine_definition source_line
from   information_schema.routines rtn
where  rtn.routine_schema = @schema_name
and    rtn.routine_name   = @routine_name
";

        /// <summary>
        /// Provides a query to get the parameters of the available objects.
        /// </summary>
        /// <value>A SQL statement.</value>
        protected override string SqlGetNativeRoutineParameters => $@"select /* itgenmsr081 */ par.parameter_name
,      par.data_type        data_type
,      par.character_maximum_length
,      case
       when par.ordinal_position = 0
       then 'return'
       else lower(par.parameter_mode)
       end                  direction
,      par.ordinal_position position
,      'N'                  has_default
,      null                 overload
from   information_schema.parameters par
where  par.specific_schema = @schema_name
and    par.specific_name   = @routine_name
order
by     par.ordinal_position
";

        /// <summary>
        /// Indicates native catalogue keys for this provider are read.
        /// </summary>
        /// <value><c>true</c>.</value>
        protected virtual bool CatalogKeysAreRead => true;

        /// <summary>
        /// Reads the primary and unique keys of the online tables.
        /// </summary>
        /// <returns>The keys per table; <c>null</c> when the retrieval failed.</returns>
        private Dictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> ReadUniqueKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connectionCatalogue)
        {
            // Callers treat a null result as keys being unavailable; apart from cancellation, no
            // exception escapes this method.
            try
            {
                // All column positions and names per key; a column used with a prefix length (sub_part)
                // or an invisible column leaves the column name empty.

                var rsDefinitions = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connectionCatalogue,
                    @"select /* itgenmsr084 */ stc.table_schema
,      stc.table_name
,      stc.index_name
,      case when stc.index_name = 'PRIMARY' then 1 else 0 end is_primary_key
,      stc.seq_in_index
,      case
       when stc.sub_part is null
       and  coalesce(cln.extra, '') not like '%INVISIBLE%'
       then stc.column_name
       end
       column_name
,      case when upper(tbl.engine) in ('INNODB', 'MYISAM', 'ARIA', 'MEMORY') then 1 else 0 end is_enforced
,      null key_column_count
from   information_schema.statistics stc
join   information_schema.tables tbl
on     tbl.table_schema = stc.table_schema
and    tbl.table_name   = stc.table_name
left
outer
join   information_schema.columns cln
on     cln.table_schema = stc.table_schema
and    cln.table_name   = stc.table_name
and    cln.column_name  = stc.column_name
where  stc.non_unique   = 0
and    tbl.table_type   = 'BASE TABLE'
and    stc.table_schema not in ('information_schema', 'performance_schema')
",
                parameters: null, description: "information_schema.statistics");

                // Only rows with non_unique = 0 from base tables outside the two system schemas
                // reach here. A key column that is prefixed or invisible arrives with a null name,
                // and is_enforced is 1 only for the engines listed in the query.
                var uniqueKeysPerTable = CatalogUniqueKeyUtility.GetUniqueKeys(owner, executionOptions, rsDefinitions.Data, catalogKeysAreEnforced: true, enforcedGuarantee: KeyGuarantee.Enforced);

                DraritixTrace.WriteLine(owner, executionOptions, $"Read {uniqueKeysPerTable.Values.Sum(w => w.Count):N0} primary and unique keys of {uniqueKeysPerTable.Count:N0} MySQL tables.", "itgenmsr086", LoggingLevel.Debug);

                // The dictionary is keyed by schema and table name; ReadForeignKeys takes it as
                // its last argument.
                return uniqueKeysPerTable;
            }
            catch (Exception exc) when (exc is not OperationCanceledException)
            {
                // When the failure happened after cancellation was requested, this throws
                // OperationCanceledException instead of logging and returning null.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                DraritixTrace.WriteLine(owner, executionOptions, $"The primary and unique keys of the MySQL tables could not be read and are left out: {exc}", "itgenmsr085", LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);

                // Null signals that the keys were left out, not that no table has keys.
                return null;
            }
        }

        /// <summary>
        /// Reads the foreign keys of the online tables.
        /// </summary>
        /// <returns>The keys per table; <c>null</c> when the retrieval failed.</returns>
        private Dictionary<(string schemaName, string tableName), IReadOnlyList<ForeignKeyDefinition>> ReadForeignKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connectionCatalogue, IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeysPerTable)
        {
            // The result depends on uniqueKeysPerTable, so the unique keys must be read first; a
            // null from ReadUniqueKeys is passed through as given.
            try
            {
                // All column pairs per key; pair 1 is the first column of the key.

                var rsDefinitions = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connectionCatalogue,
                    @"select /* itgenmsr087 */ kcu.table_schema
,      kcu.table_name
,      kcu.constraint_name
,      kcu.ordinal_position
,      kcu.column_name
,      kcu.referenced_table_schema
,      kcu.referenced_table_name
,      kcu.referenced_column_name
,      null key_column_count
from   information_schema.key_column_usage kcu
join   information_schema.tables tbl
on     tbl.table_schema = kcu.table_schema
and    tbl.table_name   = kcu.table_name
where  kcu.referenced_table_name is not null
and    tbl.table_type   = 'BASE TABLE'
and    kcu.table_schema not in ('information_schema', 'performance_schema')
",
                parameters: null, description: "information_schema.key_column_usage");

                // Only key_column_usage rows with a referenced table are included, one row per
                // column pair ordered by ordinal_position, and enforcement is not taken from the
                // catalogue.
                var foreignKeysPerTable = CatalogForeignKeyUtility.GetForeignKeys(owner, executionOptions, rsDefinitions.Data, catalogTellsEnforcement: false, uniqueKeysPerTable);

                DraritixTrace.WriteLine(owner, executionOptions, $"Read {foreignKeysPerTable.Values.Sum(w => w.Count):N0} foreign keys of {foreignKeysPerTable.Count:N0} MySQL tables.", "itgenmsr088", LoggingLevel.Debug);

                return foreignKeysPerTable;
            }
            catch (Exception exc) when (exc is not OperationCanceledException)
            {
                // A pending cancellation takes precedence over logging the failure and returning
                // null.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                DraritixTrace.WriteLine(owner, executionOptions, $"The foreign keys of the MySQL tables could not be read and are left out: {exc}", "itgenmsr089", LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);

                // As with the unique keys, null means the foreign keys were not read, which
                // callers have to tell apart from an empty dictionary.
                return null;
            }
        }

        /// <summary>
        /// Intercept calls to the underlying database providers <see cref="IDataProvider.GetPredefinedCodeValueTables"/> method.
        /// </summary>
        /// <param name="owner">Draritix state.</param>
        /// <param name="executionOptions">Execution and security constraints to use during the retry.</param>
        /// <returns>Available dimension tables.</returns>
        public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns the enum domains collected by the provider, or the default set when that
            // field is null.
            return enumDomains ?? PredefinedDomains.Default;
        }

        /// <summary>
        /// Parses the enum values of a column type like <c>enum('a','b', 'it''s')</c>.
        /// </summary>
        /// <remarks>
        /// Doubled quotes are the escapes of embedded quotes.
        /// </remarks>
        /// <param name="columnType">The data type as reported by the server.</param>
        /// <returns>The enum values; empty when no value list is found.</returns>
        protected internal static List<string> ParseEnumValues(string columnType)
        {
            // The list is filled and returned in the order the values appear in the type text.
            var enumValues = new List<string>();

            if (string.IsNullOrEmpty(columnType))
            {
                return enumValues;
            }

            // The first '(' and the last ')' bound the scan, so a ')' inside a value, as in
            // enum('a)'), does not cut the list short.
            var startOfBrackets = columnType.IndexOf('(');
            var endOfBrackets = columnType.LastIndexOf(')');

            // Input without a well-ordered bracket pair, such as "varchar" or ")(", yields an
            // empty list.
            if (startOfBrackets < 0 || endOfBrackets <= startOfBrackets)
            {
                return enumValues;
            }

            var constantBuilder = new StringBuilder();

            // Tracks whether the scan is inside a quoted value; characters outside quotes, such as
            // commas and spaces, are skipped.
            var inString = false;

            // Worked trace of ('a','it''s'): the first quote opens, 'a' is appended, and the next
            // quote closes and adds "a". The comma is skipped. Then "it" is appended, the doubled
            // quote adds one quote, 's' is appended, and the closing quote adds "it's".
            for (var j = startOfBrackets + 1; j < endOfBrackets; j++)
            {
                var ch = columnType[j];

                if (ch == '\'')
                {
                    // A doubled quote counts as an escape only inside a value and only when the
                    // second quote lies before the closing bracket.
                    if (inString && j + 1 < endOfBrackets && columnType[j + 1] == '\'')
                    {
                        // Doubled quote: escape of an embedded quote.

                        constantBuilder.Append('\'');
                        // Skips the second quote of the pair so that it does not close the value.
                        j++;
                    }
                    else if (inString)
                    {
                        // A value is added only when its closing quote is reached, so an empty
                        // pair '' adds an empty string.
                        enumValues.Add(constantBuilder.ToString());
                        constantBuilder.Clear();
                        inString = false;
                    }
                    else
                    {
                        // An opening quote starts a new value; the builder is already empty
                        // because it was cleared when the previous value closed.
                        inString = true;
                    }
                }
                else if (inString)
                {
                    constantBuilder.Append(ch);
                }
            }

            // A value whose closing quote never appears before the bracket stays in the builder
            // and is not returned.
            return enumValues;
        }
    }
}
