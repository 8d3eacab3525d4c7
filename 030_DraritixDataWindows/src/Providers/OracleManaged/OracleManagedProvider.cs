using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.Oracle;
using IDataReader = System.Data.IDataReader;
using IDbCommand = System.Data.IDbCommand;

namespace Draritix.Data.Windows.Providers.OracleManaged
{
    /// <summary>
    /// Connectivity with Oracle using Oracle Managed Data Provider.
    /// </summary>
    public partial class OracleManagedProvider
        : AnsiSqlProviderBaseAutoResolve
    {
        /// <summary>
        /// Whether to add StatementCacheSize to connection string.
        /// </summary>
        public bool AddStatementCacheSizeToConnectionString
        {
            // Set only inside this class; the value decides whether the statement cache size is
            // passed to the connection string options.
            get => addStatementCacheSizeToConnectionString;
            private set => addStatementCacheSizeToConnectionString = value;
        }

        /// <summary>
        /// The statement cache size for commands issued to the server.
        /// </summary>
        public int StatementCacheSizeInConnectionString
        {
            // Used only when statement caching is switched on through the flag above.
            get => statementCacheSizeInConnectionString;
            private set => statementCacheSizeInConnectionString = value;
        }

        /// <summary>
        /// The lock timeout when executing metadata statements. 
        /// Applies to DDL (alter table, create index), DND (insert, update, merge, select for update) and locks (lock). 
        /// </summary>
        public int DdlLockTimeoutSec
        {
            get => ddlLockTimeoutSec;
            private set => ddlLockTimeoutSec = value;
        }

        /// <summary>
        /// Whether to add Self Tuning to connection string
        /// </summary>
        public bool AddSelfTuningToConnectionString
        {
            // Set only inside this class; decides whether a self tuning entry goes into the
            // connection string options.
            get => addSelfTuningToConnectionString;
            private set => addSelfTuningToConnectionString = value;
        }

        /// <summary>
        /// The value to add to the connection string for Self Tuning if added.
        /// </summary>
        public bool SelfTuningValueToConnectionString
        {
            // Only meaningful when the self tuning flag above is set.
            get => selfTuningValueToConnectionString;
            private set => selfTuningValueToConnectionString = value;
        }

        #region "Implementation of InitializeBase"

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleManagedProvider"/> class.
        /// </summary>
        public OracleManagedProvider(
             GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            )
        : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Unique group ID of the discovery service of this provider.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupOracleDefaultId;

        /// <summary>
        /// Name of the group of this database in discovery features.
        /// </summary>
        public override string DiscoveryGroupName => "Oracle RDBMS";

        /// <summary>
        /// Sorting order within all applicable development tools.
        /// </summary>
        public override int DiscoveryGroupSortingOrder => 9100;

        /// <summary>
        /// Name of the resource icon in 16x16 pixel size within the .NET development domain.
        /// </summary>
        public override string DiscoveryGroupIconResourceName16 => "oracle_16.png";

        /// <summary>
        /// Name of the resource icon in 32x32 pixel size within the .NET development domain.
        /// </summary>
        public override string DiscoveryGroupIconResourceName32 => "oracle_32.png";

        /// <summary>
        /// Sorting order.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder => 2040;

        /// <summary>
        /// Whether authentication through a future managed identity, access token or similar is supported.
        /// <para>
        /// Applications on Azure IaaS or PaaS can use managed identities instead of username and password in the connection string.
        /// </para>
        /// <para>
        /// Reference: https://docs.microsoft.com/en-us/azure/active-directory/managed-identities-azure-resources/overview.
        /// </para>
        /// </summary>
        public override bool SupportAuthenticationModeApplication => true;

        /// <summary>
        /// Returns the name of the current partition in Oracle or NULL if on RDBMS level.
        /// </summary>
        /// <param name="owner">Owner of database resources.</param>
        /// <param name="executionOptions">Options controlling the execution of the query/command.</param>
        /// <param name="sqlExecutionStep">Step taking place.</param>
        /// <param name="connection">Connection to the database for which to return the current partition.</param>
        /// <returns>Current RDBMS-specific partition.</returns>
        protected override string GetCurrentPartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection
            )
        {
            // A null connection is rejected even though the result does not depend on it, so
            // callers get a consistent error.
            if (connection == null)
            {
                throw new DraritixSystemException(
                          owner
                        , executionOptions
                        , "itgenora107"
                        , "Missing connection."
                        );
            }

            // Null means no partition: this provider always works at RDBMS level.
            return null;
        }

