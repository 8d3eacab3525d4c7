/*
 * Serves an internal data provider for the Business application on top of
 * GenericServiceDataProvider. It answers one table action that returns translations, one query
 * that lists function and command codes, and checks whether the Business application can be found
 * on the active connection. Translation requests run from ExecuteTable through a language fallback
 * chain into GetTranslationHash, which reads either a local folder or embedded resources and
 * returns a hash line plus translations text, so a client whose hash still matches gets no text.
 * FetchInternal builds its rows in memory. The installation and producer checks are cached in two
 * nullable flags that ResetCache clears, and language changes go through the UserLanguageCode
 * setter, which informs the connection manager and fires an event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Business.Data.Provider;

/// <summary>
/// Most members are fixed overrides backed by constants or readonly fields. The work sits in
/// ExecuteTable, FetchInternal and the two cached checks near the end. Both data paths answer only
/// when the manager has an active connection provider that is not remote, and otherwise return
/// Incapable.
/// </summary>
public class DraritixBusinessDataProvider : GenericServiceDataProvider
{
    /// <summary>
    /// No execution options are available when the language changes.
    /// </summary>
    private const ExecutionOptions? _executionOptions = null;

    /// <summary>
    /// Returned by the MainCatalog override below, so the catalog name has one definition.
    /// </summary>
    private const string MAIN_CATALOG = "Business";

    /// <summary>
    /// Default order of the provider.
    /// </summary>
    public const int DEFAULT_ORDER_PROVIDER = 20000;

    /// <summary>
    /// Owner used when no owner is passed.
    /// </summary>
    private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(DraritixBusinessDataProvider), nameof(_owner));

    /// <summary>
    /// Fixed category "Internal", independent of any connection or language.
    /// </summary>
    public override string MainCategory => "Internal";

    /// <summary>
    /// Exposes the MAIN_CATALOG constant to the base class through the protected override.
    /// </summary>
    protected override string MainCatalog => MAIN_CATALOG;

    /// <summary>
    /// Short name of the data provider.
    /// </summary>
    private readonly string _shortName = "bus";

    /// <summary>
    /// Short description of the data provider.
    /// </summary>
    private readonly string _description = "Draritix Business application-specific provider.";

    /// <summary>
    /// Resource name of the documentation.
    /// </summary>
    private readonly string? _documentationResourceName;

    /// <summary>
    /// The identifier of the default connection.
    /// </summary>
    private readonly Guid _defaultConnectionId = new Guid("3ebb5d1d-5125-4563-a7b7-d715a7d22a4c");

    /// <summary>
    /// The default user logon code.
    /// </summary>
    private readonly string? _defaultUserLogonCode = null;

    /// <summary>
    /// The default password.
    /// </summary>
    private readonly string? _defaultPassword = null;

    /// <summary>
    /// Are the user logon code changeable?
    /// </summary>
    private readonly Editability _userLogonCodeMode;

    /// <summary>
    /// Are the password changeable?
    /// </summary>
    private readonly Editability _passwordMode;

    /// <summary>
    /// Label for the user logon code.
    /// </summary>
    private readonly string? _userLogOnCodeLabel = null;

    /// <summary>
    /// Label for the password.
    /// </summary>
    private readonly string? _passwordLabel = null;

    /// <summary>
    /// Hint for the password.
    /// </summary>
    private readonly string? _passwordHint = null;

    /// <summary>
    /// Name of the resource for the 16x16 icon.
    /// </summary>
    private readonly string? _iconResourceName16;

    /// <summary>
    /// Name of the resource for the 32x32 icon.
    /// </summary>
    private readonly string? _iconResourceName32;

    /// <summary>
    /// Hint for the user logon code.
    /// </summary>
    private readonly string? _userLogonCodeHint = null;

    /// <summary>
    /// The URL to the documentation.
    /// </summary>
    private readonly string? _documentationURL = null;

    /// <summary>
    /// The URL to download the native implementation.
    /// </summary>
    private readonly string? _downloadImplementationURL = null;

    /// <summary>
    /// Whether use of the provider in downloaded production environments is allowed.
    /// </summary>
    private readonly bool _allowProduction;

    /// <summary>
    /// Is this provider limited to at most two joins to force a proper data model?
    /// </summary>
    private readonly bool _isInfluencerMaximumNumberOfJoins = true;

    /// <summary>
    /// The absolute path to a folder containing local translations.
    /// </summary>
    private string? _localTranslationsFolder;

    /// <summary>
    /// The current language code.
    /// </summary>
    private string? _userLanguageCode;

    /// <summary>
    /// Name of the documentation resource.
    /// </summary>
    /// <see cref="Documentation"/>
    public override string? Documentation => _documentationResourceName;


    /// <summary>
    /// Gets or sets the user's preferred language code, determining how data is formatted.
    /// </summary>
    public override string? UserLanguageCode
    {
        // Returns the last value stored by the setter; it is null until ExecuteTable or a subclass
        // assigns a code.
        get => _userLanguageCode;
        // Protected, so only this class and subclasses change the language; ExecuteTable assigns
        // it on every handled GetAllTranslations call. The setter works with the static _owner and
        // the null _executionOptions because a property setter has no owner or options parameters
        // of its own.
        protected set
        {
            // string.Equals compares ordinally and treats two nulls as equal, so assigning the
            // code already held, such as "en" after "en", does nothing: no trace, no connection
            // manager call and no event.
            if (!string.Equals(_userLanguageCode, value))
            {
                // Traces the change under its own message code before anything is updated.
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Language code has changed in Business provider from '{value}' to '{_userLanguageCode}'. Inform all listeners.", "busivr007");
            
                // The connection manager receives the new code first; by the time the event below
                // is fired, both the manager and the field hold the new value.
                DataContext.Current.ConnectionManager.SetLanguageCode(_owner, _executionOptions, value, null);
                // Stored before FireEvent so that the event context's NaturalKey carries the new
                // code rather than the previous one.
                _userLanguageCode = value;

                // Notifies listeners with a LanguageChanged event whose context names the action
                // "Set language", the new code as natural key and this provider's Name,
                // "DraritixBusiness".
                DataContext.Current.ConnectionManager.FireEvent(  _owner
                                                                        , _executionOptions
                                                                        , "busivr006"
                                                                        , EventType.LanguageChanged
                                                                        , new EventContext
                                                                          {
                                                                                  ActionName = "Set language"
                                                                                , NaturalKey = _userLanguageCode
                                                                                , ProviderName = Name
                                                                          }
                                                                        );
            }
        }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public DraritixBusinessDataProvider(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
        // Runs after the base constructor and checks the build status of the assembly of the
        // runtime type, so a subclass in another assembly has that assembly checked instead.
        BuildValidator.ValidateAssemblyBuildStatus(owner, executionOptions, GetType().Assembly);
    }

    /// <summary>
    /// Unique name of the provider.
    /// </summary>
    public override string Name => "DraritixBusiness";

    /// <summary>
    /// Short name used for unqualified data.
    /// </summary>
    public override string ShortName => _shortName;

    /// <summary>
    /// Abbreviation to be used in listings and menus.
    /// </summary>
    public override string Abbreviation => "bus";

    /// <summary>
    /// Description of the purpose and usage of the provider.
    /// </summary>
    public override string Description => _description;

    /// <summary>
    /// Default logon code. If set no user logon code needs to be provided.
    /// </summary>
    /// <see cref="UserLogonCodeMode"/>
    public override string? DefaultUserLogonCode => _defaultUserLogonCode;

    /// <summary>
    /// Default password. If set no password needs to be provided.
    /// </summary>
    /// <see cref="PasswordMode"/>
    public override string? DefaultPassword => _defaultPassword;

    /// <summary>
    /// Whether the user logon code is changeable.
    /// </summary>
    /// <see cref="DefaultUserLogonCode"/>
    public override Editability UserLogonCodeMode => _userLogonCodeMode;

    /// <summary>
    /// Whether the password is changeable.
    /// </summary>
    /// <see cref="DefaultPassword"/>
    public override Editability PasswordMode => _passwordMode;

    /// <summary>
    /// Default globally unique identifier of this connection.
    /// </summary>
    /// <see cref="_defaultConnectionId"/>
    public override Guid DefaultConnectionId => _defaultConnectionId;

    /// <summary>
    /// Gets the user interface label for the user login code. Defaults to `null`.
    /// </summary>
    public override string? UserLogOnCodeLabel => _userLogOnCodeLabel;

    /// <summary>
    /// Gets the label for the user's password. Defaults to `null` if not specified.
    /// </summary>
    public override string? PasswordLabel => _passwordLabel;

    /// <summary>
    /// Gets the hint for the password input field, describing its purpose and rules.
    /// </summary>
    public override string? PasswordHint => _passwordHint;

    /// <summary>
    /// Global unique name for the 16x16 icon.
    /// </summary>
    /// <see cref="IconResourceName32"/>
    public override string? IconResourceName16 => _iconResourceName16;

    /// <summary>
    /// Global unique name for the 32x32 icon.
    /// </summary>
    /// <see cref="IconResourceName16"/>
    public override string? IconResourceName32 => _iconResourceName32;

    /// <summary>
    /// The hint provided when logging in to establish an authenticated session.
    /// </summary>
    public override string? UserLogonCodeHint => _userLogonCodeHint;

    /// <summary>
    /// URL to online documentation.
    /// </summary>
    public override string? DocumentationURL => _documentationURL;

    /// <summary>
    /// URL to download the provider implementation. Defaults to `null`.
    /// </summary>
    /// <see cref="DocumentationURL"/>
    public override string? DownloadImplementationURL => _downloadImplementationURL;

    /// <summary>
    /// Determines whether production use of the provider is allowed.
    /// </summary>
    public override bool IsProductionUseAllowed => _allowProduction;

    /// <summary>
    /// Determines whether the data provider exposes public data.
    /// </summary>
    /// <returns>True if the data provider extends public data, indicating it does not require a specific license; false otherwise.</returns>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// Whether this is available as community edition.
    /// </summary>
    public override bool IsCommunityEdition => false;

    /// <summary>
    /// Indicates whether this provider is constrained by a maximum number of joins to ensure a structured data model.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => _isInfluencerMaximumNumberOfJoins;

    /// <summary>
    /// Resets any cached data or state associated with the data provider, ensuring that the next operation retrieves fresh data.
    /// </summary>
    /// <param name="owner">The owner of the global state in which the data provider operates.</param>
    /// <param name="executionOptions">The options that configure the execution of data operations.</param>
    /// <param name="sqlExecutionStep">The specific SQL execution step related to the current query for resetting cache.</param>
    protected override void ResetCache(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // The base reset runs first; then both cached flags go back to null so the next
        // GetHasBusinessInstalled and HasBusinessCheckForProducer calls run their checks again
        // against whatever connection is active then.
        base.ResetCache(owner, executionOptions, sqlExecutionStep);

        // Null means unknown; GetHasBusinessInstalled only queries the database while this flag is
        // null.
        _hasBusinessInstalled = null;

        // Also clears a cached false left by a failed producer check, which would otherwise keep
        // returning false without throwing again.
        _didBusinessCheckForProducer = null;
    }

    /// <summary>
    /// Executes stored procedures.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step currently executed, can be used to limit queries to effectively contributing to the result.</param>
    /// <param name="action">Action to execute.</param>
    /// <param name="parameters">Parameter list, in case not all expected parameters are provided fall back to defaults if available.</param>
    /// <param name="callSafeNameOverrule">Overrule provider name when writing trace.</param><returns>The return value can be null in a scalar context.</returns>
    public override (ActionResultStatus, ResultSet?) ExecuteTable(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string? callSafeNameOverrule = null)
    {
        // Pool used for the result row; it is null when no execution options are passed, and
        // CreateWithPooling receives it as it is.
        var sparseArrayObjectPool = executionOptions?.GetSparseArrayObjectPool();

        // The try block only tags an exception with the action and parameters before rethrowing
        // it; it never swallows one.
        try
        {
            // GetAllTranslations is the only action handled; every other action name returns
            // Incapable without touching the parameters.
            if (action == "GetAllTranslations")
            {
                // Translations are served only through a local active connection provider; with no
                // provider or a remote one the call returns Incapable.
                if (Manager.ActiveConnectionProvider != null && !Manager.ActiveConnectionProvider.IsRemote)
                {
                    // Hash of the translations the client already holds, compared below with the
                    // freshly computed hash.
                    string? currentClientHash;
                    // Language asked for by the caller; empty or null values are filled in by the
                    // fallback chain below.
                    string? requestedLanguageCode;

                    // A null or empty parameter list leaves both values null, so the language
                    // comes only from the fallback chain and the client hash never matches, which
                    // means the response carries the translations text.
                    if (parameters == null || parameters.Count == 0)
                    {
                        currentClientHash = null;
                        requestedLanguageCode = null;
                    }
                    else
                    {
                        // Values are looked up by name and converted to string; a missing
                        // CURRENT_CLIENT_HASH simply yields no cached hash.
                        currentClientHash = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, "CURRENT_CLIENT_HASH"));

                        // REQUESTED_LANGUAGE_CODE is read the same way and may come back null or
                        // empty.
                        requestedLanguageCode = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, "REQUESTED_LANGUAGE_CODE"));

                        // When parameters are supplied but carry no language code, an exception
                        // object is created and handed to the manager's unexpected exception
                        // handler instead of being thrown; execution then goes on and the fallback
                        // chain still picks a language.
                        if (string.IsNullOrEmpty(requestedLanguageCode))
                        {
                            var isDebuggingTranslationException = new Exception("Debugging, why is there no language provided here? Look at call stack.");

                            Manager.HandleUnexpectedException(owner
                                                              , executionOptions
                                                              , null
                                                              , isDebuggingTranslationException);
                        }
                    }

                    // Fallback chain where the first non-empty value wins: the requested code,
                    // then this provider's UserLanguageCode, then the connection manager's code,
                    // then "en". For example, with no parameters, a null UserLanguageCode and an
                    // empty manager code, the request resolves to "en".
                    if (string.IsNullOrEmpty(requestedLanguageCode))
                    {
                        // Reuses the language this provider was last set to.
                        requestedLanguageCode = UserLanguageCode;
                    }

                    if (string.IsNullOrEmpty(requestedLanguageCode))
                    {
                        // Asks the connection manager, which receives each new code through the
                        // UserLanguageCode setter.
                        requestedLanguageCode = DataContext.Current.ConnectionManager.GetLanguageCode(owner, executionOptions);
                    }

                    if (string.IsNullOrEmpty(requestedLanguageCode))
                    {
                        // Final default, so GetTranslationHash never receives an empty code from
                        // this path.
                        requestedLanguageCode = "en";
                    }

                    // Goes through the setter: resolving a different language updates the
                    // connection manager and fires LanguageChanged, while resolving the current
                    // one changes nothing.
                    UserLanguageCode = requestedLanguageCode;

                    // Both outputs can be null, for example when no local folder is set and the
                    // language has no embedded resource.
                    GetTranslationHash(owner, executionOptions, requestedLanguageCode, currentClientHash, out var computedHash, out var compressedTranslations);

                    // The client's cache counts as valid only when a hash was computed and equals
                    // the client's hash exactly. For example, client "abc" with computed "abc" is
                    // valid; a computed null is invalid even when the client also sent null.
                    var cacheValid = !string.IsNullOrEmpty(computedHash) && string.Equals(currentClientHash, computedHash);

                    // Result of three columns and one row; FetchInternal passes the field count
                    // and the command count in the same two positions.
                    var result = new ResultSet(owner
                                               , executionOptions
                                               , Manager
                                               , "busivr013"
                                               , QueryTreeType.InternalProvider
                                               , 3
                                               , 1);

                    // The three columns are declared in the order hash, status, translations, the
                    // same order as the values in the row built below, because the row is filled
                    // by position.
                    result.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "hash", "string", "varchar2"));
                    result.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "status", "string", "varchar2"));
                    // The translations column gets the clob database type, while hash and status
                    // use varchar2.
                    result.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "translations", "string", "clob"));

                    // The single row always carries the computed hash. The status reads "valid" or
                    // "invalid", and the translations text is set to null when the cache is valid,
                    // so text is sent only when the client's copy is missing or outdated.
                    result.Data.Add(SparseArray.CreateWithPooling(owner
                                                                  , executionOptions
                                                                  , sparseArrayObjectPool
                                                                  , (new object[] { computedHash
                                                                                                           , cacheValid ? "valid" : "invalid"
                                                                                                           , cacheValid ? null : compressedTranslations
                                                                                                           }
                                                                                             )
                                                                  )
                                   );

                    // Reached only after a row was built for a local provider.
                    return (ActionResultStatus.Successful, result);
                }

                // GetAllTranslations without a local active connection provider.
                return (ActionResultStatus.Incapable, null);
            }

            // Any action other than GetAllTranslations.
            return (ActionResultStatus.Incapable, null);
        }
        catch (Exception executeTableException)
        {
            // Attaches the action name to the exception's Data under a fixed key, so a logged
            // failure shows which call caused it.
            executeTableException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-business-provider-exec-table-action", action);
            // Also attaches the text form of the parameter list, or null when no list was passed.
            executeTableException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-business-provider-exec-table-parameters", parameters == null ? null : parameters.ToString());

            // A plain throw keeps the original stack trace for the caller.
            throw;
        }
    }

    /// <summary>
    /// Gets the translations of a language and their hash line, from the local translations folder when set and else from the resources.
    /// </summary>
    /// <param name="owner">THE owner.</param>
    /// <param name="executionOptions">THE execution options.</param>
    /// <param name="languageCode">THE language code.</param>
    /// <param name="currentClientHash">THE current client hash.</param>
    /// <param name="resultedHashLine">THE resulted hash line.</param>
    /// <param name="resultedTranslationsText">THE resulted translations text.</param><exception cref="DraritixSystemException"></exception>
    private void GetTranslationHash(GlobalState owner
                                            , ExecutionOptions? executionOptions
                                            , string languageCode
                                            , string? currentClientHash
                                            , out string? resultedHashLine
                                            , out string? resultedTranslationsText)
    {
        // A non-empty local folder takes priority over the embedded resources for every language.
        // There is no fallback to resources here: if the file does not exist, File.ReadAllText
        // throws and the exception reaches ExecuteTable's catch block.
        if (!string.IsNullOrEmpty(_localTranslationsFolder))
        {
            // File name pattern translations.<code>.txt; for example, language "de" reads
            // translations.de.txt inside the folder.
            var filePath = System.IO.Path.Combine(_localTranslationsFolder, $"translations.{languageCode}.txt");

            // Traces the full file path before reading, so a failed read can be matched to the
            // path in the trace.
            DraritixTrace.WriteLine(owner, executionOptions, $"Read translations from file {filePath}", "busivr008");

            // Reads the whole file into one string; the text is handed to the parser unchanged.
            var compressedTranslationsText = System.IO.File.ReadAllText(filePath);

            // Parses the compressed text into language code, hash line and translations text; the
            // file path is passed as the second argument where the resource branch passes
            // "resources".
            var languageTranslations = TranslationsUtility.GetLanguageTranslations(owner, executionOptions, compressedTranslationsText, filePath);

            // The language recorded inside the file must equal the requested code; a file holding
            // another language throws rather than serving it.
            if (languageTranslations.LanguageCode != languageCode)
            {
                throw new DraritixSystemException(owner
                                                   , executionOptions
                                                   , "busivr002"
                                                   , $"The language '{languageCode}' in the compressed translation cache is different from the requested language '{languageTranslations.LanguageCode}'."
                                                   );
            }

            // Both outputs are set only after the language check has passed.
            resultedHashLine = languageTranslations.HashLine;
            resultedTranslationsText = languageTranslations.TranslationsText;
        }
        else
        {
            // Resource branch: each supported two-letter code maps to exactly one embedded
            // resource string.
            string? compressedTranslationsText;

            // Codes are matched exactly and case-sensitively, so "EN" or a regional code such as
            // "en-US" reaches the default case.
            switch (languageCode)
            {
                case "en":
                    compressedTranslationsText = Properties.Resources.English;
                    break;

                case "it":
                    compressedTranslationsText = Properties.Resources.Italian;
                    break;

                case "es":
                    compressedTranslationsText = Properties.Resources.Spanish;
                    break;

                case "fr":
                    compressedTranslationsText = Properties.Resources.French;
                    break;

                case "de":
                    compressedTranslationsText = Properties.Resources.German;
                    break;

                case "ar":
                    compressedTranslationsText = Properties.Resources.Arabic;
                    break;

                case "hi":
                    compressedTranslationsText = Properties.Resources.Hindi;
                    break;

                case "nl":
                    compressedTranslationsText = Properties.Resources.Dutch;
                    break;

                case "ru":
                    compressedTranslationsText = Properties.Resources.Russian;
                    break;

                case "pt":
                    compressedTranslationsText = Properties.Resources.Portuguese;
                    break;

                case "zh":
                    compressedTranslationsText = Properties.Resources.Chinese;
                    break;

                case "ja":
                    compressedTranslationsText = Properties.Resources.Japanese;
                    break;

                // Unsupported codes do not throw here: the exception object is only reported, and
                // the text becomes null, which leads to null outputs below.
                default:
                    var noBusinessLocalTranslationsException = new DraritixSystemException(owner
                                                                                            , executionOptions
                                                                                            , "busivr003"
                                                                                            , $"The language '{languageCode}' has no translations associated in Draritix Business.");

                    // Passed to DataContext.Current.Error's handler rather than thrown, so the
                    // request continues without translations.
                    DataContext.Current.Error.HandleUnexpectedException(owner, executionOptions, null, noBusinessLocalTranslationsException);
                    compressedTranslationsText = null;
                    break;
            }

            // An empty resource string is treated like a missing one and yields a null hash and
            // null text.
            if (!string.IsNullOrEmpty(compressedTranslationsText))
            {
                // Traces the size of the loaded text with thousands separators.
                DraritixTrace.WriteLine(owner, executionOptions, $"Loaded translations from resources, {compressedTranslationsText.Length:N0} characters.", "busivr009");

                // Same parsing as the file branch, with "resources" as the second argument.
                var languageTranslations = TranslationsUtility.GetLanguageTranslations(owner, executionOptions, compressedTranslationsText, "resources");

                // Outputs are assigned before the language check; if the check throws,
                // ExecuteTable never reads them.
                resultedHashLine = languageTranslations.HashLine;
                resultedTranslationsText = languageTranslations.TranslationsText;

                // As in the file branch, the language recorded in the resource must match the
                // requested code.
                if (languageTranslations.LanguageCode != languageCode)
                {
                    throw new DraritixSystemException(owner
                                                       , executionOptions
                                                       , "busivr004"
                                                       , $"The language '{languageCode}' in the resources cache is different from the requested language '{languageTranslations.LanguageCode}'."
                                                       );
                }
            }
            else
            {
                // Null outputs make ExecuteTable answer with status "invalid" and no translations.
                resultedHashLine = null;
                resultedTranslationsText = null;
            }
        }
    }

    /// <summary>
    /// Actual fetch of data, part of a base class to offer a wrapper with Prefetched, Exhausted and query token administration.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step currently executed, can be used to limit queries to effectively contributing to the result.</param>
    /// <param name="entityFields">Needed fields.</param>
    /// <param name="queryObject">How to match in the QBE semantics.</param>
    /// <param name="parameterList">Unmatched parameters.</param>
    /// <param name="fetchSingle">Fetch only one record</param>
    /// <param name="fetchCountFirst">Number of records to fetch first before fetching the rest.</param>
    /// <param name="pagingSteps">Number of paging steps to calculate for unbound queries.</param>
    /// <param name="fetchCount">Whether it is acceptable to get the record count in addition to the fetch.</param><returns>Fetch result.</returns>
    protected override (ActionResultStatus, ResultSet?, long) FetchInternal(GlobalState owner
                                                                            , ExecutionOptions? executionOptions
                                                                            , SqlExecutionStep sqlExecutionStep
                                                                            , EntityFieldCollection? entityFields
                                                                            , QueryObject? queryObject
                                                                            , ParameterList? parameterList
                                                                            , bool fetchSingle
                                                                            , bool fetchCountFirst
                                                                            , int pagingSteps
                                                                            , bool fetchCount)
    {
        // Pool for the row arrays; null when no execution options are given.
        var sparseArrayObjectPool = executionOptions?.GetSparseArrayObjectPool();

        // As in ExecuteTable, rows are produced only through a local active connection provider.
        if (Manager.ActiveConnectionProvider != null && !Manager.ActiveConnectionProvider.IsRemote)
        {
            // Replaced by an empty QueryObject when null.
            queryObject ??= new QueryObject();

            // Only one table is served: the one whose short key matches FenladexMyFunctionsRFields.
            // Any other table, or fields without a short key, returns Unavailable with a count of
            // -1.
            if (entityFields?.TableShortKey?.Length > 0)
            {
                // Compared with the table short key of the shared
                // FenladexMyFunctionsRFields.Current instance; any other table falls through to
                // Incapable.
                if (entityFields.TableShortKey == FenladexMyFunctionsRFields.Current.TableShortKey)
                {
                    // Fixed command and function codes in the order they become rows. The position
                    // in this list becomes the row's ID, so inserting an entry shifts the ID of
                    // every entry after it.
                    List<string> commands =
                        new List<string>
                        {
                              "fenladex_about"
                            , "fenladex_audit"
                            , "fenladex_configuration"
                            , "fenladex_connect"
                            , "fenladex_connect_auto_logon"
                            , "fenladex_connect_save_password"
                            , "fenladex_diagnostics"
                            , "fenladex_disconnect"
                            , "fenladex_discover_connections"
                            , "fenladex_discover_in_exclude_databases"
                            , "fenladex_discover_connections_platform_web_service"
                            , "fenladex_discover_refresh_databases"
                            , "fenladex_discovery_add_database"
                            , "fenladex_discovery_edit_database"
                            , "fenladex_enable_event_log"
                            , "fenladex_enable_receive_general_news"
                            , "fenladex_enable_receive_support_news"
                            , "fenladex_export_documents"
                            , "fenladex_export_to_create_table"
                            , "fenladex_export_to_csv"
                            , "fenladex_export_to_csv_over_10"
                            , "fenladex_export_to_csv_over_100"
                            , "fenladex_export_to_csv_over_1000"
                            , "fenladex_export_to_excel"
                            , "fenladex_export_to_excel_over_10"
                            , "fenladex_export_to_excel_over_100"
                            , "fenladex_export_to_excel_over_1000"
                            , "fenladex_export_to_html"
                            , "fenladex_export_to_image"
                            , "fenladex_export_to_json"
                            , "fenladex_export_to_pdf"
                            , "fenladex_export_to_printer"
                            , "fenladex_export_to_rtf"
                            , "fenladex_export_to_sql"
                            , "fenladex_export_to_sql_select"
                            , "fenladex_export_to_tsv"
                            , "fenladex_export_to_txt"
                            , "fenladex_export_to_txt_over_10"
                            , "fenladex_export_to_txt_over_100"
                            , "fenladex_export_to_txt_over_1000"
                            , "fenladex_export_to_word"
                            , "fenladex_export_to_xml"
                            , "fenladex_export_to_xps"
                            , "fenladex_feedback"
                            , "fenladex_grid_hide_empty_columns"
                            , "fenladex_help"
                            , "fenladex_history"
                            , "fenladex_keychain"
                            , "fenladex_license"
                            , "fenladex_license_acquire_shop"
                            , "fenladex_license_offer_free"
                            , "fenladex_license_offer_public_data"
                            , "fenladex_license_offer_trial"
                            , "fenladex_license_paste_key"
                            , "fenladex_local_encrypt_connection_string"
                            , "fenladex_local_encrypt_password"
                            , "fenladex_local_encrypt_variable_value"
                            , "fenladex_local_on_error"
                            , "fenladex_local_statements_help"
                            , "fenladex_local_stmt_clear_results_clipboard"
                            , "fenladex_local_stmt_column_header"
                            , "fenladex_local_stmt_configure_license"
                            , "fenladex_local_stmt_create_directory"
                            , "fenladex_local_stmt_define_encrypted_variable"
                            , "fenladex_local_stmt_define_variable"
                            , "fenladex_local_stmt_delete_files"
                            , "fenladex_local_stmt_diagnostics"
                            , "fenladex_local_stmt_discover_connections"
                            , "fenladex_local_stmt_execute_last_sql"
                            , "fenladex_local_stmt_exit"
                            , "fenladex_local_stmt_export_results"
                            , "fenladex_local_stmt_feedback"
                            , "fenladex_local_stmt_garbage_collection"
                            , "fenladex_local_stmt_insert_results_clipboard"
                            , "fenladex_local_stmt_keychain"
                            , "fenladex_local_stmt_enable_event_log"
                            , "fenladex_local_stmt_load_license"
                            , "fenladex_local_stmt_load_results_clipboard"
                            , "fenladex_local_stmt_log_on"
                            , "fenladex_local_stmt_memorize_results_clipboard"
                            , "fenladex_local_stmt_move_files"
                            , "fenladex_local_stmt_open_file"
                            , "fenladex_local_stmt_open_url"
                            , "fenladex_local_stmt_preferences"
                            , "fenladex_local_stmt_remark"
                            , "fenladex_local_stmt_save_results_clipboard"
                            , "fenladex_local_stmt_show_message"
                            , "fenladex_local_stmt_undefine_variable"
                            , "fenladex_local_stmt_wait"
                            , "fenladex_ngen_optimize"
                            , "fenladex_online_assistance_forums"
                            , "fenladex_open_web_site"
                            , "fenladex_personal_information"
                            , "fenladex_preference_statistics"
                            , "fenladex_preferences"
                            , "fenladex_querytool"
                            , "fenladex_querytool_column_list"
                            , "fenladex_querytool_describe"
                            , "fenladex_querytool_execute"
                            , "fenladex_querytool_execute_script"
                            , "fenladex_querytool_object_explorer"
                            , "fenladex_querytool_open_document_from_dms"
                            , "fenladex_querytool_recall_named"
                            , "fenladex_querytool_syntax_sql"
                            , "fenladex_querytool_syntax_standard"
                            , "fenladex_refresh"
                            , "fenladex_release_notes"
                            , "fenladex_sql"
                            , "fenladex_sql_delete"
                            , "fenladex_sql_joins"
                            , "fenladex_sql_select"
                            , "fenladex_trace"
                            , "fenladex_sql_func_abs"
                            , "fenladex_sql_func_acos"
                            , "fenladex_sql_func_add_months"
                            , "fenladex_sql_func_anonymize"
                            , "fenladex_sql_func_ascii"
                            , "fenladex_sql_func_asin"
                            , "fenladex_sql_func_atan"
                            , "fenladex_sql_func_atan2"
                            , "fenladex_sql_func_base64_decode"
                            , "fenladex_sql_func_base64_encode"
                            , "fenladex_sql_func_bit_length"
                            , "fenladex_sql_func_camel"
                            , "fenladex_sql_func_ceil"
                            , "fenladex_sql_func_chr"
                            , "fenladex_sql_func_coalesce"
                            , "fenladex_sql_func_gzip"
                            , "fenladex_sql_func_concat"
                            , "fenladex_sql_func_cos"
                            , "fenladex_sql_func_covfefify"
                            , "fenladex_sql_func_date_ceil"
                            , "fenladex_sql_func_date_floor"
                            , "fenladex_sql_func_date_round"
                            , "fenladex_sql_func_date_trunc"
                            , "fenladex_sql_func_dateadd"
                            , "fenladex_sql_func_datepart"
                            , "fenladex_sql_func_day"
                            , "fenladex_sql_func_dayofweek"
                            , "fenladex_sql_func_dayofyear"
                            , "fenladex_sql_func_dense_rank"
                            , "fenladex_sql_func_dmetaphone"
                            , "fenladex_sql_func_dmetaphone_alt"
                            , "fenladex_sql_func_exp"
                            , "fenladex_sql_func_floor"
                            , "fenladex_sql_func_from_unixtime"
                            , "fenladex_sql_func_group_avg"
                            , "fenladex_sql_func_group_count"
                            , "fenladex_sql_func_group_listagg"
                            , "fenladex_sql_func_group_max"
                            , "fenladex_sql_func_group_min"
                            , "fenladex_sql_func_group_product"
                            , "fenladex_sql_func_group_stddev"
                            , "fenladex_sql_func_group_sum"
                            , "fenladex_sql_func_hour"
                            , "fenladex_sql_func_httpget"
                            , "fenladex_sql_func_httpget_text"
                            , "fenladex_sql_func_httppost"
                            , "fenladex_sql_func_initcap"
                            , "fenladex_sql_func_instr"
                            , "fenladex_sql_func_jsondecode"
                            , "fenladex_sql_func_jsonencode"
                            , "fenladex_sql_func_left"
                            , "fenladex_sql_func_length"
                            , "fenladex_sql_func_levenshtein"
                            , "fenladex_sql_func_log"
                            , "fenladex_sql_func_lower"
                            , "fenladex_sql_func_lpad"
                            , "fenladex_sql_func_ltrim"
                            , "fenladex_sql_func_md5"
                            , "fenladex_sql_func_metaphone"
                            , "fenladex_sql_func_metaphone3"
                            , "fenladex_sql_func_metaphone3_alt"
                            , "fenladex_sql_func_microsecond"
                            , "fenladex_sql_func_millisecond"
                            , "fenladex_sql_func_minute"
                            , "fenladex_sql_func_mod"
                            , "fenladex_sql_func_month"
                            , "fenladex_sql_func_newid"
                            , "fenladex_sql_func_normalize"
                            , "fenladex_sql_func_number_to_speech"
                            , "fenladex_sql_func_nvl"
                            , "fenladex_sql_func_octet_length"
                            , "fenladex_sql_func_power"
                            , "fenladex_sql_func_quarter"
                            , "fenladex_sql_func_quote_ident"
                            , "fenladex_sql_func_quote_literal"
                            , "fenladex_sql_func_quote_nullable"
                            , "fenladex_sql_func_raise_error"
                            , "fenladex_sql_func_random"
                            , "fenladex_sql_func_random_blob"
                            , "fenladex_sql_func_rank"
                            , "fenladex_sql_func_regexp_instr"
                            , "fenladex_sql_func_regexp_replace"
                            , "fenladex_sql_func_regexp_substr"
                            , "fenladex_sql_func_remainder"
                            , "fenladex_sql_func_repeat"
                            , "fenladex_sql_func_replace"
                            , "fenladex_sql_func_reverse"
                            , "fenladex_sql_func_right"
                            , "fenladex_sql_func_round"
                            , "fenladex_sql_func_row_number"
                            , "fenladex_sql_func_rpad"
                            , "fenladex_sql_func_rtrim"
                            , "fenladex_sql_func_second"
                            , "fenladex_sql_func_sin"
                            , "fenladex_sql_func_soundex"
                            , "fenladex_sql_func_sqrt"
                            , "fenladex_sql_func_substr"
                            , "fenladex_sql_func_sys_context"
                            , "fenladex_sql_func_sysdate"
                            , "fenladex_sql_func_tan"
                            , "fenladex_sql_func_to_binary"
                            , "fenladex_sql_func_to_char"
                            , "fenladex_sql_func_to_date"
                            , "fenladex_sql_func_to_guid"
                            , "fenladex_sql_func_to_hex"
                            , "fenladex_sql_func_to_number"
                            , "fenladex_sql_func_translate"
                            , "fenladex_sql_func_translate_resources"
                            , "fenladex_sql_func_trim"
                            , "fenladex_sql_func_trunc"
                            , "fenladex_sql_func_ungzip"
                            , "fenladex_sql_func_unistr"
                            , "fenladex_sql_func_unix_timestamp"
                            , "fenladex_sql_func_upper"
                            , "fenladex_sql_func_urldecode"
                            , "fenladex_sql_func_urlencode"
                            , "fenladex_sql_func_user"
                            , "fenladex_sql_func_xmlcomment"
                            , "fenladex_sql_func_xmldecode"
                            , "fenladex_sql_func_xmlelement"
                            , "fenladex_sql_func_xmlencode"
                            , "fenladex_sql_func_xmlformat"
                            , "fenladex_sql_func_xmltransform"
                            , "fenladex_sql_func_year"
                            , "fenladex_sql_func_zero_blob"
                            , "fenladex_sql_func_zip"
                            , "fenladex_sql_parallel_queries"
                            , "fenladex_sql_set_distinct"
                            , "fenladex_sql_set_intersect"
                            , "fenladex_sql_set_minus"
                            , "fenladex_sql_set_top"
                            , "fenladex_sql_set_union"
                            , "fenladex_sql_set_union_all"
                            , "fenladex_sql_update"
                        };

                    // Holds the type name of the current Modules object; a constant whose name
                    // equals that string is not added to the list.
                    var excludedFieldNames = new List<string> { DataContext.Current.Modules.GetType().ToString() };

                    // Appends the name of each constant that SoftLicenseValidation.GetConstants
                    // returns for the Modules type, after the fixed entries, so their IDs continue
                    // where the fixed list ends.
                    foreach (var constantField in SoftLicenseValidation.GetConstants(owner, executionOptions, typeof(Modules)).Where(field => !excludedFieldNames.Contains(field.Name)))
                    {
                        // Constant names are used as codes exactly as returned, with no prefix
                        // added.
                        commands.Add(constantField.Name);
                    }

                    // The column count is the number of requested fields and the row count the
                    // number of commands, both known before any row is built.
                    var result = new ResultSet(owner
                                               , executionOptions
                                               , Manager
                                               , "busivr014"
                                               , QueryTreeType.InternalProvider
                                               , entityFields.Count
                                               , commands.Count);

                    // Result columns are the requested fields in entityFields.Values order; the
                    // inner loop below walks the same order, which keeps each value under its own
                    // column.
                    foreach (var columnDescription in entityFields.Values)
                    {
                        result.Fields.Add(columnDescription);
                    }

                    // Zero-based row counter that becomes the ID value.
                    var commandNr = 0;

                    // One row per command, in list order.
                    foreach (var command in commands)
                    {
                        // Each row gets one slot per requested field and starts without values.
                        var sparseData = SparseArray.CreateWithPooling(owner
                                                                       , executionOptions
                                                                       , entityFields.Count
                                                                       , sparseArrayObjectPool
                                                                       , Array.Empty<object>());

                        // Slot index within the current row, restarted for every command.
                        var columnNr = 0;

                        // Fills fields by name. For example, the third command,
                        // "fenladex_configuration", yields ID 2, CODE and FTN_DESCRIPTION
                        // "fenladex_configuration" and RFN_CHANGES_ALLOWED_FLAG "Y".
                        foreach (var columnDescription in entityFields.Values)
                        {
                            object? dataValue;

                            // Matches the exact column name, so a requested field named
                            // differently falls into the default case.
                            switch (columnDescription.Name)
                            {
                                // ID and FTN_ID both receive the zero-based counter, converted to
                                // decimal.
                                case "ID":
                                case "FTN_ID":
                                    dataValue = (decimal)commandNr;
                                    break;

                                // CODE and FTN_CODE both receive the command string itself.
                                case "CODE":
                                case "FTN_CODE":
                                    dataValue = command;
                                    break;

                                // The description repeats the code; no separate text is looked up.
                                case "FTN_DESCRIPTION":
                                    dataValue = command;
                                    break;

                                // Every command row is marked as changeable with "Y".
                                case "RFN_CHANGES_ALLOWED_FLAG":
                                    dataValue = "Y";
                                    break;

                                // Any other requested field stays null.
                                default:
                                    dataValue = null;
                                    break;
                            }

                            // columnNr advances for every field, including null ones, so slot
                            // positions stay aligned with result.Fields.
                            sparseData[columnNr++] = dataValue;
                        }

                        // The filled row is appended in command order.
                        result.Data.Add(sparseData);

                        // Incremented after the row is added, so the first command gets ID 0.
                        commandNr++;
                    }

                    // The returned count equals the number of rows built, since all rows are built
                    // in one pass.
                    var fetchedRecords = result.Data.Count;

                    // Returns the complete set together with its row count.
                    return (ActionResultStatus.Successful, result, fetchedRecords);
                }
            }

            // Missing, empty or unknown table short key: Incapable with a count of -1.
            return (ActionResultStatus.Incapable, null, -1);
        }

        // No local active connection provider: also Incapable with a count of -1.
        return (ActionResultStatus.Incapable, null, -1);
    }

    /// <summary>
    /// Whether the data model is static.
    /// </summary>
    public override bool IsDataModelStatic => true;

    /// <summary>
    /// After the base open logic, the data container id is set from Name, so this provider's
    /// container is identified as "DraritixBusiness".
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, string context)
    {
        // The base class runs first, so its open steps are complete before the container id is
        // set.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        // Passes Name as a function, so the value is read when that function is called rather than
        // now.
        SetDataContainerId(owner, executionOptions, () => Name);
    }

    /// <summary>
    /// Flag indicating whether Draritix Business is installed.
    /// </summary>
    private bool? _hasBusinessInstalled = null;

    /// <summary>
    /// Check whether Draritix Business is installed.
    /// </summary>
    public bool GetHasBusinessInstalled(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // Runs the check only while the flag is null; once true or false is stored, later calls
        // return that value until ResetCache clears it.
        if (_hasBusinessInstalled == null)
        {
            // With no active database or no active provider the flag stays null and false is
            // returned, so the check is tried again on the next call.
            if (Manager.GetActiveDatabase(owner, executionOptions) != null && Manager.ActiveConnectionProvider != null)
            {
                // A local provider whose database does not use Application authentication is ruled
                // out without a database call; remote providers, and local ones with Application
                // authentication, go on to the query.
                if (!Manager.ActiveConnectionProvider.IsRemote && Manager.GetActiveDatabase(owner, executionOptions).AuthenticationMode != AuthenticationMode.Application)
                {
                    // The negative result is cached, so later calls skip both the authentication
                    // test and the trace.
                    _hasBusinessInstalled = false;

                    // Traces the reason together with the full name of the active database.
                    DraritixTrace.WriteLine(owner
                                             , executionOptions
                                             , $"Draritix Business not detectable on this connection since the AuthenticationMode is not Application of connection {Manager.GetActiveDatabase(owner, executionOptions).FullName}."
                                             , "busivr010");
                }
                else
                {
                    ParameterList parameters = new ParameterList(1);

                    // A single string parameter built from "1" and "bus" is passed to the action.
                    parameters.Add(owner, executionOptions, "1", "string", "bus");

                    // Asks the manager to run the IsProducerApplicationRunning action and read its
                    // result as a scalar bool; the CA1305 analyzer warning is suppressed only
                    // around this call.
                    bool businessFound =
#pragma warning disable CA1305
                        Manager.ExecuteActionScalar<bool>(owner
                                                          , executionOptions
                                                          , sqlExecutionStep
                                                          , "IsProducerApplicationRunning"
                                                          , parameters);
#pragma warning restore CA1305

                    // Either outcome is cached and traced under its own message code with the
                    // database's full name.
                    if (!businessFound)
                    {
                        _hasBusinessInstalled = false;

                        DraritixTrace.WriteLine(owner
                                                 , executionOptions
                                                 , $"Draritix Business not found on this connection since the check on the database failed of connection {Manager.GetActiveDatabase(owner, executionOptions).FullName}."
                                                 , "busivr011");
                    }
                    else
                    {
                        // Positive result; later calls return true without querying until
                        // ResetCache.
                        _hasBusinessInstalled = true;

                        DraritixTrace.WriteLine(owner
                                                 , executionOptions
                                                 , $"Draritix Business found on connection {Manager.GetActiveDatabase(owner, executionOptions).FullName}."
                                                 , "busivr012");
                    }
                }
            }
        }

        // A null flag, left when no database or provider was active, reads as false.
        return _hasBusinessInstalled.GetValueOrDefault(false);
    }

    /// <summary>
    /// Flag
    /// </summary>
    private bool? _didBusinessCheckForProducer = null;

    /// <summary>
    /// Whether Draritix Business was validated as executable.
    /// </summary>
    private bool HasBusinessCheckForProducer(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // Same caching pattern as GetHasBusinessInstalled, but every path below stores a value, so
        // a missing provider also caches false until ResetCache.
        if (_didBusinessCheckForProducer == null)
        {
            // Without an active provider there is nothing to check, and false is stored.
            if (Manager.ActiveConnectionProvider != null)
            {
                // The provider's name decides which of the three rules below applies.
                var activeProviderName = Manager.ActiveConnectionProvider.Name;

                // For these two local provider names the Business application is required, and its
                // absence is an error.
                if (activeProviderName is "Oracle" or "OracleManaged")
                {
                    // Uses the cached installation check, which may query the database on its
                    // first call.
                    if (GetHasBusinessInstalled(owner, executionOptions, sqlExecutionStep))
                    {
                        _didBusinessCheckForProducer = true;
                    }
                    else
                    {
                        // False is stored before throwing, so only the first call throws; later
                        // calls return false quietly until ResetCache.
                        _didBusinessCheckForProducer = false;

                        // The exception message is the translated text of the
                        // fenladex_application_is_not_installed resource key.
                        var exception = new ValidationException(owner
                                                                , executionOptions
                                                                , "busivr005"
                                                                , Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_application_is_not_installed}"));

                        // Adds the active provider name to the exception's Data for diagnosis.
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-provider", activeProviderName);

                        // Propagates to the caller; the cached false remains.
                        throw exception;
                    }
                }
                else if (Manager.ActiveConnectionProvider.IsRemote)
                {
                    // Remote providers record the installation result but never throw.
                    if (GetHasBusinessInstalled(owner, executionOptions, sqlExecutionStep))
                    {
                        _didBusinessCheckForProducer = true;
                    }
                    else
                    {
                        // A remote connection without the application just caches false.
                        _didBusinessCheckForProducer = false;
                    }
                }
                else
                {
                    // Any other local provider is not checked and counts as false.
                    _didBusinessCheckForProducer = false;
                }
            }
            else
            {
                // No active provider: false is cached as well.
                _didBusinessCheckForProducer = false;
            }
        }

        // The flag is non-null here on every path that returns, so GetValueOrDefault only unwraps
        // it.
        return _didBusinessCheckForProducer.GetValueOrDefault(false);
    }
}
