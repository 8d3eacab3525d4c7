using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Discovery;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Npgsql;
using App.Discretion;
using static Draritix.Basics.DataBasicUtility;

using WorkstationDefinition = Draritix.Data.Providers.Discovery.WorkstationDefinition;

namespace Draritix.Data.Providers.PostgreSql;

/// <summary>
/// Database provider for PostgreSQL.
///
/// Each database is considered a separate partition. This definition of partition on PostgreSQL is
/// less strict than most other supported SQL platforms: data is always assigned to a specific database,
/// but the data model in general varies per database.
/// 
/// Bulk data loading is supported through bulk insert (COPY). Bulk insert is automatically and transparantly used with 'create table' and Draritix Data Replicator. On 'insert' prefix 'bulk' with a space before 'insert' switches from row-by-row loading to bulk data loading.
/// 
/// The Draritix SQL driver for PostgreSQL has a strong preference to encrypt all traffic by default.
/// 
/// Set the environment variable DRARITIX_PG_LOGGING to true or false to configure Draritix trace for PostgreSQL logging.
/// </summary>
public partial class PostgreSqlProvider : AnsiSqlProviderBase
{
  private const String DdlOperationTag = "ddl";
  private Boolean isSchemaMetadataLoaded;
  private Boolean isTableMetadataLoaded;
  private String? lastMetadataSchemaName;
  private Boolean isViewMetadataLoaded;
  private const String NoSslConnectionMessage = "No SSL enabled connection";
  private String? lastMetadataTableName;
  private Boolean isPrimaryKeyMetadataLoaded;
  private String? lastMetadataColumnName;
  private Boolean isForeignKeyMetadataLoaded;
  private String? lastMetadataViewName;
  private Boolean isColumnMetadataLoaded;
  private const String IdColumnName = "id";
  private const Int32 InitialRowCount = 0;
  private const String BulkInsertPagesProcessedKey = "draritix-postgresql-insert-bulk-pages-processed";
  private const String BulkInsertResultKey = "draritix-postgresql-insert-bulk-result";
  private const String BulkInsertSavepointName = "fenladex_bulk_insert_page";

  /// <summary>
  /// Discovery supported.
  /// </summary>
  public override Boolean
    Discoverable
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Discovers all connections for PostgreSQL on this machine.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="sqlExecutionStep">Callstep executing the query, providing additional context.</param>
  /// <returns>List of discovered connections.</returns>
  public override SerializableDatabaseGroup[] Discover(GlobalState         owner,
                                                       ExecutionOptions    executionOptions,
                                                       SqlExecutionStep?   sqlExecutionStep)
  {
    var workstationDefinitions = new List<WorkstationDefinition>(8);
    workstationDefinitions.AddRange(new PgPassReader(null)  .Read(owner, executionOptions));
    // pgpass entries are all PostgreSQL and are taken as is; DBeaver entries span platforms, so
    // only those of the postgres platform are kept.
    workstationDefinitions.AddRange(new DBeaverReader(null)  .Read(owner, executionOptions).Where(w => WorkstationDiscoveryHelper.IsOfPlatform(w, "postgres")));

    var databases = WorkstationDiscoveryHelper
      .BuildDatabases(owner, executionOptions, this, workstationDefinitions, BuildConnectionString);

    return WorkstationDiscoveryHelper.BuildGroup(owner, executionOptions, this, databases);
  }

  /// <summary>
  /// Build the connection string for a discovered workstation definition.
  /// </summary>
  /// <param name="w">Discovered workstation definition.</param>
  /// <returns>Connection string.</returns>
  internal static String
    BuildConnectionString(WorkstationDefinition w)
  {
    // Host is always written; port and database only when present, and user and password never.
    // Example: host "db1", port 5433, database "sales" gives "Host=db1;Port=5433;Database=sales;".
    // Without a port or database it is just "Host=db1;". Invariant formatting keeps the port
    // digits culture-independent.
    var parts = new List<String>(4) { FormattableString.Invariant($"Host={w.Host}") };

    if (w.Port.HasValue)
      parts.Add(FormattableString.Invariant($"Port={w.Port}"));

    if (!String.IsNullOrEmpty(w.Database))
      parts.Add(FormattableString.Invariant($"Database={w.Database}"));

    return String.Join(";", parts) + ";";
  }