        /// <summary>
        /// General name of this provider.
        /// </summary>
        public override string Name => "OracleManaged";

        /// <summary>
        /// Display name of the provider.
        /// </summary>
        public override string DisplayName => "{res:fenladex_oracle}";

        /// <summary>
        /// Alternate name of the provider.
        /// </summary>
        public override string ShortName => "oracle";

        /// <summary>
        /// A very short global name of the provider, appropriate for embedding with other names and other resources.
        /// </summary>
        public override string Abbreviation => "orm";

        /// <summary>
        /// Description of the provider.
        /// </summary>
        public override string Description => "{res:fenladex_oracle_net_provider_description}";

        /// <summary>
        /// Documentation URL.
        /// </summary>
        public override string Documentation => null;

        /// <summary>
        /// URL of the technical platform documentation.
        /// </summary>
        public override string PlatformTechnicalDocumentationURL => null;

        /// <summary>
        /// Email address providing intensive technical support.
        /// <para>Use pass-through support.</para>
        /// </summary>
        public override string PlatformTechnicalSupportEmailAddress => null;

        /// <summary>
        /// Web site providing additional information about providers of technical support.
        /// </summary>
        public override string PlatformTechnicalSupportUrl => null;

        /// <summary>
        /// Telephone number providing intensive technical support. This telephone support must include technical support from both originator of the software as the implementation company, if applicable.
        /// <para>Use pass-through support.</para>
        /// <para>Support hours must include time zones (suggestion: use GMT as reference).</para>
        /// </summary>
        public override string PlatformTechnicalSupportPhoneNumber => null;

        /// <summary>
        /// Discord community for technical support.
        /// </summary>
        public override string PlatformTechnicalSupportDiscordCommunity => null;

        /// <summary>
        /// The URL of a marketplace at which this provider is listed.
        /// </summary>
        public override string PlatformMarketplaceUrl => null;

        /// <summary>
        /// URL of the functional platform documentation.
        /// </summary>
        public override string PlatformFunctionalDocumentationURL => null;

        /// <summary>
        /// Email address providing intensive functional support.
        /// <para>Use pass-through support.</para>
        /// </summary>
        public override string PlatformFunctionalSupportEmailAddress => null;

        /// <summary>
        /// Web site providing additional information about providers of functional support.
        /// </summary>
        public override string PlatformFunctionalSupportUrl => null;

        /// <summary>
        /// Telephone number providing intensive functional support.
        /// <para>Use pass-through support.</para>
        /// <para>Support hours must include time zones (suggestion: use GMT as reference).</para>
        /// </summary>
        public override string PlatformFunctionalSupportPhoneNumber => null;

        /// <summary>
        /// Discord community for functional support.
        /// </summary>
        public override string PlatformFunctionalSupportDiscordCommunity => null;

        /// <summary>
        /// Default user logon code if not overridden in the connection string.
        /// </summary>
        public override string DefaultUserLogonCode => null;

        /// <summary>
        ///  Default password if not overridden in the connection string.
        /// </summary>
        public override string DefaultPassword => null;
        
        /// <summary>
        /// User logon code alteration mode if not overridden in the connection string.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.ReadOnly;

        /// <summary>
        ///  Password alteration mode if not overridden in the connection string.
        /// </summary>
        public override Editability PasswordMode => Editability.ReadOnly;

        /// <summary>
        /// Identifier of this connection within the framework.
        /// <para>
        /// Is equal between all databases having this implementation, such as all SQL Server or Access databases.
        /// </para>
        /// </summary>
        public override Guid DefaultConnectionId => new Guid("4F258A57-95B8-4046-AF4C-D0C31BC6747C");

        /// <summary>
        /// User logon code label on the dialog.
        /// </summary>
        public override string UserLogOnCodeLabel => null;

        /// <summary>
        /// Password label on the dialog.
        /// </summary>
        public override string PasswordLabel => null;

        /// <summary>
        /// Hint for password label on the dialog.
        /// </summary>
        public override string PasswordHint => null;

