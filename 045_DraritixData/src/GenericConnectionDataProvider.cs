using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Generic implementation of a connection data provider.
    /// </summary>
    public abstract class GenericConnectionDataProvider: GenericProvider, IConnectionDataProvider
    {
        private readonly string[] _userLogonCodeConnectionStringAttributes = ["User Id"];
        private readonly string[] _passwordConnectionStringAttributes = ["Password"];
        private static readonly string[] _dataSourceConnectionStringAttributeNames = ["Data Source", "Server", "Host", "Address", "Addr", "Network Address", "DataSource", "Database Server"];
        private string _anonymizedConnectionString;
        private string _cachedHostName;
        private string _cachedConnectionStringForHost;
        private static readonly Regex OracleHostInConnectDescriptorRegex = new Regex(@"\(\s*HOST\s*=\s*([^)\s]+)\s*\)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Gets the symbolic name of the discovery group this provider will be administered
        /// in the environment list.
        /// </summary>
        public abstract Guid DiscoveryGroupId { get; }

        /// <summary>
        /// Gets the symbolic name of the discovery group this provider will be administered
        /// in the environment list.
        /// </summary>
        public abstract string DiscoveryGroupName { get; }

        /// <summary>
        /// Order in the group listing.
        /// </summary>
        public abstract int DiscoveryGroupSortingOrder { get; }

        /// <summary>
        /// Gets the name of the 16x16 icon for the discovery group.
        /// </summary>
        /// <example>
        /// This may be a resource name like `Resources.OracleIcon.ico`.
        /// </example>
        public abstract string DiscoveryGroupIconResourceName16 { get; }

        /// <summary>
        /// Gets the name of the 32x32 icon for the discovery group.
        /// </summary>
        /// <example>
        /// This may be a resource name like `Resources.OracleIcon.ico`.
        /// </example>
        public abstract string DiscoveryGroupIconResourceName32 { get; }

        /// <summary>
        /// Order of the discovery database in the discovery group.
        /// </summary>
        public abstract int DiscoveryDatabaseSortingOrder { get; }

        /// <summary>
        /// Generic constructor.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        public GenericConnectionDataProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
            // This virtual method is called from the base constructor, so overrides run before
            // derived constructors and field initialisers. Members such as Name may not be set
            // yet.
            ResetCachesWithSystemData(owner, executionOptions);
        }

        /// <summary>
        /// Gets the number of rows between cancellation checks in an extract data row cycle.
        /// At least one cancellation request is handled before data is available; setting this
        /// too small has some overhead.
        /// </summary>
        /// <remarks>
        /// The default scenario is the provider extracts rows from a data source, e.g. an API, and returns the rows, so:
        /// <c>&lt;Provider pull&gt; - GetExtractedDataRow - &lt;Provider push&gt; - GetExtractedDataRow - &lt;Provider push&gt; - GetExtractedDataRow - &lt;Provider push&gt;</c>.
        /// Some providers fetch all data in bulk before returning the rows with the consumer of the provide, so:
        /// <c>&lt;Provider pull - GetExtractedDataRow&gt; - &lt;Provider push - GetExtractedDataRow&gt; - &lt;Provider push - GetExtractedDataRow &gt; - &lt;Provider push - GetExtractedDataRow &gt;</c>.
        /// Providers handling the rows in bulk set this value in their constructor to `1000` for example.
        /// Other providers pull data per build, for example, 25x 1000 rows, so:
        /// <c>&lt;Provider pull 1000x&gt; - ... 1000x GetExtractedDataRow ... - &lt;Provider pull 1000x&gt; - ... 1000x ... - &lt;Provider push - GetExtractedDataRow&gt; - &lt;Provider push - GetExtractedDataRow ... &lt;Provider push&gt;... - </c>.
        /// Providers doing these round trips set this value in their constructor to `25` for example.
        /// An API which returns data in pages of maximally 1000 rows therefore has at least 25x1000 overhead of the round trip.
        /// </remarks>
        public virtual long RowsBetweenCancellationChecks => ROWS_BETWEEN_CANCELLATION_CHECKS_BULK;

        /// <summary>
        /// Whether the native calls of this provider wait for its native call semaphore; false unless a provider says so.
        /// </summary>
        protected virtual bool RespectsNativeCallSemaphore => false;

        /// <summary>
        /// When consuming bulk data retrieved earlier, things go rapidly resulting in memory load periodically. When other than 1, every X rows there is a check.
        /// </summary>
        public const long ROWS_BETWEEN_CANCELLATION_CHECKS_BULK = 1_000L;

        /// <summary>
        /// When every round trip has overhead and many rows per round trip are available, checking for cancellation allows faster rollout of error messages.
        /// 1 for check without trigger of load already read in memory; some delay in scenario with overhead, though much less overhead than lookup of value in memory.
        /// Number has impact on overhead in execution with API-based systems having per round trip overhead (network) and rows per round trip between 1-1.000.
        /// </summary>
        public const long ROWS_BETWEEN_CANCELLATION_CHECKS_PER_ROUND_TRIP = 25L;

        /// <summary>
        /// Checks for a cancellation request once every <see cref="RowsBetweenCancellationChecks"/> rows read.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="rowsRead">Number of rows read so far.</param>
        protected void CheckCancellationOnRowsRead(GlobalState owner, ExecutionOptions executionOptions, long rowsRead)
        {
            long rowsBetweenChecks = RowsBetweenCancellationChecks;

            // A value of 1 or less checks on every row, including 0 and negative overrides, which
            // would otherwise be a modulo by zero. Otherwise a check happens only when rowsRead is
            // an exact multiple. For example, with 1000, rowsRead 1000 and 2000 check and 1999
            // does not, and rowsRead 0 also checks.
            if (rowsBetweenChecks <= 1L || rowsRead % rowsBetweenChecks == 0L)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Method to reset all dynamically resolved data dictionary attributes as this is cached (security/code/column names).
        /// </summary>
        /// <remarks>
        /// Will be called with <see cref="ResetCache"/> too, so this method should not do things already done there,
        /// but it may rely on being called afterwards; some stuff is not yet initialized in constructor when called like Name.
        /// </remarks>
        protected virtual void ResetCachesWithSystemData(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        /// <summary>
        /// Reinitializes dynamic provider cache.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        protected override void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.ResetCache(
                owner,
                executionOptions,
                sqlExecutionStep);

            // After base.ResetCache the transaction flag is cleared, so opening the provider again
            // drops any active transaction state. Postponed inserts are not cleared here.
            IsTransactionActive = false;
        }

        /// <summary>
        /// Structures the connection string into a connection string builder.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="connectionString">Connection string to structure.</param>
        /// <returns>Connection string builder with the keywords of the connection string.</returns>
        protected virtual DbConnectionStringBuilder StructureConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionString)
        {
            // Passing true makes this an ODBC-rules builder, which changes how values are quoted
            // and escaped when ConnectionString is regenerated.
            var builder = new DbConnectionStringBuilder(true);

            ConnectionStringAttributes attributes =
                ConnectionString.GetConnectionAttributes(owner, executionOptions, Name, DataContainerId, connectionString, "Database connection string builder.");

            var keywordsSeen = new StringBuilder(64);

            try
            {
                if (attributes != null)
                {
                    foreach (ConnectionStringAttribute attribute in attributes)
                    {
                        var keyword = attribute.Name;

                        // Empty keywords are skipped with a trace instead of being added, because
                        // the builder would throw on an empty key.
                        if (string.IsNullOrEmpty(keyword))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Skip empty keyword in connection string. Keywords seen previously: " + keywordsSeen.ToString() + ".", "itgengpr207");
                        }
                        else
                        {
                            try
                            {
                                builder.AddSafeUntyped(owner, executionOptions, keyword, attribute.GetValue());
                                keywordsSeen.AppendSeparated(keyword, ", ");
                            }
                            catch (Exception ex)
                            {
                                // The failing keyword is attached to the exception data before it
                                // is rethrown. The outer catch adds the keywords accepted so far,
                                // and values are never recorded.
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-structure-connection-string-keyword", keyword);

                                throw;
                            }
                        }
                    }
                }

                DraritixTrace.WriteLine(owner, executionOptions, "Structuring the connection string resulted in the following keywords: " + keywordsSeen.ToString() + ".", "itgengpr208");

                return builder;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-structure-connection-string-text-builder", keywordsSeen.ToString());

                throw;
            }
        }

        /// <summary>
        /// Returns whether this provider may be discovered in the environment tab; default true.
        /// </summary>
        public virtual bool Discoverable => true;

        /// <summary>
        /// Returns whether the provider supports database authentication; default true.
        /// </summary>
        public virtual bool SupportAuthenticationModeDatabase => true;

        /// <summary>
        /// Returns whether the provider supports application authentication; default false.
        /// </summary>
        public virtual bool SupportAuthenticationModeApplication => false;

        /// <summary>
        /// Creates a native connection string builder for the provider; default none.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <returns>Connection string builder or null when not available.</returns>
        public virtual DbConnectionStringBuilder CreateNativeConnectionStringBuilder(GlobalState owner, ExecutionOptions executionOptions)
        {
            return null;
        }

        /// <summary>
        /// Returns the connection metadata source.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        public virtual Data.SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // A non-discoverable provider returns null, not an empty array, so callers must handle
            // null.
            if (Discoverable)
            {
                var innerDatabases = new ObservableCollection<SerializableDatabase>();

                // This provider always exposes one group holding one database with a single
                // default data container.
                DataContainer inStorageDefaultDataContainer =
                    new SerializableDataContainer(owner, executionOptions,
                        10,
                        Name,
                        null,
                        true,
                        false,
                        null,
                        null,
                        UserLogonCodeMode,
                        PasswordMode,
                        UserLogOnCodeLabel,
                        UserLogonCodeHint,
                        PasswordLabel,
                        PasswordHint
                    );

                var containers = new List<DataContainer>(1)
                {
                    inStorageDefaultDataContainer
                };

                var databaseLocal =
                    new SerializableDatabase(owner, executionOptions,
                        DefaultConnectionId,
                        ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, DisplayName),
                        Description,
                        null,
                        DiscoveryDatabaseSortingOrder,
                        AuthenticationMode.Default,
                        AuthenticationMode.Default, false,
                        false,
                        containers,
                        null,
                        null,
                        null,
                        null,
                        IconResourceName16,
                        false,
                        null,
                        null,
                        SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
                    );

                innerDatabases.Add(databaseLocal);

                var localHostDatabaseGroup
                    = new Data.SerializableDatabaseGroup(owner, executionOptions,
                        DiscoveryGroupId,
                        DiscoveryGroupName,
                        DiscoveryGroupSortingOrder,
                        null,
                        null,
                        Description,
                        DiscoveryGroupIconResourceName16,
                        DiscoveryGroupIconResourceName32,
                        innerDatabases);

                return [localHostDatabaseGroup];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the list of possible connection string attribute names to contain the default log on code for this provider.
        /// </summary>
        /// <example>
        /// The following provider data source has two connection string attributes possible to contain the log on code: "Data Source", "Server".
        /// </example>
        protected virtual string[] AllowedUserLogonCodeConnectionStringAttributes => _userLogonCodeConnectionStringAttributes;
        /// <summary>
        /// Returns the list of possible connection string attribute names to contain the default password for this provider.
        /// </summary>
        /// <example>
        /// The following provider data source has two connection string attributes possible to contain the log on code: "Data Source", "Server".
        /// </example>
        protected virtual string[] AllowedPasswordConnectionStringAttributes => _passwordConnectionStringAttributes;

        /// <summary>
        /// Cached version of the anonimiynsed connection string.
        /// </summary>
        protected string AnonymizedConnectionString
        {
            get => _anonymizedConnectionString;
            set => _anonymizedConnectionString = value;  
        }

        private readonly Dictionary<string, string> _anonymizedConnectionStrings = new Dictionary<string, string>(1);

        /// <summary>
        /// Extracts the host name from the connection string for audit logging purposes.
        /// The result is cached to avoid repeated parsing.
        /// </summary>
        /// <returns>The extracted host name, or null if not available.</returns>
        protected string GetConnectionHostName()
        {
            var connectionString = AnonymizedConnectionString;
            
            if (string.IsNullOrEmpty(connectionString))
            {
                return null;
            }
            
            // Check if already cached
            if (ReferenceEquals(connectionString, _cachedConnectionStringForHost))
            {
                return _cachedHostName;
            }
            
            string hostName = null;
            
            try
            {
                // First, check for common connection string attributes that contain a host/address
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                
                foreach (var attributeName in _dataSourceConnectionStringAttributeNames)
                {
                    // The builder matches keys case-insensitively. The first listed attribute that
                    // has a non-blank string value wins, so "Data Source" beats "Server" when both
                    // are present.
                    if (builder.TryGetValue(attributeName, out var value))
                    {
                        var dataSource = value as string;
                        
                        if (dataSource != null && !string.IsNullOrWhiteSpace(dataSource))
                        {
                            hostName = ParseHostNameFromValue(dataSource);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The host name remains unknown when the connection string can not be parsed.
            }
            
            _cachedHostName = hostName;
            _cachedConnectionStringForHost = connectionString;
            
            return hostName;
        }

        /// <summary>
        /// Parses a host name from a data source value, handling various formats.
        /// </summary>
        internal static string ParseHostNameFromValue(string dataSource)
        {
            if (string.IsNullOrWhiteSpace(dataSource))
            {
                return null;
            }
            
            var trimmed = dataSource.Trim();

            // An Oracle connect descriptor is tried first, because its parentheses and '=' would
            // otherwise be cut at the first ':' or ','. For example, "(DESCRIPTION=(ADDRESS=(HOST
            // = db1.Example )(PORT=1521)))" gives "db1.example".
            var oracleHostMatch = OracleHostInConnectDescriptorRegex.Match(trimmed);

            if (oracleHostMatch.Success)
            {
                return oracleHostMatch.Groups[1].Value.ToLowerInvariant();
            }
            
            // Handle URL-like formats: scheme://host:port/path
            var schemeIndex = trimmed.IndexOf("://", StringComparison.Ordinal);
            
            if (schemeIndex > 0)
            {
                trimmed = trimmed.Substring(schemeIndex + 3);
            }
            else if (trimmed.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase))
            {
                trimmed = trimmed.Substring(4);
            }
            
            // Remove any port specification (e.g., "host:1433" or "host,1433")
            var commaIndex = trimmed.IndexOf(',');
            
            // The comma is cut before the brackets and separators are handled, so "tcp:srv,1433"
            // becomes "srv" and "[::1],1433" becomes "[::1]".
            if (commaIndex >= 0)
            {
                trimmed = trimmed.Substring(0, commaIndex);
            }
            
            // Handle IPv6 addresses in brackets: [::1] or [2001:db8::1]
            if (trimmed.StartsWith("[", StringComparison.Ordinal))
            {
                var closeBracket = trimmed.IndexOf(']');
                
                // The check is "> 1" so that "[]" yields null instead of an empty host. A bracket
                // that is never closed also yields null, not localhost.
                if (closeBracket > 1)
                {
                    return trimmed.Substring(1, closeBracket - 1).ToLowerInvariant();
                }
                
                return null;
            }
            
            // Remove port, instance or path after the host
            var colonIndex = trimmed.IndexOfAny(['\\', ':', '/', ';']);
            
            if (colonIndex >= 0)
            {
                trimmed = trimmed.Substring(0, colonIndex);
            }

            // Clean up any remaining whitespace
            trimmed = trimmed.Trim();

            // Return localhost for empty or local-only hosts
            if (string.IsNullOrEmpty(trimmed) || trimmed == "." || trimmed == "(local)")
            {
                return "localhost";
            }
            
            return trimmed.ToLowerInvariant();
        }

        /// <summary>
        /// Return whether the base class should try to apply the connection string provider attributes in the OnOpen/OnClose execution.
        /// </summary>
        public virtual bool IsHandlingConnectionStringProviderAttributesInOnOpen =>
            _isHandlingConnectionStringProviderAttributesInOnOpen;

        /// <summary>
        /// SQL statement to be executed on open of the connection.
        /// </summary>
        public virtual string OnOpenSqlStatement { get; set; }

        /// <summary>
        /// Is the SQL statement to be executed on open of the connection considered security sensitive if passed to user supplied SQL?
        /// If the provider always overwrites the value, it is not passed to user supplied SQL anyway.
        /// </summary>
        public virtual bool? OnOpenSqlStatementIsSecuritySensitive { get; set; }

        /// <summary>
        /// Parameters to be bound to the on open SQL (when set).
        /// </summary>
        public virtual ParameterList OnOpenSqlParameters { get; set; }

        /// <summary>
        /// Read-only SQL statement to check the full opening of the connection.
        /// The answer should be eternally cacheable and be determined by the provider to make sure all is set, for example that
        /// the default worksheet database and schema have been determined.
        /// </summary>
        public virtual string OnOpenSqlCheckStatement { get; set; }

        private readonly bool _isHandlingConnectionStringProviderAttributesInOnOpen;

        /// <summary>
        /// Opens a connection with the database.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="database">Database to open connection for.</param>
        /// <param name="dataContainer">DataContainer to use for opening the connection.</param>
        /// <param name="credentials">Credentials to use.</param>
        /// <param name="context">Indication to speed cached discovered information lookup.</param>
        /// <param name="ignoreDecryptionErrors">When true, ignore errors during decryption (password not found).</param>
        /// <param name="decryptionErrorsOccurred">Is set when decryption errors occurred.</param>
        /// <exception cref="DraritixLicenceException">When there is no valid license.</exception>
        public void Open(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials, string context, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
        {
            if (database == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr151", "Missing database.");
            }

            if (dataContainer == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr150", "Missing data container.");
            }

            // Both licence checks come before any state is changed, so a licence failure leaves
            // Database, DataContainer and credentials as they were.
            if (!LicenseUtility.GetIsLicensePresent(owner, executionOptions))
            {
                throw new DraritixLicenceException(owner, executionOptions,
                    "itgenlic545",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic545_user_message"));
            }

            if (!LicenseUtility.GetIsLicenseValid(owner, executionOptions))
            {
                LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                Exception exception = new DraritixLicenceException(owner, executionOptions,
                    "itgenlic469",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic469_user_message")
                    ,naturalKey: licenseInfo?.NaturalKey
                );

                LicenseUtility.AddLicensePropertiesToException(owner, executionOptions, exception);

                throw exception;
            }

            // Database, container and credentials are set before ResetCache, so a reset can see
            // them. ResetCache also calls ResetCachesWithSystemData, which by now can use Name and
            // the new container.
            Database = database;
            DataContainer = dataContainer;

            if (credentials != null)
            {
                SetUserLogOnCode(owner, executionOptions, credentials.UserLogOnCode);
                Password = credentials.Password;
            }
            else
            {
                SetUserLogOnCode(owner, executionOptions, null);
                Password = null;
            }

            ResetCache(
                owner, executionOptions, 
                sqlExecutionStep
            );

            ClearDataContainerId(owner, executionOptions);

            // The manager is only checked after state has already been replaced and caches reset,
            // so this failure leaves the provider half configured for the new container.
            if (Manager == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr005",
                    "The connection manager has not yet been initialized.",
                    kindRequest: "Make sure the Initialize method of the provider is called earlier.");
            }

            var eventContext = new EventContext
            {
                DataContainerAlias = dataContainer.Alias,
                ProviderName = Name,
                NaturalKey = context
            };

            // If the opening event returns false, the open is vetoed before any connection
            // attributes are read or decrypted.
            if (!Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgengpr065", EventType.OpeningRegularDataContainer, eventContext, null))
            {
                Exception internalError =
                    new DraritixSqlException(owner, executionOptions, "itgengpr028", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_database_connection_could_not_open"));

                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, internalError);

                throw internalError;
            }

            SerializableDataContainer serializableDataContainer = DataContainer as SerializableDataContainer;
            
            ConnectionStringAttributes? databaseConnectionStringAttributesPrivate;

            if (serializableDataContainer != null)
            {
                databaseConnectionStringAttributesPrivate = serializableDataContainer.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors: ignoreDecryptionErrors, out decryptionErrorsOccurred);
            }
            else
            {
                databaseConnectionStringAttributesPrivate = null;
                // The out parameter must be assigned on every path, so a container that is not
                // serializable reports no decryption errors.
                decryptionErrorsOccurred = false;
            }

            // Provider attributes are merged here only when OnOpen is not responsible for them.
            // The final argument, true, is passed unchanged to MergeSettings.
            if (!IsHandlingConnectionStringProviderAttributesInOnOpen && databaseConnectionStringAttributesPrivate != null)
            {
                ProviderAttributes.MergeSettings(owner, executionOptions, sqlExecutionStep, Manager, databaseConnectionStringAttributesPrivate, ProviderAttributeNewValueOrigin.ConnectionString, true);
            }

            CheckConnectionSettings(owner, executionOptions);

            OnOpen(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials);

            // A backing provider is identified by this exact literal context and is not registered
            // as an active connection provider.
            if (context != "as backing provider")
            {
                Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, this);
            }

            // IsOpened is set before OnAfterOpen and IsAfterOpened after it, so overrides of
            // OnAfterOpen see the provider as opened but not yet after-opened. If OnAfterOpen
            // throws, IsOpened stays true.
            IsOpened = true;

            OnAfterOpen(
                owner,
                executionOptions,
                sqlExecutionStep,
                context
            );

            IsAfterOpened = true;

            Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgengpr152", EventType.OpenedRegularDataContainer, eventContext, null);
        }

        /// <summary>
        /// Checks the connection settings with the current configuration.
        /// </summary>
        protected virtual void CheckConnectionSettings(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        /// <summary>
        /// Convenience method to let anonymised connection string processed by provider.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="database">Database to open connection for.</param>
        /// <param name="dataContainer">DataContainer to use for opening the connection.</param>
        /// <param name="credentials">Credentials to use.</param>
        public virtual void OnOpen(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials)
        {
            var dataContainerSerializable = DataContainer as SerializableDataContainer;

            if (dataContainerSerializable != null)
            {
                // False means decryption errors are not ignored here, unlike in Open, so a
                // password that cannot be decrypted fails OnOpen.
                string connectionString =
                    dataContainerSerializable.GetConnectionAttributes(owner, executionOptions, false, out _).ComposedConnectionString;

                var allowConnectionStringRewrite = dataContainerSerializable.AllowConnectionStringRewrite;

                // Additional authentication may need changes to the connection string.
                if (allowConnectionStringRewrite && credentials != null)
                {
                    if (!string.IsNullOrEmpty(credentials.UserLogOnCode) || !string.IsNullOrEmpty(credentials.Password))
                    {
                        // The rewritten string replaces the connectionString read above for the
                        // later steps.
                        connectionString = SetUserLogonCodeAndPasswordConnectionString(owner, executionOptions, sqlExecutionStep, DataContainer,
                            connectionString, credentials.UserLogOnCode, credentials.Password);
                    }
                }

                // The cached anonymized string comes from the container's raw ConnectionString,
                // not from the composed string used below.
                string anonymizedConnectionString = GetAnonymizedCurrentConnectionString(owner, executionOptions, sqlExecutionStep);

                AnonymizedConnectionString = anonymizedConnectionString;

                try
                {
                    DbConnectionStringBuilder actualSettings = StructureConnectionString(owner, executionOptions, sqlExecutionStep, connectionString);

                    string userLogonCodeAttributeName =
                        GetUserLogonCodeConnectionStringAttributeName(owner, executionOptions, actualSettings);

                    // Beware: optionally leading to another user.
                    if (!string.IsNullOrEmpty(userLogonCodeAttributeName) && actualSettings.ContainsKey(userLogonCodeAttributeName))
                    {
                        SetUserLogOnCode(owner, executionOptions, actualSettings[userLogonCodeAttributeName] as string);
                    }
                    // Restore credentials when missing, e.g. for metadata cache warmup by RefreshDiscoverCache callback.
                    else if (credentials != null)
                    {
                        SetUserLogOnCode(owner, executionOptions, credentials.UserLogOnCode);
                    }

                    string passwordAttributeName =
                        GetPasswordConnectionStringAttributeName(owner, executionOptions, actualSettings);

                    if (!string.IsNullOrEmpty(passwordAttributeName) && actualSettings.ContainsKey(passwordAttributeName))
                    {
                        Password = actualSettings[passwordAttributeName] as string;
                    }
                    // Restore credentials when missing, e.g. for metadata cache warmup by RefreshDiscoverCache callback.
                    else if (credentials != null)
                    {
                        Password = credentials.Password;
                    }
                }
                catch (Exception ex)
                {
                    // Only the anonymized string is attached to the exception, never the composed
                    // string, which may carry a password.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-on-open-anonymized-connection-string", anonymizedConnectionString);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-on-open-rebuild-connection-string", allowConnectionStringRewrite);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-on-open-setting-alias", dataContainerSerializable.Alias);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-on-open-setting-description", dataContainerSerializable.Description);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-on-open-setting-provider-name", dataContainerSerializable.ProviderName);
                    
                    throw;
                }
            }
        }

        /// <summary>
        /// Convenience method to anonymize the connection string for display purposes.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <returns>Anonimized connection string or null when it is unknown.</returns>
        public virtual string GetAnonymizedCurrentConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            var dataContainerSerializable = DataContainer as SerializableDataContainer;

            if (dataContainerSerializable == null)
            {
                return null;
            }

            string connectionString =
                dataContainerSerializable.ConnectionString;

            var anonymizedConnectionString =
                AnonymizeConnectionString(owner, executionOptions, sqlExecutionStep, connectionString);

            return anonymizedConnectionString;
        }

        /// <summary>
        /// Contains the connection strings already anonomised for dynamic caching purposes.
        /// </summary>
        protected Dictionary<string, string> AnonymizedConnectionStrings =>
            _anonymizedConnectionStrings;

        /// <summary>
        /// Convenience method to let anonimised connection string processed by provider.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="connectionString">Connection string to be anonymyzied.</param>
        /// <returns>Anonymized connection string.</returns>
        public virtual string AnonymizeConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionString)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Anonymize connection string.", "itgengpr209");

            string answer;

            // When hyper-sensitive masking applies, the whole string is replaced by "***" before
            // the cache is consulted. No keyword survives, and neither does the host that
            // GetConnectionHostName parses.
            if (GetEnableHyperSensitiveSecurityOfConnectionString(owner, executionOptions))
            {
                return "***";
            }

            if (!string.IsNullOrEmpty(connectionString))
            {
                // The check runs once without the lock and again inside it. The dictionary is only
                // read inside the lock here, and a result is never stored in it, so every call
                // with a new string recomputes the masking.
                if (!AnonymizedConnectionStrings.TryGetValue(connectionString, out answer))
                {
                    lock (AnonymizedConnectionStrings)
                    {
                        if (!AnonymizedConnectionStrings.TryGetValue(connectionString, out answer))
                        {
                            answer = SetPasswordOutsideOfFactory(owner, executionOptions,
                                connectionString, "***");
                        }
                    }
                }
            }
            else
            {
                answer = null;
            }

            return answer;
        }

        /// <summary>
        /// Returns whether hyper security is required of the connection string. Is needed
        /// when the value of a sensitive connection string is not user supplied, for example
        /// when the password is cached in the connection factory.
        /// </summary>
        protected bool GetEnableHyperSensitiveSecurityOfConnectionString(GlobalState owner, ExecutionOptions executionOptions)
        {
            return _enableHyperSensitiveSecurityOfConnectionString && !SecurityUtility.GetDisplaySensitiveInformation(owner, executionOptions);
        }

        /// <summary>
        /// This is static and only ever false in the shown code, so
        /// GetEnableHyperSensitiveSecurityOfConnectionString returns false here whatever the
        /// display setting is.
        /// </summary>
        private static bool _enableHyperSensitiveSecurityOfConnectionString = false;

        /// <summary>
        /// List with all the attributes needing security in the connection string when stored outside
        /// of a connection factory.
        /// </summary>
        protected static readonly HashSet<string> FixedConfidentialKeywords = new (StringComparer.OrdinalIgnoreCase)
        {
            "password",
            "proxy password",
            "odbcpwd",
            "svcpwd",
            "pwd",
            "secret",
            "api_secret",
            "on-open-sql",
            "on-close-sql",
            "client_id",
            "token",
            "access_token",
            "client_secret"
        };

        /// <summary>
        /// Changes the password value of the password connection string attribute.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="connectionString">Connection string with anonymized password.</param>
        /// <param name="replacementPassword">Password to replace with.</param>
        [return: NotNullIfNotNull("connectionString")]
        protected string SetPasswordOutsideOfFactory(GlobalState owner, ExecutionOptions executionOptions,
            string connectionString, string replacementPassword)
        {
            connectionString = RemoveSensitiveKeywordFromConnectionString(owner, executionOptions, connectionString,
                replacementPassword, AllowedPasswordConnectionStringAttributes);

            connectionString = RemoveSensitiveKeywordFromConnectionString(owner, executionOptions, connectionString,
                replacementPassword, FixedConfidentialKeywords);

            return connectionString;
        }

        /// <summary>
        /// Checks whether a keyword is sensitive.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="keyword">Keyword to check.</param>
        protected bool IsSensitiveKeyword(GlobalState owner, string keyword)
        {
            // The password attribute list is compared case-insensitively here.
            // FixedConfidentialKeywords is case-insensitive through its own comparer.
            if (AllowedPasswordConnectionStringAttributes.Contains(keyword, StringComparer.OrdinalIgnoreCase))
            {
                return true;
            }

            if (FixedConfidentialKeywords.Contains(keyword))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Changes the value of a connection string attribute.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="connectionString">Connection string with anonymized password.</param>
        /// <param name="replacementPassword">Password to replace with.</param>
        /// <param name="keywords">List of possible keywords.</param>
        [return: NotNullIfNotNull("connectionString")]
        protected string RemoveSensitiveKeywordFromConnectionString(GlobalState owner, ExecutionOptions executionOptions,
            string connectionString, string replacementPassword, IEnumerable<string> keywords)
        {
            if ((keywords != null) && (connectionString != null))
            {
                foreach (var keyword in keywords)
                {
                    // This is a cheap substring test that only skips building the regex. A hit
                    // does not mean the keyword really occurs as a key.
                    if (connectionString.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Replace password connection string keyword value outside of factory.", "itgengpr210");

                        var keywordEscaped = Regex.Escape(keyword);

                        // The keyword is matched case-insensitively and only up to '=' with no
                        // spaces allowed around it, so "Password = x" keeps its value. A value in
                        // braces is consumed whole, so "pwd={a;b};x=1" becomes "pwd=***;x=1" and
                        // not "pwd=***;b};x=1". Because the pattern is not anchored to a keyword
                        // boundary, "pwd" also matches inside "odbcpwd" or "svcpwd", which masks
                        // those values again with the same replacement.
                        var re = new Regex("(?<keyword>" + keywordEscaped + @"=)({[^}]*}|[^;]*)(?<ending>(;|$))",
                            RegexOptions.IgnoreCase);
                        
                        // Any '$' in the replacement is read as a substitution token by
                        // Regex.Replace. A real password passed here could therefore change the
                        // output.
                        var replacement = "${keyword}" + replacementPassword + "${ending}";

                        connectionString = re.Replace(connectionString, replacement);
                    }
                }
            }

            return connectionString;
        }

        /// <summary>
        /// Changes the password and the user log on code in the connection string.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="connectionString">Connection string to alter.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="dataContainer">Container name for dynamic caching, e.g. for code completion.</param>
        /// <param name="userLogonCode">User log on code to replace with.</param>
        /// <param name="password">Password to replace with.</param>
        [return: NotNullIfNotNull("connectionString")]
        protected string SetUserLogonCodeAndPasswordConnectionString(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, DataContainer dataContainer, string connectionString, string userLogonCode, string password)
        {
            if (dataContainer == null)
            {
                throw new DraritixSystemException(owner, executionOptions,"itgengpr111","Missing data container.");
            }

            // The user id is set first and the password second. Each step reparses the string, and
            // the password step always adds a password key when none exists and never forces past
            // read-only or hidden modes.
            connectionString = SetUserLogonCodeConnectionString(owner, executionOptions, sqlExecutionStep, dataContainer.UserLogonCodeMode, connectionString, userLogonCode);
            connectionString = SetPasswordConnectionString(owner, executionOptions, sqlExecutionStep, dataContainer.PasswordMode,  connectionString, password, true, false);

            return connectionString;
        }

        /// <summary>
        /// Finds the connection string attribute name to contain the user logon code.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="connectionStringBuilder">Builder to use for read and write.</param>
        /// <returns>Attribute name or null when none is found.</returns>
        protected string GetUserLogonCodeConnectionStringAttributeName(GlobalState owner, ExecutionOptions executionOptions, DbConnectionStringBuilder connectionStringBuilder)
        {
            var attributeNames = AllowedUserLogonCodeConnectionStringAttributes;

            if ((attributeNames != null) && (attributeNames.Length > 0))
            {
                foreach (var attributeName in attributeNames)
                {
                    if (connectionStringBuilder.ContainsKey(attributeName))
                    {
                        // The candidates are tried in declared order and the first one present
                        // wins. If none is present, the first candidate is still returned, so a
                        // caller writing to it adds a new key.
                        if (attributeNames.Length == 1)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Use only possible keyword '" + attributeName + "' to contain the connection string log on code.", "itgengpr211");
                        }
                        else
                        {
                            string candidates = StringifyFormat.JoinNull(", ", attributeNames);

                            DraritixTrace.WriteLine(owner, executionOptions, $"Use keyword '{attributeName}' from list of {attributeNames.Length:N0} candidates to contain the connection string log on code. All candidates: {candidates}.", "itgengpr212", rowCount: attributeNames.Length);
                        }

                        return attributeName;
                    }
                }

                // The list is known to be non-empty here, so index 0 exists.
                var first = attributeNames[0];

                DraritixTrace.WriteLine(owner, executionOptions, $"Use first keyword '{first}' from list of {attributeNames.Length:N0} candidates to contain the connection string log on code.", "itgengpr213", rowCount: attributeNames.Length);

                return first;
            }

            return null;
        }    
        
        /// <summary>
        /// Finds the connection string attribute name to contain the password.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="connectionStringBuilder">Builder to use for read and write.</param>
        /// <returns>Attribute name or null when none is found.</returns>
        protected string GetPasswordConnectionStringAttributeName(GlobalState owner, ExecutionOptions executionOptions, DbConnectionStringBuilder connectionStringBuilder)
        {
            var attributeNames = AllowedPasswordConnectionStringAttributes;

            if ((attributeNames != null) && (attributeNames.Length > 0))
            {
                foreach (var attributeName in attributeNames)
                {
                    if (connectionStringBuilder.ContainsKey(attributeName))
                    {
                        if (attributeNames.Length == 1)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Use only possible keyword '" + attributeName + "' to contain the connection string password.", "itgengpr214");
                        }
                        else
                        {
                            string candidates = StringifyFormat.JoinNull(", ", attributeNames);

                            DraritixTrace.WriteLine(owner, executionOptions, $"Use keyword '{attributeName}' from list of {attributeNames.Length:N0} candidates to contain the connection string password. All candidates: {candidates}.", "itgengpr215", rowCount: attributeNames.Length);
                        }

                        return attributeName;
                    }
                }

                // This is the same fallback as for the user id. The first password candidate is
                // returned even when the string does not contain it.
                var first = attributeNames[0];

                DraritixTrace.WriteLine(owner, executionOptions, $"Use first keyword '{first}' from list of {attributeNames.Length:N0} candidates to contain the connection string password.", "itgengpr216", rowCount: attributeNames.Length);

                return first;
            }

            return null;
        }

        /// <summary>
        /// Changes the user logon code in the connection string.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="connectionString">Connection string to alter.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="userLogonCodeMode">Editability of the user log on code.</param>
        /// <param name="userLogonCode">User log on code to replace with.</param>
        [return: NotNullIfNotNull("connectionString")]
        protected string SetUserLogonCodeConnectionString(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, Editability? userLogonCodeMode, string connectionString, string userLogonCode)
        {
            DbConnectionStringBuilder databaseConnectionStringBuilder = StructureConnectionString(owner, executionOptions, sqlExecutionStep, connectionString);

            string userLogonCodeConnectionStringAttributeName = GetUserLogonCodeConnectionStringAttributeName(owner, executionOptions, databaseConnectionStringBuilder);

            // Hidden and read-only modes return the input string unchanged. Without a mode, or in
            // any other mode, the string comes back regenerated by the builder, so its formatting
            // may differ from the input even when nothing was replaced.
            if (userLogonCodeMode.HasValue && (userLogonCodeMode == Editability.Hidden || userLogonCodeMode == Editability.ReadOnly))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The user logon code mode is '{userLogonCodeMode}', so no replacements are made for the user logon code contained in keyword '{userLogonCodeConnectionStringAttributeName}' in the connection string.", "itgengpr217");

                // The unstructured input is returned as is, even though it was already parsed
                // above.
                return connectionString;
            }

            if (!string.IsNullOrEmpty(userLogonCode))
            {
                if (userLogonCodeConnectionStringAttributeName != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Replace value of keyword '{userLogonCodeConnectionStringAttributeName}' in connection string by user logon code '{userLogonCode}'.", "itgengpr218");

                    databaseConnectionStringBuilder[userLogonCodeConnectionStringAttributeName] = userLogonCode;
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"There is no keyword defined for the connection string to contain the user logon code '{userLogonCode}'.", "itgengpr219");
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "There is no user logon code to replace in the connection string.", "itgengpr220");
            }

            return databaseConnectionStringBuilder.ConnectionString;
        }

        /// <summary>
        /// Changes the password in the connection string.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="connectionString">Connection string to alter.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="passwordMode">Editability of the password.</param>
        /// <param name="password">Password to replace with.</param>
        /// <param name="addPasswordWhenMissing">Add a password when missing?</param>
        /// <param name="forcePasswordReplacement">When <c>true</c> specified password replaces current password regardless of <paramref name="passwordMode"/> when not empty.</param>
        protected string SetPasswordConnectionString(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, Editability passwordMode, string connectionString, string password, bool addPasswordWhenMissing, bool forcePasswordReplacement)
        {
            // An empty string returns null, not empty.
            if(string.IsNullOrEmpty(connectionString)) 
            {
                return null;
            }
            
            DbConnectionStringBuilder databaseConnectionStringBuilder = StructureConnectionString(owner, executionOptions, sqlExecutionStep, connectionString);

            if (passwordMode == Editability.Hidden || passwordMode == Editability.ReadOnly)
            {
                if (!forcePasswordReplacement)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"The password mode is '{passwordMode}', so no replacements are made for the password contained in keywords in the connection string.", "itgengpr221");

                    return connectionString;
                }
            }

            if (!string.IsNullOrEmpty(password))
            {
                string[] passwordAttributeNames = AllowedPasswordConnectionStringAttributes;

                if ((passwordAttributeNames != null) && (passwordAttributeNames.Length > 0))
                {
                    bool replacementDone = false;

                    // Every listed password key that is present gets the new value, not just the
                    // first one.
                    foreach (var passwordAttributeName in passwordAttributeNames)
                    {
                        if (databaseConnectionStringBuilder.ContainsKey(passwordAttributeName))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Replace value of keyword '" + passwordAttributeName + "' in connection string by password.", "itgengpr222");

                            databaseConnectionStringBuilder[passwordAttributeName] = password;

                            replacementDone = true;
                        }
                    }

                    // When nothing matched, only the first candidate is added, so a string without
                    // a password gains, for example, "Password=...".
                    if (addPasswordWhenMissing && !replacementDone)
                    {
                        var passwordAttributeName = passwordAttributeNames[0];

                        databaseConnectionStringBuilder[passwordAttributeName] = password;
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "There are no keywords defined for the connection string to contain the password.", "itgengpr223");
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "There is no password to replace in the connection string.", "itgengpr224");
            }

            return databaseConnectionStringBuilder.ConnectionString;
        }

        /// <summary>
        /// Returns whether this transaction is active; reset on close or end of transaction.
        /// </summary>
        protected bool IsTransactionActive { get => _isTransactionActive; private set => _isTransactionActive = value; }

        private bool _isTransactionActive = false;

        /// <summary>
        /// Gets, only possible to called from the application <see cref="HandlePostponedInsertActions"/>,
        /// whether the system is being handled. Lower level update/insert actions are routed to the application
        /// instead of being deferred.
        /// </summary>
        protected bool IsHandlingTransaction { get => _isHandlingTransaction; private set => _isHandlingTransaction = value; }

        private bool _isHandlingTransaction = false;

        /// <summary>
        /// The inserts postponed during the active transaction, by the identity of the row, handed to
        /// <see cref="HandlePostponedInsertActions"/> on commit. Lock it while reading or changing.
        /// </summary>
        protected PostponedInsertActions PostponedInsertActions { get; } = new PostponedInsertActions();

        /// <summary>
        /// Begins a transaction.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <returns>Whether the method was successful.</returns>
        public override ActionResultStatus BeginTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            if (IsOpened)
            {
                // Nested transactions are rejected. A second BeginTransaction while one is active
                // throws instead of counting depth.
                if (IsTransactionActive)
                {
                    throw new ValidationException(owner, executionOptions, "itgengpr040", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr040_user_message")
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr040_hint"));
                }

                IsTransactionActive = true;

                return ActionResultStatus.Successful;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Begin transaction not possible since provider not open.", "itgengpr237");

                return ActionResultStatus.Disconnected;
            }
        }

        /// <summary>
        /// Ends the transaction.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="transactionCompletion">How to end the transaction.</param>
        /// <returns>Whether the method was successful.</returns>
        public override ActionResultStatus EndTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TransactionCompletion transactionCompletion)
        {
            if (IsOpened)
            {
                if (IsTransactionActive)
                {
                    switch (transactionCompletion)
                    {
                        case TransactionCompletion.Commit:
                            PostponedInsertActions actions = null;

                            // The actions are copied under the lock, and the handler runs on the
                            // copy without the lock. This lets the handler insert through the
                            // provider without blocking on PostponedInsertActions.
                            lock (PostponedInsertActions)
                            {
                                if (PostponedInsertActions.Count > 0)
                                {
                                    actions = new PostponedInsertActions();

                                    foreach (var entry in PostponedInsertActions)
                                    {
                                        actions.Add(entry.Key, entry.Value);
                                    }
                                }
                            }

                            if (actions != null)
                            {
                                try
                                {
                                    // While this flag is set, RegisterPostponedInsertAction
                                    // returns false, so inserts made by the handler execute
                                    // directly instead of being postponed again.
                                    IsHandlingTransaction = true;

                                    ObjectDefinition objectDefinition = null;
                                    QueryObject queryObject = null;
                                    ParameterList parameters = null;

                                          HandlePostponedInsertActions(owner, executionOptions, actions, objectDefinition, queryObject, parameters, sqlExecutionStep);

                                }
                                finally
                                {
                                    IsHandlingTransaction = false;
                                }

                                // The queue is cleared only after the handler returns. If it
                                // throws, the entries stay and IsTransactionActive stays true, so
                                // a rollback is needed to clear them.
                                lock (PostponedInsertActions)
                                {
                                    PostponedInsertActions.Clear();
                                }
                            }
                            
                            break;
                        case TransactionCompletion.Rollback:
                            lock (PostponedInsertActions)
                            {
                                PostponedInsertActions.Clear();
                            }
                            
                            break;
                    }

                    // The transaction ends for Commit, for Rollback and for any other completion
                    // value, even though only those two touch the queue.
                    IsTransactionActive = false;
                }

                // EndTransaction without an active transaction still reports Successful.
                return ActionResultStatus.Successful;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "End transaction not possible since provider not open.", "itgengpr238");

                // When the provider is not open, the flag is cleared anyway, but postponed inserts
                // are not discarded.
                IsTransactionActive = false;

                return ActionResultStatus.Disconnected;
            }
        }

      
        /// <summary>
        /// Executes an insert using the specified field values with the specified parameter values and returns whether the insert succeeded, the number of
        /// affected records and the newly assigned identity/autonumber/serial.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="entityFields">Full qualified names of the fields to be used for the insert.</param>
        /// <param name="parameterList">Names and values of the parameters.</param>
        /// <param name="partitionCode">Partition code of the insert.</param>
        /// <param name="identifiedBy">Target object field name and value to identify the row.</param>
        /// <param name="attachTo">Target object field name and value to attach the new row to the parent.</param>
        /// <returns>Whether the method was successful and the insert response providing the affected record count and new identity value.</returns>
        /// <exception cref="DraritixSqlException">When an issue occurs during the extract.</exception>
        public override (ActionResultStatus actionResultStatus, InsertResponse insertResponse) InsertReturnAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList,
            string partitionCode, object identifiedBy, object attachTo)
        {
            if (entityFields == null)
            {
                throw new DraritixSystemException(owner,executionOptions,"itgengpr260", "The list with entity fields is null.");
            }

            if (parameterList == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr261", "The list with parameter values is null.");
            }

            if (!parameterList.Any())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr262", "The list with parameter values is empty.");
            }

            ActionResultStatus actionResultStatus;
            InsertResponse insertResponse;

            if (IsOpened)
            {
                if (RegisterPostponedInsertAction(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo))
                {
                    actionResultStatus = ActionResultStatus.Successful;
                    // A postponed insert reports one affected row and no identity. The real
                    // outcome is known only at commit.
                    insertResponse = new InsertResponse(null, 1, null);
                }
                else
                {
                    (actionResultStatus, insertResponse) = base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Insert return affected count not possible since provider not open.", "itgengpr239", partitionCode: partitionCode);

                actionResultStatus = ActionResultStatus.Disconnected;
                // The closed case reports ACTION_FAILED here, while Insert reports a response with
                // 0 rows. Callers comparing the two should not rely on one shape.
                insertResponse = InsertResponse.ACTION_FAILED;
            }

            return (actionResultStatus, insertResponse);
        }

        /// <summary>
        /// Executes an insert using the specified field values with the specified parameter values.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="entityFields">Full qualified names of the fields to be used for the insert.</param>
        /// <param name="parameterList">Names and values of the parameters.</param>
        /// <param name="partitionCode">Partition code of the insert.</param>
        /// <param name="identifiedBy">Target object field name and value to identify the row.</param>
        /// <param name="attachTo">Target object field name and value to attach the new row to the parent.</param>
        /// <returns>Whether the method was successful.</returns>
        /// <exception cref="DraritixSqlException">When an issue occurs during the extract.</exception>
        public override (ActionResultStatus actionResultStatus, InsertResponse insertResponse) Insert(GlobalState owner, ExecutionOptions executionOptions,  SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList, string partitionCode, object identifiedBy, object attachTo)
        {
            if (entityFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr263", "Missing fields.");
            }

            if (parameterList == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr264", "Missing parameter values.");
            }

            if (!parameterList.Any())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengpr265", "The list with parameter values is empty.");
            }

            ActionResultStatus actionResultStatus;
            InsertResponse insertResponse;
            
            // Only Insert checks the insert module licence. InsertReturnAffectedCount does not.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
            {
                throw new DraritixLicenceException(owner, executionOptions, "itgenlic299",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic299_user_message"), 
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic299_hint"),
                    partitionCode: partitionCode);
            }

            if (IsOpened)
            {
                if (RegisterPostponedInsertAction(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo))
                {
                    actionResultStatus = ActionResultStatus.Successful;
                    insertResponse = new InsertResponse(null, 1, null);
                }
                else
                {
                    (actionResultStatus, insertResponse) =  base.Insert(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Insert not possible since provider not open.", "itgengpr240", partitionCode: partitionCode);

                actionResultStatus = ActionResultStatus.Disconnected;
                insertResponse = new InsertResponse(null, 0, null);
            }

            return (actionResultStatus, insertResponse);
        }
        
        /// <summary>
        /// Gets the metadata cache settings.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <returns>Settings for the metadata cache.</returns>
        public CacheSettings GetMetadataCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
        {
			var cacheSettingsPredefinedClonedMerged =
				MetadataCacheSettings.ClonePredefinedAndMerge(
					owner,
					executionOptions,
					CacheType.Temporary,
					IsPublicDataSource
				);

            // A provider-level MetadataCacheMaxAgeSec overrides all three age limits: memory
            // retrieve, disk retrieve and disk store. The enable and store flags always come from
            // the predefined settings.
            var cacheSettingsAnswer =
                new CacheSettings(
                    cacheSettingsPredefinedClonedMerged.AllowRetrieveFromHttpMemoryCache,
                    cacheSettingsPredefinedClonedMerged.StoreAnswerInHttpMemoryCache,
                    MetadataCacheMaxAgeSec ?? cacheSettingsPredefinedClonedMerged.RetrieveFromHttpMemoryCacheMaxAgeSec,
                    cacheSettingsPredefinedClonedMerged.AllowRetrieveFromDiskCache,
                    cacheSettingsPredefinedClonedMerged.StoreAnswerInDiskCache,
                    MetadataCacheMaxAgeSec ?? cacheSettingsPredefinedClonedMerged.RetrieveFromDiskCacheMaxAgeSec,
                    MetadataCacheMaxAgeSec ?? cacheSettingsPredefinedClonedMerged.StoreAnswerInDiskCacheMaxAgeSec,
                    cacheSettingsPredefinedClonedMerged.RequireEncryption,
                    cacheSettingsPredefinedClonedMerged.UserDiskCacheRootDirectory,
                    cacheSettingsPredefinedClonedMerged.DiskCachePrefix,
                    cacheSettingsPredefinedClonedMerged.Compression,
                    cacheSettingsPredefinedClonedMerged.IsPublicData
                );

            return cacheSettingsAnswer;
        }

        /// <summary>
        /// Permits the API provider to control its metadata caching.
        /// </summary>
        protected virtual PredefinedCacheSettings MetadataCacheSettings => PredefinedCacheSettings.AllUserEnabledMax10HoursSettings;

        /// <summary>
        /// Writes a warning on deserialization of a JSON string being rather slow processing based on its sensible assumption about missing garbage
        /// collection, memory sizing and priority boost.
        /// </summary>
        protected void TraceWarningWhenDeserializationSlow(GlobalState owner, ExecutionOptions executionOptions, double deserializationDurationMs, int jsonCharacterCount)
        {
            // Runs of 250 ms or less are never traced. Longer runs are classed by characters per
            // millisecond; for example, 1,000,000 characters in 500 ms gives 2,000 per ms, which
            // is at or below the 2,500 threshold and takes the warning branch, unless
            // MINUTELY_RATE_LIMIT_RESET_MARGIN_MS is below 2,000.
            if (deserializationDurationMs > 250)
            {
                var perMillisecondRate = jsonCharacterCount / deserializationDurationMs;

                if (perMillisecondRate > MINUTELY_RATE_LIMIT_RESET_MARGIN_MS)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Deserializing {jsonCharacterCount:N0} characters took {deserializationDurationMs:N0} ms.", "itgenoda512", durationMs: deserializationDurationMs, rowCount: jsonCharacterCount);
                }
                else if (perMillisecondRate > 2_500)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Deserializing {jsonCharacterCount:N0} characters took too long: {deserializationDurationMs:N0} ms.", "itgenoda513", durationMs: deserializationDurationMs, rowCount: jsonCharacterCount);
                }
                else
                {
                    // The generated ID appears in the message text, so this occurrence can be
                    // found again in the log.
                    var messageId = Guid.NewGuid();
                    
                    var messageSentence = $"Deserializing {jsonCharacterCount:N0} characters took an extreme amount of time: {deserializationDurationMs:N0} ms, message ID '{messageId}'.";
                    
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions, 
                        messageSentence, 
                        "itgenoda514",
                        LoggingLevel.Warning,
                        durationMs: deserializationDurationMs,
                        rowCount: jsonCharacterCount);
                }
            }
        }

        /// <summary>
        /// Enables webhooks for the designated partition codes and topic.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="partitionCodeFilters">List of partition codes of the connections to enable webhooks for, if possible.</param>
        /// <param name="topicNameFilter">Topic name filter to enable the webhooks for. Names may have use the wildcard for zero, one or many characters, '%'.</param>
        /// <param name="licenseContractCode">License contract code to manage the webhooks for.</param>
        /// <returns>Whether the webhooks could be activated and the number of activated webhooks.</returns>
        public virtual (ActionResultStatus actionResultStatus, long affectedWebhookCount) EnableWebhooks(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string[] partitionCodeFilters, string topicNameFilter, string licenseContractCode)
        {
            return (ActionResultStatus.Incapable, 0);
        }

        /// <summary>
        /// Disables webhooks for the designated partition codes and topic.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="partitionCodeFilter">List of partition codes of the connections to disable webhooks for, if possible.</param>
        /// <param name="topicNameFilter">Topic name filter to disable the webhooks for. Names may have use the wildcard for zero, one or many characters, '%'.</param>
        /// <param name="licenseContractCode">License contract code to manage the webhooks for.</param>
        /// <returns>Whether the webhooks could be deactivated and the number of deactivated webhooks.</returns>
        public virtual (ActionResultStatus actionResultStatus, long affectedWebhookCount) DisableWebhooks(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string[] partitionCodeFilter, string topicNameFilter, string licenseContractCode)
        {
            return (ActionResultStatus.Incapable, 0);
        }

        /// <summary>
        /// Registers an insert statement to be executed during commit time.
        /// Inserts may be of technical nature and may be requested to be postponed until the application executes
        /// cascading insert actions through <see cref="HandlePostponedInsertActions"></see>.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="entityFields">Full qualified names of the fields to be inserted.</param>
        /// <param name="parameterList">Names and values of the parameters.</param>
        /// <param name="partitionCode">Partition code of the insert.</param>
        /// <param name="identifiedBy">Target object field name and value to identify the row.</param>
        /// <param name="attachTo">Target object field name and value to attach the new row to the parent.</param>
        /// <returns>True when the insert action was recognized and actually registered as postponed and now blocks.</returns>
        protected bool RegisterPostponedInsertAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList, string partitionCode, object identifiedBy, object attachTo)
        {
            bool answer;

            try
            {
                // During commit handling nothing is postponed, which prevents recursion back into
                // the queue.
                if (IsHandlingTransaction)
                {
                    answer = false;
                }
                else
                {
                    var identifiedByFieldName = DataBasicUtility.ConvertToString(owner, executionOptions, identifiedBy);
                    var attachToFieldName = DataBasicUtility.ConvertToString(owner, executionOptions, attachTo);

                    // An insert naming an identity or a parent requires an active transaction. A
                    // plain insert without one runs directly.
                    if (!string.IsNullOrEmpty(identifiedByFieldName) || !string.IsNullOrEmpty(attachToFieldName))
                    {
                        if (!IsTransactionActive)
                        {
                            throw new ValidationException(owner, executionOptions, "itgengpr038", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr038_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr038_hint"),
                                partitionCode: partitionCode);
                        }
                    }
                    
                    if (IsTransactionActive)
                    {
                        var entityObjectName =
                            entityFields.GetFullQualifiedName(owner, executionOptions);

                        var objectDefinition =
                            GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                                .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityObjectName);

                        // When the object definition is missing, ThrowErrorForUnknownTable is
                        // expected to throw. Otherwise objectDefinition would be dereferenced
                        // while null below.
                        if (objectDefinition == null)
                        {
                            ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, entityObjectName);
                        }

                        foreach (var parameter in parameterList)
                        {
                            var parameterName = parameter.Name;

                            // The result is unused. The call serves only to reject parameter names
                            // that are not columns of the target object, before anything is
                            // queued.
                            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                .GetPositionByColumnNameSafe(owner, executionOptions, parameterName);
                        }

                        if (string.IsNullOrEmpty(identifiedByFieldName))
                        {
                            // Anonymous inserts get a unique key, so they never collide with each
                            // other. Children can only attach to inserts that were given an
                            // explicit identity.
                            identifiedByFieldName = "DEFAULT-" + Guid.NewGuid();
                        }

                        var newInsertAction =
                            new PostponedInsertAction(owner, identifiedByFieldName, attachToFieldName, entityFields, parameterList, partitionCode);

                        lock (PostponedInsertActions)
                        {
                            // A child attaches only to a top-level entry, because lookup uses the
                            // top-level dictionary. A parent must be registered before its
                            // children.
                            if (!string.IsNullOrEmpty(attachToFieldName))
                            {
                                if (!PostponedInsertActions.TryGetValue(attachToFieldName, out var postponedInsertAction) || postponedInsertAction == null)
                                {
                                    throw new ValidationException(owner, executionOptions, "itgengpr045",
                                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr045_user_message_par1"), attachToFieldName), 
                                        partitionCode: partitionCode);
                                }

                                // Duplicate identities are rejected per parent for children and
                                // per queue for top-level entries. The same identity may still
                                // appear under two different parents.
                                if (!postponedInsertAction.ChildActions.ContainsKey(identifiedByFieldName))
                                {
                                    postponedInsertAction.ChildActions.AddSafe(owner, executionOptions, identifiedByFieldName, newInsertAction);
                                }
                                else
                                {
                                    throw new DraritixSqlException(owner, executionOptions, "itgengpr049",
                                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr049_user_message_par2"), identifiedByFieldName, attachToFieldName),
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr049_hint"),
                                        partitionCode: partitionCode);
                                }
                            }
                            else
                            {
                                if (!PostponedInsertActions.ContainsKey(identifiedByFieldName))
                                {
                                    PostponedInsertActions.AddSafe(owner, executionOptions, identifiedByFieldName, newInsertAction);
                                }
                                else
                                {
                                    throw new DraritixSqlException(owner, executionOptions, "itgengpr050",
                                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr050_user_message_par1"), identifiedByFieldName),
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr050_hint"),
                                        partitionCode: partitionCode);
                                }
                            }
                        }

                        answer = true;
                    }
                    else
                    {
                        answer = false;
                    }
                }
            }
            catch (Exception)
            {
              // The catch only rethrows and changes nothing.
              throw;
            }

            return answer;
        }

        /// <summary>
        /// Handles the registered pending insert actions on commit of the transaction.
        /// </summary>
        /// <param name="owner">Global state of the system.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
        /// <param name="actions">The insert actions which the provider may not handle itself.</param>
        /// <param name="objectDefinition">Target object.</param>
        /// <param name="queryObject">Query as defined in the FROM clause.</param>
        /// <param name="parameters">Parameters to be used for queryObject.</param>
        /// <exception cref="DraritixSqlException">When an issue occurs during the handling of the orphans.</exception>
        protected virtual void HandlePostponedInsertActions(GlobalState owner, ExecutionOptions executionOptions, PostponedInsertActions actions, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep)
        {
            // The base class cannot process postponed inserts, so any commit that has queued
            // inserts fails unless a subclass overrides this method.
            throw new DraritixSqlException(owner, executionOptions,"itgengpr042", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr042_user_message"));
        }
    

        /// <summary>
        /// Whether a column of the name is hidden from the user (overridden by the web service provider; the Exact Online
        /// provider hands it on): none by default.
        /// </summary>
        public virtual bool IsHiddenColumn(GlobalState owner, ExecutionOptions executionOptions, string columnName) => false;

        /// <inheritdoc/>
        public virtual string SqlCreateTableText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<DatabaseColumn> entityFields, ExportSettings exportSettings)
        {
            IEnumerable<string> columns = entityFields.Select(column => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, column.Name) + " " + column.DatabaseDataType + (column.NullableDefaulted ? " null" : " not null"));

            return "create table " + GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, exportSettings.NameTargetTable) + Environment.NewLine + "( " + string.Join(Environment.NewLine + ", ", columns) + Environment.NewLine + ")" + Environment.NewLine;
        }

        /// <inheritdoc/>
        public virtual string SqlInsertText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<DatabaseColumn> entityFields, List<ISparseArray> data, ExportSettings exportSettings, bool splitOften = true)
        {
            List<DatabaseColumn> columns = entityFields.ToList();
            string insertInto = "insert into " + GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, exportSettings.NameTargetTable) + " (" + string.Join(", ", columns.Select(column => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, column.Name))) + ")" + Environment.NewLine + "values ";
            IEnumerable<string> rows = data.Select(row => "(" + string.Join(", ", columns.Select((column, position) => ValueAsSqlValue(owner, executionOptions, row[position], column.DatabaseDataType))) + ")");

            return splitOften
                ? string.Concat(rows.Select(values => insertInto + values + ";" + Environment.NewLine))
                : insertInto + string.Join(Environment.NewLine + ", ", rows) + ";" + Environment.NewLine;
        }

        /// <inheritdoc/>
        public virtual string SqlSelectText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<DatabaseColumn> entityFields, ExportSettings exportSettings, bool splitOften = true)
        {
            string separator = splitOften ? Environment.NewLine + ", " : ", ";

            return "select " + string.Join(separator, entityFields.Select(column => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, column.Name))) + Environment.NewLine + "from " + GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, exportSettings.NameTargetTable) + Environment.NewLine;
        }
    }
}
