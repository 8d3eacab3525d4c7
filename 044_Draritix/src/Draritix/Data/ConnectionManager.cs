using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// The connection manager of a session: it knows the defined databases (from the settings files), logs on
/// to one of them by opening the providers of its data containers, keeps the active database, providers
/// and transaction, fires the events of the session and hands SQL statements to the SQL engine or
/// passes them through to the provider of the active connection.
/// </summary>
/// <remarks>
/// The data context creates one per session (<see cref="DataContextBase.ConnectionManager"/>); providers
/// receive it as their <see cref="IProviderManager"/> when they are initialized.
/// </remarks>
public partial class ConnectionManager : IProviderManager
{
    /// <summary>
    /// Guards the state of the connection: opening, closing and the transaction.
    /// </summary>
    private readonly object stateLock = new object();

    private ConnectionStates state = ConnectionStates.Closed;
    private bool isLoggedOn;
    private bool isRecoveringLogOn;
    private bool isTransactionActive;
    private string databaseFullName;
    private SerializableDatabase activeDatabase;
    private string billingId;
    private string billingReference;
    private string billingPoolIdentityId;
    private string poolIdentity;
    private string iuidSourceAlias;
    private Guid? partyUid;
    private PreemptiveLoader preemptiveLoader;

    /// <summary>
    /// Constructs the connection manager of a new session.
    /// </summary>
    public ConnectionManager()
        : this(GlobalState.ForConstructor(nameof(ConnectionManager)), new ExecutionOptions(nameof(ConnectionManager)))
    {
    }

    /// <summary>
    /// Constructs the connection manager of a new session.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    public ConnectionManager(GlobalState owner, ExecutionOptions executionOptions)
    {
        SessionId = Guid.NewGuid().ToString();
        SessionVariables = new SessionVariables(owner, executionOptions, SessionId, null, null);
        SessionGalvoDor = new LoggedSessionGalvoDor(owner, executionOptions, nameof(ConnectionManager));
        DefinedDatabases = new SerializableDefinedDatabases();
        DbmsOutput = new DbmsOutputMemory();
        SqlEngine = new SqlEngine(owner, executionOptions);
        ApplicationName = Application.GetApplicationName(owner, executionOptions, ignoreErrors: true);

        // Opening the data dictionary needs options; code handed none uses those of the process.
        RegisterDataDictionary(owner, executionOptions ?? ExecutionOptions.Current);
    }

    #region Events

    /// <summary>
    /// Fires when the status of the connection changes; a handler returning false vetoes the change.
    /// </summary>
    public event StatusChangeEventHandler StatusChange;

    /// <summary>
    /// Fires when a request to an external system starts or ends.
    /// </summary>
    public event EventHandler<StatusChangeEventArgs> ExternalRequest;

    /// <summary>
    /// Fires when output is written to the DBMS output of a channel.
    /// </summary>
    public event EventHandler<DbmsOutputWriteEventArgs> DbmsOutputWritten;

    /// <summary>
    /// Fires when a log on was postponed until the credentials are available.
    /// </summary>
    public event EventHandler<DelayedLogOnEventArgs> DelayedLogOn;

    /// <summary>
    /// Fires for each settings file read.
    /// </summary>
    public event ProcessedSettingsFileEventHandler ProcessedSettingsFile;

    /// <summary>
    /// Fires when the connection with the database is opened.
    /// </summary>
    public event EventHandler ConnectionOpened;

