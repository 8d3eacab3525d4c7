using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Abstract base class of an Ansi SQL database which is more or less ADO.NET compliant.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
{
    #region Constants

    private const int MaximumNumberOfMembersPerSingleInClause                       = 32;
    private const string NativeRoutinesName                                         = "$$Native$$";
    private const string DatabaseTableName                                          = "Database";
    private const string PooledConnectionsTableName                                 = "PooledConnections";
    private const string CollectionsTableName                                       = "Collections";
    private const string DataSourceInformationTableName                             = "DataSourceInformation";
    private const string DataTypesTableName                                         = "DataTypes";
    private const string RestrictionsTableName                                      = "Restrictions";
    private const string MetadataTableName                                          = "Metadata";
    private const int    NumberOfRowTestsForConnectionOpenProblem                   = 15;
    private const int    EstimatedRatioOfAverageSqlLengthWithBindVariablesToMaximum = 60;
    private const int    DefaultSqlLengthFromStatement                              = 1000;
    private const bool   DefaultSupportAuthenticationModeApplication                = true;
    private const bool   DefaultSupportAuthenticationModeDatabase                   = false;
    
    #endregion Constants

    #region Fields

    private string lastSuccessfulConnectionString;
    private int lastSuccessfulConnectionTimeout = 0;
    private int lastSuccessfulConnectionMaximumPoolSize = 0;
    private readonly bool cancelCommandOnTimeout = true;
    private bool prepareCommands = false;
    private string lastSuccessfulDataSource;
    private string lastSuccessfulDataBaseName;
    private string lastSuccessfulHostName;
    private System.Net.IPAddress lastSuccessfulHostIpAddress;
    private string lastSuccessfulDatabaseVersionNumber = null;
    private const int lastSuccessfulDatabaseVersionNumberFault = -1;
    private string lastSuccessfulHostNameFull;
    private string lastSuccessfulUserNative;
    private const int lastSuccessfulClientIdentifierFault = -1;
    private string lastSuccessfulClientIdentifier;
    private string lastSuccessfulDatabaseName;
    private string lastSuccessfulSessionDatabaseName;
    private int? lastSuccessfulSessionId = null;
    private int? lastSuccessfulSessionSerialNumber;
    private const int Neighborhood = 300;
    private int lastAssessedCommandTimeout;
    private string cachedConnectionStringByCommandTimeout = null;
    private int testCounter;
    private const int RollBackRepairModulo = 1;
    private const int CommitModulo         = 8;
    private const int UpdateModulo4        = 1;
    private const int MergeModulo4         = 2;
    private const int DefaultModulo        = 4;
    private const string DefaultActionType = "DEFAULT";
    private int    numberOfConnectionRebuilds;
    private int    numberOfConnectionRecoveries;
    private int?   assessedCommandTimeout;
    private int    numberOfConcurrentRequests;
    private int    numberOfMaximumConcurrentRequests;
    private long   numberOfTotalRequests;
    private int    numberOfConcurrentHeavyRequests;
    private int    numberOfMaximumConcurrentHeavyRequests;
    private long   numberOfTotalHeavyRequests;
    private long   mostRecentTestDurationNanoseconds;
    private long   averageTestDurationNanoseconds;
    private DateTime? mostRecentTestFinishedUtc;
    private const int AdoNetDefaultCommandTimeout = 30;
    private const int NearExpiryClientConnectionThresholdSeconds           = 300;
    private const int NearExpiryClientConnectionSqlNetExpireThresholdSeconds  = 480;
    internal const int MinimumRetryCount  = 1;
    internal const int OneHourSeconds  = 3600;
    private int? connectionOverhead = null;
    private int? executionOverhead = null;

    /// <summary>
    /// Starts as the UTC time at which the instance is constructed, so the field already holds a
    /// value before anything resets it.
    /// </summary>
    private DateTime? lastExpireReset = DateTime.UtcNow;

    private const int NearMaximumCommandDurationConnection = 10;
    private int databaseConnectionMaximumLifetimeWarningCommandDuration;
    private int maximumOpenedConnections;
    private int? maximumConnectionDurationSeconds;
    private int numberOfNearMaximumCommandDurations;
    private const int NearMaximumCommandDurationExecutions = 500;
    private const int NearMaximumCommandDurationExecutionsDefault = 1000;
    private static ExecutionOptions executionOptionsStatic;
    private bool processedElementsForMaxConnectionLimit;
    private System.Threading.Timer connectionTimer;
    private int alternativeSql;
    private System.Data.Common.DbProviderFactory providerFactory;
    private System.Data.Common.DbTransaction currentTransaction;
    private int transactionNestingLevel;
    private DataContainerMetadata dataContainerMetadata;
    /// <summary>
    /// The data source fields from here down to dataSourceParameterNameMaxLength are cleared and
    /// then refilled by PrepareMetadataStructure from the DataSourceInformation schema. They stay
    /// null when the driver does not list that collection.
    /// </summary>
    private string dataSourceCompositeIdentifierSeparatorPattern;
    private string dataSourceDataSourceProductName;
    private string dataSourceProductVersion;
    private string dataSourceProductVersionNormalized;
    private string dataSourceIdentifierPattern;
    /// <summary>
    /// Protected so derived providers can read the IdentifierCase value that
    /// PrepareMetadataStructure takes from DataSourceInformation. It is null until that method has
    /// set it.
    /// </summary>
    protected int? dataSourceIdentifierCase;
    private int? dataSourceGroupByBehavior;
    private string dataSourceParameterMarkerFormat;
    private string dataSourceParameterMarkerPattern;
    private string dataSourceParameterNamePattern;
    /// <summary>
    /// Protected for derived providers. It holds the QuotedIdentifierPattern read from
    /// DataSourceInformation, or null before PrepareMetadataStructure runs or when the collection
    /// is absent.
    /// </summary>
    protected string dataSourceQuotedIdentifierPattern;
    private string dataSourceQuotedIdentifierCase;
    private string dataSourceStatementSeparatorPattern;
    private string dataSourceStringLiteralPattern;
    private int? dataSourceSupportedJoinOperators;
    private bool? dataSourceOrderByColumnsInSelect;
    private int? dataSourceParameterNameMaxLength;
    private NativeRoutines nativeRoutines;
    private const string NativeRoutinesActivityName = "native routines";
    private const string NativeRoutineParametersActivityName = "native routine parameters";
    private const string NativeRoutineSourceActivityName = "native routine source";
    private bool nativeRoutinesLoaded;
    private string nativeRoutinesDataContainerId;
    private static SlowStatementDiagnostics slowStatementDiagnostics;
    private const string RowIdColumnName = "rowid$";
    private const int SlowStatementProbeSampleSize = 100;
    private const int SlowStatementProbeMinimumExecutions = 2;
    private const long SlowStatementProbeThresholdMilliseconds = 100L;
    private System.Threading.Tasks.Task slowStatementProbeTask;
    private System.Threading.CancellationTokenSource slowStatementProbeCancellation;
    #endregion Fields

    #region Properties

    /// <summary>
    /// Character that needs to be prepended to the name of a parameter.
    /// </summary>
    public abstract override char SqlPrefixParameter
    {
        // Declared abstract override, so every concrete provider must supply the prefix again even
        // though a base class already declares this member.
        get; 
    }

    /// <summary>
    /// LIKE wildcard character.
    /// </summary>
    public abstract char SqlLikeWildcardCharacter
    {
        get; 
    }

    /// <summary>
    /// The name of the type of provider factory implementing System.Data.Common.DbProviderFactory.
    /// </summary>
    public abstract string ProviderFactoryTypeName
    {
        get; 
    }

    /// <summary>
    /// The full assembly name of the ADO.NET driver.
    /// </summary>
    public abstract string AssemblyFullName
    {
        get; 
    }
    
    /// <summary>
    /// The name of the ADO.NET driver assembly.
    /// </summary>
    public abstract string AssemblyName
    {
        get; 
    }

    /// <summary>
    /// Friendly name of this particular data provider.
    /// </summary>
    public abstract string ProviderFriendlyName
    {
        get; 
    }

    /// <summary>
    /// Provider invariant name of provider.
    /// </summary>
    public abstract string ProviderInvariantName
    {
        get;
    }

    /// <summary>
    /// An user friendly description of the current information provider.
    /// </summary>
    public abstract string ProviderDescription
    {
        get; 
    }

    /// <summary>
    /// Virtual name of the index column.
    /// </summary>
    public abstract string VirtualIndexColumnName
    {
        get; 
    }

    /// <summary>
    /// First index of result of virtual query, starting with zero.
    /// </summary>
    public const string VIRT_COLUMN_START_INDEX = "start_index";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_FROM = "from";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_WHERE = "where";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_UPPER = "upper";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_LOWER = "lower";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_ORDER_BY = "order by";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_AND = "and";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_OR = "or";

    /// <summary>
    /// Text used in most queries.
    /// </summary>
    protected const string SQL_KEYWORD_DESCENDING = "desc";

    /// <summary>
    /// Virtual column to contain the maximum number of rows to be fetched.
    /// </summary>
    public const string VIRT_COLUMN_MAX_ROW_COUNT = "max_row_count";

    /// <summary>
    /// Indicates if the provider has been logged off permanently.
    /// </summary>
    private bool permanentLogOff;

    /// <summary>
    /// The cached ADO.NET connectionstring.
    /// </summary>
    private string cachedConnectionString;

    private string cachedConnectionStringSource;

    /// <summary>
    /// Parameter list to be used during login.
    /// </summary>
    private ParameterList loginParameterList;

    /// <summary>
    /// The maximum length of an SQL statement.
    /// </summary>
    private int maximumSqlLength = 0;

    /// <summary>
    /// Indicates if timestamp is limited in owner query statement.
    /// </summary>
    private bool? timestampLimitedAccess;

    /// <summary>
    /// Specified statement timeout in seconds.
    /// </summary>
    private string statementTimeoutSeconds;

    private bool? supportsTransactions;

    private bool hasPendingTransaction;

    /// <summary>
    /// Maximum number of rows to fetch when no limit has been supplied.
    /// </summary>
    private System.Nullable<int> fetchAllRowsLimit;

    #endregion Properties
    #region Methods

    /// <summary>
    /// Gets the current partition of the connection.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">Reference for progress registration.</param>
    /// <param name="pooledConnection">Live database connection for database queries to determine properties.</param>
    /// <returns></returns>
    protected abstract string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection);

    /// <summary>
    /// Gets the client information of the connection.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">Reference for progress registration.</param>
    /// <param name="pooledConnection">Live database connection for database queries to determine properties.</param>
    /// <returns></returns>
    protected abstract UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

    /// <summary>
    /// Gets the user language of the connection.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">Reference for progress registration.</param>
    /// <param name="pooledConnection">Live database connection for database queries to determine properties.</param>
    /// <returns></returns>
    protected abstract string GetUserLanguage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

    /// <summary>
    /// Get the container which identifies this database container.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">Reference for progress registration.</param>
    /// <param name="pooledConnection">Live database connection for database queries to determine properties.</param>
    /// <returns>A globally unique identification for the current client server, such as a server name plus an instance and the current database name.</returns>
    protected abstract string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

    /// <summary>
    /// Get the version string.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">Reference for progress registration.</param>
    /// <param name="pooledConnection">Live database connection for database queries to determine properties.</param>
    /// <returns>Version string of the current database server.</returns>
    protected abstract string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

    /// <summary>
    /// Get the simple version number representation.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">Reference for progress registration.</param>
    /// <param name="pooledConnection">Live database connection for database queries to determine properties.</param>
    /// <returns>Version number of the current database data source.</returns>
    protected abstract string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

    /// <summary>
    /// Get the number of seconds for the offset of the current session against UTC.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">Reference for progress registration.</param>
    /// <param name="pooledConnection">Live database connection for database queries to determine properties.</param>
    /// <returns>The offset of Coordinated Universal Time (UTC) in seconds for the current connection. E.g. 3600.</returns>
    protected abstract int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

    /// <summary>
    /// The number of bytes allowed for an index entry.
    /// </summary>
    protected abstract int IndexEntryMaxBytes { get; }

    /// <summary>
    /// Logs on to the target data source.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">SQL Execution step to be performed.</param>
    /// <param name="pooledConnection">Database connection for which to log on.</param>
    /// <param name="credentials">Credentials to used while trying to log on.</param>
    /// <returns></returns>
    private void PooledConnectionLoginOnce(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection, Credentials credentials)
    {
        // The using declaration keeps the client activity open until the method returns or throws.
        // The close, the building of the connection string and every open attempt below therefore
        // fall inside one traced logon.
        using var ss = TraceActivity.Start(owner, executionOptions, "database logon", System.Diagnostics.ActivityKind.Client, "itgenase195");

        // A null pooled connection fails before anything is closed. The native connection resolved
        // from it must also exist, because Close and Open below act on it directly and every retry
        // reuses the same object.
        if (pooledConnection is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase312", "Connection is null.");
        }

        var connection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

        if (connection is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase073", "Database connection is null.");
        }

        // Make sure we create a clean start.

        DraritixTrace.WriteLine(owner, executionOptions,
                                 $"Database connection ID #{pooledConnection.Id} is still defined and might still be open. Close database connection first, ignoring any errors. Database connection was created {pooledConnection.CreatedUtc} (UTC), used {pooledConnection.NumberOfUsages:N0} times for a total of {pooledConnection.UsageDurationMs:N0} ms and last used on {pooledConnection.LastUseEndUtc} (UTC).", "itgenase184", LoggingLevel.Info, duration: pooledConnection.UsageDurationMs, count: pooledConnection.NumberOfUsages);

        // Closing first gives every logon a fresh open. Any failure in the hook, the attribute
        // update or Close is logged as a warning and swallowed, so a connection that is already
        // broken or closed cannot stop the new open further down.
        try
        {
            // The before-close hook runs ahead of SetConnectionAttributesOnClose and Close, so a
            // derived provider still receives the connection before this method closes it.
            OnBeforeClose(owner, executionOptions, sqlExecutionStep, pooledConnection);

            // Only the concrete Connection type gets its attributes updated on close. Other
            // IConnection implementations skip that step and go straight to Close.
            if (pooledConnection is Connection castPooledConnection)
            {
                SetConnectionAttributesOnClose(castPooledConnection);
            }

            connection.Close();
        }
        catch (Exception ex)
        {
            DraritixTrace.WriteLine(
                                     owner, 
                                     executionOptions, 
                                     $"Ignoring exception during close: {ex}", 
                                     "itgenase185", 
                                     LoggingLevel.Warning);
        }

        // Database and DataContainer are checked only after the old connection was closed. A
        // missing configuration therefore still leaves that connection closed when ase044 or
        // ase045 is thrown.
        if (Database is null)
        {
            throw new DraritixSystemException(owner, executionOptions,
                                     "itgenase044",
                                     "Missing database information when trying to log on.");
        }                 

        if (DataContainer is null)
        {
            throw new DraritixSystemException(owner, executionOptions,
                                     "itgenase045",
                                     "Missing data container information when trying to log on.");
        }    

        // The direct cast requires DataContainer to be a SerializableDataContainer; any other type
        // throws InvalidCastException here. The out value of GetConnectionAttributes is discarded.
        ConnectionStringAttributes connectionStringAttributes = ((SerializableDataContainer)DataContainer).GetConnectionAttributes(owner, executionOptions, false, out _);

        bool windowsSspiMode;

        // The Windows check on the container's attributes decides two things below: whether the
        // authentication mode rules run at all, and which identity label goes to
        // SetDatabaseConnectionIdentity.
        if (IsWindowsIdentityName(owner, executionOptions, connectionStringAttributes))
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     "Using Windows authentication to log on to the database.",
                                     "itgenase186",
                                     LoggingLevel.Info);

            windowsSspiMode = true;
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     "Using database authentication to log on to the database.",
                                     "itgenase187",
                                     LoggingLevel.Info);

            windowsSspiMode = false;
        }

        // The composed string is the starting point. The rewrite branch may replace it, and the
        // required and optional settings further down are applied to it in every case.
        var connectionString = connectionStringAttributes.ComposedConnectionString;

        // When rewriting is not allowed, the composed string skips both the restructuring and the
        // authentication mode rules. On that path no credentials are merged into the string by
        // this method.
        if (((SerializableDataContainer)DataContainer).AllowConnectionStringRewrite)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Rebuild ANSI SQL connection string.", "itgenase188");

            connectionString = StructureConnectionString(owner, executionOptions, sqlExecutionStep, connectionString).ConnectionString;

            // Windows mode takes none of the branches below, so with Windows authentication no
            // logon code or password from credentials is written into the connection string.
            if (!windowsSspiMode)
            {
                var authenticationMode = Database.AuthenticationMode;

                // Default resolves to Database when that mode is supported, otherwise to
                // Application, and fails with ase292 when neither is supported. For example, with
                // Database unsupported and Application supported, Default becomes Application, and
                // only the Application support check runs afterwards.
                if (authenticationMode == AuthenticationMode.Default)
                {
                    if (SupportAuthenticationModeDatabase)
                    {
                        authenticationMode = AuthenticationMode.Database;
                    }
                    else if (SupportAuthenticationModeApplication)
                    {
                        authenticationMode = AuthenticationMode.Application;
                    }
                    else
                    {
                        throw new DraritixSqlException(
                                                 owner,
                                                 executionOptions,
                                                 "itgenase292",
                                                 ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase292_user_message"));
                    }
                }

                // A Database mode, whether configured explicitly or resolved from Default, is
                // checked again here. A provider without database authentication therefore fails
                // with ase293 even when the mode came straight from configuration.
                if (authenticationMode == AuthenticationMode.Database)
                {
                    if (!SupportAuthenticationModeDatabase)
                    {
                        throw new DraritixSqlException(
                                                 owner,
                                                 executionOptions,
                                                 "itgenase293",
                                                 ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase293_user_message"));
                    }

                    // Credentials are merged only when at least one of logon code and password is
                    // non-empty. With null credentials, or both values empty, no credential data
                    // is merged, and the string keeps whatever it already contains.
                    if (credentials is not null && (!string.IsNullOrEmpty(credentials.UserLogOnCode) || !string.IsNullOrEmpty(credentials.Password)))
                    {
                        connectionString = SetUserLogonCodeAndPasswordConnectionString(owner, executionOptions, sqlExecutionStep, DataContainer, connectionString, credentials.UserLogOnCode, credentials.Password);
                    }
                }
                else if (authenticationMode == AuthenticationMode.Application)
                {
                    // Application mode only checks that it is supported. Nothing from credentials
                    // is placed into the connection string on this path.
                    if (!SupportAuthenticationModeApplication)
                    {
                        throw new DraritixSqlException(owner,
                                                 executionOptions,
                                                 "itgenase294",
                                                 ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase294_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase294_hint"));
                    }
                }
                else
                {
                    // Reached for any mode other than Database or Application once Default has
                    // been resolved. The message shows the configured Database.AuthenticationMode,
                    // not the resolved local value.
                    throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenase028",
                                                 $"Unsupported authentication mode {Database.AuthenticationMode}.");
                }
            }
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Skip rebuild of ANSI SQL connection string.", "itgenase189");
        }

        
        // Required settings are applied on every path, including when rewriting was skipped. They
        // differ from the optional loop below only in the final true argument passed to
        // EnsureConnectionStringAttrributeSet.
        var connectionStringSettings = GetRequiredConnectionStringProperties(owner, executionOptions);

        if (connectionStringSettings is not null)
        {
            foreach (var kvp in connectionStringSettings)
            {
                // Each call receives the string returned by the previous one, so later settings
                // see earlier changes. Only the dictionary value is passed; the key is not used.
                connectionString = EnsureConnectionStringAttrributeSet(owner, executionOptions, sqlExecutionStep, connectionString, kvp.Value, true);
            }
        }

        var connectionStringOptionalSettings = GetOptionalConnectionStringProperties(owner, executionOptions);

        if (connectionStringOptionalSettings is not null)
        {
            foreach (var kvp in connectionStringOptionalSettings)
            {
                // Optional settings run after the required ones, with false as the final argument,
                // so they are applied to a string that already contains every required setting.
                connectionString = EnsureConnectionStringAttrributeSet(owner, executionOptions, sqlExecutionStep, connectionString, kvp.Value, false);
            }
        }

        HashSet<string> existingProviderAttributes = new(ProviderAttributes.UniqueCodes);

        // The final string is split into structured attributes and remainders. The remainders are
        // kept by copying them into ProviderAttributes in the loop below.
        StructureConnectionString(owner, executionOptions, connectionString, out var structuredConnectionStringAttributes, out IEnumerable<ConnectionStringAttribute> remainders);

        foreach (ConnectionStringAttribute remainder in remainders)
        {
            var name = remainder.Name;

            // Remainders without a name are skipped. Each named one is stored through the manager
            // with LogOn as its origin.
            if (!string.IsNullOrEmpty(name))
            {
                ProviderAttributes.SetOneSetting(
                                                 owner, 
                                                 executionOptions, 
                                                 sqlExecutionStep, 
                                                 Manager,
                                                 name, 
                                                 remainder.GetValue(), 
                                                 ProviderAttributeNewValueOrigin.LogOn,
                                                 false);
            }
        }

        // When there are no structured attributes this is null, and that null is what
        // SetDatabaseConnectionIdentity receives below.
        string currentConnectionString = structuredConnectionStringAttributes?.ComposedConnectionString;

        // The anonymized form is stored on AnonymizedConnectionString, and it is the only form of
        // the connection string that this method writes to its traces.
        AnonymizedConnectionString = AnonymizeConnectionString(owner, executionOptions, sqlExecutionStep, connectionString);

        if (string.IsNullOrEmpty(AnonymizedConnectionString))
        {
            DraritixTrace.WriteLine(
                                     owner,
                                     executionOptions,
                                     "Provider '" + Name + "' meets criteria to handle the login action using empty connection string.",
                                     "itgenase314");
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Provider '{Name}' meets criteria to handle the login action using (anonymized) connection string '{AnonymizedConnectionString}'.",
                                     "itgenase190");
        }

        // Only Windows mode parses the logon code. Database and application modes go straight to
        // the database identity label.
        if (windowsSspiMode)
        {
            // Split the given user name in a domain and an actual user.

            DraritixTrace.WriteLine(
                                     owner, 
                                     executionOptions, 
                                     "Extracting user name and domain from user '" + credentials?.UserLogOnCode + "'.", 
                                     "itgenase191");

            if (credentials is not null && !string.IsNullOrEmpty(credentials.UserLogOnCode))
            {
                var userParts = credentials.UserLogOnCode.Split('\\');

                string referencedDomainName = null;
                string referencedUserName;

                if (userParts is { Length: > 0})
                {
                    if (userParts.Length == 2)
                    {
                        referencedDomainName = userParts[0];
                        referencedUserName = userParts[1];
                    }
                    else if (userParts.Length == 1)
                    {
                        referencedDomainName = GetWindowsDomain(owner, executionOptions);
                        referencedUserName = userParts[0];

                        DraritixTrace.WriteLine(
                                                 owner,
                                                 executionOptions,
                                                 $"Found more than two elements in the provided user name separated by '\\'. Unknown notation. Defaulting to '{referencedDomainName}'.",
                                                 "itgenase192");
                    }
                    else
                    {
                        Exception exceptionUnknownUserNameFormat = new ValidationException(owner, executionOptions,
                                                          "itgenase002",
                                                          StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_invalid_user_name_format_par1"), credentials.UserLogOnCode));

                        // Provider properties are attached before the throw, so the validation
                        // failure carries the same context as the other logon errors.
                        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, pooledConnection, exceptionUnknownUserNameFormat);

                        throw exceptionUnknownUserNameFormat;
                    }
                }
                else
                {
                    referencedDomainName = GetWindowsDomain(owner, executionOptions);
                    referencedUserName = credentials?.UserLogOnCode;

                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"No domain found in provided user name as signaled by a '\\' separating domain name and user name. Defaulting to '{referencedDomainName}'.",
                                             "itgenase193");
                }

                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         $"Impersonating database connection as '{referencedUserName}\\{referencedDomainName}'.",
                                         "itgenase194");

                // The three calls differ only in their label, which separates impersonated
                // Windows, Windows without a logon code, and database authentication. All three
                // pass the same currentConnectionString; the parsed domain and user appear only in
                // the trace above.
                SetDatabaseConnectionIdentity(owner, executionOptions, sqlExecutionStep, pooledConnection, connection, currentConnectionString, "draritix-ansi-sql-auth-win-impersonated-connection-string");
            }
            else
            {
                 SetDatabaseConnectionIdentity(owner, executionOptions, sqlExecutionStep, pooledConnection, connection, currentConnectionString, "draritix-ansi-sql-auth-win-connection-string");
            }
        }
        else
        {
             SetDatabaseConnectionIdentity(owner, executionOptions, sqlExecutionStep, pooledConnection, connection, currentConnectionString, "draritix-ansi-sql-auth-db-connection-string");
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Opening database connection.", "itgenase564");

        // isRetry becomes false only after a successful Open. tryCounter is raised in finally on
        // every pass, the successful one included, so a first-pass success leaves tryCounter at 1,
        // which the trace after the loop reports.
        bool isRetry = true;
        var tryCounter = 0;
        // Holds the most recent ValidationException with code ase431. If no pass succeeds, that
        // exception is thrown after the loop.
        Exception exceptionDuringPasswordExpiredConnection = null;

        // At most three passes are made, and the loop stops as soon as a pass clears isRetry.
        while (isRetry && tryCounter < 3)
        {
            try
            {
                try
                {
                    connection.Open();

                    isRetry = false;
                }
                catch (Exception exceptionInnerWhileOpenConnection)
                {
                    // The original exception type, and the inner type when there is one, are
                    // stored in Data first, so they stay visible after the exception is wrapped
                    // below.
                    exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                             owner,
                                                             executionOptions,
                                                             "draritix-ansi-sql-open-connection-error-type",
                                                             exceptionInnerWhileOpenConnection.GetType().FullName, false);

                    if (exceptionInnerWhileOpenConnection.InnerException is not null)
                    {
                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                 owner,
                                                                 executionOptions,
                                                                 "draritix-ansi-sql-open-connection-error-inner-type",
                                                                 exceptionInnerWhileOpenConnection.InnerException.GetType().FullName, false);
                    }

                    string overriddenMessageCode;
                    string overriddenMessage;
                    string overriddenHint;

                    Exception exceptionWhileOpening;

                    // Classification is an ordered chain in which the first match sets the code,
                    // message and hint: the provider's logon classifier, then the server-closed
                    // classifier, then framework exception types, then a final fallback. A match
                    // early in the chain hides the generic codes further down.
                    if (TryClassifyLogOnException(owner, executionOptions, exceptionInnerWhileOpenConnection, 
                            out var  newOverriddenMessageCode,
                            out var   newOverriddenMessage))
                    {
                        overriddenMessageCode = newOverriddenMessageCode;
                        overriddenMessage = newOverriddenMessage;
                        overriddenHint = null;
                    }
                    else if (TryClassifyConnectionClosedByServer(owner, 
                                 executionOptions, 
                                 exceptionInnerWhileOpenConnection, 
                                 connection.DataSource, 
                                 out var  newOverriddenMessageCode2,
                                 out var   newOverriddenMessage2,
                                 out var   newOverriddenHint2))
                    {
                        overriddenMessageCode = newOverriddenMessageCode2;
                        overriddenMessage = newOverriddenMessage2;
                        overriddenHint = newOverriddenHint2;
                    }
                    else if (exceptionInnerWhileOpenConnection is System.Security.Authentication.AuthenticationException sqlExceptionAuthentication)
                    {
                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-hresult",
                                                                sqlExceptionAuthentication.HResult, false);

                        overriddenMessageCode = "itgenase431";
                        overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                        overriddenHint = null;
                    }
                    else if (exceptionInnerWhileOpenConnection is System.Net.Sockets.SocketException socketException)
                    {
                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-code",
                                                                socketException.ErrorCode, false);

                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-hresult",
                                                                socketException.HResult, false);

                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-socket-code",
                                                                socketException.SocketErrorCode, false);

                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-native-code",
                                                                socketException.NativeErrorCode, false);
                        
                        if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound)
                        {
                            overriddenMessageCode = "itgenase488";
                            overriddenMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase488_msg");
                            overriddenHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase488_hint");
                        }
                        else
                        {
                            overriddenMessageCode = "itgenase489";
                            overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                            overriddenHint = null;
                        }
                    }
                    else if (exceptionInnerWhileOpenConnection is System.ComponentModel.Win32Exception win32Exception)
                    {
                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-code",
                                                                win32Exception.ErrorCode, false);

                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-hresult",
                                                                win32Exception.HResult, false);

                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                owner,
                                                                executionOptions,
                                                                "draritix-ansi-sql-open-connection-error-native-code",
                                                                win32Exception.NativeErrorCode, false);

                        overriddenMessageCode = "itgenase496";

                        overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                        overriddenHint = null;
                    }
                    else
                    {
                        if (exceptionInnerWhileOpenConnection is ValidationException bustException)
                        {
                            overriddenMessageCode = bustException?.MessageCode ?? "itgenase397"; // Known cases are for instance max connections exceeded error and server status unavailable.
                            overriddenMessage = bustException?.ErrorMessage ?? exceptionInnerWhileOpenConnection.Message;
                            overriddenHint = bustException?.KindRequest;
                        }
                        else
                        {
                            // SqlClient failures first record their error code, number, HResult,
                            // line, procedure, server and state. They are then coded by their
                            // inner exception when there is one, and otherwise by ErrorCode.
                            if (exceptionInnerWhileOpenConnection is Microsoft.Data.SqlClient.SqlException sqlException)
                            {
                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-code",
                                                                        sqlException.ErrorCode, false);

                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-number",
                                                                        sqlException.Number, false);

                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-hresult",
                                                                        sqlException.HResult, false);

                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-line-number",
                                                                        sqlException.LineNumber, false);

                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-procedure",
                                                                        sqlException.Procedure, false);

                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-server",
                                                                        sqlException.Server, false);

                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-sql-state",
                                                                        sqlException.SqlState, false);

                                if (sqlException.InnerException is not null)
                                {
                                    if (sqlException.InnerException is System.ComponentModel.Win32Exception nativeException)
                                    {
                                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                    owner,
                                                                    executionOptions,
                                                                    "draritix-ansi-sql-open-connection-error-inner-code",
                                                                    nativeException.ErrorCode, false);

                                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                    owner,
                                                                    executionOptions,
                                                                    "draritix-ansi-sql-open-connection-error-inner-hresult",
                                                                    nativeException.HResult, false);

                                        exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                    owner,
                                                                    executionOptions,
                                                                    "draritix-ansi-sql-open-connection-error-inner-native-code",
                                                                    nativeException.NativeErrorCode, false);

                                        // One specific native code of the inner Win32Exception
                                        // selects ase498, and any other native code selects
                                        // ase492. Both take the inner exception's message.
                                        if (nativeException.NativeErrorCode == -2146893019)
                                        {
                                            overriddenMessageCode = "itgenase498";
                                            overriddenMessage = nativeException.Message;
                                            overriddenHint = null;
                                        }
                                        else
                                        {
                                            overriddenMessageCode = "itgenase492";
                                            overriddenMessage = nativeException.Message;
                                            overriddenHint = null;
                                        }
                                    }
                                    else
                                    {
                                        // An inner exception that is not a Win32Exception selects
                                        // ase495 with the SqlException's own message.
                                        overriddenMessageCode = "itgenase495";
                                        overriddenMessage = sqlException.Message;
                                        overriddenHint = null;
                                    }
                                }
                                else if (sqlException.ErrorCode == -2146232060)
                                {
                                    overriddenMessageCode = "itgenase493";
                                    overriddenMessage = sqlException.Message;
                                    overriddenHint = null;
                                }
                                else
                                {
                                    overriddenMessageCode = "itgenase494";
                                    overriddenMessage = sqlException.Message;
                                    overriddenHint = null;
                                }
                            }
                            else if (exceptionInnerWhileOpenConnection.InnerException is not null)
                            {
                                var innerException = exceptionInnerWhileOpenConnection.InnerException;

                                if (innerException is System.Security.Authentication.AuthenticationException ie)
                                {
                                    if (ie.HResult == -2146233087)
                                    {
                                        if (ie.Message.Contains("RemoteCertificateValidationCallback"))
                                        {
                                            overriddenMessageCode = "itgenase516";
                                            overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                                            overriddenHint = null;
                                        }
                                        else
                                        {
                                            overriddenMessageCode = "itgenase515";
                                            overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                                            overriddenHint = null;
                                        }
                                    }
                                    else
                                    {
                                        overriddenMessageCode = "itgenase514";
                                        overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                                        overriddenHint = null;
                                    }
                                }
                                else
                                {
                                    overriddenMessageCode = "itgenase513";
                                    overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                                    overriddenHint = null;
                                }

                                // The inner and outer HResults are recorded after the code is
                                // chosen, whichever inner exception type matched.
                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                                            owner,
                                                                                            executionOptions,
                                                                                            "draritix-ansi-sql-open-connection-error-ihresult",
                                                                                            innerException.HResult, false);

                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                                        owner,
                                                                        executionOptions,
                                                                        "draritix-ansi-sql-open-connection-error-hresult",
                                                                        exceptionInnerWhileOpenConnection.HResult, false);
                            }
                            else
                            {
                                exceptionInnerWhileOpenConnection.Data.AddOrKeepUntyped(
                                                        owner,
                                                        executionOptions,
                                                        "draritix-ansi-sql-open-connection-error-hresult",
                                                        exceptionInnerWhileOpenConnection.HResult, false);

                                overriddenMessageCode = "itgenase349";
                                overriddenMessage = exceptionInnerWhileOpenConnection.Message;
                                overriddenHint = null;
                            }
                        }
                    }

                    // The original exception becomes the inner exception, so the Data entries
                    // recorded above travel with the thrown DraritixSqlException.
                    exceptionWhileOpening = new DraritixSqlException(owner,
                        executionOptions,
                        overriddenMessageCode,
                        overriddenMessage,
                        overriddenHint,
                        null,
                        null,
                        exceptionInnerWhileOpenConnection);

                    // The connection timeout, database, data source, site and state of the native
                    // connection are added as context to the wrapped exception.
                    exceptionWhileOpening.Data.AddOrKeepUntyped(owner, executionOptions,
                                       "draritix-ansi-sql-login-connection-timeout", connection.ConnectionTimeout, false);
                    exceptionWhileOpening.Data.AddOrKeepUntyped(owner, executionOptions,
                                       "draritix-ansi-sql-login-database", connection.Database, false);
                    exceptionWhileOpening.Data.AddOrKeepUntyped(owner, executionOptions,
                                       "draritix-ansi-sql-login-data-source", connection.DataSource, false);

                    // ServerVersion is read only while the connection reports Open; in any other
                    // state it is left out of the context.
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        exceptionWhileOpening.Data.AddOrKeepUntyped(owner, executionOptions,
                                           "draritix-ansi-sql-login-server-version", connection.ServerVersion, false);
                    }

                    exceptionWhileOpening.Data.AddOrKeepUntyped(owner, executionOptions,
                                       "draritix-ansi-sql-login-site", connection.Site, false);
                    exceptionWhileOpening.Data.AddOrKeepUntyped(owner, executionOptions,
                                       "draritix-ansi-sql-login-state", connection.State, false);

                    // Thrown into the outer catch below, which decides whether this pass is kept
                    // for another try or rethrown.
                    throw exceptionWhileOpening;
                }

                // Reached only after a successful Open. The finally block still increments
                // tryCounter before the loop condition sees isRetry as false.
                continue;
            }
            catch (Exception e)
            {
                // Only a ValidationException with code ase431 is kept for another pass; a
                // ValidationException with any other code is rethrown at once. Exceptions of other
                // types leave this catch without a rethrow, so the loop moves on to its next pass.
                if (e is ValidationException validationException)
                {
                    if (validationException.MessageCode == "itgenase431")
                    {
                        if (tryCounter < 3)
                        {
                            exceptionDuringPasswordExpiredConnection = e;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            finally
            {
                // Counting in finally covers a success, a kept exception and an exception left
                // without rethrow alike, so the three-pass limit holds on every path.
                tryCounter++;
            }
        }

        // If isRetry is still true, no pass opened the connection. The kept ase431 exception is
        // thrown, or ase478 when none was kept.
        if (isRetry)
        {
            var exception = exceptionDuringPasswordExpiredConnection;

            if (exceptionDuringPasswordExpiredConnection is null)
            {
                exception = new DraritixSystemException(owner, executionOptions,
                                                         "itgenase478",
                                                         "No exception found.");
            }

            throw exception;
        }

        // The after-login hook runs only after a successful open, and before
        // ApplicationLogOnRecovered is cleared.
        OnAfterPooledConnectionLogin(owner, executionOptions, sqlExecutionStep, pooledConnection);

        pooledConnection.ApplicationLogOnRecovered = false;

        DraritixTrace.WriteLine(owner,
                                 executionOptions,
                                 $"Database connection ID #{pooledConnection.Id:N0} has been opened after {tryCounter} tries.", 
                                 "itgenase196");

        // Application logon is reapplied only for a connection that was used before, outside a
        // manager-driven logon recovery, and when no OnOpenSqlStatement is set. For example, a
        // connection rebuilt after 12 usages logs ase523 and reapplies the logon, while a new
        // connection with zero usages does not.
        if (pooledConnection.NumberOfUsages > 0 && !Manager.IsRecoveringLogOn && string.IsNullOrEmpty(OnOpenSqlStatement))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Database connection ID #{pooledConnection.Id:N0} was rebuilt after being in use {pooledConnection.NumberOfUsages:N0} times.", "itgenase523", LoggingLevel.Info, count: pooledConnection.NumberOfUsages);

            ReapplyApplicationLogOn(owner, executionOptions, sqlExecutionStep, pooledConnection);
        }
    }

    /// <summary>
    /// Read the fields of a record using an ADO.NET data reader.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">SQL Execution step to be performed while reading from the data reader.</param>
    /// <param name="sparseArrayPool">A sparse array pool to which this data array may be returned.</param>
    /// <param name="dataReader">The ADO.NET data reader.</param>
    /// <param name="fields">Collection of fields retrieved after execution of the query.</param>
    /// <param name="dataReaderFieldCount">Number of fields in the data reader.</param>
    /// <param name="seenUnknownDataBaseDataTypes">A set of data type names for which is already reported they cannot be mapped.</param>
    /// <returns></returns>
    protected virtual SparseArray ReadDataReaderRow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, System.Data.IDataReader dataReader, DatabaseColumnDefinitionCollection fields, int dataReaderFieldCount, HashSet<string> seenUnknownDataBaseDataTypes)
    {
        // The outer handler adds the field count and the provider properties to any failure,
        // including the column failures already enriched by the inner handler.
        try
        {
            // The row comes from the pool, sized to the reader's field count. Ordinals are filled
            // in order, so on a failure the partly filled row is not returned.
            var row = SparseArray.CreateWithPooling(owner, executionOptions, 0, dataReaderFieldCount, sparseArrayPool);

            // Create all parameters matching the data reader and its current row.
            for (var ordinal = 0; ordinal < dataReaderFieldCount; ordinal++)
            {
                // fields is indexed by ordinal, so it must list the columns in reader order and
                // hold at least dataReaderFieldCount entries.
                var column = fields[ordinal];

                object value;

                // The switch matches the type name after RemoveSuffixFromDatabaseDataType.
                // Messages and the unknown-type key use the unchanged column.DatabaseDataType.
                var databaseDataType = RemoveSuffixFromDatabaseDataType(owner, executionOptions,
                                                                 column.DatabaseDataType);

                try
                {
                    // Every branch reads with GetValue. The lists differ only in the phase tag
                    // stored on failure (GetValue1 to GetValue4) and in OverflowException
                    // handling, which only the first list has.
                    switch (databaseDataType)
                    {
                        case "char":
                        case "clob":
                        case "name":
                        case "text":
                        case "time":
                        case "real":

                        case "long":

                        case "int2":
                        case "int4":
                        case "int8":
                        case "date":

                        case "year":
                        case "byte":

                        case "blob":

                        case "char varying":
                        case "binary_float":
                        case "character":

                        case "nvarchar2":
                        case "mediumint":

                        case "datetime2":
                        case "timestamp":
                        case "varbinary":
                        case "undefined":

                        case "character varying":
                        case "national character":
                        case "national character varying":

                        case "nchar":
                        case "nclob":
                        case "float":

                        case "int16":
                        case "int32":
                        case "int64":

                        case "money":
                        case "image":
                        case "bytea":

                        case "nvarchar":
                        case "longtext":
                        case "longblob":
                        case "tinytext":
                        case "tinyblob":
                        case "varchar2":
                        case "smallint":
                        case "datetime":
                        case "interval":
                        case "varchar":
                        case "decimal":
                        case "integer":
                        case "numeric":
                        case "tinyint":
                        case "xml":
                        case "int":
                        case "dec":
                        case "oid":
                        case "bpchar":
                        case "number":

                        case "bigint":
                        case "double":
                        case "float4":
                        case "float8":
                        case "timetz":
                        case "binary":
                        case "mediumtext":
                        case "smallmoney":
                        case "rowversion":
                        case "mediumblob":
                        case "binary_double":
                        case "smalldatetime":
                        case "double precision":
                        case "pls_integer":
                        case "timestamptz":
                        case "time with time zone":
                        case "timestamp with time zone":
                        case "timestamp without time zone":
                            try
                            {
                                value = dataReader.GetValue(ordinal);
                            }
                            catch (OverflowException dataReaderOverflowException) // OverflowException is no child of SqlException.
                            {
                                // Only this list turns an OverflowException into a
                                // DraritixSqlException with code ase308, naming the column with
                                // its source alias and its .NET type. Any other failure is tagged
                                // GetValue1 and rethrown unchanged.
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenase308",
                                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase308_user_message_par2"),
                                        column.NameWithSourceAlias, column.DotnetDataType), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase308_hint"), null,
                                    column.DatabaseDataType, dataReaderOverflowException);
                            }
                            catch (Exception e)
                            {
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-read-row-phase", "GetValue1", false);
                                throw;
                            }
                            break;

                        // Boolean, bit and identifier types are read like the first list but are
                        // tagged GetValue2 on failure, and an overflow is not translated.
                        case "bool":
                        case "uuid":
                        case "boolean":
                        case "bit":
                        case "uniqueidentifier":
                        case "bit varying":
                            try
                            {
                                value = dataReader.GetValue(ordinal);
                            }
                            catch (Exception e)
                            {
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-read-row-phase", "GetValue2", false);
                                throw;
                            }
                            break;

                        // xmltype has its own failure tag, GetValue3, so failures for it can be
                        // told apart from the other lists.
                        case "xmltype":
                            try
                            {
                                value = dataReader.GetValue(ordinal);
                            }
                            catch (Exception e)
                            {
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-read-row-phase", "GetValue3", false);
                                throw;
                            }
                            break;

                        default:
                            // The warning key combines type and column name. A column Shape of
                            // type geometry gives geometry-Shape and is reported once, while the
                            // same type on another column is reported again.
                            var unknownIdentifier = column.DatabaseDataType + "-" + column.Name;

                            // The unlocked Contains skips the lock once a pair is known. The
                            // second Contains, under the lock, stops two threads that both missed
                            // it from logging the same pair twice.
                            if (!seenUnknownDataBaseDataTypes.Contains(unknownIdentifier))
                            {
                                lock (seenUnknownDataBaseDataTypes)
                                {
                                    if (!seenUnknownDataBaseDataTypes.Contains(unknownIdentifier))
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Unknown database data type '{0}' of column '{1}'. Consider adding explicitly to list in the base ANSI SQL provider.", column.DatabaseDataType, column.Name), 
                                                                 "itgenase243",
                                                                 LoggingLevel.Warning);

                                        seenUnknownDataBaseDataTypes.Add(unknownIdentifier);
                                    }
                                }
                            }

                            try
                            {
                                // Unknown types are still read with GetValue, so an unlisted type
                                // costs a warning rather than a failure.
                                value = dataReader.GetValue(ordinal);
                            }
                            catch (Exception e)
                            {
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-read-row-phase", "GetValue4", false);
                                throw;
                            }
                            break;
                    }

                    // DBNull becomes plain null, so rows built here hold null rather than
                    // DBNull.Value.
                    if (value == DBNull.Value)
                    {
                        value = null;
                    }
                    else if (value is not null)
                    {
                        // An empty string is treated as database null.

                        if (value is string valueCast && string.IsNullOrEmpty(valueCast))
                        {
                            value = null;
                        }
                        else
                        {
                            try
                            {
                                // The target type comes from GetDataReaderFieldType. A value whose
                                // runtime type differs from it is converted with
                                // DataUtility.ConvertTo.
                                var fieldType = GetDataReaderFieldType(owner, executionOptions, dataReader, ordinal, column, value);

                                if (value is DateOnly && String.Equals(column.DotnetDataType, "datetime", StringComparison.OrdinalIgnoreCase))
                                {
                                    // We give precedence to the actual database data type over the .NET Framework data type.
                                    fieldType = typeof(DateTime);
                                }

                                // For example, a DateOnly read from a column whose .NET type is
                                // datetime no longer matches once the override above sets
                                // DateTime, so it is converted to DateTime.
                                if (value.GetType() != fieldType)
                                {
                                    value = DataUtility.ConvertTo(owner, executionOptions, fieldType, value);
                                }
                                else if (value is DateTime dateTime)
                                {
                                    if (dateTime.Kind != DateTimeKind.Utc)
                                    {
                                        value = DataUtility.ConvertTo(owner, executionOptions, fieldType, value);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Conversion failures are tagged GetValue5 before they reach the
                                // column-level handler.
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-read-row-phase", "GetValue5", false);
                                throw;
                            }
                        }
                    }

                    ((ISparseArray)row)[ordinal] = value;
                }
                catch (Exception e)
                {
                    // The column type after suffix removal, the ordinal and the name with origin
                    // are added before the exception leaves the column loop.
                    e.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-ansi-read-row-column-data-type",
                                    databaseDataType, false);

                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-ansi-read-row-column-position",
                                    ordinal, false);

                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-ansi-read-row-column-name",
                                    column.NameWithOrigin, false);

                    throw;
                }
            }

            return row;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-ansi-read-row-column-field-count",
                            dataReaderFieldCount, false);

            // Provider properties are attached last, after the field count, then the exception is
            // rethrown with its original stack.
            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);
            throw;
        }
    }

    /// <summary>
    /// Yield the result of the <paramref name="queryObject"/>.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">SQL Execution step to be performed while reading from the data reader.</param>
    /// <param name="sparseArrayPool">A sparse array pool to which this data array may be returned.</param>
    /// <param name="entityFieldCollection">Collection of fields available for this entity.</param>
    /// <param name="queryObject">Query object containing the definition of the requested select query.</param>
    /// <param name="useVirtualIndexColumn">True if the first field should be a virtual index column, false otherwise.</param>
    /// <param name="sqlStatements">Out value with the SQL statements to be executed.</param>
    /// <returns>Sequence of rows for the requested query.</returns>
    private YieldedResultSet YieldQueryObjectResult(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        EntityFieldCollection entityFieldCollection,
        QueryObject queryObject,
        bool useVirtualIndexColumn,
        out (string sql, ParameterList parameters)[] sqlStatements)
    {
        // Sub-queries are always allowed for the where clauses built in this method.
        var allowSubQuery = true;

        var entityFieldName = entityFieldCollection.GetFullQualifiedName(owner, executionOptions);

        // A point in time is set through the manager's SetPointInTime action before any SQL runs.
        // ResetPointInTime is called after all statements succeed and also in the failure path, so
        // the setting does not outlive this query.
        if (queryObject.PointInTime is not null)
        {
            // A single datetime parameter named 1 carries the point in time to the action,
            // together with the qualified entity name.
            var parameterList = new ParameterList(1);
            parameterList.Add(owner, executionOptions, "1", "datetime", queryObject.PointInTime);
            Manager.ExecuteAction(owner, executionOptions, sqlExecutionStep,
                                  "SetPointInTime", parameterList,
                                  entityFieldName);
        }

        // Only Item2 of the metadata tuple is used. The first entry of that container supplies the
        // object definition used to name the table.
        var containerMetadata = GetObjectMetadata(owner, executionOptions, 
                                                  sqlExecutionStep,
                                                  entityFieldName, true).Item2;

        // Without metadata the table's columns are unknown, so the query is refused with ase109
        // before any SQL is built.
        if (containerMetadata is null)
        {
            throw new DraritixSystemException(owner, executionOptions,
                                     "itgenase109",
                                     "Data container with column data could not be determined of table '" + entityFieldName + "'.");
        }

        var entityFieldObjectDefinition = containerMetadata.FirstOrDefault().Value;

        var escapedTableName = GetEscapedTableName(owner, executionOptions, 
                                                   sqlExecutionStep,
                                                   queryObject,
                                                   entityFieldCollection,
                                                   entityFieldObjectDefinition);
        // The escaped table name goes into the FROM clause. The full qualified name is only handed
        // to YieldPassthroughSqlTable for each statement.
        var fullEscapedTableName = entityFieldObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // An empty select list falls back to FieldsInUse when that has entries. Otherwise the list
        // stays empty and the statement selects all columns.
        if (queryObject.SelectFields is null || queryObject.SelectFields.Count == 0)
        {
            if (queryObject.FieldsInUse is not null && queryObject.FieldsInUse.Count > 0)
            {
                // Substitute the fields in use.

                queryObject.SelectFields = new DatabaseColumnList(queryObject.FieldsInUse);
            }
        }

        EntityFieldCollection selectFields;
        DatabaseColumnList uniqueSelectFields;
        // Duplicates are dropped by name and the first occurrence is kept: Id, Name, Id becomes
        // Id, Name, and the second Id is traced.
        if (queryObject.SelectFields is null)
        {
            // Empty list.
            selectFields = new DynamicEntityFieldCollection(0);
            uniqueSelectFields = new DatabaseColumnList(0);
        }
        else
        {
            selectFields = new DynamicEntityFieldCollection(queryObject.SelectFields.Count);
            uniqueSelectFields = new DatabaseColumnList(queryObject.SelectFields.Count);

            foreach (var column in queryObject.SelectFields)
            {
                if (!selectFields.ContainsField(owner, executionOptions, column.Name))
                {
                    selectFields.Add(owner, executionOptions, column);
                    uniqueSelectFields.Add(column);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Removed field '" + column.Name + "' from select fields since it is duplicate",
                           "itgenase246");
                }
            }
        }

        // The de-duplicated list replaces SelectFields on the caller's query object, so later
        // reads of queryObject see the trimmed list.
        queryObject.SelectFields = uniqueSelectFields;

        // With a virtual index column the primary key must be in the result.
        // needsLimitToPrimaryKey ends up true once the key is covered, either because every column
        // is selected or because the key is in the explicit list.
        if (useVirtualIndexColumn)
        {
            bool needsLimitToPrimaryKey;

            if (queryObject.SelectFields is null || queryObject.SelectFields.Count == 0)
            {
                // With no explicit fields, FetchAll or missing DefaultSelectFields select all
                // columns. Otherwise DefaultSelectFields become the list and still go through the
                // primary key check below.
                if (queryObject.FetchAll)
                {
                    queryObject.SelectFields = new DatabaseColumnList(0);

                    needsLimitToPrimaryKey = true;
                }
                else if (entityFieldCollection.DefaultSelectFields is not null)
                {
                    queryObject.SelectFields = new DatabaseColumnList(entityFieldCollection.DefaultSelectFields);
                    needsLimitToPrimaryKey = false;
                }
                else
                {
                    queryObject.SelectFields = new DatabaseColumnList(0);
                    needsLimitToPrimaryKey = true;
                }
            }
            else
            {
                needsLimitToPrimaryKey = false;
            }

            // For an explicit list, a primary key that is already present sets the flag. A known
            // key that is missing is appended, and an entity without a primary key sets the flag
            // with nothing to add. For example, Name with key Id becomes Name, Id.
            if (!needsLimitToPrimaryKey && queryObject.SelectFields is not null && queryObject.SelectFields.Count > 0)
            {
                // The primary key needs to be selected.

                var entityColumn = entityFieldCollection.GetPrimaryKeyField(owner, executionOptions);

                if (entityColumn is null)
                {
                    needsLimitToPrimaryKey = true;
                }
                else
                {
                    // Determine if the primary key field is already in the select list.
                    foreach (var queryColumn in queryObject.SelectFields)
                    {
                        // Names are compared with SqlUtility.ColumnNameComparer, so its rules
                        // decide whether a key name written differently counts as present.
                        if (SqlUtility.ColumnNameComparer.Equals(queryColumn.Name, entityColumn.Name))
                        {
                            needsLimitToPrimaryKey = true;

                            break;
                        }
                    }
                }

                if (!needsLimitToPrimaryKey && entityColumn is not null)
                {
                    // Primary key was not yet selected, so add it.
                    queryObject.SelectFields.Add(entityColumn);

                    needsLimitToPrimaryKey = true;
                }

                if (!needsLimitToPrimaryKey)
                {
                    if (entityColumn is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenase076",
                            "Not all fields are selected from '" + entityFieldName +
                            "'. The primary key field could not be added to the statement since the name is not defined.");
                    }

                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenase077",
                        $"Not all fields are selected from '{entityFieldName}'. The primary key field '{entityColumn}' could not be added to the statement.");
                }
            }
        }

        var sb = new StringBuilder(512);
        // Stays false in this method, so a paged request always goes to
        // BuildSqlStatementWithPaging.
        var forceWithoutPaging = false;

        // Paging is considered when a page size or a start offset is given. With NumberOfRows 0
        // and StartIndex above 0, needsAliasPrefix is false, and the paging builder below writes
        // the offset.
        if (queryObject.NumberOfRows > 0 || queryObject.StartIndex > 0)
        {
            string sortWhereClause;

            if (!forceWithoutPaging)
            {
                // Without an explicit sort, pages are ordered by the escaped primary key so that
                // consecutive pages come back in a repeatable order. When there is no primary key
                // either, the sort clause stays empty.
                sortWhereClause = GetSortClause(owner, executionOptions,
                    queryObject);

                var pkColumn = entityFieldCollection.GetPrimaryKeyField(owner, executionOptions);

                if (string.IsNullOrEmpty(sortWhereClause) && pkColumn is not null)
                {
                    sortWhereClause = "order by " + GetEscapedIdentifier(owner, executionOptions,
                                                                         sqlExecutionStep,
                                                                         pkColumn.Name);
                }
            }
            else
            {
                sortWhereClause = null;
            }

            StringBuilder columnList;

            var isFirstColumn = true;

            // Column references get the e. alias prefix only when a page size is set. NumberOfRows
            // 50 puts e. before each escaped name, while NumberOfRows 0 with StartIndex 10 writes
            // the bare names. An empty list becomes e.* or * in the same way.
            var needsAliasPrefix = queryObject.NumberOfRows != 0;

            if (queryObject.SelectFields is null || queryObject.SelectFields.Count == 0)
            {
                columnList = new StringBuilder(3);

                if (needsAliasPrefix)
                {
                    columnList.Append("e.");
                }

                columnList.Append('*');
            }
            else
            {
                // 24 characters per column is only a starting capacity; the builder grows when
                // names are longer.
                columnList = new StringBuilder(queryObject.SelectFields.Count * 24);

                foreach (var column in queryObject.SelectFields)
                {
                    if (isFirstColumn)
                    {
                        isFirstColumn = false;
                    }
                    else
                    {
                        columnList.Append(", ");
                    }

                    if (needsAliasPrefix)
                    {
                        columnList.Append("e.");
                    }

                    columnList.Append(GetEscapedIdentifier(owner, executionOptions,
                                                           sqlExecutionStep,
                                                           column.Name));
                }
            }

            if (forceWithoutPaging)
            {
                var postSelectKeywordHint = GetPostSelectKeywordHint(owner, executionOptions, entityFieldCollection, queryObject, forceWithoutPaging);

                sb.Append(
                    GetSqlPrefixSelect(owner, executionOptions, queryObject));

                if (!string.IsNullOrEmpty(postSelectKeywordHint))
                {
                    sb.Append(' ');
                    sb.Append(postSelectKeywordHint);
                }

                sb.Append(' ');
                sb.Append(columnList);
                sb.Append(' ');
                sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_FROM);
                sb.Append(' ');
                sb.Append(escapedTableName);
                sb.Append(" e");

                var whereClauseDefinitions = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject,
                                                                          true, allowSubQuery);
                        
                if (whereClauseDefinitions is not null)
                {
                    var sqlStatementBuilderIntermediateResult = sb.ToString();

                    var sb2 = new StringBuilder(sqlStatementBuilderIntermediateResult.Length + 300);
                    sqlStatements = whereClauseDefinitions
                        .Select(
                            w =>
                            {
                                sb2.Length = 0;
                                sb2.Append(sqlStatementBuilderIntermediateResult);
                                sb2.Append(w.Clause);

                                if (!string.IsNullOrEmpty(sortWhereClause))
                                {
                                    sb2.Append(' ');
                                    sb2.Append(sortWhereClause);
                                }

                                return (sb2.ToString(), GetQueryObjectSqlParameters(owner, executionOptions, w.QueryObject));
                            }).ToArray();
                }
                else
                {
                    if (!string.IsNullOrEmpty(sortWhereClause))
                    {
                        sb.Append(' ');
                        sb.Append(sortWhereClause);
                    }

                    var parameterList =
                        GetQueryObjectSqlParameters(owner, executionOptions, queryObject);
                    sqlStatements = new[] { (sb.ToString(), parameterList) };
                }
            }
            else
            {
                // The main query is streamed using paging.

                sqlStatements = BuildSqlStatementWithPaging(owner, executionOptions, sqlExecutionStep,
                                                            entityFieldCollection,
                                                            queryObject,
                                                            escapedTableName,
                                                            sortWhereClause,
                                                            columnList.ToString(), forceWithoutPaging);
            }
        }
        else
        {
            // Without paging, columns carry no alias prefix, although the table is still written
            // with the alias e.
            StringBuilder columnList;

            if (queryObject.SelectFields is null || queryObject.SelectFields.Count == 0)
            {
                columnList = new StringBuilder(1);
                columnList.Append('*');
            }
            else
            {
                var isFirstColumn = true;

                columnList = new StringBuilder(queryObject.SelectFields.Count * 24);

                foreach (var column in queryObject.SelectFields)
                {
                    if (isFirstColumn)
                    {
                        isFirstColumn = false;
                    }
                    else
                    {
                        columnList.Append(", ");
                    }

                    columnList.Append(GetEscapedIdentifier(owner, executionOptions,
                                                           sqlExecutionStep,
                                                           column.Name));
                }
            }

            sb.Append(
                GetSqlPrefixSelect(owner, executionOptions, queryObject));
            sb.Append(' ');
            sb.Append(columnList);
            sb.Append(' ');
            sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_FROM);
            sb.Append(' ');
            sb.Append(escapedTableName);
            sb.Append(" e");

            // A null result means one statement with the query's own parameters. Otherwise each
            // where-clause definition yields its own statement, whose parameters come from that
            // definition's QueryObject.
            var whereClauseDefinitions = GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject,
                                                                      true, allowSubQuery);
            // The sort clause follows the where clause and is the same for every statement
            // generated.
            var sortWhereClause = GetSortClause(owner, executionOptions, queryObject);
            
            if (whereClauseDefinitions is not null)
            {
                // The shared prefix is taken once. sb2 is reset and refilled for each definition;
                // because ToArray runs the lambda immediately and ToString copies the text, each
                // statement keeps its own string.
                var sqlStatementBuilderIntermediateResult = sb.ToString();

                var sb2 = new StringBuilder(sqlStatementBuilderIntermediateResult.Length + 300);
                sqlStatements = whereClauseDefinitions
                    .Select(
                        w =>
                        {
                            sb2.Length = 0;
                            sb2.Append(sqlStatementBuilderIntermediateResult);
                            sb2.Append(w.Clause);

                            if (!string.IsNullOrEmpty(sortWhereClause))
                            {
                                sb2.Append(' ');
                                sb2.Append(sortWhereClause);
                            }

                            return (sb2.ToString(), GetQueryObjectSqlParameters(owner, executionOptions, w.QueryObject));
                        }).ToArray();
            }
            else
            {
                if (!string.IsNullOrEmpty(sortWhereClause))
                {
                    sb.Append(' ');
                    sb.Append(sortWhereClause);
                }

                var parameterList =
                    GetQueryObjectSqlParameters(owner, executionOptions, queryObject);
                sqlStatements = new[] { (sb.ToString(), parameterList) };
            }
        }

        // The row cap is applied to the finished statements, once paging and where clauses are in
        // place.
        sqlStatements = AppendRowCapToSqlStatements(owner, executionOptions,
                                                     sqlStatements, queryObject);

        // One result set is expected per statement, so the list is sized to the statement count.
        var sparseArrays = new List<YieldedResultSet>(sqlStatements.Length);

        // Statements run one after another and their results are collected in order. The first
        // failure ends the loop through the catch below.
        foreach (var sqlStatementTuple in sqlStatements)
        {
            var sqlStatement = sqlStatementTuple.sql;
            var parameterlist = sqlStatementTuple.parameters;

            try
            {
                var (status, resultEnvelop) = YieldPassthroughSqlTable(owner, 
                    executionOptions, 
                    sqlExecutionStep,
                    sqlStatement, 
                    parameterlist,
                    fullEscapedTableName, 
                    true);

                // A call that neither succeeds nor throws becomes ase078, and a success without an
                // envelope becomes ase345, so every kept result set is non-null.
                if (!ActionResultStatusExtensionMethods.IsSuccessState(status))
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenase078",
                        "Executing a SQL action wasn't successful and didn't throw an exception either.");
                }

                if (resultEnvelop is null)
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenase345",
                        "Executing a SQL action wasn't successful since it didn't return any result.");
                }

                sparseArrays.Add(resultEnvelop);
            }
            catch (Exception e)
            {
                // The point in time is reset before the exception is handled, so the setting is
                // cleared even when the query fails.
                ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject, entityFieldName);

                // HandleException supplies the exception to raise, and ExceptionDispatchInfo
                // rethrows it with its original stack trace.
                ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, null,
                                                          e, sqlStatement,
                                                          parameterlist)).Throw();

                // C# flow analysis does not treat Throw() as ending the block, so this throw
                // closes the catch. It is not reached at run time, because Throw always throws.
                throw new NeverOccurringException(owner, executionOptions, "itgenase506", "An error that should never occur was raised.");
            }
        }

        ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject, entityFieldName);

        // An empty statement array, such as an empty list of where-clause definitions, leaves no
        // result sets and ends in ase346.
        if (sparseArrays.Count == 0)
        {
            throw new DraritixSystemException(owner, executionOptions,
                "itgenase346",
                "No result sets returned.");
        }

        // The first result set's fields describe the combined result.
        var fields = sparseArrays[0].Fields;

        var pairwiseColumns = fields.Select(w => (entity: w, source: w));

        var convertsRequired =
            pairwiseColumns
                .Where(w => w.source.DotnetDataType != w.entity.DotnetDataType)
                .ToDictionarySafe(owner, executionOptions,
                    w => w.source.Position, 
                    w => GetConversionMethod(owner, executionOptions, w.entity.DotnetDataType));

        // When no field needs conversion, the rows of all result sets are joined in statement
        // order under the first set's fields.
        if (convertsRequired.Count == 0)
        {
            var resultFields = fields;

            var rows = sparseArrays
                   .SelectMany(d => d.Data).ToArray();

            return new YieldedResultSet(owner, executionOptions, this, resultFields, rows);
        }

        // Otherwise each field is cloned at its index, marked nullable and given the original
        // maximum character length before the rows are joined.
        var resultFields2 = new DatabaseColumnDefinitionCollection(owner, executionOptions,
            fields.Select(
                (w, index) =>
                {
                    var cnt = w.Clone(owner, executionOptions, index);
                    cnt.Nullable = true;
                    cnt.MaximumLengthCharacters = w.MaximumLengthCharacters;

                    return cnt;
                }));

        var rows2 = sparseArrays
            .SelectMany(d => d.Data).ToArray();

        return new YieldedResultSet(owner, executionOptions, this, resultFields2, rows2);
    }

    #region IDataProvider Members

    /// <summary>
    /// Renders one filter group as where-clause text and recurses into its nested groups.
    /// parameterCounter numbers the bind variables across the whole statement, and
    /// numberOfItemsInGroups counts the predicates written. needsWhere is cleared by the first
    /// clause that writes where, so only that clause starts with it and every later group starts
    /// with and or or. suppressLogicalOperator is set for the first member of a group so it gets no
    /// leading operator.
    /// </summary>
    public string GetFilterGroupSqlWhereClause(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, FilterGroup filterGroup,
                                              QueryObject parentQueryObject, bool allowStandardize,
                                              ref int parameterCounter, ref int numberOfItemsInGroups,
                                              ref bool needsWhere, bool suppressLogicalOperator = false)
    {
        // A null group, or one with no simple filters and no nested groups, returns null.
        // StringBuilder.Append ignores null, so a parent appends nothing for it.
        if (filterGroup is null ||
            ((filterGroup.SimpleFilters is null || filterGroup.SimpleFilters.Count == 0)
            && (filterGroup.FilterGroups is null || filterGroup.FilterGroups.Count == 0)
            ))
        {
            return null;
        }

        // Initial capacity is 64 characters plus 64 for each simple filter.
        var sb = new StringBuilder(
                                64 + ((filterGroup.SimpleFilters)?.Count ?? 0) * 64 // 10..60 typically
                                   );

        if (!suppressLogicalOperator)
        {
            // The first clause of the statement writes where in place of its own operator. For
            // example, a top-level group with needsWhere true starts with where even when its
            // operator is Or.
            if (needsWhere)
            {
                sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_WHERE);
                sb.Append(' ');

                needsWhere = false;
            }
            else
            {
                // Later groups start with and or or according to the group's own LogicalOperator;
                // any other value fails with ase024.
                switch (filterGroup.LogicalOperator)
                {
                    case LogicalOperator.And:
                        sb.Append(' ');
                        sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_AND);
                        sb.Append(' ');
                        break;
                    case LogicalOperator.Or:
                        sb.Append(' ');
                        sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_OR);
                        sb.Append(' ');
                        break;
                    default:
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenase024",
                            $"Unsupported logical operator {filterGroup.LogicalOperator}.");
                }
            }
        }

        // Brackets are added when the group combines more than one member, counting nested groups
        // and simple filters together. One simple filter renders bare, while a nested group plus
        // one filter is bracketed.
        var hasMultipleSimpleFilters = ((filterGroup.SimpleFilters)?.Count ?? 0) +
                                       ((filterGroup.FilterGroups)?.Count ?? 0) > 1;

        if (hasMultipleSimpleFilters)
        {
            sb.Append("( ");
        }

        // The OR must be surrounded with brackets if there are more filters in this group.
        var embeddedOrHasBeenRendered = sb.Length;
        // Set by an Or member, and cleared once a following And member has triggered the insertion
        // at the recorded position. That position stays at the start of the first member.
        var embeddedOrHasBeenActivated = false;

        // Shared by both loops. Nested groups are rendered first, so the first simple filter omits
        // its operator only when the group has no nested groups.
        var firstClauseIsHandled = true;

        foreach (var embeddedFilterGroup in filterGroup.FilterGroups ?? Enumerable.Empty<FilterGroup>())
        {
            bool suppressEmbeddedLogicalOperator;

            // The first nested group is rendered with its operator suppressed. Each later one
            // writes its own operator inside the recursive call.
            if (firstClauseIsHandled)
            {
                suppressEmbeddedLogicalOperator = true;
                firstClauseIsHandled = false;
            }
            else
            {
                suppressEmbeddedLogicalOperator = false;

                // The non-short-circuit & gives the same result as && for two booleans here.
                if (embeddedFilterGroup.LogicalOperator == LogicalOperator.And & embeddedOrHasBeenActivated)
                {
                    // AND has precedence over OR: enclose the preceding OR in parentheses.
                    AddLeftParenthesisAtPosition(sb, embeddedOrHasBeenRendered);
                    embeddedOrHasBeenActivated = false;
                }
                else if (embeddedFilterGroup.LogicalOperator == LogicalOperator.Or)
                {
                    embeddedOrHasBeenActivated = true;
                }
            }

            // The recursive call shares the counters and needsWhere by reference, so nested bind
            // names continue the parent's numbering.
            sb.Append(GetFilterGroupSqlWhereClause(owner, executionOptions, sqlExecutionStep, embeddedFilterGroup, parentQueryObject,
                                                  allowStandardize, ref parameterCounter,
                                                  ref numberOfItemsInGroups,
                                                  ref needsWhere,
                                                  suppressEmbeddedLogicalOperator));
        }

        if (filterGroup.SimpleFilters is not null)
        {
            foreach (var filter in filterGroup.SimpleFilters)
            {
                if (firstClauseIsHandled)
                {
                    firstClauseIsHandled = false;
                }
                else
                {
                    if (filter.LogicalOperator == LogicalOperator.And & embeddedOrHasBeenActivated)
                    {
                        // AND has precedence over OR: enclose the preceding OR in parentheses.
                        AddLeftParenthesisAtPosition(sb, embeddedOrHasBeenRendered);
                        embeddedOrHasBeenActivated = false;
                    }
                    else if (filter.LogicalOperator == LogicalOperator.Or)
                    {
                        embeddedOrHasBeenActivated = true;
                    }

                    // Each later simple filter writes its own operator, with a space on each side.
                    switch (filter.LogicalOperator)
                    {
                        case LogicalOperator.And:
                            sb.Append(' ');
                            sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_AND);
                            sb.Append(' ');
                            break;
                        case LogicalOperator.Or:
                            sb.Append(' ');
                            sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_OR);
                            sb.Append(' ');
                            break;
                        default:
                            throw new DraritixSystemException(owner, executionOptions,
                                "itgenase025",
                                $"Unsupported logical operator {filterGroup.LogicalOperator}.");
                    }
                }

                // Marks the position after the operator and before the field text. The empty NotIn
                // list and the text-aware IsNull below cut back to here to replace the whole
                // predicate.
                var oldSqlClauseLength = sb.Length;

                // Contains writes its own function call further down. Every other operator begins
                // with the field, wrapped in lower or upper when a case operation is set.
                if (filter.CompareOperator != CompareOperator.Contains)
                {
                    string fieldSqlText;

                    if (filter.Field is not null)
                    {
                        fieldSqlText = GetEscapedIdentifier(owner, executionOptions, 
                                                            sqlExecutionStep,
                                                            filter.Field.Name, allowStandardize);
                    }
                    else
                    {
                        // Without a field, the left side is a bind variable named const with the
                        // current counter, and the counter then advances.
                        fieldSqlText = GetSqlParameterName(owner, executionOptions, "const", parameterCounter);
                        parameterCounter++;
                    }

                    switch (filter.EquationOperation)
                    {
                        case EquationOperation.None:
                            sb.Append(fieldSqlText);

                            break;
                        case EquationOperation.ToLower:
                            sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                            sb.Append('(');
                            sb.Append(fieldSqlText);
                            sb.Append(')');

                            break;
                        case EquationOperation.ToUpper:
                            sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                            sb.Append('(');
                            sb.Append(fieldSqlText);
                            sb.Append(')');

                            break;
                        default:
                            Exception exceptionUnknownEquationOperation = new DraritixSystemException(owner, executionOptions,
                                                              "itgenase055",
                                                              $"Unknown equation operation '{filter.EquationOperation}'.");
                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation);
                            throw exceptionUnknownEquationOperation;
                    }

                    sb.Append(' ');
                }

                // Lower and Upper accept only string or null values (In and NotIn also a list of
                // strings), and both Value and Value2 are checked. Raw accepts any type.
                switch (filter.EquationOperation)
                {
                    case EquationOperation.None:
                        // Okay.
                        break;
                    // Lower and upper require string or null values. For In and NotIn, a sequence
                    // of strings and nulls also passes, for example a, null. An int value such as
                    // 5 fails with ase056, and a non-string Value2 fails with ase057.
                    case EquationOperation.ToLower or EquationOperation.ToUpper:
                        if (filter.Value is not null && filter.Value is not string
                            && !(filter.CompareOperator is CompareOperator.In or CompareOperator.NotIn
                                 && filter.Value is System.Collections.IEnumerable inValues && inValues.Cast<object>().All(v => v is null or string)))
                        {
                            Exception exceptionInvalidValue1 = new DraritixSystemException(owner, executionOptions,
                                "itgenase056",
                                $"The equation operation '{filter.EquationOperation}' has an invalid type for value 1 ({filter.Value}).");
                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionInvalidValue1);
                            throw exceptionInvalidValue1;
                        }
                        
                        if (filter.Value2 is not null && filter.Value2 is not string)
                        {
                            Exception exceptionInvalidValue2 = new DraritixSystemException(owner, executionOptions,
                                "itgenase057",
                                StringifyFormat.FormatSafe("The equation operation '{0}' has an invalid type for value 2 ({1}).", filter.EquationOperation, filter.Value2));
                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionInvalidValue2);
                            throw exceptionInvalidValue2;
                        }

                        break;
                    // For Contains, this switch is where an unknown equation operation is first
                    // caught, because the field rendering above was skipped.
                    default:
                        Exception exceptionUnknownOperation = new DraritixSystemException(owner, executionOptions,
                            "itgenase058",
                            StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));
                        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownOperation);
                        throw exceptionUnknownOperation;
                }

                bool appendValueToSql;

                switch (filter.CompareOperator)
                {
                    // Binary comparisons write only their operator. The value side is added after
                    // the switch, because appendValueToSql is set.
                    case CompareOperator.Equals:
                        sb.Append('=');
                        appendValueToSql = true;
                        break;
                    case CompareOperator.Like:
                        // LIKE needs a non-null string pattern. Null fails with ase357, and any
                        // other type fails with ase059 and names the type.
                        if (filter.Value is null)
                        {
                            var exceptionStringExpectedInLike =
                                new DraritixSystemException(owner, executionOptions,
                                                             "itgenase357",
                                                             "String expected in like operator while no value was supplied.");

                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionStringExpectedInLike);

                            throw exceptionStringExpectedInLike;
                        }

                        if (filter.Value is not string)
                        {
                            var exceptionStringExpectedInLike =
                                new DraritixSystemException(owner, executionOptions,
                                    "itgenase059",
                                    StringifyFormat.FormatSafe("String expected in like operator while {0} was supplied.",
                                                        filter.Value.GetType().GetReadableName()));

                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionStringExpectedInLike);

                            throw exceptionStringExpectedInLike;
                        }

                        sb.Append("like");
                        appendValueToSql = true;
                        break;
                    case CompareOperator.NotLike:
                        // NOT LIKE applies the same checks with its own codes, ase358 and ase060.
                        if (filter.Value is null)
                        {
                            var exceptionStringExpectedInLike =
                                new DraritixSystemException(owner, executionOptions,
                                                             "itgenase358",
                                                             "String expected in like operator while no value was supplied.");

                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionStringExpectedInLike);

                            throw exceptionStringExpectedInLike;
                        }

                        if (filter.Value is not string)
                        {
                            var exceptionStringExpectedInLike =
                                new DraritixSystemException(owner, executionOptions,
                                    "itgenase060",
                                    StringifyFormat.FormatSafe("String expected in not like operator while {0} was supplied.",
                                                        filter.Value.GetType().GetReadableName()));

                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionStringExpectedInLike);

                            throw exceptionStringExpectedInLike;
                        }

                        sb.Append("not like");
                        appendValueToSql = true;
                        break;
                    case CompareOperator.MoreThan:
                        sb.Append('>');
                        appendValueToSql = true;
                        break;
                    case CompareOperator.LessThan:
                        sb.Append('<');
                        appendValueToSql = true;
                        break;
                    case CompareOperator.MoreThanOrEqual:
                        sb.Append(">=");
                        appendValueToSql = true;

                        break;
                    case CompareOperator.LessThanOrEqual:
                        sb.Append("<=");
                        appendValueToSql = true;

                        break;
                    case CompareOperator.NotEqual:
                        sb.Append("<>");
                        appendValueToSql = true;
                        break;
                    case CompareOperator.Contains:
                        {
                            string parameterName;

                            // Contains renders contains(field, value) > 0 with the same case
                            // function on both arguments, for example contains(upper(Name),
                            // upper(bind)) > 0. It takes one counter value for its bind variable,
                            // plus one more when the left side is a constant.
                            if (filter.Field is not null)
                            {
                                parameterName = GetEscapedIdentifier(owner, executionOptions, 
                                                                     sqlExecutionStep,
                                                                     filter.Field.Name, allowStandardize);
                            }
                            else
                            {
                                parameterName = GetSqlParameterName(owner, executionOptions, "const", parameterCounter);
                                parameterCounter++;
                            }

                            sb.Append("contains(");

                            switch (filter.EquationOperation)
                            {
                                case EquationOperation.None:
                                    sb.Append(parameterName);
                                    break;
                                case EquationOperation.ToLower:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                    sb.Append('(');
                                    sb.Append(parameterName);
                                    sb.Append(')');
                                    break;
                                case EquationOperation.ToUpper:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                    sb.Append('(');
                                    sb.Append(parameterName);
                                    sb.Append(')');
                                    break;
                                default:
                                    Exception exceptionUnknownEquationOperation = new DraritixSystemException(owner, executionOptions,
                                                                      "itgenase061",
                                                                      StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));

                                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation);

                                    throw exceptionUnknownEquationOperation;
                            }

                            sb.Append(", ");

                            string parameterName2;

                            // The bind variable is named after the field, or const when there is
                            // none.
                            if (filter.Field is not null)
                            {
                                parameterName2 = filter.Field.Name;
                            }
                            else
                            {
                                parameterName2 = "const";
                            }

                            var sqlParameterName = GetSqlParameterName(owner, executionOptions, parameterName2,
                                                                       parameterCounter);
                            parameterCounter++;

                            switch (filter.EquationOperation)
                            {
                                case EquationOperation.None:
                                    sb.AppendFormat(sqlParameterName);
                                    break;
                                case EquationOperation.ToLower:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName);
                                    sb.Append(')');
                                    break;
                                case EquationOperation.ToUpper:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName);
                                    sb.Append(')');
                                    break;
                                default:
                                    Exception exceptionUnknownEquationOperation = new DraritixSystemException(owner, executionOptions,
                                                                      "itgenase062",
                                                                      StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));

                                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation);

                                    throw exceptionUnknownEquationOperation;
                            }

                            sb.Append(") > 0");

                            // Contains counts itself and clears appendValueToSql, because its
                            // value is already rendered.
                            numberOfItemsInGroups++;

                            appendValueToSql = false;
                            break;
                        }

                    case CompareOperator.In:
                    case CompareOperator.NotIn:
                        string inString;

                        // In and NotIn share all of the code below; only the keyword differs.
                        if (filter.CompareOperator == CompareOperator.In)
                        {
                            inString = "in";
                        }
                        else
                        {
                            inString = "not in";
                        }

                        // A sub-query replaces the value list. It shares parameterCounter, so its
                        // bind names continue the outer numbering.
                        if (filter.SubQueryObject is not null)
                        {
                            sb.Append(inString);
                            sb.Append(" (");

                            sb.Append(GetSubFilterSqlStatement(owner, executionOptions, sqlExecutionStep, filter.SubQueryObject,
                                                              parentQueryObject,
                                                              allowStandardize, ref parameterCounter));

                            sb.Append(')');
                        }
                        else
                        {
                            var sbForValues = new StringBuilder(128);

                            // Without a sub-query the value must be a non-null sequence. Null
                            // fails with ase359, and a value that is not enumerable fails with
                            // ase063.
                            if (filter.Value is null)
                            {
                                var exceptionUnsupportedTypeForIn =
                                    new DraritixSystemException(owner, executionOptions,
                                                                 "itgenase359",
                                                                 "Type not supported. Expected string[], decimal[], decimal?[], int[] or int?[] while no value was supplied.");

                                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnsupportedTypeForIn);

                                throw exceptionUnsupportedTypeForIn;
                            }

                            if (filter.Value is not System.Collections.IEnumerable filterValueAsC)
                            {
                                var exceptionUnsupportedTypeForIn =
                                    new DraritixSystemException(owner, executionOptions,
                                        "itgenase063",
                                        StringifyFormat.FormatSafe(
                                            "Type not supported. Expected string[], decimal[], decimal?[], int[] or int?[] while {0} was supplied.",
                                            filter.Value.GetType().GetReadableName()));

                                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnsupportedTypeForIn);

                                throw exceptionUnsupportedTypeForIn;
                            }

                            // The sequence is enumerated once into an array, so its length and the
                            // values written below come from the same pass.
                            var values = filterValueAsC.Cast<object>().ToArray();

                            // The provider's SqlMaximumNumberOfValuesForIn caps the list. A longer
                            // list fails before any SQL is written, with ase288 naming the field
                            // or ase289 naming the constant.
                            var maximumNumberOfValuesForIn = SqlMaximumNumberOfValuesForIn;

                            if (values.Length > maximumNumberOfValuesForIn)
                            {
                                if (filter.Field is not null)
                                {
                                    throw new DraritixSystemException(owner,
                                                                       executionOptions,
                                                                       "itgenase288",
                                                                       $"The list of values with an IN for {filter.Field.Name} must be less than or equal to {maximumNumberOfValuesForIn:N0} on {Name}.",
                                                                       $"Reduce the current number of values of {values.Length:N0} to at most {maximumNumberOfValuesForIn}.");
                                }
                                else
                                {
                                    throw new DraritixSystemException(owner,
                                                                       executionOptions,
                                                                       "itgenase289",
                                                                       $"The list of values with an IN for the constant {filter.Constant} must be less than or equal to {maximumNumberOfValuesForIn:N0} on {Name}.",
                                                                       $"Reduce the current number of values of {values.Length:N0} to at most {maximumNumberOfValuesForIn}.");
                                }
                            }

                            // Up to 1000 values become one bind variable each, and a longer list
                            // is written as SQL literals. For example, 3 values with the counter
                            // at 5 give three bind variables numbered 5, 6 and 7, and leave the
                            // counter at 8.
                            var isConstantlyReplaceable = values.Length <= 1000;

                            sbForValues.Append(inString);
                            sbForValues.Append(" (");

                            var needsComma = true;

                            foreach (var value in values)
                            {
                                if (needsComma)
                                {
                                    needsComma = false;
                                }
                                else
                                {
                                    sbForValues.Append(", ");
                                }

                                if (isConstantlyReplaceable)
                                {
                                    string parameterName;

                                    if (filter.Field is not null)
                                    {
                                        parameterName = filter.Field.Name;
                                    }
                                    else
                                    {
                                        parameterName = "const";
                                    }

                                    // Bind variables in a list get PrefixBindVariableInList in
                                    // their names.
                                    var sqlParameterName =
                                        isConstantlyReplaceable
                                            ? GetSqlParameterName(owner, executionOptions, parameterName, parameterCounter,
                                                                  PrefixBindVariableInList)
                                            : null;

                                    // ToLower and ToUpper write lower( or upper( and jump to the
                                    // None case. That case writes the bind name and then closes
                                    // the bracket for those two operations.
                                    switch (filter.EquationOperation)
                                    {
                                        case EquationOperation.ToLower:
                                            if (!isConstantlyReplaceable)
                                            {
                                                goto case EquationOperation.None;
                                            }
                                            else
                                            {
                                                sbForValues.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                                sbForValues.Append('(');
                                            }

                                            goto case EquationOperation.None;
                                        case EquationOperation.ToUpper:
                                            if (!isConstantlyReplaceable)
                                            {
                                                goto case EquationOperation.None;
                                            }
                                            else
                                            {
                                                sbForValues.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                                sbForValues.Append('(');
                                            }

                                            goto case EquationOperation.None;

                                        case EquationOperation.None:
                                            sbForValues.Append(sqlParameterName);

                                            switch (filter.EquationOperation)
                                            {
                                                case EquationOperation.None:
                                                    // Okay.
                                                    break;
                                                case EquationOperation.ToLower:
                                                case EquationOperation.ToUpper:
                                                    if (isConstantlyReplaceable)
                                                    {
                                                        sbForValues.Append(')');
                                                    }
                                                    break;
                                                default:
                                                    Exception exceptionUnknownEquationOperation = new DraritixSystemException(owner, executionOptions,
                                                                                      "itgenase290",
                                                                                      StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));
                                                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation);
                                                    throw exceptionUnknownEquationOperation;
                                            }

                                            // Each list value takes its own counter number.
                                            parameterCounter++;

                                            break;
                                        default:
                                            Exception exceptionUnknownEquationOperation2 = new DraritixSystemException(owner, executionOptions,
                                                                              "itgenase064",
                                                                              StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));
                                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation2);
                                            throw exceptionUnknownEquationOperation2;
                                    }
                                }
                                else
                                {
                                    // Literal mode needs each value to be convertible by
                                    // TryCastValueToSqlConstant. A value that is not fails with
                                    // ase291, naming its .NET type, or null when the value is
                                    // null.
                                    if (!TryCastValueToSqlConstant(value, out var valueAsSqlConstant))
                                    {
                                        string dotnetDataTypeName;

                                        if (value is null)
                                        {
                                            dotnetDataTypeName = "null";
                                        }
                                        else
                                        {
                                            dotnetDataTypeName = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, value.GetType());
                                        }

                                        var exceptionNoConstantForValue =
                                            new DraritixSystemException(owner, executionOptions,
                                                              "itgenase291",
                                                              $"Could not cast value '{value}' of type '{dotnetDataTypeName}' to a SQL constant for filter on '{filter}'.",
                                                              $"Please explicitly cast to a data type for which a constant can be generated.");

                                        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionNoConstantForValue);

                                        throw exceptionNoConstantForValue;
                                    }

                                    // Case folding is applied in .NET, with the invariant culture,
                                    // to the literal text instead of wrapping it in lower or upper
                                    // as the bind variable path does.
                                    if (!string.IsNullOrEmpty(valueAsSqlConstant))
                                    {
                                        if (filter.EquationOperation == EquationOperation.ToLower)
                                        {
                                            valueAsSqlConstant = valueAsSqlConstant.ToLowerInvariant();
                                        }
                                        else if (filter.EquationOperation == EquationOperation.ToUpper)
                                        {
                                            valueAsSqlConstant = valueAsSqlConstant.ToUpperInvariant();
                                        }
                                    }

                                    sbForValues.Append(valueAsSqlConstant);
                                }
                            }

                            sbForValues.Append(')');

                            // needsComma still being true means the sequence was empty. In writes
                            // in (null), which no row satisfies. NotIn cuts the field text away
                            // and writes 1 = 1, which every row satisfies. In both cases the
                            // collected text is discarded.
                            if (needsComma)
                            {
                                if (filter.CompareOperator == CompareOperator.In)
                                {
                                    sb.Append($"{inString} (null) /* Optimized: {inString} (). */");
                                }
                                else
                                {
                                    sb.Length = oldSqlClauseLength;
                                    sb.Append("1 = 1 /* Optimized: not in (). */");
                                }
                            }
                            else
                            {
                                // Only a non-empty list is appended as collected, and the whole
                                // list counts as one item below.
                                sb.Append(sbForValues);
                            }
                        }

                        numberOfItemsInGroups++;

                        appendValueToSql = false;
                        break;
                    case CompareOperator.IsNull:
                        {
                            // IsNull means is null for a null, DBNull or true value, and is not
                            // null otherwise. False, or any other value such as 5, gives is not
                            // null.
                            var checksForNull = filter.Value is null
                                                || filter.Value == DBNull.Value
                                                || (filter.Value is bool valueAsBool && valueAsBool);

                            // A text field with no case function uses
                            // GetEmptyTextAwareIsNullFilter on the escaped field. When that
                            // returns text it replaces the whole predicate; otherwise plain is
                            // null or is not null follows. ReadDataReaderRow also turns empty
                            // strings into null when rows are read.
                            var emptyTextAwareChangeFilter = filter.Field is not null
                                                             && filter.EquationOperation == EquationOperation.None
                                                             && DotnetDataType.IsTextDataType(filter.Field.DotnetDataType)
                                ? GetEmptyTextAwareIsNullFilter(
                                    GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, filter.Field.Name, allowStandardize),
                                    checksForNull)
                                : null;

                            if (emptyTextAwareChangeFilter is not null)
                            {
                                // The text-aware filter contains the field itself, so the field
                                // text written before the operator is cut off first.
                                sb.Length = oldSqlClauseLength;
                                sb.Append(emptyTextAwareChangeFilter);
                            }
                            else if (checksForNull)
                            {
                                sb.Append("is null");
                            }
                            else
                            {
                                sb.Append("is not null");
                            }

                            numberOfItemsInGroups++;

                            appendValueToSql = false;
                            break;
                        }
                    case CompareOperator.Between:
                        {
                            // Between takes two consecutive counter values. With the counter at 4,
                            // it renders between bind 4 and bind 5 and leaves the counter at 6.
                            // Without a field, both bind variables are named after between.
                            sb.Append("between");
                            sb.Append(' ');

                            string queryColumnName;

                            if (filter.Field is not null)
                            {
                                queryColumnName = filter.Field.Name; // Available for filters on sub queries.
                            }
                            else
                            {
                                queryColumnName = "between";
                            }

                            var sqlParameterName =
                                GetSqlParameterName(owner, executionOptions, queryColumnName, parameterCounter);

                            parameterCounter++;

                            var sqlParameterName2 =
                                GetSqlParameterName(owner, executionOptions, queryColumnName, parameterCounter);

                            parameterCounter++;

                            switch (filter.EquationOperation)
                            {
                                case EquationOperation.None:
                                    sb.Append(sqlParameterName);
                                    sb.Append(' ');
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_AND);
                                    sb.Append(' ');
                                    sb.Append(sqlParameterName2);
                                    break;
                                case EquationOperation.ToLower:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName);
                                    sb.Append(") and ");
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName2);
                                    sb.Append(')');
                                    break;
                                case EquationOperation.ToUpper:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName);
                                    sb.Append(") and ");
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName2);
                                    sb.Append(')');
                                    break;
                                default:
                                    Exception exceptionUnknownEquationOperation = new DraritixSystemException(owner, executionOptions,
                                                                      "itgenase065",
                                                                      StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));
                                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation);
                                    throw exceptionUnknownEquationOperation;
                            }

                            numberOfItemsInGroups++;

                            appendValueToSql = false;
                            break;
                        }
                    case CompareOperator.NotBetween:
                        {
                            // Not between follows the same numbering and naming as between, with
                            // the same case function applied to both bounds.
                            sb.Append("not between");
                            sb.Append(' ');

                            string queryColumnName;

                            if (filter.Field is not null)
                            {
                                queryColumnName = filter.Field.Name; // Available for filters on sub queries.
                            }
                            else
                            {
                                queryColumnName = "between";
                            }

                            var sqlParameterName =
                                GetSqlParameterName(owner, executionOptions, queryColumnName, parameterCounter);

                            parameterCounter++;

                            var sqlParameterName2 =
                                GetSqlParameterName(owner, executionOptions, queryColumnName, parameterCounter);

                            parameterCounter++;

                            switch (filter.EquationOperation)
                            {
                                case EquationOperation.None:
                                    sb.Append(sqlParameterName);
                                    sb.Append(' ');
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_AND);
                                    sb.Append(' ');
                                    sb.Append(sqlParameterName2);
                                    break;
                                case EquationOperation.ToLower:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName);
                                    sb.Append(") and ");
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName2);
                                    sb.Append(')');
                                    break;
                                case EquationOperation.ToUpper:
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName);
                                    sb.Append(") and ");
                                    sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                    sb.Append('(');
                                    sb.Append(sqlParameterName2);
                                    sb.Append(')');
                                    break;
                                default:
                                    Exception exceptionUnknownEquationOperation = new DraritixSystemException(owner, executionOptions,
                                                                      "itgenase066",
                                                                      StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));
                                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation);
                                    throw exceptionUnknownEquationOperation;
                            }

                            numberOfItemsInGroups++;

                            appendValueToSql = false;
                            break;
                        }
                    // Any compare operator not handled above fails with ase026.
                    default:
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenase026",
                            $"Unsupported compare operator {filter.CompareOperator}.");
                }

                if (appendValueToSql)
                {
                    sb.Append(' ');

                    // Column-to-column comparisons write the escaped name of the DatabaseColumn
                    // value. Any other value becomes a bind variable named after the field or
                    // const, wrapped in the same case function as the left side, for example
                    // lower(Name) = lower(bind).
                    if (filter.Value is DatabaseColumn valueAsDatabaseColumn)
                    {
                        sb.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep,
                                                       valueAsDatabaseColumn.Name, allowStandardize));
                    }
                    else
                    {
                        string queryColumnName;

                        if (filter.Field is not null)
                        {
                            queryColumnName = filter.Field.Name; // Available for filters on sub queries.
                        }
                        else
                        {
                            queryColumnName = "const";
                        }

                        var sqlParameterName =
                            GetSqlParameterName(owner, executionOptions, queryColumnName, parameterCounter);

                        switch (filter.EquationOperation)
                        {
                            case EquationOperation.None:
                                sb.AppendFormat(sqlParameterName);
                                break;
                            case EquationOperation.ToLower:
                                sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_LOWER);
                                sb.Append('(');
                                sb.Append(sqlParameterName);
                                sb.Append(')');
                                break;
                            case EquationOperation.ToUpper:
                                sb.Append(AnsiSqlProviderBase.SQL_KEYWORD_UPPER);
                                sb.Append('(');
                                sb.Append(sqlParameterName);
                                sb.Append(')');
                                break;
                            default:
                                Exception exceptionUnknownEquationOperation = new DraritixSystemException(owner, executionOptions,
                                                                  "itgenase027",
                                                                  StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", filter.EquationOperation));
                                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionUnknownEquationOperation);
                                throw exceptionUnknownEquationOperation;
                        }
                    }

                    // The counter advances here in both branches, including a column comparison
                    // that wrote no bind variable, and the predicate is counted once.
                    parameterCounter++;
                    numberOfItemsInGroups++;
                }
            }
        }

        // Closes the bracket that was opened because the group has more than one member.
        if (hasMultipleSimpleFilters)
        {
            sb.Append(" )");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Loads the ADO.NET metadata collections, data source information, data types and restrictions of the connection.
    /// </summary>
    /// <param name="owner">Global state for configuration, session management and fast data sharing.</param>
    /// <param name="executionOptions">Options for execution to be used when making and executing a plan.</param>
    /// <param name="sqlExecutionStep">SQL execution step to use for progression tracking info.</param>
    /// <param name="pooledConnection">The database connection from which to read the metadata.</param>
    private void PrepareMetadataStructure(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection)
    {
        // Find the metadata collections and fill the data of this object here.

        var metadataCollectionName = System.Data.Common.DbMetaDataCollectionNames.MetaDataCollections;

        // The native connection is resolved again before each schema read. A null at any of these
        // points fails with its own code: ase432, ase438, ase441 or ase440.
        var connection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

        if (connection is null)
        {
            throw new DraritixSystemException(owner, executionOptions,
                                     "itgenase432",
                                     "Database connection missing during preparation for metadata structure.");
        }

        // The MetaDataCollections schema lists the collections the driver offers. Each row is
        // registered under its name, and the later DataSourceInformation, DataTypes and
        // Restrictions reads run only for names registered here.
        using (var schema =
               connection.GetSchema(metadataCollectionName))
        {
            foreach (System.Data.DataRow row in schema.Rows)
            {
                var collectionName =
                    GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                              schema.Columns, row, System.Data.Common.DbMetaDataColumnNames.CollectionName);

                var numberOfRestrictions =
                    GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                            schema.Columns, row, System.Data.Common.DbMetaDataColumnNames.NumberOfRestrictions);
                var numberOfIdentifierParts =
                    GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                            schema.Columns, row, System.Data.Common.DbMetaDataColumnNames.NumberOfIdentifierParts);

                var populationMechanism = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                    schema.Columns, row,
                                                                    nameof(AdoNetMetadataCollection.PopulationMechanism));
                var populationString = GetFirstAvailableColumnValue<string>(owner, executionOptions, schema.Columns, row,
                                                                 nameof(AdoNetMetadataCollection.PopulationString));

                // A row without a collection name stops the whole load with ase477.
                if (string.IsNullOrEmpty(collectionName))
                {
                    throw new DraritixSystemException(owner, executionOptions,
                                             "itgenase477",
                                             "Missing collection name.");
                }

                try
                {
                    // On failure, the row's collection name, restriction and identifier counts and
                    // population details are added to the exception before it is rethrown.
                    adoNetMetadataCollections.AddSafe(owner, executionOptions, collectionName, new AdoNetMetadataCollection(
                                                   metadataCollectionName,
                                                   collectionName, numberOfRestrictions, numberOfIdentifierParts,
                                                   populationMechanism, populationString));
                }
                catch (Exception e)
                {
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-collection",
                                    collectionName, false);

                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-schema",
                                    metadataCollectionName, false);

                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-restrictions-cnt",
                                    numberOfRestrictions, false);

                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-identifiers-cnt",
                                    numberOfIdentifierParts, false);

                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-ansi-prepare-metadata-population-mechanism", populationMechanism, false);

                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-population-string",
                                    populationString, false);

                    throw;
                }

                DraritixTrace.WriteLine(
                                         owner, 
                                         executionOptions, 
                                         $"Register metadata schema '{collectionName}' ({numberOfRestrictions:N0} restrictions, {numberOfIdentifierParts:N0} identifier parts).",
                                         "itgenase250");
            }
        }

        // Every data source value is cleared before the read, so a driver without
        // DataSourceInformation leaves them all null instead of keeping values from an earlier
        // call.
        dataSourceCompositeIdentifierSeparatorPattern = null;
        DataSourceDataSourceProductName = null;
        dataSourceProductVersion = null;
        dataSourceProductVersionNormalized = null;
        dataSourceIdentifierPattern = null;
        dataSourceIdentifierCase = null;
        dataSourceGroupByBehavior = null;
        dataSourceParameterMarkerFormat = null;
        dataSourceParameterMarkerPattern = null;
        dataSourceParameterNamePattern = null;
        dataSourceQuotedIdentifierPattern = null;
        dataSourceQuotedIdentifierCase = null;
        dataSourceStatementSeparatorPattern = null;
        dataSourceStringLiteralPattern = null;
        dataSourceSupportedJoinOperators = null;
        dataSourceOrderByColumnsInSelect = null;
        dataSourceParameterNameMaxLength = null;

        if (adoNetMetadataCollections.ContainsKey(System.Data.Common.DbMetaDataCollectionNames.DataSourceInformation))
        {
            var connectionCast = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

            if (connectionCast is null)
            {
                throw new DraritixSystemException(owner, executionOptions,
                                         "itgenase438",
                                         "Database connection is null.");
            }

            using (var schema =
                   connectionCast.GetSchema(System.Data.Common.DbMetaDataCollectionNames
                           .DataSourceInformation))
            {
                // Each row overwrites every field, so with several rows the last one wins.
                foreach (System.Data.DataRow row in schema.Rows)
                {
                    dataSourceCompositeIdentifierSeparatorPattern = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                      schema.Columns,
                                                                      row, 
                                                                      System.Data.Common.DbMetaDataColumnNames.CompositeIdentifierSeparatorPattern);

                    DataSourceDataSourceProductName = GetFirstAvailableColumnValue<string>(owner, executionOptions,
                                                                    schema.Columns,
                                                                    row,
                                                                    System.Data.Common.DbMetaDataColumnNames.DataSourceProductName);
                    
                    dataSourceProductVersion = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                              schema.Columns,
                                                                              row,
                                                                              System.Data.Common.DbMetaDataColumnNames.DataSourceProductVersion);
                    
                    dataSourceProductVersionNormalized = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                                             schema.Columns,
                                                                                             row,
                                                                                             System.Data.Common.DbMetaDataColumnNames.DataSourceProductVersionNormalized);

                    dataSourceIdentifierPattern = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                            schema.Columns,
                                                                            row,
                                                                            System.Data.Common.DbMetaDataColumnNames.IdentifierPattern);

                    dataSourceIdentifierCase = GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                                                       schema.Columns,
                                                                       row,
                                                                       System.Data.Common.DbMetaDataColumnNames.IdentifierCase);

                    dataSourceGroupByBehavior = GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                                              schema.Columns,
                                                              row,
                                                              System.Data.Common.DbMetaDataColumnNames.GroupByBehavior);

                    dataSourceParameterMarkerFormat = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                                schema.Columns,
                                                                                row,
                                                                                System.Data.Common.DbMetaDataColumnNames.ParameterMarkerFormat);

                    dataSourceParameterMarkerPattern = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                                 schema.Columns,
                                                                                 row,
                                                                                 System.Data.Common.DbMetaDataColumnNames.ParameterMarkerPattern);

                    dataSourceParameterNamePattern = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                               schema.Columns,
                                                                               row,
                                                                               System.Data.Common.DbMetaDataColumnNames.ParameterNamePattern);

                    dataSourceQuotedIdentifierPattern = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                                  schema.Columns,
                                                                                  row,
                                                                                  System.Data.Common.DbMetaDataColumnNames.QuotedIdentifierPattern);

                    dataSourceQuotedIdentifierCase = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                               schema.Columns,
                                                                               row,
                                                                               System.Data.Common.DbMetaDataColumnNames.QuotedIdentifierCase);

                    dataSourceStatementSeparatorPattern = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                                    schema.Columns,
                                                                                    row,
                                                                                    System.Data.Common.DbMetaDataColumnNames.StatementSeparatorPattern);

                    dataSourceStringLiteralPattern = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                               schema.Columns,
                                                                               row,
                                                                               System.Data.Common.DbMetaDataColumnNames.StringLiteralPattern);

                    dataSourceSupportedJoinOperators = GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                                                               schema.Columns,
                                                                               row,
                                                                               System.Data.Common.DbMetaDataColumnNames.SupportedJoinOperators);

                    dataSourceOrderByColumnsInSelect = GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                                                schema.Columns,
                                                                                row,
                                                                                System.Data.Common.DbMetaDataColumnNames.OrderByColumnsInSelect);

                    dataSourceParameterNameMaxLength = GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                                                               schema.Columns,
                                                                               row,
                                                                               System.Data.Common.DbMetaDataColumnNames.ParameterNameMaxLength);
                }
            }
        }

        if (adoNetMetadataCollections.ContainsKey(System.Data.Common.DbMetaDataCollectionNames.DataTypes))
        {
            var dataTypesCollectionName = System.Data.Common.DbMetaDataCollectionNames.DataTypes;

            var connectionCast2 = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

            if (connectionCast2 is null)
            {
                throw new DraritixSystemException(owner, executionOptions,
                                         "itgenase441",
                                         "Database connection is null.");
            }

            using (var schema =
                   connectionCast2.GetSchema(
                       dataTypesCollectionName))
            {
                foreach (System.Data.DataRow row in schema.Rows)
                {
                    // Several reads pass a second candidate column name after the standard ADO.NET
                    // one, for example SQL_TYPE_NAME for the type name and PROVIDER_TYPE for the
                    // provider type.
                    var typeName =
                        GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                  schema.Columns,
                                                  row,
                                                  System.Data.Common.DbMetaDataColumnNames.TypeName
                                  , "SQL_TYPE_NAME");

                    var createFormat = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                 schema.Columns,
                                                                 row,
                                                                 System.Data.Common.DbMetaDataColumnNames
                                                                     .CreateFormat);

                    var providerDbType = GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                                                 schema.Columns,
                                                                 row,
                                                                 System.Data.Common.DbMetaDataColumnNames
                                                                     .ProviderDbType, "PROVIDER_TYPE");

                    var columnSize = GetFirstAvailableColumnValue<long?>(owner, executionOptions, 
                                                              schema.Columns,
                                                              row,
                                                              System.Data.Common.DbMetaDataColumnNames.ColumnSize
                                  , "COLUMN_SIZE");
                    
                    var createParameters = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                     schema.Columns,
                                                                     row,
                                                                     System.Data.Common.DbMetaDataColumnNames
                                                                         .CreateParameters, "CREATE_PARAMS");
                    var dataType = GetFirstAvailableColumnValue<string>(owner, executionOptions, schema.Columns,
                                                             row,
                                                             System.Data.Common.DbMetaDataColumnNames
                                                                 .DataType);

                    var isAutoIncrementable =
                        GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                 schema.Columns,
                                                 row, "IsAutoincrementable");

                    var isBestMatch =
                        GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                 schema.Columns,
                                                 row,
                                                 System.Data.Common.DbMetaDataColumnNames.IsBestMatch);

                    var isCaseSensitive =
                        GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                 schema.Columns,
                                                 row,
                                                 System.Data.Common.DbMetaDataColumnNames.IsCaseSensitive);

                    var isFixedLength =
                        GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                 schema.Columns,
                                                 row,
                                                 System.Data.Common.DbMetaDataColumnNames.IsFixedLength);

                    var isFixedPrecisionAndScale =
                        GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                 schema.Columns,
                                                 row,
                                                 System.Data.Common.DbMetaDataColumnNames
                                                     .IsFixedPrecisionScale, "IsFixedPrecisionAndScale");

                    var isLong = GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                          schema.Columns, row,
                                                          System.Data.Common.DbMetaDataColumnNames.IsLong);

                    var isNullable = GetFirstAvailableColumnValue<bool?>(owner, executionOptions,
                                                              schema.Columns,
                                                              row,
                                                              System.Data.Common.DbMetaDataColumnNames
                                                                  .IsNullable);

                    var isSearchable = GetFirstAvailableColumnValue<bool?>(owner, executionOptions,
                                                                schema.Columns,
                                                                row,
                                                                System.Data.Common.DbMetaDataColumnNames
                                                                    .IsSearchable);
                    
                    var isSearchableWithLike = GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                                        schema.Columns,
                                                                        row,
                                                                        System.Data.Common.DbMetaDataColumnNames.IsSearchableWithLike);

                    var isUnsigned = GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                              schema.Columns,
                                                              row,
                                                              System.Data.Common.DbMetaDataColumnNames.IsUnsigned);

                    var isConcurrencyType = GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                                     schema.Columns, row,
                                                                     System.Data.Common.DbMetaDataColumnNames.IsConcurrencyType);

                    var isLiteralSupported = GetFirstAvailableColumnValue<bool?>(owner, executionOptions, 
                                                                      schema.Columns, row,
                                                                      System.Data.Common.DbMetaDataColumnNames
                                                                          .IsLiteralSupported);

                    var maximumScale = GetFirstAvailableColumnValue<short?>(owner, executionOptions, 
                                                                 schema.Columns, row,
                                                                 System.Data.Common.DbMetaDataColumnNames
                                                                     .MaximumScale, "MAXIMUM_SCALE");

                    var minimumScale = GetFirstAvailableColumnValue<short?>(owner, executionOptions, 
                                                                 schema.Columns, row,
                                                                 System.Data.Common.DbMetaDataColumnNames
                                                                     .MinimumScale, "MINIMUM_SCALE");


                    var literalPrefix = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                  schema.Columns,
                                                                  row,
                                                                  System.Data.Common.DbMetaDataColumnNames
                                                                      .LiteralPrefix, "LITERAL_PREFIX");
                    
                    var literalSuffix = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                  schema.Columns,
                                                                  row,
                                                                  System.Data.Common.DbMetaDataColumnNames
                                                                      .LiteralSuffix, "LITERAL_SUFFIX");

                    var nativeDataType =
                        GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                  schema.Columns,
                                                  row,
                                                  nameof(AdoNetDataType.NativeDataType));

                    try
                    {
                        // A row without a type name stops the load with ase517, and the exception
                        // is enriched with the row's details.
                        if (string.IsNullOrEmpty(typeName))
                        {
                            throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenase517",
                                                 "Missing type name for schema '" + dataTypesCollectionName + "'.");
                        }

                        // A type name that is already registered is only logged as a warning, so
                        // the first row with that name stays registered.
                        if (adoNetDataTypes.ContainsKey(typeName))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "The data type '" + typeName + "' is already registered. This is a bug in the ADO.NET conector of the chosen platform. Ignore.",
                                   "itgenase251",
                                   LoggingLevel.Warning);
                        }
                        else
                        {
                            adoNetDataTypes.AddSafe(owner, executionOptions, typeName, new AdoNetDataType(
                                           dataTypesCollectionName,
                                           typeName, createFormat, providerDbType,
                                           columnSize,
                                           createParameters,
                                           dataType, isAutoIncrementable,
                                           isBestMatch, isCaseSensitive,
                                           isFixedLength, isFixedPrecisionAndScale,
                                           isLong, isNullable, isSearchable,
                                           isSearchableWithLike,
                                           isUnsigned,
                                           isConcurrencyType,
                                           isLiteralSupported,
                                           maximumScale,
                                           minimumScale, literalPrefix,
                                           literalSuffix, nativeDataType));
                        }
                    }
                    catch (Exception e)
                    {
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-type", typeName, false);

                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-schema",
                                        dataTypesCollectionName, false);

                        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                        "draritix-ansi-prepare-metadata-provider-db-type", providerDbType, false);

                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-data-type",
                                        dataType, false);

                        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                        "draritix-ansi-prepare-metadata-native-data-type", nativeDataType, false);

                        throw;
                    }
                }
            }
        }

        if (adoNetMetadataCollections.ContainsKey(System.Data.Common.DbMetaDataCollectionNames.Restrictions))
        {
            var restrictionsCollectionName = System.Data.Common.DbMetaDataCollectionNames.Restrictions;

            var connectionCast2 = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

            if (connectionCast2 is null)
            {
                throw new DraritixSystemException(owner, executionOptions,
                                         "itgenase440",
                                         "Database connection is null.");
            }

            using (var schema =
                   connectionCast2.GetSchema(
                       restrictionsCollectionName))
            {
                foreach (System.Data.DataRow row in schema.Rows)
                {
                    var collectionName =
                        GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                  schema.Columns,
                                                  row,
                                                  System.Data.Common.DbMetaDataColumnNames.CollectionName);

                    var restrictionName =
                        GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                  schema.Columns,
                                                  row,
                                                  nameof(AdoNetRestriction.RestrictionName));

                    var parameterName = GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                                  schema.Columns, row,
                                                                  nameof(AdoNetRestriction.ParameterName));
                    var restrictionDefault =
                        GetFirstAvailableColumnValue<string>(owner, executionOptions, 
                                                  schema.Columns,
                                                  row,
                                                  nameof(AdoNetRestriction.RestrictionDefault));
                    
                    var restrictionNumber =
                        GetFirstAvailableColumnValue<int?>(owner, executionOptions, 
                                                schema.Columns,
                                                row,
                                                nameof(AdoNetRestriction.RestrictionNumber));

                    // Restrictions are appended without a duplicate check, one entry per row, in
                    // the order the driver returns them.
                    adoNetRestrictions.Add(new AdoNetRestriction(
                                    restrictionsCollectionName,
                                    collectionName,
                                    restrictionName, parameterName,
                                    restrictionDefault, restrictionNumber));
                }
            }
        }
    }
    #endregion

    #endregion Methods
}
