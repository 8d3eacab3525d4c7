namespace Draritix.Basics;

/// <summary>
/// The manager of a user's connections as seen by the basic services: the session with its
/// variables, the user, the billing and pool identity, and the translations in the user's
/// language. Implemented by the connection managers of the applications.
/// </summary>
public interface IBasicProviderManager
{
    /// <summary>
    /// Variables kept for the session of this manager.
    /// </summary>
    SessionVariables SessionVariables { get; }

    /// <summary>
    /// Name of the application the manager runs in.
    /// </summary>
    string ApplicationName { get; }

    /// <summary>
    /// Version of the application the manager runs in.
    /// </summary>
    string ApplicationVersion(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Log-on code of the user of the manager, or null when no user has logged on.
    /// </summary>
    string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Information on the user as known on the platform.
    /// </summary>
    UserInformation GetPlatformUserInfo(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Whether the manager has an opened connection.
    /// </summary>
    bool IsOpened { get; }

    /// <summary>
    /// Whether the manager is opening a connection.
    /// </summary>
    bool IsOpening { get; }

    /// <summary>
    /// Identifier of the session, or null without a session.
    /// </summary>
    string SessionId { get; }

    /// <summary>
    /// Installation identifier (DRARETRO) the manager runs on.
    /// </summary>
    string Draretro { get; }

    /// <summary>
    /// Identifier of the last session I/O statistic registered.
    /// </summary>
    long LastUsedSessionIOId { get; }

    /// <summary>
    /// The last GUI action of the user.
    /// </summary>
    string LastUsedGuiAction { get; }

    /// <summary>
    /// The last database used.
    /// </summary>
    string LastUsedDatabase { get; }

    /// <summary>
    /// GUI action to record in logging messages.
    /// </summary>
    string LoggingGuiAction { get; }

    /// <summary>
    /// When the user was last authenticated, or null.
    /// </summary>
    DateTime? LastAuthenticatedTimeUtc { get; }

    /// <summary>
    /// Billing identifier, falling back so that it is never empty.
    /// </summary>
    string GetBillingIdNotNull(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Billing identifier, or null.
    /// </summary>
    string GetBillingId(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Billing pool identity identifier, or null.
    /// </summary>
    string GetBillingPoolIdentityId(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Billing reference, or null.
    /// </summary>
    string GetBillingReference(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Pool identity the connections are made with, or null.
    /// </summary>
    string GetPoolIdentity(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Alias of the connection that the user identifier is taken from, or null.
    /// </summary>
    string GetIuidSourceAlias(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Unique identifier of the party, or null.
    /// </summary>
    Guid? GetPartyUid(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Translates a text.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text);

    /// <summary>
    /// Translates a text, telling whether a translation was found.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation);

    /// <summary>
    /// Translates a text into a language.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode);

    /// <summary>
    /// Translates a text into a language, telling whether a translation was found.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode, out bool foundTranslation);

    /// <summary>
    /// Gets the translation of a key.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text);

    /// <summary>
    /// Gets the translation of a key in a language.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode);

    /// <summary>
    /// Gets the translation of a key, telling whether a translation was found.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation);

    /// <summary>
    /// Gets the translation of a key in a language, telling whether a translation was found.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode, out bool foundTranslation);

    /// <summary>
    /// Reports an unexpected exception: traces it and tells the listeners, so the user can see it.
    /// </summary>
    /// <returns>Whether execution may continue.</returns>
    bool HandleUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception exceptionRaised, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null, LoggingLevel level = LoggingLevel.Error, string applicationNameWithVersion = null, string applicationName = null, string applicationVersion = null, IBasicProviderInfo originatingProvider = null);
}