        /// <summary>
        /// Name of the resource icon in 16x16 pixel size within the .NET development domain.
        /// </summary>
        public override string IconResourceName16 => "oracle_16.png";

        /// <summary>
        /// Name of the resource icon in 32x32 pixel size within the .NET development domain.
        /// </summary>
        public override string IconResourceName32 => "oracle_32.png";

        /// <summary>
        /// Hint for user name and other identification label on the dialog.
        /// </summary>
        public override string UserLogonCodeHint => null;

        /// <summary>
        /// URL to page about the provider giving general information.
        /// </summary>
        public override string DocumentationURL => null;

        /// <summary>
        /// URL for downloading separately released components not supporting an installer.
        /// 
        /// Useful when installation is based on command line using DevOps or similar.
        /// </summary>
        public override string DownloadImplementationURL => null;

        /// <summary>
        /// Which attributes are allowed to be appended to the connection string injecting the user logon code.
        /// </summary>
        protected override string[] AllowedUserLogonCodeConnectionStringAttributes => OracleProviderUtility.ALLOWED_USER_LOGON_CODE_CONNECTION_STRING_ATTRIBUTES;

        /// <summary>
        /// Whether this provider is deployed in a production capable environment.
        /// </summary>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Whether the database is a well-known database where performance fixes don't help.
        /// </summary>
        public override bool IsPublicDataSource => false;

        /// <summary>
        /// Is this a commercial product or open free to use?
        /// </summary>
        public override bool IsCommunityEdition => false;

        /// <summary>
        /// Whether this driver needs a cap on the joins because of limitations.
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Returns the maximum number of parallel requests executed as native statements at the same time.
        /// 
        /// Most providers have no limitation on this.
        /// 
        /// Known limitations:
        /// * Jet/ACE engine.
        /// </summary>
        /// <param name="owner">Owner of database resources.</param>
        /// <param name="executionOptions">Options controlling the execution of the query/command.</param>
        /// <returns>Maximum or null when no limitation is known.</returns>
        public override int GetDefaultMaximumNumberOfParallelNativeCallRequests(
            GlobalState owner,
            ExecutionOptions executionOptions
            )
        {
            // At most one native call request runs at a time for this provider.
            return 1;
        }

        /// <summary>
        /// Which attributes are allowed to be appended to the connection string injecting the password.
        /// </summary>
        protected override string[] AllowedPasswordConnectionStringAttributes => OracleProviderUtility.ALLOWED_PASSWORD_CONNECTION_STRING_ATTRIBUTES;

        /// <summary>
        /// Maximum number of bytes supported by a B-tree index.
        /// 
        /// https://docs.oracle.com/en/database/oracle/oracle-database/21/sqlrf/CREATE-INDEX.html
        /// </summary>
        protected override int IndexEntryMaxBytes => 4096;

        /// <summary>
        /// Returns the minimum required version of the server or NULL if no minimum.
        /// </summary>
        protected override (int, int)? MinimumSupportedDatabaseVersion => OracleProviderUtility.MINIMUM_SUPPORTED_VERSION;

        /// <summary>
        /// Whether RDBMS is supported as data cache backing database.
        /// </summary>
        public override bool IsSupportedAsDataCacheBackingDatabase => true;

        /// <summary>
        /// Given the number of rows returns a SQL suffix.
        /// </summary>
        /// <param name="maximumNumberOfRows"></param>
        /// <returns></returns>
        public override string GetSqlSuffixRowCap(
            long maximumNumberOfRows
        )
        {
            // The row cap SQL suffix is shared with the other Oracle provider code through the
            // utility class.
            return OracleProviderUtility.GetSqlSuffixRowCap(maximumNumberOfRows);
        }

        /// <summary>
        /// Prefix character for command parameters.
        /// </summary>
        public override char SqlPrefixParameter => ':';

        /// <summary>
        /// Wildcard character for command LIKE clauses.
        /// </summary>
        public override char SqlLikeWildcardCharacter => '%';

        /// <summary>
        /// Maximum number of values in the IN clause or NULL if unlimited.
        /// </summary>
        public override int? SqlMaximumNumberOfValuesForIn => 1000;

        private const string DefaultKeyword = "DEFAULT";
        private const int MaximumNumberPrecision = 38;
        private const int MaximumBlobBufferBytes = 5242880;
        private const int NoneValue = 0;

