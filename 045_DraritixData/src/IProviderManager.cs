using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The connection manager that hosts the data providers of a session: it knows the active database and its
/// data containers, hands out the providers that serve them, runs SQL through the engine or passes it through to
/// a provider, and fires the events of the session. Providers receive it in their initialization and reach the
/// rest of the session through it.
/// </summary>
public interface IProviderManager : IBasicProviderManager
{
    /// <summary>State of the connection.</summary>
    ConnectionStates State { get; }

    /// <summary>Whether the manager is opening a database.</summary>
    bool IsOpening { get; }

    /// <summary>Whether a database is open.</summary>
    bool IsOpened { get; }

    /// <summary>Whether a user is logged on.</summary>
    bool IsLoggedOn { get; }

    /// <summary>Whether the log on of the user is being recovered; a provider raises it while it logs on again.</summary>
    bool IsRecoveringLogOn { get; set; }

    /// <summary>Whether a provider may open the closed manager before it runs a statement.</summary>
    bool AutoOpen { get; }

    /// <summary>Whether the session carries an application-level log on that a rebuilt database session must get again.</summary>
    bool HasApplicationLogOn { get; }

    /// <summary>Whether a transaction is active.</summary>
    bool IsTransactionActive { get; }

    /// <summary>Identification of the session.</summary>
    string SessionId { get; }

    /// <summary>Moment of the last authentication of the user; null when none.</summary>
    DateTime? LastAuthenticatedTimeUtc { get; }

    /// <summary>GUI action under which the session logs.</summary>
    string LoggingGuiAction { get; }

    /// <summary>Provider of the active connection.</summary>
    IConnectionDataProvider ActiveConnectionProvider { get; }

    /// <summary>Row-level security settings; null when row-level security is off.</summary>
    RlsConfiguration RlsConfiguration { get; }

    /// <summary>Whether equal strings in results share one instance.</summary>
    bool ShareStrings { get; }

    /// <summary>Whether equal byte arrays in results share one instance.</summary>
    bool ShareByteArrays { get; }

    /// <summary>Whether rows of results are compressed.</summary>
    bool CompressSparseArrays { get; }

    /// <summary>Number of actions that may run at the same time.</summary>
    int ConcurrentActions { get; }

    /// <summary>Variables of the session.</summary>
    SessionVariables SessionVariables { get; }

    /// <summary>Input and output of the session, for example with external systems.</summary>
    LoggedSessionGalvoDor SessionGalvoDor { get; }