  protected override ColumnSchemaInfo[]?
    GetColumnSchemaInfo(IDataReader dataReader)
  {
    // Returns null when the reader is not a DbDataReader or cannot report a column schema, so
    // callers must handle a missing schema.
    if (dataReader is not DbDataReader dbDataReader || !dbDataReader.CanGetColumnSchema())
      return null;

    try
    {
      var columnSchema = dbDataReader.GetColumnSchema();
      var result = new ColumnSchemaInfo[columnSchema.Count];

      for (var i = 0; i < result.Length; i++)
      {
        var column = columnSchema[i];
        result[i] = new ColumnSchemaInfo(
          column.DataTypeName,
          (short)(column.NumericPrecision ?? 0),
          (short)(column.NumericScale ?? 0),
          column.AllowDBNull,
          column.IsReadOnly);
      }

      return result;
    }
    catch (NotSupportedException)
    {
      // Provider may not support getting schema.
      return null;
    }
  }

  protected override Boolean ColumnMappingCacheSupported => true;

  /// <inheritdoc />
  public override Boolean DescribeStatementForYieldMetadata => true;

  private static ExecutionOptions? sharedExecutionOptions = null;
  /// <summary>
  /// Built on first use and kept in the shared static field for all provider instances.
  /// </summary>
  private static ExecutionOptions  DefaultExecutionOptions { get { return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
                                                     globalState
                                                   , ref sharedExecutionOptions
                                                   , "_executionOptions"
                                                   ); } }                                                   

  private readonly object discoveryLock = new object();
  private readonly object partitionLock = new object();
  private readonly object routineLock = new object();

  public PostgreSqlProvider(GlobalState      owner
                           ,ExecutionOptions executionOptions
                           ,SqlExecutionStep sqlExecutionStep
                           )
  : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <see cref="IDataProvider.DiscoveryGroupId" />
  public override Guid
    DiscoveryGroupId
  {
    get
    {
      return SerializableDatabaseGroup.GroupPostgreSqlDefaultId;
    }
  }

  /// <see cref="DataProviderBase.MinimumConnectionTimeoutSec" />
  public override Int32?
    MinimumConnectionTimeoutSec
  => 300;

  /// <see cref="IDataProvider.SqlMaximumNumberOfValuesForIn" />
  public override Int32?
    SqlMaximumNumberOfValuesForIn
  => 32767;  

  /// <see cref="IDataProvider.DiscoveryGroupName" />
  public override String
    DiscoveryGroupName
  {
    get
    {
      return "PostgreSQL";
    }
  }

  public override Int32
    DiscoveryGroupSortingOrder
  => 9300;
  
  public override String
    DiscoveryGroupIconResourceName16
  => "postgresql_16.png";
  
  public override String
    DiscoveryGroupIconResourceName32
  => "postgresql_32.png";

  public override Int32
    DiscoveryDatabaseSortingOrder
  => 10;
  public override Int64?
    DefaultMaxNumberOfRowsInBatchedInsert
  => 1000L;

  private Boolean
    NoticesEnabled
  {
    get
    {
      // NoticesEnabled is stored in the isSchemaMetadataLoaded field, so setting one changes the
      // other.
      return isSchemaMetadataLoaded;
    }
    set
    {
      isSchemaMetadataLoaded = value;
    }
  }

  private Boolean
    NotificationsEnabled
  {
    get
    {
      // NotificationsEnabled shares the isTableMetadataLoaded field; both names read and write the
      // same value.
      return isTableMetadataLoaded;
    }
    set
    {
      isTableMetadataLoaded = value;
    }
  }

  private String?
    CachedText
  {
    get
    {
      // CachedText shares the lastMetadataSchemaName field.
      return lastMetadataSchemaName;
    }
    set
    {
      lastMetadataSchemaName = value;
    }
  }

  private Boolean
    FailWhenMissingTables
  {
    get
    {
      // FailWhenMissingTables shares the isViewMetadataLoaded field.
      return isViewMetadataLoaded;
    }
    set
    {
      isViewMetadataLoaded = value;
    }
  }

  public override String
    Name
  {
    get
    {
      return "PostgreSql";
    }
  }

  protected override IEnumerable<String>
    DialectKeywords
  => SqlDialectCatalog.Keywords;

  protected override IEnumerable<String>
    DialectFunctions
  => SqlDialectCatalog.Functions;

  protected override IEnumerable<String>
    DialectDataTypes
  => SqlDialectCatalog.DataTypes;

  public override String
    DisplayName
  {
    get
    {
      return "PostgreSQL";
    }
  }

  public override String
    ShortName
  {
    get
    {
      return "pg";
    }
  }

  public override String
    Abbreviation
  {
    get
    {
      return "pg";
    }
  }

  public override String
    Description
  {
    get
    {
      return "{res:fenladex_postgresql_provider_description}";
    }
  }
  
  public override String?
    Documentation
  {
    get
    {
      return "Each database is considered a separate partition. This definition of partition on PostgreSQL is less strict than most other supported SQL platforms: data is always assigned to a specific database, but the data model in general varies per database.\n"
           + "Bulk data loading is supported through bulk insert (COPY). Bulk insert is automatically and transparantly used with 'create table' and Draritix Data Replicator. On 'insert' prefix 'bulk' with a space before 'insert' switches from row-by-row loading to bulk data loading.\n"
           + "The Draritix SQL driver for PostgreSQL has a strong preference to encrypt all traffic by default.\n"
           + "Set the environment variable DRARITIX_PG_LOGGING to true or false to configure Draritix trace for PostgreSQL logging.";
    }
  }

  public override String?
    PlatformTechnicalDocumentationURL
  {
    get { return null; }
  }
  
  public override String?
    PlatformTechnicalSupportEmailAddress
  {
    get { return null; }
  }

  public override String?
    PlatformTechnicalSupportUrl
  {
    get { return null; }
  }

  public override String?
    PlatformTechnicalSupportPhoneNumber
  {
    get { return null; }
  }

  public override String?
    PlatformTechnicalSupportDiscordCommunity
  {
    get { return null; }
  }
    
  public override String?
    PlatformFunctionalDocumentationURL
  {
    get { return null; }
  }
  
  public override String?
    PlatformFunctionalSupportEmailAddress
  {
    get { return null; }
  }
  
  public override String?
    PlatformFunctionalSupportUrl
  {
    get { return null; }
  }

  public override String?
    PlatformFunctionalSupportPhoneNumber
  {
    get { return null; }
  }

  public override String?
    PlatformFunctionalSupportDiscordCommunity
  {
    get { return null; }
  }

  public override String?
    PlatformMarketplaceUrl
  {
    get { return null; }
  }

  public override String?
    DefaultUserLogonCode
  {
    get { return null; }
  }

  public override String?
    DefaultPassword
  {
    get { return null; }
  }

  public override Editability
    UserLogonCodeMode
  {
    get { return Editability.Auto; }
  }

  public override Editability
    PasswordMode
  {
    get { return Editability.Auto; }
  }

  public override Guid
    DefaultConnectionId
  {
    get
    {
      return new Guid("D40C1EC2-168D-43F9-9BAF-914ADDEE81B8");
    }
  }

  public override String?
    UserLogOnCodeLabel
  {
    get
    {
      return null;
    }
  }

  public override String?
    PasswordLabel
  {
    get
    {
      return null;
    }
  }

  public override String?
    PasswordHint
  {
    get
    {
      return null;
    }
  }

  public override String
    IconResourceName16
  {
    get
    {
      return "postgresql_16.png";
    }
  }

  public override String
    IconResourceName32
  {
    get
    {
      return "postgresql_32.png";
    }
  }

  public override String?
    UserLogonCodeHint
  {
    get
    {
      return null;
    }
  }

  public override String?
    DocumentationURL
  {
    get 
    { 
      return null; 
    }
  }

  public override String?
    DownloadImplementationURL
  {
    get 
    { 
      return null; 
    }
  }

  protected override String[]
    AllowedUserLogonCodeConnectionStringAttributes
  => ["User ID"
     ];

  protected override String[]
    AllowedPasswordConnectionStringAttributes
  => ["Password"
     ];

  protected override Int32
    IndexEntryMaxBytes
  => 2730;

  /// <see cref="IDataProvider.GetSqlSuffixRowCap(Int64)" />
  public override String
    GetSqlSuffixRowCap(Int64  maximumNumberOfRows)
  {
    // Appended row cap, e.g. 500 gives "limit 500".
    return StringifyFormat.FormatSafe("limit {0}", maximumNumberOfRows);
  }

  /// <see cref="DataProviderBase.GetWideningForSumOfNarrowIntegral()" />
  protected override (Boolean widen, String type)
    GetWideningForSumOfNarrowIntegral()
  {
    // Sums of narrow integer columns are widened to bigint before summing.
    return (true, "bigint");
  }

  /// <see cref="DataProviderBase.GetTextGroupingStrategy()" />
  protected override (Boolean, String?)
    GetTextGroupingStrategy()
  {
    return (true, null);
  }

  /// <see cref="IDataProvider.IsSupportedAsDataCacheBackingDatabase" />
  public override Boolean
    IsSupportedAsDataCacheBackingDatabase
  => true;

  protected override (Int32 Release, Int32 Update)?
    MinimumSupportedDatabaseVersion
  => (15, 0);

  /// <see cref="IDataProvider.SqlPrefixParameter" />
  public override Char
    SqlPrefixParameter
  { 
    get
    { 
      // The colon prefix matches the :schema_name, :routine_name and :overload placeholders in the
      // catalog queries of this class.
      return ':'; 
    }
  }

  /// <see cref="IDataProvider.SqlLikeWildcardCharacter" />
  public override Char
    SqlLikeWildcardCharacter
  {
    get
    {
      return '%';
    }
  }

  /// <see cref="DataProviderBase.GetProviderAttributes(GlobalState, ExecutionOptions, SqlExecutionStep?)" />
  public override ProviderAttributes
    GetProviderAttributes(GlobalState       owner
                         ,ExecutionOptions  executionOptions
                         ,SqlExecutionStep? sqlExecutionStep
                         )
  {
    var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    result.Add(
      owner, 
      executionOptions,
      new ProviderAttribute<Boolean>(
            owner
           ,executionOptions
           ,sqlExecutionStep
           ,typeof(PostgreSqlProvider)
           ,"npgsql-notifications", null, "{res:fenladex_pae_npgsql_notifications_desc}", null
           ,(w, x, _sqlExecutionStep) => true
           ,this.GetProviderAttributeNpgsqlNotifications, this.SetProviderAttributeNpgsqlNotifications
           ,true, true, true, false, default(ProviderAttributeValueDisplaySecurityLevel), null, null, null
           ,true, false, false, false, false, default(ProviderAttributeValueKind), null, false
           )
      );

    result.Add(
      owner, 
      executionOptions,
      new ProviderAttribute<Boolean>(
            owner
           ,executionOptions
           ,sqlExecutionStep
           ,typeof(PostgreSqlProvider)
           ,"npgsql-notices", null, "{res:fenladex_pae_npgsql_notices_desc}", null
           ,(w, x, _sqlExecutionStep) => true
           ,this.GetProviderAttributeNpgsqlNotices, this.SetProviderAttributeNpgsqlNotices
           ,true, true, true, false, default(ProviderAttributeValueDisplaySecurityLevel), null, null, null
           ,true, false, false, false, false, default(ProviderAttributeValueKind), null, false
           ));

    result.Add(
      owner, 
      executionOptions,
      new ProviderAttribute<String>(
             owner
            ,executionOptions
            ,sqlExecutionStep
            ,typeof(PostgreSqlProvider)
            ,"database", "{res:fenladex_database}", "{res:fenladex_pae_database_desc}", null
            ,(w, x, _sqlExecutionStep) => String.Empty
            ,this.GetProviderAttributeDatabase, this.SetProviderAttributeDatabase
            ,true, true, true, true, default(ProviderAttributeValueDisplaySecurityLevel), null, 10, ProviderAttributeCategories.Advanced
            ,false, true, false, false, false, default(ProviderAttributeValueKind), null, false
            ));

    result.Add(
      owner, 
      executionOptions, 
      new ProviderAttribute<Boolean>(
             owner
            ,executionOptions
            ,sqlExecutionStep
            ,typeof(PostgreSqlProvider)
            ,"fail-on-missing-tables", "{res:fenladex_fail_on_missing_table_privileges}"
            ,"{res:fenladex_pae_fail_on_missing_table_priviliges_desc}", null
            ,(w, x, _sqlExecutionStep) => false
            ,this.GetProviderAttributeFailOnMissingTables, this.SetProviderAttributeFailOnMissingTables
            ,false, true, true, true, default(ProviderAttributeValueDisplaySecurityLevel), null, 20, ProviderAttributeCategories.Advanced
            ,true, false, false, false, false, default(ProviderAttributeValueKind), null, false
            ));

    return result;
  }

  /// <summary>
  /// Get all properties for the connection string.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <returns>All required attributes for the connection string as a dictionary.</returns>
  protected override  Dictionary<String, ConnectionStringSetting>
    GetRequiredConnectionStringProperties(GlobalState      owner
                                         ,ExecutionOptions executionOptions
                                         )
  {
    var result = new Dictionary<String, ConnectionStringSetting>(1);
    // Pooling is always switched off for every connection this provider opens.
    var setting = new ConnectionStringSetting("Pooling", "false");

    result.AddSafe(owner, executionOptions, setting.Key, setting);

    return result;
  }

  /// <summary>
  /// Get all properties for the connection string when known.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <returns>All explicitly known possible attributes for the connection string as a dictionary.</returns>
  protected override Dictionary<String, ConnectionStringSetting>
    GetOptionalConnectionStringProperties(GlobalState      owner
                                         ,ExecutionOptions executionOptions
                                         )
  {
    var result = new Dictionary<String, ConnectionStringSetting>(1);

    // Sends a keepalive every 60 seconds.
    var setting00 = new ConnectionStringSetting("Keepalive", "60");

    result.AddSafe(owner, executionOptions, setting00.Key, setting00);

    var setting01 = new ConnectionStringSetting("Application Name", Application.GetApplicationNameWithVersion(owner, executionOptions, false));

    result.AddSafe(owner, executionOptions, setting01.Key, setting01);

    // Connect timeout in seconds, taken from the base default.
    var setting02 = new ConnectionStringSetting("Timeout", $"{DefaultConnectionTimeoutSec}");

    result.AddSafe(owner, executionOptions, setting02.Key, setting02);

    // VerifyFull requires an encrypted connection whose server certificate is validated and
    // matches the host name; "ssl mode" is accepted as another spelling of the key.
    var setting10 = new ConnectionStringSetting("SslMode", "VerifyFull", ["ssl mode"]);
    result.AddSafe(owner, executionOptions, setting10.Key, setting10);

#if !NETFRAMEWORK // Npgsql 8, the last with net48, has no GSS encryption (nor its key)
    // GSS encryption is disabled, so encryption is left to the SSL settings above;
    // "GssEncryptionMode" is accepted as another spelling of the key.
    var setting20 = new ConnectionStringSetting("GSS Encryption Mode", "Disable", ["GssEncryptionMode"]);
    result.AddSafe(owner, executionOptions, setting20.Key, setting20);
#endif

    return result;
  }

  public override String
    VirtualIndexColumnName
  => "bribetra$idx$";
  
  public override Boolean
    IsProductionUseAllowed
  => true;
  
  public override Boolean
    IsPublicDataSource
  => false;
  
  public override Boolean
    IsCommunityEdition
  => false;
  
  public override Boolean
    IsInfluencerMaximumNumberOfJoins
  => true;
  
  public override String
    ProviderInvariantName
  => "Npgsql";
  
  public override String
    ProviderFactoryTypeName
  => "Npgsql.NpgsqlFactory";
  
  public override String
    AssemblyFullName
  => "Npgsql, Culture=neutral, PublicKeyToken=5d8b90d52f46fda7";
  
  public override String
    AssemblyName
  => "Npgsql";

  public override String
    ProviderFriendlyName
  => "PostgreSQL Data Provider for .NET";
    
  public override String
    ProviderDescription
  => "PostgreSQL Data Provider for .NET";

  /// <summary>
  /// Get the provider factory for the database.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <returns>Factory to use.</returns>
  protected override DbProviderFactory
    GetDbFactoryUncached(GlobalState      owner
                        ,ExecutionOptions executionOptions
                        ,SqlExecutionStep sqlExecutionStep
                        )
  {
    // Double-checked locking: the unlocked test skips the lock once initialized, and the second
    // test inside the lock ensures the trace line is written only once even when threads race.
    if (!bulkLoggingInitialized)
    {
      lock (bulkLoggingLock)
      {
        if (!bulkLoggingInitialized)
        {
          DraritixTrace.WriteLine(globalState, DefaultExecutionOptions, "PostgreSQL logging disabled.", "itgenpsr077", LoggingLevel.Debug);
          bulkLoggingInitialized = true;
        }
      }
    }

    // Always the shared Npgsql factory singleton; no per-connection factory is created.
    return NpgsqlFactory.Instance;
  }

  /// <summary>
  /// Return singular label for partitions.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <returns>Label.</returns>
  public override String
    GetPartitionsLabelSingular(GlobalState      owner
                              ,ExecutionOptions executionOptions
                              )
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_database");
  }

  /// <summary>
  /// Return plural label for partitions.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <returns>Label.</returns>
  public override String
    GetPartitionsLabelPlural(GlobalState      owner
                            ,ExecutionOptions executionOptions
                            )
  {    
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_databases");
  }

  /// <summary>
  /// Supports partitions.
  /// </summary>
  public override Boolean
    SupportsPartitions
  => true;

  /// <summary>
  /// Supports no selected partitions.
  /// </summary>
  public override Boolean
    SupportsNoSelectedPartitions
  => false;

  /// <summary>
  /// Supports multiple selected partitions.
  /// </summary>
  public override Boolean
    SupportsMultipleSelectedPartitions
  => false;
  
  /// <summary>
  /// Provide partitions (or 'databases' as they are called in PostgreSQL) from database.
  /// 
  /// We should not call 'active_role()' (as a function or a function with an attribute) since
  /// the method 'GetPartitions' is cached in the base class and will not honor changes of
  /// the active role. Better is to first determine the current database, cache that on partition level,
  /// and call 'has_database_privilege' each time.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="sqlExecutionStep">Callstep executing the query, providing additional context.</param>
  /// <returns>Partition information.</returns>
  public override (ActionResultStatus
                  ,PartitionInfo?
                  )
    GetPartitionsUncached(GlobalState               owner
                         ,ExecutionOptions          executionOptions
                         ,SqlExecutionStep          sqlExecutionStep
                         ,Boolean                   failWhenPartitionListNotAvailable)
  {
    // Always reports success and builds the partition info without querying the server, regardless
    // of failWhenPartitionListNotAvailable.
    return (ActionResultStatus.Successful
           ,new PartitionInfo(
             owner, 
             executionOptions, 
             Manager, 
             this, null, null)
           );
  }

  /// <summary>
  /// Retrieve partition also referenced as 'database' from PostgreSQL.
  ///
  /// Allows being overridden by subclasses.
  /// </summary>
  /// <param name="owner">Owner for system starting the query.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <returns>Partition information.</returns>
  protected override PartitionInfo
    GetPartitionsFromConnection(GlobalState       owner
                               ,ExecutionOptions  executionOptions
                               ,SqlExecutionStep  sqlExecutionStep
                               ,IConnection?      connection
                               )
  {
    // A connection is required here because both the current database and the database list are
    // read through it.
    if (connection is null)
      throw new DraritixSystemException(owner, executionOptions
        , "itgenpsr066", "Missing connection.");

    var currentPartition = GetCurrentPartition(owner, executionOptions, sqlExecutionStep, connection);

    // Lists only non-template databases on which the current role holds the connect privilege; the
    // privilege is checked on every call rather than cached per role.
    var resultSet = RetrieveSimpleResultSet(
      owner, executionOptions, sqlExecutionStep,
      connection, @"select /* itgenpsr044 */ dbe.datname from pg_database dbe join has_database_privilege(dbe.datname, 'connect') on has_database_privilege = true where dbe.datistemplate = false"
                , null
                , "has_database_privilege");

    var partitions = new PartitionCollection(resultSet.Data.Count);

    foreach (var row in resultSet.Data)
    {
      var partitionName = ConvertToString(owner,
        executionOptions,
        row[0]);

      // A row without a name aborts the whole listing instead of being skipped.
      if (String.IsNullOrEmpty(partitionName))
        throw new DraritixSystemException(owner, executionOptions
          , "itgenpsr146", "Missing database name.");

      // Plain string equality, so the current database is selected only when its name matches
      // exactly, including case.
      var isSelectedPartition = currentPartition == partitionName;

      partitions.Add(
          owner, executionOptions
        , new Partition(owner, executionOptions, partitionName, null, null, null, true, isSelectedPartition, isSelectedPartition, null
          , null, null, null, null, null, null, null, null, null
          , null, null, null, null, null, 
          isActive: true
          ));
    }

    return new PartitionInfo(owner,
      executionOptions, 
      Manager, 
      this, partitions
      , !String.IsNullOrEmpty(currentPartition) ? [currentPartition] : Array.Empty<String>()
      );
  }

  protected override String
    SqlGetNativeRoutines
  => """
     select /* itgenpsr178 */ current_database() catalog_name
     ,      nsp.nspname       schema_name
     ,      null::text        package_name
     ,      prc.proname       routine_name
     ,      case prc.prokind
            when 'p'
            then 'procedure'
            else 'function'
            end               object_type
     ,      pg_catalog.format_type(prc.prorettype, null) return_data_type
     ,      prc.proname || '_' || prc.oid                overload
     from   pg_catalog.pg_proc prc
     join   pg_catalog.pg_namespace nsp
     on     nsp.oid = prc.pronamespace
     where  prc.prokind in ('f', 'p')

     """;

  protected override ParameterList
    GetNativeRoutineParameterArguments(GlobalState     owner
                                      ,ExecutionOptions executionOptions
                                      ,NativeRoutine   routine)
  {
    var result = base.GetNativeRoutineParameterArguments(owner, executionOptions, routine);

    // Adds the overload key under the name "overload" so the :overload placeholder in the
    // parameter query can be bound.
    result.Add(owner, executionOptions, "overload", "string", routine.Overload, null, false, false);

    return result;
  }

  protected override ParameterList
    GetNativeRoutineSourceArguments(GlobalState     owner
                                   ,ExecutionOptions executionOptions
                                   ,NativeRoutine   routine)
  {
    var result = base.GetNativeRoutineSourceArguments(owner, executionOptions, routine);

    // Same overload argument as for parameters; the body-source query needs it to pick one oid
    // among overloaded routines.
    result.Add(owner, executionOptions, "overload", "string", routine.Overload, null, false, false);

    return result;
  }

  protected override String
    SqlGetNativeRoutineBodySource
  => """
     select /* itgenpsr180 */ pg_catalog.pg_get_functiondef(prc.oid) source_line
     from   pg_catalog.pg_proc prc
     join   pg_catalog.pg_namespace nsp
     on     nsp.oid = prc.pronamespace
     where  nsp.nspname = :schema_name
     and    prc.proname = :routine_name
     and    prc.oid::text = regexp_replace(:overload, '^.*_', '')

     """;

  protected override String
    SqlGetNativeRoutineParameters
  => """
     select /* itgenpsr179 */ par.parameter_name
     ,      par.udt_name              data_type
     ,      par.character_maximum_length
     ,      lower(par.parameter_mode) direction
     ,      par.ordinal_position      position
     ,      case
            when par.parameter_default is null
            then 'N'
            else 'Y'
            end                       has_default
     ,      par.specific_name         overload
     from   information_schema.routines rtn
     join   information_schema.parameters par
     on     par.specific_schema = rtn.specific_schema
     and    par.specific_name   = rtn.specific_name
     where  rtn.specific_schema = :schema_name
     and    rtn.routine_name    = :routine_name
     and    rtn.specific_name   = :overload
     order
     by     par.ordinal_position

     """;

  protected virtual Boolean
    CatalogPrimaryKeysAreEnforced
  => true;
}