        /// <summary>
        /// Schedules draining of dbms_output after a command when handlers listen for its output.
        /// </summary>
        public override void OnAfterCommand(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDbCommand command)
        {
            // The base behavior runs first, before any dbms_output drain is scheduled.
            base.OnAfterCommand(owner, executionOptions, command);

            // Draining is scheduled only when some handler listens for dbms_output, so commands
            // without listeners pay no extra round trip.
            if (!Manager.HasDbmsOutputWrittenHandlers(owner, executionOptions))
            {
                return;
            }

            ScheduleDbmsOutputDrain(owner, executionOptions, command);
        }

        /// <inheritdoc />
        protected override void DrainDbmsOutput(
            GlobalState owner,
            ExecutionOptions executionOptions,
            System.Data.Common.DbConnection connection)
        {
            // Only an open Oracle managed connection can be drained; any other connection type or
            // state is silently skipped.
            var oracleConnection = connection as global::Oracle.ManagedDataAccess.Client.OracleConnection;
            if (oracleConnection == null || oracleConnection.State != ConnectionState.Open)
            {
                return;
            }

            try
            {
                // One timestamp is taken for the drain so every forwarded line carries the same
                // time.
                var nowUtc = DateTime.UtcNow;
                using (var io = BeginSessionIO(
                    owner,
                    executionOptions,
                    null,
                    "READ",
                    "dbms_output.get_lines",
                    null,
                    null,
                    "Drain dbms_output"))
                {
                    try
                    {
                        // Lines are forwarded to the listeners in the order they are read from the
                        // server buffer.
                        foreach (var line in ReadDbmsOutputLines(oracleConnection))
                        {
                            Manager.WriteLineToDbmsOutput(owner, executionOptions, null, line, nowUtc);
                        }
                    }
                    catch (Exception drainEx)
                    {
                        // A failed drain completes the session IO as unsuccessful with its message
                        // code and then rethrows to the outer handler.
                        io.Complete(
                            owner,
                            executionOptions,
                            false,
                            drainEx.GetAllMessages(owner, executionOptions),
                            drainEx.GetMessageCode(owner, executionOptions, "itgenora805"),
                            0);
                        throw;
                    }

                    // The drain reports zero rows because output lines are forwarded to listeners,
                    // not counted as result rows.
                    io.Complete(owner, executionOptions, successful: true, errorMessage: null, errorMessageCode: null, rowCount: 0);
                }
            }
            catch (Exception ex)
            {
                // Any drain failure is traced as a warning and swallowed, so a problem reading
                // dbms_output never fails the command that produced it.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Ignore exception while draining dbms_output: {ex}",
                    "itgenora805",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Warning);
            }
        }

        /// <summary>
        /// Optional connection string properties of this provider: provider name dependent.
        /// </summary>
        protected override Dictionary<string, ConnectionStringSetting> GetOptionalConnectionStringProperties(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The connection string options are built from the instance settings: the default
            // connection timeout, the statement cache size switch and value, and the self tuning
            // switch and value.
            return
               OracleProviderUtility.GetOptionalConnectionStringProperties(owner
                  , executionOptions
                  , DefaultConnectionTimeoutSec
                  , AddStatementCacheSizeToConnectionString
                  , StatementCacheSizeInConnectionString
                  , AddSelfTuningToConnectionString
                  , SelfTuningValueToConnectionString
               );
        }

        /// <summary>
        /// Name of the column used for the virtual index.
        /// </summary>
        public override string VirtualIndexColumnName => "bribetra$idx$";

        /// <summary>
        /// Traits of the current user.
        /// </summary>
        /// <param name="owner">Owner of database resources.</param>
        /// <param name="executionOptions">Options controlling the execution of the query/command.</param>
        /// <param name="sqlExecutionStep">Step taking place.</param>
        /// <param name="connection">connection for which to discover user information.</param>
        /// <returns>User launching the session.</returns>
        protected override UserInformation GetClientInfo(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            System.Data.Common.DbConnection nativeDatabaseConnection = connection.GetNativeDatabaseConnection(owner,
                        executionOptions, sqlExecutionStep);

            // Session queries run only on an open connection; otherwise the fields keep their
            // current values and the identity falls back below.
            if (nativeDatabaseConnection != null &&
                nativeDatabaseConnection.State == ConnectionState.Open)
            {
                // The first command uses the timeout from the execution options.
                using (IDbCommand userCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec))
                {
                    const string statement =
                        "select /* itgenora091 */ sys_context('USERENV', 'IP_ADDRESS'), sys_context('USERENV', 'SESSIONID'), sys_context('USERENV', 'HOST'), sys_context('USERENV', 'OS_USER'), sys_context('USERENV', 'SESSION_USER') from dual";
                    userCommand.CommandText = statement;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Execute Oracle managed command: {userCommand.CommandText}",
                        "itgenora149",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Info);

                    // The session IO is disposed at the end of the using block that owns the
                    // command, after it has been completed.
                    using var io = BeginSessionIO(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "READ",
                        statement,
                        null,
                        null,
                        "Session environment");

                    // The row count starts at zero so a failure before or during the first Read
                    // reports zero rows to the session IO record.
                    long rowCount = 0;
                    try
                    {
                        using (IDataReader dataReader = userCommand.ExecuteReader())
                        {
                            if (dataReader.Read())
                            {
                                rowCount++;

                                // A value that does not parse as an IP address leaves the address
                                // null instead of throwing; a parsed IPv4 address is stored in its
                                // IPv6-mapped form so all client addresses share one format.
                                IPAddress.TryParse(dataReader.IsDBNull(0) ? null : dataReader.GetString(0), out IPAddress clientIpAddress);
                                ClientIpV6Address = clientIpAddress?.MapToIPv6();
                                DbSessionId = dataReader.IsDBNull(1) ? null : dataReader.GetString(1);
                                ClientHostName = dataReader.IsDBNull(2) ? null : dataReader.GetString(2);
                                ClientOsUser = dataReader.IsDBNull(3) ? null : dataReader.GetString(3);
                                DbSessionUser = dataReader.IsDBNull(4) ? null : dataReader.GetString(4);
                            }
                            else
                            {
                                // When the query yields no row, all session fields are reset to
                                // null so values from an earlier connection are not kept.
                                ClientIpV6Address = null;
                                DbSessionId = null;
                                ClientHostName = null;
                                ClientOsUser = null;
                                DbSessionUser = null;
                            }
                        }
                    }
                    catch (Exception readEx)
                    {
                        // The failure is recorded on the session IO with its message code before
                        // rethrowing, so the IO is always completed exactly once on either path.
                        io.Complete(
                            owner,
                            executionOptions,
                            false,
                            readEx.GetAllMessages(owner, executionOptions),
                            readEx.GetMessageCode(owner, executionOptions, "itgenora149"),
                            rowCount);
                        throw;
                    }
                    // Success is completed only after the reader is disposed, so the row count
                    // covers the whole read.
                    io.Complete(owner, executionOptions, successful: true, errorMessage: null, errorMessageCode: null, rowCount: rowCount);
                }

                // The second query is wrapped so that any failure is only traced; the user
                // information is still built from the first query.
                try
                {
                    using IDbCommand sessionIdCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, null);
                    {
                        const string statement =
                            "select /* itgenora092 */ sys_context('USERENV', 'SERVER_HOST'), sys_context('USERENV', 'DB_UNIQUE_NAME'), sys_context('USERENV', 'SID') from dual";
                        sessionIdCommand.CommandText = statement;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Execute {sessionIdCommand.CommandText}",
                            "itgenora150",
                            null,
                            null,
                            null,
                            null,
                            LoggingLevel.Info);

                        // This session IO is completed on both paths before it is disposed at the
                        // end of the block.
                        using var io = BeginSessionIO(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "READ",
                            statement,
                            null,
                            null,
                            "Session environment");

                        long rowCount = 0;
                        try
                        {
                            using (IDataReader dataReader = sessionIdCommand.ExecuteReader())
                            {
                                if (dataReader.Read())
                                {
                                    rowCount++;

                                    DbHostName = dataReader.GetString(0);
                                    DbUniqueName = dataReader.GetString(1);
                                    DbVolatileSessionId = dataReader.GetString(2);
                                }
                                else
                                {
                                    // When no row comes back, the server-side fields are reset to
                                    // null rather than keeping earlier values.
                                    DbHostName = null;
                                    DbUniqueName = null;
                                    DbVolatileSessionId = null;
                                }
                            }
                        }
                        catch (Exception readEx)
                        {
                            io.Complete(
                                owner,
                                executionOptions,
                                false,
                                readEx.GetAllMessages(owner, executionOptions),
                                readEx.GetMessageCode(owner, executionOptions, "itgenora150"),
                                rowCount);
                            throw;
                        }

                        io.Complete(owner, executionOptions, successful: true, errorMessage: null, errorMessageCode: null, rowCount: rowCount);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions here are logged at informational level and swallowed, so
                    // GetClientInfo does not fail when these context values cannot be read.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Ignore exception '{ex.Message}', might not be supported on the connected Oracle version.",
                        "itgenora151",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Info);
                }
            }

            // The database session user is preferred as the identity; the configured logon code is
            // used only when the session user is null or empty, which includes the case where the
            // connection was not open.
            string id = DbSessionUser;

            if (String.IsNullOrEmpty(id))
            {
                id = GetUserLogOnCode(owner, executionOptions);
            }

            // The same id is passed to the constructor and assigned to Id, so both carry the
            // session user or the fallback logon code.
            UserInformation result = new UserInformation(owner, 
                                        executionOptions, 
                                        null, 
                                        id, 
                                        GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection)
                ) { Id = id };

            return result;
        }

        #endregion "Implementation of InitializeBase"

        #region "Implementation of AnsiSqlProviderBase"

        /// <summary>
        /// Invariant name of the database provider factory CLI.
        /// </summary>
        public override string ProviderInvariantName => "Oracle.ManagedDataAccess.Client";

        /// <summary>
        /// Type name of the database provider factory to be handled over to 'Activator.CreateInstance".
        /// </summary>
        public override string ProviderFactoryTypeName => "Oracle.ManagedDataAccess.Client.OracleClientFactory";

        /// <summary>
        /// Name of the database provider factory assembly to be handled over to 'Assembly.Load'.
        /// </summary>
        public override string AssemblyFullName => "Oracle.ManagedDataAccess, Culture=neutral, PublicKeyToken=89b483f429c47342";

        /// <summary>
        /// Name of the database provider factory assembly.
        /// </summary>
        public override string AssemblyName => "Oracle.ManagedDataAccess";

        /// <summary>
        /// Description as it occurs in security policies.
        /// </summary>
        public override string ProviderFriendlyName => "Oracle Managed Data Provider for .NET Framework";

        /// <summary>
        /// Description as it occurs in security policies.
        /// </summary>
        public override string ProviderDescription => "Oracle Managed Data Provider for .NET Framework";

        protected override System.Data.Common.DbProviderFactory GetDbFactoryUncached(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            try
            {
                try
                {
                    // The factory is taken from the static instance of the Oracle managed client,
                    // not created through reflection.
                    return global::Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance;
                }
                catch (ArgumentException paex)
                {
                    // Provider properties are attached to the exception before it is rethrown, so
                    // the wrapping exception below carries them as its inner exception.
                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, paex);
                    throw;
                }
                catch (Exception ex)
                {
                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);
                    throw;
                }
            }
            catch (Exception factoryEx)
            {
                // Every failure to obtain the factory is wrapped in one SQL exception with code
                // itgenora008, naming the provider invariant name in the user message.
                ITranslator translator = (ITranslator)Draritix.Basics.Helpers.Translations;

                throw new DraritixSqlException(
                          owner
                        , executionOptions
                        , "itgenora008"
                        , StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora008_user_message_par1"), ProviderInvariantName)
                        , translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora008_hint")
                        , null
                        , null
                        , factoryEx
                        );
            }
        }

        private bool addStatementCacheSizeToConnectionString;
        private int statementCacheSizeInConnectionString;
        private int ddlLockTimeoutSec;
        private bool addSelfTuningToConnectionString;
        private bool selfTuningValueToConnectionString;
        private const string YesFlag = "Y";
        private const string NoValue = "N";
        private int dataReaderFetchSizeBytes;
        private bool reservedFlagOne;
        private bool reservedFlagTwo;
        private bool reservedFlagThree;

        private const string DdlKeyword = "ddl";
        private const string IdentifierColumnName = "id";

        private const string PlSqlAnonymousBlockPrefix =
            @"