    /// <inheritdoc/>
    public bool FireEvent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, EventType eventType, EventContext eventContext, object data)
    {
        var arguments = new StatusChangeEventArgs(owner, executionOptions, messageCode, eventType, eventContext, data);

        DraritixTrace.WriteLine(owner, executionOptions, $"Event {eventType} ({eventContext}).", messageCode, LoggingLevel.Debug);

        // Requests to external systems go to their own listeners.
        if (eventType == EventType.ExternalRequestStarted || eventType == EventType.ExternalRequestEnded)
        {
            ExternalRequest?.Invoke(this, arguments);
        }

        // Every listener is asked, also after a veto, so all of them see the change; one veto suffices.
        bool result = true;

        if (StatusChange != null)
        {
            foreach (StatusChangeEventHandler handler in StatusChange.GetInvocationList())
            {
                if (!handler(this, arguments))
                {
                    result = false;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Fires an event of the session to its listeners, outside a SQL execution step.
    /// </summary>
    /// <returns>False when a listener vetoes what the event announces.</returns>
    public bool FireEvent(GlobalState owner, ExecutionOptions executionOptions, string messageCode, EventType eventType, EventContext eventContext, object data = null)
    {
        return FireEvent(owner, executionOptions, null, messageCode, eventType, eventContext, data);
    }

    /// <inheritdoc/>
    public void FireExternalRequestEvent(GlobalState owner, ExecutionOptions executionOptions, string action, EventType eventType, object data)
    {
        // The action names the request by its message code.
        FireEvent(owner, executionOptions, null, action, eventType, null, data);
    }

    /// <summary>
    /// Handles an exception that the code which caught it can not handle itself: it is written to the trace and,
    /// when the user is to see it or to decide whether to go on, reported to the listeners of the session as a
    /// status report with the exception as data.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="messageId">Identifier of the message to the user; null for none.</param>
    /// <param name="exceptionRaised">The exception.</param>
    /// <param name="askContinue">Whether the listeners decide whether execution goes on.</param>
    /// <param name="customErrorMessage">Message to report instead of the messages of the exception; null for those.</param>
    /// <param name="showErrorToUser">Whether the listeners are told, so the user can see the error.</param>
    /// <param name="parameters">Parameters of the failed action, as text; null for none.</param>
    /// <param name="level">Logging level of the trace.</param>
    /// <param name="applicationName">Application in which the exception occurred; null for this one.</param>
    /// <param name="originatingProvider">Provider whose action raised the exception; null for none.</param>
    /// <returns>Whether execution may go on: true, unless asked and a listener vetoes.</returns>
    public bool HandleUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception exceptionRaised, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null, LoggingLevel level = LoggingLevel.Error, string applicationName = null, IBasicProviderInfo originatingProvider = null)
    {
        string message = customErrorMessage ?? exceptionRaised?.GetAllMessages(owner, executionOptions) ?? "Unexpected error.";
        string messageCode = exceptionRaised?.GetMessageCode(owner, executionOptions, "itgencmr060") ?? "itgencmr060";

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message,
            messageCode,
            level,
            naturalKey: messageId?.ToString(),
            providerName: originatingProvider?.Name,
            parameter1: parameters,
            parameter2: applicationName,
            stackTrace: exceptionRaised?.ToString());

        if (!showErrorToUser && !askContinue)
        {
            return true;
        }

        bool listenersAgree = FireEvent(owner, executionOptions, messageCode, EventType.StatusReport, null, exceptionRaised);

        return !askContinue || listenersAgree;
    }

    /// <summary>
    /// Announces a log on postponed until the credentials are known.
    /// </summary>
    public void RaiseDelayedLogOn(GlobalState owner, ExecutionOptions executionOptions, CredentialsContainer credentialsContainer)
    {
        DelayedLogOn?.Invoke(this, new DelayedLogOnEventArgs(owner, executionOptions, credentialsContainer));
    }

    /// <summary>
    /// Announces that the connection with the database is opened.
    /// </summary>
    public void RaiseDatabaseOpened(GlobalState owner, ExecutionOptions executionOptions)
    {
        ConnectionOpened?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region State of the session

    /// <summary>
    /// The data context this manager belongs to; null when created outside a data context.
    /// </summary>
    public DataContextBase DataContext { get; set; }

    /// <summary>
    /// The SQL engine of the session.
    /// </summary>
    public SqlEngine SqlEngine { get; }

    /// <summary>
    /// Output written by DBMS_OUTPUT, per channel, until flushed.
    /// </summary>
    public DbmsOutputMemory DbmsOutput { get; }

    /// <inheritdoc/>
    public ConnectionStates State => state;

    /// <inheritdoc/>
    public bool IsOpening => state == ConnectionStates.Opening;

    /// <inheritdoc/>
    public bool IsOpened => state == ConnectionStates.Open;

    /// <inheritdoc/>
    public bool IsLoggedOn => isLoggedOn;

    /// <inheritdoc/>
    public bool IsRecoveringLogOn { get => isRecoveringLogOn; set => isRecoveringLogOn = value; }

    /// <inheritdoc/>
    public bool IsTransactionActive => isTransactionActive;

    /// <inheritdoc/>
    public string SessionId { get; }

    /// <inheritdoc/>
    public SessionVariables SessionVariables { get; }

    /// <inheritdoc/>
    public LoggedSessionGalvoDor SessionGalvoDor { get; }

    /// <inheritdoc/>
    public string ApplicationName { get; set; }

    /// <inheritdoc/>
    public string ApplicationVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Application.GetApplicationVersion(owner, executionOptions);
    }

    /// <inheritdoc/>
    public string Draretro => Draritix.Basics.DraretroUtility.GetDraretro(GlobalState.ForProperty(nameof(Draretro)), new ExecutionOptions(nameof(Draretro)));

    /// <inheritdoc/>
    public long LastUsedSessionIOId => SessionGalvoDor.LastUsedSessionIOId;

    /// <summary>
    /// The last GUI action of the user.
    /// </summary>
    public string LastUsedGuiAction { get; set; }

    /// <inheritdoc/>
    public string LastUsedDatabase => databaseFullName;

    /// <inheritdoc/>
    public string LoggingGuiAction => LastUsedGuiAction;

    /// <inheritdoc/>
    public DateTime? LastAuthenticatedTimeUtc { get; private set; }

    /// <summary>
    /// Folder where the application is installed.
    /// </summary>
    public string InstallationFolder { get; set; }

    /// <summary>
    /// Name of the provider that was tried last to open a data container.
    /// </summary>
    public string NameLastTriedProvider { get; private set; }

    /// <summary>
    /// Whether the user may only open the default database.
    /// </summary>
    public bool ForceConnectionToDefaultDatabase { get; set; }

    /// <summary>
    /// Version of the database of the active connection; null when not connected.
    /// </summary>
    public string DatabaseVersion
    {
        get
        {
            return ActiveConnectionProvider?.GetDatabaseVersion(GlobalState.ForProperty(nameof(DatabaseVersion)), new ExecutionOptions(nameof(DatabaseVersion)));
        }
    }

    /// <inheritdoc/>
    public RlsConfiguration RlsConfiguration { get; set; }

    /// <inheritdoc/>
    public bool ShareStrings => true;

    /// <inheritdoc/>
    public bool ShareByteArrays => true;

    /// <inheritdoc/>
    public bool CompressSparseArrays => true;

    /// <inheritdoc/>
    public int ConcurrentActions { get; set; } = Environment.ProcessorCount;

    /// <summary>
    /// The loader which fetches ahead the tables the session is expected to read.
    /// </summary>
    public PreemptiveLoader PreemptiveLoader => Volatile.Read(ref preemptiveLoader);

    /// <summary>
    /// Whether the loader of this session still has work worth continuing for, shortly after the
    /// user left at <paramref name="leftUtc"/>; false when the session has no loader.
    /// </summary>
    public bool PreemptiveLoaderWantsToContinueAfterLeave(DateTime leftUtc)
        => PreemptiveLoader?.WantsToContinueAfterLeave(leftUtc) == true;

    /// <summary>
    /// The loader which fetches ahead the tables the session is expected to read; created on first use.
    /// </summary>
    public PreemptiveLoader GetPreemptiveLoader(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (Volatile.Read(ref preemptiveLoader) == null)
        {
            Interlocked.CompareExchange(ref preemptiveLoader, new PreemptiveLoader(owner, executionOptions, this), null);
        }

        return preemptiveLoader;
    }

    #endregion

    #region User and billing

    /// <inheritdoc/>
    public string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Without a connection the user of the operating system is the user.
        return ActiveConnectionProvider?.GetUserLogOnCode(owner, executionOptions) ?? DeviceInfoUtility.UserLogonCode;
    }

    /// <summary>
    /// Information on the user logged on through the active connection; null when not logged on.
    /// </summary>
    public UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
        return ActiveConnectionProvider?.GetUserInformation(owner, executionOptions);
    }

    /// <inheritdoc/>
    public UserInformation GetPlatformUserInfo(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetUserInformation(owner, executionOptions);
    }

    /// <summary>
    /// Information on the user of the application.
    /// </summary>
    public UserInformation GetApplicationUserInfo(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetUserInformation(owner, executionOptions) ?? new UserInformation(owner, executionOptions) { LogOnCode = GetUserLogOnCode(owner, executionOptions) };
    }

    /// <summary>
    /// Description of the user for messages: full name and log on code when known.
    /// </summary>
    public string GetUserDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetUserDescription(owner, executionOptions, out _);
    }

    /// <summary>
    /// Description of the user for messages, with the natural key (log on code) of the user.
    /// </summary>
    public string GetUserDescription(GlobalState owner, ExecutionOptions executionOptions, out string naturalKey)
    {
        UserInformation userInformation = GetUserInformation(owner, executionOptions);

        naturalKey = userInformation?.LogOnCode ?? GetUserLogOnCode(owner, executionOptions);

        if (userInformation == null || string.IsNullOrEmpty(userInformation.FullName))
        {
            return naturalKey;
        }

        return $"{userInformation.FullName} ({naturalKey})";
    }

    /// <summary>
    /// Label of the user shown in a title bar, at most 30 characters.
    /// </summary>
    public string GetActiveUserLabelShort30(GlobalState owner, ExecutionOptions executionOptions)
    {
        string label = GetUserInformation(owner, executionOptions)?.FullName;

        if (string.IsNullOrEmpty(label))
        {
            label = GetUserLogOnCode(owner, executionOptions);
        }

        return label != null && label.Length > 30 ? label.Substring(0, 30) : label;
    }

    /// <inheritdoc/>
    public string GetBillingId(GlobalState owner, ExecutionOptions executionOptions) => billingId;

    /// <inheritdoc/>
    public string GetBillingIdNotNull(GlobalState owner, ExecutionOptions executionOptions) => billingId ?? SessionId;

    /// <summary>
    /// Sets the billing identification of the session.
    /// </summary>
    public void SetBillingId(GlobalState owner, ExecutionOptions executionOptions, string value) => billingId = value;

    /// <inheritdoc/>
    public string GetBillingReference(GlobalState owner, ExecutionOptions executionOptions) => billingReference;

    /// <summary>
    /// Sets the billing reference of the session.
    /// </summary>
    public void SetBillingReference(GlobalState owner, ExecutionOptions executionOptions, string value) => billingReference = value;

    /// <summary>
    /// Roles the session acts in for row-level security, as set by ALTER SESSION SET ROLES; null while none are set.
    /// </summary>
    public RlsAclRoleEnumerable ActiveRoles { get; private set; }

    /// <summary>
    /// Sets the roles the session acts in for row-level security.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="roles">The roles; null to act in none.</param>
    public void SetRoles(GlobalState owner, ExecutionOptions executionOptions, RlsAclRoleEnumerable roles) => ActiveRoles = roles;

    /// <inheritdoc/>
    public string GetBillingPoolIdentityId(GlobalState owner, ExecutionOptions executionOptions) => billingPoolIdentityId;

    /// <summary>
    /// Sets the billing pool identity of the session.
    /// </summary>
    public void SetBillingPoolIdentityId(GlobalState owner, ExecutionOptions executionOptions, string value) => billingPoolIdentityId = value;

    /// <inheritdoc/>
    public string GetPoolIdentity(GlobalState owner, ExecutionOptions executionOptions) => poolIdentity;

    /// <summary>
    /// Sets the pool identity the connections are made with.
    /// </summary>
    public void SetPoolIdentity(GlobalState owner, ExecutionOptions executionOptions, string value) => poolIdentity = value;

    /// <inheritdoc/>
    public string GetIuidSourceAlias(GlobalState owner, ExecutionOptions executionOptions) => iuidSourceAlias;

    /// <summary>
    /// Sets the alias of the connection that the user identifier is taken from.
    /// </summary>
    public void SetIuidSourceAlias(GlobalState owner, ExecutionOptions executionOptions, string value) => iuidSourceAlias = value;

    /// <inheritdoc/>
    public Guid? GetPartyUid(GlobalState owner, ExecutionOptions executionOptions) => partyUid;

    /// <summary>
    /// Sets the unique identifier of the party.
    /// </summary>
    public void SetPartyUid(GlobalState owner, ExecutionOptions executionOptions, Guid? value) => partyUid = value;

    #endregion

    #region Translations

    /// <inheritdoc/>
    public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        return GetTranslation(owner, executionOptions, text, out _);
    }

    /// <inheritdoc/>
    public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation)
    {
        string result = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, text, out foundTranslation);

        return foundTranslation ? result : text;
    }

    /// <inheritdoc/>
    public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode)
    {
        return GetTranslation(owner, executionOptions, text, languageCode, out _);
    }

    /// <inheritdoc/>
    public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode, out bool foundTranslation)
    {
        return GetTranslation(owner, WithLanguage(owner, executionOptions, languageCode), text, out foundTranslation);
    }

    /// <inheritdoc/>
    public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, text);
    }

    /// <inheritdoc/>
    public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode)
    {
        return Helpers.Translations.GetTranslationOfKey(owner, WithLanguage(owner, executionOptions, languageCode), text);
    }

    /// <inheritdoc/>
    public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation)
    {
        return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, text, out foundTranslation);
    }

    /// <inheritdoc/>
    public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode, out bool foundTranslation)
    {
        return Helpers.Translations.GetTranslationOfKey(owner, WithLanguage(owner, executionOptions, languageCode), text, out foundTranslation);
    }

    /// <summary>
    /// Execution options whose GUI language is the language asked for.
    /// </summary>
    private static ExecutionOptions WithLanguage(GlobalState owner, ExecutionOptions executionOptions, string languageCode)
    {
        if (string.IsNullOrEmpty(languageCode) || languageCode == executionOptions.GuiLanguage)
        {
            return executionOptions;
        }

        return new ExecutionOptions(owner, executionOptions) { GuiLanguage = languageCode };
    }

    #endregion

    #region DBMS output

    /// <inheritdoc/>
    public void WriteLineToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt, DateTime occurrenceTimeUtc)
    {
        var arguments = new DbmsOutputWriteEventArgs(owner, executionOptions, channel, txt, true, occurrenceTimeUtc);

        DbmsOutput.AppendLine(owner, executionOptions, arguments.Channel, occurrenceTimeUtc, txt);

        DbmsOutputWritten?.Invoke(this, arguments);
    }

    /// <inheritdoc/>
    public bool HasDbmsOutputWrittenHandlers(GlobalState owner, ExecutionOptions executionOptions) => DbmsOutputWritten != null;

    /// <summary>
    /// Writes text without ending the line to the DBMS output of a channel.
    /// </summary>
    public void WriteToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt, DateTime occurrenceTimeUtc)
    {
        var arguments = new DbmsOutputWriteEventArgs(owner, executionOptions, channel, txt, false, occurrenceTimeUtc);

        DbmsOutput.Append(owner, executionOptions, arguments.Channel, occurrenceTimeUtc, txt);

        DbmsOutputWritten?.Invoke(this, arguments);
    }

    /// <summary>
    /// Empties the DBMS output of all channels, tracing what was written.
    /// </summary>
    public void FlushDbmsOutput(GlobalState owner, ExecutionOptions executionOptions)
    {
        foreach (string channel in DbmsOutput.GetChannels(owner, executionOptions).ToList())
        {
            string text = DbmsOutput.GetAndClean(owner, executionOptions, channel);

            if (!string.IsNullOrEmpty(text))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"DBMS output of channel '{channel}': {text}", "itgencmr002", LoggingLevel.Debug);
            }
        }
    }

    #endregion

    #region Session I/O

    /// <summary>
    /// Summary of the network and disk traffic of the session.
    /// </summary>
    public SessionIOSummary GetSessionIOSummary(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SessionIOSummary.Create(SessionGalvoDor.Totals, Enumerable.Empty<ManagedFileMetadata>(), null);
    }

    /// <inheritdoc/>
    public void CompleteAudit(GlobalState owner, ExecutionOptions executionOptions, IAuditable resultSet, IDataProvider provider, string sqlStatement, string callSafeTableName, string origin)
    {
        if (resultSet == null)
        {
            return;
        }

        // The audit tells who read what from where in which session.
        ResultSetAuditInformation audit = resultSet.AuditInformation ??= new ResultSetAuditInformation(owner, executionOptions);

        audit.ActionDatabaseFullName = GetDatabaseFullName(owner, executionOptions);
        audit.ActiveDataContainerProviderName = provider?.Name;
        audit.ActiveDataContainerProviderAbbreviation = provider?.Abbreviation;
        audit.DataContainerId = provider?.DataContainerId;
        audit.UserInformation = GetUserInformation(owner, executionOptions);
        audit.BillingId = GetBillingId(owner, executionOptions);
        audit.BillingPoolIdentityId = GetBillingPoolIdentityId(owner, executionOptions);
        audit.BillingReference = GetBillingReference(owner, executionOptions);
        audit.PoolIdentity = GetPoolIdentity(owner, executionOptions);
        audit.SqlStatement = sqlStatement;
        audit.Name = callSafeTableName;
        audit.SessionId = SessionId;
        audit.SessionStartDateTimeUtc = SessionVariables.StartDateUtc;
        audit.CreationDateTimeUtc ??= DateTime.UtcNow;

        DraritixTrace.WriteLine(owner, executionOptions, $"Audit of '{callSafeTableName}' from '{provider?.Name}' ({origin}).", "itgencmr003", LoggingLevel.Debug);
    }

    #endregion

    /// <summary>
    /// Fires before the expression that decides the user's rights changes, so that screens follow the new rights.
    /// </summary>
    public event Action BeforeChangingUserLogicalExpression;

    /// <summary>
    /// The session variable that holds the language of the session's user.
    /// </summary>
    private const string LanguageCodeVariable = "Draritix.LanguageCode";

    /// <summary>
    /// The language of the session's user (ISO code), kept in the session; the culture of the thread until set.
    /// </summary>
    public string GetLanguageCode(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SessionVariables.Get<string>(owner, executionOptions, LanguageCodeVariable)
               ?? System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
    }

    /// <summary>
    /// Keeps the language of the session's user in the session.
    /// </summary>
    public void SetLanguageCode(GlobalState owner, ExecutionOptions executionOptions, string languageCode, string reason)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Set language to '{languageCode}' ({reason}).", "itgenwed010");
        SessionVariables.Set(owner, executionOptions, LanguageCodeVariable, languageCode);
    }
}
