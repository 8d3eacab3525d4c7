using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Data.Providers.InMemory;

namespace Draritix.Data;

/// <summary>
///   Provider for access in-memory collections.
///   Non-readonly access.
/// </summary>
public class InMemoryStorageProvider :
    GenericServiceDataProvider,
    IDdlProvider,
    IDataProvider,
    DrabeDexProvider,
    IBasicProviderInfo,
    IDmlProvider
{
    /// <summary>
    ///   Default order used:
    ///   - 40
    /// </summary>
    public new const int DEFAULT_ORDER_PROVIDER = 40;

    /// <summary>
    /// Returned by MainCatalog.
    /// </summary>
    private const string InMemoryCatalog = "InMemory";

    /// <summary>
    /// Used memory.
    /// </summary>
    private long usedMemoryBytes;

    /// <summary>
    /// Freed memory.
    /// </summary>
    private long freedMemoryBytes;

    /// <summary>
    ///   The object to prevent concurrent modification.
    /// </summary>
    private readonly object sync = new();

    /// <summary>
    ///   Dictionary of in-memory tables.
    /// </summary>
    private Dictionary<string, InMemoryTable> tableDictionary =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    ///   Constructs a new instance.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    public InMemoryStorageProvider(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep) :
        base(
            owner,
            executionOptions,
            sqlExecutionStep)
    {
    }

    /// <summary>
    ///   Name of the main entity, typically Event Logging Category.
    /// </summary>
    protected override string MainCatalog => 
        InMemoryCatalog;

    /// <summary>
    ///   Returns the MainCategory of the connection.
    /// </summary>
    public override string MainCategory => 
        "Internal";

    /// <summary>
    ///   Gets the name of this data provider.
    ///   Must be unique on the specific owner.
    ///   Should not contain spaces.
    /// </summary>
    public override string Name => 
        "InMemoryStorage";

    /// <summary>
    ///   Gets the name used for display in the user interface.
    ///   Can contain spaces and parentheses.
    /// </summary>
    public override string DisplayName => 
        "In-Memory";

    /// <summary>
    ///   Gets the short name for connections, typically a single word without spaces.
    ///   Must be unique on the specific owner.
    /// </summary>
    public override string ShortName => 
        "inmem";

    /// <summary>
    ///   Gets the shortest name for connections, typically three letters.
    ///   Must be unique on owner scope.
    /// </summary>
    public override string Abbreviation => 
        "imy";

    /// <summary>
    ///   Gets the description. The string
    ///   {res:IConnection.Translatable} is substituted.
    /// </summary>
    public override string Description => 
        "{res:fenladex_inmem_provider_description_text}";

    /// <summary>
    ///   Gets the full, in-text documentation markdown as a substitute for <see cref="Documentation" />, if it is empty.
    ///   Return number streams as {res:ProviderX.partX} and load the resource async.
    /// </summary>
    public override string? Documentation => 
        null;

    /// <summary>
    ///   Gets the technical documentation URL.
    /// </summary>
    public override string? TechnicalDocumentationURL => 
        null;

    /// <summary>
    ///   Gets the default user logon code.
    /// </summary>
    public override string? DefaultUserLogonCode => 
        null;

    /// <summary>
    ///   Gets the default password.
    /// </summary>
    public override string? DefaultPassword => 
        null;

    /// <summary>
    ///   Gets the mode of the user logon code.
    ///   It is typically hidden or read-only on service providers.
    /// </summary>
    public override Editability UserLogonCodeMode => 
        Editability.Hidden;

    /// <summary>
    ///   Gets the mode of the password.
    ///   It is typically hidden or read-only on service providers.
    /// </summary>
    public override Editability PasswordMode => 
        Editability.Hidden;

    /// <summary>
    ///   Gets the default connection ID.
    /// </summary>
    public override Guid DefaultConnectionId => 
        new("A93E441A-48F8-45E3-A40E-CBAD50950835");

    /// <summary>
    ///   Gets the user log on code name indicating where the user logs on with.
    ///   This will be the IP address for Exact Globe. Other names being considered are
    ///   Login, User Name, Barometer ID, Connection (for MultiValue), Account, Username, Key, License number.
    /// </summary>
    public override string? UserLogOnCodeLabel => 
        null;

    /// <summary>
    ///   Gets the password name indicating where the user logs on with.
    ///   This will be the password name for Exact Globe. Other names being considered are
    ///   Password, Pass Phrase (for MultiValue), App password, API Key, Key, License key.
    /// </summary>
    public override string? PasswordLabel => 
        null;

    /// <summary>
    ///   Gets the password hint.
    /// </summary>
    public override string? PasswordHint => 
        null;

    /// <summary>
    ///   Gets resource name of the image with the 16x16 icon or null if not stored as a resource.
    /// </summary>
    public override string? IconResourceName16 => 
        null;

    /// <summary>
    ///   Gets resource name of the image with the 32x32 icon or null if not stored as a resource.
    /// </summary>
    public override string? IconResourceName32 => 
        null;

    /// <summary>
    ///   Gets the user logon code hint.
    /// </summary>
    public override string? UserLogonCodeHint => 
        null;

    /// <summary>
    ///   Gets the documentation URL.
    /// </summary>
    public override string? DocumentationURL => 
        null;

    /// <summary>
    ///   Gets the download implementation URL.
    /// </summary>
    public override string? DownloadImplementationURL => 
        null;

    /// <summary>
    ///   Convenience property to determine whether this implementation can in all cases be used for production,
    ///   a public data source or is just intended for demonstrations and/or development.
    ///   Should be false if the community edition is true.
    /// </summary>
    /// <seealso cref="IsCommunityEdition" />
    public override bool IsProductionUseAllowed =>
        true;

    /// <summary>
    ///   Convenience property to determine whether this implementation is a public data source.
    /// </summary>
    public override bool IsPublicDataSource =>
        false;

    /// <summary>
    ///   Convenience property to determine whether this data provider is produced in relevance to the community.
    /// </summary>
    public override bool IsCommunityEdition =>
        false;

    /// <summary>
    ///   Convenience property to determine whether the provider has the influencers-only limitations on the number
    ///   of allowed joins in an FSQL query.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins =>
        false;

    /// <summary>
    ///   Executes the internal call after open.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    protected override void OnAfterOpenInternal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep)
    {
        // Base open handling runs first, before the container id is set.
        base.OnAfterOpenInternal(
            owner,
            executionOptions,
            sqlExecutionStep);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve post login info on InMemoryStorage provider.",
            "itgenisr060");

        // Every instance gets the same fixed container id, "memory", passed to SetDataContainerId
        // as a factory.
        string ConstructDataContainerId()
        {
            return "memory";
        }

        SetDataContainerId(
            owner,
            executionOptions,
            ConstructDataContainerId);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Data container ID is '{DataContainerId}'.",
            "itgenisr061");
    }

    /// <summary>
    ///   Fetches the first only, or all rows based on <paramref name="fetchSingle" />.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="entityFields">
    ///   Fields list.
    /// </param>
    /// <param name="queryObject">
    ///   Conditions (filter, join, order, select, top).
    /// </param>
    /// <param name="parameters">
    ///   Parameters.
    /// </param>
    /// <param name="fetchSingle">
    ///   Whether only the first row is required.
    /// </param>
    /// <param name="fetchCountFirst">
    ///   If true, a count is fetched first and if 0, the fetching is skipped. Used only if fetchCount = false to prevent both calls to be performed.
    /// </param>
    /// <param name="pagingSteps">
    ///   -1 when not needed, 0 when default.
    /// </param>
    /// <param name="fetchCount">
    ///   Whether to fetch the count with the data.
    /// </param>
    /// <returns>
    ///   Result.
    /// </returns>
    protected override (ActionResultStatus Status, YieldedResultSet yieldedResultSet) FetchYieldUnfilteredInternal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject queryObject,
        ParameterList parameters,
        bool fetchSingle,
        bool fetchCountFirst,
        int pagingSteps,
        bool fetchCount)
    {
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr021",
                "The list of fields to retrieve is missing.");
        }

        // A select is refused only when general select permission is off and this particular table
        // requires a license.
        if (!SoftLicenseValidation.AllowDraritixSqlSelect 
            && SoftLicenseValidation.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
        {
            throw new DraritixLicenseException(
                owner,
                executionOptions,
                "itgenlic303",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic303_user_message"),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic303_hint"),
                fieldName: entityFields.FullQualifiedName);
        }

        string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(
            owner,
            executionOptions,
            entityFields.FullQualifiedName);

        ActionResultStatus status;
        YieldedResultSet yieldedResultSet;

        DateTime utcNow = DateTime.UtcNow;

        string? message = null;
        string? messageCode = null;

        if (!TryGetTable(tableNameWithoutAlias, out var table))
        {
            // Execute on base class to check for meta tables etc.
            (status, yieldedResultSet) = base.FetchYieldUnfilteredInternal(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                queryObject,
                parameters,
                fetchSingle,
                fetchCountFirst,
                pagingSteps,
                fetchCount);
        }
        else
        {
            // Only the first item of the tuple is used.
            var (maximumNumberPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

            yieldedResultSet = new YieldedResultSet(
                owner,
                executionOptions,
                Manager,
                PageSize,
                maximumNumberPartitionWorkers);

            // The result carries every column of the stored table, rowid$ included, whatever
            // entityFields lists.
            yieldedResultSet.Fields = new (owner, executionOptions, table.Data.Fields);

            // All rows come back as one partition named "DEFAULT", filtered by queryObject through
            // FilterData.
            yieldedResultSet.Data = [
                new(
                    owner,
                    executionOptions,
                    DataContainerId,
                    Abbreviation,
                    "DEFAULT",
                    this,
                    table.FilterData(
                        owner,
                        executionOptions,
                        queryObject))
            ];

            status = ActionResultStatus.Success;

            // Same split as in the write paths. With 200 ms and a multiplier of 0.25, CPU gets 50
            // ms and system IO 150 ms.
            long durationMillis = (long)(DateTime.UtcNow - utcNow).TotalMilliseconds;
            long durationMillisCpu = (long)(durationMillis * BaseSystemHelper.DurationCpuMultiplierCpu);
            long durationMillisSystemIo = durationMillis - durationMillisCpu;
            long durationMillisExternalIo = 0;
            long networkRead =
                0 +
                (yieldedResultSet?.Data == null
                    ? 0
                    : 0);
            long networkWritten = 0;
            long estimated = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias);

            // message stays null on this path, so the read is always recorded as successful.
            RegisterSessionIO(
                owner,
                executionOptions,
                sqlExecutionStep,
                "READ",
                utcNow,
                durationMillis,
                durationMillisCpu,
                durationMillisSystemIo,
                durationMillisExternalIo,
                string.IsNullOrEmpty(message),
                "Fetch",
                message,
                messageCode,
                null,
                networkRead,
                estimated,
                1,
                networkWritten,
                null,
                Manager.ConcurrentActions,
                tableNameWithoutAlias,
                parameters: parameters);
        }

        // The audit runs for both branches, including results from the base provider.
        Manager
            .CompleteAudit(
                owner,
                executionOptions,
                yieldedResultSet,
                this,
                null,
                entityFields.FullQualifiedName,
                "fetch");

        return (status, yieldedResultSet);
    }

    /// <summary>
    ///   Inserts a row.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="parameterList">
    ///   Parameters.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="entityFields">
    ///   Fields to insert.
    /// </param>
    /// <param name="partitionCode">
    ///   Partition code.
    /// </param>
    /// <param name="identifiedBy">
    ///   Where to store the primary key of the created entity.
    /// </param>
    /// <param name="attachTo">
    ///   Result set to merge the derived values like generated identifiers into. The original query
    ///   is retained. Use null to replace the query with the minimum of the output.
    /// </param>
    /// <returns>
    ///   Status and Primary Key of inserted collection.
    /// </returns>
    public override (ActionResultStatus Status, InsertResponse? InsertResponse) Insert(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        EntityFieldCollection entityFields,
        ParameterList parameterList,
        string? partitionCode,
        object? identifiedBy,
        object? attachTo)
    {
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr065",
                "Missing fields.");
        }

        if (parameterList == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr066",
                "Missing parameter values.");
        }

        // Only this entry point rejects an empty list. InsertReturnAffectedCount accepts one.
        if (!parameterList.Any())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr067",
                "The list with parameter values is empty.");
        }

        if (!SoftLicenseValidation.AllowDraritixSqlInsert)
        {
            throw new DraritixLicenseException(
                owner,
                executionOptions,
                "itgenlic302",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic302_user_message"),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic302_hint"),
                fieldName: entityFields.FullQualifiedName);
        }

        // The InsertResponse from InsertReturnAffectedCount, holding PrimaryKey and RowsInserted,
        // is dropped. Callers of Insert receive only the status.
        return (InsertReturnAffectedCount(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    entityFields,
                    parameterList,
                    partitionCode,
                    identifiedBy,
                    attachTo).Status, null);
    }

    /// <summary>
    ///   Inserts a row.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="parameterList">
    ///   Parameters.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="entityFields">
    ///   Fields to insert.
    /// </param>
    /// <param name="partitionCode">
    ///   Partition code.
    /// </param>
    /// <param name="identifiedBy">
    ///   Where to store the primary key of the created entity.
    /// </param>
    /// <param name="attachTo">
    ///   Result set to merge the derived values like generated identifiers into. The original query
    ///   is retained. Use null to replace the query with the minimum of the output.
    /// </param>
    /// <returns>
    ///   Status and Primary Key of inserted collection.
    /// </returns>
    public override (ActionResultStatus Status, InsertResponse? InsertResponse) InsertReturnAffectedCount(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        EntityFieldCollection entityFields,
        ParameterList parameterList,
        string? partitionCode,
        object? identifiedBy,
        object? attachTo)
    {
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr013",
                "The list with entity fields is null.");
        }

        if (parameterList == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr014",
                "The list with parameter values is null.");
        }

        string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(
            owner,
            executionOptions,
            entityFields.FullQualifiedName);

        // An unknown table gives RecordNotFound with an empty response. The base provider is not
        // consulted here, unlike in the fetch path.
        if (!TryGetTable(tableNameWithoutAlias, out var table))
        {
            return (ActionResultStatus.RecordNotFound, new());
        }

        var result = new InsertResponse();

        // Insert row id.
        long rowId = table.NextId();

        // A table without a rowid$ column cannot take any row.
        DatabaseColumn? rowIdColumnDefinition = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
            owner,
            executionOptions,
            "rowid$",
            true);

        if (rowIdColumnDefinition == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenisr003",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_isr003_user_message_par1"),
                    tableNameWithoutAlias));
        }

        // The sparse row is sized by the number of non-null parameter values.
        int fieldsCount = parameterList.Count(p => p.Value != null);

        var newRow = new SparseArray(
            owner,
            executionOptions,
            fieldsCount,
            table.Data.Fields.Count);

        newRow[rowIdColumnDefinition.Position] = rowId;

        // Insert row.
        int newRowPosition = table.Data.Data.Count;

        // Raised once per inserted row, before the index inserts, so every index entry of this row
        // carries the new transaction id.
        table.IncrementTransactionId();

        foreach (var parameter in parameterList)
        {
            string columnName = parameter.Name;

            DatabaseColumn? columnDefinition =
                table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                    owner,
                    executionOptions,
                    columnName,
                    true);

            if (columnDefinition == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenisr002",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_isr002_user_message_par2"),
                        columnName,
                        tableNameWithoutAlias));
            }

            object? value = parameter.GetFieldValue(
                owner,
                executionOptions,
                columnDefinition);

            newRow[columnDefinition.Position] = value;

            // Index entries point at newRowPosition, the Count taken before Add. With 5 rows the
            // new row is at position 5, which is exactly where Add puts it.
            if (table.Indexes.TryGetValue(columnDefinition.Position, out var index))
            {
                index.Insert(newRowPosition, value, table.TransactionId);
            }
        }

        if (table.Indexes.TryGetValue(rowIdColumnDefinition.Position, out var rowIdIndex ))
        {
            rowIdIndex.Insert(newRowPosition, rowId, table.TransactionId);
        }

        string? messageCode = null;

        // CheckRow runs before Add, so a row it rejects never enters table.Data.Data. The row
        // number passed is always 0 for a single insert.
        try
        {
            SqlUtility.CheckRow(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                newRow,
                table.Data.Fields,
                0,
                table.ObjectDefinition,
                messageCode,
                true,
                "insert");
        }
        catch
        {
            // Index entries for the rejected row were already made; rebuild whole index.
            table.InvalidateIndexes();

            throw;
        }

        table.Data.Data.Add(newRow);
        // The row count and size estimates grow with each successful insert. The size grows by
        // this row's own estimate.
        table.ObjectDefinition.EstimatedNumberOfRows = table
            .ObjectDefinition
            .EstimatedNumberOfRows + 1;
        table.ObjectDefinition.EstimatedSizeBytes = table
            .ObjectDefinition
            .EstimatedSizeBytes
            + newRow.GetEstimateSizeBytes(owner, executionOptions);
        // The generated rowid$ value is returned as the primary key.
        result.PrimaryKey = rowId;

        result.RowsInserted++;

        return (ActionResultStatus.Success, result);
    }

    /// <summary>
    ///   Inserts a number of rows.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="inputResultSet">
    ///   Values to apply per retrieved row.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="fields">
    ///   List of fields to use.
    /// </param>
    /// <param name="maxBatchSizeRows">
    ///   Set to use only a specific number of rows per insert, null for default.
    /// </param>
    /// <param name="partitionCode">
    ///   Partition code.
    /// </param>
    /// <returns>
    ///   Status.
    /// </returns>
    public override (ActionResultStatus Status, InsertResponse InsertResponse) InsertBulk(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        EntityFieldCollection fields,
        ResultSet inputResultSet,
        long? maxBatchSizeRows,
        string? partitionCode)
    {
        if (!SoftLicenseValidation.AllowDraritixSqlInsert)
        {
            throw new DraritixLicenseException(
                owner,
                executionOptions,
                "itgenlic772",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic772_user_message"),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic772_hint"),
                fieldName: fields?.FullQualifiedName);
        }

        if (fields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr024",
                "The list with entity fields is null.");
        }

        if (inputResultSet == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr025",
                "The input result set is null.");
        }

        string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(
            owner,
            executionOptions,
            fields.FullQualifiedName);

        string? messageCode = null;

        if (!TryGetTable(tableNameWithoutAlias, out var table))
        {
            return (ActionResultStatus.RecordNotFound, new());
        }

        // Insert row id.
        DatabaseColumn? rowIdColumnDefinition = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
            owner,
            executionOptions,
            "rowid$",
            true);

        if (rowIdColumnDefinition == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenisr027",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_isr027_user_message_par1"),
                    tableNameWithoutAlias));
        }

        int rowsToInsert = inputResultSet.Data.Count;
        var result = new InsertResponse();

        // An empty input inserts nothing and writes no trace, and still returns Success with
        // RowsInserted at 0.
        if (rowsToInsert > 0)
        {
            // Looked up once for the whole batch. When the table has no rowid$ index, rowIdIndex
            // stays null and is skipped below. Only the rowid$ index is maintained during a bulk
            // insert.
            table.Indexes.TryGetValue(rowIdColumnDefinition.Position, out var rowIdIndex);

            // Insert row.
            int rowCounter = 0;

            foreach (var inputRow in inputResultSet.Data)
            {
                // One slot per used input value, plus one for rowid$.
                int fieldsCount = inputRow.UsedIndexesCount + 1;

                var newRow = new SparseArray(
                    owner,
                    executionOptions,
                    fieldsCount,
                    table.Data.Fields.Count);

                foreach (int takenFromPosition in
                         inputRow.GetUsedPositions())
                {
                    // Columns are matched by name rather than position, so the input may order its
                    // columns differently from the table.
                    string columnName = inputResultSet.Fields[takenFromPosition].Name;

                    DatabaseColumn? columnDefinition =
                        table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                            owner,
                            executionOptions,
                            columnName,
                            true);

                    if (columnDefinition == null)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenisr026",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_isr026_user_message_par2"),
                                columnName,
                                tableNameWithoutAlias));
                    }

                    // The value is copied as stored in the input row. No conversion to the column
                    // type happens here, unlike in Update.
                    object? value = inputRow[takenFromPosition];

                    newRow[columnDefinition.Position] = value;
                }

                // The id is drawn only after every column of the row has resolved, so an unknown
                // column stops the insert before this row takes an id.
                long rowId = table.NextId();

                newRow[rowIdColumnDefinition.Position] = rowId;

                // The row counter passed is the zero-based position within this input.
                SqlUtility.CheckRow(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    newRow,
                    table.Data.Fields,
                    rowCounter,
                    table.ObjectDefinition,
                    messageCode,
                    true,
                    "insert");

                table.Data.Data.Add(newRow);
                table.ObjectDefinition.EstimatedNumberOfRows = table
                    .ObjectDefinition
                    .EstimatedNumberOfRows + 1;
                table.ObjectDefinition.EstimatedSizeBytes = table
                    .ObjectDefinition
                    .EstimatedSizeBytes
                    + newRow.GetEstimateSizeBytes(owner, executionOptions);

                // After Add, Count - 1 is the position of the new row, which is what the index
                // entry must point at.
                int position = table.Data.Data.Count - 1;
                
                rowCounter++;

                // Raised once per row, after Add and before the index insert.
                table.IncrementTransactionId();

                // Insert row.
                if (rowIdIndex != null)
                {
                    rowIdIndex.Insert(position, rowId, table.TransactionId);
                }

                // A progress trace is written every 10,000 rows. 25,000 rows give traces at 10,000
                // and 20,000, followed by the summary below.
                if (rowCounter % 10000 == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Large insert in-progress on in-memory table '{tableNameWithoutAlias}': inserted {rowCounter:N0} rows.",
                        "itgenisr050",
                        rowsAffected: rowCounter,
                        objectName: tableNameWithoutAlias);
                }

                result.RowsInserted++;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Inserted {inputResultSet.Data.Count:N0} rows into the in-memory table '{tableNameWithoutAlias}' with now {table.Data.Data.Count:N0} rows.",
                "itgenisr051",
                rowsAffected: inputResultSet.Data.Count,
                objectName: tableNameWithoutAlias);
        }

        return (ActionResultStatus.Success, result);
    }

    /// <summary>
    ///   Makes sure a table or view exists. To be used by in-memory providers.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="nonStandardizedPartitionCode">
    ///   The partition code for the table or view, which can be used as an extension to provide
    ///   partitioning data. A non-standardized value can be provided for proprietary support. Null
    ///   for common usage.
    /// </param>
    /// <param name="table">
    ///   Specification of the table to ensure exists.
    /// </param>
    /// <param name="preferredSqlDdlPerBatch">
    ///   Preferred maximum number of DDL lines in each batch.
    /// </param>
    /// <returns>
    ///   Status.
    /// </returns>
    public override ActionResultStatus EnsureTableExists(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string? nonStandardizedPartitionCode,
        TableSpecification table,
        int preferredSqlDdlPerBatch)
    {
        // Table creation here is gated by the insert permission. The check comes before the null
        // check, hence table?.Name.
        if (!SoftLicenseValidation.AllowDraritixSqlInsert)
        {
            throw new DraritixLicenseException(
                owner,
                executionOptions,
                "itgenisr037",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_isr037_user_message"),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_isr037_hint"),
                fieldName: table?.Name);
        }

        if (table == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr038",
                "The table specification is null.");
        }

        // The batch size must be at least 1.
        if (preferredSqlDdlPerBatch < 1)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr040",
                "Maximum SQL DDL pre batch must be a positive.",
                tip: $"Choose a value different from {preferredSqlDdlPerBatch:N0}.");
        }

        table.Check(
            owner,
            executionOptions,
            this);

        string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(
            owner,
            executionOptions,
            table.Name);

        string fullQualifiedName = ObjectSpecification
            .Parse(
                owner,
                executionOptions,
                tableNameWithoutAlias)
            .GetFullQualifiedName(
                owner,
                executionOptions,
                sqlExecutionStep);

        try
        {
            // An existing table is kept as it is, even when its columns differ from the
            // specification.
            if (TryGetTable(tableNameWithoutAlias, out var existingTable))
            {
                return ActionResultStatus.Success;
            }

            // The size is measured while the result set still has neither fields nor rows.
            var newTableResultSet = new ResultSet(owner, executionOptions, Manager);
            long sizeBytes = newTableResultSet.GetEstimateSizeBytes(
                owner,
                executionOptions);

            newTableResultSet.Fields = new (
                owner,
                executionOptions,
                table.Columns.Select(
                    d => new DatabaseColumn(
                    owner,
                    executionOptions,
                    d.Name,
                    d.DotnetDataType)));

            var newTable = new InMemoryTable(
                owner,
                executionOptions,
                Manager,
                null,
                null,
                tableNameWithoutAlias,
                newTableResultSet,
                "table",
                null,
                fullQualifiedName,
                "rowid$",
                null,
                null,
                null,
                DateTime.UtcNow,
                DateTime.UtcNow,
                newTableResultSet.Data.Count,
                sizeBytes,
                true,
                true,
                true,
                true,
                null,
                null,
                true);

            lock (sync)
            {
                tableDictionary.AddSafe(
                    owner,
                    executionOptions,
                    tableNameWithoutAlias,
                    newTable);
            }

            var eventContext = new EventContext()
            {
                ActionName = Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_eventcontext_ensure_table_exists"),
                TableName = tableNameWithoutAlias,
                DataContainerAlias = DataContainerAlias!,
                ProviderName = Name
            };

            // Run only after the table is in the dictionary, which RegisterDataContainerMetadata
            // enumerates.
            ResetDatabaseMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                eventContext);
        }
        catch (Exception ex)
        {
            // Failures inside the try, such as from AddSafe or the metadata reset, are rethrown as
            // a ValidationException naming the table. Failures from Check come before the try and
            // are not wrapped.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenisr039",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_isr039_user_message_par1"),
                    table.Name),
                objectName: table.Context,
                inner: ex);
        }

        // Reached only after a new table was added. Creation reports RecordNotFound, while a table
        // that already existed returns Success from inside the try.
        return ActionResultStatus.RecordNotFound;
    }

    /// <summary>
    ///   Updates a row.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="entityFields">
    ///   Entity of the field to delete.
    /// </param>
    /// <param name="queryObject">
    ///   Filter using exactly one equality argument on the primary key.
    /// </param>
    /// <param name="parameterList">
    ///   Parameters with the other values to update for the filtered primary key.
    /// </param>
    /// <param name="sourceContext">
    ///   Non-null if execution inside a FSQL query. Can be used to retrieve the current row.
    /// </param>
    /// <returns>
    ///   Status.
    /// </returns>
    public override (ActionResultStatus Status, long rowsAffected) Update(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject queryObject,
        ParameterList parameterList,
        ResultSet? sourceContext)
    {
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr015",
                "The list with entity fields is null.");
        }

        if (queryObject == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr016",
                "The query object is null.");
        }

        if (parameterList == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr017",
                "The list with values is null.");
        }

        if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
        {
            throw new DraritixLicenseException(
                owner,
                executionOptions,
                "itgenlic315",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic315_user_message"),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic315_hint"),
                fieldName: entityFields.FullQualifiedName);
        }

        // Update resolves the table through the data container metadata, unlike Insert and Delete,
        // which strip the alias from the entity name. The lookup key is the definition's full
        // qualified name, or the entity name when that is empty.
        var objectDefinition = GetDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep)
            .GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields.FullQualifiedName);

        if (objectDefinition == null)
        {
            return (ActionResultStatus.RecordNotFound, 0);
        }

        string safeSchemaTableName = (objectDefinition.GetFullQualifiedName(
                                          owner,
                                          executionOptions,
                                          sqlExecutionStep))
            .IfNullOrEmpty(
                entityFields.FullQualifiedName);

        if (string.IsNullOrEmpty(safeSchemaTableName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr029",
                "Call safe table name missing in object definition for '" + entityFields.FullQualifiedName + "'.");
        }

        if (!TryGetTable(safeSchemaTableName, out var table))
        {
            return (ActionResultStatus.RecordNotFound, 0);
        }

        // Only the rowid$ filter is used and any other filter is ignored. SingleOrDefault throws
        // InvalidOperationException when more than one rowid$ filter is present.
        var filter = queryObject
            .GetAllFilters()
            .Where(d => d.Field.Name == "rowid$")
            .SingleOrDefault();

        if (filter == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr018",
                "There is no filter specified on the primary key. Unable to filter.");
        }

        // The value is matched as an equality whatever the filter's compare operator. It is
        // converted to int here, while Delete converts ids to long.
        int? rowId = DataUtility.ConvertToInt32(
            owner,
            executionOptions,
            filter.Value);

        long rowsAffected = 0;

        string? message = null;
        string? messageCode = null;

        DateTime utcNow = DateTime.UtcNow;

        try
        {
            DatabaseColumn? rowIdColumnDefinition =
                table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                    owner,
                    executionOptions,
                    "rowid$",
                    true);

            if (rowIdColumnDefinition == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenisr005",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_isr005_user_message_par1"),
                        safeSchemaTableName));
            }

            // Delete invalidates indexes, so the rowid$ index is obtained through
            // EnsureIndexValid.
            var rowIdIndex = table.EnsureIndexValid(rowIdColumnDefinition.Position);

            if (rowIdIndex.TryGetValue(rowId!, out var rowNumbers))
            {
                foreach (var rowNumber in rowNumbers)
                {
                    // Index entries hold long row numbers, while the row list takes int positions.
                    int rowNumberInt = ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, rowNumber);

                    var row = table.Data.Data[rowNumberInt];
                    // Taken before any column changes, for the size delta below.
                    long previousRowSizeBytes = row.GetEstimateSizeBytes(owner, executionOptions);

                    // One transaction id per updated row, taken before its index entries change.
                    table.IncrementTransactionId();

                    foreach (var parameter in parameterList)
                    {
                        string columnName = parameter.Name;

                        // Changing rowid$ would detach the row from its rowid$ index entry, so it
                        // is never accepted as an update column.
                        if (columnName == "rowid$")
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenisr006",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_isr006_user_message_par1"),
                                    safeSchemaTableName));
                        }

                        DatabaseColumn? columnDefinition =
                            table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                owner,
                                executionOptions,
                                columnName,
                                true);

                        if (columnDefinition == null)
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenisr007",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_isr007_user_message_par1"),
                                    safeSchemaTableName,
                                    columnName));
                        }

                        // The old value is needed so the index can replace its entry for it.
                        object? previousValue = row[columnDefinition.Position];
                        object? value = parameter.GetFieldValue(
                            owner,
                            executionOptions,
                            columnDefinition);

                        // This checks the raw parameter value.
                        if (columnDefinition.Nullable == false
                            && value == null)
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenisr047",
                                $"The metadata of the column '{columnDefinition.Name}' specifies that null values should not appear, but there is a null value in row #{rowNumber:N0}.",
                                $"Ensure that the metadata of {entityFields.FullQualifiedName} nullable property matches the values.");
                        }

                        // Non-null values are converted to the column's declared .NET type before
                        // they are stored, so the index receives the converted value.
                        if (value != null)
                        {
                            var valueType = DotnetDataType.GetType(
                                owner,
                                executionOptions,
                                columnDefinition.DotnetDataType);

                            value = DataUtility.ConvertTo(
                                owner,
                                executionOptions,
                                valueType,
                                value);
                        }

                        // The same rule is applied again to the converted value, in case the
                        // conversion produced null. "!Nullable == true" holds only when Nullable
                        // is false.
                        if (value == null
                            && !columnDefinition.Nullable == true)
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenisr041",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_isr041_user_message_par1"),
                                    columnDefinition!.Name));
                        }

                        row[columnDefinition.Position] = value;

                        // Indexes are keyed by column position. Columns without an index are
                        // skipped.
                        if (table.Indexes.TryGetValue(columnDefinition.Position, out var index))
                        {
                            index.Update(rowNumber, previousValue, value, table.TransactionId);
                        }
                    }

                    rowsAffected++;

                    // The size estimate changes by the row's new size minus its old size. A
                    // 120-byte row grown to 150 bytes moves a 10,000-byte table to 10,030.
                    table.ObjectDefinition.EstimatedSizeBytes = table.ObjectDefinition.EstimatedSizeBytes +
                                                                row.GetEstimateSizeBytes(owner, executionOptions) -
                                                                previousRowSizeBytes;

                    // Only the first row carrying the id is updated, so rowsAffected is always 0
                    // or 1.
                    break;
                }
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Updated {rowsAffected:N0} rows of the in-memory table '{safeSchemaTableName}' with {table.Data.Data.Count:N0} rows.",
                "itgenisr052",
                rowsAffected: rowsAffected,
                objectName: safeSchemaTableName);
        }
        catch (Exception ex)
        {
            // Set before the finally runs, so RegisterSessionIO records the failure as
            // unsuccessful.
            message = ex.GetAllMessages(owner, executionOptions);
            messageCode = ex.GetMessageCode(owner, executionOptions, "itgenisr070");

            throw;
        }
        finally
        {
            // The elapsed time is split by the CPU multiplier. With 200 ms and a multiplier of
            // 0.25, CPU gets 50 ms and system IO the remaining 150 ms. External IO is always 0
            // here.
            long durationMillis = (long)(DateTime.UtcNow - utcNow).TotalMilliseconds;
            long durationMillisCpu = (long)(durationMillis * BaseSystemHelper.DurationCpuMultiplierCpu);
            long durationMillisSystemIo = durationMillis - durationMillisCpu;
            long durationMillisExternalIo = 0;
            long networkRead = 0;
            long estimated = SizeUtility.GetEstimateSizeBytes(
                owner,
                executionOptions,
                safeSchemaTableName);

            RegisterSessionIO(
                owner,
                executionOptions,
                sqlExecutionStep,
                "WRITE",
                utcNow,
                durationMillis,
                durationMillisCpu,
                durationMillisSystemIo,
                durationMillisExternalIo,
                string.IsNullOrEmpty(message),
                "Update",
                message,
                messageCode,
                null,
                networkRead,
                estimated,
                1,
                rowsAffected,
                objectDefinition,
                Manager.ConcurrentActions,
                safeSchemaTableName,
                parameters: parameterList);
        }

        return (ActionResultStatus.Success, rowsAffected);
    }

    /// <summary>
    ///   Deletes one or more rows.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="entityFields">
    ///   Entity of the field to delete.
    /// </param>
    /// <param name="queryObject">
    ///   Query to determine what to delete.
    /// </param>
    /// <returns>
    ///   Status.
    /// </returns>
    public override (ActionResultStatus Status, long rowsAffected) Delete(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject queryObject)
    {
        // Delete accepts only a rowid$ filter with Equal or In. Each id is looked up in the rowid$
        // index, and every row number found for it is removed.
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr019",
                "The list with entity fields is null.");
        }

        if (queryObject == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr058",
                "There is no filter specified on the primary key. Unable to filter.");
        }

        if (!SoftLicenseValidation.AllowDraritixSqlDelete)
        {
            throw new DraritixLicenseException(
                owner,
                executionOptions,
                "itgenlic320",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic320_user_message"),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic320_hint"),
                fieldName: entityFields.FullQualifiedName);
        }

        string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(
            owner,
            executionOptions,
            entityFields.FullQualifiedName);

        if (!TryGetTable(tableNameWithoutAlias, out var table))
        {
            return (ActionResultStatus.RecordNotFound, 0);
        }

        // As in Update, SingleOrDefault throws InvalidOperationException when more than one rowid$
        // filter is present.
        var filter = queryObject
            .GetAllFilters()
            .Where(d => d.Field.Name == "rowid$")
            .SingleOrDefault();

        if (filter == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr020",
                "There is no filter specified on the primary key. Unable to filter.");
        }

        IEnumerable<long> rowIds;

        switch (filter.CompareOperator)
        {
            case CompareOperator.Equal:
                long? rowId = DataUtility.ConvertToLong(
                                      owner,
                                      executionOptions,
                                      filter.Value);

                // An id that does not convert gives an empty list, so nothing is deleted and
                // Success is returned with 0 rows.
                if(rowId != null)
                {
                    rowIds = new [] { rowId.Value };
                }
                else
                {
                    rowIds = new long[]{};
                }

                break;
            case CompareOperator.In:
                // A value that is not enumerable likewise deletes nothing.
                if(filter.Value is IEnumerable enumerable)
                {
                    // The Select is deferred, so each value is converted only when the loop inside
                    // the try enumerates rowIds. A conversion failure is therefore caught there
                    // and recorded through RegisterSessionIO like any other delete failure.
                    rowIds = enumerable
                        .Cast<object>()
                        .Select(d => DataUtility
                                         .ConvertToLong(
                                             owner,
                                             executionOptions,
                                             d)
                                         .GetValueOrDefault());
                }
                else
                {
                    rowIds = new long[]{};
                }
                break;
            // Any other operator is refused before timing starts, so it is not recorded through
            // RegisterSessionIO.
            default:
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenisr042",
                    "Unexpected compare operator for deletion.");
        }

        string? message = null;
        string? messageCode = null;

        DateTime utcNow = DateTime.UtcNow;

        long rowsAffected = 0;

        try
        {
            DatabaseColumn? rowIdColumnDefinition =
                table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                    owner,
                    executionOptions,
                    "rowid$",
                    true);

            if (rowIdColumnDefinition == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenisr009",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_isr009_user_message_par1"),
                        tableNameWithoutAlias));
            }

            // The row id index is fetched again for each id, since every removal shifts later
            // rows. Delete invalidates indexes itself, which is why both Update and Delete obtain
            // the index through EnsureIndexValid rather than from table.Indexes.
            foreach (var rowId in rowIds)
            {
                var rowIdIndex = table.EnsureIndexValid(rowIdColumnDefinition.Position);

                if (rowIdIndex.TryGetValue(rowId, out var rowNumbers))
                {
                    // One transaction id is taken per matched id and shared by all rows removed
                    // for it.
                    table.IncrementTransactionId();

                    foreach (var rowNumber in rowNumbers)
                    {
                        int rowNumberInt = ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, rowNumber);

                        // This is read before RemoveAt, which shifts every later row down by one
                        // position, so that its estimated size can still be subtracted below.
                        var row = table.Data.Data[rowNumberInt];

                        // Remove from table.
                        table.Data.Data.RemoveAt(rowNumberInt);

                        // Each removed row lowers the estimates by one row and by that row's own
                        // size. For example, 1,000 estimated rows become 999.
                        table.ObjectDefinition.EstimatedNumberOfRows = table
                            .ObjectDefinition
                            .EstimatedNumberOfRows - 1;
                        table.ObjectDefinition.EstimatedSizeBytes = table
                            .ObjectDefinition
                            .EstimatedSizeBytes
                            - row.GetEstimateSizeBytes(owner, executionOptions);

                        // Index on rowid$ and all other fields mismatch now; rebuild whole index.
                        table.InvalidateIndexes();

                        rowsAffected++;
                    }
                }
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Deleted {rowsAffected:N0} rows of the in-memory table '{tableNameWithoutAlias}' with {table.Data.Data.Count:N0} rows.",
                "itgenisr053",
                rowsAffected: rowsAffected,
                objectName: tableNameWithoutAlias);
        }
        catch (Exception ex)
        {
            // Set before the finally runs, so the failure is recorded as unsuccessful.
            message = ex.GetAllMessages(owner, executionOptions);
            messageCode = ex.GetMessageCode(owner, executionOptions, "itgenisr071");

            throw;
        }
        finally
        {
            long durationMillis = (long)(DateTime.UtcNow - utcNow).TotalMilliseconds;
            long durationMillisCpu = (long)(durationMillis * BaseSystemHelper.DurationCpuMultiplierCpu);
            long durationMillisSystemIo = durationMillis - durationMillisCpu;
            long durationMillisExternalIo = 0;
            long networkRead = 0;
            long estimated = SizeUtility.GetEstimateSizeBytes(
                owner,
                executionOptions,
                tableNameWithoutAlias);

            // No parameters are passed for a delete.
            RegisterSessionIO(
                owner,
                executionOptions,
                sqlExecutionStep,
                "WRITE",
                utcNow,
                durationMillis,
                durationMillisCpu,
                durationMillisSystemIo,
                durationMillisExternalIo,
                string.IsNullOrEmpty(message),
                "Delete",
                message,
                messageCode,
                null,
                networkRead,
                estimated,
                1,
                rowsAffected,
                null,
                Manager.ConcurrentActions,
                tableNameWithoutAlias);
        }

        return (ActionResultStatus.Success, rowsAffected);
    }

    /// <summary>
    ///   Returns whether the table definitions are static and/or static per user.
    /// </summary>
    public override bool IsDataModelStatic =>
        
        // If a table is added at run-time, the data model is not static.
        false;

    /// <summary>
    ///   Registers all metadata for the provided identifier tokens.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="connection">
    ///   Connection used to retrieve the data container metadata if it could not be retrieved otherwise.
    /// </param>
    /// <param name="dataContainerMetadata">
    ///   Metadata to be filled.
    /// </param>
    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // Base metadata is registered first, and the in-memory tables are added after it.
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);

        // Enumerating a Dictionary while another thread adds or removes an entry throws
        // InvalidOperationException, so the whole walk holds sync.
        lock (sync)
        {
            foreach (var table in
                     tableDictionary.Values)
            {
                var definition = table.ObjectDefinition;

                // Each table is registered under its full qualified name.
                dataContainerMetadata.Add(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    definition.GetFullQualifiedName(
                        owner,
                        executionOptions,
                        sqlExecutionStep),
                    definition);
            }
        }
    }

    /// <summary>
    ///   Gets the object metadata.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="objectName">
    ///   Object name, can also contain a schema.
    /// </param>
    /// <param name="raiseErrorIfNotFound">
    ///   Immediately raise an Draritix.Sql exception if the object name could not be found on the data provider,
    ///   otherwise return an Unknown result so a meta lookup table could be used.
    /// </param>
    /// <returns>
    ///   Result of retrieval of the data container object metadata.
    /// </returns>
    public override (ActionResultStatus Status, DataContainerColumnMetadata?, string? fullyQualifiedDataContainerName) GetObjectMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string objectName,
        bool raiseErrorIfNotFound)
    {
        if (string.IsNullOrEmpty(objectName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr030",
                "The table name is missing.");
        }

        try
        {
            // Only the parsed object name is used. Catalog and schema parts in the string are
            // ignored here, while the ObjectSpecification overload rejects them.
            if (!ObjectSpecification.TryParse(
                    owner,
                    executionOptions,
                    objectName,
                    out var parsedObjectSpecification)
                || string.IsNullOrEmpty(parsedObjectSpecification.ObjectName))
            {
                // raiseErrorIfNotFound applies only to a name that cannot be parsed. A parsed name
                // with no matching table returns RecordNotFound either way.
                if (raiseErrorIfNotFound)
                {
                    ThrowErrorForUnknownTable(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectName);
                }
                else
                {
                    return (ActionResultStatus.RecordNotFound, null, null);
                }
            }

            if (!TryGetTable(parsedObjectSpecification.ObjectName, out var newTable))
            {
                return (ActionResultStatus.RecordNotFound, null, null);
            }

            var objectDefinition = newTable.ObjectDefinition;

            var definitionFields = objectDefinition.GetFields(
                owner,
                executionOptions,
                sqlExecutionStep);

            // A definition without fields is filled once with clones of the table's columns, and
            // later calls find it filled. The clones keep the definition's columns separate from
            // the live columns of the table.
            if(definitionFields.Count == 0)
            {
                definitionFields.AddRange(
                    owner,
                    executionOptions,
                    newTable.Data.Fields.Select(
                        d => d.Clone(owner, executionOptions)));
            }

            var result = new DataContainerColumnMetadata();

            // Keyed by the bare table name. The fully qualified container name in the result is
            // always null.
            result.AddSafe(owner, executionOptions, newTable.TableName, objectDefinition);

            return (ActionResultStatus.Success, result, null);
        }
        catch (Exception ex)
        {
            // The requested name is added to the exception data, and "throw;" keeps the original
            // stack trace.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-in-memory-get-object-metadata-full-qualified-name",
                objectName);

            throw;
        }
    }

    /// <summary>
    ///   Gets the object metadata.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="objectSpecification">
    ///   Object specification.
    /// </param>
    /// <param name="raiseErrorIfNotFound">
    ///   Immediately raise an Draritix.Sql exception if the object name could not be found on the data provider,
    ///   otherwise return an Unknown result so a meta lookup table could be used.
    /// </param>
    /// <returns>
    ///   Result of retrieval of the data container object metadata.
    /// </returns>
    public override (ActionResultStatus Status, DataContainerColumnMetadata?, string? fullyQualifiedDataContainerName) GetObjectMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectSpecification objectSpecification,
        bool raiseErrorIfNotFound)
    {
        if(objectSpecification == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr043",
                "Missing object specification.");
        }

        if (string.IsNullOrEmpty(objectSpecification.ObjectName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr031",
                "The table name is missing.");
        }

        // In-memory tables live in one namespace keyed by bare name, so a catalog is refused.
        if(!string.IsNullOrEmpty(objectSpecification.CatalogName))
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenisr032",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_isr032_user_message"));
        }

        // A schema is refused for the same reason.
        if(!string.IsNullOrEmpty(objectSpecification.SchemaName))
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenisr033",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_isr033_user_message"));
        }

        try
        {
            // The lookup ignores case, like every lookup in tableDictionary.
            if (!TryGetTable(objectSpecification.ObjectName, out var table))
            {
                if (raiseErrorIfNotFound)
                {
                    const string TranslationInMemoryUnknownTableSql034Msg = "fenladex_sql_isr034_user_message_par1";

                    DataContainerMetadata? allTables;

                    DateTime utcNowForAllObjects = DateTime.UtcNow;

                    try
                    {
                        allTables = GetDataContainerMetadata(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                        // With no metadata at all, the generic unknown-table error is raised.
                        if (allTables == null ||
                            allTables.Count == 0)
                        {
                            ThrowErrorForUnknownTable(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectSpecification.ObjectName);
                        }

                        // With more than one known object, the error offers them as a sorted tip.
                        // Tables b and a give "a, b".
                        if (allTables.Count > 1)
                        {
                            string? availableObjectsForErrorText = StringifyFormat.JoinNull(
                                ", ",
                                allTables
                                    .Select(d => d.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                                    .OrderBy(d => d));

                            string errorText = StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_isr034_msg_par1"),
                                objectSpecification.ObjectName);

                            // An empty listing leaves the tip empty rather than formatting it with
                            // nothing.
                            string tipText = string.IsNullOrEmpty(availableObjectsForErrorText) ? string.Empty :
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_unknown_table_tip_par1"),
                                    availableObjectsForErrorText);

                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenisr049",
                                errorText,
                                tipText,
                                objectName: objectSpecification.ObjectName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Provider properties are added to any failure in this lookup before it is
                        // rethrown.
                        AddProviderPropertiesToException(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            ex);

                        // 202208: No logging; will lead very quickly to “Too Many Outstanding Requests.”
                        throw;
                    }

                    // Reached when the metadata holds exactly one object. In that case no list of
                    // available objects is offered.
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenisr034",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                TranslationInMemoryUnknownTableSql034Msg),
                            objectSpecification
                                .GetFullQualifiedName(
                                    owner,
                                    executionOptions!,
                                    sqlExecutionStep)));
                }

                // Without raiseErrorIfNotFound, an unknown table is just RecordNotFound.
                return (ActionResultStatus.RecordNotFound, null, null);
            }

            var objectDefinition = table.ObjectDefinition;

            var definitionFields = objectDefinition.GetFields(
                owner,
                executionOptions,
                sqlExecutionStep);

            if(definitionFields.Count == 0)
            {
                definitionFields.AddRange(
                    owner,
                    executionOptions,
                    table.Data.Fields.Select(
                        d => d.Clone(owner, executionOptions)));
            }

            var result = new DataContainerColumnMetadata();

            result.AddSafe(owner, executionOptions, table.TableName, objectDefinition);

            return (ActionResultStatus.Success, result, null);
        }
        catch (Exception ex)
        {
            // The full name is attached to the exception data, and "throw;" keeps the original
            // stack trace.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-in-memory-get-object-metadata-full-qualified-name",
                objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

            throw;
        }
    }

    /// <summary>
    ///   Creates a table with the specified result set and the initial records.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="applicationCode">
    ///   Application recognizable character which can be used to restrict listing the table.
    /// </param>
    /// <param name="nonStandardizedPartitionCode">
    ///   The partition code for the table or view, which can be used as an extension to provide partitioning data. A non-standardized value can be provided for proprietary support. Null for common usage.
    /// </param>
    /// <param name="catalogName">
    ///   The custom catalog name, null for default.
    /// </param>
    /// <param name="schemaName">
    ///   The custom schema name, null for default.
    /// </param>
    /// <param name="tableNameWithoutAlias">
    ///   The name of the table to create, without catalog/schema/quoting.
    /// </param>
    /// <param name="tableCode">
    ///   Code to be used. Optional.
    /// </param>
    /// <param name="resultSet">
    ///   The basis for the structure of the table.
    /// </param>
    /// <param name="maxBatchSizeRows">
    ///   Maximum number of row inserted in a single call; &lt;= 0 to insert all at once, null for default.
    /// </param>
    /// <returns>
    ///   Result of the creation: status and number of records inserted at the same time.
    /// </returns>
    public override (ActionResultStatus Status, long rowsAffected) CreateTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string? applicationCode,
        string? nonStandardizedPartitionCode,
        string? catalogName,
        string? schemaName,
        string tableNameWithoutAlias,
        string? tableCode,
        ResultSet resultSet,
        int? maxBatchSizeRows)
    {
        // Argument errors are raised before the outer try, so they reach the caller unwrapped and
        // without the table name in the exception data.
        if (string.IsNullOrEmpty(tableNameWithoutAlias))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr035",
                "Table name missing.");
        }

        if (!string.IsNullOrEmpty(catalogName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr054",
                $"There is no catalog support on the {Name} driver.",
                objectName: catalogName);
        }

        if (!string.IsNullOrEmpty(schemaName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr055",
                $"There is no schema support on the {Name} driver.",
                objectName: schemaName);
        }

        if (resultSet == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr028",
                "Result set is null.");
        }

        if (resultSet.Fields == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr036",
                "Result set fields missing.");
        }

        // maxBatchSizeRows is a nullable int, so null compared with < 1 gives false and is
        // accepted. Only 0 and negative values are rejected.
        if (maxBatchSizeRows < 1)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr048",
                "The maximum bulk insert batch size must be a positive number.");
        }

        try
        {
            if (TryGetTable(tableNameWithoutAlias, out var existingTable))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenisr011",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_isr011_user_message_par3"),
                        tableNameWithoutAlias,
                        existingTable.Data.Data.Count,
                        existingTable.ObjectDefinition.CreationDateUtc));
            }

            // These are declared after the duplicate-name check, so a create that fails because
            // the table already exists never reaches RegisterSessionIO. It goes straight to the
            // outer catch and is wrapped there.
            string? message = null;
            string? messageCode = null;

            DateTime utcNow = DateTime.UtcNow;

            try
            {
                const string InsertRowIdName = "rowid$";

                // Object-typed columns are rejected before any field flag, column or row is
                // changed, so a refused result set goes back to the caller untouched.
                var objectTypedDefinition =
                    resultSet.Fields
                        .FirstOrDefault(d => d.DotnetDataType == "object");

                if (objectTypedDefinition != null)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenisr023",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_isr023_user_message_par1"),
                            objectTypedDefinition.Name));
                }

                // Ensure all fields can be inserted.
                foreach (var field in
                         resultSet.Fields)
                {
                    // This changes the caller's result set in place. Its field flags, the rowid$
                    // column and every row's rowid$ value are set before the result set is handed
                    // to the new table.
                    field.DerivedValue = false;
                    field.InfluencesInsert = true;
                }

                // A negative position is taken to mean the input has no rowid$ column.
                int rowIdCol =
                    resultSet.Fields
                        .GetPositionByColumnNameSafe(
                            owner,
                            executionOptions,
                            InsertRowIdName,
                            false);

                bool added = false;

                // The new column is appended after the last field. With 4 input fields, rowid$
                // goes to position 4.
                if (rowIdCol < 0)
                {
                    // Can be added as last position.
                    rowIdCol = resultSet.Fields.Count;
                    added = true;
                }

                // Add (unique) identifier.
                var newfield = new DatabaseColumn(
                    owner,
                    executionOptions,
                    rowIdCol,
                    InsertRowIdName,
                    "int64",
                    "number",
                    nullable: true,
                    description: "Artificial primary key of an in-memory table.",
                    stockType: null,
                    sqlDataType: null,
                    precision: DotnetDataType.Int64Precision,
                    scale: DotnetDataType.Int64Scale,
                    columnComment: "{res:fenladex_row_id}",
                    databaseDomain: null,
                    databaseSchema: null,
                    databaseTable: null,
                    databaseColumn: null,
                    databaseDataType: null,
                    influencesInsert: false,
                    enableInsert: true,
                    derivedValue: false,
                    primaryKey: false,
                    pattern: null,
                    minValue: null,
                    maxValue: null,
                    maxSize: null);

                // An existing rowid$ column is replaced by the int64 definition, so any type or
                // flags it had in the input are discarded.
                if (added)
                {
                    resultSet.Fields.Add(
                        owner,
                        executionOptions,
                        newfield);
                }
                else
                {
                    // Overwrite full column specification.
                    resultSet.Fields[rowIdCol] = newfield;
                }

                // Ids count from 0 in data order, and any rowid$ value already in the input is
                // overwritten.
                long rowId = 0;

                // Insert row id.
                foreach (var row in resultSet.Data)
                {
                    // This matches the choice above: a value is appended when the column was
                    // appended, otherwise the existing slot is overwritten.
                    if (added)
                    {
                        row.Add(rowId);
                    }
                    else
                    {
                        row[rowIdCol] = rowId;
                    }

                    rowId++;
                }

                // Measured after the row ids are written, so they are part of the initial size
                // estimate.
                long sizeBytes = resultSet.GetEstimateSizeBytes(
                    owner,
                    executionOptions);

                string fullQualifiedName = ObjectSpecification
                    .Parse(
                        owner,
                        executionOptions,
                        tableNameWithoutAlias)
                    .GetFullQualifiedName(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

                // After the id loop, rowId equals the number of rows and is passed as the last
                // argument. With 3 rows the ids are 0, 1 and 2, and 3 is handed over, one past the
                // highest id assigned.
                var newTable = new InMemoryTable(
                    owner,
                    executionOptions,
                    Manager,
                    null,
                    null,
                    tableNameWithoutAlias,
                    resultSet,
                    "table",
                    null,
                    fullQualifiedName,
                    "rowid$",
                    null,
                    null,
                    null,
                    DateTime.UtcNow,
                    DateTime.UtcNow,
                    resultSet.Data.Count,
                    sizeBytes,
                    true,
                    true,
                    true,
                    true,
                    tableCode,
                    null,
                    true,
                    false,
                    null,
                    1,
                    100000,
                    100000,
                    100000,
                    rowId);

                lock (sync)
                {
                    tableDictionary.AddSafe(
                        owner,
                        executionOptions,
                        tableNameWithoutAlias,
                        newTable);
                }

                var eventContext = new EventContext()
                {
                    ActionName = Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_eventcontext_create_table"),
                    TableName = tableNameWithoutAlias,
                    DataContainerAlias = DataContainerAlias!,
                    ProviderName = Name
                };

                ResetDatabaseMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventContext);

                // Returned from inside the try, so the finally still records the action before the
                // caller receives the count.
                return (ActionResultStatus.Success, resultSet.Data.Count);
            }
            catch (Exception ex)
            {
                message = ex.GetAllMessages(owner, executionOptions);
                messageCode = ex.GetMessageCode(owner, executionOptions, "itgenisr068");

                throw;
            }
            finally
            {
                long durationMillis = (long)(DateTime.UtcNow - utcNow).TotalMilliseconds;
                long durationMillisCpu = (long)(durationMillis * BaseSystemHelper.DurationCpuMultiplierCpu);
                long durationMillisSystemIo = durationMillis - durationMillisCpu;
                long durationMillisExternalIo = 0;
                long networkRead = 0;
                long networkWritten = 0;
                long estimated = SizeUtility.GetEstimateSizeBytes(
                    owner,
                    executionOptions,
                    tableNameWithoutAlias);

                RegisterSessionIO(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "WRITE",
                    utcNow,
                    durationMillis,
                    durationMillisCpu,
                    durationMillisSystemIo,
                    durationMillisExternalIo,
                    string.IsNullOrEmpty(message),
                    "Create table",
                    message,
                    messageCode,
                    null,
                    networkRead,
                    estimated,
                    1,
                    networkWritten,
                    null,
                    Manager.ConcurrentActions,
                    tableNameWithoutAlias);
            }
        }
        catch (Exception ex)
        {
            // Every failure raised inside this try, including the duplicate-name error, leaves as
            // a ValidationException. The original is kept as the inner exception, and the
            // application code and table name are added to the data.
            var wrappedEx = new ValidationException(
                owner,
                executionOptions,
                ex.GetMessageCode(owner, executionOptions, "itgenisr046"),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_isr046_user_message"),
                objectName: tableNameWithoutAlias,
                inner: ex);

            wrappedEx.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-ansi-sql-create-table-application-code",
                applicationCode);
            wrappedEx.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-ansi-sql-create-table-table-name",
                tableNameWithoutAlias);

            throw wrappedEx;
        }
    }

    /// <summary>
    ///   Drops a table.
    /// </summary>
    /// <param name="owner">
    ///   Administration of the current state.
    /// </param>
    /// <param name="executionOptions">
    ///   Administration of the execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    ///   Step in the current (F)SQL execution.
    /// </param>
    /// <param name="applicationCode">
    ///   Application recognizable character which can be used to restrict listing the table.
    /// </param>
    /// <param name="nonStandardizedPartitionCode">
    ///   The partition code for the table or view, which can be used as an extension to provide partitioning data. A non-standardized value can be provided for proprietary support. Null for common usage.
    /// </param>
    /// <param name="catalogName">
    ///   The custom catalog name, null for default.
    /// </param>
    /// <param name="schemaName">
    ///   The custom schema name, null for default.
    /// </param>
    /// <param name="tableName">
    ///   The name of the table to drop, without catalog/schema/quoting.
    /// </param>
    /// <returns>
    ///   Result of the drop: status and number of records dropped.
    /// </returns>
    public override (ActionResultStatus Status, long rowsAffected) DropTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string? applicationCode,
        string? nonStandardizedPartitionCode,
        string? catalogName,
        string? schemaName,
        string tableName)
    {
        // Argument errors are raised outside the try and reach the caller unwrapped.
        if (string.IsNullOrEmpty(tableName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr045",
                "Table name missing.");
        }

        if (!string.IsNullOrEmpty(catalogName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr056",
                "There is no catalog support on the driver.",
                objectName: catalogName);
        }

        if (!string.IsNullOrEmpty(schemaName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisr057",
                "There is no schema support on the driver.",
                objectName: schemaName);
        }

        try
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Drop in memory table with name '{tableName}'.",
                "itgenisr062");

            DateTime utcNow = DateTime.UtcNow;

            string? message = null;
            string? messageCode = null;

            long spentMemory;
            long rowsAffected;

            try
            {
                // A missing table is raised inside the inner try, so it is recorded as a failed
                // WRITE and then wrapped as itgenisr044.
                if (!TryGetTable(tableName, out var table))
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenisr012",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_isr012_user_message_par1"),
                            tableName));
                }

                var resultSet = table.Data;

                // A table with no data counts as 0 rows and 0 bytes.
                if (resultSet?.Data == null)
                {
                    spentMemory = 0;
                    rowsAffected = 0;
                }
                else
                {
                    // A missing size estimate counts as 0 bytes.
                    spentMemory = table.ObjectDefinition.EstimatedSizeBytes ?? 0;
                    rowsAffected = resultSet.Data.Count;
                }

                usedMemoryBytes += spentMemory;
                freedMemoryBytes += spentMemory;

                // Removal ignores case, like every lookup in tableDictionary.
                lock (sync)
                {
                    tableDictionary.Remove(tableName);
                }
            }
            catch (Exception ex)
            {
                message = ex.GetAllMessages(owner, executionOptions);
                messageCode = ex.GetMessageCode(owner, executionOptions, "itgenisr069");

                throw;
            }
            finally
            {
                long durationMillis = (long)(DateTime.UtcNow - utcNow).TotalMilliseconds;
                long durationMillisCpu = (long)(durationMillis * BaseSystemHelper.DurationCpuMultiplierCpu);
                long durationMillisSystemIo = durationMillis - durationMillisCpu;
                long durationMillisExternalIo = 0;
                long networkRead = 0;
                long networkWritten = 0;
                long estimated = SizeUtility.GetEstimateSizeBytes(
                    owner,
                    executionOptions,
                    tableName);

                RegisterSessionIO(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "WRITE",
                    utcNow,
                    durationMillis,
                    durationMillisCpu,
                    durationMillisSystemIo,
                    durationMillisExternalIo,
                    string.IsNullOrEmpty(message),
                    "Drop table",
                    message,
                    messageCode,
                    null,
                    networkRead,
                    estimated,
                    1,
                    networkWritten,
                    null,
                    Manager.ConcurrentActions,
                    tableName);
            }

            // rowsAffected is the number of rows the table held when it was dropped.
            return (ActionResultStatus.Success, rowsAffected);
        }
        catch (Exception ex)
        {
            // Every failure inside the try leaves as a ValidationException with the application
            // code and table name in its data.
            var wrappedEx = new ValidationException(
                owner,
                executionOptions,
                "itgenisr044",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_isr044_user_message"),
                objectName: tableName,
                inner: ex);

            wrappedEx.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-ansi-sql-drop-table-application-code",
                applicationCode);
            wrappedEx.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-ansi-sql-drop-table-table-name",
                tableName);

            throw wrappedEx;
        }
    }

    /// <summary>
    /// This is the single read path for tableDictionary. Keys compare with OrdinalIgnoreCase, so
    /// "Orders" and "ORDERS" name the same table. The lock is needed because Dictionary does not
    /// support a read concurrent with a write.
    /// </summary>
    private bool TryGetTable(
        string tableNameWithoutAlias,
        [NotNullWhen(true)] out InMemoryTable? table)
    {
        lock (sync)
        {
            return tableDictionary.TryGetValue(
                tableNameWithoutAlias,
                out table);
        }
    }
}