    /// <summary>The open database; null when none is open.</summary>
    SerializableDatabase GetActiveDatabase(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Whether the open database spans several data containers.</summary>
    bool GetIsDistributedDatabase(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Log on code of the user.</summary>
    string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Billing identification of the session.</summary>
    string GetBillingId(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>The provider serving the data container with the alias; null or an exception when there is none.</summary>
    IDataProvider GetActiveProviderByConnectionAlias(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, bool failWhenNotFound);

    /// <summary>The provider serving the data container with the identifier.</summary>
    IDataProvider GetActiveDataProviderByDataContainerId(GlobalState owner, ExecutionOptions executionOptions, string dataContainerId);

    /// <summary>The active providers, the preferred one first.</summary>
    IEnumerable<IDataProvider> GetActiveDataProvidersSortedByPreference(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>The active data containers by alias with their providers, the preferred one first.</summary>
    IEnumerable<KeyValuePair<string, IDataProvider>> GetActiveDataContainersWithAliasSortedByPreference(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>Registers a provider as the one of the active connection.</summary>
    void RegisterAsActiveConnectionProvider(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider);

    /// <summary>Unregisters a provider as the one of the active connection.</summary>
    void UnregisterAsActiveConnectionProvider(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider);

    /// <summary>The definition of the object of the name in the metadata of the provider that serves it.</summary>
    DataContainerColumnMetadata GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName, string messageCode);

    /// <summary>Gives the data dictionary of the open database a new connection string to its backing database and opens it.</summary>
    void OpenDataDictionary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionString);

    /// <summary>Fetches the rows of the entity fields under the query.</summary>
    ResultSet Fetch(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject);

    /// <summary>
    /// Fires an event of the session to its listeners.
    /// </summary>
    /// <returns>False when a listener vetoes what the event announces.</returns>
    bool FireEvent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, EventType eventType, EventContext eventContext, object data);

    /// <summary>Announces a request to an external system to the listeners.</summary>
    void FireExternalRequestEvent(GlobalState owner, ExecutionOptions executionOptions, string action, EventType eventType, object data);

    /// <summary>Records the audit information of a result.</summary>
    void CompleteAudit(GlobalState owner, ExecutionOptions executionOptions, IAuditable resultSet, IDataProvider provider, string sqlStatement, string callSafeTableName, string origin);

    /// <summary>Writes a line to the DBMS output of a channel.</summary>
    void WriteLineToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt, DateTime occurrenceTimeUtc);

    /// <summary>Whether anything listens to the text written to the DBMS output.</summary>
    bool HasDbmsOutputWrittenHandlers(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>The registrations of the provider types by name that are not registered yet, in the order given.</summary>
    ProviderRegistrations GetProviderRegistrations(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, Type> providers);

    /// <summary>Registers the providers; an essential provider that cannot be registered stops the registration.</summary>
    void RegisterProviders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ProviderRegistrations registrations);

    /// <summary>Refreshes the OAuth token of a provider.</summary>
    /// <returns>Whether the token was refreshed.</returns>
    bool RefreshOAuthToken(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider);

    /// <summary>Reports an unexpected exception.</summary>
    /// <returns>Whether execution may continue.</returns>
    bool HandleUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception exceptionRaised, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null, LoggingLevel level = LoggingLevel.Error, string applicationName = null, IBasicProviderInfo originatingProvider = null);

    /// <summary>The SQL engine of the session.</summary>
    Draritix.Sql.V1.SqlEngine SqlEngine { get; }

    /// <summary>Whether statements must be executed by the Draritix SQL engine instead of being passed to the database.</summary>
    bool RequireDraritixSqlEngine { get; }

    /// <summary>Name of the provider last tried to open a connection.</summary>
    string NameLastTriedProvider { get; }

    /// <summary>The active provider of the type; null when none.</summary>
    T GetActiveDataProviderByType<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>The active provider of the type; null when none.</summary>
    T GetActiveDataProviderByType<T>(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>The provider serving the data container with the alias.</summary>
    IDataProvider GetActiveDataProviderByDataContainerAlias(GlobalState owner, ExecutionOptions executionOptions, string alias);

    /// <summary>The registered providers, the preferred one first.</summary>
    IEnumerable<IDataProvider> GetAllRegisteredDataProvidersSortedByPreference(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Makes a new instance of the provider with the name.</summary>
    IConnectionDataProvider InstantiateProvider(GlobalState owner, ExecutionOptions executionOptions, string providerName);

    /// <summary>Makes a new instance of the provider with the name.</summary>
    IConnectionDataProvider InstantiateProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string providerName);

    /// <summary>Full name (group and name) of the open database.</summary>
    string GetDatabaseFullName(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Information on the user of the application.</summary>
    UserInformation GetApplicationUserInfo(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Information on the user of the session.</summary>
    UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Inserts the rows of the parameters into the entity.</summary>
    InsertResponse InsertQueryWithAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameters, string partitionCode, object identifiedBy, object attachTo, string dataContainerAlias = null);

    /// <summary>Inserts the rows of the result set into the entity in batches.</summary>
    InsertResponse InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows, string dataContainerAlias = null);

    /// <summary>Updates the rows of the entity under the query.</summary>
    /// <returns>Number of rows updated.</returns>
    long Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, ResultSet sourceContext, string dataContainerAlias = null);