declare
  l_dummy                    pls_integer;
  l_column_missing           boolean;
  l_column_data_type_correct boolean;
  l_column_incorrect         boolean;
begin";
        private const string PlSqlBlockEnd =
            @"end;";

        private int bulkCopyTimeoutSeconds;

        /// <summary>
        /// Fetches the rows from the data reader and writes them to the result set.
        /// </summary>
        /// <param name="owner">Owner of this database.</param>
        /// <param name="executionOptions">Options controlling the execution of the query/command.</param>
        /// <param name="sqlExecutionStep">Step taking place.</param>
        /// <param name="sparseArrayPool">Pool of sparse arrays to be repurposed.</param>
        /// <param name="connection">Connection to the remote back-end or NULL.</param>
        /// <param name="resultSet">Result set to be filled.</param>
        /// <param name="dataReader">Reader to read from.</param>
        protected override void ReadDataReader(
            GlobalState owner, 
            ExecutionOptions executionOptions, 
            SqlExecutionStep sqlExecutionStep, 
            SparseArrayPool sparseArrayPool, 
            IConnection connection, 
            ResultSet resultSet, 
            IDataReader dataReader)
        {
            // The trace activity spans enumeration and the whole fetch loop, and ends when the
            // reader is exhausted or an exception leaves the loop.
            using (var tracer = TraceActivity.Start(
                       owner,
                       executionOptions,
                       "fetch rows",
                       ActivityKind.Client,
                       "itgenora161"
                   )
                  )
            {
                // The start time is taken before field enumeration, so the elapsed time in the
                // progress lines includes it.
                DateTime nowUtc = DateTime.UtcNow;

                // Fields are enumerated before the first Read so the result set has its columns
                // even when the reader returns no rows.
                EnumerateFields(owner, executionOptions, sqlExecutionStep, connection, dataReader, resultSet.Fields, null);

                // The field count is read once and passed to every row read instead of being
                // queried per row.
                int fieldCount = dataReader.FieldCount;

                long recordCount = 0;
                // The first progress line by time is due 15 seconds after the fetch starts.
                DateTime nextPerfMessageUtc
                    = DateTime.UtcNow.AddSeconds(15);

                // The skip set is shared by all rows of this reader, so a column that one row call
                // decides to skip stays skipped for every later row.
                HashSet<string> columnNamesToSkip = new HashSet<string>();

                while (dataReader.Read())
                {
                    ISparseArray row
                        = ReadDataReaderRow(owner, executionOptions, sqlExecutionStep,sparseArrayPool,
                        dataReader, resultSet.Fields, fieldCount, columnNamesToSkip);

                    resultSet.Data.Add(row);
                    recordCount++;
                    // Cancellation is checked after each row is added, so a cancelled fetch keeps
                    // the rows already read in the result set.
                    CheckCancellationOnRowsRead(owner, executionOptions, recordCount);

                    // A progress line is written every 10,000 rows and also whenever 15 seconds
                    // have passed since the previous line, so slow fetches still report and fast
                    // fetches report by row count.
                    if (recordCount % 10_000 == 0 || DateTime.UtcNow > nextPerfMessageUtc)
                    {
                        double millisecondsElapsed
                            = (DateTime.UtcNow - nowUtc).TotalMilliseconds;

                        // The throughput is scaled from milliseconds to seconds, for example
                        // 10,000 rows in 2,500 ms gives 1000 * 10,000 / 2,500 = 4,000 rows/sec;
                        // the result is truncated to an int for the log line.
                        int recordsPerSecond
                            = (int)(1000 * recordCount / millisecondsElapsed);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieved {recordCount:N0} rows from Oracle (managed) in {millisecondsElapsed:N0} ms. Throughput {recordsPerSecond:N0} rows/sec.",
                            "itgenora161",
                            null,
                            null,
                            millisecondsElapsed,
                            recordCount,
                            LoggingLevel.Info
                        );

                        // The next deadline is measured from the moment this line was written, so
                        // a line triggered by row count also pushes the time-based line 15 seconds
                        // further out.
                        nextPerfMessageUtc
                            = DateTime.UtcNow.AddSeconds(15);
                    }
                }
            }
        }

        #endregion
    }
}
