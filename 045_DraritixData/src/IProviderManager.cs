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

    /// <summary>Whether the log on of the user is being recovered.</summary>
    bool IsRecoveringLogOn { get; }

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

    /// <summary>Refreshes the OAuth token of a provider.</summary>
    /// <returns>Whether the token was refreshed.</returns>
    bool RefreshOAuthToken(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider);
}