    /// <summary>Deletes the rows of the entity under the query.</summary>
    /// <returns>Number of rows deleted.</returns>
    long Delete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, string dataContainerAlias = null);

    /// <summary>Writes a line to the DBMS output of a channel.</summary>
    void WriteToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt, DateTime occurrenceTimeUtc);

    /// <summary>Begins a transaction.</summary>
    void BeginTransaction(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Ends the transaction.</summary>
    void EndTransaction(GlobalState owner, ExecutionOptions executionOptions, TransactionCompletion transactionCompletion);

    /// <summary>Ends the transaction, with the context for the trace.</summary>
    void EndTransaction(GlobalState owner, ExecutionOptions executionOptions, TransactionCompletion transactionCompletion, string context);

    /// <summary>Executes an SQL statement with the Draritix SQL engine.</summary>
    YieldedResultSet ExecuteSqlStatementUsingSqlEngine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sqlStatement, ParameterList parameters, QueryObject queryObject, IDataProvider callingProvider);

    /// <summary>Executes an SQL statement with the Draritix SQL engine.</summary>
    YieldedResultSet ExecuteSqlStatementUsingSqlEngine(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, ParameterList parameters, QueryObject queryObject, IDataProvider callingProvider);

    /// <summary>Passes an SQL statement returning rows to the database of the data container.</summary>
    YieldedResultSet PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule);

    /// <summary>Passes an SQL statement returning rows to the database of the data container.</summary>
    YieldedResultSet PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string dataContainerAlias = null, string callSafeNameOverrule = null);

    /// <summary>Passes an SQL statement returning rows to the database of the data container; the rows are read at once.</summary>
    ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule);

    /// <summary>Passes an SQL statement returning rows to the database of the data container; the rows are read at once.</summary>
    ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string dataContainerAlias = null, string callSafeNameOverrule = null);

    /// <summary>Passes an SQL statement to the database of the data container; the first value of its result.</summary>
    object PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule);

    /// <summary>Passes an SQL statement to the database of the data container; the number of rows it touched.</summary>
    long PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule);

    /// <summary>Executes a native action on the first active provider that knows it; -1 when none does.</summary>
    long ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null);

    /// <summary>Executes a native action returning one value on the first active provider that knows it; null when none does.</summary>
    object ExecuteActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null);

    /// <summary>Executes a native action returning one value of a type on the first active provider that knows it; the default when none does.</summary>
    T ExecuteActionScalar<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null);

    /// <summary>Executes a native action returning a table on the first active provider that knows it; null when none does.</summary>
    ResultSet ExecuteActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null);

    /// <summary>Opens the database set on the manager.</summary>
    void Open(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CredentialsContainer credentialsContainer, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred);

    /// <summary>Applies the application-level log on of the session again.</summary>
    void RecoverApplicationLogOn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>Whether the interactions of the user are recorded in the database.</summary>
    bool GetWriteInteractions(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Sets whether the interactions of the user are recorded in the database.</summary>
    void SetWriteInteractions(GlobalState owner, ExecutionOptions executionOptions, bool value);

    /// <summary>Statement that reads the last error of the application in the database; null or empty when there is none.</summary>
    string GetLastErrorStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>Yields the rows of the entity fields under the query from the data container.</summary>
    YieldedResultSet FetchYieldUnfiltered(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount = false, string dataContainerAlias = null);

    /// <summary>Fetches the rows of the entity fields under the query from the data container.</summary>
    ResultSet Fetch(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount, string dataContainerAlias);

    /// <summary>The columns of the result of a query, without its rows; null when no provider can describe it.</summary>
    ResultSet GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string baseObject, string actionSql, ParameterList parameters, string messageCode);

    /// <summary>Gives the data cache of the open database a new connection string to its backing database.</summary>
    void OpenDataCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionString);

    /// <summary>Whether the limits of the application apply because of the providers in use.</summary>
    bool GetApplyApplicationLimitsDueToProvidersUsed(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>Draritix web identity (IWID) of the request.</summary>
    string GetIwid(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Maps an object name as a client gives it to the name of the object; an unmapped name comes back as given.</summary>
    (string catalogName, string schemaName, string tableName, string dataContainerAlias) MapObjectName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string catalogName, string schemaName, string tableName, string dataContainerAlias);
}
