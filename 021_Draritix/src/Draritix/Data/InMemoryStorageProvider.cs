/*
 * Keeps SQL tables as row sets in a case-insensitive dictionary held in process memory, and serves
 * the engine's fetch, insert, update, delete, aggregate, table and index requests against them.
 * Every access to that dictionary goes through tableInfoLock, while row changes take the per-table
 * write lock of InMemoryTable. Requests it cannot serve locally, such as an unknown table or a
 * filter that SimpleFilterExpression cannot express, return Incapable or are passed to the base
 * provider so the engine can handle them. Each operation runs inside a SessionIOScope that reports
 * timing, byte and row counts when it completes. Tables are built whole by CreateTable or batch by
 * batch through InMemoryCreateTableWriter, and both paths add the artificial rowid$ key.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using Draritix.Data.Providers.InMemory;

namespace Draritix.Data;

/// <summary>
/// A query engine provider which stores tables in memory.
/// </summary>
public class InMemoryStorageProvider : GenericServiceDataProvider, IDdlProvider, IDmlProvider, IDdlStreamingProvider
{
    /// <summary>
    /// Returned by MainCatalog. The stored table names themselves carry no catalog or schema, and
    /// CreateTable, DropTable and the index methods reject a catalog or schema part.
    /// </summary>
    const string CATALOG = "InMemory";
    /// <summary>
    /// Raised by the estimated size of each table that is dropped or replaced. DropTable and
    /// RegisterDatabaseTable both update it under tableInfoLock, together with
    /// totalAllocatedMemoryBytes.
    /// </summary>
    private long totalFreeMemoryBytes;
    /// <summary>
    /// Raised by the same amount and at the same two places as totalFreeMemoryBytes.
    /// </summary>
    private long totalAllocatedMemoryBytes;

    /// <summary>
    /// Interval for cancellation checks in ApplySimpleFilter. The token is polled whenever the
    /// prepared-row index is a multiple of 4096, so at rows 0, 4096, 8192 and so on.
    /// </summary>
    private const int ARRAYPOOL_SIZE_LIMIT = 1024 * 4;

    /// <summary>
    /// Gets the session IO protocol.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="url">The URL.</param>
    /// <returns>The protocol of an in-memory Draritix SQL session.</returns>
    public override SessionIOProtocol GetSessionIOProtocol(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
      // The same protocol is returned for any owner, options and URL; none of the arguments is
      // read.
      return SessionIOProtocol.LocalMemory;
    }

    /// <summary>
    /// Guards only the database dictionary: lookups, additions, replacement, removal, clearing and
    /// enumeration. Row data inside each InMemoryTable is protected separately by that table's own
    /// read and write locks.
    /// </summary>
    private readonly object tableInfoLock = new object();

    /// <summary>
    /// Table registry keyed by the name without data container alias. OrdinalIgnoreCase makes
    /// 'Orders' and 'ORDERS' the same entry, so lookup, creation, replacement and drop all ignore
    /// case. ResetCache empties it completely.
    /// </summary>
    private Dictionary<string, InMemoryTable> database = new Dictionary<string, InMemoryTable>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    public InMemoryStorageProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
      )
      : base(owner, executionOptions, sqlExecutionStep
      )
    {
    }

    /// <summary>
    /// The main catalog.
    /// </summary>
    protected override string MainCatalog
    {
      get { return CATALOG; }
    }

    
    /// <summary>
    /// The main category for this provider.
    ///
    /// Providers from the same main category cannot be used within the same query at the moment.
    /// </summary>
    public override string MainCategory
    {
      get { return "Internal"; }
    }

    
    /// <summary>
    /// The name, for programming and such.
    /// </summary>
    public override string Name
    {
      get { return "InMemoryStorage"; }
    }

    
    /// <summary>
    /// The display name, for interactive user interfaces.
    /// </summary>
    public override string DisplayName
    {
      get { return "In-Memory"; }
    }


    /// <summary>
    /// The short name, for instance for DML prefix.
    /// </summary>
    public override string ShortName
    {
      get { return "inmem"; }
    }


    /// <summary>
    /// The abbreviation, mostly for backward compatibility.
    /// </summary>
    public override string Abbreviation
    {
      get { return "imy"; }
    }


    /// <summary>
    /// The description.
    /// </summary>
    public override string Description
    {
      get { return "{res:fenladex_inmem_provider_description_text}"; }
    }

    /// <summary>
    /// If available, the documentation URL.
    /// </summary>
    public override string? Documentation 
    { 
      get 
      { 
        return null; 
      }
    }


    /// <summary>
    /// The default user logon code for the connection.
    /// </summary>
    public override string? DefaultUserLogonCode 
    { 
      get 
      { 
        return null; 
      } 
    }


    /// <summary>
    /// The default password for the connection.
    /// </summary>
    public override string? DefaultPassword 
    { 
      get 
      { 
        return null; 
      } 
    }


    /// <summary>
    /// The visibility for user logon code.
    /// </summary>
    public override Editability UserLogonCodeMode 
    { 
      get 
      { 
        return Editability.Auto; 
      } 
    }

  /// <summary>
    /// The visibility for password.
    /// </summary>
    public override Editability PasswordMode 
    { 
      get 
      { 
        return Editability.Auto; 
      } 
    }

    /// <summary>
    /// The default connection guidID.
    /// </summary>
    public override Guid DefaultConnectionId
    {
      get 
      { 
        // A new Guid is parsed from the same constant text on every read, so every call returns an
        // equal value.
        return new Guid("A93E441A-48F8-45E3-A40E-CBAD50950835"); 
      }
    }


    /// <summary>
    /// The label for the user logon code, like 'Account'.
    ///
    /// This label is used in the driver wizard.
    /// </summary>
    public override string? UserLogOnCodeLabel 
    { 
      get 
      { 
        return null; 
      } 
    }


    /// <summary>
    /// The label for the password, like 'Password'.
    ///
    /// This label is used in the driver wizard.
    /// </summary>
    public override string? PasswordLabel 
    { 
      get 
      { 
        return null; 
      } 
    }


    /// <summary>
    /// The hint for the password, like 'Leave empty to be prompted.'.
    ///
    /// This hint is used in the driver wizard.
    /// </summary>
    public override string? PasswordHint 
    { 
      get 
      { 
        return null; 
      } 
    }


    /// <summary>
    /// The resource for the 16x16 icon.
    /// </summary>
    public override string? IconResourceName16 
    { 
      get 
      { 
        return null; 
      } 
    }

    /// <summary>
    /// The resource for the 32x32 icon.
    /// </summary>
    public override string? IconResourceName32 
    { 
      get 
      { 
        return null; 
      } 
    }


    /// <summary>
    /// The hint for the user logon code, like 'Enter your account name.'.
    ///
    /// This hint is used in the driver wizard.
    /// </summary>
    public override string? UserLogonCodeHint 
    { 
      get 
      { 
        return null; 
      } 
    }


    /// <summary>
    /// The URL for documentation.
    ///
    /// This URL is sometimes used to provide additional information for an exception thrown by the data provider.
    /// </summary>
    public override string? DocumentationURL
    {
      get
      {
        return null;
      }
    }


    /// <summary>
    /// The URL for instructions to download this provider's implementation.
    ///
    /// This URL is sometimes used to explain in which circumstances whis data provider may be used.
    ///
    /// This URL is also used in the driver wizard to download an implementation of the driver if it doesn't already exist.
    /// </summary>
    public override string? DownloadImplementationURL
    {
      get
      {
        return null;
      }
    }


    /// <summary>
    /// Indicates whether production use is allowed.
    /// </summary>
    public override bool IsProductionUseAllowed
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Indicates whether this provider can be used without payment to access data made public to the public.
    /// </summary>
    public override bool IsPublicDataSource
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Indicates whether this provider is using the community edition.
    /// </summary>
    public override bool IsCommunityEdition
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Indicates whether the maximum numebr of joins could be influenced.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Resets the cache(s) from the provider.
    ///
    /// Overriding is utterly dangerous so only use it when safeguarded by a mutex and proper notification.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    protected override void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // First relay to inherited (generic) cache.
      base.ResetCache(owner, executionOptions, sqlExecutionStep);

      // Then go local.
      bool isNotEmpty;
      // The count check and the Clear share one critical section, so isNotEmpty reflects exactly
      // what this call removed. A table registered just before the lock is cleared along with the
      // others, and one registered just after survives.
      lock (tableInfoLock)
      {
        isNotEmpty = database.Count > 0;

        if (isNotEmpty)
        {
          database.Clear();
        }
      }

      // The metadata reset runs outside tableInfoLock and only when tables were actually removed.
      // An already empty registry leaves the cached metadata as it is.
      if (isNotEmpty)
      {
        ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
      }
    }

    /// <summary>
    /// Performs the post-login actions.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Current execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="context">The context in which to open.</param>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context
      )
    {
      // The base post-login work runs first. The container id set below is read by the trace that
      // follows and later by FetchYieldUnfilteredInternal, which passes DataContainerId into
      // PartitionData.
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context
        );

      DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on InMemoryStorage provider.", "itgenisr060");

      // The factory returns the constant 'memory', so every opened session of this provider gets
      // the same data container id.
      SetDataContainerId(
        owner
        , executionOptions
        , () =>
          {
            return "memory";
          }
        );

      DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.", "itgenisr061");
    }


    /// <summary>
    /// Fetches unfiltered data from a data source.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">A description of the context in which this method is executed.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="entityFields">The list of required fields.</param>
    /// <param name="queryObject">The query object.</param>
    /// <param name="parameters">Bind parameter values.</param>
    /// <param name="fetchSingle">A flag indicating whether only the first row is relevant for the caller.</param>
    /// <param name="fetchCountFirst">A flag indicating whether total count inspection should occur before streaming the data.</param>
    /// <param name="pagingSteps">Number of steps to retrieve per batch, or zero to retrieve all data. Always ignored.</param>
    /// <param name="fetchCount">Flag for fetching the total row count.</param>
    /// <returns>Set of requested data.</returns>
    protected override (ActionResultStatus status, YieldedResultSet result) FetchYieldUnfilteredInternal(
      GlobalState owner
      , ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection? entityFields
      , QueryObject? queryObject
      , ParameterList? parameters
      , bool fetchSingle
      , bool fetchCountFirst
      , int pagingSteps
      , bool fetchCount
      )
    {
      // The fields are checked first because the qualified name used for licensing and for the
      // table lookup is derived from them.
      if (entityFields is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr021", "The list of fields to retrieve is missing.");

      string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

      // The licence error is raised only when the SqlSelect module is unlicensed and the selected
      // object also requires that licence. Either condition alone lets the fetch go ahead.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
          &&
          LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, fullQualifiedName))
      {
        throw new DraritixLicenceException(
          owner
          , executionOptions
          , "itgenlic303"
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic303_user_message")
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic303_hint")
          , naturalKey: fullQualifiedName
        );
      }

      // The stripped name is the dictionary key. Insert, delete, create and aggregates derive it
      // with the same helper, so every operation addresses a table the same way.
      string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(owner, executionOptions, fullQualifiedName);

      ActionResultStatus status;
      YieldedResultSet result;

      // The IO scope is opened before the lookup, so its StartedUtc marks the start of the
      // measured fetch. It is disposed in the finally block on every path.
      SessionIOScope sessionIOScope = BeginSessionIO(
        owner
        , executionOptions
        , sqlExecutionStep
        , "READ"
        , "Fetch"
        , null
        , null
        , tableNameWithoutAlias
        , parameters
      );


      try
      {
        // An unknown name is not an error here. The scope is discarded so nothing is recorded
        // under this provider, and the base implementation handles the fetch instead.
        if (!TryLookupTable(tableNameWithoutAlias, out var table))
        {
          sessionIOScope.Discard(owner, executionOptions);

          (status, result) = base.FetchYieldUnfilteredInternal(
            owner
            , executionOptions
            , sqlExecutionStep
            , entityFields
            , queryObject
            , parameters
            , fetchSingle
            , fetchCountFirst
            , pagingSteps
            , fetchCount
          );
        }
        else
        {
          (int maxResultSetWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

          // Generate filter predicate(s) or index-based resolution steps.
          (long n, long sizeBytes, IEnumerable<ISparseArray> dataAsLookup) = table.FilterData(
            owner
            , executionOptions
            , queryObject
          );

          // The result set wraps the rows chosen by table.FilterData. It is sized with the
          // provider's page size and the maximum number of partition workers from the execution
          // options.
          YieldedResultSet resultSet = new YieldedResultSet(
            owner
            , executionOptions
            , Manager
            , PageSize
            , maxResultSetWorkers
            );

          // The columns come from the stored table rather than from entityFields, so the result
          // carries every stored column of the table.
          resultSet.Fields = new DatabaseColumnDefinitionCollection(
            owner
            , executionOptions
            , table.Data.Fields
          );

          // All rows go into a single partition named DEFAULT. The enumerable returned by
          // FilterData is handed over through ToAsyncEnumerable instead of being collected into a
          // list here.
          resultSet.Data = new PartitionData[] { new PartitionData(
            owner
            , executionOptions
            , DataContainerId!
            , Abbreviation
            , "DEFAULT"
            , this
            , dataAsLookup.ToAsyncEnumerable()) };

          result = resultSet;

          status = ActionResultStatus.Successful;

          // Elapsed wall-clock time is split into a CPU share, using a global multiplier, and a
          // server IO share that takes the remainder. With a multiplier of 0.25, 8 ms becomes 2 ms
          // CPU and 6 ms server IO. Client IO is reported as zero.
          double durationMs0 = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
          double durationMsCpu = durationMs0 * BaseSystemHelper.DurationCpuMultiplierCpu;
          double durationMsServerIO = durationMs0 - durationMsCpu;
          double durationMsClientIO = 0;
        
          // Sent bytes are estimated from the table name string. Received bytes are the size
          // estimate that FilterData returned for the chosen rows.
          long sendBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias);
          long receivedBytes = sizeBytes;

          // The scope is completed as successful, with n as the row count alongside the byte
          // totals and the duration split.
          sessionIOScope.Complete(
            owner
            , executionOptions
            , durationMs0
            , durationMsCpu
            , durationMsServerIO
            , durationMsClientIO
            , true
            , null
            , null
            , null
            , null
            , receivedBytes
            , sendBytes
            , 1
            , n
            , true
            );
        }

        // Auditing runs for both the local path and the base-provider path. It comes after status
        // and result are set and before the scope is disposed.
        Manager.CompleteAudit(owner, executionOptions, result, this, null, entityFields?.GetFullQualifiedName(owner, executionOptions), "fetch");

        return (status, result);
      }
      finally
      {
        // Disposal happens whether the fetch completed, was discarded, or threw from the lookup,
        // the filter or the audit.
        sessionIOScope?.Dispose();
      }
    }


    /// <summary>
    /// Inserts new data.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="entityFields">Column information.</param>
    /// <param name="parameterList">Input parameters.</param>
    /// <param name="partitionCode">The non-standardized partition code. Always ignored by non-partitioned data providers.</param>
    /// <param name="identifiedBy">The table code.</param>
    /// <param name="attachTo">The attachment specification.</param>
    public override (ActionResultStatus actionResultStatus, InsertResponse? insertResponse) Insert(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields
      , ParameterList parameterList
      , string partitionCode
      , object identifiedBy
      , object attachTo
      )
    {
      #region Assertions

      if (entityFields is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr065", "Missing fields.");
      if (parameterList is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr066", "Missing parameter values.");
      // Unlike InsertReturnAffectedCount, this entry point also rejects an empty parameter list.
      if (!parameterList.Any()) throw new DraritixSystemException(owner, executionOptions, "itgenisr067", "The list with parameter values is empty.");

      // An insert needs the SqlInsert module for any table. The fetch check above, by contrast,
      // also depends on the object being read.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
      {
        throw new DraritixLicenceException(
          owner
          , executionOptions
          , "itgenlic302"
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic302_user_message")
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic302_hint")
          , naturalKey: entityFields.GetFullQualifiedName(owner, executionOptions)
        );
      }
      #endregion Assertions

      // The work is delegated and only the status is kept; the InsertResponse carrying the
      // generated rowid is not passed on from here. An Incapable status for an unknown table
      // passes through unchanged.
      return (
        InsertReturnAffectedCount(
          owner
          , executionOptions
          , sqlExecutionStep
          , entityFields
          , parameterList
          , partitionCode
          , identifiedBy
          , attachTo
        ).actionResultStatus,
        null
      );
    }


    /// <summary>
    /// Inserts new data, returning the number of affected rows.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="entityFields">Column information.</param>
    /// <param name="parameterList">Input parameters.</param>
    /// <param name="partitionCode">The non-standardized partition code. Always ignored by non-partitioned data providers.</param>
    /// <param name="identifiedBy">The table code.</param>
    /// <param name="attachTo">The attachment specification.</param>
    public override (ActionResultStatus actionResultStatus, InsertResponse? insertResponse) InsertReturnAffectedCount(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields
      , ParameterList parameterList
      , string partitionCode
      , object identifiedBy
      , object attachTo
      )
    {
      #region Assertions

      if (entityFields is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr013", "The list with entity fields is null.");
      if (parameterList is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr014", "The list with parameter values is null.");
      #endregion Assertions

      // The table name comes from entityFields, so the parameter names must match columns of that
      // stored table.
      string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(owner, executionOptions, entityFields.GetFullQualifiedName(owner, executionOptions));

      // An unknown table returns Incapable with an empty response of zero rows. Nothing is
      // written, and the engine decides how to proceed.
      if (!TryLookupTable(tableNameWithoutAlias, out var table))
      {
        // Unknown tables lead to a warning.
        return (ActionResultStatus.Incapable, new InsertResponse(null, 0, null));
      }

      /////
      /// From parameter values to typed arrays.
      ///

      var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      // The response starts at zero rows and receives the key and the count only after the append
      // has succeeded.
      InsertResponse response = new InsertResponse(null, 0, null);

      // The new row key is drawn from the table's own counter before the row is built and
      // validated.
      long rowId = table.NextId();

      DatabaseColumn? rowIdColumn = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "rowid$", true);

      // A table without a rowid$ column cannot take inserts. It raises itgenisr003 with the table
      // name.
      if (rowIdColumn is null) throw new ValidationException(owner, executionOptions, "itgenisr003", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr003_user_message_par1"), tableNameWithoutAlias));

      // Parameters may or may not have a value assigned to them, thus count for the number of used ones.
      int paramCount = parameterList.Count(c => c.Value is not null);

      // The pooled row is sized from the number of parameters that carry a non-null value and from
      // the table's column count. rowid$ and every parameter are then written at their own column
      // positions.
      ISparseArray sparseArrayInput = SparseArray.CreateWithPooling(owner, executionOptions, paramCount, table.Data.Fields.Count, sparseArrayPool);

      // The generated key goes into the rowid$ position of the new row before the parameter values
      // are copied.
      sparseArrayInput[rowIdColumn.Position] = rowId;

      foreach (var parameterValue in parameterList)
      {
        string columnName = parameterValue.Name;

        // Each parameter name must match a stored column. An unknown name aborts the insert with
        // itgenisr002 before anything reaches the table.
        DatabaseColumn? column = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true);

        if (column is null) throw new ValidationException(owner, executionOptions, "itgenisr002", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr002_user_message_par2"), columnName, tableNameWithoutAlias));

        // GetFieldValue receives the target column, and its result is stored at that column's
        // position as it is.
        object? valueTyped = parameterValue.GetFieldValue(owner, executionOptions, column);

        sparseArrayInput[column.Position] = valueTyped;
      }

      string? errorMsg = null;

      // CheckRow validates the complete row against the table definition in WriteOrThrow mode, so
      // a violating row throws here and the table is left untouched. Row index 0 is passed because
      // only one row is involved.
      SqlUtility.CheckRow(
        owner
        , executionOptions
        , sqlExecutionStep
        , Manager
        , sparseArrayInput
        , table.Data.Fields
        , 0
        , table.ObjectDefinition
        , errorMsg
        , true
        , "insert"
        , null
        , "itgenisr073"
        , SqlUtility.Rst004Mode.WriteOrThrow
        , false
        , false
        , false
        , false
        , false
        , true
      );

      //
      // Calculate delta size.
      //

      long deltaSize = sparseArrayInput.GetEstimateSizeBytes(owner, executionOptions);

      // The size estimate is taken before the lock. The append and both statistics updates happen
      // inside the same write-lock section, so the row and its counted size change together.
      using (table.AcquireWriteLock(owner, executionOptions))
      {
        table.AppendRowUnlocked(owner, executionOptions, sparseArrayInput);

        // The statistics are incremental: for example, 1,000 rows of 40,000 bytes become 1,001
        // rows and 40,000 bytes plus deltaSize.
        table.ObjectDefinition.EstimatedNumberOfRows = table.ObjectDefinition.EstimatedNumberOfRows + 1;
        table.ObjectDefinition.EstimatedSizeBytes = table.ObjectDefinition.EstimatedSizeBytes + deltaSize;
      }

      //////
      /// Return ROWID from storage engine insert.
      ///
      response.PrimaryKey = rowId;
      // RowsInserted goes from 0 to 1, while PrimaryKey carries the generated rowid back to the
      // caller.
      response.RowsInserted++;

      return (ActionResultStatus.Successful, response);
    }

    
    /// <summary>
    /// Inserts new data, returning the number of affected rows. 
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="fields">Column names.</param>
    /// <param name="inputResultSet">The set of delivers to insert. Ownership is NOT taken by this method, the caller must Dispose().</param>
    /// <param name="maxBatchSizeRows">The maximum number of rows to insert per batch. Set to null to use the configuration default.</param>
    /// <param name="partitionCode">The non-standardized partition code. Always ignored by non-partitioned data providers.</param>
    /// <param name="maxBatchRetryCount">The maximum number of retries to attempt for failed batches, not being a command abort. Set to zero to disable retrying, one to only retry once.</param>
    /// <param name="retryBatchIntervalMs">The number of milliseconds to wait before a retry.</param>
    /// <param name="retryMaxBatchAcceptableFailedRows">If a batch failed due to command abort, this value specifies the minimum number of processed rows to retry again additionally to <paramref name="maxBatchRetryCount"/>. Set to zero to disable.</param>
    /// <returns>The action result status and the response.</returns>
    public override (ActionResultStatus ResultStatus, InsertResponse? InsertResponse) InsertBulk(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection fields
      , ResultSet inputResultSet
      , long? maxBatchSizeRows
      , string partitionCode
      , int maxBatchRetryCount
      , int retryBatchIntervalMs
      , long retryMaxBatchAcceptableFailedRows
      )
    {
      // The licence check comes before the null checks, which is why the natural key is built with
      // fields?.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
      {
        throw new DraritixLicenceException(
          owner
          , executionOptions
          , "itgenlic772"
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic772_user_message")
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic772_hint")
          , naturalKey: fields?.GetFullQualifiedName(owner, executionOptions)
        );
      }
      #region Assertions

      if (fields is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr024", "The list with entity fields is null.");
      if (inputResultSet is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr025", "The input result set is null.");

      #endregion Assertions

      // The target table is named by fields; inputResultSet only supplies the rows and their own
      // column names.
      string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(owner, executionOptions, fields.GetFullQualifiedName(owner, executionOptions));

      string? errorMsg = null;

      /////
      /// From parameter values to typed arrays.
      ///

      if (!TryLookupTable(tableNameWithoutAlias, out var table))
      {
        // Unknown tables destined for warnings.
        return (ActionResultStatus.Incapable, new InsertResponse(null, 0, null));
      }

      var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      DatabaseColumn? rowIdColumn = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "rowid$", true);

      if (rowIdColumn is null) throw new ValidationException(owner, executionOptions, "itgenisr027", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr027_user_message_par1"), tableNameWithoutAlias));

      // With no input rows, no row work is done and an empty successful response is returned,
      // although the table still had to exist.
      int arrayLength = inputResultSet.Data.Count;

      InsertResponse response = new InsertResponse(null, 0, null);

      if (arrayLength > 0)
      {
        // rowIndex counts the rows fully appended so far. It is also the row position passed to
        // CheckRow and the value stored in the exception data on failure.
        int rowIndex = 0;

        try
        {
          foreach (var row in inputResultSet.Data)
          {
            // Capacity for the values used in the input row plus one extra slot for rowid$.
            int paramCount = row.UsedIndexesCount + 1;

            ISparseArray sparseArrayInput = SparseArray.CreateWithPooling(owner, executionOptions, paramCount, table.Data.Fields.Count, sparseArrayPool);

            // Only positions that are set in the input row are copied. Each is mapped by column
            // name from the input fields to the table's position, so the input's column order may
            // differ from the table's.
            foreach (int position in row.GetUsedPositions())
            {
              string columnName = inputResultSet.Fields[position].Name;

              DatabaseColumn? column = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true);

              // An input column without a matching stored column stops the bulk insert with
              // itgenisr026 at the current row.
              if (column is null) throw new ValidationException(owner, executionOptions, "itgenisr026", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr026_user_message_par2"), columnName, tableNameWithoutAlias));

              object? largeArrayValue = row[position];
              sparseArrayInput[column.Position] = largeArrayValue;
            }

            // Each row gets a fresh key from the table counter. It is written after the copied
            // values, so any input value at the rowid$ position is overwritten.
            long rowId = table.NextId();
            sparseArrayInput[rowIdColumn.Position] = rowId;

            // Each row is validated just before its append. A failing row throws, so the rows
            // before it stay inserted and the later ones are not attempted.
            SqlUtility.CheckRow(
              owner
              , executionOptions
              , sqlExecutionStep
              , Manager
              , sparseArrayInput
              , table.Data.Fields
              , rowIndex
              , table.ObjectDefinition
              , errorMsg
              , true
              , "insert"
              , null
              , "itgenisr074"
              , SqlUtility.Rst004Mode.WriteOrThrow
              , false
              , false
              , false
              , false
              , false
              , true
            );

            //
            // Calculate delta size.
            //
            long deltaSize = sparseArrayInput.GetEstimateSizeBytes(owner, executionOptions);

            // The write lock is taken per row rather than for the whole input, so other readers
            // and writers can run between the rows of a large insert.
            using (table.AcquireWriteLock(owner, executionOptions))
            {
              table.AppendRowUnlocked(owner, executionOptions, sparseArrayInput);

              table.ObjectDefinition.EstimatedNumberOfRows = table.ObjectDefinition.EstimatedNumberOfRows + 1;
              table.ObjectDefinition.EstimatedSizeBytes = table.ObjectDefinition.EstimatedSizeBytes + deltaSize;
            }

            rowIndex++;

            // Progress is traced after every 10,000th row, when rowIndex reaches 10000, 20000 and
            // so on. The increment comes first, so the first row never triggers it.
            if (rowIndex % 10000 == 0)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Large insert in-progress on in-memory table '{tableNameWithoutAlias}': inserted {rowIndex:N0} rows.", "itgenisr050", rowCount: rowIndex, objectName: tableNameWithoutAlias);
            }

            response.RowsInserted++;
          }
        }
        catch (Exception e)
        {
          // Both keys receive the same value, the number of rows already appended, which is also
          // the zero-based index of the failing row. A failure on the fourth row stores 3 twice,
          // unless the exception already carries these keys.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-failed-row-index", rowIndex);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-rows-applied", rowIndex);

          throw;
        }

        // The trace reports the input count and the table's new total. For example, 500 rows into
        // a table of 1,000 reports 1,500 rows.
        DraritixTrace.WriteLine(owner, executionOptions, $"Inserted {inputResultSet.Data.Count:N0} rows into the in-memory table '{tableNameWithoutAlias}' with now {table.Data.Data.Count:N0} rows.", "itgenisr051", rowCount: inputResultSet.Data.Count, objectName: tableNameWithoutAlias);
      }

      return (ActionResultStatus.Successful, response);
    }

    /// <summary>
    /// Ensures a table exists (at the proper column ordering).
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="nonStandardizedPartitionCode">The non-standardized partition code.</param>
    /// <param name="table">The necessary table specification.</param>
    /// <param name="preferredSqlDdlPerBatch">Preferred number of SQL DDL per transaction in partial commit mode.</param>
    public override ActionResultStatus EnsureTableExists(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , string nonStandardizedPartitionCode
        , TableSpecification table
        , int preferredSqlDdlPerBatch
        )
    {
      // Creating a table is licensed under the SqlInsert module. The check comes before the null
      // check, hence table?.Name.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
      {
        throw new DraritixLicenceException(
          owner
          , executionOptions
          , "itgenisr037"
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr037_user_message")
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr037_hint")
          , naturalKey: table?.Name
        );
      }
      #region Assertions

      if (table is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr038", "The table specification is null.");

      // This value is only checked to be at least 1; a value of 0 raises itgenisr040.
      if (preferredSqlDdlPerBatch < 1)
        throw new DraritixSystemException(owner, executionOptions, "itgenisr040", "Maximum SQL DDL pre batch must be a positive.",
          $"Choose a value different from {preferredSqlDdlPerBatch:N0}.");

      #endregion Assertions

      // table.Check validates the specification against this provider before any name is derived
      // from it.
      table.Check(owner, executionOptions, this);

      string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(owner, executionOptions, table.Name);

      // The container-qualified name is stored on the new table, while the stripped name remains
      // the dictionary key.
      string tableNameDataContainer = ObjectSpecification.Parse(owner, executionOptions, tableNameWithoutAlias).GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      try
      {
        // Fast path: an existing table with the same name, in any casing, counts as success, and
        // its columns are not compared with the specification.
        if (TryLookupTable(tableNameWithoutAlias, out var _))
        {
          return ActionResultStatus.Successful;
        }

        // An empty result set holds the requested columns, and its size estimate becomes the
        // table's initial estimated size.
        ResultSet resultSet = new ResultSet(owner, executionOptions, Manager, "itgenisr072");

        // Initialize estimated size of an empty result set.
        long estimatedDeltaSizeBytes = resultSet.GetEstimateSizeBytes(owner, executionOptions);

        // Set fields.
        resultSet.Fields = new DatabaseColumnDefinitionCollection(
              owner
            , executionOptions
            , table.Columns.Select(c => new DatabaseColumn(owner, executionOptions, c.Name, c.DotnetDataType)));

        // The table object is built outside tableInfoLock; only the registration below is locked.
        // Its row count comes from the empty result set, which is 0.
        InMemoryTable databaseTable = new InMemoryTable(
          owner
          , executionOptions
          , Manager
          , null
          , null
          , tableNameWithoutAlias
          , resultSet
          , "table"
          , null
          , tableNameDataContainer
          , "rowid$"
          , table.Documentation
          , null, null
          , DateTime.UtcNow
          , DateTime.UtcNow
          , resultSet.Data.Count
          , estimatedDeltaSizeBytes
          , true
          , true
          , true
          , true
          , null
          , null
          , true
          , false,
           null
          , GenericProvider.STATIC_AVG_LATENCY_MS
          , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
          , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
          , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
          , 0L
          , null
        );

        // Second check under the lock: if another caller registered the name after the fast-path
        // lookup, the table just built is dropped and success is returned without a metadata
        // reset.
        lock (tableInfoLock)
        {
          if (database.ContainsKey(tableNameWithoutAlias))
          {
            return ActionResultStatus.Successful;
          }

          database.AddSafe(owner, executionOptions, tableNameWithoutAlias, databaseTable);
        }

        // The context names the action and the table for the metadata reset that follows.
        EventContext context = new EventContext()
        {
          ActionName = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_ensure_table_exists")
          , TableName = tableNameWithoutAlias
          , DataContainerAlias = DataContainerAlias
          , ProviderName = Name
        };

        // The reset happens after the table is in the dictionary, so metadata built later through
        // RegisterDataContainerMetadata includes it.
        ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, context);
      }
      catch (Exception e)
      {
        // Any failure inside the try, such as from the name parsing, the constructor or the reset,
        // is wrapped as itgenisr039 naming the table, with the original as inner exception.
        throw new Draritix.Basics.ValidationException(
           owner
          , executionOptions
          , "itgenisr039"
          , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr039_user_message_par1"), table.Name)
          , null
          , null
          , table.Context
          , e
        );
      }

      return ActionResultStatus.Successful;
    }


    /// <summary>
    /// Applies an UPDATE directly to the stored rows when the WHERE clause fits
    /// SimpleFilterExpression, and returns the number of updated rows. An unknown table or an
    /// unsupported filter returns Incapable with 0, so the engine performs the update itself.
    /// sourceContext is not read.
    /// </summary>
    public override (ActionResultStatus ResultStatus, long RowCount) Update(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , EntityFieldCollection entityFields
        , QueryObject queryObject
        , ParameterList parameterList
        , ResultSet? sourceContext
        )
    {
      #region Assertions

      if (entityFields is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr015", "The list with entity fields is null.");
      if (parameterList is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr017", "The list with values is null.");

      #endregion Assertions

      string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

        // The SqlUpdate licence is required for any table and is checked before the metadata
        // lookup.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
        {
          throw new DraritixLicenceException(
            owner
            , executionOptions
            , "itgenlic315"
            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic315_user_message")
            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic315_hint")
            , naturalKey: fullQualifiedName
          );
        }

      // The table is first resolved through the container metadata. An object unknown there
      // returns Incapable before the dictionary is consulted.
      ObjectDefinition? objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);


      if (objectDefinition is null)
      {
        return (ActionResultStatus.Incapable, 0);
      }


      // The definition's qualified name is used, falling back to the requested name when it is
      // null or empty. itgenisr029 follows only when both are empty.
      string tableNameWithoutAlias = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep).IfNullOrEmpty(fullQualifiedName);

      if (string.IsNullOrEmpty(tableNameWithoutAlias))
      {
        throw new DraritixSystemException(
          owner
          , executionOptions
          , "itgenisr029"
          , $"Call safe table name missing in object definition for '{fullQualifiedName}'."
        );
      }

      // Even with a definition found in the metadata, a missing dictionary entry under that name
      // also returns Incapable.
      if (!TryLookupTable(tableNameWithoutAlias, out var table))
      {
        // Table doesn't exist, return unknown status code and finish call.
        return (ActionResultStatus.Incapable, 0);
      }

      // TryCreate returns null, with an explanation in remarks, when the filter goes beyond what
      // the in-memory matcher handles.
      var simpleFilterExpression = SimpleFilterExpression.TryCreate(
        owner
        , executionOptions
        , Manager
        , table.ObjectDefinition
        , table.Data.Fields
        , queryObject
        , out var remarks
      );

      if (simpleFilterExpression is null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Update of the in-memory table '{tableNameWithoutAlias}' is left to the engine: {remarks}.", "itgenisr100", objectName: tableNameWithoutAlias);

        return (ActionResultStatus.Incapable, 0);
      }

      // Declared before the scope so the finally block can report the count reached, which stays 0
      // when the update fails.
      long updatedCount = 0;
      string? errorMsg = null;
      string? errorMsgCode = null;

      using SessionIOScope sessionIOScope = BeginSessionIO(
        owner
        , executionOptions
        , sqlExecutionStep
        , "WRITE"
        , "Update"
        , null
        , objectDefinition
        , tableNameWithoutAlias
        , parameterList
      );

      // Errors in the rowid$ lookup or in ApplySimpleFilter are both annotated and recorded on the
      // scope by the catch below.
      try
      {
          /////
          /// From parameter values to typed array.
          ///
          DatabaseColumn rowIdColumn = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "rowid$", true)
            ?? throw new ValidationException(owner, executionOptions, "itgenisr005", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr005_user_message_par1"), tableNameWithoutAlias));

          // Matching, preparation and replacement of all affected rows happen inside one
          // write-lock section.
          using (table.AcquireWriteLock(owner, executionOptions))
          {
            updatedCount = ApplySimpleFilter(
              owner
              , executionOptions
              , table
              , simpleFilterExpression
              , rowIdColumn.Position
              , parameterList
              , tableNameWithoutAlias
              , fullQualifiedName
            );
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Updated {updatedCount:N0} rows of the in-memory table '{tableNameWithoutAlias}' with {table.Data.Data.Count:N0} rows.", "itgenisr052", rowCount: updatedCount, objectName: tableNameWithoutAlias);
      }
      catch (Exception e)
      {
        // Context is added to the exception before it is rethrown. AddOrKeep leaves alone any
        // value that an inner layer has already set under the same key.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-table-name", tableNameWithoutAlias);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-filter", queryObject?.ToString());
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-rows-updated", updatedCount);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-parameter-values", parameterList.ToString());

        // Captured so that the finally block reports failure: Complete is told the call succeeded
        // only when errorMsg stays null or empty.
        errorMsg = e.GetAllMessages(owner, executionOptions);
        errorMsgCode = e.GetMessageCode(owner, executionOptions, "itgenisr070");

        throw;
      }
      finally
      {
        // Same duration split as in the fetch. Received bytes are 0 because an update returns no
        // rows.
        double durationMs0 = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
        double durationMsCpu = durationMs0 * BaseSystemHelper.DurationCpuMultiplierCpu;
        double durationMsServerIO = durationMs0 - durationMsCpu;
        double durationMsClientIO = 0;

        long sendBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias);
        long receivedBytes = 0;

        sessionIOScope.Complete(
          owner
          , executionOptions
          , durationMs0
          , durationMsCpu
          , durationMsServerIO
          , durationMsClientIO
          , string.IsNullOrEmpty(errorMsg)
          , null
          , errorMsg
          , errorMsgCode
          , null
          , receivedBytes
          , sendBytes
          , 1
          , updatedCount
          );
      }
      // Reached only when no exception was thrown; the updated count is the number of matched
      // rows.
      return (ActionResultStatus.Successful, updatedCount);
    }


    /// <summary>
    /// Delete from source.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="entityFields">Field definitions.</param>
    /// <param name="queryObject">Filter specification.</param>
    public override (ActionResultStatus ResultStatus, long RowCount) Delete(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields
      , QueryObject queryObject
      )
    {
      #region Assertions

      if (entityFields is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr019", "The list with entity fields is null.");

      #endregion Assertions

      string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

        // The SqlDelete licence is required for any table and is checked before the table lookup.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDelete"))
        {
          throw new DraritixLicenceException(
            owner
            , executionOptions
            , "itgenlic320"
            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic320_user_message")
            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic320_hint")
            , naturalKey: fullQualifiedName
          );
        }

      string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(owner, executionOptions, fullQualifiedName);


      // Unlike Update, Delete goes straight to the dictionary without consulting the container
      // metadata first.
      if (!TryLookupTable(tableNameWithoutAlias, out var table))
      {
        // Table doesn't exist, return unknown status code and finish call.
        return (ActionResultStatus.Incapable, 0);
      }

      var simpleFilterExpression = SimpleFilterExpression.TryCreate(
        owner
        , executionOptions
        , Manager
        , table.ObjectDefinition
        , table.Data.Fields
        , queryObject
        , out var remarks
      );
      
      // An unsupported filter is traced with the remarks and left to the engine through Incapable.
      if (simpleFilterExpression is null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Delete from the in-memory table '{tableNameWithoutAlias}' is left to the engine: {remarks}.", "itgenisr101", objectName: tableNameWithoutAlias);

        return (ActionResultStatus.Incapable, 0);
      }

      string? errorMsg = null;
      string? errorMsgCode = null;
      // Declared before the scope so the finally block reports the number of deleted rows, which
      // stays 0 on failure.
      long deleteRowCount = 0;
      using SessionIOScope sessionIOScope = BeginSessionIO(
        owner
        , executionOptions
        , sqlExecutionStep
        , "WRITE"
        , "Delete"
        , null
        , null
        , tableNameWithoutAlias
      );

      try
      {
          // A table without rowid$ raises itgenisr009 inside the try, so the failure is also
          // recorded on the scope.
          DatabaseColumn rowIdColumn = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "rowid$", true)
          ?? throw new ValidationException(owner, executionOptions, "itgenisr009", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr009_user_message_par1"), tableNameWithoutAlias));

          using (table.AcquireWriteLock(owner, executionOptions))
          {
            // A filter that covers all rows empties the table in one call and sets both statistics
            // to zero rather than subtracting from them.
            if (simpleFilterExpression.AllRows)
            {
              deleteRowCount = table.DeleteAllRowsUnlocked();
              table.ObjectDefinition.EstimatedNumberOfRows = 0;
              table.ObjectDefinition.EstimatedSizeBytes = 0L;
            }
            else
            {
              // The matching row positions are computed and then removed together.
              // DeleteRowsAtUnlocked returns the bytes freed, which are subtracted: 10 rows of
              // 5,000 bytes minus 3 matches of 1,200 bytes leaves 7 rows and 3,800 bytes.
              var matchingIndexes = table.GetMatchingRowIndexesUnlocked(owner, executionOptions, simpleFilterExpression, rowIdColumn.Position);

              long deltaSizeBytes = table.DeleteRowsAtUnlocked(owner, executionOptions, matchingIndexes);

              deleteRowCount = matchingIndexes.Count;
              table.ObjectDefinition.EstimatedNumberOfRows = table.ObjectDefinition.EstimatedNumberOfRows - deleteRowCount;
              table.ObjectDefinition.EstimatedSizeBytes = table.ObjectDefinition.EstimatedSizeBytes - deltaSizeBytes;
            }
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Deleted {deleteRowCount:N0} rows of the in-memory table '{tableNameWithoutAlias}' with {table.Data.Data.Count:N0} rows.", "itgenisr053", rowCount: deleteRowCount, objectName: tableNameWithoutAlias);
      }
      catch (Exception e)
      {
        // Recorded so that the finally block reports the failure with its message code, using
        // itgenisr071 as the fallback code.
        errorMsg = e.GetAllMessages(owner, executionOptions);
        errorMsgCode = e.GetMessageCode(owner, executionOptions, "itgenisr071");

        throw;
      }
      finally
      {
        // Same duration split as Update, with 0 received bytes and the deleted row count.
        double durationMs0 = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
        double durationMsCpu = durationMs0 * BaseSystemHelper.DurationCpuMultiplierCpu;
        double durationMsServerIO = durationMs0 - durationMsCpu;
        double durationMsClientIO = 0;

        long sendBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias);
        long receivedBytes = 0;

        sessionIOScope.Complete(
          owner
          , executionOptions
          , durationMs0
          , durationMsCpu
          , durationMsServerIO
          , durationMsClientIO
          , string.IsNullOrEmpty(errorMsg)
          , null
          , errorMsg
          , errorMsgCode
          , null
          , receivedBytes
          , sendBytes
          , 1
          , deleteRowCount
          );
      }

      return (ActionResultStatus.Successful, deleteRowCount);
    }


    /// <summary>
    /// Indicates whether this data container exposes a static or dynamic data model.
    /// </summary>
    public override bool IsDataModelStatic
    {
      get
      {
        return false;
      }
    }


    /// <summary>
    /// Registers a single data container in the data container metadata. Forced in-place in the provided metadata.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="connection">The connection to use.</param>
    /// <param name="dataContainerMetadata">The data container metadata.</param>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata
      )
    {
      // The base metadata is registered first, and then each stored table's ObjectDefinition is
      // added in place under its qualified name.
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata
        );

      // The lock keeps the dictionary stable while it is enumerated, so a concurrent create or
      // drop waits until this registration finishes.
      lock (tableInfoLock)
      {
        foreach (var tableResultSetPair in database.Values)
        {
          ObjectDefinition table = tableResultSetPair.ObjectDefinition;

          dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), table);
        }
      }
    }

    /// <summary>
    /// Gets object metadata.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Current execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="objectName">Name of the object for which the metadata is requested. Cannot be null.</param>
    /// <param name="raiseErrorIfNotFound">Flag to generate an appropriate error message if the table is not available. Returns dealt with.</param>
    /// <returns>The action result status and generated metadata for the object. Status 'TableUnknown' for unavailable object and establishments.</returns>
    public override (ActionResultStatus, DataContainerColumnMetadata?, string?, string?, string?) GetObjectMetadata(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , string objectName
      , bool raiseErrorIfNotFound
      )
    {
      // An empty name is treated as a caller error rather than as an unknown table.
      if (string.IsNullOrEmpty(objectName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr030", "The table name is missing.");

      try
      {
        // For a name that does not parse, or has no object part, the unknown-table helper is
        // called when raiseErrorIfNotFound is set; otherwise Incapable is returned.
        if (!ObjectSpecification.TryParse(owner, executionOptions, objectName, out var objectSpecification) || string.IsNullOrEmpty(objectSpecification.ObjectName))
        {
          if (raiseErrorIfNotFound)
          {
            ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, objectName);
          }
          else
          {
            return (ActionResultStatus.Incapable, null, null, null, null);
          }
        }

        // A name that parses but is not registered returns Incapable, whatever
        // raiseErrorIfNotFound says.
        if (!TryLookupTable(objectSpecification.ObjectName, out var table))
        {
          return (ActionResultStatus.Incapable, null, null, null, null);
        }

        ObjectDefinition objectDefinition = table.ObjectDefinition;

        DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // Column metadata is filled lazily. When the definition has no fields yet, clones of the
        // stored columns are added under the table's write lock, and the count is checked again
        // inside so two callers do not both add them.
        if (fields.Count == 0)
        {
          using (table.AcquireWriteLock(owner, executionOptions))
          {
            if (fields.Count == 0)
            {
              fields.AddRange(owner, executionOptions, table.Data.Fields.Select(c => c.Clone(owner, executionOptions)));
            }
          }
        }

        // A fresh metadata holder carries just this table's definition, keyed by its table name.
        DataContainerColumnMetadata metadata = new DataContainerColumnMetadata();

        metadata.AddSafe(owner, executionOptions, table.TableName, objectDefinition);

        return (ActionResultStatus.Successful, metadata, null, null, null);
      }
      catch (Exception e)
      {
        // The requested name is attached to any exception for diagnosis before it is rethrown.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-get-object-metadata-full-qualified-name", objectName);

        throw;
      }
    }


    /// <summary>
    /// Gets object metadata.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Current execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="objectSpecification">The specification of the object for which the metadata is requested.</param>
    /// <param name="raiseErrorIfNotFound">Flag to generate an appropriate error message if the table is not available. Returns dealt with.</param>
    /// <returns>The action result status and generated metadata for the object. Status 'TableUnknown' for unavailable object and establishments.</returns>
    public override (ActionResultStatus, DataContainerColumnMetadata?, string?, string?, string?) GetObjectMetadata(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , ObjectSpecification objectSpecification
      , bool raiseErrorIfNotFound
      )
    {
      if (objectSpecification is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr043", "Missing object specification.");

      if (string.IsNullOrEmpty(objectSpecification.ObjectName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr031", "The table name is missing.");
      // Catalog and schema parts are rejected with SQL errors, since the dictionary is keyed by
      // the object name alone.
      if (!string.IsNullOrEmpty(objectSpecification.CatalogName)) throw new DraritixSqlException(owner, executionOptions, "itgenisr032", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr032_user_message"));
      if (!string.IsNullOrEmpty(objectSpecification.SchemaName)) throw new DraritixSqlException(owner, executionOptions, "itgenisr033", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr033_user_message"));

      try
      {
        // On a miss, the flag chooses between throwing with suggestions and returning the error
        // texts to the caller.
        if (!TryLookupTable(objectSpecification.ObjectName, out var table))
        {
          if (raiseErrorIfNotFound)
          {
            /////
            /// Take care of suggestions.
            ///
            /// From Driver.GetObjectMetadata(..., string selectOrModifyCatalogTableName)
            ///
            try
            {
              // The container metadata supplies the suggestions. With no metadata, or zero
              // entries, the generic unknown-table error helper is called.
              var dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

              if (dataContainerMetadata is null || dataContainerMetadata.Count == 0) ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, objectSpecification.ObjectName);

              // Moved main message to user message if multiple relevant objects are available to avoid intermediate redundant technical messages.
              if (dataContainerMetadata!.Count > 1)
              {
                // With more than one known object, all qualified names are sorted and listed in
                // the hint of itgenisr049. An unknown 'ordrs' beside tables B and A yields the
                // list 'A, B'.
                string[] availableTables = dataContainerMetadata
                  .Select(c => c.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)!)
                  .ToArray();

                // Sort alphabetically.
                Array.Sort(availableTables);

                string availableTablesStripped = StringifyFormat.JoinNull(", ", availableTables);
                string mainMessage = StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_isr034_msg_par1"), objectSpecification.ObjectName);
                string mainSuggestion = string.IsNullOrEmpty(availableTablesStripped)
                  ? string.Empty
                  : StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_tip_par1"), availableTablesStripped
                );

                throw new ValidationException(owner, executionOptions, "itgenisr049", mainMessage, mainSuggestion, tableName: objectSpecification.ObjectName);
              }
            }
            catch (Exception ex)
            {
              // Any exception raised while building the suggestion, including the itgenisr049
              // thrown just above, gets the provider properties added before it propagates.
              AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

              throw;
            }

            // Reached when the block above does not throw, for instance with exactly one known
            // object. It raises itgenisr034 with the requested qualified name.
            throw new DraritixSqlException(owner, executionOptions, "itgenisr034", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr034_user_message_par1"), objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
          }
          else
          {
            // Without raising, the error texts are still produced and returned along with a
            // Successful status and null metadata, leaving the caller to decide how to surface
            // them.
            var result = GetErrorForUnknownTable(
              owner,
              executionOptions,
              sqlExecutionStep,
              objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
              false
            );

            return (ActionResultStatus.Successful, null, result.Item1, result.Item2, result.Item3);
          }
        }

        ObjectDefinition objectDefinition = table.ObjectDefinition;

        DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // Add stored fields to the object definition if they don't exist already.
        if (fields.Count == 0)
        {
          // Same double-checked lazy fill of cloned columns as in the string overload.
          using (table.AcquireWriteLock(owner, executionOptions))
          {
            if (fields.Count == 0)
            {
              fields.AddRange(
                owner, executionOptions
                , table.Data.Fields.Select(c => c.Clone(owner, executionOptions))
              );
            }
          }
        }

      DataContainerColumnMetadata metadata = new DataContainerColumnMetadata();

      metadata.AddSafe(owner, executionOptions, table.TableName, objectDefinition);

      return (ActionResultStatus.Successful, metadata, null, null, null);
    }
      catch (Exception e)
      {
        // The qualified name of the specification is attached to the exception before it is
        // rethrown.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-get-object-metadata-full-qualified-name", objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

        throw;
      }
    }


    /// <summary>
    /// Creates a new table.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="applicationCode">The application code. Mostly for error messages.</param>
    /// <param name="nonStandardizedPartitionCode">The non-standardized partition code.</param>
    /// <param name="catalogName">The catalog name to put the table in.</param>
    /// <param name="schemaName">The schema name to put the table in.</param>
    /// <param name="tableNameWithoutAlias">Name for the table.</param>
    /// <param name="tableCode">The table code.</param>
    /// <param name="resultSet">The fields and (optionally initial) data.</param>
    /// <param name="maxBatchSizeRows">The maximum number of rows to insert per batch. Set to null to use the configuration default.</param>
    /// <param name="maxBatchRetryCount">The maximum number of retries to attempt for failed batches, not being a command abort. Set to zero to disable retrying, one to only retry once.</param>
    /// <param name="retryBatchIntervalMs">The number of milliseconds to wait before a retry.</param>
    /// <param name="retryMaxBatchAcceptableFailedRows">If a batch failed due to command abort, this value specifies the minimum number of processed rows to retry again additionally to <paramref name="maxBatchRetryCount"/>. Set to zero to disable.</param>
    /// <param name="documentation">The documentation.</param>
    /// <returns>The number of created tables, typically one.</returns>
    public override (ActionResultStatus, long) CreateTable(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , string? applicationCode
      , string nonStandardizedPartitionCode
      , string? catalogName
      , string? schemaName
      , string tableNameWithoutAlias
      , string? tableCode
      , ResultSet resultSet
      , long? maxBatchSizeRows
      , int maxBatchRetryCount
      , int retryBatchIntervalMs
      , long retryMaxBatchAcceptableFailedRows
      , string? documentation
      )
    {
      #region Assertions

      // Table names here are plain object names; a catalog or schema part is refused by the next
      // two checks.
      if (string.IsNullOrEmpty(tableNameWithoutAlias)) throw new DraritixSystemException(owner, executionOptions, "itgenisr035", "Table name missing.");
      if (!string.IsNullOrEmpty(catalogName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr054", "There is no catalog support on the " + Name + " driver.", tableName: catalogName);
      if (!string.IsNullOrEmpty(schemaName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr055", "There is no schema support on the " + Name + " driver.", tableName: schemaName);

      if (resultSet is null)
      {
        throw new DraritixSystemException(
          owner
          , executionOptions
          , "itgenisr028"
          , "Result set is null."
        );
      }

      if (resultSet.Fields is null) throw new DraritixSystemException(owner, executionOptions, "itgenisr036", "Result set fields missing.");

      // A null limit means the configured default, and any given limit must be at least 1.
      if (maxBatchSizeRows != null && maxBatchSizeRows < 1)
      {
        throw new DraritixSystemException(
          owner
          , executionOptions
          , "itgenisr048"
          , "The maximum bulk insert batch size must be a positive number."
        );
      }
      #endregion Assertions

      try
      {
        // An existing name, in any casing, is refused with its row count and creation time in the
        // message. The outer catch then wraps this as a create failure.
        if (TryLookupTable(tableNameWithoutAlias, out var existing))
        {
          throw new ValidationException(
            owner
            , executionOptions
            , "itgenisr011"
            , StringifyFormat.FormatSafe(
                ((ITranslator)Helpers.Translations)
                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr011_user_message_par3")
              , tableNameWithoutAlias, existing.Data.Data.Count, existing.ObjectDefinition.CreationDateUtc
              ));
        }

        string? errorMsg = null;
        string? errorMsgCode = null;
        long rowCountTotal = 0;
        // Stays 0 if the failure comes before CreateTableRegister, in which case the finally block
        // reports only the estimate based on the name.
        long deltaSizeBytes = 0;
        using SessionIOScope sessionIOScope = BeginSessionIO(
          owner
          , executionOptions
          , sqlExecutionStep
          , "WRITE"
          , "Create table"
          , null
          , null
          , tableNameWithoutAlias
        );

        try
        {
          (ResultSet resultSetNew, int rowIdColumnPosition, bool rowIdColumnsMustBeAdded) = CreateTableAddRowIdColumn(owner, executionOptions, resultSet.Fields);

          // Row ids are assigned as 0, 1, 2 and so on in input order. Any rowid$ values already in
          // the input are overwritten at their position.
          long rowIndex = 0;

          foreach (var row in resultSet.Data)
          {
            resultSetNew.Data.Add(CopyRowAddRowId(owner, executionOptions, row, rowIdColumnPosition, rowIdColumnsMustBeAdded, rowIndex));
            rowIndex++;
          }

          InMemoryTable databaseTable;
          (databaseTable, deltaSizeBytes) = CreateTableRegister(owner, executionOptions, sqlExecutionStep, tableNameWithoutAlias, tableCode, resultSetNew, rowIndex, documentation);

          rowCountTotal = resultSetNew.Data.Count;

          // The table is registered with replaceExisting false, so a table created by another
          // caller since the lookup above makes this throw itgenisr084.
          RegisterDatabaseTable(owner, executionOptions, sqlExecutionStep, tableNameWithoutAlias, databaseTable, false);

          return (ActionResultStatus.Successful, (long)resultSetNew.Data.Count);
        }
        catch (Exception e)
        {
          errorMsg = e.GetAllMessages(owner, executionOptions);
          errorMsgCode = e.GetMessageCode(owner, executionOptions, "itgenisr068");

          throw;
        }
        finally
        {
          // Add size of ResultSet data; size of metadata is very limited and not incorporated in result size statistic.
          long sizeBytes = deltaSizeBytes + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias);

          // Completion reports the row count and, as sent bytes, the table's estimated size plus
          // the name estimate, on success and on failure alike.
          CreateTableComplete(owner, executionOptions, sessionIOScope, errorMsg, errorMsgCode, sizeBytes, rowCountTotal);
        }
      }
      catch (Exception e)
      {
        // Every failure, validation errors included, is wrapped by CreateTableCreateFailure with
        // the application code and the table name attached.
        throw CreateTableCreateFailure(owner, executionOptions, e, applicationCode, tableNameWithoutAlias);
      }
    }

    /// <summary>
    /// A replacement in RegisterDatabaseTable is a single dictionary assignment under
    /// tableInfoLock, so a lookup finds either the old table or the new one.
    /// </summary>
    public bool CanReplaceTableAtomically => true;

    /// <summary>
    /// Starts a streamed table creation. It validates the arguments, prepares the column layout
    /// with rowid$, and returns a writer that buffers the batches; nothing is registered until the
    /// writer's Complete. A non-replacing create of an existing name is refused here and again at
    /// registration.
    /// </summary>
    public (ActionResultStatus ResultStatus, ICreateTableWriter? Writer) BeginCreateTable(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , string? applicationCode
      , string nonStandardizedPartitionCode
      , string? catalogName
      , string? schemaName
      , string name
      , string? code
      , DatabaseColumnDefinitionCollection fields
      , bool replaceExisting
      , long? maxBatchSizeRows
      , int maxBatchRetryCount
      , int retryBatchIntervalMs
      , long retryMaxBatchAcceptableFailedRows
      , string? documentation
      )
    {
      #region Assertions

      if (string.IsNullOrEmpty(name))
        throw new DraritixSystemException(owner, executionOptions, "itgenisr086", "Table name missing.");

      if (!string.IsNullOrEmpty(catalogName))
        throw new DraritixSystemException(owner, executionOptions, "itgenisr089", "There is no catalog support on the " + Name + " driver.", tableName: catalogName);

      if (!string.IsNullOrEmpty(schemaName))
        throw new DraritixSystemException(owner, executionOptions, "itgenisr090", "There is no schema support on the " + Name + " driver.", tableName: schemaName);

      if (fields is null)
        throw new DraritixSystemException(owner, executionOptions, "itgenisr087", "Result set fields missing.");

      if (maxBatchSizeRows != null && maxBatchSizeRows < 1)
        throw new DraritixSystemException(owner, executionOptions, "itgenisr088", "The maximum bulk insert batch size must be a positive number.");
      #endregion Assertions

      try
      {
        if (!replaceExisting && TryLookupTable(name, out var existing))
        {
          throw new ValidationException(
            owner
            , executionOptions
            , "itgenisr085"
            , StringifyFormat.FormatSafe(
                ((ITranslator)Helpers.Translations)
                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr011_user_message_par3")
              , name, existing.Data.Data.Count, existing.ObjectDefinition.CreationDateUtc
              ));
        }

        (var resultSet, var rowIdColumnPosition, var rowIdColumnsMustBeAdded) = CreateTableAddRowIdColumn(owner, executionOptions, new DatabaseColumnDefinitionCollection(owner, executionOptions, fields));

        // The batch size falls back from the explicit argument to the provider setting, then its
        // default, and finally long.MaxValue. For example, null, null and 5,000 give 5,000.
        long hardLimit = maxBatchSizeRows ?? MaxNumberOfRowsInBatchedInsert ?? DefaultMaxNumberOfRowsInBatchedInsert ?? long.MaxValue;

        return (ActionResultStatus.Successful, new InMemoryCreateTableWriter(this, sqlExecutionStep, applicationCode, name, code, replaceExisting, resultSet, rowIdColumnPosition, rowIdColumnsMustBeAdded, hardLimit, documentation));
      }
      catch (Exception e)
      {
        throw CreateTableCreateFailure(owner, executionOptions, e, applicationCode, name);
      }
    }

    /// <summary>
    /// Prepares the column layout of a new table and reports where rowid$ sits. It rejects any
    /// column typed 'object', marks each column as stored and insertable, then appends rowid$ or
    /// replaces an existing rowid$ definition with the standard int64 one. Columns a, b give
    /// position 2 with must-add true; a, rowid$, b give position 1 with must-add false.
    /// </summary>
    private (ResultSet resultSetNew, int rowIdColumnPosition, bool rowIdColumnsMustBeAdded) CreateTableAddRowIdColumn(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumnDefinitionCollection fieldsExisting)
    {
      DatabaseColumn? named = fieldsExisting.FirstOrDefault(c => c.DotnetDataType == "object");

      if (named != null) throw new ValidationException(owner, executionOptions, "itgenisr023", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr023_user_message_par1"), named.Name));

      // This method adds the artificial RowId to the ResultSet.

      foreach (var column in fieldsExisting)
      {
        column.DerivedValue = false;
        column.InfluencesInsert = true;
      }

      // A negative position means the columns do not yet contain rowid$.
      int rowIdColumnPosition = fieldsExisting.GetPositionByColumnNameUnchecked(owner, executionOptions, "rowid$");

      bool rowIdColumnsMustBeAdded;

      if (rowIdColumnPosition < 0)
      {
        rowIdColumnPosition = fieldsExisting.Count;
        rowIdColumnsMustBeAdded = true;
      }
      else
      {
        rowIdColumnsMustBeAdded = false;
      }

      // The same int64 definition is used at the chosen position whether rowid$ is appended or
      // replaced.
      DatabaseColumn rowIdColumnNew = new DatabaseColumn(owner, executionOptions, rowIdColumnPosition, "rowid$", "int64", "number", null, true, "Artificial primary key of an in-memory table.", null, null, DotnetDataType.Int64Precision, DotnetDataType.Int64Scale, "{res:fenladex_row_id}", null, null, null, null, null, false, true, false, false);

      ResultSet resultSetNew = new ResultSet(
        owner
        , executionOptions
        , Manager
        , "itgensql746"
        , QueryTreeType.RedundantColumns
        , fieldsExisting
        , null
        );

      if (rowIdColumnsMustBeAdded)
      {
        resultSetNew.Fields.Add(owner, executionOptions, rowIdColumnNew);
      }
      else
      {
        resultSetNew.Fields[rowIdColumnPosition] = rowIdColumnNew;
      }

      return (resultSetNew, rowIdColumnPosition, rowIdColumnsMustBeAdded);
    }

    /// <summary>
    /// Copies one row through the sparse-array pool and sets its key: appended at the end when
    /// rowid$ is new, otherwise written at its existing position. Both callers pass the row's
    /// zero-based index as the key.
    /// </summary>
    private static SparseArray CopyRowAddRowId(GlobalState owner, ExecutionOptions executionOptions, ISparseArray source, int rowIdColumnPosition, bool addRowIdAsNewThingie, long rowId)
    {
      var allocated = SparseArray.CreateWithPooling(owner, executionOptions, source, null);

      if (addRowIdAsNewThingie)
      {
        ((ISparseArray)allocated).Add(owner, executionOptions, rowId);
      }
      else
      {
        ((ISparseArray)allocated)[rowIdColumnPosition] = rowId;
      }

      return allocated;
    }

    /// <summary>
    /// Builds the InMemoryTable for a finished result set without registering it. The returned
    /// delta is the result set's size estimate, which CreateTable uses for its statistics.
    /// </summary>
    private (InMemoryTable table, long deltaSize) CreateTableRegister(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableNameWithoutAlias, string? tableCode, ResultSet resultSet, long rowCountTotal, string? documentation)
    {
      // Estimated size of the result set.
      long estimatedDeltaSizeBytes = resultSet.GetEstimateSizeBytes(owner, executionOptions);

      string catalogSp = ObjectSpecification.Parse(owner, executionOptions, tableNameWithoutAlias).GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        var databaseTable = new InMemoryTable(
          owner
          , executionOptions
          , Manager
          , null
          , null
          , tableNameWithoutAlias
          , resultSet
          , "table"
          , null
          , catalogSp
          , "rowid$"
          , documentation
          , null, null
          , DateTime.UtcNow
          , DateTime.UtcNow
          , resultSet.Data.Count
          , estimatedDeltaSizeBytes
          , true
          , true
          , true
          , true
          , tableCode
          , null
          , true
          , false,
           null
          , GenericProvider.STATIC_AVG_LATENCY_MS
          , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
          , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
          , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
          , rowCountTotal
          , null
        );

      return (databaseTable, estimatedDeltaSizeBytes);
    }

    /// <summary>
    /// Adds or swaps the table in the registry and then resets metadata. With replaceExisting
    /// false, an existing name throws itgenisr084. With true, the old table's estimated size is
    /// added to both memory counters and the entry is overwritten.
    /// </summary>
    private void RegisterDatabaseTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableNameWithoutAlias, InMemoryTable databaseTable, bool replaceExisting)
    {
      InMemoryTable? replaced = null;

      lock (tableInfoLock)
      {
        if (database.TryGetValue(tableNameWithoutAlias, out var existing))
        {
          if (!replaceExisting)
          {
            throw new ValidationException(
              owner
              , executionOptions
              , "itgenisr084"
              , StringifyFormat.FormatSafe(
                  ((ITranslator)Helpers.Translations)
                  .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr011_user_message_par3")
                , tableNameWithoutAlias, existing.Data.Data.Count, existing.ObjectDefinition.CreationDateUtc
              ));
          }

          // A missing size estimate counts as 0 bytes.
          long existingSize = existing.ObjectDefinition.EstimatedSizeBytes ?? 0L;

          totalFreeMemoryBytes = totalFreeMemoryBytes + existingSize;
          totalAllocatedMemoryBytes = totalAllocatedMemoryBytes + existingSize;

          database[tableNameWithoutAlias] = databaseTable;
          replaced = existing;
        }
        else
        {
          database.AddSafe(owner, executionOptions, tableNameWithoutAlias, databaseTable);
        }
      }

      // Tracing happens after the lock is released; replaced still refers to the old table, so its
      // row count can be reported.
      if (replaced != null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Replaced in-memory table '{tableNameWithoutAlias}' holding {replaced.Data.Data.Count:N0} rows by its successor holding {databaseTable.Data.Data.Count:N0} rows.", "itgenisr081", objectName: tableNameWithoutAlias);
      }

      EventContext context = new EventContext()
      {
        ActionName = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_create_table")
        , TableName = tableNameWithoutAlias
        , DataContainerAlias = DataContainerAlias
        , ProviderName = Name
      };

      // The reset runs for new tables and replaced ones alike.
      ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, context);
    }

    /// <summary>
    /// Shared completion for create-table scopes: the same CPU and server IO split of elapsed time,
    /// zero received bytes, and success exactly when no error message was captured.
    /// </summary>
    private static void CreateTableComplete(GlobalState owner, ExecutionOptions executionOptions, SessionIOScope sessionIOScope, string? errorMsg, string? errorMsgCode, long sendBytes, long responseRows)
    {
      double durationMs0 = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
      double durationMsCpu = durationMs0 * BaseSystemHelper.DurationCpuMultiplierCpu;
      double durationMsServerIO = durationMs0 - durationMsCpu;
      double durationMsClientIO = 0;

      long receivedBytes = 0;

      sessionIOScope.Complete(
        owner
        , executionOptions
        , durationMs0
        , durationMsCpu
        , durationMsServerIO
        , durationMsClientIO
        , string.IsNullOrEmpty(errorMsg)
        , null
        , errorMsg
        , errorMsgCode
        , null
        , receivedBytes
        , sendBytes
        , 1
        , responseRows
        );
    }

    /// <summary>
    /// Wraps any create failure in a ValidationException carrying the inner exception's message
    /// code, with itgenisr046 passed as the fallback, and attaches the application code and table
    /// name.
    /// </summary>
    private static ValidationException CreateTableCreateFailure(GlobalState owner, ExecutionOptions executionOptions, Exception exception, string? applicationCode, string tableName)
    {
      string errorMsgCode = exception.GetMessageCode(owner, executionOptions, "itgenisr046");

      ValidationException e = new Draritix.Basics.ValidationException(
        owner
        , executionOptions
        , errorMsgCode
        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr046_user_message")
        , innerException: exception
        , tableName: tableName
      );

      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-create-table-application-code", applicationCode);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-create-table-table-name", tableName);

      return e;
    }

/// <summary>
/// Removes a table from the registry and returns its former row count. An unknown name throws
/// itgenisr012, which, like every failure inside, is recorded on the IO scope and then wrapped as
/// itgenisr044.
/// </summary>
public override (ActionResultStatus, long) DropTable(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string? applicationCode
    , string nonStandardizedPartitionCode
    , string? catalogName,
    string? schemaName,
    string tableName
    )
    {
      #region Assertions

      if (string.IsNullOrEmpty(tableName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr045", "Table name missing.");

      if (!string.IsNullOrEmpty(catalogName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr056", "There is no catalog support on the driver.", tableName: catalogName);
      if (!string.IsNullOrEmpty(schemaName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr057", "There is no schema support on the driver.", tableName: schemaName);

      #endregion Assertions

      try
      {
        DraritixTrace.WriteLine(owner
        , executionOptions
        , "Drop in memory table with name '" + tableName + "'.", "itgenisr062"
        );

        string? errorMsg = null;
        string? errorMsgCode = null;
        using SessionIOScope sessionIOScope = BeginSessionIO(
          owner
          , executionOptions
          , sqlExecutionStep
          , "WRITE"
          , "Drop table"
          , null
          , null
          , tableName
        );

        try
        {
          // The lookup ignores case, like every other access to the registry.
          if (!TryLookupTable(tableName, out var table))
          {
            throw new ValidationException(owner, executionOptions, "itgenisr012", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr012_user_message_par1"), tableName));
          }

          ResultSet rs = table.Data;

          long sizeFreedBytes;
          long rowCount;

          // A table without data counts as 0 rows and 0 bytes. Otherwise its estimated size, or 0
          // when unknown, is counted as freed.
          if (rs is not null && rs.Data is not null)
          {
            sizeFreedBytes = table.ObjectDefinition.EstimatedSizeBytes ?? 0;
            rowCount = rs.Data.Count;
          }
          else
          {
            sizeFreedBytes = 0;
            rowCount = 0;
          }

          // The counters and the removal change together under tableInfoLock; the row count was
          // read before the lock was taken.
          lock (tableInfoLock)
          {
            totalFreeMemoryBytes += sizeFreedBytes;
            totalAllocatedMemoryBytes += sizeFreedBytes;

            database.Remove(tableName);
          }

          return (ActionResultStatus.Successful, rowCount);
        }
        catch (Exception e)
        {
          errorMsg = e.GetAllMessages(owner, executionOptions);
          errorMsgCode = e.GetMessageCode(owner, executionOptions, "itgenisr069");

          throw;
        }
        finally
        {
          double durationMs0 = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
          double durationMsCpu = durationMs0 * Draritix.Basics.BaseSystemHelper.DurationCpuMultiplierCpu;
          double durationMsServerIO = durationMs0 - durationMsCpu;
          double durationMsClientIO = 0;

          // Completion reports 0 rows here, while the method itself returns the dropped row count.
          long sendBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableName);
          long receivedBytes = 0;

          sessionIOScope.Complete(
            owner
            , executionOptions
            , durationMs0
            , durationMsCpu
            , durationMsServerIO
            , durationMsClientIO
            , string.IsNullOrEmpty(errorMsg)
            , null
            , errorMsg
            , errorMsgCode
            , null
            , receivedBytes
            , sendBytes
            , 1
            , 0
            );
        }
      }
      catch (Exception e)
      {
        // The wrapper keeps the original as inner exception and adds the application code and
        // table name as exception data.
        var exWrap = new Draritix.Basics.ValidationException(
          owner
          , executionOptions
          , "itgenisr044"
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr044_user_message"), innerException: e
          , tableName: tableName
        );

        exWrap.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-drop-table-application-code", applicationCode);
        exWrap.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-drop-table-table-name", tableName);

        throw exWrap;
      }
    }


    /// <summary>
    /// The single locked dictionary read used by all operations. NotNullWhen lets callers use table
    /// without a null check after a true result, and the match ignores case.
    /// </summary>
    private bool TryLookupTable(string tableName, [NotNullWhen(true)] out InMemoryTable? table)
    {
      lock (tableInfoLock)
      {
        return database.TryGetValue(tableName, out table);
      }
    }


    /// <summary>
    /// Shared entry point for the index operations: it rejects catalog and schema parts, then
    /// requires the table to exist, throwing itgenisr012 otherwise.
    /// </summary>
    private InMemoryTable ResolveSupportedTable(GlobalState owner, ExecutionOptions executionOptions, string? catalogName, string? schemaName, string tableName)
    {
      if (!string.IsNullOrEmpty(catalogName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr056", "There is no catalog support on the driver.", tableName: catalogName);
      if (!string.IsNullOrEmpty(schemaName)) throw new DraritixSystemException(owner, executionOptions, "itgenisr057", "There is no schema support on the driver.", tableName: schemaName);

      if (!TryLookupTable(tableName, out var table))
      {
        throw new ValidationException(owner, executionOptions, "itgenisr012", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr012_user_message_par1"), tableName));
      }

      return table;
    }


    /// <summary>
    /// Creates an index on an in-memory table.
    /// </summary>
    public override (ActionResultStatus, long) CreateIndex(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , string nonStandardizedPartitionCode
      , string? catalogName
      , string? schemaName
      , string tableName
      , IndexSpecification index
      , bool failIfExists
      )
    {
      var table = ResolveSupportedTable(owner, executionOptions, catalogName, schemaName, tableName);

      using (SessionIOScope sessionIOScope = BeginSessionIO(
        owner
        , executionOptions
        , sqlExecutionStep
        , "WRITE"
        , "Create index"
        , null
        , null
        , tableName
      ))
      {
        bool created;

        // Index creation runs under the table's write lock. CreateIndexUnlocked reports whether a
        // new index was made, which becomes the returned count of 1 or 0.
        using (table.AcquireWriteLock(owner, executionOptions))
        {
          created = table.CreateIndexUnlocked(owner, executionOptions, index, failIfExists);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Index '{index}' of in-memory table '{tableName}' {(created ? "created" : "already present")}.", "itgenisr099", objectName: tableName);

        return (ActionResultStatus.Successful, (created ? 1 : 0));
      }
    }

    /// <summary>
    /// Drops an index of an in-memory table.
    /// </summary>
    public override (ActionResultStatus, long) DropIndex(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , string nonStandardizedPartitionCode
      , string? catalogName
      , string? schemaName
      , string tableName
      , string indexName
      , bool failIfNotFound
      )
    {
      var table = ResolveSupportedTable(owner, executionOptions, catalogName, schemaName, tableName);

      using (SessionIOScope sessionIOScope = BeginSessionIO(
        owner
        , executionOptions
        , sqlExecutionStep
        , "WRITE"
        , "Drop index"
        , null
        , null
        , tableName
      ))
      {
        bool dropped;

        using (table.AcquireWriteLock(owner, executionOptions))
        {
          // Dropping also runs under the write lock; the returned count is 1 when an index was
          // removed and 0 otherwise.
          dropped = table.DropIndexUnlocked(owner, executionOptions, indexName, failIfNotFound);
        }

        return (ActionResultStatus.Successful, (dropped ? 1 : 0));
      }
    }

    /// <summary>
    /// This provider supports UPDATE with a simple filter expression 
    /// such as WHERE a = 123 and b = @SOME_VALUE.
    /// </summary>
    public override bool SupportsSimpleFilterUpdate => true;

    /// <summary>
    /// This provider supports DELETE with a simple filter expression
    /// such as WHERE a = 123 and b = @SOME_VALUE.
    /// </summary>
    public override bool SupportsSimpleFilterDelete => true;

    /// <summary>
    /// In-memory data sets fit in RAM, so scalar aggregates are folded locally.
    /// </summary>
    public override bool SupportsAggregatePushdown => true;

    /// <summary>
    /// A table in RAM is counted without touching the network.
    /// </summary>
    public override RowCountCost GetRowCountCost(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, bool withFilter)
    {
      // Counting is reported as free regardless of the definition or whether a filter applies.
      return RowCountCost.None;
    }

    /// <summary>
    /// Performs an UPDATE on the rows matched by the filter, and the caller must hold the table's
    /// write lock. Each SET target is resolved once, new row images are built as clones, uniqueness
    /// is checked over all of them, and only then are rows replaced and secondary indexes updated.
    /// A failure before the replacement loop therefore leaves the stored rows as they were. Returns
    /// the matched row count.
    /// </summary>
    private long ApplySimpleFilter(
      GlobalState owner
      , ExecutionOptions executionOptions
      , InMemoryTable table
      , SimpleFilterExpression simpleFilterExpression
      , int primaryKeyColumnIndex
      , ParameterList parameterList
      , string tableNameWithoutAlias
      , string fullQualifiedName
    )
    {
      // Zero matches return 0 before any parameter is resolved, so SET clauses naming unknown
      // columns raise nothing when no row matches.
      var matchingIndexes = table.GetMatchingRowIndexesUnlocked(owner, executionOptions, simpleFilterExpression, primaryKeyColumnIndex);
      int affectedCount = matchingIndexes.Count;

      if (affectedCount == 0)
      {
        return 0;
      }

      var allColumns = table.Data.Data;

      #region Pre-resolve parameter columns and types once per filter
      // Five parallel arrays indexed in parameter order hold the target column, its .NET type, the
      // target position, the converted literal, and the source column position, or -1 for a
      // literal.
      int parameterCount = parameterList.Count;
      DatabaseColumn[] parameterColumns = new DatabaseColumn[parameterCount];
      Type[] parameterTypes = new Type[parameterCount];
      int[] parameterSourceIndex = new int[parameterCount];
      object?[] parameterAssignedNow = new object?[parameterCount];
      int[] parameterColumnPosition = new int[parameterCount];

      int paramIdx = 0;

      foreach (var paramEntry in parameterList)
      {
        object? oldValue = null;
        object? newValue = null;

        try
        {
          string parameterName = paramEntry.Name;
          DatabaseColumn? column = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, parameterName, true);

          // rowid$ cannot be assigned, whether named directly or through a column at the key
          // position.
          if (parameterName == "rowid$" || column?.Position == primaryKeyColumnIndex)
          {
            throw new ValidationException(owner, executionOptions, "itgenisr006", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr006_user_message_par1"), tableNameWithoutAlias));
          }

          if (column is null)
          {
            throw new ValidationException(owner, executionOptions, "itgenisr007", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr007_user_message_par1"), tableNameWithoutAlias, parameterName));
          }

          parameterColumns[paramIdx] = column;
          parameterTypes[paramIdx] = DotnetDataType.GetType(owner, executionOptions, column.DotnetDataType, true);
          parameterSourceIndex[paramIdx] = column.Position;

          // Detect whether this parameter value comes from another full column
          // (SET colX = colY) vs a literal/parameter value.
          if (paramEntry.Value is DatabaseColumn sourceColumn)
          {
            // Resolve the source column position from the table to align row indices.
            DatabaseColumn? resolvedSource = table.Data.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, sourceColumn.Name, true);

            // The source column of a SET a = b clause must also exist in this table.
            if (resolvedSource is null)
            {
              throw new ValidationException(owner, executionOptions, "itgenisr102", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr007_user_message_par1"), tableNameWithoutAlias, sourceColumn.Name));
            }

            // Source values are read per row from the original image, so SET a = b, b = a swaps: a
            // row with a=1 and b=2 becomes a=2 and b=1.
            parameterColumnPosition[paramIdx] = resolvedSource.Position;
          }
          else
          {
            // -1 marks a literal, which is converted once below and reused for every matched row.
            parameterColumnPosition[paramIdx] = -1;

            // Read the old value for diagnostics.
            oldValue = allColumns[matchingIndexes[0]][column.Position];

            // Convert the parameter value once (not per row).
            newValue = paramEntry.GetFieldValue(owner, executionOptions, column);
            // The literal is checked for nullability and converted once, using the first matched
            // row's index in messages. A NOT NULL violation therefore fails the whole update
            // before any row is copied.
            newValue = PrepareAssignedValue(owner, executionOptions, column, parameterTypes[paramIdx], newValue, matchingIndexes[0], fullQualifiedName);

            parameterAssignedNow[paramIdx] = newValue;
          }
        }
        catch (Exception ex)
        {
          // The diagnostics name the failing parameter and, for literals, the old and new values
          // seen for the first matched row.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-parameter-name", paramEntry.Name);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-value-old", oldValue);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-value-new", newValue);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-row-index", matchingIndexes[0]);
          throw;
        }

        paramIdx++;
      }

      #endregion

      //////
      /// Copy each matching row up-front and assign the new values.
      ///
      ISparseArray[] preparedRows = new ISparseArray[affectedCount];

      // Second phase: each matched row is cloned, and the clone receives all assignments; stored
      // rows are not written in this loop.
      for (int i = 0; i < affectedCount; i++)
      {
        int index = matchingIndexes[i];
        int p = 0;

        try
        {
          ISparseArray sourceRow = allColumns[index];
          ISparseArray allocated = sourceRow.Clone(owner, executionOptions);

          for (; p < parameterCount; p++)
          {
            int sourceColIdx = parameterColumnPosition[p];

            // Literals reuse the converted value, while column sources are checked and converted
            // per row because each row brings its own source value.
            allocated[parameterSourceIndex[p]] = sourceColIdx < 0
              ? parameterAssignedNow[p]
              : PrepareAssignedValue(owner, executionOptions, parameterColumns[p], parameterTypes[p], sourceRow[sourceColIdx], index, fullQualifiedName);
          }

          preparedRows[i] = allocated;
        }
        catch (Exception e)
        {
          // p identifies the assignment in progress when the failure happened, so that parameter's
          // name is attached along with the row index.
          if (p < parameterCount)
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-parameter-name", parameterColumns[p].Name);
          }

          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-in-memory-update-row-index", index);
          throw;
        }

        // Cancellation is polled at prepared rows 0, 4096, 8192 and so on, before any stored row
        // has been replaced.
        if (i % ARRAYPOOL_SIZE_LIMIT == 0)
        {
          executionOptions.CancellationToken.ThrowIfCancellationRequested();
        }
      }

      //////
      /// Batch-wide unique check on the final images.
      ///
      {
        // The assigned positions limit the batch-wide uniqueness check to the changed columns. It
        // runs over the prepared images before anything is replaced, with itgenisr094 as its error
        // code.
        int[] assignedPositions = new int[parameterCount];

        for (int p = 0; p < parameterCount; p++)
        {
          assignedPositions[p] = parameterSourceIndex[p];
        }

        table.CheckUniqueOfChangedRowsUnlocked(owner, executionOptions, matchingIndexes, preparedRows, assignedPositions, "itgenisr094");
      }

      //////
      /// Replace rows and refresh secondary indexes.
      ///
      InMemoryTableIndex?[] affectedIndexes = new InMemoryTableIndex?[parameterCount];

      // Secondary indexes are keyed by column position. TryGetValue leaves null for columns
      // without an index, and the ?. below skips those.
      for (int p = 0; p < parameterCount; p++)
      {
        table.Indexes.TryGetValue(parameterSourceIndex[p], out affectedIndexes[p]);
      }

      long deltaSizeBytes = 0;

      for (int i = 0; i < affectedCount; i++)
      {
        int index = matchingIndexes[i];

        ISparseArray sourceRow = allColumns[index];
        ISparseArray preparedRow = preparedRows[i];

        // Each replaced row gets its own transaction id, which is then passed to the index
        // updates.
        table.IncrementTransactionId();

        for (int p = 0; p < parameterCount; p++)
        {
          int assignedKey = parameterSourceIndex[p];
          object? oldAssigned = sourceRow[assignedKey];
          object? newAssigned = preparedRow[assignedKey];

          // Index entries move from the old value to the new one at the same row index.
          affectedIndexes[p]?.Update(index, oldAssigned, newAssigned, table.TransactionId);

          // Size delta per assignment using SizeInBytes. An old value with a 4-byte estimate
          // replaced by a 10-byte one adds 6, and a null old value adds the new value's full
          // estimate plus overhead.
          deltaSizeBytes += SizeInBytes(owner, executionOptions, newAssigned) - SizeInBytes(owner, executionOptions, oldAssigned);
        }

        // The prepared image takes the original row's position.
        table.ReplaceRowAtUnlocked(owner, executionOptions, index, preparedRow);
      }

      // Only the size estimate changes; an update leaves the estimated row count as it is.
      table.ObjectDefinition.EstimatedSizeBytes = table.ObjectDefinition.EstimatedSizeBytes + deltaSizeBytes;

      return affectedCount;
    }

    /// <summary>
    /// Validates and converts one value for a column. Null into a non-nullable column throws
    /// itgenisr047 naming the row index; otherwise a non-null value is converted to the column
    /// type, and a conversion yielding null for a non-nullable column throws itgenisr041.
    /// </summary>
    private static object? PrepareAssignedValue(
      GlobalState owner
      , ExecutionOptions executionOptions
      , DatabaseColumn column
      , Type dotnetType
      , object? newValue
      , long contextRowIndex
      , string fullQualifiedName
    )
    {
      if (column.Nullable == false && newValue is null)
      {
        throw new ValidationException(owner, executionOptions, "itgenisr047", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_isr047_msg_par2"), column.Name, contextRowIndex), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_isr047_hint_par1"), fullQualifiedName));
      }

      if (newValue is not null)
      {
        newValue = DataUtility.ConvertTo(owner, executionOptions, dotnetType, newValue);
      }

      if (newValue is null && column.Nullable == false)
      {
        throw new ValidationException(owner, executionOptions, "itgenisr041", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr041_user_message_par1"), column.Name));
      }

      return newValue;
    }

    /// <summary>
    /// Estimated storage for one stored value: zero for null, otherwise the value's own estimate
    /// plus 12 fixed bytes and one SIZE_WORD. An 8-byte estimate counts as 20 plus SIZE_WORD.
    /// </summary>
    private static long SizeInBytes(GlobalState owner, ExecutionOptions executionOptions, object? value)
    {
      if (value is null) return 0;

      return SizeUtility.GetEstimateSizeBytes(owner, executionOptions, value)
        + 4
        + 4
        + 4
        + SizeUtility.SIZE_WORD;
    }

    /// <summary>
    /// Answers the requests with a single scan.
    /// </summary>
    protected override (ActionResultStatus status, object?[]? values) FetchAggregatesInternal(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields
      , QueryObject? queryObject
      , ParameterList? parameters
      , AggregateRequest[] aggregateRequests
      )
    {
      // Missing inputs or an empty request list are refused rather than answered with an empty
      // result.
      if (entityFields is null || aggregateRequests is null || aggregateRequests.Length == 0)
      {
        return (ActionResultStatus.Incapable, null);
      }

      string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

      // Without the licence no aggregate is answered here and the engine falls back.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
          && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, fullQualifiedName))
      {
        // A licence-gated table returns Incapable here instead of throwing as the fetch does, and
        // the engine then falls back.
        return (ActionResultStatus.Incapable, null);
      }

      string tableNameWithoutAlias = GetTableNameWithoutDataContainerAlias(owner, executionOptions, fullQualifiedName);

      if (!TryLookupTable(tableNameWithoutAlias, out var table))
      {
        return (ActionResultStatus.Incapable, null);
      }

      DatabaseColumnDefinitionCollection columns = table.Data.Fields;

      // Both the aggregates and the filter must be supported. The filter is tried only once a plan
      // exists, and refusalReason holds the refusal that is traced.
      var plan = AggregationPlan.TryCreate(owner, executionOptions, columns, aggregateRequests, out string? refusalReason);

      var simpleFilterExpression = plan is null
        ? null
        : SimpleFilterExpression.TryCreate(
            owner
            , executionOptions
            , Manager
            , table.ObjectDefinition
            , columns
            , queryObject
            , out refusalReason
          );

      if (plan is null || simpleFilterExpression is null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate answered by in-memory table '{tableNameWithoutAlias}': {refusalReason}.", "itgenisr103", objectName: tableNameWithoutAlias);

        return (ActionResultStatus.Incapable, null);
      }

      // Passed as is to the filter helpers, which use it as the key column position.
      int rowIdColumnIndex = columns.GetPositionByColumnNameUnchecked(owner, executionOptions, "rowid$");

      string? errorMsg = null;
      string? errorMsgCode = null;

      using SessionIOScope sessionIOScope = BeginSessionIO(
        owner
        , executionOptions
        , sqlExecutionStep
        , "READ"
        , "Aggregate"
        , null
        , null
        , tableNameWithoutAlias
        , parameters
      );

      try
      {
        // Records whether the pass under the read lock has already produced the answer.
        bool folderReady = false;

        using (var scope = table.AcquireReadLock(owner, executionOptions))
        {
          // With no filter and only COUNTs without a column, the answer is the stored row count
          // and no row is visited. COUNT(*) over 1,200 rows adds 1,200.
          if (simpleFilterExpression.AllRows && !plan.ConstrainsAValue)
          {
            // Straight from the row count of the table.
            plan.AddToTotal(table.Data.Data.Count);
            folderReady = true;
          }
          else if (!table.LacksIndexForLookupUnlocked(simpleFilterExpression, rowIdColumnIndex))
          {
            // When an index can serve the lookup, the matching rows are folded under the read
            // lock.
            table.VisitMatchingRowsUnlocked(owner, executionOptions, simpleFilterExpression, rowIdColumnIndex, row => plan.Add(row));
            folderReady = true;
          }
        }

        // Otherwise the same visit is made under the write lock, after the read lock has been
        // released.
        if (!folderReady)
        {
          using (var scope = table.AcquireWriteLock(owner, executionOptions))
          {
            table.VisitMatchingRowsUnlocked(owner, executionOptions, simpleFilterExpression, rowIdColumnIndex, row => plan.Add(row));
          }
        }

        object?[] values = plan.Results();

        // The trace counts the folded rows, RowsAffected, not the number of requests.
        DraritixTrace.WriteLine(owner, executionOptions, $"Answered {aggregateRequests.Length:N0} aggregate(s) over {plan.RowsAffected:N0} rows of the in-memory table '{tableNameWithoutAlias}' without handing out a row.", "itgenisr104", rowCount: plan.RowsAffected, objectName: tableNameWithoutAlias);

        return (ActionResultStatus.Successful, values);
      }
      catch (Exception e)
      {
        errorMsg = e.GetAllMessages(owner, executionOptions);
        errorMsgCode = e.GetMessageCode(owner, executionOptions, "itgenisr105");

        throw;
      }
      finally
      {
        // Received bytes are counted as eight per aggregate, so three aggregates report 24 bytes
        // whatever the table size; sent bytes estimate the table name.
        double durationMs0 = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
        double durationMsCpu = durationMs0 * BaseSystemHelper.DurationCpuMultiplierCpu;
        double durationMsServerIO = durationMs0 - durationMsCpu;
        double durationMsClientIO = 0;

        // Eight bytes per aggregate rather than the table's contents.
        long receivedBytes = aggregateRequests.Length * 8L;
        long sendBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias);

        sessionIOScope.Complete(
          owner
          , executionOptions
          , durationMs0
          , durationMsCpu
          , durationMsServerIO
          , durationMsClientIO
          , string.IsNullOrEmpty(errorMsg)
          , null
          , errorMsg
          , errorMsgCode
          , null
          , receivedBytes
          , sendBytes
          , 1
          , 1
          , true
        );
      }
    }

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

    /// <summary>
    /// Writes an in-memory table in batches and registers it on completion.
    /// </summary>
    private sealed class InMemoryCreateTableWriter : ICreateTableWriter
    {
      private readonly InMemoryStorageProvider provider;
      private readonly SqlExecutionStep sqlExecutionStep;
      private readonly string? applicationCode;
      private readonly string tableNameWithoutAlias;
      private readonly string? tableCode;
      private readonly bool replaceExisting;
      /// <summary>
      /// Accumulates the rows of all batches. It becomes the data of the registered table at
      /// Complete and is cleared by Abort.
      /// </summary>
      private readonly ResultSet resultSet;
      private readonly int rowIdColumnPosition;
      private readonly string? documentation;
      private readonly bool rowIdColumnsMustBeAdded;
      /// <summary>
      /// Rows written so far, which is also the next row id, so ids continue across batches: a
      /// first batch of 3 rows gets 0, 1 and 2, and the next batch starts at 3.
      /// </summary>
      private long rowCount;
      /// <summary>
      /// Set by a successful Complete and by Abort. Afterwards WriteBatch and Complete throw
      /// itgenisr082.
      /// </summary>
      private bool finished;
      private readonly long batchSizeRows;

      public InMemoryCreateTableWriter(
        InMemoryStorageProvider provider
        , SqlExecutionStep sqlExecutionStep
        , string? applicationCode
        , string tableNameWithoutAlias
        , string? tableCode
        , bool replaceExisting
        , ResultSet resultSetNew
        , int rowIdColumnPosition
        , bool rowIdColumnsMustBeAdded
        , long batchSizeRows
        , string? documentation
      )
      {
        this.provider = provider;
        this.sqlExecutionStep = sqlExecutionStep;
        this.applicationCode = applicationCode;
        this.tableNameWithoutAlias = tableNameWithoutAlias;
        this.tableCode = tableCode;
        this.documentation = documentation;
        this.replaceExisting = replaceExisting;
        resultSet = resultSetNew;
        this.rowIdColumnPosition = rowIdColumnPosition;
        this.rowIdColumnsMustBeAdded = rowIdColumnsMustBeAdded;
        this.batchSizeRows = batchSizeRows;
      }

      public long BatchSizeRows => batchSizeRows;

      /// <summary>
      /// Appends the batch's rows, with row ids, to the buffer under its own IO scope, and reports
      /// each call as a separate bulk insert with the rows it added. The buffered rows are not in
      /// the registry until Complete.
      /// </summary>
      public ActionResultStatus WriteBatch(GlobalState owner, ExecutionOptions executionOptions, ResultSet batch)
      {
        EnsureNotFinished(owner, executionOptions);

        string? errorMsg = null;
        string? errorMsgCode = null;
        long rowsWritten = 0;
        long sizeBytes = 0;

        using (SessionIOScope sessionIOScope = provider.BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", "Insert bulk", null, null, tableNameWithoutAlias))
        {
          try
          {
            // A failure partway leaves this batch's earlier rows in the buffer, with rowCount
            // already advanced for them.
            foreach (var row in batch.Data)
            {
              resultSet.Data.Add(CopyRowAddRowId(owner, executionOptions, row, rowIdColumnPosition, rowIdColumnsMustBeAdded, rowCount));
              rowCount++;
              rowsWritten++;
            }

            // The byte size reported is the batch's estimate, plus the name estimate added in the
            // finally block.
            sizeBytes = batch.GetEstimateSizeBytes(owner, executionOptions);

            return ActionResultStatus.Successful;
          }
          catch (Exception e)
          {
            errorMsg = e.GetAllMessages(owner, executionOptions);
            errorMsgCode = e.GetMessageCode(owner, executionOptions, "itgenisr091");

            throw;
          }
          finally
          {
            CreateTableComplete(owner, executionOptions, sessionIOScope, errorMsg, errorMsgCode, sizeBytes + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias), rowsWritten);
          }
        }
      }

      /// <summary>
      /// Builds the table from everything buffered and registers it, replacing an existing one when
      /// the writer was opened with replaceExisting, then returns the total row count. finished is
      /// set only after registration succeeds, so a failed Complete can still be aborted.
      /// </summary>
      public long Complete(GlobalState owner, ExecutionOptions executionOptions)
      {
        EnsureNotFinished(owner, executionOptions);

        try
        {
          using (SessionIOScope sessionIOScope = provider.BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", "Create table", null, null, tableNameWithoutAlias))
          {
            string? errorMsg = null;
            string? errorMsgCode = null;

            try
            {
              InMemoryTable databaseTable = provider.CreateTableRegister(owner, executionOptions, sqlExecutionStep, tableNameWithoutAlias, tableCode, resultSet, rowCount, documentation).table;

              provider.RegisterDatabaseTable(owner, executionOptions, sqlExecutionStep, tableNameWithoutAlias, databaseTable, replaceExisting);

              finished = true;

              return resultSet.Data.Count;
            }
            catch (Exception e)
            {
              errorMsg = e.GetAllMessages(owner, executionOptions);
              errorMsgCode = e.GetMessageCode(owner, executionOptions, "itgenisr092");

              throw;
            }
            finally
            {
              // This completion reports 0 rows; the per-batch scopes in WriteBatch carried the row
              // counts.
              CreateTableComplete(owner, executionOptions, sessionIOScope, errorMsg, errorMsgCode, SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableNameWithoutAlias), 0L);
            }
          }
        }
        catch (Exception e)
        {
          throw CreateTableCreateFailure(owner, executionOptions, e, applicationCode, tableNameWithoutAlias);
        }
      }

      /// <summary>
      /// Discards the buffered rows. Repeated calls do nothing, and so does a call after a
      /// successful Complete, so a registered table's data is not cleared.
      /// </summary>
      public void Abort(GlobalState owner, ExecutionOptions executionOptions)
      {
        if (finished)
        {
          return;
        }

        finished = true;
        resultSet.Data.Clear();
      }

      private void EnsureNotFinished(GlobalState owner, ExecutionOptions executionOptions)
      {
        if (finished)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenisr082", "The creation of the in-memory table '" + tableNameWithoutAlias + "' has already been completed or aborted.");
        }
      }
    }

    /// <summary>
    /// Folds COUNT, MIN and MAX aggregates over the rows of an in-memory table.
    /// </summary>
    /// <remarks>
    /// A request this class cannot answer is refused, after which the engine falls back
    /// to the rows.
    /// </remarks>
    private sealed class AggregationPlan
    {
      private readonly GlobalState owner;
      private readonly ExecutionOptions executionOptions;
      private readonly AggregateRequest[] requests;
      /// <summary>
      /// Per request, the column position, or -1 for a COUNT without a column.
      /// </summary>
      private readonly int[] columnPositions;
      private readonly string[] dotnetDataTypes;
      /// <summary>
      /// Per-request counts of non-null, non-empty values for COUNT over a column.
      /// </summary>
      private readonly long[] counts;
      /// <summary>
      /// Per-request running MIN or MAX, null until the first comparable value.
      /// </summary>
      private readonly IComparable?[] extremes;
      /// <summary>
      /// True once any request names a column, COUNT included, so Add then inspects values.
      /// </summary>
      private readonly bool comparisonNeeded;

      private AggregationPlan(
        GlobalState owner
        , ExecutionOptions executionOptions
        , AggregateRequest[] requests
        , int[] columnPositions
        , string[] dotnetDataTypes
        , bool comparisonNeeded
      )
      {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.requests = requests;
        this.columnPositions = columnPositions;
        this.dotnetDataTypes = dotnetDataTypes;
        counts = new long[requests.Length];
        extremes = new IComparable?[requests.Length];
        this.comparisonNeeded = comparisonNeeded;
      }

      /// <summary>
      /// Whether any request is over a value rather than over the rows - in which case the whole
      /// table has to be seen even when every row would count.
      /// </summary>
      public bool ConstrainsAValue => comparisonNeeded;

      /// <summary>
      /// The number of rows folded.
      /// </summary>
      public long RowsAffected { get; private set; }

      /// <summary>
      /// Creates a plan for the requested aggregates, or returns null when any of them cannot be answered.
      /// </summary>
      /// <param name="owner">The owning global state.</param>
      /// <param name="executionOptions">The execution options.</param>
      /// <param name="columns">The columns of the table.</param>
      /// <param name="requests">The aggregates asked for, if all are to be answered.</param>
      /// <param name="refusalReason">Set when the aggregates cannot be answered.</param>
      public static AggregationPlan? TryCreate(
        GlobalState owner
        , ExecutionOptions executionOptions
        , DatabaseColumnDefinitionCollection columns
        , AggregateRequest[] requests
        , out string? refusalReason
      )
      {
        refusalReason = null;

        // Requests are checked in order, and the first unsupported one refuses the whole plan,
        // sending all of the aggregates back to the engine.
        int[] columnPositions = new int[requests.Length];
        string[] dotnetDataTypes = new string[requests.Length];
        bool comparisonNeeded = false;

        for (int i = 0; i < requests.Length; i++)
        {
          AggregateRequest request = requests[i];

          // A request without a column is accepted only for COUNT, which then counts rows.
          if (request.Column is null)
          {
            if (request.Function != AggregateFunction.Count)
            {
              refusalReason = $"'{request}' has no column";
              return null;
            }

            columnPositions[i] = -1;
            continue;
          }

          // Column names are resolved against the stored columns, and a name not found there
          // refuses the plan.
          int position = columns.GetPositionByColumnNameUnchecked(owner, executionOptions, request.Column.Name);

          if (position < 0)
          {
            refusalReason = $"'{request}' is not over a column of the table";
            return null;
          }

          columnPositions[i] = position;
          dotnetDataTypes[i] = columns[position].DotnetDataType;
          // Any column reference, even in a COUNT, makes ConstrainsAValue true and so rules out
          // answering from the stored row count.
          comparisonNeeded = true;

          switch (request.Function)
          {
            case AggregateFunction.Count:
              break;

            case AggregateFunction.Min:
            case AggregateFunction.Max:
              // Only integer and decimal types are compared here; other types are left to the engine.
              switch (dotnetDataTypes[i])
              {
                // Accepted types for MIN and MAX are byte, int16, int32, int64 and decimal. Any
                // other type string is refused with the type named in the reason.
                case "byte":
                case "int16":
                case "int32":
                case "int64":
                case "decimal":
                  break;

                default:
                  refusalReason = $"'{request}' is over a column of type '{dotnetDataTypes[i]}', whose order is left to the engine";
                  return null;
              }

              break;

            default:
              // Any function other than COUNT, MIN and MAX is refused.
              refusalReason = $"'{request}' is not a function this provider answers";
              return null;
          }
        }

        return new AggregationPlan(owner, executionOptions, requests, columnPositions, dotnetDataTypes, comparisonNeeded);
      }

      /// <summary>Adds rows that were counted without visiting them.</summary>
      public void AddToTotal(long rowsAffected) => RowsAffected += rowsAffected;

      /// <summary>Folds one row into what comes out.</summary>
      public void Add(ISparseArray row)
      {
        // Every folded row increments RowsAffected, which is the answer for COUNT without a
        // column.
        RowsAffected++;

        // With only column-less COUNTs, no value needs to be looked at.
        if (!comparisonNeeded)
        {
          return;
        }

        for (int i = 0; i < requests.Length; i++)
        {
          int position = columnPositions[i];

          if (position < 0)
          {
            continue;
          }

          object? value = row[position];

          if (value is null)
          {
            continue;
          }

          // NULL and empty strings are neither counted nor compared.
          if (value is string text && text.Length == 0)
          {
            continue;
          }

          if (requests[i].Function == AggregateFunction.Count)
          {
            counts[i]++;
            continue;
          }

          // Values are brought to the column's declared type before comparison, so stored values
          // of another representation compare within a single type.
          IComparable? comparable = ConvertTo(value, dotnetDataTypes[i]);

          // A conversion returning null leaves that value out of the comparison.
          if (comparable is null)
          {
            continue;
          }

          // The first comparable value seeds the extreme.
          if (extremes[i] is null)
          {
            extremes[i] = comparable;
            continue;
          }

          // MAX keeps a value that compares greater and MIN one that compares less, so ties keep
          // the earlier value. Int32 values 5, null, 3 and 9 give MIN 3, MAX 9, and a COUNT over
          // the column of 3.
          int order = comparable.CompareTo(extremes[i]);

          if (requests[i].Function == AggregateFunction.Max ? order > 0 : order < 0)
          {
            extremes[i] = comparable;
          }
        }
      }

      /// <summary>
      /// The answers, in the request's order. MIN and MAX over nothing are NULL and
      /// COUNT over nothing is zero.
      /// </summary>
      public object?[] Results()
      {
        var results = new object?[requests.Length];

        for (int i = 0; i < requests.Length; i++)
        {
          if (requests[i].Function == AggregateFunction.Count)
          {
            // COUNT without a column reports all folded rows, and COUNT over a column only the
            // non-null, non-empty values: 4 rows with one null give 4 and 3.
            results[i] = columnPositions[i] < 0 ? RowsAffected : counts[i];
          }
          else
          {
            // MIN and MAX stay null when no comparable value was seen.
            results[i] = extremes[i];
          }
        }

        return results;
      }

      // Everything else was refused in TryCreate, so this only sees integer and decimal types.
      private IComparable? ConvertTo(object value, string dotnetDataType)
      {
        // A value already of the target type is used directly; anything else goes through the
        // matching DataUtility conversion, with decimal as the default branch.
        switch (dotnetDataType)
        {
          case "byte":
            return value is byte
              ? (IComparable)value
              : (IComparable?)DataUtility.ConvertToByte(owner, executionOptions, value);

          case "int16":
            return value is short
              ? (IComparable)value
              : (IComparable?)DataUtility.ConvertToShort(owner, executionOptions, value);

          case "int32":
            return value is int
              ? (IComparable)value
              : (IComparable?)DataUtility.ConvertToInt32(owner, executionOptions, value);

          case "int64":
            return value is long
              ? (IComparable)value
              : (IComparable?)DataUtility.ConvertToLong(owner, executionOptions, value);

          default:
            return value is decimal
              ? (IComparable)value
              : (IComparable?)DataUtility.ConvertToDecimal(owner, executionOptions, value);
        }
      }
    }

}
